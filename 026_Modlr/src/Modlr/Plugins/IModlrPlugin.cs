namespace Modlr.Plugins
{
	/// <summary>
	/// A plugin of the model editor: a public class implementing it in a dll of the plugin folder
	/// is created by PluginInfrastructure.LoadPlugIns (it needs a public parameterless constructor).
	/// </summary>
	public interface IModlrPlugin
	{
		string GetName();
	}
}
