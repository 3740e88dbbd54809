/*
 * Declares an enum of three editor kinds, valued 0 for ocl, 1 for action and 2 for ps.
 */
namespace Eco.Support
{
	public enum OclEditorKind { ocl, action, ps };
}
