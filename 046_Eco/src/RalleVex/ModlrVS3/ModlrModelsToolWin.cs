using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft;
using Microsoft.VisualStudio;
using ModlrExtendedModelLayer;
using Modlr.Logic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Collections;
using EnvDTE;
using SelectionContainer = Microsoft.VisualStudio.Shell.SelectionContainer;
using Modlr.ModelEditor.Wrappers;
using Modlr.ModelEditor;
using Eco.ModelLayer;
using Eco.Modlr.ModelEditor;


namespace RalleVex.ModlrVS3 {
    /// <summary>
    /// This class implements the tool window exposed by this package and hosts a user control.
    ///
    /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
    /// usually implemented by the package implementer.
    ///
    /// This class derives from the ToolWindowPane class provided from the MPF in order to use its
    /// implementation of the IVsWindowPane interface.
    /// </summary>
    [Guid("49c14246-ae1f-42b4-a807-3611235090c1")]
    public class ModlrModelsToolWin : ToolWindowPane, IVsRunningDocTableEvents {
        private ModlrTree _control;
        private WindowsFormsHost _WindowsFormsHost;
        private ModlrVS3Package _package;
        private EcoModelLayerSpace_WithDiagrams _ems;
        /// <summary>
        /// Zero means the window is not subscribed to running document table events. InitAndShow
        /// sets it, and Dispose unsubscribes only when it is non-zero.
        /// </summary>
        uint dwCookie = 0;
        ITrackSelection _trackSelection = null;
        /// <summary>
        /// The container is reused for every selection push to the property grid rather than
        /// created per selection.
        /// </summary>
        SelectionContainer _selectionContainer = new SelectionContainer(true, false);
        bool ignoreSelectedObjectsChanges = false;

        /// <summary>
        /// Standard constructor for the tool window.
        /// </summary>
        public ModlrModelsToolWin() : base(null) {
            // Set the window title.
            this.Caption = "NorviRen - model content";
            // Set the image that will appear on the tab of the window frame
            // when docked with an other window
            // The resource ID correspond to the one defined in the resx file
            // while the Index is the offset in the bitmap strip. Each image in
            // the strip being 16x16.
            this.BitmapResourceID = 304;
            // An index of zero selects the first 16x16 image in the bitmap strip.
            this.BitmapIndex = 0;
            // This is the user control hosted by the tool window; Note that, even if this class implements IDispose, 
            // we are not calling Dispose on this object. This is because ToolWindowPane calls Dispose on 
            // the object returned by the Content property.
            _control = new ModlrTree();
            // Registers this tree with the shared GA singleton so that logic outside this window
            // can reach it.
            Modlr.Logic.GA.Singleton.InstallModlrTree(_control);
            // Must run before the WinForms control is hosted, so the hosted Windows Forms controls
            // receive keyboard messages correctly inside the WPF content.
            WindowsFormsHost.EnableWindowsFormsInterop();
            _WindowsFormsHost = new WindowsFormsHost();
            _WindowsFormsHost.Child = _control;
            // When the tree detects that it has lost focus completely, showing the frame brings
            // the tool window forward again.
            _control.TotalFocusLossDiscovered += (s, e) => {
                ThreadHelper.ThrowIfNotOnUIThread("TotalFocusLossDiscovered");
                ((IVsWindowFrame)Frame).Show();
            };
            // ToolWindowPane disposes whatever is assigned to Content, which disposes the host and
            // its child control.
            this.Content = _WindowsFormsHost;
            // The path is built by appending the Config folder to the registry-provided install
            // directory, which is expected to have no trailing separator.
            ModlrLogic.InstallDataTypesPath(Eco.Handles.Design.EcoRegistry.EcoInstallDir + @"\Config\");
        }

        /// <summary>
        /// The property grid service can change, for example when a different frame becomes active.
        /// Each read compares it with the cached one and rebinds only when they differ.
        /// </summary>
        internal ITrackSelection TrackSelection {
            get {
                ThreadHelper.ThrowIfNotOnUIThread("TrackSelection");
                ITrackSelection ts = (ITrackSelection)GetService(typeof(STrackSelection));
                if (_trackSelection != ts) {
                    _trackSelection = ts;
                    // Clearing the container before handing it to a new tracker ensures the new
                    // tracker does not show the previous selection.
                    _selectionContainer.SelectableObjects = null;
                    _selectionContainer.SelectedObjects = null;
                    _trackSelection.OnSelectChange(_selectionContainer);
                    // The handler is removed before it is added so that repeated rebinding leaves
                    // exactly one subscription.
                    _selectionContainer.SelectedObjectsChanged -= selectionContainer_SelectedObjectsChanged;
                    _selectionContainer.SelectedObjectsChanged += selectionContainer_SelectedObjectsChanged;
                }
                return _trackSelection;
            }
        }

        /// <summary>
        /// The query handler is optional. When it is null, the command keeps OleMenuCommand's
        /// default status.
        /// </summary>
        private static void addCommand(IMenuCommandService mcs, Guid menuGroup, int cmdID, EventHandler commandEvent, EventHandler queryEvent) {
            CommandID menuCommandID = new CommandID(menuGroup, cmdID);
            var menuCommand = new OleMenuCommand(commandEvent, menuCommandID);
            if (queryEvent != null)
                menuCommand.BeforeQueryStatus += queryEvent;
            mcs.AddCommand(menuCommand);
        }

        /// <summary>
        /// The undo and redo handlers are registered once the pane is sited. If no command service
        /// is available at that point, the window has no undo or redo commands.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            setupCommands();
        }

        private void setupCommands() {
            IMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (mcs != null) {
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Undo, onUndo, onQueryUndo);
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Redo, onRedo, onQueryRedo);
                // The multi-level variants go to the same handlers, so the toolbar dropdowns
                // behave like single-step undo and redo.
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.MultiLevelUndo, onUndo, onQueryUndo);
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.MultiLevelRedo, onRedo, onQueryRedo);
            }
        }
        /// <summary>
        /// Undo is enabled only while the current model space is dirty, as reported by GA.
        /// </summary>
        private void onQueryUndo(object sender, EventArgs e) {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            menuCommand.Enabled = Modlr.Logic.GA.Singleton.IsDirty(Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
        }
        private void onUndo(object sender, EventArgs e) {
            GA.Singleton.Undo();
        }
        private void onQueryRedo(object sender, EventArgs e) {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
        }
        private void onRedo(object sender, EventArgs e) {
            GA.Singleton.Redo();
        }
        /// <summary>
        /// Also called with null by IsClosing to detach the model space. Both tree events are
        /// unsubscribed before being subscribed again, so calling this repeatedly keeps exactly one
        /// handler each.
        /// </summary>
        internal void SetEcoSpace(EcoModelLayerSpace_WithDiagrams ems, ModlrVS3Package package) {
            this._ems = ems;
            Modlr.Logic.GA.Singleton.InstallEcoSpace(_ems);
            _control.SetEcoSpace(ems);
            _control.OnInvalidateClassView -= new ModlrTree.InvalidateClassViewDelgate(control_OnInvalidateClassView);
            _control.OnInvalidateClassView += new ModlrTree.InvalidateClassViewDelgate(control_OnInvalidateClassView);
            _control.OnUpdatePropertyGrid -= new ModlrTree.OnUpdatePropertyGridDelegate(control_OnUpdatePropertyGrid);
            _control.OnUpdatePropertyGrid += new ModlrTree.OnUpdatePropertyGridDelegate(control_OnUpdatePropertyGrid);

            this._package = package;
        }


        private void selectionContainer_SelectedObjectsChanged(object sender, EventArgs e) {
            if (ignoreSelectedObjectsChanges) {
                return;
            }
        }

        /// <summary>
        /// The selected tree element goes to the property grid and to any open note editor window.
        /// </summary>
        private void control_OnUpdatePropertyGrid(object caller, object data) {
            ThreadHelper.ThrowIfNotOnUIThread("control_OnUpdatePropertyGrid");
            SetSelectedObject(data);
            Eco.Modlr.ModelEditor.NoteEditorWin.NotifyEditorWinIfOpen(data);
        }

        /// <summary>
        /// Any exception is shown in a dialog rather than thrown into the tree event that triggered
        /// it.
        /// </summary>
        private void SetSelectedObject(object data) {
            ThreadHelper.ThrowIfNotOnUIThread("SetSelectedObject");
            try {
                // A null element leaves the current property grid selection unchanged.
                if (data == null) return;
                ITrackSelection trackSel = TrackSelection;
                // The most likely intended package is set from the element's own package, or from
                // the element itself when it is a package. These checks run before the wrapper is
                // built.
                if (data is Class) ModlrLogic.MostLikelyIntendedPackage_Install((data as Class).Package_, _ems);
                if (data is Eco.ModelLayer.Package) ModlrLogic.MostLikelyIntendedPackage_Install(data as Eco.ModelLayer.Package, _ems);
                if (data is Feature) ModlrLogic.MostLikelyIntendedPackage_Install((data as Feature).Package_, _ems);
                if (data is AssociationEnd) ModlrLogic.MostLikelyIntendedPackage_Install((data as AssociationEnd).Package_, _ems);
                var objs = new ArrayList();
                // The wrapper receives this method as its NotifyChangedObject callback.
                var co = ModlrLogic.GetObjectWrapper(data, new NotifyChangedObject(SetSelectedObject));
                objs.Add(co);

                // Only the selected objects are set. With no selectable list, the grid shows just
                // this one wrapper.
                _selectionContainer.SelectableObjects = null;
                _selectionContainer.SelectedObjects = objs;
                trackSel.OnSelectChange(_selectionContainer);
            } catch (Exception x) {
                ExceptionDialog.Show(x);
            }
        }

        internal EcoModelLayerSpace_WithDiagrams GetEcoSpace() {
            return _ems;
        }



        /// <summary>
        /// Navigation always runs for the hinted element. The diagram overview opens only when the
        /// hint is the all-diagrams node.
        /// </summary>
        private void control_OnInvalidateClassView(object caller, Eco.ObjectRepresentation.IElement hintElement) {
            ModlrLogic.HandleStandardNavigationForObject(_ems, hintElement.AsObject, "");
            if (_control != null && _control.IsAllDiagramsNode(hintElement))
                ModlrLogic.ShowDiagramOverview(_ems);
        }

        /// <summary>
        /// Creates the window if it does not exist yet, because FindToolWindow is called with
        /// create set to true, and then clears its model space.
        /// </summary>
        internal static void IsClosing(ModlrVS3Package myPackage) {
            var pane = myPackage.FindToolWindow(typeof(ModlrModelsToolWin), 0, true) as ModlrModelsToolWin;
            if (pane != null) {
                pane.SetEcoSpace(null, myPackage);
            }
        }

        /// <summary>
        /// Shows the tool window, installing the given model space in it.
        /// </summary>
        /// <param name="package">The owning package.</param>
        /// <param name="ems">The model space to show.</param>
        public static void InitAndShow(ModlrVS3Package package, EcoModelLayerSpace_WithDiagrams ems) {
            ThreadHelper.ThrowIfNotOnUIThread("InitAndShow");
            // Get the instance number 0 of this tool window. This window is single instance so this instance
            // is actually the only one.
            // The last flag is set to true so that if the tool window does not exists it will be created.
            ModlrModelsToolWin window = package.FindToolWindow(typeof(ModlrModelsToolWin), 0, true) as ModlrModelsToolWin;
            // A pane without a frame cannot be shown, so this is treated as a creation failure.
            if (window == null || window.Frame == null) {
                throw new NotSupportedException("Could not create window");
            }
            // The model space is reinstalled only when it changes, which avoids rebinding the tree
            // and its events on every show.
            if (window._ems != ems) {
                window.SetEcoSpace(ems, package);
            }
            var windowFrame = (IVsWindowFrame)window.Frame;
            // Show is called only when the frame is not already visible.
            if (windowFrame.IsVisible() != Microsoft.VisualStudio.VSConstants.S_OK)
                ErrorHandler.ThrowOnFailure(windowFrame.Show());
            // Subscribes once per window instance. The cookie guard prevents double registration
            // on later calls.
            if (window.dwCookie == 0) {
                var rdt = (IVsRunningDocumentTable)window.GetService(typeof(SVsRunningDocumentTable));
                rdt.AdviseRunningDocTableEvents(window, out window.dwCookie);
            }
        }

        protected override void Dispose(bool disposing) {
            ThreadHelper.ThrowIfNotOnUIThread("Dispose");
            // Unsubscribes before base disposal while the service is still reachable, so the table
            // does not keep calling into a disposed pane.
            if (dwCookie != 0) {
                var rdt = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));
                rdt.UnadviseRunningDocTableEvents(dwCookie);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Running document table callbacks are no-ops that return S_OK, so subscribing has no
        /// effect on the documents.
        /// </summary>
        public int OnAfterAttributeChange(uint docCookie, uint grfAttribs) {
            return 0;
        }

        public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame) {
            return 0;
        }

        public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) {
            return 0;
        }

        public int OnAfterSave(uint docCookie) {
            return 0;
        }

        public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame) {
            return 0;
        }

        public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) {
            return 0;
        }
    }
}
