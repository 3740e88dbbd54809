/*
 * Debug aid that subscribes to the ContextController singleton when constructed. For each batched
 * context event it writes a header, one line for each flag that is set, and the active designer
 * with its root component's site name to MessageHelper.
 */
namespace Eco.Handles.Design
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	
	using Eco.Ide;
	using WinForm = Eco.WinForm;
	using Handles = Eco.Handles;
	using Services = Eco.Services;
	
	/// <summary>
	/// Helper for event debugging
	/// </summary>
	public sealed class EventTester
	{
		public EventTester()
		{
			// The singleton's event holds this handler, so the tester stays alive as long as the
			// controller does.
			ContextController.Instance.ContextEvent += new ChangeEventHandler(OnEvent);
		}

		private void LogEvent(DispatchEvent eventBank, DispatchEvent eventBit)
		{
			// Logs a flag only when all of its bits are in the bank; a bank of 0x22 logs
			// SelectionChanged and DesignerChanged.
			if ((eventBank & eventBit) == eventBit)
				MessageHelper.AddMessage("o " + eventBit.ToString());
		}

		
		private void OnEvent(object sender, ChangeEventArgs e)
		{
			MessageHelper.AddMessage("Received the following events:");

			LogEvent(e.DispatchedEvents, DispatchEvent.SelectionChanged);
			LogEvent(e.DispatchedEvents, DispatchEvent.ComponentChanged);
			LogEvent(e.DispatchedEvents, DispatchEvent.ComponentAdded);
			LogEvent(e.DispatchedEvents, DispatchEvent.ComponentRemoved);
			LogEvent(e.DispatchedEvents, DispatchEvent.DesignerChanged);
			LogEvent(e.DispatchedEvents, DispatchEvent.ProjectRecompiled);

			// The designer is looked up again through the IDE service rather than read from
			// e.Host.
			IDesignerEventService eventService = EcoIdeIntegration.GetService(typeof (IDesignerEventService)) as IDesignerEventService;

			if (eventService != null)
			{
				IDesignerHost host = eventService.ActiveDesigner;
				if (host != null)
				{
					MessageHelper.AddMessage("Designer: " + host.ToString());
					if (host.RootComponent != null)
						MessageHelper.AddMessage("Rootcomponent: " + host.RootComponent.Site.Name);
				}
				else
					MessageHelper.AddMessage("No host active");
			}
			else
			{
				MessageHelper.AddMessage("No designerservice");
			}
		}
	}
}
