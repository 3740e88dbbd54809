namespace Eco.Handles.Design
{
	/// <summary>
	/// One finding of a validation: the element it concerns, how serious it is and the message.
	/// </summary>
	public class ValidationIncident
	{
		private readonly object owner;
		private readonly Severity severity;
		private readonly string message;

		/// <summary>An incident about no particular element (a line of a tool's report).</summary>
		public ValidationIncident(Severity severity, string message) : this(null, severity, message)
		{
		}

		protected ValidationIncident(object owner, Severity severity, string message)
		{
			this.owner = owner;
			this.severity = severity;
			this.message = message;
		}

		/// <summary>The element (model element or component) the incident is about; may be null.</summary>
		public object Owner
		{
			get { return owner; }
		}

		public Severity Severity
		{
			get { return severity; }
		}

		public string Message
		{
			get { return message; }
		}

		/// <summary>The severity followed by the message.</summary>
		public override string ToString()
		{
			return severity.ToString() + ": " + message;
		}
	}
}
