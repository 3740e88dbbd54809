/*
 * Ties a web button to a model method, so that the button is enabled only when the method may be
 * called for the handle's element, the variables and the EcoSpace.
 */
using Eco.Handles;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Web
{
	public class MethodButtonBinding
	{
		private readonly IMethod m_Method;
		private readonly OclVariables m_Variables;
		private readonly ElementHandle m_Handle;
		private readonly System.Web.UI.WebControls.Button m_Button;
		private readonly EcoSpace m_EcoSpace;

		public MethodButtonBinding(ElementHandle handle, IMethod method, OclVariables variables,
			System.Web.UI.WebControls.Button button, EcoSpace ecoSpace)
		{
			m_Handle = handle;
			m_Method = method;
			m_Variables = variables;
			m_Button = button;
			m_EcoSpace = ecoSpace;
		}

		/// <summary>
		/// The state is computed only here, so call this again whenever the element or variables
		/// change.
		/// </summary>
		public void SetButtonEnabledState()
		{
			m_Button.Enabled = MethodCallBuilder.IsMethodEnabled(m_Handle, m_Method, m_Variables, m_EcoSpace);
		}
	}
}
