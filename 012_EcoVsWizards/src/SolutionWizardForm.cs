using System;
using System.Windows.Forms;

namespace Eco.VsWizards {
	/// <summary>
	/// The choices of the new solution: model project, storage, where persistence runs and the UI
	/// projects. EcoSolutionWizard reads them after OK.
	/// </summary>
	public partial class SolutionWizardForm : Form {
		public SolutionWizardForm(string languageExtension) {
			InitializeComponent();
			this.Text = this.Text + " (" + languageExtension + ")";
			foreach (var kind in Enum.GetValues(typeof(ModelProjectKind)))
				cmbModelProjectKind.Items.Add(kind);
			foreach (var storage in Enum.GetValues(typeof(Storage)))
				cmbStorage.Items.Add(storage);
			foreach (var persistence in Enum.GetValues(typeof(Persistence)))
				cmbPersistence.Items.Add(persistence);
			cmbModelProjectKind.SelectedItem = ModelProjectKind.Modlr;
			cmbStorage.SelectedItem = Storage.Xml;
			cmbPersistence.SelectedItem = Persistence.Local;
			UpdateAspOptions();
		}

		public string PackageName {
			get { return txtPackageName.Text; }
			set { txtPackageName.Text = value; }
		}

		public ModelProjectKind ModelProjectKind {
			get { return (ModelProjectKind) cmbModelProjectKind.SelectedItem; }
		}

		public Storage Storage {
			get { return (Storage) cmbStorage.SelectedItem; }
		}

		public Persistence Persistence {
			get { return (Persistence) cmbPersistence.SelectedItem; }
		}

		public bool UseWinform {
			get { return chkWinform.Checked; }
		}

		public bool UseWPFApp {
			get { return chkWPFApp.Checked; }
		}

		public bool UseASP {
			get { return chkASP.Checked; }
		}

		public bool UseGlobalAsax {
			get { return chkGlobalAsax.Checked; }
		}

		public bool UseEDSWebForm {
			get { return chkEDSWebForm.Checked; }
		}

		public bool UseWebService {
			get { return chkWebService.Checked; }
		}

		/// <summary>
		/// The number of UI projects chosen. Above one, each UI project's name gets a suffix.
		/// </summary>
		public int UITargetCount {
			get {
				var count = 0;
				if (UseWinform) count++;
				if (UseWPFApp) count++;
				if (UseASP) count++;
				return count;
			}
		}

		/// <summary>
		/// The web project's own items can only be chosen with the web project.
		/// </summary>
		private void UpdateAspOptions() {
			chkGlobalAsax.Enabled = chkASP.Checked;
			chkEDSWebForm.Enabled = chkASP.Checked;
			chkWebService.Enabled = chkASP.Checked;
		}

		private void chkASP_CheckedChanged(object sender, EventArgs e) {
			UpdateAspOptions();
		}

		private void btnOK_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}
	}
}
