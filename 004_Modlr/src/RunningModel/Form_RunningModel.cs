using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using WECPOFLogic;

namespace RunningModel
{
	/// <summary>
	/// The prototype-run window: hosts WECPOF (WECPOFTabBased) over the running model's EcoSpace,
	/// so its view models and actions can be used as the end user would. Closing the window ends
	/// the run and frees the space.
	/// </summary>
	public class Form_RunningModel : Form
	{
		private RunningModelEcoSpace _es;
		private readonly WECPOFTabBased _wecpof = new WECPOFTabBased();
		private readonly ToolStripButton _startButton = new ToolStripButton("Start UI");
		private bool _started;

		public Form_RunningModel()
		{
			Text = "Prototyping";
			Width = 1100;
			Height = 750;
			var host = new ElementHost { Dock = DockStyle.Fill, Child = _wecpof };
			var tools = new ToolStrip();
			tools.Items.Add(_startButton);
			_startButton.Click += (s, e) => StartUI();
			var migrate = new ToolStripButton("Data migrate...");
			migrate.Click += (s, e) => ShowDataMigrate();
			tools.Items.Add(migrate);
			Controls.Add(host);
			Controls.Add(tools);
			FormClosed += Form_RunningModel_FormClosed;
		}

		public void InstallRunningModelEcoSpace(RunningModelEcoSpace es)
		{
			_es = es;
			Text = "Prototyping - " + es.GetType().Name;
		}

		/// <summary>
		/// Shows the window (modal). With autostartUI the model's menus and start view come up at
		/// once; else they come with the Start UI button.
		/// </summary>
		public void Start(bool autostartUI)
		{
			if (autostartUI)
				StartUI();
			ShowDialog();
		}

		private void StartUI()
		{
			if (_started || _es == null)
				return;
			_started = true;
			_startButton.Enabled = false;
			_wecpof.EasyInit(_es);
		}

		/// <summary>The running model's objects dumped to a migration file, or loaded from one (DataMigrate).</summary>
		private void ShowDataMigrate()
		{
			if (_es == null)
				return;
			var w = new Eco.Modlr.ModelEditor.RunningModel.DataMigrate();
			w.InitForEs(_es);
			w.ShowDialog();
		}

		private void Form_RunningModel_FormClosed(object sender, FormClosedEventArgs e)
		{
			_wecpof.TearDown();
			if (_es != null)
			{
				_es.Active = false;
				_es.CleanForFree();
			}
		}
	}
}
