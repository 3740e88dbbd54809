/*
 * Implements the item wizard for an EcoSpace item. Each generated item is expanded again through
 * ExpandProjectItem with fixed values: PMSharer persistence and empty package field type and PMP
 * type name. When the run ends, a message box reminds the user. All other IWizard hooks do
 * nothing, and every item is accepted.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EnvDTE;

using Microsoft.VisualStudio.TemplateWizard;


namespace Eco.VsWizards
{
    /// <summary>
    /// This wizard is expanding all project items
    /// compared to the default templates that only expand .cs files
    /// </summary>
    public class EcoSpaceWizard : EcoItemWizard, IWizard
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
            var variables = new Dictionary<string, string>();
            // A new dictionary is built for each item, so values from one item's expansion never
            // reach the next.
            variables["EcoSpacePersistence"] = "PMSharer";
            variables["PackageFieldType"] = "";
            variables["FullPMPTypeName"] = "";
            ExpandProjectItem(projectItem, variables);
        }

        public void RunFinished()
        {
            // Shown once per run, after all items have been generated and expanded.
            MessageBox.Show("Don't forget to configure your PersistenceMapperSharer");
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
    }
}
