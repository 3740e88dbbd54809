using System.Collections.Generic;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The incidents collected by a validation run, in the order they were reported.
	/// </summary>
	public class ValidationReport
	{
		private readonly List<ValidationIncident> incidents = new List<ValidationIncident>();

		public List<ValidationIncident> Incidents
		{
			get { return incidents; }
		}

		/// <summary>The incidents as text lines, in order.</summary>
		public List<string> GetMessages()
		{
			return incidents.ConvertAll(incident => incident.ToString());
		}
	}
}
