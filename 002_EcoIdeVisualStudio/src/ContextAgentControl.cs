/*
 * Hosts the root control supplied by the ContextController singleton inside a user control, so it
 * fills the whole control.
 */
using Eco.Handles.Design;
using System.Windows.Forms;

namespace Eco.Ide.VisualStudio
{
  class ContextAgentControl : UserControl
  {
    private Control m_ContextAgentPanel;

    public ContextAgentControl()
    {
      this.m_ContextAgentPanel = ContextController.Instance.GetRootControl();
      // Fill docking makes the hosted panel resize along with this control.
      this.m_ContextAgentPanel.Dock = DockStyle.Fill;
      this.m_ContextAgentPanel.Parent = this;
      this.Controls.Add(m_ContextAgentPanel);
    }
  }
}
