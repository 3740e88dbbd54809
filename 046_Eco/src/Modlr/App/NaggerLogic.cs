using System;
using Eco.Licensing;

namespace Modlr.App
{
    /// <summary>
    /// The editor's licence prompt: the About form's "enter licence" hands on here.
    /// </summary>
    public static class NaggerLogic
    {
        /// <summary>
        /// Lets the user enter a licence key through the licensing GUI registered with the licence
        /// handler, which then checks the licence file again; the editor is licensed only when that
        /// check accepts it.
        /// </summary>
        public static void EnterLicense()
        {
            LicenseHandler.ShowLicenseInstallForm(typeof(NaggerLogic));
        }
    }
}
