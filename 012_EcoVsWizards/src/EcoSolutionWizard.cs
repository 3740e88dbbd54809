/*
 * Creates a new ECO solution in Visual Studio from a dialog of user choices. The static entry
 * point closes the open solution, picks a free project name, fills a template context dictionary
 * and calls the template wizard's RunStarted and RunFinished itself, pointing at a template under
 * the IDE's install directory. LaunchWizard shows SolutionWizardForm, turns its answers into a set
 * of project handlers and drives them in phases sharing one dictionary: SetVariables,
 * CreateProject with references, AddItems, startup projects, then opening items in the designer.
 * Every SetVariables call runs before the first CreateProject, so each project is created from the
 * dictionary after all handlers have seen it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Eco.Handles.Design;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using System.Windows.Forms;
namespace Eco.VsWizards
{
	/// <summary>
	/// Settings, SolutionHandler, languageExtension, projectExtension and MakeSafeClrName are not
	/// declared here and come from the EcoWizard base.
	/// </summary>
	public class EcoSolutionWizard : EcoWizard
	{
		/// <summary>
		/// Each call builds a fresh wizard instance, so no state carries over between created
		/// solutions.
		/// </summary>
		public static void CreateNewSolution(_DTE dte)
		{
			var w = new EcoSolutionWizard(); 
			w.DoCreateNewSolution(dte);
		}
		/// <summary>
		/// Only Oracle and SqlServer count as database storage; None and Xml do not. LaunchWizard
		/// uses this for the connection-string reminder at its end.
		/// </summary>
		private bool IsDbStorage(Storage storage)
		{
		 	return storage == Storage.Oracle || 
		       storage == Storage.SqlServer;
		}
		private void DoCreateNewSolution(_DTE dte)
		{
			// The argument true asks Visual Studio to save the current solution before closing it.
			dte.Solution.Close(true);

			string defaultLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					"Visual Studio 2008\\Projects");
			Dictionary<string, string> _vsTemplateContext = new Dictionary<string, string>();

			// The counter stops at the first unused folder: if EcoProject1 and EcoProject2 exist,
			// i ends at 3 and the name is EcoProject3.
			int i=1;
			while (Directory.Exists(Path.Combine(defaultLocation, "EcoProject" + i))) i++;
			string name = "EcoProject" + i;
			// The name is nested twice, giving a destination such as
			// Projects\EcoProject3\EcoProject3.
			string DestinationDirectory = Path.Combine(defaultLocation, name + "\\" + name);
			// LaunchWizard later reads "$destinationdirectory$" and "$safeprojectname$" back
			// through Settings.
			_vsTemplateContext["$destinationdirectory$"] = DestinationDirectory;
			_vsTemplateContext["$safeprojectname$"] = name;
			_vsTemplateContext["LanguageExtension"] = "cs";
			string dllPath;
			// RegistryRoot is a path under HKEY_LOCAL_MACHINE, and its InstallDir value is the
			// base for the template path passed to RunStarted.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(dte.RegistryRoot)) {
				dllPath = key.GetValue("InstallDir").ToString();
			}
			((IWizard)this).RunStarted(dte, _vsTemplateContext, Microsoft.VisualStudio.TemplateWizard.WizardRunKind.AsNewProject, new object[] { Path.Combine(dllPath, "ProjectTemplatesCache\\CSharp\\ECO\\EcoSolution_cs.zip\\EcoSolution.vstemplate") });
			((IWizard)this).RunFinished();
		}

		/// <summary>
		/// Cancelling the dialog throws WizardCancelledException before any handler exists, so
		/// nothing is created.
		/// </summary>
		protected override void LaunchWizard()
		{
			var dict = new Dictionary<string, string>();
			string dest = Settings["$destinationdirectory$"];
			string projectName = Settings["$safeprojectname$"];
			// projectName stays raw for project names and folders, while safeProjectName is passed
			// where the handlers take the safe name and seeds the form's package name.
			string safeProjectName = MakeSafeClrName(projectName);

			// Show the SolutionWizardForm to the user
			SolutionWizardForm frm = new SolutionWizardForm(this.languageExtension);
			frm.PackageName = safeProjectName;
			if (frm.ShowDialog() != DialogResult.OK)
				throw new Microsoft.VisualStudio.TemplateWizard.WizardCancelledException();

			dict["EcoInstallDir"] = EcoRegistry.EcoInstallDir;

			// Maps the storage choice to the "Persistence" variable; Storage.None gives an empty
			// string, and any other value leaves the key unset.
			switch (frm.Storage) {
			case Storage.None:
				dict["Persistence"] = "";
				break;
			case Storage.Xml:
				dict["Persistence"] = "Xml";
				break;
			case Storage.SqlServer:
				dict["Persistence"] = "SqlServer";
				break;
			case Storage.Oracle:
				dict["Persistence"] = "Oracle";
				break;
			}
			// Both package variables are always set to empty strings.
			dict["PackageFieldType"] = "";
			dict["PackageFieldName"] = "";

			ModelProjectHandler modelProjectHandler = null;
			EcoSpaceProjectHandler ecospaceProjectHandler = null;
			WinformProjectHandler winformProjectHandler = null;
			WpfProjectHandler wpfProjectHandler = null;
			WpfBrowserProjectHandler wpfBrowserProjectHandler = null;
			AspProjectHandler aspProjectHandler = null;
			MvcProjectHandler mvcProjectHandler = null;
			PersistenceServerProjectHandler persistenceHandler = null;

			// The model handler exists only for the Modlr kind; otherwise it stays null and every
			// later phase skips it.
			if (frm.ModelProjectKind == ModelProjectKind.Modlr) {
				modelProjectHandler = new ModlrModelProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension,
					frm.PackageName,
					projectName + ".Model", dest + ".Model", projectExtension, projectName);

			}
			// The EcoSpace handler is always created. Its two flags are true when no storage was
			// chosen and when persistence is Local.
			ecospaceProjectHandler = new EcoSpaceProjectHandler(
				SolutionHandler, safeProjectName, safeProjectName, this.languageExtension,
				projectName + ".EcoSpace", dest + ".EcoSpace", frm.Storage == Storage.None, frm.Persistence == Persistence.Local,
				projectExtension);

			List<Project> startupProjectList = new List<Project>();

			if (frm.UseWinform) {
				// The suffix appears only when more than one UI target was picked: with WinForm
				// and WPF both chosen, projects are X.WinForm and X.WPF; with WinForm alone, the
				// project is just X at dest.
				var winformPostFix = frm.UITargetCount > 1 ? ".WinForm" : "";
				winformProjectHandler = new WinformProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, projectName + winformPostFix, dest + winformPostFix,
					projectExtension);
			}
			if (frm.UseWPFApp) {
				var wpfPostFix = frm.UITargetCount > 1? ".WPF":"";
				wpfProjectHandler = new WpfProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, projectName + wpfPostFix, dest + wpfPostFix,
					projectExtension);
			}
			if (frm.UseASP) {
				var aspPostFix = frm.UITargetCount > 1? ".Asp":"";
				aspProjectHandler = new AspProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, frm.UseGlobalAsax, frm.UseEDSWebForm, frm.UseWebService, projectName + aspPostFix, dest + aspPostFix,
					projectExtension);
			}
			
			// A persistence server project is made only for these four choices. Local and any
			// other value leave persistenceHandler null.
			switch (frm.Persistence) {
			case Persistence.Winform:
				persistenceHandler = new WinformPSProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, safeProjectName + "PMP", safeProjectName + "WinFormServer",
					projectName + ".PServerWinform", dest + ".PServer",
					projectExtension);
				break;
			case Persistence.Console:
				persistenceHandler = new ConsolePSProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, safeProjectName + "PMP", safeProjectName + "ConsoleServer",
					projectName + ".PServerConsole", dest + ".PServerConsole",
					projectExtension);
				break;
			case Persistence.IisRemoting:
				persistenceHandler = new IisPSProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, safeProjectName + "PMP", safeProjectName + "IisServer",
					projectName + ".PServerIis", dest + ".PServerIis",
					projectExtension);
				break;
			case Persistence.WinService:
				persistenceHandler = new WinServicePSProjectHandler(
					SolutionHandler, safeProjectName, this.languageExtension, safeProjectName + "PMP", safeProjectName + "WindowsServiceServer",
					projectName + ".PServerWindowsService", dest + ".PServerWindowsService",
					projectExtension);
				break;
			}

			// First phase: every existing handler puts its variables into the shared dictionary
			// before any project is created.
			if (modelProjectHandler != null) modelProjectHandler.SetVariables(dict);
			if (ecospaceProjectHandler != null) ecospaceProjectHandler.SetVariables(dict);
			if (aspProjectHandler != null) aspProjectHandler.SetVariables(dict);
			if (wpfProjectHandler != null) wpfProjectHandler.SetVariables(dict);
			if (wpfBrowserProjectHandler != null) wpfBrowserProjectHandler.SetVariables(dict);
			if (mvcProjectHandler != null) mvcProjectHandler.SetVariables(dict);
			if (persistenceHandler != null) persistenceHandler.SetVariables(dict);

			startupProjectList = new List<Project>();

			// Create the projects
			if (modelProjectHandler != null) modelProjectHandler.CreateProject(dict);
			// Creation order matters: the model project exists before the EcoSpace references it,
			// and both exist before UI and server projects reference them.
			if (ecospaceProjectHandler != null) {
				ecospaceProjectHandler.CreateProject(dict);
				ecospaceProjectHandler.AddReference(modelProjectHandler);
			}
			if (winformProjectHandler != null) {
				winformProjectHandler.CreateProject(dict);
				winformProjectHandler.AddReference(modelProjectHandler);
				winformProjectHandler.AddReference(ecospaceProjectHandler);
				// Each UI project and the persistence server become startup projects; the model
				// and EcoSpace projects never do.
				startupProjectList.Add(winformProjectHandler.Project);
			}
			if (wpfProjectHandler != null) {
				wpfProjectHandler.CreateProject(dict);
				wpfProjectHandler.AddReference(modelProjectHandler);
				wpfProjectHandler.AddReference(ecospaceProjectHandler);
				startupProjectList.Add(wpfProjectHandler.Project);
			}
			if (wpfBrowserProjectHandler != null) {
				wpfBrowserProjectHandler.CreateProject(dict);
				wpfBrowserProjectHandler.AddReference(modelProjectHandler);
				wpfBrowserProjectHandler.AddReference(ecospaceProjectHandler);
				startupProjectList.Add(wpfBrowserProjectHandler.Project);
			}
			if (aspProjectHandler != null) {
				aspProjectHandler.CreateProject(dict);
				aspProjectHandler.AddReference(modelProjectHandler);
				aspProjectHandler.AddReference(ecospaceProjectHandler);
				startupProjectList.Add(aspProjectHandler.Project);
			}
			if (mvcProjectHandler != null) {
				mvcProjectHandler.CreateProject(dict);
				mvcProjectHandler.AddReference(modelProjectHandler);
				mvcProjectHandler.AddReference(ecospaceProjectHandler);
				startupProjectList.Add(mvcProjectHandler.Project);
			}
			if (persistenceHandler != null) {
				persistenceHandler.CreateProject(dict);
				persistenceHandler.AddReference(modelProjectHandler);
				persistenceHandler.AddReference(ecospaceProjectHandler);
				startupProjectList.Add(persistenceHandler.Project);
			}

			// Add the files
			if (modelProjectHandler != null) modelProjectHandler.AddItems(dict);
			// Files are added only after every project exists, so items can be placed into already
			// created projects.
			if (ecospaceProjectHandler != null) ecospaceProjectHandler.AddItems(dict);
			if (aspProjectHandler != null) aspProjectHandler.AddItems(dict);
			if (mvcProjectHandler != null) mvcProjectHandler.AddItems(dict);
			if (winformProjectHandler != null) winformProjectHandler.AddItems(dict);
			if (wpfProjectHandler != null) wpfProjectHandler.AddItems(dict);
			if (wpfBrowserProjectHandler != null) wpfBrowserProjectHandler.AddItems(dict);
			if (persistenceHandler != null) persistenceHandler.AddItems(dict);

			// All collected projects are set as startup projects together.
			SolutionHandler.SetStartupProjects(startupProjectList);

			this.SolutionHandler.CollapseSolutionExplorer();

			// Open the files in the designer window
			try {
				// These calls run one after another, so an exception in one skips the rest. The
				// catch reports it, and the wizard then goes on.
				if (winformProjectHandler != null) winformProjectHandler.OpenProjectItemsInDesigner();
				if (aspProjectHandler != null) aspProjectHandler.OpenProjectItemsInDesigner();
				if (ecospaceProjectHandler != null) ecospaceProjectHandler.OpenProjectItemsInDesigner();
				if (persistenceHandler != null) persistenceHandler.OpenProjectItemsInDesigner();
				// The model designer is not opened when the safe project name starts with
				// "PrismTest".
				if (modelProjectHandler != null && !Settings["$safeprojectname$"].StartsWith("PrismTest")) modelProjectHandler.OpenProjectItemsInDesigner();
				
			} catch (Exception e) {
				string msg = e.Message;
				// Only one level of inner exception is added to the message.
				if (e.InnerException != null) msg += System.Environment.NewLine + e.InnerException.Message;
				MessageBox.Show(msg,"Error opening files", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The reminder is shown only for Oracle or SqlServer storage.
			if (IsDbStorage(frm.Storage)) MessageBox.Show("Don't forget to configure the connectionstring to your database.","Configure persistence");
		}
	}
}
