/*
 * Sends context-agent messages to the IDE message service, only while the IDE option for
 * context-agent logging is on, and names components by their site name.
 */
using Eco.Ide;

namespace Eco.Handles.Design
{
	public abstract class ContextAgentLogger
	{
		ContextAgentLogger()
	    {
	    }

		public static bool LogActivity
		{
			get
			{
				return EcoIdeOptions.ContextAgentLog();
			}
		}
            
		static IMessageService messageService;

		public static void LogAction(string message)
		{
			if(!LogActivity)
				return;
       
			// Cached once found; a failed lookup is retried on the next message.
			if(messageService == null)
				messageService = EcoIdeIntegration.GetService(typeof(IMessageService)) as IMessageService;
       
			if(messageService != null)
				messageService.AddMessage(message);
		}

		public static string ComponentName(System.ComponentModel.IComponent component)
		{
			if(component == null || component.Site == null)
				return "null";
			else
				return component.Site.Name;
		}
	}
}
