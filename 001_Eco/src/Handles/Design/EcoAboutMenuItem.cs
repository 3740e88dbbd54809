/*
 * Adds an "About Eco" entry to the Eco IDE menu through one private static instance. Register asks
 * the IDE for the menu service and adds a separator followed by the item, whose click handler
 * opens the about dialog modally and whose popup handler enables it each time the menu opens.
 */
#region

using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using Eco.Ide;
using Eco.Interfaces;

#endregion

namespace Eco.Handles.Design
{
	/// <summary>
	/// Supply an 'About Eco' menu entry.
	/// </summary>
    [ToolboxBitmap( typeof( EcoAboutMenuItem ) )]
    public class EcoAboutMenuItem
    {
        private static EcoAboutMenuItem C_Instance = new EcoAboutMenuItem();

        private EcoAboutMenuItem()
        {
        }

		/// <summary>
		/// Register <see cref="EcoAboutMenuItem">the about Eco item</see> in the Eco menu system..
		/// </summary>
        public static void Register()
        {
            C_Instance.RegisterInEcoMenu();
        }

        private void RegisterInEcoMenu()
        {
            IMenuService iEcoMenu = (IMenuService)EcoIdeIntegration.GetService(typeof( IMenuService ));
            iEcoMenu.AddSeparator("mnuAboutSeparator", 9999);
            // The order values 9999 and 10000 put the separator directly before the item; the
            // title passes the major version into a formatted resource string.
            iEcoMenu.AddMenuItem("mnuAbout", DesignStringRes.AboutEco( NorviRen.SharedInterfaces.VersionInfo.MajorVersion ), MenuItemClick, Popup, this, 10000);
        }

        private void MenuItemClick(object sender, EventArgs args)
        {
            AboutForm frm = new AboutForm(null);
            frm.ShowDialog();
        }

        private void Popup(object sender, EventArgs args)
        {
            IMenuItem item = sender as IMenuItem;
            item.Enabled = true;
        }
    }
}
