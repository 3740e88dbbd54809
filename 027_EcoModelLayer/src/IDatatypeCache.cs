/*
 * Lets name-based datatype lookups reuse existing Datatype instances;
 * TypeDictionary.LookupDatatype consults it first.
 */
namespace Eco.ModelLayer
{
	public interface IDatatypeCache
	{
		Datatype GetDatatypeByName(string name);
	}
}
