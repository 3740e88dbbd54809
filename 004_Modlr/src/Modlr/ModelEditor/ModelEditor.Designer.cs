namespace Modlr.ModelEditor {
  partial class ModelEditor {
    private System.ComponentModel.IContainer components = null;

    private Eco.Handles.ReferenceHandle referenceHandleRoot;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Integration.ElementHost elementHostModlrWPFDisplay;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.referenceHandleRoot = new Eco.Handles.ReferenceHandle();
      this.panel4 = new System.Windows.Forms.Panel();
      this.elementHostModlrWPFDisplay = new System.Windows.Forms.Integration.ElementHost();
      this.splitter2 = new System.Windows.Forms.Splitter();
      ((System.ComponentModel.ISupportInitialize)(this.referenceHandleRoot)).BeginInit();
      this.panel4.SuspendLayout();
      this.SuspendLayout();
      // 
      // referenceHandleRoot
      // 
      this.referenceHandleRoot.AddDefaultPropertiesSkipDelayedFetch = false;
      this.referenceHandleRoot.AddDefaultPropertiesSkipDerived = false;
      this.referenceHandleRoot.FilterPredicateCallback = null;
      this.referenceHandleRoot.RefName = null;
      // 
      // panel4
      // 
      this.panel4.BackColor = System.Drawing.SystemColors.Control;
      this.panel4.Controls.Add(this.elementHostModlrWPFDisplay);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel4.Location = new System.Drawing.Point(0, 0);
      this.panel4.Name = "panel4";
      this.panel4.Padding = new System.Windows.Forms.Padding(2);
      this.panel4.Size = new System.Drawing.Size(809, 531);
      this.panel4.TabIndex = 7;
      this.panel4.SizeChanged += new System.EventHandler(this.ModelEditor_Resize);
      // 
      // elementHostModlrWPFDisplay
      // 
      this.elementHostModlrWPFDisplay.BackColor = System.Drawing.Color.White;
      this.elementHostModlrWPFDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHostModlrWPFDisplay.ForeColor = System.Drawing.Color.White;
      this.elementHostModlrWPFDisplay.Location = new System.Drawing.Point(2, 2);
      this.elementHostModlrWPFDisplay.Name = "elementHostModlrWPFDisplay";
      this.elementHostModlrWPFDisplay.Size = new System.Drawing.Size(805, 527);
      this.elementHostModlrWPFDisplay.TabIndex = 5;
      this.elementHostModlrWPFDisplay.Text = "elementHostDiagram";
      this.elementHostModlrWPFDisplay.Child = null;
      // 
      // splitter2
      // 
      this.splitter2.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
      this.splitter2.Location = new System.Drawing.Point(806, 0);
      this.splitter2.Name = "splitter2";
      this.splitter2.Size = new System.Drawing.Size(3, 531);
      this.splitter2.TabIndex = 8;
      this.splitter2.TabStop = false;
      // 
      // ModelEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitter2);
      this.Controls.Add(this.panel4);
      this.Name = "ModelEditor";
      this.Size = new System.Drawing.Size(809, 531);
      ((System.ComponentModel.ISupportInitialize)(this.referenceHandleRoot)).EndInit();
      this.panel4.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
