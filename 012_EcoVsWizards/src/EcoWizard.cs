/*
 * Base template wizard. RunStarted stores the IDE object, the replacement dictionary and the
 * template folder. RunFinished then builds a SolutionHandler from them, runs the subclass's
 * LaunchWizard and disposes the handler. SolutionHandler is therefore non-null only while
 * LaunchWizard runs. ShouldAddProjectItem returns false, so the template engine adds none of the
 * template's own files.
 */
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TemplateWizard;
using System.IO;

namespace Eco.VsWizards {
	public  abstract class EcoWizard : IWizard {
		DTE2 dte2;
		Dictionary<string, string> settings;
		string templateFilePath;
		private SolutionHandler solutionHandler;
		protected Dictionary<string, string> Settings {
			get { return settings; }
		}

		protected SolutionHandler SolutionHandler {
			get { return solutionHandler; }
		}

		protected string languageExtension = "unknown";
		protected string projectExtension = "";

		#region IWizard Members

		protected abstract void LaunchWizard();

		void IWizard.BeforeOpeningFile(ProjectItem projectItem) {
		}

		void IWizard.ProjectFinishedGenerating(Project project) {
		}

		void IWizard.RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary,
		                        WizardRunKind runKind, object[] customParams) {
			settings = replacementsDictionary;
			dte2 = (DTE2) automationObject;
			// customParams[0] is read as the template file path, and only its directory is kept
			// for the SolutionHandler.
			templateFilePath = Path.GetDirectoryName(customParams[0] as string);
			// LanguageExtension must be present, or the indexer throws KeyNotFoundException.
			// ProjectExtension is optional and otherwise stays empty.
			languageExtension = Settings["LanguageExtension"];
			if (Settings.ContainsKey("ProjectExtension"))
				projectExtension = Settings["ProjectExtension"];
		}

		void IWizard.RunFinished() {
			solutionHandler = new SolutionHandler(dte2, templateFilePath, Settings);
			LaunchWizard();
			SolutionHandler.Dispose();
			solutionHandler = null;
		}

		void IWizard.ProjectItemFinishedGenerating(ProjectItem projectItem) {
		}

		bool IWizard.ShouldAddProjectItem(string filePath) {
			return false;
		}




		#endregion
		/// <summary>
		/// The flag is true only for the first character, so only a leading digit becomes '_'.
		/// Later digits are kept, and every other non-letter becomes '_'. Output length equals
		/// input length: "3d Model" gives "_d_Model".
		/// </summary>
		protected string MakeSafeClrName(string safeSolutionName) {
			var sb = new System.Text.StringBuilder(safeSolutionName.Length);
			var prevCharReplaced = true;
			foreach (var c in safeSolutionName) {
				if (char.IsLetter(c) || (char.IsDigit(c) && !prevCharReplaced))
					sb.Append(c);
				else
					sb.Append('_');
				prevCharReplaced = false;
			}
			return sb.ToString();
		}
	}
}
