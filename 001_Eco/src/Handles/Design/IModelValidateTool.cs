namespace Eco.Handles.Design
{
	/// <summary>
	/// Summary description for IModelValidateTool.
	/// </summary>
	public interface IModelValidateTool
	{
		void Execute(ExecuteArgs executeArgs);
		ValidationReport ValidationReport {get;}
	}
}
