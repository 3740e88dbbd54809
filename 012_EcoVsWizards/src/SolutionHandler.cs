/*
 * Wraps the IDE automation object and a TemplateExpander for one wizard run. It gives project
 * handlers operations to add project and assembly references, set startup projects, expand
 * templates into files or project items, and select items in Solution Explorer. The settings
 * dictionary given to the constructor is shared with the caller and passed to every expansion
 * along with the per-call variables. Dispose releases the TemplateExpander, so no expansion should
 * follow it.
 */
using System;
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using VSLangProj;
using Constants = EnvDTE.Constants;
using OLE = Microsoft.VisualStudio.OLE;

namespace Eco.VsWizards {
	public class SolutionHandler : IDisposable {

		private readonly DTE2 dte2;
		private readonly TemplateExpander templateExpander;
		private readonly string templateFilePath;
		private Dictionary<string, string> settings;


		public DTE2 DTE2 {
			get { return this.dte2; }
		}

		public TemplateExpander TemplateExpander {
			get { return this.templateExpander; }
		}
		public Dictionary<string, string> Settings {
			get { return this.settings; }
		}

		public SolutionHandler(DTE2 dte2, string templateFilePath, Dictionary<string, string> settings) {
			this.dte2 = dte2;
			this.templateFilePath = templateFilePath;
			this.templateExpander = new TemplateExpander(templateFilePath);
			this.settings = settings;
		}

		/// <summary>
		/// Ignores null and self references. Otherwise it records a build dependency, so the
		/// referenced project builds first, and then adds the project reference.
		/// </summary>
		public void AddReference(Project project, Project referencedProj) {
			if ((referencedProj == null) || (project == referencedProj))
				return;
			var buildDependency = dte2.Solution.SolutionBuild.BuildDependencies.Item(project.UniqueName);
			buildDependency.AddProject(referencedProj.UniqueName);

			var vsProj = (VSProject)project.Object;
			vsProj.References.AddProject(referencedProj);
		}

		/// <summary>
		/// Startup projects are passed to the solution build as an array of each project's
		/// FullName.
		/// </summary>
		public void SetStartupProjects(IList<Project> projects) {
			var outProjs = new object[projects.Count];
			for (var i = 0; i < projects.Count; i++)
				outProjs[i] = projects[i].FullName;
			var soln = dte2.Solution;
			var sb = soln.SolutionBuild;
			sb.StartupProjects = outProjs;
		}

		public void AddEcoAssemblyReference(Project project, string ecoAssemblyName, bool setCopyLocal) {
			this.AddReference(project, ecoAssemblyName, setCopyLocal);
		}

		/// <summary>
		/// The project's Object must be a VSProject. CopyLocal is only ever forced on. When
		/// setCopyLocal is false, the reference keeps whatever the IDE gave it.
		/// </summary>
		public void AddReference(Project project, string referencedAssemblyName, bool setCopyLocal) {
			var vsProj = (VSProject) project.Object;
			var refer = vsProj.References.Add(referencedAssemblyName);
			if (setCopyLocal && (refer != null))
				refer.CopyLocal = true;
		}

		/// <summary>
		/// The template is expanded first. path is then split on backslashes and walked one segment
		/// at a time, reusing a child item with that name or adding a new folder, so "A\B" ends in
		/// folder B under A. The expanded file is copied into the final ProjectItems.
		/// </summary>
		public ProjectItem CreateModuleFromTemplate(ProjectItems pi, string templateName, string fileName, Dictionary<string, string> variables, string path) {
			var templatePath = this.templateExpander.ExpandToTempFile(templateName, fileName, this.settings, variables);
			if (!string.IsNullOrEmpty(path)) {
				var folders = path.Split('\\');
				foreach (var folder in folders) {
					var yahoo = false;
					foreach (var projectItem in pi) {
						var pitem = (ProjectItem) projectItem;
						if (pitem.Name == folder) {
							pi = pitem.ProjectItems;
							yahoo = true;
							break;
						}
					}

					if (!yahoo)
						pi = pi.AddFolder(folder, "").ProjectItems;
				}
			}

			var pitem2 = pi.AddFromFileCopy(templatePath);
			return pitem2;
		}

		public ProjectItem CreateModuleFromTemplate(ProjectItems pi, string templateName, string fileName, Dictionary<string, string> variables) {
			return this.CreateModuleFromTemplate(pi, templateName, fileName, variables, "");
		}

		public ProjectItem CreateModuleFromZipTemplate(ProjectItems pi,
		                                               string templateName,
		                                               string fileName,
		                                               Dictionary<string, string> variables) {
			// Same as CreateModuleFromTemplate, but the expander's zip variant produces the file
			// and no folder path is walked.
			var templatepath = this.templateExpander.ExpandZipToTempFile(templateName, fileName, this.settings, variables);
			var pitem = pi.AddFromFileCopy(templatepath);
			return pitem;
		}

		/// <summary>
		/// Only expands the template to targetFilePath. Nothing is added to any project.
		/// </summary>
		public void ExpandFileFromTemplate(string templateName, string targetFilePath, Dictionary<string, string> variables) {
			this.templateExpander.ExpandToTempFile(templateName, targetFilePath, this.settings, variables);
		}

		public void ExpandZipFileFromTemplate(string templateName, string targetFilePath, Dictionary<string, string> variables) {
			this.templateExpander.ExpandZipToTempFile(templateName, targetFilePath, this.settings, variables);
		}

		/// <summary>
		/// Copies a file straight from the template folder into the project, with no variable
		/// expansion.
		/// </summary>
		public void CopyFile(ProjectItems pi, string sourceFileName) {
			pi.AddFromFileCopy(templateFilePath + "\\" + sourceFileName);
		}

		public void CollapseSolutionExplorer() {
			var oServiceProvider = new ServiceProvider(this.dte2.DTE as OLE.Interop.IServiceProvider);
			var oSolution = oServiceProvider.GetService(typeof(SVsSolution)) as IVsSolution;
			// CollapseConditional is passed as the per-item callback for the traversal.
			SolutionTraverser.TraverseAllSolutionItemsFlat(oSolution, 5, false, this.CollapseConditional);
		}

		/// <summary>
		/// Selects the visited item in Solution Explorer via ExpandItem with EXPF_SelectItem. A new
		/// service provider and window lookup are made for every item visited.
		/// </summary>
		private void CollapseConditional(IVsHierarchy hierarchy, uint itemid, int recursionLevel) {
			var oServiceProvider = new ServiceProvider(this.dte2.DTE as OLE.Interop.IServiceProvider);
			var uiWindow = VsShellUtilities.GetUIHierarchyWindow(oServiceProvider, new Guid(ToolWindowGuids80.SolutionExplorer));
			string output = "";
			for (int i = 0; i < recursionLevel; ++i) {
				output += "\t";
			}
			int hr = hierarchy.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_Name, out object pvar);
			output += (string) pvar;
			uiWindow.ExpandItem(hierarchy as IVsUIHierarchy, itemid, EXPANDFLAGS.EXPF_SelectItem);
		}

		/// <summary>
		/// Releases the expander, which RunFinished relies on after LaunchWizard.
		/// </summary>
		public void Dispose() {
			this.templateExpander.Dispose();
		}
	}
}
