namespace Eco.Support
{
	/// <summary>
	/// The member names are lowercase and are used as they stand, so renaming one changes any text
	/// or numeric form stored for it.
	/// </summary>
	public enum OclEditorKind { ocl, action, ps,
		// the names the editors and the debugger use for the same three kinds
		OCL = ocl, Action = action, PS = ps };
}
