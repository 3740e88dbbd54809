/*
 * Carries the designer host, the context display form and, when given, the batched dispatch event
 * flags to ContextEvent handlers.
 */
namespace Eco.Handles.Design
{
	using System.ComponentModel.Design;
	
	
	public class ChangeEventArgs
	{
		private IDesignerHost m_Host;
		private ContextComponentsForm m_Form;
		/// <summary>
		/// Stays DispatchEvent.Unknown, zero, when the two-argument constructor is used.
		/// </summary>
		private DispatchEvent m_DispatchedEvents;
		
		public ChangeEventArgs (IDesignerHost host, ContextComponentsForm form)
		{
			this.m_Host = host;
			this.m_Form = form;
		}

		public ChangeEventArgs (IDesignerHost host, ContextComponentsForm form, DispatchEvent dispatchedEvents) : this (host, form)
		{
			this.m_DispatchedEvents = dispatchedEvents;
		}


		public IDesignerHost Host
		{
			get{return this.m_Host;}
		}

		public ContextComponentsForm Form
		{
			get{return this.m_Form;}
		}

		public DispatchEvent DispatchedEvents
		{
			get{return this.m_DispatchedEvents;}
		}
	}
}
