/*
 * Hosts a model editor control inside a Visual Studio document window and connects it to the
 * shell's load, save, dirty-state, command, selection and file-change protocols. The pane is
 * created with only a selection container. LoadModlrFile then builds an empty model space (_ems),
 * the conversion tool and the editor control, and hooks static ModlrLogic events. After that, the
 * shell's IPersistFileFormat.Load fills or replaces the space from disk and starts file watches.
 * Saving goes through SaveFile, whose asynchronous success and failure callbacks re-arm the
 * watches and record when the save ended. External changes reach a 3-second debounce timer from
 * both the VS file-change service and FileSystemWatcher, and FileChanged skips them during or just
 * after a save. The static _activePanes set is shared by all panes, and Close empties it and
 * resets the global callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using EnvDTE;
using SelectionContainer = Microsoft.VisualStudio.Shell.SelectionContainer;
using EnvDTE80;
using Modlr.Logic;
using Modlr.ModelEditor.Wrappers;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Modlr.ModelEditor.NoUI;
using IOleDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;

namespace RalleVex.ModlrVS3
{
    /// <summary>
    /// We have to implement the IVsWindowPane, IPersistFileFormat and use the implementation of
    /// the Microsoft.VisualStudio.Shell.Interop.IOleCommandTarget found on the base class WindowPane. 
    /// Implementing the IPersistFileFormat interface helps the shell to identify the editor type.
    /// It is important to notice that since we derive from WindowPane that implements IVsWindowPane
    /// we do not need to really implement that interface.
    /// But it is important to notice that we really need to have a default constructure or otherwise we won't be able to create an 
    /// instance of this type.
    /// </summary>
    [ComSourceInterfaces(typeof(IVsTextViewEvents))]
    [ComVisible(true)]
    public sealed class ModlrEditorPane : WindowPane, IVsPersistDocData, IPersistFileFormat, IPersist, IVsFileChangeEvents, IVsDocDataFileChangeControl, IVsFileBackup, IVsStatusbarUser, IVsToolboxUser
    {
        /// <summary>
        /// The only format index this editor accepts: InitNew rejects any other index with
        /// E_INVALIDARG, and GetCurFile always reports this value.
        /// </summary>
        private const uint MyFormat = 0;
        /// <summary>
        /// Used to build the Save As format list and appended by SaveDocData when a Save As target
        /// lacks it. The check is case-insensitive, so ".ECOMDL" is kept as is.
        /// </summary>
        private const string MyExtension = ".ecomdl";
        /// <summary>
        /// Shared by every pane in the process and read by the static code-generation queries at
        /// the end of the class. A pane joins through NotifyToolWindowAboutFocusedModlrFile, and
        /// IVsPersistDocData.Close clears the whole set, not just the closing pane.
        /// </summary>
        private static HashSet<ModlrEditorPane> _activePanes = new HashSet<ModlrEditorPane>();
        /// <summary>
        /// Stays empty until Load or a remembering Save sets it. While it is empty,
        /// NotifyDocChanged and editorControl_OnDiagramChanged return without doing anything.
        /// </summary>
        private string _fileName = string.Empty;
        private ModlrVS3Package _myPackage;
        private System.ComponentModel.Design.ITypeResolutionService   trs = null;
        /// <summary>
        /// True only while IPersistFileFormat.Load runs (reset in its finally block), so
        /// OnTextChange does not treat load-time changes as user edits.
        /// </summary>
        private bool loading;       
        /// <summary>
        /// Guards CanEditFile against re-entry; a nested call made while a QueryEditFiles call is
        /// in progress returns false at once.
        /// </summary>
        private bool gettingCheckoutStatus;
        /// <summary>
        /// Answer given to IVsFileBackup.IsBackupFileObsolete. Save and BackupFile clear it;
        /// SetReadOnly and the first dirtying in OnTextChange set it again.
        /// </summary>
        private bool backupObsolete = true;
        private Modlr.ModelEditor.ModelEditor _editorControl;
        /// <summary>
        /// The model space behind the editor. Load and ModlrLogic_OnOpenModel replace it, and every
        /// replacement must be followed by InstallModelConvertTool and _editorControl.SetEcoSpace
        /// so the tool and the control point at the new space. Close sets it to null.
        /// </summary>
        private ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams _ems /*= null*/;
        private SelectionContainer _selContainer;
        private EditorProperties _EditorProperties;
        /// <summary>
        /// Maps a path, with its exact casing, to its file-change cookie from IVsFileChangeEx. A
        /// value of 0 means not advised; unadvising writes 0 and does not remove the key.
        /// </summary>
        private Dictionary<string, uint> vsFileChangeCookie = new Dictionary<string, uint>();
        private System.Collections.ArrayList textSpanArray = new System.Collections.ArrayList();
        /// <summary>
        /// Debounce timer for external file changes. InitFileChangeTime gives it a 3-second
        /// interval and attaches OnFileChangeEvent; Dispose detaches, stops and nulls it.
        /// </summary>
        private DispatcherTimer _FileChangeTrigger = new DispatcherTimer();
        private System.Windows.Forms.Timer FNFStatusbarTrigger = new System.Windows.Forms.Timer();
        private ITrackSelection trackSel;
        private IVsFileChangeEx vsFileChangeEx;
        /// <summary>
        /// True from the moment the debounce timer starts until its tick is handled, so further
        /// notifications in that window do not restart it. For example, three change events within
        /// 3 seconds lead to a single FileChanged call.
        /// </summary>
        private bool _fileChangedTimerSet;
        /// <summary>
        /// Nesting depth of IVsDocDataFileChangeControl.IgnoreFileChanges requests; while it is
        /// above zero, FilesChanged returns S_OK without looking at the changes.
        /// </summary>
        private int ignoreFileChangeLevel;
        private object findState;
        private bool lockImage;
        private IVsTextImage spTextImage;
        private EnvDTE.IExtensibleObjectSite extensibleObjectSite;
        /// <summary>
        /// True from the start of an asynchronous save until its success or failure callback runs;
        /// FileChanged ignores notifications while it is set.
        /// </summary>
        private bool _SavingOnGoing = false;
        /// <summary>
        /// Holds upper-cased paths, so FilesChanged matches incoming paths regardless of case even
        /// though the cookie and watcher maps are keyed by exact path.
        /// </summary>
        private HashSet<string> _monitoredFiles = new HashSet<string>();
        /// <summary>
        /// One FileSystemWatcher per watched path, keyed by the exact string passed to
        /// SetFileChangeNotification. SaveFile copies the keys to find which watches to pause.
        /// </summary>
        private Dictionary<string, System.IO.FileSystemWatcher> _watchers = new Dictionary<string, System.IO.FileSystemWatcher>();
        /// <summary>
        /// Command group for the custom command IDs registered in setupCommands; all of them are
        /// routed to the editor control through MenuQueryCommandCallback and MenuCommandCallback.
        /// </summary>
        public static readonly Guid guidMenuAndCommandsCmdSet = new Guid("{10A79DAE-B33C-4FDB-8922-B056628858A1}");
        #region Editor Constructor/Destructor
        /// <summary>
        /// Standard constructor for the editor.
        /// </summary>
        public ModlrEditorPane(ModlrVS3Package package, System.ComponentModel.Design.ITypeResolutionService trs)
            : base(null)
        {
            // Passing null to the base gives no service provider at construction. The editor
            // control is not created here, so Window returns null until LoadModlrFile has run.
            PrivateInit(package, trs);
        }

        protected override void OnClose()
        {
            // The real teardown happens in IVsPersistDocData.Close and Dispose, not in this
            // override.
            base.OnClose();
        }
        /// <summary>
        /// This property returns the handle to the editor window.
        /// </summary>
        public override IWin32Window Window
        {
            get
            {
                // Null before ModlrInit and again after Close or a disposing Dispose.
                return _editorControl;
            }
        }
        /// <summary>
        /// Standard constructor
        /// </summary>
        private void PrivateInit(ModlrVS3Package package, System.ComponentModel.Design.ITypeResolutionService trs)
        {
            this.trs = trs;
            _myPackage = package;
            loading = false;
            gettingCheckoutStatus = false;
            trackSel = null;
            // we need a selection container so our property grid knows what it's editing
            Control.CheckForIllegalCrossThreadCalls = false;
            ArrayList selectables = new ArrayList();
            // Until a model element is selected, the property grid shows this pane's FileName and
            // DataChanged through the EditorProperties wrapper.
            _EditorProperties = new EditorProperties(this);
            selectables.Add(_EditorProperties);
            _selContainer = new SelectionContainer(true, false);
            _selContainer.SelectableObjects = selectables;
            _selContainer.SelectedObjects = selectables;
        }
        // we need to translate the datatype data to the Modlr data
        Eco.Modlr.UmlRtToModelLayerTool _currentConvertTool = null;
        /// <summary>
        /// Removes and cleans any previous tool before registering a new one bound to the current
        /// _ems, so the toolbox never keeps this pane's tool for a discarded space. Call it only
        /// after _ems has been reassigned.
        /// </summary>
        private void InstallModelConvertTool()
        {
            if (_currentConvertTool != null)
            {
                EcoSpaceDesignerToolbox.RemoveTool(_currentConvertTool);
                _currentConvertTool.CleanForFree();
                _currentConvertTool = null;
            }
            _currentConvertTool = new Eco.Modlr.UmlRtToModelLayerTool(_ems);
            EcoSpaceDesignerToolbox.AddTool(_currentConvertTool);
        }

        /// <summary>
        /// This function loads a local file into memory.
        /// </summary>
        internal void LoadModlrFile(string pszMkDocument)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            Eco.Windows.Forms.WinFormDequeuer.Active = true;
            // The space starts empty; the document's content is read later by
            // IPersistFileFormat.Load, which reuses this space only if it is active and has no
            // top-level packages.
            _ems = Modlr.Logic.ModlrLogic.CreateNewEmptyModel(false, trs);

            InstallModelConvertTool();
            // ModlrInit needs _ems, because the editor control is constructed over it.
            ModlrInit();
        }


        private void ModlrInit()
        {
            // Builds the editor control over the current _ems and hooks the static ModlrLogic
            // events, control events, commands, context menu and global save action. Load later
            // swaps the space through SetEcoSpace rather than rebuilding the control.
            ThreadHelper.ThrowIfNotOnUIThread();
            // create control
            _editorControl = new Modlr.ModelEditor.ModelEditor(_ems);
            _editorControl.AllowDrop = true;
            _editorControl.TabIndex = 0;
            _editorControl.Text = string.Empty;
            _editorControl.Name = "EditorPane";

            // The ModlrLogic events are static, so every pane that ran ModlrInit is subscribed.
            // Removing before adding keeps a handler from being attached twice if this runs again
            // on the same pane.
            Modlr.Logic.ModlrLogic.OnDocumentation -= ModlrLogic_DocumentationDelegate;
            Modlr.Logic.ModlrLogic.OnDocumentation += ModlrLogic_DocumentationDelegate;
            Modlr.Logic.ModlrLogic.OnOpenModel -= ModlrLogic_OnOpenModel;
            Modlr.Logic.ModlrLogic.OnOpenModel += ModlrLogic_OnOpenModel;
            // Added without a prior removal; Close removes it along with the other two static
            // handlers.
            Modlr.Logic.ModlrLogic.OnSelectedElementChanged += ModlrLogic_OnSelectedElementChanged;

            _editorControl.OnDiagramTypeChanged += editorControl_OnDiagramTypeChanged;
            _editorControl.OnDiagramChanged += editorControl_OnDiagramChanged;

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModlrEditorPane));
            // Applies the localized properties stored under the "editorControl" prefix in this
            // type's resources for the current UI culture.
            resources.ApplyResources(_editorControl, "editorControl", System.Globalization.CultureInfo.CurrentUICulture);

            _editorControl.OnUpdatePropertyGrid += editorControl_OnUpdatePropertyGrid;
           
            // Registers nothing when the pane has no IMenuCommandService, and in that case none of
            // the standard or custom commands reach the control.
            setupCommands();
            // An empty strip is attached only so its Opening event fires; ContextMenuStrip_Opening
            // cancels it and shows the control's own menu instead.
            _editorControl.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            _editorControl.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
            // Points the global code-generation callbacks and the models tool window at this pane
            // and adds it to _activePanes.
            NotifyToolWindowAboutFocusedModlrFile();
            // The global save action is replaced by each pane that runs ModlrInit, so the last one
            // wins. It saves to whatever _fileName holds when invoked, and Close resets it to a
            // no-op.
            Modlr.Logic.GA.Singleton.InstallSaveAction(() =>
            {
                SaveFile(_fileName);
            });
        }

        /// <summary>
        /// Every subscribed pane receives this static event, so each open editor asks the user
        /// separately whether to replace its model.
        /// </summary>
        private void ModlrLogic_OnOpenModel(object sender, Modlr.Logic.CloudForm.OnOpenModelArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("Do you really want to replace your current model with the downloaded?\r\n" + e.Filename, "Replace?", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // The old space is deactivated before a new one is created. The editor control, the
                // tool window and the conversion tool are then pointed at the new space.
                _ems.Active = false;
                _ems = Modlr.Logic.ModlrLogic.CreateNewEmptyModel(false, trs);
                string assetsDir;
                // The downloaded model is loaded into the fresh space, and assetsDir receives a
                // directory that is only used below if it exists.
                Modlr.Logic.ModlrFileHandler.LoadModlrFile(_ems, e.Filename, false, out assetsDir, true, "");
                if (e.CleanAwayAutoForms)
                    Eco.Modlr.ModelEditor.NoUI.ViewModelBasedAutoForms.CleanAwayExistingAutoForms(_ems);
                if (_editorControl != null)
                    _editorControl.SetEcoSpace(_ems);
                InstallModelConvertTool();
                NotifyToolWindowAboutFocusedModlrFile();

                // Directory.Exists returns false for a null or missing path, so the asset move is
                // skipped when the download brought no assets.
                if (Directory.Exists(assetsDir))
                {
                    // Derived from this document's path. For example, C:\p\Model.ecomdl gives
                    // C:\p\Model_AssetsTK.
                    string projectAssetsDir = Path.GetDirectoryName(FileName) + "\\" + Path.GetFileNameWithoutExtension(FileName) + "_AssetsTK";
                    if (Directory.Exists(projectAssetsDir))
                    {
                        if (System.Windows.Forms.MessageBox.Show("You have an existing _AssetsTk folder in the project directory.\r\nDo you want to replace it with the downloaded?", "Wow! What to do?", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            Directory.Delete(projectAssetsDir, true);
                        }
                    }
                    // If the user declined to delete an existing folder, it still exists here, so
                    // the downloaded assets are left where they are and not moved.
                    if (!Directory.Exists(projectAssetsDir))
                    {
                        Directory.Move(assetsDir, projectAssetsDir);
                    }
                }
            }
        }

        /// <summary>
        /// Selections announced by ModlrLogic take the same path as property-grid updates from the
        /// control.
        /// </summary>
        private void ModlrLogic_OnSelectedElementChanged(object anModelLayerObject)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            SetSelectedObject(anModelLayerObject);
        }


        void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the empty strip keeps WinForms from showing it, so only the control's own
            // context menu appears.
            e.Cancel = true;
            _editorControl.ShowContextMenu();
        }

        private void editorControl_OnDiagramChanged(Modlr.ModelEditor.ModelEditor sender)
        {
            // Brings this document's window to the front when the control reports a diagram
            // change. If the file is open in any view and has a Document, that document is
            // activated; otherwise it is opened in the designer view and activated. Files not
            // found in the solution are ignored.
            ThreadHelper.ThrowIfNotOnUIThread();

            if (string.IsNullOrEmpty(_fileName)) return;

            _DTE dte = _myPackage.GetService<_DTE>();
            EnvDTE.ProjectItem item = dte.Solution.FindProjectItem(_fileName);
            if (item != null)
            {
                if (item.IsOpen[EnvDTE.Constants.vsViewKindAny] && item.Document != null)
                    item.Document.Activate();
                else
                    item.Open(EnvDTE.Constants.vsViewKindDesigner).Activate();
            }
        }

        // GenerateCode click handler
        private async Task GenerateCode()
        {
            // EcoCodeGenerator is called only after switching to the main thread; the three
            // generate methods differ only in the ForceCodegenEnum mode they pass.
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            _DTE dte = GetService(typeof(_DTE)) as _DTE;
            EcoCodeGenerator.GenerateCode(GetService, _fileName, Eco.UmlCodeAttributes.ForceCodegenEnum.DoAllBasedOnTouchTime);
        }       
      
        private async Task ForceGenerateCode()
        {
            // Registered as ModlrLogic.ForceCodeGeneratorCallback by
            // NotifyToolWindowAboutFocusedModlrFile; it regenerates everything without regard to
            // touch time or checksum.
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            _DTE dte = GetService(typeof(_DTE)) as _DTE;
            EcoCodeGenerator.GenerateCode(GetService, _fileName, Eco.UmlCodeAttributes.ForceCodegenEnum.DoAllNoMatterWhat);
        }

        private async Task SmartChecksumBasedGenerateCode()
        {
            // Registered as ModlrLogic.CodeGeneratorCallback by
            // NotifyToolWindowAboutFocusedModlrFile; its mode decides what to regenerate from
            // checksums.
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            _DTE dte = GetService(typeof(_DTE)) as _DTE;
            EcoCodeGenerator.GenerateCode(GetService, _fileName,Eco.UmlCodeAttributes.ForceCodegenEnum.DoAllBasedOnChecksum);
        }

        void editorControl_OnDiagramTypeChanged(Modlr.ModelEditor.ModelEditor sender, Modlr.ModelEditor.DiagramType value)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
        }

        protected override bool PreProcessMessage(ref Message m)
        {
            // 256 is the Win32 WM_KEYDOWN message value.
            int WM_KEYFIRST = 256;
            // The key code sits in the low 16 bits of WParam.
            Keys keyData = (Keys)(((int)m.WParam) & ushort.MaxValue);
            if (m.Msg == WM_KEYFIRST)
            {
                // The modifier test is an exact match, so Ctrl+Tab returns false without base
                // preprocessing and is not consumed by the pane. Ctrl+Shift+Tab does not match and
                // goes to the base as usual.
                if (keyData == Keys.Tab && Control.ModifierKeys == Keys.Control)
                {
                    return false;
                }
            }
            return base.PreProcessMessage(ref m);
        }

        private void NotifyToolWindowAboutFocusedModlrFile()
        {
            // Called on load, on every custom command status query, from IsDocDataDirty and from
            // IVsStatusbarUser.SetInfo, so the global callbacks and the tool window follow
            // whichever pane made the last call.
            ThreadHelper.ThrowIfNotOnUIThread();
            Modlr.Logic.ModlrLogic.CodeGeneratorCallback = SmartChecksumBasedGenerateCode;
            Modlr.Logic.ModlrLogic.ForceCodeGeneratorCallback = ForceGenerateCode;
            ModlrModelsToolWin.InitAndShow(_myPackage, _ems);
            EnsureInActivePaneList();
        }

        void EnsureInActivePaneList()
        {
            // Set membership makes repeated calls harmless; each pane appears once.
            if (!_activePanes.Contains(this)) _activePanes.Add(this);
        }

        void editorControl_OnUpdatePropertyGrid(object sender, object selection)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            SetSelectedObject(selection);
        }

        private void SetSelectedObject(object selection)
        {
            // A null selection is ignored and the previous property-grid selection stays.
            // Otherwise the model object is wrapped, and the wrapper gets SetSelectedObject as its
            // change callback so a change re-selects the object. If no wrapper is produced, an
            // empty selection is pushed.
            ThreadHelper.ThrowIfNotOnUIThread();
            if (selection != null)
            {
                object selObj = Modlr.Logic.ModlrLogic.GetObjectWrapper(selection, new NotifyChangedObject(SetSelectedObject));
                ArrayList selectables = new ArrayList();
                if (selObj != null) selectables.Add(selObj);
                // Only the selected list is published; the selectable list is cleared.
                _selContainer.SelectableObjects = null;
                _selContainer.SelectedObjects = selectables;
                // This local hides the cached field of the same name; the TrackSelection property
                // fills that cache.
                ITrackSelection trackSel = TrackSelection;
                if (trackSel != null)
                {
                    trackSel.OnSelectChange(_selContainer);
                }

                // The documentation window gets the raw model object, not the property-grid
                // wrapper.
                NotifyDocumentationWin(selection);
            }
        }

        void NotifyDocumentationWin(object data)
        {
            Eco.Modlr.ModelEditor.NoteEditorWin.NotifyEditorWinIfOpen(data);
        }

        protected override void Initialize()
        {
        }

        void ModlrLogic_DocumentationDelegate(Eco.ModelLayer.EcoModelLayerSpace es, Eco.ModelLayer.Class aClassToDocument)
        {
            // Every pane receives this static event. A null space closes the documentation window,
            // while a specific space updates it only in the pane whose _ems is that space; other
            // panes ignore it.
            if (es == null)
            {
                Eco.Modlr.ModelEditor.NoteEditorWin.CloseModelDocumentation();
            }
            else if (es == _ems)
            {
                Eco.Modlr.ModelEditor.NoteEditorWin.UpdateForModelDocumentation_Untyped(aClassToDocument, false);
            }
        }

        /// <summary>
        /// Gets the name of the loaded file.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
        }
   
        public bool DataChanged
        {
            // Exposed to the property grid through EditorProperties, so it reflects the live dirty
            // state each time the grid reads it.
            get
            {
                return IsDirty();
            }
        }

        private ITrackSelection TrackSelection
        {
            get
            {
                ThreadHelper.ThrowIfNotOnUIThread();
                // The service is cached after the first non-null lookup; while it returns null,
                // every access asks again.
                if (trackSel == null)
                {
                    trackSel = this.GetService(typeof(ITrackSelection)) as ITrackSelection;
                }

                return trackSel;
            }
        }

        /// <summary>
        /// Makes sure all cleanup is done
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Close calls this with disposing false, which only disconnects control events and
            // runs the base dispose. The disposing branch stops the status timer and the
            // file-change timer, disposes the control and notifies the extensibility site.
            ThreadHelper.ThrowIfNotOnUIThread();
            if(_editorControl!=null)
                _editorControl.DisconnectEvents();
            try
            {
                if (disposing)
                {
                    if (this.FNFStatusbarTrigger != null)
                    {
                        this.FNFStatusbarTrigger.Dispose();
                        this.FNFStatusbarTrigger = null;
                    }
                    SetFileChangeNotification(null, false);
                    if (_editorControl != null)
                    {
                        _editorControl.Dispose();
                        _editorControl = null;
                    }
                    if (_FileChangeTrigger != null)
                    {
                        // The handler is detached before the timer is stopped and nulled;
                        // InitFileChangeTime re-creates the timer if a change arrives later.
                        _FileChangeTrigger.Tick -= OnFileChangeEvent;
                        _FileChangeTrigger.Stop();
                        _FileChangeTrigger = null;
                    }
                    if (extensibleObjectSite != null)
                    {
                        extensibleObjectSite.NotifyDelete(this);
                        extensibleObjectSite = null;
                    }
                    // This is needed to prevent the garbage collector to call the 
                    // finalizer on an object we already disposed.
                    GC.SuppressFinalize(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void NotifyDocChanged()
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Make sure that the document has a valid moniker.
            // Otherwise there is no need to notify the environment of the change.
            // This can occur when creating a new file. The file name will be empty
            // in this case.
            if (_fileName.Length == 0)
                return;
            // Get a reference to the IVsRunningDocumentTable.
            IVsRunningDocumentTable runningDocumentTable;
            runningDocumentTable = (IVsRunningDocumentTable)this.GetService(typeof(SVsRunningDocumentTable));
            if (runningDocumentTable == null)
                return;
            // Lock the document. This call updates the RDT flags and the cookie and also
            // provides script file info.
            uint cookie;
            IVsHierarchy docHierarchy;
            uint itemid;
            IntPtr docData;
            // The table is looked up by file name under a read lock to get the document cookie
            // needed by NotifyDocumentChanged.
            int hr = 
            runningDocumentTable.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, _fileName, out docHierarchy, out itemid, out docData, out cookie);
            ErrorHandler.ThrowOnFailure(hr);
            // Notify the environment that the document text has changed.
            hr = runningDocumentTable.NotifyDocumentChanged(
                cookie,
                (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);
            // Unlock the document.
            ErrorHandler.ThrowOnFailure(runningDocumentTable.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, cookie));
            // Check ActiveDocument hr for NotifyDocumentChanged errors.
            ErrorHandler.ThrowOnFailure(hr);
        }

        /// <summary>
        /// Called when the active status bar section changes to notify the shell.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            // Refreshes the status-bar position and republishes the current selection container to
            // the property grid.
            ThreadHelper.ThrowIfNotOnUIThread();
            // Update editor caret position for status bar            
            this.SetStatusBarPosition();
            ITrackSelection trackSel = TrackSelection;
            if (trackSel != null)
            {
                ErrorHandler.ThrowOnFailure(trackSel.OnSelectChange(_selContainer));
            }
        }

        private void setupCommands()
        {
            // Each command is paired with an optional status handler that decides its Enabled
            // state. Undo and MultiLevelUndo share handlers, as do Redo and MultiLevelRedo.
            IMenuCommandService mcs = this.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (mcs != null)
            {
                // each ID must match an element of the .vsct file
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.SelectAll, new EventHandler(onSelectAll), null);
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Copy, new EventHandler(onCopy), new EventHandler(onQueryCopy));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Cut, new EventHandler(onCut), new EventHandler(onQueryCutOrDelete));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Paste, new EventHandler(onPaste), new EventHandler(onQueryPaste));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Delete, new EventHandler(onDelete), new EventHandler(onQueryCutOrDelete));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Undo, new EventHandler(onUndo), new EventHandler(onQueryUndo));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Redo, new EventHandler(onRedo), new EventHandler(onQueryRedo));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.Print, new EventHandler(onPrint), new EventHandler(onQueryPrint));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.PasteNextTBXCBItem, new EventHandler(onPasteNextTBXCBItem), new EventHandler(onQueryPasteNextTBXCBItem));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.MultiLevelUndo, new EventHandler(onUndo), new EventHandler(onQueryUndo));
                addCommand(mcs, VSConstants.GUID_VSStandardCommandSet97, (int)VSConstants.VSStd97CmdID.MultiLevelRedo, new EventHandler(onRedo), new EventHandler(onQueryRedo));
                // Every custom command ID below shares the same two callbacks, which pass the ID
                // on to the editor control.
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2010, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2011, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2012, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2015, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2018, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2019, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2020, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2021, this.MenuCommandCallback, this.MenuQueryCommandCallback);
                addCommand(mcs, guidMenuAndCommandsCmdSet, 0x2023, this.MenuCommandCallback, this.MenuQueryCommandCallback);
            }
        }

        //The core code callbacks
        private void MenuQueryCommandCallback(object sender, EventArgs e)
        {
            // The control decides Enabled from the command ID. Each status query also re-points
            // the global callbacks and tool window at this pane, keeping them on the editor being
            // queried.
            ThreadHelper.ThrowIfNotOnUIThread();
            OleMenuCommand cmd = (OleMenuCommand)sender;
            cmd.Enabled = _editorControl.CommandEnabled(cmd.CommandID.ID);
            NotifyToolWindowAboutFocusedModlrFile();
        }

        private void MenuCommandCallback(object sender, EventArgs e)
        {
            // Errors from the control are shown in a message box naming the command and are not
            // rethrown, so a failing command does not propagate into the shell.
            OleMenuCommand cmd = (OleMenuCommand)sender;
            try
            {
                _editorControl.CommandExecute(cmd.CommandID.ID);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "Failed to execute " + cmd.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Helps adding commands to the menu and so do it symmetrically. 
        /// </summary>
        /// <param name="mcs">pointer to the menu command service.</param>
        /// <param name="menuGroup">menu group id.</param>
        /// <param name="cmdID">command id.</param>
        /// <param name="commandEvent">the event handler to be called when issuing this command.</param>
        /// <param name="queryEvent">
        /// the event handler to be called when querying this command (can know if it is enabled/disabled for instance)
        /// </param>
        static private void addCommand(IMenuCommandService mcs, Guid menuGroup, int cmdID, EventHandler commandEvent, EventHandler queryEvent)
        {
            // Without a query handler, BeforeQueryStatus is not hooked and the command keeps
            // OleMenuCommand's default state.
            CommandID menuCommandID = new CommandID(menuGroup, cmdID);
            OleMenuCommand menuItem = new OleMenuCommand(commandEvent, menuCommandID);
            if (queryEvent != null)
            {
                menuItem.BeforeQueryStatus += queryEvent;
            }
            mcs.AddCommand(menuItem);
        }

        void onSelectAll(object sender, EventArgs e)
        {
        }

        void onQueryCopy(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            // Copy is offered at all times; whether anything is copied is up to the control's
            // CopySelectedContent.
            menuCommand.Enabled = true;
        }

        void onCopy(object sender, EventArgs e)
        {
            Copy();
        }

        void onQueryCutOrDelete(object sender, EventArgs e)
        {
            // Shared by Cut and Delete, and always enabled.
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            menuCommand.Enabled = true;
        }

        void onCut(object sender, EventArgs e)
        {
            Cut();
        }

        void onDelete(object sender, EventArgs e)
        {
        }

        void onQueryPaste(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
        }

        void onPaste(object sender, EventArgs e)
        {
            Paste();
        }

        void onQueryPasteNextTBXCBItem(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Enabled only when the toolbox clipboard cycler reports at least one data object for
            // this pane; for example, avail = 0 disables the command.
            IVsToolboxClipboardCycler cycler = this.GetService(typeof(SVsToolbox)) as IVsToolboxClipboardCycler;
            int avail;
            ErrorHandler.ThrowOnFailure(cycler.AreDataObjectsAvailable(this, out avail));
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            menuCommand.Enabled = (avail > 0);
        }

        void onPasteNextTBXCBItem(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Takes the next item from the cycler, selects it there and hands it to ItemPicked.
            IVsToolboxClipboardCycler cycler = this.GetService(typeof(SVsToolbox)) as IVsToolboxClipboardCycler;
            IOleDataObject dataObj;
            ErrorHandler.ThrowOnFailure(cycler.GetAndSelectNextDataObject(this, out dataObj));
            ItemPicked(dataObj);
        }

        void onQueryUndo(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            // Undo is tied to the dirty state, so it is disabled right after a load or save until
            // the model changes again.
            menuCommand.Enabled = this.IsDirty();
        }

        void onUndo(object sender, EventArgs e)
        {
            _editorControl.Undo();
        }

        void onQueryPrint(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
            // The control decides whether printing is possible.
            menuCommand.Enabled = _editorControl.CanPrint();
        }

        void onPrint(object sender, EventArgs e)
        {
            _editorControl.Print();
        }

        void onQueryRedo(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = (OleMenuCommand)sender;
        }

        void onRedo(object sender, EventArgs e)
        {
            _editorControl.Redo();
        }
        #endregion

        #region ISOleCommandTarget Members
        /// <summary>
        /// Displays a context menu at the specified screen coordinates.
        /// </summary>
        /// <param name="point">The screen location at which the context menu should be shown.</param>
        private void DisplayContextMenuAt(System.Drawing.Point point)
        {
            CommandID menuID = new CommandID(GuidList.guidModlrVS3CmdSet, 2);

            // When no menu command service is available, no menu is shown.
            IMenuCommandService mcs = this.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (mcs != null)
                mcs.ShowContextMenu(menuID, point.X, point.Y);
        }
        #endregion

        #region IVsTextBuffer Members
        #region Find and Replace
        public int FindText(string textToFind)
        {
            return VSConstants.S_OK;
        }
        #endregion
        #region Get/Set info


        public int SetText(string textToSet)
        {
            return this.TypeText(textToSet);
        }
        public int TypeText(string textToType)
        {
            return VSConstants.S_OK;
        }
        #endregion
        #region Cut/Copy/Paste

        public int Cut()
        {
            return VSConstants.S_OK;
        }

        public int Copy()
        {
            // Copying is done entirely by the control; the returned code is always S_OK.
            _editorControl.CopySelectedContent();
            return VSConstants.S_OK;
        }

        public int Paste()
        {
            // Reads the clipboard through the control; the returned code is always S_OK.
            _editorControl.PasteClipBoardContent();
            return VSConstants.S_OK;
        }

        public int Delete(long unit, long count)
        {
            return VSConstants.S_OK;
        }
        #endregion
        #region Navigation
        public int MoveUp(int unit, int count, int extend)
        {
            return VSConstants.S_OK;
        }
        public int MoveDown(int unit, int count, int extend)
        {
            return VSConstants.S_OK;
        }
        public int MoveLeft(int unit, int count, int extend)
        {
            return VSConstants.S_OK;
        }
        public int MoveRight(int unit, int count, int extend)
        {
            return VSConstants.S_OK;
        }
        public int EndKey(int unit, int extend)
        {
            return VSConstants.S_OK;
        }
        public int HomeKey(int unit, int extend)
        {
            return VSConstants.S_OK;
        }
        #endregion
        #endregion
        #region IPersist Members
        int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID)
        {
            // The editor factory GUID is what the shell uses to identify which editor owns this
            // document.
            pClassID = GuidList.guidModlrVS3EditorFactory;
            return VSConstants.S_OK;
        }
        #endregion
        #region IPersistFileFormat Members
        //The IPersistFileFormat interface provides the basic default implementation for an editor to be able to open and save a file. 
        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            // Reports the current path, which may be empty for a document that was never loaded or
            // saved.
            pnFormatIndex = 0;
            ppszFilename = _fileName;
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.InitNew(uint nFormatIndex)
        {
            // Accepts only index 0 and does no other initialization; SetUntitledDocPath relies on
            // this.
            if (nFormatIndex != MyFormat)
            {
                return VSConstants.E_INVALIDARG;
            }
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetClassID(out System.Guid pClassID)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Delegates to IPersist.GetClassID so both interfaces report the same editor factory
            // GUID.
            ErrorHandler.ThrowOnFailure(((IPersist)this).GetClassID(out pClassID));
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {
            string nl = '\n'.ToString();
            // With MyExtension ".ecomdl", this yields "My Editor (*.ecomdl)\n*.ecomdl\n\n": a
            // description and a filter, each ending in a newline, followed by one more newline at
            // the end.
            string formatlist = string.Format(CultureInfo.InvariantCulture, "My Editor (*{0}){1}*{0}{1}{1}", MyExtension, nl);
            ppszFormatList = formatlist;
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
        {
            System.Diagnostics.Trace.WriteLine("IPersistFileFormat.Load " + pszFilename);
            ThreadHelper.ThrowIfNotOnUIThread();
            
            // Records the last step reached, and both error dialogs include it, so a reported
            // failure shows how far loading got.
            int errorhuntpos = 1;
            try
            {
                if (pszFilename == null)
                    return VSConstants.E_INVALIDARG;
                errorhuntpos = 10;
                // The finally block at the end resets this flag on every exit path, including the
                // early returns.
                loading = true;
                int hr = VSConstants.S_OK;
                errorhuntpos = 20;
                IVsUIShell shell = (IVsUIShell)this.GetService(typeof(SVsUIShell));
                if (shell != null)
                { 
                    hr = shell.SetWaitCursor();
                }
                try
                {
                    errorhuntpos = 30;
                    _DTE dte = this.GetService(typeof(_DTE)) as _DTE;
                    if (dte == null)
                    {
                        _numberOfTimesITriedToLoadTheFileButDTEWasNull++;
                        // When DTE is not available yet, the load is queued again through
                        // DisplayQueueThis, at most twice, and S_OK is returned without loading.
                        // Trace: first null gives count 1 and a retry, second gives 2 and a retry,
                        // third gives 3 and no retry. A successful lookup resets the count.
                        if (_numberOfTimesITriedToLoadTheFileButDTEWasNull < 3)
                            new Eco.Handles.DisplayQueueThis(() =>
                            {
                                ((IPersistFileFormat) this).Load(pszFilename, grfMode, fReadOnly);
                            });
                        return VSConstants.S_OK;
                    }
                    _numberOfTimesITriedToLoadTheFileButDTEWasNull = 0; // ok got it.
                    errorhuntpos = 40;
                    bool foundInSilverlight;
                    Project foundInProject = Eco.Modlr.VisualStudioSupport.ProjectFileFinder.LocateFile(pszFilename,
                        dte.Solution, out foundInSilverlight, Eco.Modlr.VisualStudioSupport.FilterProjects.NoFilter);
                    if (foundInSilverlight)
                    {
                        errorhuntpos = 50;
                        foundInSilverlight = false;
                        foundInProject = Eco.Modlr.VisualStudioSupport.ProjectFileFinder.LocateFile(pszFilename, dte.Solution, out foundInSilverlight, Eco.Modlr.VisualStudioSupport.FilterProjects.OnlyNonSilverlight);
                    }
                    errorhuntpos = 60;
                    // The space from LoadModlrFile is reused only when it is active and has no
                    // top-level packages; any other space is deactivated and replaced. A reload
                    // therefore always gets a fresh space.
                    if (!_ems.Active || _ems.TopLevelPackages.Length != 0)
                    {
                        _ems.Active = false;
                        // The selection is cleared before the old space goes away, so the property
                        // grid does not keep wrappers of its objects.
                        _selContainer.SelectableObjects = null;
                        _selContainer.SelectedObjects = null;
                        _ems = Modlr.Logic.ModlrLogic.CreateNewEmptyModel(false, trs);
                    }
                    errorhuntpos = 70;

                    // The handler is given no project here, unlike in SaveFile. Every file it
                    // reports after loading gets a change watch, not only the main document.
                    Modlr.Logic.EcoMdlHandlerVSIntegrated mdlHandler = new Modlr.Logic.EcoMdlHandlerVSIntegrated(_ems, dte, null, _myPackage);
                    Eco.ModelLayer.ModelConsistencyResult consistencyresult = mdlHandler.Load(pszFilename, false, false);
                    foreach (string file in mdlHandler.Files)
                        SetFileChangeNotification(file, true);
                    errorhuntpos = 80;
                    if (_editorControl != null)
                        _editorControl.SetEcoSpace(_ems);
                    NotifyToolWindowAboutFocusedModlrFile();
                    errorhuntpos = 90;
                    // Resetting right after the load makes ModifiedSinceCodeGen reflect only edits
                    // made after this point.
                    _ems.ResetCodeGenDirtyFlag();  

                    if (consistencyresult.HasErrors == true)
                    {
                        MessageBox.Show(consistencyresult.Errors, "Errors when loading model");
                    }

                }
                catch (Exception xx)
                {
                    // Load errors are shown but the method goes on, so the steps below still run
                    // on whatever the space holds.
                    MessageBox.Show("Problem loading file " + pszFilename + Environment.NewLine + xx.Message + Environment.NewLine + "errorhuntpos:" + errorhuntpos.ToString());
                }
                errorhuntpos = 100;
                // make sure there is one package
                if (ModlrLogic.GetFirstPackage(_ems) == null) ModlrLogic.CreatePackage(_ems);
                // make sure there is one diagram
                if (ModlrLogic.GetFirstDiagram(_ems) == null) ModlrLogic.CreateDiagram(_ems);

                errorhuntpos = 110;
                if (_editorControl != null)
                    _editorControl.ShowInitalDiagram();

                errorhuntpos = 120;
                Modlr.Logic.GA.Singleton.CreateSaveCheckpointBlock();

                // The document is read-only if either the file's attribute or the caller's
                // fReadOnly says so. For example, a writable file opened with fReadOnly = 1 still
                // shows "[ReadOnly]". A missing file throws here, and the outer catch handles it.
                FileAttributes attrs =  File.GetAttributes(pszFilename);
                int fReadOnly1 = ((int)attrs & (int)FileAttributes.ReadOnly);
                if (fReadOnly1 == 0 && fReadOnly == 0)
                    SetReadOnly(false);
                else
                    SetReadOnly(true);

                ITrackSelection trackSel = TrackSelection;
                if (trackSel != null)
                {
                    errorhuntpos = 130;
                    hr = trackSel.OnSelectChange(_selContainer);
                    // A failed selection update returns its HRESULT, skipping the file-name update
                    // below; loading is still reset by the finally block.
                    if (Microsoft.VisualStudio.ErrorHandler.Failed(hr))
                        return hr;
                }
                errorhuntpos = 140;
                // The stored name, its watch and the running-document notification change only
                // when the name is empty or differs ignoring case. A reload of the same path skips
                // all three.
                if (string.IsNullOrEmpty(_fileName) || string.Compare(_fileName, pszFilename, true, CultureInfo.CurrentCulture) != 0)
                {
                    errorhuntpos = 150;
                    _fileName = pszFilename;
                    SetFileChangeNotification(pszFilename, true);
                    NotifyDocChanged();
                }
            }
            catch (Exception x)
            {
                // Any failure outside the inner try is shown with the step reached, and the method
                // still returns S_OK.
                Eco.Modlr.ModelEditor.ExceptionDialog.Show("errorhuntpos:" + errorhuntpos.ToString() + "\r\n", x);
            }
            finally
            {
                loading = false;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Starts an asynchronous save of the model through the model handler. It only writes when
        /// the file is found in a non-Silverlight project of the open solution. Otherwise it writes
        /// nothing and keeps the save checkpoint. The returned value is always the current file name, not
        /// aFileName.
        /// </summary>
        private string SaveFile(string aFileName)
        {
            System.Diagnostics.Trace.WriteLine("SaveFile " + aFileName);

            ThreadHelper.ThrowIfNotOnUIThread();
            // DTE must be available here; SaveFile has no null check, unlike Load.
            _DTE dte = this.GetService(typeof(_DTE)) as _DTE;
            bool foundInSilverlight;
            Project foundInProject = Eco.Modlr.VisualStudioSupport.ProjectFileFinder.LocateFile(aFileName, dte.Solution,
                out foundInSilverlight, Eco.Modlr.VisualStudioSupport.FilterProjects.NoFilter);
            // A file first found in a Silverlight project is looked up again among non-Silverlight
            // projects only. The save runs only if that second search finds it.
            if (foundInSilverlight)
            {
                foundInSilverlight = false;
                foundInProject = Eco.Modlr.VisualStudioSupport.ProjectFileFinder.LocateFile(aFileName, dte.Solution,
                    out foundInSilverlight, Eco.Modlr.VisualStudioSupport.FilterProjects.OnlyNonSilverlight);
            }
            if (foundInProject != null && !foundInSilverlight )
            {
                Modlr.Logic.EcoMdlHandlerVSIntegrated mdlHandler =
                    new Modlr.Logic.EcoMdlHandlerVSIntegrated(_ems, dte, foundInProject, _myPackage);
                ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams es = _ems;
                try
                {
                    _SavingOnGoing = true;
                    System.Diagnostics.Trace.WriteLine("**** SAVE _SavingOnGoing = true ");

                    // SaveStarted is called before the watches are paused and the asynchronous
                    // save begins.
                    es.SaveStarted();
                    // Every watched path is paused so this save's own writes are not seen as
                    // external changes. The keys are copied first because
                    // SetFileChangeNotification removes entries from _watchers while the loop
                    // runs.
                    var scriptPaths = new List<string>(_watchers.Keys);
                    foreach (var scriptPath in scriptPaths)
                        SetFileChangeNotification(scriptPath, false);
                    DateTime starttime = DateTime.Now;
                    // Runs when the handler reports success, which may be after SaveFile has
                    // returned. It re-arms the watches for the handler's files, reports the
                    // elapsed seconds, clears the saving flag and stamps _SavingEnded, which
                    // starts FileChanged's 5-second grace period.
                    Action success = () =>
                    {

                        foreach (string file in mdlHandler.Files)
                        {
                            SetFileChangeNotification(file, true);
                        }
                        SetStatusBarText(aFileName + " File saved in " + (DateTime.Now - starttime).TotalSeconds.ToString() + " secs");

                        _SavingOnGoing = false;
                        System.Diagnostics.Trace.WriteLine("**** SAVE DONE _SavingOnGoing = false ");

                        _SavingEnded = DateTime.UtcNow;
                    };
                    // The failure path re-arms the same watches and stamps _SavingEnded as success
                    // does, so change detection resumes either way.
                    Action failure = () =>
                    {
                        MessageBox.Show("Error saving model");
                        foreach (string file in mdlHandler.Files)
                        {
                            SetFileChangeNotification(file, true);
                        }
                        SetStatusBarText("Problems saving file");

                        _SavingOnGoing = false;
                        System.Diagnostics.Trace.WriteLine("**** SAVE FAILED _SavingOnGoing = false ");
                        _SavingEnded = DateTime.UtcNow;
                    };

                    // The queue count appears in the status text, and FileChanged checks it when
                    // building its reload message.
                    es.AsyncSaveQueue++;
                    SetStatusBarText("Saving " + aFileName + " file in progress..." + es.AsyncSaveQueue.ToString());

                    mdlHandler.Save(aFileName, success, failure, true, true);
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message, "Error saving model " + aFileName);
                    throw;
                }

            }
            // Mirrors the save condition above, so this call happens only when a save was started.
            if (foundInProject != null && !foundInSilverlight)
                Modlr.Logic.GA.Singleton.CreateSaveCheckpointBlock();
            return _fileName;
        }


        private void ClearCurrentLoaded()
        {
            // Allowing a dirty space to deactivate lets the off/on cycle succeed with unsaved
            // changes; the space is then reinstalled in the conversion tool and the view is
            // cleared.
            _ems.AllowDeactivateDirty = true;
            _ems.Active = false;
            _ems.Active = true;
            InstallModelConvertTool();
            _editorControl.ClearView();
            _fileName = "";
        }

        private bool IsDirty()
        {
            // An inactive space never counts as dirty, whatever the dirty check would say.
            if (_ems.Active)
                return Modlr.Logic.GA.Singleton.IsDirty(_ems);
            return false;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.IsDirty(out int pfIsDirty)
        {
            // Maps the bool onto the COM convention: 1 for dirty, 0 for clean.
            if (IsDirty())
            {
                pfIsDirty = 1;
            }
            else
            {
                pfIsDirty = 0;
            }
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
        {
            System.Diagnostics.Trace.WriteLine("IPersistFileFormat.Save " + pszFilename);
            ThreadHelper.ThrowIfNotOnUIThread();
            int hr = VSConstants.S_OK;
            bool doingSaveOnSameFile = false;
            // A null name or the current name means a plain save to the current file, which is
            // always remembered. A different name (Save As or Save Copy As) keeps the caller's
            // fRemember. The comparison is case-sensitive, so a case-only difference counts as a
            // new name.
            if ((pszFilename == null) || (pszFilename == _fileName))
            {
                pszFilename = _fileName;
                fRemember = 1;
                doingSaveOnSameFile = true;
            }

            // A clean document saved to its own file is skipped with S_OK, so nothing is written
            // and the backup flag is not touched.
            if (doingSaveOnSameFile && !IsDirty())
            {
                System.Diagnostics.Trace.WriteLine("IPersistFileFormat.Save SKIPPED DUE TO doingSaveOnSameFile and not dirty");

                return VSConstants.S_OK;
            }

            // Shell notifications for the file are suspended during the write, and resumed in the
            // finally block after a sync, so the editor's own save does not show up as an outside
            // change.
            if (doingSaveOnSameFile)
                SuspendFileChangeNotification(pszFilename, 1);

            try
            {
                // SaveFile only starts the asynchronous write, so a successful return here means
                // the save was started, not finished.
                SaveFile(pszFilename);
            }
            catch (ArgumentException)
            {
                hr = VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                hr = VSConstants.E_FAIL;
            }
            finally
            {
                if (doingSaveOnSameFile)
                    SuspendFileChangeNotification(pszFilename, 0);
            }

            // On E_FAIL the method returns before renaming, so the old name, read-only state and
            // backup flag stay as they were.
            if (VSConstants.E_FAIL == hr)
                return hr;

            // Switch the Doc data to the new file name
            if (fRemember != 0)
            {
                // For a remembered Save As, the watch moves from the old path to the new one
                // before _fileName changes. For example, going from A.ecomdl to B.ecomdl unwatches
                // A and watches B.
                if (pszFilename != null && !_fileName.Equals(pszFilename))
                {
                    SetFileChangeNotification(_fileName, false);
                    SetFileChangeNotification(pszFilename, true);
                    _fileName = pszFilename;
                }
                SetReadOnly(false);
            }

            ITrackSelection trackSel = TrackSelection;
            if (trackSel != null)
            {
                hr = trackSel.OnSelectChange(_selContainer);
            }
            // Reached only when the save did not fail, so the backup is treated as current.
            backupObsolete = false;
            return hr;
        }
        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.SaveCompleted(string pszFilename)
        {
            return VSConstants.S_OK;
        }
        #endregion

        #region IVsPersistDocData Members

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // When GA.Singleton.GetCurrentEcoSpace() returns null, this pane is re-registered as
            // focused before the dirty state is reported.
            if (Modlr.Logic.GA.Singleton.GetCurrentEcoSpace() == null)
                NotifyToolWindowAboutFocusedModlrFile();
            return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat)this).IsDirty(out pfDirty);
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            pbstrMkDocumentNew = null;
            pfSaveCanceled = 0;
            int hr = VSConstants.S_OK;
            // Plain and silent saves ask the query-save service first; Save As and Save Copy As go
            // straight to the shell.
            switch (dwSave)
            {
                case VSSAVEFLAGS.VSSAVE_Save:
                case VSSAVEFLAGS.VSSAVE_SilentSave:
                    IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)this.GetService(typeof(SVsQueryEditQuerySave));
                    // Call QueryEditFiles to see if we can save
                    uint result;
                    hr = queryEditQuerySave.QuerySaveFile(
                        _fileName,                // Name of the file to save
                        0,                    // Flags
                        null,                 // File attributes
                        out result);    // Result of the call
                    if (ErrorHandler.Failed(hr))
                        return hr;
                    // Process according to result from QuerySaveFile
                    switch (result)
                    {
                        case (uint)tagVSQuerySaveResult.QSR_NoSave_Cancel:
                            // Note that this value is synonymous with
                            // QSR_NoSave_UserCanceled.
                            pfSaveCanceled = ~0;
                            break;
                        case (uint)tagVSQuerySaveResult.QSR_SaveOK:
                            {
                                IVsUIShell shell = (IVsUIShell)this.GetService(typeof(SVsUIShell));
                                // The shell's SaveDocDataToFile saves through this object's
                                // IPersistFileFormat, which ends up in SaveFile.
                                hr = shell.SaveDocDataToFile(dwSave, this, _fileName, out pbstrMkDocumentNew, out pfSaveCanceled);
                                if (ErrorHandler.Failed(hr))
                                    return hr;
                                break;
                            }
                        case (uint)tagVSQuerySaveResult.QSR_ForceSaveAs:
                            {
                                IVsUIShell shell = (IVsUIShell)this.GetService(typeof(SVsUIShell));
                                // When the service forces Save As, the shell is called with
                                // VSSAVE_SaveAs instead of the original flag.
                                hr = shell.SaveDocDataToFile(VSSAVEFLAGS.VSSAVE_SaveAs, this, _fileName, out pbstrMkDocumentNew, out pfSaveCanceled);
                                if (ErrorHandler.Failed(hr))
                                    return hr;
                                break;
                            }
                        case (uint)tagVSQuerySaveResult.QSR_NoSave_Continue:
                            // In this case there is nothing to do.
                            break;
                        default:
                            // Any result not listed above throws rather than being treated as a
                            // skip.
                            throw new NotSupportedException("Unsupported result from QEQS");
                    }
                    break;
                case VSSAVEFLAGS.VSSAVE_SaveAs:
                case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                    // The stored name is changed before the dialog opens. For example, C:\m\Model
                    // becomes C:\m\Model.ecomdl, while Model.ECOMDL stays unchanged because the
                    // comparison ignores case.
                    if (string.Compare(MyExtension, Path.GetExtension(_fileName), true, CultureInfo.CurrentCulture) != 0)
                    {
                        _fileName += MyExtension;
                    }
                    {
                        IVsUIShell shell = (IVsUIShell)this.GetService(typeof(SVsUIShell));
                        hr = shell.SaveDocDataToFile(dwSave, this, _fileName, out pbstrMkDocumentNew, out pfSaveCanceled);
                        if (ErrorHandler.Failed(hr))
                            return hr;
                        break;
                    }
                default:
                    throw new ArgumentException("Unsupported Save flag");
            }
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // IPersistFileFormat::Load handles all we need to do
            int hr = ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat)this).Load(pszMkDocument, 0, 0);
            return hr;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // IPersistFileFormat::InitNew does all we need;
            return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat)this).InitNew(0);
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.GetGuidEditorType(out System.Guid pClassID)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // The editor type GUID is the same editor factory GUID that GetClassID reports.
            return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat)this).GetClassID(out pClassID);
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.Close()
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // The tool window is told about the close and then cleared with a null space before
            // _myPackage is released, because both calls need the package.
            ModlrModelsToolWin.IsClosing(_myPackage);
            ModlrModelsToolWin.InitAndShow(_myPackage, null);
            _myPackage = null;

            //Unhook event from EditorControl
            if (_editorControl != null)
            {
                // Control events are detached and the control is cleaned before the reference is
                // dropped, so the control holds no handlers of this pane.
                _editorControl.OnDiagramTypeChanged -= editorControl_OnDiagramTypeChanged;
                _editorControl.OnDiagramChanged -= editorControl_OnDiagramChanged;
                _editorControl.OnUpdatePropertyGrid -= editorControl_OnUpdatePropertyGrid;
                if (_editorControl.ContextMenuStrip != null)
                {
                    _editorControl.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                    _editorControl.ContextMenuStrip = null;
                }
                _editorControl.CleanForFree();
                _editorControl = null;
            }
            // This empties the static set for every pane, not just this one. Other open panes
            // re-enter it on their next NotifyToolWindowAboutFocusedModlrFile call, for example on
            // a command status query or SetInfo.
            _activePanes.Clear();
            if (_selContainer != null)
            {
                _selContainer.SelectedObjects = null;
                _selContainer = null;
            }
            if (_EditorProperties != null)
            {
                _EditorProperties.CleanForFree();
                _EditorProperties = null;
            }
            // Detaching the static ModlrLogic handlers, and resetting the global callbacks and the
            // save action to a no-op, stops the global state from reaching this closed pane.
            Modlr.Logic.ModlrLogic.OnDocumentation -= ModlrLogic_DocumentationDelegate;
            Modlr.Logic.ModlrLogic.OnOpenModel -= ModlrLogic_OnOpenModel;
            Modlr.Logic.ModlrLogic.OnSelectedElementChanged -= ModlrLogic_OnSelectedElementChanged;
            Modlr.Logic.ModlrLogic.CodeGeneratorCallback=null;
            Modlr.Logic.ModlrLogic.ForceCodeGeneratorCallback = null;
            Modlr.Logic.GA.Singleton.InstallSaveAction(() => { });

            // Watchers are only turned off and their handler detached before the map is cleared.
            foreach (System.IO.FileSystemWatcher fsw in _watchers.Values)
            {
                fsw.EnableRaisingEvents = false;
                fsw.Changed -= fsw_Changed;
            }
            _watchers.Clear();
            _ems = null;
            if (_currentConvertTool != null)
            {
                _currentConvertTool.CleanForFree();
                _currentConvertTool = null;
            }
            // Called with false, so only the non-disposing part of Dispose runs here.
            Dispose(false);
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            // Reporting reloadable lets the shell call ReloadDocData, which goes through a full
            // Load.
            pfReloadable = 1;
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            //No dirty state management is needed since this call is only called when the document is not dirty.
            return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat)this).Load(_fileName, grfFlags, 0);
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsFileChangeEvents Members

        int Microsoft.VisualStudio.Shell.Interop.IVsFileChangeEvents.DirectoryChanged(string pszDirectory)
        {
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.Shell.Interop.IVsFileChangeEvents.FilesChanged(uint cChanges, string[] rgpszFile, uint[] rggrfChange)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            try
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t**** Inside FilesChanged ****"));

                // An empty or missing change list is rejected with E_INVALIDARG.
                if (cChanges == 0 || rgpszFile == null || rggrfChange == null)
                    return VSConstants.E_INVALIDARG;

                // Changes reported while the shell has asked to ignore them are dropped, not
                // queued.
                if (ignoreFileChangeLevel != 0)
                    return VSConstants.S_OK;

                for (uint i = 0; i < cChanges; ++i)
                {
                    // Incoming paths are upper-cased to match _monitoredFiles, so paths that
                    // differ only in case still match.
                    if (_monitoredFiles.Contains(rgpszFile[i].ToUpper()))
                    {
                        // An attribute change updates read-only mode from _fileName's attributes,
                        // whichever monitored file triggered it.
                        if ((rggrfChange[i] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Attr) != 0) 
                        {
                            System.IO.FileAttributes attrs = File.GetAttributes(_fileName);
                            int fIsReadOnly = ((int)attrs & (int)FileAttributes.ReadOnly);
                            SetReadOnly(fIsReadOnly != 0);
                        }

                        // Size or timestamp changes do not reload directly; they start the
                        // debounce timer unless it is already running.
                        if (((rggrfChange[i] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Size) != 0) || ((rggrfChange[i] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Time) != 0))
                        {

                            if (!_fileChangedTimerSet)
                            {
                                InitFileChangeTime();
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Failures are written to the trace only, and the shell still receives S_OK.
                System.Diagnostics.Trace.WriteLine("Modlr issue in IVsFileChangeEvents.FilesChanged " + x.Message);
            }
            return VSConstants.S_OK;
        }

        private void InitFileChangeTime()
        {
            // The timer is re-created if Dispose has nulled it.
            if (_FileChangeTrigger == null)
                _FileChangeTrigger = new System.Windows.Threading.DispatcherTimer();
            _fileChangedTimerSet = true;
            _FileChangeTrigger.Interval = TimeSpan.FromSeconds(3);
            // Removing before adding keeps one Tick handler however often this runs, so each tick
            // calls OnFileChangeEvent once.
            _FileChangeTrigger.Tick -= OnFileChangeEvent;
            _FileChangeTrigger.Tick += OnFileChangeEvent;
            _FileChangeTrigger.Start();
        }
        #endregion

        #region IVsDocDataFileChangeControl Members

        int Microsoft.VisualStudio.Shell.Interop.IVsDocDataFileChangeControl.IgnoreFileChanges(int fIgnore)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** Inside IgnoreFileChanges ****"));

            if (fIgnore != 0)
            {
                // Nested requests stack. For example, two ignore calls need two resume calls
                // before FilesChanged processes changes again.
                ignoreFileChangeLevel++;
            }
            else
            {
                // The counter never drops below zero. Each resume call also re-reads the file's
                // read-only attribute, even when the level is still above zero.
                if (ignoreFileChangeLevel > 0)
                    ignoreFileChangeLevel--;
                // To update the read only status of the file
                System.IO.FileAttributes attrs = File.GetAttributes(_fileName);

                int fIsReadOnly = ((int)attrs & (int)FileAttributes.ReadOnly);
                SetReadOnly(fIsReadOnly != 0);

            }
            return VSConstants.S_OK;
        }

        #endregion

        #region Helper methods
        private int SetFileChangeNotification(string pszFileName, bool fStart)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** Inside SetFileChangeNotification ****"));
            // Stays E_FAIL unless an advise or unadvise call runs. Starting a path that already
            // has a cookie changes nothing and returns E_FAIL.
            int hr = VSConstants.E_FAIL;

            if (vsFileChangeEx == null)
                vsFileChangeEx = (IVsFileChangeEx)this.GetService(typeof(SVsFileChangeEx));

            if (vsFileChangeEx == null)
                return VSConstants.E_UNEXPECTED;

            // Detect current status of cookie
            uint uiCurrCookie = 0;
            if ((pszFileName != null) && vsFileChangeCookie.ContainsKey(pszFileName))
                uiCurrCookie = vsFileChangeCookie[pszFileName];

            if (fStart)
            {

                if (uiCurrCookie == 0)
                {
                    // Asks the shell to report attribute, size and timestamp changes for this path
                    // to this object's IVsFileChangeEvents.FilesChanged.
                    hr = vsFileChangeEx.AdviseFileChange(
                        pszFileName,
                        (uint)(_VSFILECHANGEFLAGS.VSFILECHG_Attr
                            | _VSFILECHANGEFLAGS.VSFILECHG_Size | _VSFILECHANGEFLAGS.VSFILECHG_Time),
                        this, out uiCurrCookie);

                    System.IO.FileSystemWatcher fsw;
                    // A paused watcher is kept in the map and only re-enabled; a new one needs the
                    // full path to split into directory and file name.
                    if (!_watchers.TryGetValue(pszFileName, out fsw))
                    {
                        fsw = new System.IO.FileSystemWatcher(System.IO.Path.GetDirectoryName(pszFileName), System.IO.Path.GetFileName(pszFileName));
                        fsw.Changed += fsw_Changed;
                        fsw.NotifyFilter = System.IO.NotifyFilters.LastWrite;
                        fsw.SynchronizingObject = _editorControl;// the watcher raises its events on the UI thread
                        _watchers[pszFileName] = fsw;
                    }
                    fsw.EnableRaisingEvents = true;

                    // The cookie is stored even when it is 0. In that case E_FAIL is returned and
                    // the path is not added to _monitoredFiles, but its watcher has already been
                    // enabled.
                    vsFileChangeCookie[pszFileName] = uiCurrCookie;
                    if (uiCurrCookie == 0)
                        return VSConstants.E_FAIL;

                    _monitoredFiles.Add(pszFileName.ToUpper());

                    System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** Monitoring file " + pszFileName + " ****"));

                }
            }
            else
            {
                // Stopping has an effect only when a cookie is held for the path. The cookie is
                // then zeroed, the upper-cased name is removed from _monitoredFiles, and the
                // watcher is disabled and removed from the map.
                if (uiCurrCookie != 0)
                {
                    hr = vsFileChangeEx.UnadviseFileChange(uiCurrCookie);
                    if (pszFileName != null)
                    {
                        vsFileChangeCookie[pszFileName] = 0;

                        _monitoredFiles.Remove(pszFileName.ToUpper());

                        if (_watchers.ContainsKey(pszFileName))
                        {
                            _watchers[pszFileName].EnableRaisingEvents = false;
                            _watchers.Remove(pszFileName);
                        }
                    }
                }
            }
            return hr;
        }

        private void fsw_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            // Watcher events use the same debounce as shell notifications, so changes reported by
            // both sources lead to one FileChanged call.
            if (!_fileChangedTimerSet)
            {
                InitFileChangeTime();
            }
        }

        /// <summary>
        /// Suspends or resumes the firing of file changed events for the specified file.
        /// <param name="pszFileName">The full path of the file.</param>
        /// <param name="fSuspend">Flag stating if the file changed events notifications should suspended (if non zero) or resumed (if zero)</param>
        /// </summary>
        private int SuspendFileChangeNotification(string pszFileName, int fSuspend)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** Inside SuspendFileChangeNotification ****"));
            // The service is looked up lazily and shared with SetFileChangeNotification.
            if (vsFileChangeEx == null)
                vsFileChangeEx = (IVsFileChangeEx)this.GetService(typeof(SVsFileChangeEx));
            if (vsFileChangeEx == null)
                return VSConstants.E_UNEXPECTED;
            if (fSuspend == 0)
            {
                // Sync the file first. We should get a file changed notification, but only after we return from this method. Calling from the main thread.
                if (vsFileChangeEx.SyncFile(pszFileName) == VSConstants.E_FAIL)
                    return VSConstants.E_FAIL;
            }
            // Without an advise cookie for the path, 0 is passed as the cookie.
            uint uiCurrCookie = 0;
            if (vsFileChangeCookie.ContainsKey(pszFileName))
                uiCurrCookie = vsFileChangeCookie[pszFileName];
            return vsFileChangeEx.IgnoreFile(
                uiCurrCookie,
                null,
                fSuspend);
        }
        #endregion

        #region IVsFileBackup Members
        int Microsoft.VisualStudio.TextManager.Interop.IVsFileBackup.BackupFile(string pszBackupFileName)
        {
            try
            {
                // Only the flag changes here; the backup name is not used.
                backupObsolete = false;
            }
            catch (ArgumentException)
            {
                return VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                return VSConstants.E_FAIL;
            }
            return VSConstants.S_OK;
        }

        int Microsoft.VisualStudio.TextManager.Interop.IVsFileBackup.IsBackupFileObsolete(out int pbObsolete)
        {
            // Maps the flag to the COM convention: 1 for obsolete, 0 for current.
            if (backupObsolete)
                pbObsolete = 1;
            else
                pbObsolete = 0;
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsToolboxUser Members

        public int IsSupported(IOleDataObject pDO)
        {
            try
            {
                // Only string data accepted by DragActionData.IsValidCommand is supported;
                // anything else, including a read failure, returns S_FALSE.
                OleDataObject data = new OleDataObject(pDO);
                string s = data.GetData(typeof(string)) as string;
                if (s != null)
                {
                    if (DragActionData.IsValidCommand(s))
                        return VSConstants.S_OK;
                }
            }
            catch (Exception x)
            {
                System.Diagnostics.Trace.WriteLine("Modlr issue in IVsToolboxUser IsSupported " + x.Message);
            }
            return VSConstants.S_FALSE;
        }

        public int ItemPicked(IOleDataObject pDO)
        {
            // The data object is wrapped and checked for Unicode text, and S_OK is returned.
            OleDataObject data = new OleDataObject(pDO);
            if (data.GetDataPresent(DataFormats.UnicodeText))
            {
            }
            return VSConstants.S_OK;
        }
        #endregion


        private bool _isFileReadOnly = false;
        private void SetReadOnly(bool isFileReadOnly)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            try
            {
                // Without a window frame the caption and the stored flag are left unchanged.
                IVsWindowFrame frame = (IVsWindowFrame)this.GetService(typeof(SVsWindowFrame));
                if (frame == null)
                    return;

                // The caption gets "[ReadOnly]" when read-only, otherwise an empty string.
                string readOnly = "";
                if (isFileReadOnly)
                    readOnly = "[ReadOnly]";

                _isFileReadOnly = isFileReadOnly;
                ErrorHandler.ThrowOnFailure(frame.SetProperty((int)__VSFPROPID.VSFPROPID_EditorCaption, readOnly));
                // Any change of read-only state marks the backup as obsolete.
                backupObsolete = true;
            }
            catch (Exception x)
            {
                // Frame errors are traced and not rethrown, so callers such as Load and
                // FilesChanged go on.
                System.Diagnostics.Trace.WriteLine("Modlr issue in SetReadOnly " + x.Message);
            }


        }

        private void OnFileChangeEvent(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // The timer is stopped before handling, so each debounce period gives exactly one
            // call. The flag is reset only after FileChanged returns.
            _FileChangeTrigger.Stop();
            // The main file name is passed no matter which watched file changed.
            this.FileChanged(this._fileName);
            _fileChangedTimerSet = false;
        }

        private void FileChanged(string changedFile)
        {
            ThreadHelper.ThrowIfNotOnUIThread();


            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** FILE CHANGED " + changedFile));

            // Changes seen while this editor's own save is running are taken as coming from that
            // save and ignored.
            if (_SavingOnGoing)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t **** SAVE WAS ONGOING WHEN GETTING FileChanged - Assume it is backwash " + changedFile));
                return;
            }
            
            // _SavingEnded starts at DateTime.MinValue, so before the first save this is huge and
            // the check passes. For example, a change 3 seconds after a save ended is ignored,
            // while one 7 seconds after is processed.
            double secondsSinceLastOneFinished = (DateTime.UtcNow-_SavingEnded).TotalSeconds;
            if (secondsSinceLastOneFinished < 5)
            {
                System.Diagnostics.Trace.WriteLine("**** Hmm File changed 5 seconds after finished save - just lag?");
                return;
            }
            string msg = "File changed on disk. Reload? \r\nIf you are Syncing with GIT wait until finished...\r\nAlso resolve any/all conflicts prior to reload!";
            if (_ems != null && _ems.AsyncSaveQueue > 0)
                msg += "\r\nPlease note! There are currently asynchronous save processing for this file...";
            // No reload happens here. The control is flagged and given a callback that runs
            // ReloadDocData(0) with no flags, which reloads through Load.
            _editorControl?.FlagCurrentModelAsMustReload(() =>
            {
                ((IVsPersistDocData) this).ReloadDocData(0);
            });
        }

        private bool CanEditFile()
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "\t**** CanEditFile called ****"));

            // Re-entry while a query is in progress is treated as not editable.
            if (gettingCheckoutStatus)
                return false;
            try
            {
                gettingCheckoutStatus = true;
                // Delegate to the editor factory the decision on whether we can edit the file
                IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)this.GetService(typeof(SVsQueryEditQuerySave));

                // Now call the QueryEdit method to find the edit status.
                string[] actualFileName = { _fileName };
                uint editResult;
                uint editResultFlags;
                // Queries one file with no flags or attributes; only a successful call with
                // QER_EditOK counts as editable.
                int hr = queryEditQuerySave.QueryEditFiles(
                    0,        // Flags
                    1,         // number of files to edit (1)
                    actualFileName, // Input
                    null,     // Input, Flags for the files (optional)
                    null,     // Input, Array of VSQEQS_FILE_ATTRIBUTE_DATA (optional)
                    out editResult, // Output
                    out editResultFlags); // Output

                if (ErrorHandler.Succeeded(hr) && (editResult == (uint)(tagVSQueryEditResult.QER_EditOK)))
                {
                    return true;
                }
            }
            finally
            {
                // The guard is cleared on every exit, including when the query throws.
                gettingCheckoutStatus = false;
            }
            // The file is not editable, or we do not know if it is editable, so we have to open it as read only.
            return false;
        }

        private void OnTextChange(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Only the first change after a clean state, outside of loading, asks for edit
            // permission, republishes the selection and marks the backup obsolete. Later changes
            // while dirty do nothing here.
            if (!loading)
            {
                if (!IsDirty())
                {
                    // first time the editor is dirtied 
                    if (!CanEditFile())
                    {
                        return;
                    }
                    ITrackSelection trackSel = TrackSelection;
                    if (trackSel != null)
                    {
                        trackSel.OnSelectChange(_selContainer);
                    }
                    backupObsolete = true;
                }
            }
        }

        private void OnSetStatusBar(object sender, System.EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // The timer is stopped first so this runs once per start.
            FNFStatusbarTrigger.Stop();
            ErrorHandler.ThrowOnFailure(((Microsoft.VisualStudio.Shell.Interop.IVsStatusbarUser)this).SetInfo());
        }

        int IVsStatusbarUser.SetInfo()
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            try
            {
                // Re-registers this pane as the focused Modlr document; errors are traced and S_OK
                // is still returned.
                NotifyToolWindowAboutFocusedModlrFile();
            }
            catch (Exception x)
            {
                System.Diagnostics.Trace.WriteLine("Modlr issue in IVsStatusbarUser.SetInfo " + x.Message);
            }
            return VSConstants.S_OK;
        }

        private int SetStatusBarPosition()
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Reports only whether the status bar service exists; nothing is written to it.
            IVsStatusbar statusBar = this.GetService(typeof(SVsStatusbar)) as IVsStatusbar;
            if (statusBar == null)
                return VSConstants.E_FAIL;
            return VSConstants.S_OK;
        }

        internal void SetStatusBarText(string text)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Text is dropped silently when the status bar service is unavailable. SaveFile's
            // callbacks use this for progress and results.
            IVsStatusbar statusBar = this.GetService(typeof(SVsStatusbar)) as IVsStatusbar;
            if (statusBar != null)
                statusBar.SetText(text);
        }

        private static string[] fontSizeArray = new string[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };

        private void GetInitialSearchString(out Object pvar)
        {
            pvar = null;
        }


        public int GetLanguageServiceID(out Guid pguidLangService)
        {
            pguidLangService = System.Guid.Empty;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLastLineIndex(out int piLine, out int piIndex)
        {
            piLine = 0;
            piIndex = 0;
            return VSConstants.S_OK;
        }

        public int GetLengthOfLine(int iLine, out int piLength)
        {
            piLength = 0;
            return VSConstants.S_OK;
        }

        public int GetLineCount(out int piLineCount)
        {
            piLineCount = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
        {
            piLine = 0;
            piColumn = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetPositionOfLine(int iLine, out int piPosition)
        {
            piPosition = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
        {
            piPosition = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetSize(out int piLength)
        {
            piLength = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetStateFlags(out uint pdwReadOnlyFlags)
        {
            pdwReadOnlyFlags = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int GetUndoManager(out IOleUndoManager ppUndoManager)
        {
            ppUndoManager = null;
            return VSConstants.E_NOTIMPL;
        }

        public int InitializeContent(string pszText, int iLength)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int LockBuffer()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int LockBufferEx(uint dwFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reload(int fUndoable)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int SetLanguageServiceID(ref Guid guidLangService)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int SetStateFlags(uint dwReadOnlyFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int UnlockBuffer()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int UnlockBufferEx(uint dwFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved1()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved2()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved3()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved4()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved5()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved6()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved7()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved8()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved9()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved10()
        {
            return VSConstants.E_NOTIMPL;
        }

        public void OnChangeCaretLine(IVsTextView pView, int iNewLine, int iOldLine)
        {
        }

        public void OnChangeScrollInfo(IVsTextView pView, int iBar, int iMinUnit, int iMaxUnits, int iVisibleUnits, int iFirstVisibleUnit)
        {
        }

        public void OnKillFocus(IVsTextView pView)
        {
        }

        public void OnSetBuffer(IVsTextView pView, IVsTextLines pBuffer)
        {
        }

        public void OnSetFocus(IVsTextView pView)
        {
        }

        /// <summary>
        /// The property-grid object for the document itself. It reads FileName and DataChanged from
        /// the pane each time, so the grid shows current values.
        /// </summary>
        class EditorProperties
        {
            ModlrEditorPane _editor;
            public EditorProperties(ModlrEditorPane Editor)
            {
                _editor = Editor;
            }
            public string FileName
            {
                get
                {
                    return _editor.FileName;
                }
            }
            public bool DataChanged
            {
                get
                {
                    return _editor.DataChanged;
                }
            }
            internal void CleanForFree()
            {
                // Close removes this object from the selection container before cleaning it, so
                // the grid does not read through the null pane reference.
                _editor = null;
            }
        }

        public const int cmdidMyZoom = 0x2003;

        /// <summary>
        /// Compares with exact, case-sensitive string equality and returns the first matching
        /// pane's space. It returns null when no pane in _activePanes has that name, which includes
        /// every pane after any Close until the panes re-register.
        /// </summary>
        public static ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams GetEcoSpaceForModlrFile(string filename)
        {
            foreach (ModlrEditorPane ep in _activePanes)
            {
                if (ep.FileName == filename)
                    return ep._ems;
            }
            return null;
        }

        /// <summary>
        /// True as soon as any active pane's space has changes since code generation; an empty pane
        /// set gives false.
        /// </summary>
        public static bool AreThereCodeGenDirtyEcoSpaces()
        {
            foreach (ModlrEditorPane ep in _activePanes)
            {
                if (ep._ems.ModifiedSinceCodeGen)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True only when every active pane's space ignores code-generation warnings, so an empty
        /// pane set gives true.
        /// </summary>
        public static bool IgnoreCodeGenWarnings()
        {
            foreach (ModlrEditorPane ep in _activePanes)
            {
                if (!ep._ems.IgnoreCodeGenWarnings)
                    return false;
            }
            return true;
        }

        public static void DoIgnoreCodeGenWarnings()
        {
            // Sets the ignore flag on each space in the set; panes not in the set at the moment
            // are not affected.
            foreach (ModlrEditorPane ep in _activePanes)
            {
                ep._ems.IgnoreCodeGenWarnings = true;
            }
        }
        /// <summary>
        /// Number of back-to-back Load calls that found no DTE; Load stops re-queuing after the
        /// third and resets the count on success.
        /// </summary>
        int _numberOfTimesITriedToLoadTheFileButDTEWasNull;
        DateTime _SavingEnded; // To avoid further FileChanged processing right after a save is done

    }
}
