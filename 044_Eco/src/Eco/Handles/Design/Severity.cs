/*
 * Message severity levels; as declared, Error has the value 0 and Info has 3.
 */
namespace Eco.Handles.Design
{
	public enum Severity
	{
		Error,
		Warning,
		Hint,
		Info,
	} ;
}
