// Stand-in for Microsoft.VisualStudio.TemplateWizard.WizardRunKind (Visual Studio's TemplateWizardInterface
// assembly, not served here): what kind of template the engine is expanding.
namespace Microsoft.VisualStudio.TemplateWizard
{
    public enum WizardRunKind
    {
        AsNewProject,
        AsNewItem,
        AsMultiProject
    }
}
