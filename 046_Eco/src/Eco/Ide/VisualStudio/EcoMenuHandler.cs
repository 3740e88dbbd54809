/*
 * Installs the Eco About command into the package's tools menu command set. The command opens
 * AboutForm modally and passes it a callback that asks the owning package to reset its toolbox
 * items. If no menu command service is available, installation adds nothing.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using OLEInterop = Microsoft.VisualStudio.OLE.Interop;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Persistence;

namespace Eco.Ide.VisualStudio
{
    /// <summary>
    /// This class is responsible for initializing the Menu Items for this Package
    /// </summary>
    class EcoMenuHandler : IDisposable
    {
        readonly EcoVsPackage owner;
        internal EcoMenuHandler(EcoVsPackage owner)
        {
            this.owner = owner;
        }

        public void InstallMenuItems()
        {
            // The "as" cast gives null when the service is missing or is not an
            // OleMenuCommandService, and either case skips installation.
            OleMenuCommandService oleMenuCommandService = owner.GetService<IMenuCommandService>() as OleMenuCommandService;
            if (oleMenuCommandService == null)
                return;
            InstallEcoAbout(oleMenuCommandService);
        }

        /// <summary>
        /// Given to AboutForm as a callback; it forwards to the owning package's toolbox reset.
        /// </summary>
        private void ResetEcoToolboxItems(object sender, EventArgs args)
        {
            owner.ResetToolboxItems();
        }

        void InstallEcoAbout(OleMenuCommandService menuCommandService)
        {
            // The command is identified by the pair of the tools command-set GUID and the number
            // 256.
            CommandID menuCommandID = new CommandID(Guids.ecoVsToolsMenuCmdSet, 256);
            EventHandler handler = delegate (object sender, EventArgs e)
            {
                new AboutForm(ResetEcoToolboxItems).ShowDialog();
            };
            OleMenuCommand command = new OleMenuCommand(handler, menuCommandID);
            menuCommandService.AddCommand(command);
        }

        /// <summary>
        /// The handler holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
