/*
 * Implements the wizard for a new model item. RunStarted puts fresh GUIDs and fixed package and
 * diagram names into the replacement dictionary before the template is expanded.
 * ProjectItemFinishedGenerating keeps the .ecomdl item as the main item and collects every other
 * item. RunFinished then adds each collected file under the main item, so the run must generate a
 * .ecomdl item before it finishes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EnvDTE;

using Microsoft.VisualStudio.TemplateWizard;

namespace Eco.VsWizards
{
    public class NewEcoModelWizard : IWizard
    {
        public void BeforeOpeningFile(ProjectItem projectItem)
        {
            //Intentionally left blank
        }
        /// <summary>
        /// State shared between the generation hooks and RunFinished within one run.
        /// </summary>
        ProjectItem mainItem = null;
        System.Collections.Generic.List<ProjectItem> childitems = new System.Collections.Generic.List<ProjectItem>();
        public void ProjectFinishedGenerating(Project project)
        {
            //Intentionally left blank
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            // The suffix test is case-sensitive, and if several .ecomdl items are generated, the
            // last one becomes the main item.
            if (projectItem.Name.EndsWith(".ecomdl"))
                mainItem = projectItem;
            else
                childitems.Add(projectItem);
        }

        public void RunFinished()
        {
            foreach (var child in childitems)
            {
                // Only the first file name of each collected item is nested under the model.
                string filepath = child.FileNames[0];
                mainItem.ProjectItems.AddFromFile(filepath);
            }
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            // New GUIDs on every run keep the ids of separately added models distinct.
            replacementsDictionary["$DiagramId$"]= System.Guid.NewGuid().ToString();
            replacementsDictionary["$PackageId$"] = System.Guid.NewGuid().ToString();
            replacementsDictionary["$Class1Id$"] = System.Guid.NewGuid().ToString();
            replacementsDictionary["$Attribute1Id$"] = System.Guid.NewGuid().ToString();
            var nameSpace = replacementsDictionary["$rootname$"];
            replacementsDictionary["$PackageName$"] = "Package1";
            replacementsDictionary["$DiagramName$"] = "Diagram1";
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
    }
}
