namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>
		/// The one GA (Singleton) loads the plugins of the plugin folder (their view models, actions and
		/// snippets become plugin actions in Init) and registers its actions, conversions and copy/paste hooks once.
		/// </summary>
		private GA()
		{
			Eco.Modlr.ModelEditor.Logic.PluginInfrastructure.LoadPlugIns(typeof(ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams));
			Init();
		}
	}
}
