/*
 * Kinds of list filtering; None has the value 0, so it is the default.
 */
namespace Eco.Handles
{
	public enum FilterMode
	{
		None,
		Column,
		Ocl,
		PredicateCallback,
		ForSourceUpdateList
	}
}
