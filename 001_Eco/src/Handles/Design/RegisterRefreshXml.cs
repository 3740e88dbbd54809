/*
 * Registers an IDE menu command that rereads the creator XML and then shows the context form,
 * using one static instance as the target of its handlers.
 */
using System;
using Eco.Ide;


namespace Eco.Handles.Design
{

	public class RegisterRefreshXml
	{

		static RegisterRefreshXml instance = new RegisterRefreshXml();

		public static void RegisterMenuItem()
		{
			IMenuService menuService = EcoIdeIntegration.GetService(typeof(IMenuService)) as IMenuService;
			menuService.AddMenuItem("mnuRefresh_ContextAgent_XML",
			                        DesignStringRes.RefreshContextAgentXML, new EventHandler(instance.MenuItemClick),
			                        new EventHandler(instance.Popup), null, 5000);

		}

		void MenuItemClick(object sender, EventArgs args)
		{
            CreatorManager.RereadXml();
			ContextController.Instance.ShowForm();
		}

		/// <summary>
		/// Enables the item each time it pops up; other senders are ignored.
		/// </summary>
		void Popup(object sender, EventArgs args)
		{
			IMenuItem mnu = sender as IMenuItem;
			if(mnu != null)
				mnu.Enabled = true;
		}
	}

}
