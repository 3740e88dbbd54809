namespace Eco.Handles.Design
{
	/// <summary>
	/// The report of a form validation: each Add method records a FormValidationIncident of its
	/// severity for the given component.
	/// </summary>
	public class FormValidationReport : ValidationReport
	{
		private void Add(object owner, Severity severity, string message)
		{
			Incidents.Add(new FormValidationIncident(owner, severity, message));
		}

		public void AddError(object owner, string message)
		{
			Add(owner, Severity.Error, message);
		}

		public void AddWarning(object owner, string message)
		{
			Add(owner, Severity.Warning, message);
		}

		public void AddHint(object owner, string message)
		{
			Add(owner, Severity.Hint, message);
		}

		public void AddInfo(object owner, string message)
		{
			Add(owner, Severity.Info, message);
		}
	}
}
