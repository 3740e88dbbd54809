/*
 * Dialog that lets the user pick an EcoSpace type name from a drop-down filled with the types the
 * IDE can discover. Callers read EcoSpaceTypeName after the OK or Cancel result closes it.
 */
using System.Windows.Forms;

namespace Eco.VsWizards {
	public partial class EcoSpaceTypeNameForm : Form {
		public EcoSpaceTypeNameForm(string caption, EnvDTE80.DTE2 dte2) {
			InitializeComponent();
			this.Text = caption;
			var ecospaces = VsIdeUtils.GetEcospaceTypeNames(dte2);
			foreach (var ec in ecospaces) {
				cmbEcoSpaceTypeName.Items.Add(ec);
			}

			// When no types are found, the full name of the default EcoSpace type is offered
			// instead, so the following check always finds an item and selects index 0.
			if (cmbEcoSpaceTypeName.Items.Count == 0)
				cmbEcoSpaceTypeName.Items.Add(typeof(Handles.DefaultEcoSpace).FullName);
			if (cmbEcoSpaceTypeName.Items.Count>0)
				cmbEcoSpaceTypeName.SelectedIndex = 0;

		}
		public string EcoSpaceTypeName {
			get { return cmbEcoSpaceTypeName.Text; }
		}
		private void btnOK_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
		}
		private void pictureBox1_Click(object sender, System.EventArgs e) {
			System.Diagnostics.Process.Start("https://www.vendor.example");
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}
	}
}
