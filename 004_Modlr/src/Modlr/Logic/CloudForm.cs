using System;
using System.Windows.Forms;

namespace Modlr.Logic
{
	/// <summary>
	/// The cloud connection window (ModlrLogic.DoCloudForm): the NorviRenServer the model is run
	/// against (its url, user and password, kept in the app-wide settings that GetBorPredServer and
	/// the local Turnkey start read), the local servers window, whose "use" actions fill it in, and
	/// the local Turnkey window (TKCoreStartAndUpdateUC: download, start and point a local Turnkey
	/// server at this model or the NorviRenServer).
	/// </summary>
	public partial class CloudForm : Form
	{
		/// <summary>A model downloaded from the cloud, to be opened in place of the current one.</summary>
		public class OnOpenModelArgs : EventArgs
		{
			public string Filename { get; set; }
			/// <summary>The view-model based auto forms of the model are cleaned away after loading.</summary>
			public bool CleanAwayAutoForms { get; set; }
		}

		internal const string ServerSetting = "NorviRenServerUrl";
		internal const string UserSetting = "CloudName";
		internal const string PwdSetting = "CloudPwd";

		internal static CloudForm OpenForm;

		private readonly TextBox _tbServer = new TextBox { Dock = DockStyle.Top };
		private readonly TextBox _tbUser = new TextBox { Dock = DockStyle.Top };
		private readonly TextBox _tbPwd = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

		public CloudForm()
		{
			Text = "Cloud connection - NorviRenServer";
			ClientSize = new System.Drawing.Size(420, 170);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var local = new Button { Text = "Local servers...", AutoSize = true };
			local.Click += (s, e) => { using (var w = new Eco.Modlr.ModelEditor.LocalServers.LocalServersWin()) w.ShowDialog(this); };
			var turnkey = new Button { Text = "Local Turnkey...", AutoSize = true };
			turnkey.Click += (s, e) => new System.Windows.Window { Title = "Local Turnkey", Content = new Eco.Modlr.ModelEditor.Logic.TKCoreStartAndUpdateUC(), SizeToContent = System.Windows.SizeToContent.WidthAndHeight }.ShowDialog();
			buttons.Controls.AddRange(new Control[] { cancel, ok, local, turnkey });
			Controls.Add(_tbPwd);
			Controls.Add(new Label { Text = "Password", Dock = DockStyle.Top });
			Controls.Add(_tbUser);
			Controls.Add(new Label { Text = "User", Dock = DockStyle.Top });
			Controls.Add(_tbServer);
			Controls.Add(new Label { Text = "NorviRenServer url", Dock = DockStyle.Top });
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			SetValues(ModlrSettings.GetSetting(ServerSetting), ModlrSettings.GetSetting(UserSetting), ModlrSettings.GetSetting(PwdSetting));
		}

		internal void SetValues(string url, string user, string pwd)
		{
			_tbServer.Text = url ?? "";
			_tbUser.Text = user ?? "";
			_tbPwd.Text = pwd ?? "";
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
				Store(_tbServer.Text, _tbUser.Text, _tbPwd.Text);
			base.OnFormClosed(e);
		}

		internal static void Store(string url, string user, string pwd)
		{
			ModlrSettings.SetSettingAppWide(ServerSetting, url ?? "");
			ModlrSettings.SetSettingAppWide(UserSetting, user ?? "");
			ModlrSettings.SetSettingAppWide(PwdSetting, pwd ?? "");
			ModlrSettings.SaveSettings();
		}
	}
}
