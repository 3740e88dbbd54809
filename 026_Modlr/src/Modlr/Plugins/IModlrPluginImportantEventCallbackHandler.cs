using Eco.ObjectRepresentation;

namespace Modlr.Plugins
{
	/// <summary>
	/// A plugin told before and after an important event of the editor; before it, the plugin may
	/// stop the event (stop = true) and give a message.
	/// </summary>
	public interface IModlrPluginImportantEventCallbackHandler : IModlrPlugin
	{
		void ImportantEventAboutToHappen(IEcoServiceProvider esp, CallbackEventKind eventkind, ref bool stop, ref string message);
		void ImportantEventHasHappend(IEcoServiceProvider esp, CallbackEventKind eventkind);
	}
}
