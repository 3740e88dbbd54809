using System;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

namespace Eco.Ide.VisualStudio
{
    /// <summary>
    /// This class implements the tool window exposed by this package and hosts a user control.
    /// </summary>
    /// <remarks>
    /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
    /// usually implemented by the package implementer.
    /// <para>
    /// This class derives from the ToolWindowPane class provided from the MPF in order to use its 
    /// implementation of the IVsWindowPane interface.
    /// </para>
    /// </remarks>
    [Guid("29feb71b-c8f3-493b-b20b-2160ce46ffd9")]
    class ContextAgentPane : ToolWindowPane
    {
        // This is the user control hosted by the tool window; it is exposed to the base class 
        // using the Window property. Note that, even if this class implements IDispose, we are
        // not calling Dispose on this object. This is because ToolWindowPane calls Dispose on 
        // the object returned by the Window property.
        private System.Windows.Forms.Control control = null;

        /// <summary>
        /// Standard constructor for the tool window.
        /// </summary>
        public ContextAgentPane() :
            base(null)
        {
            Trace.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering constructor for class {0}.", this.GetType().Name));

            // Set the image that will appear on the tab of the window frame
            // when docked with an other window
            // The resource ID correspond to the one defined in the resx file
            // while the Index is the offset in the bitmap strip. Each image in
            // the strip being 16x16.
            this.BitmapResourceID = 301;
            // The index is zero-based, so 1 selects the second 16x16 image, pixels 16 to 31 of the
            // strip.
            this.BitmapIndex = 1;
            // The control is created here, so Window never returns null once the pane exists.
            control = new ContextAgentControl();
        }

        public override IWin32Window Window
        {
            get
            {
                return control;
            }
        }
        
        #region Package Members

        public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();
            // The pane must belong to an EcoVsPackage; under any other package this cast throws
            // InvalidCastException.
            EcoVsPackage pkg = (EcoVsPackage)this.Package;
            this.Caption = "ContextAgent";
            RefreshList(this, null);
        }

        public override void OnToolBarAdded()
        {
            base.OnToolBarAdded();
        }

        void RefreshList(object sender, EventArgs arguments)
        {
        }


        #endregion

    }
}
