/*
 * Hosts the panel returned by the ContextController singleton inside a UserControl, docked to fill
 * so that it resizes with whatever window hosts this control.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Eco.Ide.VisualStudio
{
    class ContextAgentControl:UserControl
    {
        private Control m_ContextAgentPanel;

        public ContextAgentControl()
        {
            m_ContextAgentPanel = Eco.Handles.Design.ContextController.Instance.GetRootControl();
            m_ContextAgentPanel.Dock = DockStyle.Fill;
            m_ContextAgentPanel.Parent = this;
            this.Controls.Add(m_ContextAgentPanel);
        }
    }
}
