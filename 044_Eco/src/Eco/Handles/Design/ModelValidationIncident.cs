namespace Eco.Handles.Design
{
	/// <summary>
	/// An incident found while validating a model; its owner is the model element concerned.
	/// </summary>
	public class ModelValidationIncident : ValidationIncident
	{
		public ModelValidationIncident(object owner, Severity severity, string message) : base(owner, severity, message)
		{
		}
	}
}
