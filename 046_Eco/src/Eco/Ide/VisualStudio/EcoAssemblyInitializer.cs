/*
 * Runs the design-time IDE registration of the Eco assemblies once per process, guarded by a
 * static flag. Any exception from these calls is shown in a warning message box instead of being
 * rethrown. Because the flag is set in the finally block, a failed registration is not retried.
 */
using System;
using Eco.Handles.Design;
using Eco.Persistence.Design;
using Eco.Windows.Forms;
using Eco.Web.Design;
using System.Windows.Forms;

namespace Eco.Ide.VisualStudio
{
    internal static class EcoAssemblyInitializer
    {
        private static bool m_IDERegisterExecuted = false;

        internal static void EnsureIdeRegistered(EcoVsPackage package)
        {
            if (m_IDERegisterExecuted)
                return;
            try
            {
                // This is the only registration that receives the package; the calls after it take
                // no arguments.
                Registration.IDERegister(package);
                Eco.Persistence.Design.Initialize.IDERegister();
                Eco.Persistence.Design.Registration.IDERegister();
                PMapperCreatorHandlerPMP.IDERegister();
                PMapperValidator.IDERegister();
                ConnectionsCreatorHandler.IDERegister();
                // The value is never read, and only the type reference to EcoDataSourceDesigner is
                // used.
                var X = typeof(EcoDataSourceDesigner); //Eco.Web.Design
                Eco.Handles.Design.Registration.IDERegister();
                Eco.Web.Design.Registration.IDERegister();
            }
            catch (Exception E)
            {
                MessageBox.Show(E.ToString(), "Eco package load error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // The flag is set on both success and failure, so later calls return at once.
                m_IDERegisterExecuted = true;
            }
        }
    }
}
