/*
 * Hosts a WPF AllClassesView inside a Windows Forms window, and keeps at most one such window
 * tracked per owning editor form through two static fields. ShowWithPossibleUpdate reuses the
 * tracked window while the same owner asks again. The FormClosed handler clears both statics, so
 * the next call builds a fresh window.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Eco.Modlr.ModelEditor.Diagrams {
	public class ExpressionAnalyzeForm : System.Windows.Forms.Form {
		private AllClassesView _allclassesview;
		/// <summary>
		/// Window last opened through ShowWithPossibleUpdate; it is paired with _oclEditor, which
		/// holds its owner.
		/// </summary>
		private static ExpressionAnalyzeForm _lastShownWinFromOclEditor;
		private static Form _oclEditor;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ExpressionAnalyzeForm() {
			DoubleBuffered = true;
			SuspendLayout();
			InitializeComponent();
			_allclassesview = new AllClassesView();
			// The view is attached after InitializeComponent, which leaves elementHost1.Child
			// null.
			elementHost1.Child = _allclassesview;
			ResumeLayout();
			FormClosed += new FormClosedEventHandler(ExpressionAnalyzeForm_FormClosed);
		}

		public AllClassesView AllClassesView { get { return _allclassesview; } }

		private void ExpressionAnalyzeForm_FormClosed(object sender, FormClosedEventArgs e) {
			_oclEditor = null;
			_lastShownWinFromOclEditor = null;
		}

		public static ExpressionAnalyzeForm ShowWithPossibleUpdate(Form oclEditor) {
			// A call from a different owner drops the tracked window, so a new one is created and
			// owned by the new caller.
			if (_oclEditor != oclEditor)
				_lastShownWinFromOclEditor = null;
			if (_lastShownWinFromOclEditor == null) {
				_lastShownWinFromOclEditor = new ExpressionAnalyzeForm();
				_lastShownWinFromOclEditor.Show(oclEditor);
				_oclEditor = oclEditor;
			}
			_lastShownWinFromOclEditor.BringToFront();
			return _lastShownWinFromOclEditor;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionAnalyzeForm));
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.AutoSize = true;
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(575, 381);
			this.elementHost1.TabIndex = 0;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// ExpressionAnalyzeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(575, 381);
			this.Controls.Add(this.elementHost1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ExpressionAnalyzeForm";
			this.Text = "ExpressionAnalyzeForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
