/*
 * Visual Studio package that, on background load, hooks menus, toolbox refresh, project-open
 * handling and a type-resolution service into the IDE. It skips all of this when the IDE runs with
 * /SETUP. Each time a project opens, ProjectOpened runs two upgrade checks in order: first for
 * Eco.Core references, then for Eco references whose path contains 5.0.0.0. Each check rewrites
 * references, patches Web.config and source text, and sets TargetFramework through EnvDTE. The
 * first check's accept answer is passed to the second through the upgradeRequested field. Both
 * checks keep a per-solution opt-out value in a registry key, stored under the solution's file
 * name.
 */
namespace Eco.Ide.VisualStudio
{
   using System;
   using System.Runtime.InteropServices;
   using System.Reflection;
   using System.Windows.Forms;
   using System.IO;
   using System.Collections.Specialized;
   using System.ComponentModel.Design;
   using System.ComponentModel;
   using System.Drawing.Design;
   using System.Collections.Generic;
   using System.Linq;
   using EnvDTE;
   using Eco.Handles.Design;
   using Microsoft.VisualStudio.Shell;
   using Microsoft.VisualStudio.Shell.Design;
   using Microsoft.VisualStudio.Shell.Interop;

    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.VisualStudio.Threading;

    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell.
    ///
    /// After we have a package, we need to implement some VS components: menu handling, code generation hook,winform designer integration etc.
    /// </summary>
    // This attribute tells the registration utility (regpkg.exe) that this class needs
    // to be registered as package.
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    // This attribute is used to register the informations needed to show the package in the Help/About dialog of Visual Studio.
    [InstalledProductRegistration("NorviRen", "The model driven framework", "ef9f1a85-25e2-4110-816b-62f4131b6544")]
    // This attribute is needed to let the shell know that this package exposes some menus.
    [ProvideMenuResource("Menus.ctmenu", 1)]
    /* 
     * This attribute registers the service that serves the requests for Designer Marshaling. 
     */
    [ProvideService(typeof(ProjectTypeResolutionService))]
    [ProvideLoadKey("Standard", "7.2", "NorviRen", "Example Vendor", 142)]
    
    [ProvideAutoLoad("adfc4e65-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)] // auto-load on project load
    
    // to be able to use toolbox should autoreload on new solution
    [ProvideAutoLoad("adfc4e66-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)] // auto-load on project load
    
    [ProvideAutoLoad("93694fa0-0397-11d1-9f4e-00a0c911004f", PackageAutoLoadFlags.BackgroundLoad)] // auto-load on project load
    
    [ProvideAutoLoad("ADFC4E64-0397-11D1-9F4E-00A0C911004F", PackageAutoLoadFlags.BackgroundLoad)] //UIContextGuid; load on project opening
    
    [ProvideToolboxItems(32)]
    [Guid("ef9f1a85-25e2-4110-816b-62f4131b6544")]
    [ProvideBindingPath]
    public class EcoVsPackage : AsyncPackage
   , IVsInstalledProduct {

        /// <summary>
        /// Registered in InitializeAsync as the package's ProjectTypeResolutionService. Its GetType
        /// returns null for every name, whatever throwOnError, ignoreCase or reference type is
        /// passed, so every lookup through this service comes back empty.
        /// </summary>
        public class CustomTypeResolutionService : ProjectTypeResolutionService {
            private readonly HashSet<string> _loadedAssemblies = new HashSet<string>();

            public override Type GetType(string name, bool throwOnError, bool ignoreCase, ReferenceType type) {
                return null;
            }
        }

        /// <summary>
        /// Created and installed on the UI thread in InitializeAsync and released in Dispose. It
        /// stays null when the IDE runs with /SETUP.
        /// </summary>
        private EcoMenuHandler m_EcoMenuHandler;

        /// <summary>
        /// View kind passed to ProjectItem.Open in ReplaceText, so the item opens as a text
        /// document that EnvDTE's Document.ReplaceText can edit.
        /// </summary>
        public const string vsViewKindCode = "{7651A701-06E5-11D1-8EBD-00A0C90F26EA}";

        /// <summary>
        /// Used as the TargetFramework value when a project reports null for that property, which
        /// makes such a project count as older than Framework35.
        /// </summary>
        private static int Framework20 = 131072;
        /// <summary>
        /// Values below this count as needing an upgrade in CheckDotNet2Project. Both upgrade
        /// checks write this value into every project's TargetFramework.
        /// </summary>
        private static int Framework35 = 196613;

        public EcoVsPackage()
            : base() {
        }

        #region Assest Fact VS Method overrides

        /// <summary>
        /// IVsInstalledProduct members return fixed values through their out parameters, with 0 as
        /// the success HRESULT the shell expects.
        /// </summary>
        public int IdBmpSplash(out uint pIdBmp) {
            pIdBmp = 305;
            return 0;
        }
        public int IdIcoLogoForAboutbox(out uint pIdIco) {
            pIdIco = 400;
            return 0;
        }
        public int OfficialName(out string pbstrName) {
            pbstrName = "ECO Visual Studio integration";
            return 0;
        }
        public int ProductDetails(out string pbstrProductDetails) {
            pbstrProductDetails = "Visual Studio integration for ECO";
            return 0;
        }
        public int ProductID(out string pbstrPID) {
            pbstrPID = "7.2";
            return 0;
        }
        #endregion Asset Fact VS Methods

        /// <summary>
        /// Reset at the start of every ProjectOpened and set when the user accepts the Eco.Core
        /// upgrade. If it is set, CheckEco5Project skips its own prompt, which is why the Eco4
        /// check must run first.
        /// </summary>
        bool upgradeRequested = false;

        /// <summary>
        /// In /SETUP mode only the base initialization runs. Otherwise the method switches to the
        /// UI thread, because the menu handler, DTE access and service registration below need it.
        /// It then builds the menu handler, registers IDE services, installs menus, subscribes to
        /// toolbox and project events, and adds two services before the base call.
        /// </summary>
        protected override async System.Threading.Tasks.Task InitializeAsync(
        CancellationToken cancellationToken, IProgress<ServiceProgressData> progress) {
            bool issetup = false;
            // Upper-casing each argument makes /setup, /Setup and /SETUP all match. Any one match
            // is enough.
            foreach (var param in Environment.GetCommandLineArgs())
                if (param.ToUpper() == "/SETUP") issetup = true;
            if (!issetup) { 
                await base.JoinableTaskFactory.SwitchToMainThreadAsync();
                //to be able to get dte too
                m_EcoMenuHandler = new EcoMenuHandler(this);
                EcoAssemblyInitializer.EnsureIdeRegistered(this);
                m_EcoMenuHandler.InstallMenuItems();
                // Both the first-time toolbox setup and a toolbox upgrade rebuild the items in the
                // same way.
                ToolboxInitialized += RefreshToolbox;
                ToolboxUpgraded += RefreshToolbox;
                (EcoIdeIntegration.GetService(typeof(IIdeService)) as IIdeService).ProjectOpened += new EventHandler(ProjectOpened);
                var serviceContainer = ((IServiceContainer)this);
                // The final true promotes the service to the shell's global service container, so
                // the IDE and designers find it, not only this package.
                serviceContainer.AddService(typeof(ProjectTypeResolutionService), new CustomTypeResolutionService(), true);
                serviceContainer.AddService(
                typeof(NorviRenVSModelContextThings),
                new NorviRenVSModelContextThings(), true);
            }

            // Call the base to make sure the package is sited properly.
            await base.InitializeAsync(cancellationToken, progress);
        }

        /// <summary>
        /// Clearing the flag first stops an accept answer given for an earlier project from
        /// silently approving the Eco 5 upgrade for this one.
        /// </summary>
        public void ProjectOpened(object sender, EventArgs args) {
            upgradeRequested = false;
            //some logic that handles upgrading ECO4 projects to ECO5
            CheckEco4Project();
            //check for ECO 5 projects and try to upgrade them
            CheckEco5Project();
        }

        /// <summary>
        /// Must run on the UI thread. It opens the item in a code view and replaces every literal,
        /// case-sensitive match of oldText. When close is true it saves and closes the document. If
        /// no Document is available nothing happens, and any exception during the replace is
        /// swallowed. The callers shown pass close false, so edited files stay open with unsaved
        /// changes.
        /// </summary>
        private void ReplaceText(ProjectItem pi, string oldText, string newText, bool close) {
            ThreadHelper.ThrowIfNotOnUIThread(MethodBase.GetCurrentMethod().Name);
            pi.Open(vsViewKindCode);
            if (pi.Document != null) {
                try {
                    pi.Document.ReplaceText(oldText, newText, (int)EnvDTE.vsFindOptions.vsFindOptionsNone);
                    if (close)
                        pi.Document.Close(vsSaveChanges.vsSaveChangesYes);
                } catch {

                }
            }
        }

        /// <summary>
        /// Returns null for a null project, for projects whose automation object is not a
        /// VSLangProj project (such as solution folders), and when reading Object throws. Callers
        /// use null to skip a project.
        /// </summary>
        private VSLangProj.VSProject GetVSProject(Project p) {
            try {
                ThreadHelper.ThrowIfNotOnUIThread(MethodBase.GetCurrentMethod().Name);
                if (p != null && p.Object is VSLangProj.VSProject)
                    return p.Object as VSLangProj.VSProject;
                return null;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Collects projects whose TargetFramework is below Framework35 and that reference
        /// Eco.Interfaces, then sets them to Framework35. If force is false, the user must first
        /// confirm with OK. A null property value keeps Framework20, and a value that fails to
        /// parse becomes 0 through int.TryParse. Either way the project counts as old, while a
        /// value of exactly 196613 equals Framework35 and is skipped.
        /// </summary>
        public void CheckDotNet2Project(bool force) {
            ThreadHelper.ThrowIfNotOnUIThread(MethodBase.GetCurrentMethod().Name);
            _DTE dte = GetService<_DTE>();

            List<Project> lst = new List<Project>();
            foreach (Project project in dte.Solution.Projects) {
                // Projects without a property collection, such as solution folders, cannot have
                // TargetFramework read and are skipped.
                if (project.Properties == null)
                    continue;
                object dotnet = project.Properties.Item("TargetFramework").Value;
                int value = Framework20;
                if (dotnet != null)
                    int.TryParse(dotnet.ToString(), out value);
                if (value < Framework35) {
                    VSLangProj.VSProject vSProject = GetVSProject(project);
                    if (vSProject != null) {
                        foreach (VSLangProj.Reference re in vSProject.References) {
                            try {
                                if (re.Name == "Eco.Interfaces")
                                    lst.Add(project);
                            } catch {

                            }
                        }
                    }
                }
            }
            // The confirmation dialog appears only when at least one project was found and force
            // is false.
            if (lst.Count > 0 && (force || (MessageBox.Show("Eco projects needs to be upgraded to .net version 3.5", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK))) {
                foreach (Project project in lst)
                    project.Properties.Item("TargetFramework").Value = Framework35;
            }
        }

        /// <summary>
        /// Asks once per opened solution whether to upgrade projects that reference Eco.Core,
        /// unless this solution's registry value is ignoreupgrade. On Yes it runs the upgrade. On
        /// No it asks whether to be asked again, and answering No stores the opt-out.
        /// </summary>
        public void CheckEco4Project() {
            ThreadHelper.ThrowIfNotOnUIThread(MethodBase.GetCurrentMethod().Name);
            _DTE dte = GetService<_DTE>();

            // The registry value is named by the solution file path, so an opt-out applies only to
            // that solution. CheckEco5Project reads and writes the same value with a different
            // marker.
            object value = EcoRegistry.GetEcoUserKey().GetValue(dte.Solution.FileName);
            if (value != null && value.ToString() == "ignoreupgrade")
                return;
            bool found = false;
            foreach (Project project in dte.Solution.Projects) {
                VSLangProj.VSProject vSProject = GetVSProject(project);
                if (vSProject != null) {
                    foreach (VSLangProj.Reference re in vSProject.References) {
                        try {
                            if (re.Name == "Eco.Core")
                                found = true;
                        } catch {

                        }
                    }
                }
            }
            if (found) {
                DialogResult dr = MessageBox.Show("Eco4 project detected, do you want to upgrade?", "Eco upgrader", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (dr == DialogResult.Yes) {
                    upgradeRequested = true;
                    // References named here are removed and not added back. StringDictionary
                    // compares keys case-insensitively, so casing differences in reference names
                    // still match.
                    StringDictionary lst = new StringDictionary();
                    lst.Add("Eco.Core", "");
                    lst.Add("Eco.Core.Persistence", "");
                    lst.Add("Eco.Persistence.Xml", "");
                    lst.Add("Eco.Persistence.Multi", "");
                    lst.Add("Eco.Ocl.ParserCore", "");
                    lst.Add("Borland.Delphi", "");
                    bool updatedwebconfig = false;
                    foreach (Project project in dte.Solution.Projects) {
                        VSLangProj.VSProject vSProject = GetVSProject(project);
                        if (vSProject != null) {
                            List<string> todo = new List<string>();
                            // The references are copied to a list first because Remove changes the
                            // References collection, which would break a live enumeration.
                            foreach (VSLangProj.Reference re in vSProject.References.Cast<VSLangProj.Reference>().ToList()) {
                                if (lst.ContainsKey(re.Name))
                                    re.Remove();
                                else
                                    if ((re.Name.StartsWith("Eco.") || re.Name.StartsWith("DroopyEyes.")) && (re.PublicKeyToken == "46A833BE9E90DE8C" || re.PublicKeyToken == "")) {
                                        string name = re.Name;
                                        re.Remove();
                                        todo.Add(name + ".dll");
                                    }
                            }
                            // Re-adding happens only after the removal loop, so the collection is
                            // not changed while it is being copied and scanned.
                            foreach (string name in todo)
                                vSProject.References.Add(name);
                            //add Eco.LinqExtender.dll 
                            vSProject.References.Add("Eco.LinqExtender.dll");

                            //fix wrong call in PersistenceMapperProvider.cs
                            foreach (ProjectItem pi in project.ProjectItems) {
                                // Matches provider files by name, either containing
                                // PersistenceMapperProvider or ending in PMP.cs. The method name
                                // is then renamed in place through a text replace.
                                if (pi.Name.Contains("PersistenceMapperProvider") || pi.Name.EndsWith("PMP.cs")) {
                                    ReplaceText(pi, "(PersistenceMapper as PersistenceMapperDb).CreateDataBaseSchema", "(PersistenceMapper as PersistenceMapperDb).CreateDatabaseSchema", false);

                                }
                                if (pi.Name.Contains("Web.config")) {
                                    ReplaceText(pi, "Version=4.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "Version=5.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", false);
                                    updatedwebconfig = true;
                                }
                            }
                        }
                        // Every project in the solution that has the property is moved to 3.5,
                        // including those without VSLangProj support.
                        try {
                            project.Properties.Item("TargetFramework").Value = Framework35;
                        } catch {
                        }
                    }
                    // Shown only when at least one project had an item whose name contains
                    // Web.config.
                    if (updatedwebconfig)
                        MessageBox.Show("Make sure all references to ECO version 4.0.0.0 is replaced by 6.0.0.0, in web.config and aspx-pages (use Find in Files). " + Environment.NewLine + "Also make sure that your projects explicitly references version 5.0.0.0 of any ECO assembly", "Eco upgrader");
                } else {
                    dr = MessageBox.Show("Do you want to to be asked again, the next time you open the solution?", "Eco upgrader", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (dr == DialogResult.No) {
                        EcoRegistry.GetEcoUserKey().SetValue(dte.Solution.FileName, "ignoreupgrade");
                    }
                }

            }
        }

        public void CheckEco5Project() {
            ThreadHelper.ThrowIfNotOnUIThread(MethodBase.GetCurrentMethod().Name);
            _DTE dte = GetService<_DTE>();

            object value = EcoRegistry.GetEcoUserKey().GetValue(dte.Solution.FileName);
            if (value != null && value.ToString() == "ignoreupgrade5")
                return;
            bool found = false;
            // Names of all VSLangProj projects in the solution. These let the rewrite loop leave
            // project-to-project references alone even when they share the Eco. prefix.
            HashSet<string> projectnames = new HashSet<string>();
            foreach (Project project in dte.Solution.Projects) {
                VSLangProj.VSProject vSProject = GetVSProject(project);
                if (vSProject != null) {
                    projectnames.Add(project.Name);
                    foreach (VSLangProj.Reference re in vSProject.References) {
                        try {
                            // A reference whose Name or Path throws when read is caught here and
                            // does not count as a match.
                            if (re.Name.StartsWith("Eco.") && re.Path.Contains("5.0.0.0"))
                                found = true;
                        } catch {

                        }
                    }
                }
            }
            if (found) {
                // The prompt is evaluated only when upgradeRequested is false, because the ||
                // stops at a true left side.
                bool accepted = upgradeRequested || (System.Windows.Forms.MessageBox.Show("ECO 5 project detected, do you want to upgrade it to ECO 6?", "Eco upgrader", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes);
                if (accepted) {
                    StringDictionary lst = new StringDictionary();
                    bool updatedwebconfig = false;
                    foreach (Project project in dte.Solution.Projects) {
                        VSLangProj.VSProject vSProject = GetVSProject(project);
                        if (vSProject != null) {
                            List<string> todo = new List<string>();
                            foreach (VSLangProj.Reference re in vSProject.References.Cast<VSLangProj.Reference>().ToList()) {
                                if (lst.ContainsKey(re.Name))
                                    re.Remove();
                                else
                                    if (!projectnames.Contains(re.Name) && (re.Name.StartsWith("Eco.") || re.Name.StartsWith("DroopyEyes.")) && (re.PublicKeyToken == "46A833BE9E90DE8C" || re.PublicKeyToken == "")) {
                                    string name = re.Name;
                                    re.Remove();
                                    todo.Add(name + ".dll");
                                }
                            }
                            // Each Add is guarded separately, so one assembly that cannot be found
                            // does not stop the rest from being added.
                            foreach (string name in todo) {
                                try {
                                    vSProject.References.Add(name);
                                } catch {
                                }
                            }

                            foreach (ProjectItem pi in project.ProjectItems) {
                                if (pi.Name.Contains("Web.config")) {
                                    ReplaceText(pi, "Version=5.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", false);
                                    updatedwebconfig = true;
                                }
                            }
                        }
                        try {
                            project.Properties.Item("TargetFramework").Value = Framework35;
                        } catch {
                        }
                    }
                    if (updatedwebconfig)
                        MessageBox.Show("Make sure all references to ECO version 5.0.0.0 is replaced by 6.0.0.0, in web.config and aspx-pages (use Find in Files). " + Environment.NewLine + "Also make sure that your projects explicitly references version 5.0.0.0 of any ECO assembly", "Eco upgrader");
                } else {
                    DialogResult dr = System.Windows.Forms.MessageBox.Show("Do you want to to be asked again, the next time you open the solution?", "Eco upgrader", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
                    if (dr == DialogResult.No) {
                        EcoRegistry.GetEcoUserKey().SetValue(dte.Solution.FileName, "ignoreupgrade5");
                    }
                }
            }
        }

        /// <summary>
        /// Dispose the resources held by this instance.
        /// </summary>
        /// <param name="disposing">true if the Dispose method as been called explicitly.</param>
        protected override void Dispose(bool disposing) {
            // Unsubscribe from events and dispose objects
            try {
                // The null check covers /SETUP mode and a repeated Dispose. Clearing the field
                // afterwards keeps the handler from being disposed twice.
                if (m_EcoMenuHandler != null) {
                    m_EcoMenuHandler.Dispose();
                    m_EcoMenuHandler = null;
                }
            } finally {
                // Always call base class Dispose
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public T GetService<T>() where T : class {
            return this.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Looks up the IDE toolbox service and hands it to EcoToolBoxHandler, which rebuilds the
        /// toolbox items.
        /// </summary>
        public void ResetToolboxItems() {
            IToolboxService toolboxService = (IToolboxService)this.GetService(typeof(IToolboxService));
            EcoToolBoxHandler.RefreshToolboxItems(toolboxService);
        }

        /// <summary>
        /// Adapts the ToolboxInitialized and ToolboxUpgraded event signature to ResetToolboxItems.
        /// </summary>
        void RefreshToolbox(object sender, EventArgs e) {
            ResetToolboxItems();
        }

    }
}
