using System.ComponentModel;

namespace Eco.Handles.Design
{
	/// <summary>
	/// What a form validator checks: one component, the other components of its form, the name of
	/// the form's root class and the report the incidents go to.
	/// </summary>
	public class FormValidatorArgs
	{
		private readonly string m_RootContext;
		private readonly object m_Component;
		private readonly ComponentCollection m_Components;
		private readonly FormValidationReport m_Report;

		public FormValidatorArgs(string rootContext, object component, ComponentCollection components, FormValidationReport report)
		{
			m_RootContext = rootContext;
			m_Component = component;
			m_Components = components;
			m_Report = report;
		}

		public string RootContext
		{
			get { return m_RootContext; }
		}

		public object Component
		{
			get { return m_Component; }
		}

		public ComponentCollection Components
		{
			get { return m_Components; }
		}

		public FormValidationReport Report
		{
			get { return m_Report; }
		}
	}
}
