/*
 * Implements the wizard for an MVC controller item. Its only work is in RunStarted, which fills
 * $FullEcoSpaceTypeName$ through GetEcoSpaceTypeName before the template is expanded, and which
 * may cancel the run from the chooser dialog. Generated items are not expanded a second time, and
 * every item is accepted.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;

namespace Eco.VsWizards
{
    public class NewEcoMvcController : EcoItemWizard, IWizard
    {
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
            //Intentionally left blank
        }

        public void ProjectFinishedGenerating(Project project)
        {
            //Intentionally left blank
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
        }

        public void RunFinished()
        {
            //Intentionally left blank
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
