/*
 * Builds a fixed-size dialog with the product version in its title and the assembly version plus
 * licence text in a label. The licence button raises the static EnterlicenseEvent with the form as
 * sender. The reset button is added only when a handler is passed, and its click goes straight to
 * that handler. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorviRen.SharedInterfaces;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The About box: product version and licence state; its buttons ask the host to enter a licence
	/// (EnterlicenseEvent) and to reset the toolbox items (the handler given).
	/// </summary>
	public class AboutForm : Form
	{
		public static event EventHandler EnterlicenseEvent;

		public AboutForm(EventHandler resetToolbox)
		{
			Text = DesignStringRes.AboutEco(VersionInfo.ProductVersion);
			ClientSize = new Size(360, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			Label info = new Label();
			info.Bounds = new Rectangle(12, 12, 336, 80);
			info.Text = "Version " + VersionInfo.AssemblyVersion + "\r\n" + LicenseText();
			Controls.Add(info);
			Button license = new Button();
			license.Text = "Enter licence...";
			license.Bounds = new Rectangle(12, 110, 110, 28);
			// The event is static, so every subscriber hears clicks from every instance; with no
			// subscribers the click does nothing.
			license.Click += (s, a) => { if (EnterlicenseEvent != null) EnterlicenseEvent(this, EventArgs.Empty); };
			Controls.Add(license);
			if (resetToolbox != null)
			{
				Button reset = new Button();
				reset.Text = "Reset toolbox";
				reset.Bounds = new Rectangle(130, 110, 110, 28);
				reset.Click += resetToolbox;
				Controls.Add(reset);
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Bounds = new Rectangle(272, 110, 76, 28);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		private static string LicenseText()
		{
			// Any exception while reading the licence info becomes its message text, so the dialog
			// still opens.
			try
			{
				return Eco.Licensing.LicenseHandler.LicenseInfo;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}
	}
}
