namespace Eco.Handles.Design
{
	/// <summary>
	/// Validator interface for windows forms
	/// </summary>
	public interface IFormValidator
	{
		void ValidateComponent(FormValidatorArgs args);
	}
	
}
