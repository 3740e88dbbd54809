/*
 * Base for handlers that each create one Visual Studio project through a shared SolutionHandler
 * and fill it with items expanded from templates. Subclasses implement CreateProject and AddItems.
 * The protected CreateProject sets the Project property, which the reference, AssemblyInfo and
 * ReadMe helpers use, so it must run before them. Template variables live in a dictionary owned by
 * the caller. Helpers set keys such as safeitemname or rootnamespace for one expansion and remove
 * them afterwards. Items registered for opening are collected and opened together by
 * OpenProjectItemsInDesigner.
 */
namespace Eco.VsWizards {
	using System.Collections.Generic;
	using EnvDTE;
	using VSLangProj;
	using System.IO;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using System;

	abstract internal class ProjectHandler {
		public SolutionHandler SolutionHandler {
			get { return this.solutionHandler; }
		}

		public string NameSpace {
			get { return this.nameSpace; }
		}

		public string LanguageExtension {
			get { return this.languageExtension; }
		}

		public string ProjectExtension {
			get { return this.projectExtension; }
		}

		public Project Project {
			get { return this.project; }
			protected set { this.project = value; }
		}

		public string ProjectName {
			get { return this.projectName; }
		}

		public string TargetDir {
			get { return this.targetDir; }
		}

		private readonly SolutionHandler solutionHandler;
		private readonly string nameSpace;
		private readonly string languageExtension;
		private readonly string projectExtension;
		private Project project;
		private readonly string projectName;
		private readonly string targetDir;

		/// <summary>
		/// Maps each item to the view kind it opens in. Registering the same item again replaces
		/// its view kind rather than adding a duplicate.
		/// </summary>
		private Dictionary<ProjectItem, string> modulesToOpen = new Dictionary<ProjectItem, string>();

		protected ProjectHandler(SolutionHandler solutionHandler, string nameSpace, string projectName, 
		                         string targetDir, string languageExtension, string projectExtension) {
			this.nameSpace = nameSpace;
			this.solutionHandler = solutionHandler;
			this.projectName = projectName;
			this.targetDir = targetDir;
			this.projectExtension = projectExtension;
			this.languageExtension = languageExtension;
		}

		virtual public void SetVariables( Dictionary<string, string> variables ) {
		}

		public abstract void CreateProject(Dictionary<string, string> variables);

		public abstract void AddItems(Dictionary<string, string> variables);

		/// <summary>
		/// Four-part version string of the assembly that defines the concrete handler type.
		/// </summary>
		protected string AssemblyVersion {
			get {
				var assName = this.GetType().Assembly.GetName();
				return assName.Version.ToString();
			}
		}

		/// <summary>
		/// Each token byte becomes two lowercase hex digits, so bytes 0x0a, 0xff give "0aff".
		/// </summary>
		protected string PublicKeyTokenString {
			get {
				var assName = this.GetType().Assembly.GetName();
				var strbuf = "";
				var array = assName.GetPublicKeyToken();
				for (var i = 0; i < array.Length; i++)
					strbuf = strbuf + string.Format("{0:x2}", array[i]);
				return strbuf;
			}
		}

		public void AddReference(ProjectHandler referencedProj) {
			if (referencedProj != null)
				this.SolutionHandler.AddReference(this.project, referencedProj.Project);
		}

		/// <summary>
		/// For "pas" projects only the text before the first comma is passed on, so
		/// "Eco.Persistence.X, Version=..." becomes "Eco.Persistence.X".
		/// </summary>
		public void AddReference(string referencedAssembly, bool setCopyLocal) {
			if (LanguageExtension == "pas")
				referencedAssembly = referencedAssembly.Split(',')[0];
			this.SolutionHandler.AddReference(this.project, referencedAssembly, setCopyLocal);
		}

		/// <summary>
		/// A configured projectExtension takes priority. Otherwise the extension is built from the
		/// language, so "Model" with "cs" gives "Model.csproj".
		/// </summary>
		protected string ProjectFileName(string baseName) {
			if (!string.IsNullOrEmpty(projectExtension))
				return baseName + "." + projectExtension;
			return baseName + "." + this.LanguageExtension + "proj";
		}

		protected string CodeFileName(string fileName) {
			return fileName + "." + this.LanguageExtension;
		}

 		protected  string PropertiesFolderName {
			get {
				return this.languageExtension == "vb" ? "My Project" : "Properties";
			}
		}

		/// <summary>
		/// ProjectName and rootnamespace exist in the dictionary only for this expansion, while
		/// TargetFrameworkVersion stays for later expansions. The project file template is expanded
		/// under the project's own name, and targetDir is created if missing before the solution
		/// adds the project from it.
		/// </summary>
		protected void CreateProject(string templateName, Dictionary<string, string> variables) {
			variables["ProjectName"] = this.projectName;
			variables["rootnamespace"] = this.NameSpace;
			variables["TargetFrameworkVersion"] = "4.5";
			var templatePath = this.SolutionHandler.TemplateExpander.ExpandToTempFile(this.ProjectFileName(templateName), this.ProjectFileName(this.projectName),
																				 this.SolutionHandler.Settings, variables);
			if (!Directory.Exists(this.targetDir))
				Directory.CreateDirectory(this.targetDir);

            // Project must be set here, because AddReference, AddAssemblyInfo and AddReadMe all
            // read it.
            Project = this.SolutionHandler.DTE2.Solution.AddFromTemplate(templatePath, this.targetDir, this.projectName, false);
			variables.Remove("ProjectName");
			variables.Remove("rootnamespace");
		}

	    /// <summary>
	    /// Creates the folder on disk under basepath first. It then returns the project item whose
	    /// name matches exactly, or adds a new folder item with that name.
	    /// </summary>
	    protected static ProjectItem EnsuredItemByName(ProjectItems projectItems, string basepath, string name)
	    {
	        string folderToCreate = Path.Combine(basepath,name);
	        if (!Directory.Exists(folderToCreate))
	            Directory.CreateDirectory(folderToCreate);

	        foreach (var projectItem in projectItems) {
	            var item = (ProjectItem) projectItem;
	            if (item.Name == name)
	                return item;
	        }

	        return projectItems.AddFolder(name);
	    }

	    /// <summary>
	    /// The project's Object must be a VSProject, or the cast throws. The unique file name is
	    /// stripped of its extension, so callers get a bare base name.
	    /// </summary>
	    protected static string GetUniqueName(Project project, string baseName, string extension) {
			var vsproj = (VSProject) project.Object;
			return Path.GetFileNameWithoutExtension(vsproj.GetUniqueFilename(project, baseName, extension));
		}

		protected static string GetUniqueName(Project project, ProjectItem projectItem, string baseName, string extension) {
			var vsproj = (VSProject) project.Object;
			return Path.GetFileNameWithoutExtension(vsproj.GetUniqueFilename(projectItem, baseName, extension));
		}

		/// <summary>
		/// For .xaml or .svc templates, the markup file is created first with safeitemname lacking
		/// that suffix, and that file is returned. The code file is always created from the name
		/// plus the language extension ("Page.xaml" gives "Page.xaml.cs") and is returned only when
		/// no markup file was made. With addDesigner, a "&lt;name&gt;.Designer.&lt;ext&gt;" file is
		/// added as well.
		/// </summary>
		public ProjectItem CreateCodeModuleFromTemplate(ProjectItems pi, string baseTemplateName, string className, 
		                                                bool addDesigner, Dictionary<string, string> variables) {
			variables["safeitemname"] = className;
            ProjectItem result = null;
            if (baseTemplateName.EndsWith(".xaml")) {
                variables["safeitemname"] = className.Replace(".xaml","");
                result = this.SolutionHandler.CreateModuleFromTemplate(pi, baseTemplateName, className, variables);
            }
		    if (baseTemplateName.EndsWith(".svc"))
		    {
		        variables["safeitemname"] = className.Replace(".svc","");
		        result = this.SolutionHandler.CreateModuleFromTemplate(pi, baseTemplateName, className, variables);
		    }

            var ecoItem = this.SolutionHandler.CreateModuleFromTemplate(pi, this.CodeFileName(baseTemplateName), this.CodeFileName(className), variables);
            if (result == null)
                result = ecoItem;
            if (addDesigner)
				this.SolutionHandler.CreateModuleFromTemplate(pi, this.CodeFileName(baseTemplateName + ".Designer"), 
				                                this.CodeFileName(className + ".Designer"), variables);
			variables.Remove("safeitemname");
			return result;
		}

		/// <summary>
		/// Expands the resource and settings files to "\Properties\" or "\My Project\" paths
		/// without adding them as project items here. VB projects also get Application.Designer and
		/// Application.myapp, taken from templates named with projectPrefix. rootnamespace is set
		/// only for these expansions.
		/// </summary>
		public void AddProperties(string projectPrefix, Dictionary<string, string> variables) {
			variables["rootnamespace"] = this.NameSpace;
			var path = "\\" + this.PropertiesFolderName + "\\";
			this.SolutionHandler.ExpandFileFromTemplate("Resources.resx", path + "Resources.resx", variables);
			this.SolutionHandler.ExpandFileFromTemplate("Resources.Designer." + this.LanguageExtension, 
			                                            path + "Resources.Designer." + this.LanguageExtension, variables);
			this.SolutionHandler.ExpandFileFromTemplate("Settings.settings", path + "Settings.settings", variables);
			this.SolutionHandler.ExpandFileFromTemplate("Settings.Designer." + this.LanguageExtension, path + "Settings.Designer." + this.LanguageExtension, variables);
			if (this.LanguageExtension == "vb") {
				this.SolutionHandler.ExpandFileFromTemplate(projectPrefix + "Application.Designer." + this.LanguageExtension, 
				                                            path + "Application.Designer." + this.LanguageExtension, variables);
				this.SolutionHandler.ExpandFileFromTemplate(projectPrefix + "Application.myapp", path + "Application.myapp", variables);
			}
			variables.Remove("rootnamespace");
		}

		/// <summary>
		/// "Persistence" must be a key in variables. An empty value or "Xml" adds nothing, and
		/// "Oracle" also adds System.Data.OracleClient. Any other value adds Eco.Persistence plus
		/// an assembly named after it with a fixed version, so "Sql" gives "Eco.Persistence.Sql,
		/// Version=7.2.0.16451".
		/// </summary>
		protected void AddPersistenceAssemblies(Dictionary<string, string> variables, bool setCopyLocal) {
			var persistence = variables["Persistence"];
			if (string.IsNullOrEmpty(persistence) || (persistence == "Xml"))
				return;
			if (persistence == "Oracle")
				AddReference("System.Data.OracleClient.dll", setCopyLocal);
			AddReference("Eco.Persistence", setCopyLocal);
            AddReference(string.Format("Eco.Persistence.{0}, Version={1}", persistence, "7.2.0.16451"), setCopyLocal);
		}

		protected void AddAssemblyInfo( Dictionary<string, string> variables) {
			// The properties folder is ensured both on disk next to the project file and as a
			// project item before AssemblyInfo is added into it.
			var pitemprops = EnsuredItemByName(Project.ProjectItems, Path.GetDirectoryName(Project.FileName), PropertiesFolderName);

			CreateCodeModuleFromTemplate(pitemprops.ProjectItems, "AssemblyInfo", "AssemblyInfo", false, variables);
		}

		protected void AddReadMe(string templatePrefix, Dictionary<string, string> variables) {
			var readmeItem = this.SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, templatePrefix + "ReadMe.html", "ReadMe.html", variables);
			var buildActionProperty = readmeItem.Properties.Item("BuildAction");
			// Build action None keeps the ReadMe out of compilation and resources.
			buildActionProperty.Value = prjBuildAction.prjBuildActionNone;
		}

		protected void RegisterModuleForOpening(ProjectItem projectItem) {
			modulesToOpen[projectItem] = EnvDTE.Constants.vsViewKindPrimary;
		}

		protected void RegisterModuleForOpening(ProjectItem projectItem, string viewKind) {
			modulesToOpen[projectItem] = viewKind;
		}

		/// <summary>
		/// Opens each registered item in its stored view kind and activates each window right after
		/// it opens.
		/// </summary>
		virtual public void OpenProjectItemsInDesigner() {
			foreach (var projectItem in modulesToOpen.Keys) {
				Window window = projectItem.Open(modulesToOpen[projectItem]);
				window.Activate();
			}
		}
	}
}
