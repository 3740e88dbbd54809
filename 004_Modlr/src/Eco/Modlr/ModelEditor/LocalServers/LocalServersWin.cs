/*
 * A WinForms dialog that hosts the WPF LocalServersUC control through an ElementHost. The
 * constructor stores the window in a static field so that PleaseCloseIfOpen can close it, and it
 * turns the queue timer display on. OnClosed turns the display off again. FormClosing saves the
 * hosted control before FormClosed clears the static reference.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Eco.Modlr.ModelEditor.LocalServers
{
  public class LocalServersWin : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Integration.ElementHost elementHost1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public LocalServersWin()
    {
      InitializeComponent();
      elementHost1.Child = new LocalServersUC();
      FormClosing+=LocalServersWin_FormClosing;
      FormClosed+=LocalServersWin_FormClosed;
      // Only the most recently constructed window is tracked; creating a second window overwrites
      // the first reference.
      _LocalServersWinOpenModal=this;
      global::Modlr.Logic.ModlrLogic.DisplayQueueTimerBecauseOfVSIssues(true);
    }

		protected override void OnClosed(EventArgs e)
		{
			global::Modlr.Logic.ModlrLogic.DisplayQueueTimerBecauseOfVSIssues(false);
			base.OnClosed(e);
		}

    static LocalServersWin _LocalServersWinOpenModal;
    //so the LocalServersUC can close us...
    public static void PleaseCloseIfOpen()
    {
      // Setting DialogResult on a modal form closes it, which raises FormClosing, so the save also
      // runs on this path.
      if (_LocalServersWinOpenModal!=null)
        _LocalServersWinOpenModal.DialogResult=DialogResult.OK;
    }

    private void LocalServersWin_FormClosed(object sender, FormClosedEventArgs e) { _LocalServersWinOpenModal=null; }
    private void LocalServersWin_FormClosing(object sender, FormClosingEventArgs e) { GetLocalServersUC.Save();  }
    /// <summary>
    /// Returns null if the hosted child is not a LocalServersUC.
    /// </summary>
    public LocalServersUC GetLocalServersUC { get { return elementHost1.Child as LocalServersUC; } }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) ) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
      this.SuspendLayout();
      // 
      // elementHost1
      // 
      this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost1.Location = new System.Drawing.Point(0, 0);
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Size = new System.Drawing.Size(800, 493);
      this.elementHost1.TabIndex = 0;
      this.elementHost1.Text = "elementHost1";
      this.elementHost1.Child = null;
      // 
      // LocalServersWin
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(800, 493);
      this.Controls.Add(this.elementHost1);
      this.Name = "LocalServersWin";
      this.Text = "LocalServersWin";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
