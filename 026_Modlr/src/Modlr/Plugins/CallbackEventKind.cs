namespace Modlr.Plugins
{
	/// <summary>
	/// The editor events that IModlrPluginImportantEventCallbackHandler plugins are told about.
	/// No code of the editor raises one yet (nothing calls CheckForEventCallbackEvents_Before/_After),
	/// so no kind is named.
	/// </summary>
	public enum CallbackEventKind
	{
	}
}
