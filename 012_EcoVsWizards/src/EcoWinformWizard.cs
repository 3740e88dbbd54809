/*
 * Template wizard for Windows Forms items. RunStarted passes the automation object and replacement
 * dictionary to the inherited GetEcoSpaceTypeName. The other IWizard hooks do nothing, and
 * ShouldAddProjectItem accepts every file.
 */
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace Eco.VsWizards {
	public class EcoWinformWizard : EcoItemWizard, IWizard {
		#region IWizard Members

		public void BeforeOpeningFile(ProjectItem projectItem) {
		}

		public void ProjectFinishedGenerating(Project project) {
		}

		public void ProjectItemFinishedGenerating(ProjectItem projectItem) {
		}

		public void RunFinished() {
		}

		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams) {
			GetEcoSpaceTypeName(automationObject, replacementsDictionary);
		}

		public bool ShouldAddProjectItem(string filePath) {
			return true;
		}

		#endregion

	}
}
