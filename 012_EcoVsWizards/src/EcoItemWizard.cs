/*
 * Holds helpers shared by the item template wizards. ExpandProjectItem opens a generated item's
 * text, runs it through TemplateExpander with the given variables, puts the result back and saves
 * the item on close. GetEcoSpaceTypeName fills $FullEcoSpaceTypeName$ from the EcoSpace types
 * found in the solution. It asks the user to choose when there is more than one, and cancels the
 * wizard if that choice is not confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;

using Microsoft.VisualStudio.TemplateWizard;

namespace Eco.VsWizards
{
    public class EcoItemWizard
    {
        public void ExpandProjectItem(ProjectItem projectItem, Dictionary<string, string> variables)
        {
            // Guid.Empty in "B" format is the primary view kind. If no window, document or text
            // document is obtained, the method returns without changing or closing anything.
            Window w = projectItem.Open(Guid.Empty.ToString("B") );
            if (w == null) return;

            var d= projectItem.Open(Guid.Empty.ToString("B")).Document;
            if (d == null) return;

            var tl = d.Object("TextDocument") as TextDocument;
            if (tl == null) return;
            try
            {
                // The whole text, from start point to end point, is read so the expander sees the
                // complete file.
                var s = tl.CreateEditPoint(tl.StartPoint);
                var content = s.GetText(tl.EndPoint);

                var te = new TemplateExpander("");
                var dictionary = new Dictionary<string, string>();
                var newcon = te.ExpandContents(content, dictionary, variables, projectItem.Name);
                // The old text is deleted only once the expansion has succeeded, so an exception
                // from the expander leaves the document as it was.
                s.Delete(tl.EndPoint);
                s.Insert(newcon);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception in ExpandProjectItem " + projectItem.Name + " " +e.Message);
            }
            // Saves on close; when expansion failed the original text is still there.
            w.Close(vsSaveChanges.vsSaveChangesYes);
            return;
        }
        public void GetEcoSpaceTypeName(object automationObject, Dictionary<string, string> replacementsDictionary)
        {
            var dte = (DTE2)(automationObject);
            if (dte != null)
            {
                var name = VsIdeUtils.GetEcospaceTypeNames(dte);
                var count = name.Count();
                // One type is used directly, several open a chooser, and none leaves a placeholder
                // for the user to replace.
                if (count == 1)
                {
                    string singlename = null;
                    foreach (var s in name)
                    {
                        singlename = s;
                        break;
                    }
                    replacementsDictionary["$FullEcoSpaceTypeName$"] = singlename;
                }
                else if (count > 1)
                {
                    var speform = new EcoSpaceTypeNameForm("Eco Windows Form Wizard", dte);
                    // Any dialog result other than OK throws WizardCancelledException, which stops
                    // the template run.
                    if (speform.ShowDialog() != DialogResult.OK)
                    {
                        throw new Microsoft.VisualStudio.TemplateWizard.WizardCancelledException();
                    }
                    replacementsDictionary["$FullEcoSpaceTypeName$"] = speform.EcoSpaceTypeName;
                }
                else
                {
                    replacementsDictionary["$FullEcoSpaceTypeName$"] = "<< your EcoSpaceType here >>";
                }
            }
            else
            {
                // The cast yields null only for a null automation object; a non-null object that
                // is not a DTE2 fails in the cast itself.
                throw new ArgumentNullException("dte");
            }
        }
    }
}
