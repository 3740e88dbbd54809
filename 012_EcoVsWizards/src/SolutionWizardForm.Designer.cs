namespace Eco.VsWizards {
	partial class SolutionWizardForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.lblPackageName = new System.Windows.Forms.Label();
			this.txtPackageName = new System.Windows.Forms.TextBox();
			this.lblModelProjectKind = new System.Windows.Forms.Label();
			this.cmbModelProjectKind = new System.Windows.Forms.ComboBox();
			this.lblStorage = new System.Windows.Forms.Label();
			this.cmbStorage = new System.Windows.Forms.ComboBox();
			this.lblPersistence = new System.Windows.Forms.Label();
			this.cmbPersistence = new System.Windows.Forms.ComboBox();
			this.grpUI = new System.Windows.Forms.GroupBox();
			this.chkWinform = new System.Windows.Forms.CheckBox();
			this.chkWPFApp = new System.Windows.Forms.CheckBox();
			this.chkASP = new System.Windows.Forms.CheckBox();
			this.chkGlobalAsax = new System.Windows.Forms.CheckBox();
			this.chkEDSWebForm = new System.Windows.Forms.CheckBox();
			this.chkWebService = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpUI.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblPackageName
			// 
			this.lblPackageName.AutoSize = true;
			this.lblPackageName.Location = new System.Drawing.Point(12, 15);
			this.lblPackageName.Name = "lblPackageName";
			this.lblPackageName.Text = "Package name:";
			this.lblPackageName.UseCompatibleTextRendering = true;
			// 
			// txtPackageName
			// 
			this.txtPackageName.Location = new System.Drawing.Point(130, 12);
			this.txtPackageName.Name = "txtPackageName";
			this.txtPackageName.Size = new System.Drawing.Size(210, 20);
			this.txtPackageName.TabIndex = 0;
			// 
			// lblModelProjectKind
			// 
			this.lblModelProjectKind.AutoSize = true;
			this.lblModelProjectKind.Location = new System.Drawing.Point(12, 42);
			this.lblModelProjectKind.Name = "lblModelProjectKind";
			this.lblModelProjectKind.Text = "Model project:";
			this.lblModelProjectKind.UseCompatibleTextRendering = true;
			// 
			// cmbModelProjectKind
			// 
			this.cmbModelProjectKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbModelProjectKind.FormattingEnabled = true;
			this.cmbModelProjectKind.Location = new System.Drawing.Point(130, 39);
			this.cmbModelProjectKind.Name = "cmbModelProjectKind";
			this.cmbModelProjectKind.Size = new System.Drawing.Size(210, 21);
			this.cmbModelProjectKind.TabIndex = 1;
			// 
			// lblStorage
			// 
			this.lblStorage.AutoSize = true;
			this.lblStorage.Location = new System.Drawing.Point(12, 69);
			this.lblStorage.Name = "lblStorage";
			this.lblStorage.Text = "Storage:";
			this.lblStorage.UseCompatibleTextRendering = true;
			// 
			// cmbStorage
			// 
			this.cmbStorage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStorage.FormattingEnabled = true;
			this.cmbStorage.Location = new System.Drawing.Point(130, 66);
			this.cmbStorage.Name = "cmbStorage";
			this.cmbStorage.Size = new System.Drawing.Size(210, 21);
			this.cmbStorage.TabIndex = 2;
			// 
			// lblPersistence
			// 
			this.lblPersistence.AutoSize = true;
			this.lblPersistence.Location = new System.Drawing.Point(12, 96);
			this.lblPersistence.Name = "lblPersistence";
			this.lblPersistence.Text = "Persistence:";
			this.lblPersistence.UseCompatibleTextRendering = true;
			// 
			// cmbPersistence
			// 
			this.cmbPersistence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPersistence.FormattingEnabled = true;
			this.cmbPersistence.Location = new System.Drawing.Point(130, 93);
			this.cmbPersistence.Name = "cmbPersistence";
			this.cmbPersistence.Size = new System.Drawing.Size(210, 21);
			this.cmbPersistence.TabIndex = 3;
			// 
			// grpUI
			// 
			this.grpUI.Controls.Add(this.chkWinform);
			this.grpUI.Controls.Add(this.chkWPFApp);
			this.grpUI.Controls.Add(this.chkASP);
			this.grpUI.Controls.Add(this.chkGlobalAsax);
			this.grpUI.Controls.Add(this.chkEDSWebForm);
			this.grpUI.Controls.Add(this.chkWebService);
			this.grpUI.Location = new System.Drawing.Point(12, 126);
			this.grpUI.Name = "grpUI";
			this.grpUI.Size = new System.Drawing.Size(328, 165);
			this.grpUI.TabIndex = 4;
			this.grpUI.TabStop = false;
			this.grpUI.Text = "User interface projects";
			// 
			// chkWinform
			// 
			this.chkWinform.AutoSize = true;
			this.chkWinform.Checked = true;
			this.chkWinform.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkWinform.Location = new System.Drawing.Point(12, 22);
			this.chkWinform.Name = "chkWinform";
			this.chkWinform.TabIndex = 0;
			this.chkWinform.Text = "WinForms application";
			this.chkWinform.UseCompatibleTextRendering = true;
			this.chkWinform.UseVisualStyleBackColor = true;
			// 
			// chkWPFApp
			// 
			this.chkWPFApp.AutoSize = true;
			this.chkWPFApp.Location = new System.Drawing.Point(12, 45);
			this.chkWPFApp.Name = "chkWPFApp";
			this.chkWPFApp.TabIndex = 1;
			this.chkWPFApp.Text = "WPF application";
			this.chkWPFApp.UseCompatibleTextRendering = true;
			this.chkWPFApp.UseVisualStyleBackColor = true;
			// 
			// chkASP
			// 
			this.chkASP.AutoSize = true;
			this.chkASP.Location = new System.Drawing.Point(12, 68);
			this.chkASP.Name = "chkASP";
			this.chkASP.TabIndex = 2;
			this.chkASP.Text = "ASP.NET web application";
			this.chkASP.UseCompatibleTextRendering = true;
			this.chkASP.UseVisualStyleBackColor = true;
			this.chkASP.CheckedChanged += new System.EventHandler(this.chkASP_CheckedChanged);
			// 
			// chkGlobalAsax
			// 
			this.chkGlobalAsax.AutoSize = true;
			this.chkGlobalAsax.Checked = true;
			this.chkGlobalAsax.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkGlobalAsax.Location = new System.Drawing.Point(32, 91);
			this.chkGlobalAsax.Name = "chkGlobalAsax";
			this.chkGlobalAsax.TabIndex = 3;
			this.chkGlobalAsax.Text = "Global.asax";
			this.chkGlobalAsax.UseCompatibleTextRendering = true;
			this.chkGlobalAsax.UseVisualStyleBackColor = true;
			// 
			// chkEDSWebForm
			// 
			this.chkEDSWebForm.AutoSize = true;
			this.chkEDSWebForm.Checked = true;
			this.chkEDSWebForm.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEDSWebForm.Location = new System.Drawing.Point(32, 114);
			this.chkEDSWebForm.Name = "chkEDSWebForm";
			this.chkEDSWebForm.TabIndex = 4;
			this.chkEDSWebForm.Text = "Web form with EcoDataSource";
			this.chkEDSWebForm.UseCompatibleTextRendering = true;
			this.chkEDSWebForm.UseVisualStyleBackColor = true;
			// 
			// chkWebService
			// 
			this.chkWebService.AutoSize = true;
			this.chkWebService.Location = new System.Drawing.Point(32, 137);
			this.chkWebService.Name = "chkWebService";
			this.chkWebService.TabIndex = 5;
			this.chkWebService.Text = "Web service";
			this.chkWebService.UseCompatibleTextRendering = true;
			this.chkWebService.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(184, 300);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseCompatibleTextRendering = true;
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(265, 300);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseCompatibleTextRendering = true;
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SolutionWizardForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 335);
			this.Controls.Add(this.lblPackageName);
			this.Controls.Add(this.txtPackageName);
			this.Controls.Add(this.lblModelProjectKind);
			this.Controls.Add(this.cmbModelProjectKind);
			this.Controls.Add(this.lblStorage);
			this.Controls.Add(this.cmbStorage);
			this.Controls.Add(this.lblPersistence);
			this.Controls.Add(this.cmbPersistence);
			this.Controls.Add(this.grpUI);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SolutionWizardForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New ECO solution";
			this.grpUI.ResumeLayout(false);
			this.grpUI.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblPackageName;
		private System.Windows.Forms.TextBox txtPackageName;
		private System.Windows.Forms.Label lblModelProjectKind;
		private System.Windows.Forms.ComboBox cmbModelProjectKind;
		private System.Windows.Forms.Label lblStorage;
		private System.Windows.Forms.ComboBox cmbStorage;
		private System.Windows.Forms.Label lblPersistence;
		private System.Windows.Forms.ComboBox cmbPersistence;
		private System.Windows.Forms.GroupBox grpUI;
		private System.Windows.Forms.CheckBox chkWinform;
		private System.Windows.Forms.CheckBox chkWPFApp;
		private System.Windows.Forms.CheckBox chkASP;
		private System.Windows.Forms.CheckBox chkGlobalAsax;
		private System.Windows.Forms.CheckBox chkEDSWebForm;
		private System.Windows.Forms.CheckBox chkWebService;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
