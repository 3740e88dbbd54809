/*
 * Lists the kinds of model project the wizards can create: None or Modlr.
 */
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TemplateWizard;

namespace Eco.VsWizards
{
    public enum ModelProjectKind
    {
        None,
        Modlr
    }


}
