using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The panel an EcoDesigner puts in its component tray: a button for each designer tool of the
	/// toolbox (EcoSpaceDesignerToolbox) that fits the designer; a button runs its tool on the designed
	/// component.
	/// </summary>
	public class EcoSpaceDesignerForm
	{
		private readonly IComponent m_Component;
		private readonly EcoDesigner m_Designer;
		private readonly ITypeResolutionService m_TypeResolutionService;
		private FlowLayoutPanel m_Panel;

		public EcoSpaceDesignerForm(IComponent component, EcoDesigner designer, ITypeResolutionService typeResolutionService)
		{
			m_Component = component;
			m_Designer = designer;
			m_TypeResolutionService = typeResolutionService;
		}

		public Control MainPanel()
		{
			if (m_Panel == null)
			{
				m_Panel = new FlowLayoutPanel();
				m_Panel.Dock = DockStyle.Top;
				m_Panel.AutoSize = true;
				m_Panel.BackColor = SystemColors.Window;
				for (int i = 0; i < EcoSpaceDesignerToolbox.Count; i++)
				{
					IEcoSpaceDesignerTool tool = EcoSpaceDesignerToolbox.Tool(i);
					if ((tool.GetDesignerTypes() & m_Designer.DesignerType()) != m_Designer.DesignerType())
						continue;
					Button button = new Button();
					button.Text = tool.GetCaption();
					button.Image = tool.GetImage();
					button.AutoSize = true;
					button.Tag = tool;
					new ToolTip().SetToolTip(button, tool.GetHint());
					button.Click += new EventHandler(OnToolClick);
					m_Panel.Controls.Add(button);
				}
			}
			return m_Panel;
		}

		private void OnToolClick(object sender, EventArgs e)
		{
			IEcoSpaceDesignerTool tool = (IEcoSpaceDesignerTool)((Control)sender).Tag;
			tool.Execute(new ExecuteArgs(m_Component.Site, m_Component, m_TypeResolutionService));
		}

		/// <summary>
		/// Tells (in the message tab) when the component's assembly was built against another version of
		/// the runtime than the one the designer runs with.
		/// </summary>
		public static void WarnIncompatibleVersions(IComponent component)
		{
			if (component == null)
				return;
			AssemblyName runtime = typeof(EcoSpace).Assembly.GetName();
			foreach (AssemblyName referenced in component.GetType().Assembly.GetReferencedAssemblies())
				if (referenced.Name == runtime.Name && referenced.Version != runtime.Version)
					MessageHelper.AddMessage(DesignStringRes.sIncompatibleVersions(component.GetType(), referenced.Version, runtime.Version));
		}
	}
}
