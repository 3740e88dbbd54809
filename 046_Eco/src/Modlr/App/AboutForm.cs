using System;
using System.Drawing;
using System.Windows.Forms;

namespace Modlr.App
{
    /// <summary>
    /// The editor package's About box: the design-time About box (its licence button raises
    /// Eco.Handles.Design.AboutForm.EnterlicenseEvent), with a toolbox reset that runs ReseTBAction.
    /// </summary>
    public class AboutForm : Eco.Handles.Design.AboutForm
    {
        public AboutForm() : base(null)
        {
            Button reset = new Button();
            reset.Text = "Reset toolbox";
            reset.Bounds = new Rectangle(130, 110, 110, 28);
            reset.Click += (s, a) => { if (ReseTBAction != null) ReseTBAction(); };
            Controls.Add(reset);
        }

        public Action ReseTBAction { get; set; }
    }
}
