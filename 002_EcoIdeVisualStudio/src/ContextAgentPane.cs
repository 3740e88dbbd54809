using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using EnvDTE;

namespace Eco.Ide.VisualStudio
{
  /// <summary>
  /// This class implements the tool window exposed by this package and hosts a user control.
  ///
  /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
  /// usually implemented by the package implementer.
  ///
  /// This class derives from the ToolWindowPane class provided from the MPF in order to use its 
  /// implementation of the IVsWindowPane interface.
  /// </summary>
  [Guid("29feb71b-c8f3-493b-b20b-2160ce46ffd9")]
  internal class ContextAgentPane : ToolWindowPane
  {
      Control control = null;

    /// <summary>
    /// Passing null gives the pane no service provider of its own.
    /// </summary>
    public ContextAgentPane() : base(null)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering constructor for class {0}.", this.GetType().Name));
            this.BitmapResourceID = 301;
            this.BitmapIndex = 1;
            // Created in the constructor so that Window never returns null once the pane exists.
            control = new ContextAgentControl();
        }

    /// <summary>
    /// The shell hosts whatever control this returns as the pane's content.
    /// </summary>
    public override System.Windows.Forms.IWin32Window Window
    {
      get
      {
          return control;
      }
    }

    /// <summary>
    /// This function is called when the ToolWindowPane object has been created.
    /// </summary>
    public override void OnToolWindowCreated()
    {
      // The base call runs first so the frame exists before the caption is set.
      base.OnToolWindowCreated();

      var package = (EcoVsPackage)this.Package;

      this.Caption = "ContextAgent";

      // Refresh runs once here, after the window exists, with no event arguments.
      RefreshList(this, null);
    }

    public override void OnToolBarAdded()
    {
      base.OnToolBarAdded();
    }


    void RefreshList(object sender, EventArgs arguments)
    {

    }
  }
}
