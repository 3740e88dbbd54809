/*
 * Scope of a clear; ContextController passes Global to ClearInfo to empty the form.
 */
namespace Eco.Handles.Design
{
	public enum Context
	{
		Global,
		Form,
		Selection
	}
}
