using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ModlrExtendedModelLayer;
using Microsoft.VisualStudio.Shell.Design;
using System.ComponentModel.Design;

namespace RalleVex.ModlrVS3 {
    /// <summary>
    /// Factory for creating our editor object.
    /// </summary>
    /// <remarks>
    /// This editor implementation is meant to support opening multiple *.ext files because a user
    /// may open an editor with the ext file associated with one project and then open another ext file
	/// in a different project with the same name. For an example of an editor implementation only supporting
    /// opening a single ext file at a time see the XmlEditor sample at http://code.msdn.microsoft.com/VSSDKXmlEditorSample.
    /// </remarks>
    [Guid("a4ba1f37-67b1-4e11-8949-3fbaa9ed6d8b")]
    public sealed class ModlrModelFactory : IVsEditorFactory, IDisposable {
        /// <summary>
        /// Owner package, needed as it implements the SVsServiceProvider interface
        /// </summary>
        private ModlrVS3Package editorPackage;
        /// <summary>
        /// VS service provider from the shell
        /// </summary>
        private ServiceProvider vsServiceProvider;

        /// <summary>
        /// Constructor requires the owner package
        /// </summary>
        public ModlrModelFactory(ModlrVS3Package package) {
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering {0} constructor", this.ToString()));
            editorPackage = package;
        }

        #region IVsEditorFactory Members
        /// <summary>
        /// Releases the service provider created in SetSite. It stays null if SetSite was never
        /// called, so Dispose must tolerate that.
        /// </summary>
        public void Dispose() {
            ThreadHelper.ThrowIfNotOnUIThread("Dispose");
            if (vsServiceProvider != null) {
                vsServiceProvider.Dispose();
            }
        }

        /// <summary>
        /// The shell calls this before any other factory member. GetService uses the provider
        /// stored here and fails if it was never set.
        /// </summary>
        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) {
            vsServiceProvider = new ServiceProvider(psp);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only valid after SetSite and on the UI thread.
        /// </summary>
        public object GetService(Type serviceType) {
            ThreadHelper.ThrowIfNotOnUIThread("GetService");
            return vsServiceProvider.GetService(serviceType);
        }

        // This method is called by the Environment (inside IVsUIShellOpenDocument::
        // OpenStandardEditor and OpenSpecificEditor) to map a LOGICAL view to a 
        // PHYSICAL view. A LOGICAL view identifies the purpose of the view that is
        // desired (e.g. a view appropriate for Debugging [LOGVIEWID_Debugging], or a 
        // view appropriate for text view manipulation as by navigating to a find
        // result [LOGVIEWID_TextView]). A PHYSICAL view identifies an actual type
        // of view implementation that an IVsEditorFactory can create. 
        //
        // NOTE: Physical views are identified by a string of your choice with the 
        // one constraint that the default/primary physical view for an editor  
        // *MUST* use a NULL string as its physical view name (*pbstrPhysicalView = NULL).
        //
        // NOTE: It is essential that the implementation of MapLogicalView properly
        // validates that the LogicalView desired is actually supported by the editor.
        // If an unsupported LogicalView is requested then E_NOTIMPL must be returned.
        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView) {
            // The out parameter must be set on every return path. Null is also the name the
            // primary physical view is required to use.
            pbstrPhysicalView = null;    // initialize out parameter

            // we support only a single physical view
            if (VSConstants.LOGVIEWID_Primary == rguidLogicalView)
                return VSConstants.S_OK;        // primary view uses NULL as pbstrPhysicalView

            // Every logical view other than primary is rejected, so the shell never asks
            // CreateEditorInstance for another physical view.
            return VSConstants.E_NOTIMPL;   // you must return E_NOTIMPL for any unrecognized rguidLogicalView values
        }

        public int Close() {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method is called by the Environment (inside IVsUIShellOpenDocument::
        /// OpenStandardEditor and OpenSpecificEditor) after the shell has asked the editor
        /// factory to mapped a logical view to a physical view and created an
        /// IVsWindowFrame using the CreateEditorInstance factory method.
        /// In response, the factory creates a ModlrEditorPane that serves as both
        /// the doc data and the doc view.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public int CreateEditorInstance(
                         uint grfCreateDoc,
                         string pszMkDocument,
                         string pszPhysicalView,
                         IVsHierarchy pvHier,
                         uint itemid,
                         System.IntPtr punkDocDataExisting,
                         out System.IntPtr ppunkDocView,
                         out System.IntPtr ppunkDocData,
                         out string pbstrEditorCaption,
                         out Guid pguidCmdUI,
                         out int pgrfCDW
                      ) {
            // ensure thread is UI thread
            Microsoft.VisualStudio.Shell.ThreadHelper.ThrowIfNotOnUIThread("CreateEditorInstance");
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering {0} CreateEditorInstace()", this.ToString()));
            // Initialize to null
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            // The out parameters are assigned before any early return, as the C# compiler
            // requires. Callers still rely only on the returned HRESULT.
            pguidCmdUI = GuidList.guidModlrVS3EditorFactory;
            pgrfCDW = 0;
            pbstrEditorCaption = null;

            // Validate using flags
            if ((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0) {
                // The request must carry at least one of CEF_OPENFILE or CEF_SILENT. A flags value
                // with neither bit set is refused.
                return VSConstants.E_INVALIDARG;
            }

            // Validate doc data existing
            if (punkDocDataExisting != IntPtr.Zero) {
                // The pane is always created as its own doc data. Any existing doc data, such as a
                // buffer another editor already holds open, is refused as incompatible, and the
                // shell can then offer a different editor.
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            }

            // The type resolution service comes from the hierarchy passed in. Two files with the
            // same name in different projects therefore resolve types against their own project.
            var dts = GetService(typeof(DynamicTypeService)) as DynamicTypeService;
		    var trs = dts.GetTypeResolutionService(pvHier);
			var dte = GetService(typeof(EnvDTE._DTE)) as EnvDTE._DTE;

			// Without the automation object the pane is not created, and a failure HRESULT goes
			// back to the shell.
			if (dte == null) {
				return unchecked((int)0x80040200);
			}
            // One ModlrEditorPane is created per open document. Several model files can therefore
            // be open at the same time.
            var editor = new ModlrEditorPane(this.editorPackage, trs);
            editor.LoadModlrFile(pszMkDocument);

            // The same object is returned as both view and doc data. Each call adds a COM
            // reference, and the shell takes ownership of both references.
            ppunkDocView = Marshal.GetIUnknownForObject(editor);
            ppunkDocData = Marshal.GetIUnknownForObject(editor);
            // An empty caption adds no suffix to the window title.
            pbstrEditorCaption = "";
            return VSConstants.S_OK;
        }
        #endregion
    }
}
