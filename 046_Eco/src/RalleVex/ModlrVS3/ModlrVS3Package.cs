/*
 * Visual Studio package for the model designer. Attributes register the .ecomdl editor factory,
 * menus, tool window, toolbox items, key bindings and background autoload. The constructor sets
 * registry install paths, since no services are available yet. InitializeAsync, on the main
 * thread, registers the editor, adds two menu commands, hooks toolbox, debugger and document
 * events, and subscribes this object to project-document tracking. Every tracking callback returns
 * S_OK unchanged except OnQueryRenameFiles, which vetoes renames of model sub-files unless
 * EcoMdlHandlerVSIntegrated has raised InternalRenameInProgress.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;

using EnvDTE;
using Eco.Modlr.ModelEditor;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Modlr.App;
using Eco.Modlr.IdeIntegration;
using Eco.ModelLayer;
using Eco.Ide.VisualStudio;
using Eco.Handles.Design;
using Eco.Logging;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Eco.Modlr.VisualStudioSupport;
using EnvDTE80;
using System.Globalization;
using Eco.Ide;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Microsoft.VisualStudio.Shell.Events;

namespace RalleVex.ModlrVS3
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF) to do it:
    /// it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell.
    /// </summary>

#pragma warning disable CA1001 // Types that own disposable fields should be disposable
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [InstalledProductRegistrationAttribute("Modlr",
        "Designer for modeldriven solutions 7.2",
        GuidList.guidModlrVS3PkgString)]

    //++++++++++++++++++++++++++++++ the editorfactory ++++++++++++++++++++++++++++++                          
    [ProvideMenuResource(1000, 1)]
    [ProvideEditorExtension(typeof(ModlrModelFactory), ".ecomdl", 5000, ProjectGuid = "{A2FE74E1-B743-11d0-AE1A-00A0C90FFFC3}", TemplateDir = @"..\..\Templates", NameResourceID = 105, DefaultName = "NorviRenModel")]
    [ProvideEditorLogicalViewAttribute(typeof(ModlrModelFactory), "{7651a703-06e5-11d1-8ebd-00a0c90f26ea}")]

    //++++++++++++++++++++++++++++++ the tool window ++++++++++++++++++++++++++++++
    [ProvideToolWindow(typeof(ModlrModelsToolWin),
        Style = VsDockStyle.Tabbed,
        Window = "3ae79031-e1bc-11d0-8f78-00a0c9110057")]

    [Guid(GuidList.guidModlrVS3PkgString)]
    [ProvideBindingPath]
    [ProvideToolboxItems(32)]
    [ProvideAutoLoad("adfc4e65-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)]
    [ProvideAutoLoad("adfc4e66-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)]
    [ProvideAutoLoad("93694fa0-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)]
    [ProvideKeyBindingTable("a4ba1f37-67b1-4e11-8949-3fbaa9ed6d8b", 102)]
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
    public sealed class ModlrVS3Package : AsyncPackage, IVsTrackProjectDocumentsEvents2
    {
        /// <summary>
        /// Held in a field so the DTE event object stays referenced while its handler is attached;
        /// a DTE events object kept only in a local can be collected and stop raising events.
        /// </summary>
        private DebuggerEvents debuggerEvents;
        /// <summary>
        /// Created in InitializeAsync with this package as its argument.
        /// </summary>
        private NavigateToCode ntg;

        /// <summary>
        /// Kept in a field for the same reason as debuggerEvents, so DocumentOpened keeps firing.
        /// </summary>
        private DocumentEvents m_DocumentEvents;

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        ///not sited yet inside Visual Studio environment.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ModlrVS3Package()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
            // Ensures the install directory registry key exists, taking the folder of this
            // assembly. The next line reads EcoInstallDir from that registry class, so this line
            // must run first.
            Modlr.Logic.EcoRegistry.EnsureWeHaveInstallDirRegKey(Path.GetDirectoryName(typeof(ModlrVS3Package).Assembly.Location));
            Eco.Handles.Design.EcoRegistry.ForceEcoInstallDirFromSomeoneThatKnowsBetter(Modlr.Logic.EcoRegistry.EcoInstallDir);
            // Entering a license from the design-time about form is routed to NaggerLogic.
            Eco.Handles.Design.AboutForm.EnterlicenseEvent += (s, a) =>
            {
                NaggerLogic.EnterLicense();
            };
        }

        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation

        #region Package Members

        protected override async Task InitializeAsync(System.Threading.CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // Every call below touches UI-thread services, so the switch must come before them.
            await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            RegisterEditorFactory(new ModlrModelFactory(this));
            OleMenuCommandService mcs = await GetServiceAsync(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Both commands share the command set GUID and differ by the IDs in PkgCmdIDList.
            mcs.AddCommand(new MenuCommand(MenuItemCallback, new CommandID(GuidList.guidModlrVS3CmdSet, (int)PkgCmdIDList.cmdidModlrToolCommand)));
            mcs.AddCommand(new MenuCommand(ShowToolWindow, new CommandID(GuidList.guidModlrVS3CmdSet, (int)PkgCmdIDList.cmdidModlrModelsTool)));
            // The same refresh runs when the toolbox is first initialized and when it is upgraded.
            ToolboxInitialized += RefreshToolbox;
            ToolboxUpgraded += RefreshToolbox;
            _DTE dte = await GetServiceAsync(typeof(_DTE)) as _DTE;
            debuggerEvents = dte.Events.DebuggerEvents;
            debuggerEvents.OnEnterRunMode += DebuggerEvents_OnEnterRunMode;
            m_DocumentEvents = dte.Events.DocumentEvents;
            m_DocumentEvents.DocumentOpened += m_DocumentEvents_DocumentOpened;
            uint trackCookie;
            (await GetServiceAsync(typeof(SVsTrackProjectDocuments)) as IVsTrackProjectDocuments2).AdviseTrackProjectDocumentsEvents(this, out trackCookie);
            ntg = new NavigateToCode(this);
            // The base initialization runs last, after all hooks are in place.
            await base.InitializeAsync(cancellationToken, progress);
        }

        /// <summary>
        /// This function is called when the user clicks the menu item that shows the 
        /// tool window.
        /// </summary>
        private void ShowToolWindow(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Get the instance number 0 of this tool window. This window is single instance so this instance
            //  is actually the only one.
            // The last flag is set to true so that if the tool window does not exist it will be created.
            ToolWindowPane window = this.FindToolWindow(typeof(ModlrModelsToolWin), 0, true);
            // Reaching this means the pane or its frame could not be created, even with the create
            // flag set.
            if ((null == window) || (null == window.Frame))
            {
                throw new NotSupportedException("Cannot create windows");
            }

            IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
            // Turns a failing HRESULT from Show into an exception.
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }
        #endregion

        private void RefreshToolbox(object sender, EventArgs e)
        {
            IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
            EcoToolBoxHandler.RefreshToolboxItems(toolboxService);
        }

        private void DebuggerEvents_OnEnterRunMode(dbgEventReason Reason)
        {
            // Warns when a debug run starts while a model has changes that were not
            // code-generated, unless IgnoreCodeGenWarnings is already true. After the dialog,
            // DoIgnoreCodeGenWarnings is called.
            if (ModlrEditorPane.AreThereCodeGenDirtyEcoSpaces() && !ModlrEditorPane.IgnoreCodeGenWarnings())
            {
                System.Windows.Forms.MessageBox.Show("There are modified NorviRen models that haven't been codegenerated", "Code generation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                ModlrEditorPane.DoIgnoreCodeGenWarnings();
            }
        }

        /// <summary>
        /// Depth-first search through nested project items. It returns the full path of the first
        /// item whose name ends in .ecomdl, or null if none is found. The variable named directory
        /// holds a file path.
        /// </summary>
        private string ContainsModelFile(ProjectItems projectItems)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            foreach (ProjectItem current in projectItems)
            {
                if (current.Name.EndsWith(".ecomdl"))
                    return current.FileNames[0];

                string directory = ContainsModelFile(current.ProjectItems);
                if (directory != null)
                    return directory;
            }
            return null;
        }

        /// <summary>
        /// Method called when a file is opened in Visual Studio
        /// </summary>
        /// <param name="Document">Document that was opened in Studio</param>
        private void m_DocumentEvents_DocumentOpened(Document Document)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            // Generated sub-files such as .ecodiag or .ecopkg open read-only in the editor; they
            // are changed through the model instead.
            if (Modlr.Logic.EcoMdlHandlerVSIntegrated.FileIsEcoMdlSubFile(Document.FullName))
                Document.ReadOnly = true;
        }

        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// </summary>
        private void MenuItemCallback(object sender, EventArgs e)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            IVsUIShell shell = (IVsUIShell)GetService(typeof(SVsUIShell));
            Guid clsid = Guid.Empty;
            // Shows the about form modally. Its ReseTBAction performs the same toolbox refresh as
            // RefreshToolbox.
            Modlr.App.AboutForm f = new Modlr.App.AboutForm();
            f.ReseTBAction = () =>
            {
                IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
                EcoToolBoxHandler.RefreshToolboxItems(toolboxService);
            };
            f.ShowDialog();
        }

        /// <summary>
        /// Returns null when the service is missing or is not a T.
        /// </summary>
        public T GetService<T>() where T : class
        {
            return this.GetService(typeof(T)) as T;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterAddDirectoriesEx(int cProjects, int cDirectories, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSADDDIRECTORYFLAGS[] rgFlags)
        {
            // All the tracking callbacks through OnQueryRenameDirectories accept the operation and
            // do nothing else.
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterAddFilesEx(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSADDFILEFLAGS[] rgFlags)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterRemoveDirectories(int cProjects, int cDirectories, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSREMOVEDIRECTORYFLAGS[] rgFlags)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterRemoveFiles(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSREMOVEFILEFLAGS[] rgFlags)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterRenameDirectories(int cProjects, int cDirs, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEDIRECTORYFLAGS[] rgFlags)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterRenameFiles(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEFILEFLAGS[] rgFlags)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnAfterSccStatusChanged(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, uint[] rgdwSccStatus)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnQueryAddDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYADDDIRECTORYFLAGS[] rgFlags, VSQUERYADDDIRECTORYRESULTS[] pSummaryResult, VSQUERYADDDIRECTORYRESULTS[] rgResults)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnQueryAddFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYADDFILEFLAGS[] rgFlags, VSQUERYADDFILERESULTS[] pSummaryResult, VSQUERYADDFILERESULTS[] rgResults)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnQueryRemoveDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYREMOVEDIRECTORYFLAGS[] rgFlags, VSQUERYREMOVEDIRECTORYRESULTS[] pSummaryResult, VSQUERYREMOVEDIRECTORYRESULTS[] rgResults)
        {
            return VSConstants.S_OK;
        }

        int IVsTrackProjectDocumentsEvents2.OnQueryRemoveFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYREMOVEFILEFLAGS[] rgFlags, VSQUERYREMOVEFILERESULTS[] pSummaryResult, VSQUERYREMOVEFILERESULTS[] rgResults)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Set by EcoMdlHandlerVSIntegrated.PreSave only while it renames project items itself, so
        /// OnQueryRenameFiles lets those renames through.
        /// </summary>
        public bool InternalRenameInProgress;

        int IVsTrackProjectDocumentsEvents2.OnQueryRenameDirectories(IVsProject pProject, int cDirs, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEDIRECTORYFLAGS[] rgFlags, VSQUERYRENAMEDIRECTORYRESULTS[] pSummaryResult, VSQUERYRENAMEDIRECTORYRESULTS[] rgResults)
        {
            return VSConstants.S_OK;
        }
        int IVsTrackProjectDocumentsEvents2.OnQueryRenameFiles(IVsProject pProject, int cFiles, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEFILEFLAGS[] rgFlags, VSQUERYRENAMEFILERESULTS[] pSummaryResult, VSQUERYRENAMEFILERESULTS[] rgResults)
        {
            // One verdict per old name, rebuilt in the local array by the loop below.
            rgResults = new VSQUERYRENAMEFILERESULTS[rgszMkOldNames.Length];
            bool popupPackageMessage = false;
            bool popup2 = false;
            // Example: old names ["M.ecopkg", "Form.cs"] with the flag false give RenameNotOK and
            // RenameOK; the package message is then shown and the summary set to RenameNotOK.
            for (int i = 0; i < rgszMkOldNames.Length; i++)
            {
                string file = rgszMkOldNames[i];
                // .ecopkg is checked first and gets its own message. The checks use the
                // case-sensitive default EndsWith.
                if (file.EndsWith(".ecopkg") && !InternalRenameInProgress)
                {
                    rgResults[i] = VSQUERYRENAMEFILERESULTS.VSQUERYRENAMEFILERESULTS_RenameNotOK;
                    popupPackageMessage = true;
                }
                else if ((file.EndsWith(".ecodiag") || file.EndsWith(".ecotag") || file.EndsWith(".modlrdoc")) && !InternalRenameInProgress)
                {
                    rgResults[i] = VSQUERYRENAMEFILERESULTS.VSQUERYRENAMEFILERESULTS_RenameNotOK;
                    popup2 = true;
                }
                else
                    rgResults[i] = VSQUERYRENAMEFILERESULTS.VSQUERYRENAMEFILERESULTS_RenameOK;
            }

            if (popupPackageMessage)
            {
                // A single vetoed file marks the whole rename request as not OK.
                pSummaryResult[0] = VSQUERYRENAMEFILERESULTS.VSQUERYRENAMEFILERESULTS_RenameNotOK;
                System.Windows.Forms.MessageBox.Show(".ecopkg-files can only be renamed by renaming the package in the modlr-tree");
            }
            if (popup2)
            {
                pSummaryResult[0] = VSQUERYRENAMEFILERESULTS.VSQUERYRENAMEFILERESULTS_RenameNotOK;
                System.Windows.Forms.MessageBox.Show("This file can't be renamed, rename the corresponding element in Modlr instead");
            }

            // S_OK reports that the query was handled. The rename decision itself is carried by
            // pSummaryResult.
            return VSConstants.S_OK;
        }
    }
}
