/*
 * Adds an IDE menu entry that opens EcoDatatypes.xml from the ECO configuration directory. A
 * single static instance exists. Register asks that instance to add the item through the IDE menu
 * service, with a click handler that opens the file and a popup handler that keeps the item
 * enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Eco.Ide;

namespace Eco.Handles.Design
{
#pragma warning disable 414
    [ToolboxBitmap(typeof(EcoDatatypesMenuItem))]
    public class EcoDatatypesMenuItem
    {
        private EcoDatatypesMenuItem()
        {
        }

        public static void Register()
        {
            // C_Instance is built by its static initializer before this static method runs, so it
            // is never null here.
            C_Instance.RegisterInEcoMenu();
        }

        private void RegisterInEcoMenu()
        {
            IMenuService menuService = (IMenuService)EcoIdeIntegration.GetService(typeof(IMenuService));
            menuService.AddMenuItem("mnuOpenEcoDatatypesXml", DesignStringRes.OpenEcoDatatypesXmlCaption,
                new EventHandler(MenuItemClick), new EventHandler(Popup), this, 501);
        }

        private void MenuItemClick(object sender, EventArgs args)
        {
            IIdeService ideService = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
            // The path is built by plain concatenation, so GetEcoConfigDir is expected to return a
            // directory without a trailing backslash.
            ideService.OpenFile(ideService.GetEcoConfigDir() + "\\EcoDatatypes.xml");
        }

        private static EcoDatatypesMenuItem C_Instance = new EcoDatatypesMenuItem();

        private void Popup(object sender, EventArgs args)
        {
            // The menu service passes the menu item itself as sender, which is what gets enabled.
            IMenuItem mi = sender as IMenuItem;
            mi.Enabled = true;
        }
    }
#pragma warning restore 414
}
