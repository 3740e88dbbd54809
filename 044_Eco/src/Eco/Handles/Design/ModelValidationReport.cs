namespace Eco.Handles.Design
{
	/// <summary>
	/// The report of a model validation: each Add method records a ModelValidationIncident of its
	/// severity for the given model element.
	/// </summary>
	public class ModelValidationReport : ValidationReport
	{
		private void Add(Severity severity, string message, object element)
		{
			Incidents.Add(new ModelValidationIncident(element, severity, message));
		}

		public void AddError(string message, object element)
		{
			Add(Severity.Error, message, element);
		}

		public void AddWarning(string message, object element)
		{
			Add(Severity.Warning, message, element);
		}

		public void AddHint(string message, object element)
		{
			Add(Severity.Hint, message, element);
		}
	}
}
