namespace Eco.Handles.Design
{
	/// <summary>
	/// An incident found while validating the components of a form; its owner is the component concerned.
	/// </summary>
	public class FormValidationIncident : ValidationIncident
	{
		public FormValidationIncident(object owner, Severity severity, string message) : base(owner, severity, message)
		{
		}

		/// <summary>
		/// The message prefixed by the owner's site name, as the context agent lists it.
		/// </summary>
		public string ToShortString()
		{
			System.ComponentModel.IComponent component = Owner as System.ComponentModel.IComponent;
			if (component != null && component.Site != null)
				return component.Site.Name + ": " + Message;
			return Message;
		}
	}
}
