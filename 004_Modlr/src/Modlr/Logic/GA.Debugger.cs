using Eco.NamedActions;

namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>
		/// "Open Model Debugger...": the OCL execute-and-debug window over the model's own space (no
		/// re-read of the model: it is the model itself that is debugged).
		/// </summary>
		static void A_EcoSpaceDebugger(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				new Eco.Modlr.ModelEditor.RunningModel.OCLExecuteAndDebug(Singleton.GetCurrentEcoSpace(), false).Show();
		}
	}
}
