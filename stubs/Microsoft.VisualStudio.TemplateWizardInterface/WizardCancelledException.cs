// Stand-in for Microsoft.VisualStudio.TemplateWizard.WizardCancelledException (Visual Studio's TemplateWizardInterface
// assembly, not served here): thrown by a wizard to make the template engine stop and add nothing.
using System;

namespace Microsoft.VisualStudio.TemplateWizard
{
    public class WizardCancelledException : Exception
    {
        public WizardCancelledException()
            : base("The wizard was cancelled.")
        {
        }
    }
}
