using Eco.NamedActions;
using Microsoft.VisualBasic;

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

		/// <summary>
		/// "Real data from NorviRenServer": a prototype space of the model whose persistence is a
		/// NorviRenServer's Web API (the address and login asked for, remembered per model), opened
		/// in the OCL execute-and-debug window, which may re-read the model.
		/// </summary>
		static void A_RealDataFromNorviRenServer(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string uri = Interaction.InputBox("NorviRenServer address", "Real data from NorviRenServer", ModlrSettings.GetSettingModelSpecific("NorviRenServerUri") ?? "");
			if (string.IsNullOrEmpty(uri))
				return;
			string user = Interaction.InputBox("User name", "Real data from NorviRenServer", ModlrSettings.GetSettingModelSpecific("NorviRenServerUser") ?? "");
			string password = Interaction.InputBox("Password", "Real data from NorviRenServer", "");
			ModlrSettings.SetSettingModelSpecific("NorviRenServerUri", uri);
			ModlrSettings.SetSettingModelSpecific("NorviRenServerUser", user);
			var es = Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace(Singleton.GetCurrentEcoSpace(), ModlrLogic.GetLoadedFilePath(), false);
			if (es == null)
				return;
			var mapper = new NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient { Uri = uri, ServerUserName = user, ServerPassword = password };
			es.Init();
			es.PersistenceMapper = mapper;
			es.Active = true;
			new Eco.Modlr.ModelEditor.RunningModel.OCLExecuteAndDebug(es, true).Show();
		}
	}
}
