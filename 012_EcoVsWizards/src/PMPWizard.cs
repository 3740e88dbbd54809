/*
 * Implements the wizard for a PMP item. RunStarted fills $FullEcoSpaceTypeName$ through
 * GetEcoSpaceTypeName, which may cancel the run. Each generated item is then expanded again with
 * ForcePMPEcoSpaceReference set to "true" and Persistence set to "Xml", using a new dictionary for
 * each item.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;

namespace Eco.VsWizards
{
    public class PMPWizard : EcoItemWizard, IWizard
    {
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            var variables = new Dictionary<string, string>();
			// These values are fixed for every item, whatever EcoSpace type was chosen in
			// RunStarted.
			variables["ForcePMPEcoSpaceReference"] = "true";
            variables["Persistence"] = "Xml";
            ExpandProjectItem(projectItem, variables);
        }

        public void RunFinished()
        {
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            GetEcoSpaceTypeName(automationObject, replacementsDictionary);
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
    }
}
