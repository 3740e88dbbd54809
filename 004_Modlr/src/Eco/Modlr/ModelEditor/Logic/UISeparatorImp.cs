/*
 * Implements ISeparator by forwarding each call to the WPF-side settings, logic, dialog and
 * cross-reference helpers, so callers of the interface reach message boxes and the running-model
 * form without referencing them directly. Most members are one-line pass-throughs;
 * ShowFormRunningModel and the Yes/No box add a little logic.
 */
using Modlr.Logic.NoUI;
using Modlr.Logic;
using System.Windows;
using System.Windows.Controls;
using RunningModel;
using Eco.Handles;
using System;
using System.Net.Http;
using System.Windows.Threading;
using System.Text.Json.Serialization;
using System.Text.Json;




namespace Eco.Modlr.ModelEditor.Logic
{
	public class UISeparatorImp : ISeparator
	{

		

		public string ModlrSettingsGetSetting(string p) { return ModlrSettings.GetSetting(p); }
		public void ModlrSettingsSetSettingAppWide(string p, string p_2) { ModlrSettings.SetSettingAppWide(p, p_2); }
		public void ModlrSettingsSetSettingModelSpecific(string p, string p_2) { ModlrSettings.SetSettingModelSpecific(p, p_2); }
		public void ModlrSettingsSaveSettings() { ModlrSettings.SaveSettings(); }
		public void ModlrLogicSetLoadedFile(string p) { ModlrLogic.SetLoadedFile(p); }
		public string ModlrLogicGetLoadedFile() { return ModlrLogic.GetLoadedFile(); }
		public void MessageBoxShow(string p) { System.Windows.MessageBox.Show(p); }
		public string ModlrLogicGetAppCompleteCloudGuid() { return ModlrLogic.GetAppCompleteCloudGuid(); }
		public string ModlrLogicGetAppCompleteCloudName() { return ModlrLogic.GetAppCompleteCloudName(); }
		public void ExceptionDialogShow(Exception e) { ExceptionDialog.Show(e); }
		public void ModlrLogicSetAppCompleteCloudGuid(string p, string p_2) { ModlrLogic.SetAppCompleteCloudGuid(p, p_2); }
		/// <summary>
		/// Shows an OK-only box with p as the text and p_2 as the caption; no icon is set.
		/// </summary>
		public void MessageBoxShowError(string p, string p_2) { System.Windows.MessageBox.Show(p,p_2,System.Windows.MessageBoxButton.OK); }
		/// <summary>
		/// Returns true only when the user picks Yes; choosing No yields false.
		/// </summary>
		public bool MessageBoxShowErrorYesNo(string p, string p_2) { return System.Windows.MessageBox.Show(p, p_2, System.Windows.MessageBoxButton.YesNo)==MessageBoxResult.Yes; }



		public void ShowFormRunningModel(global::RunningModel.RunningModelEcoSpace runningModelEcoSpace, bool autostartUI)
		{
			// Returns before any form is created when OkEvenWith50Limit reports false, so nothing
			// is shown.
			if (!ModlrLogic.OkEvenWith50Limit())
				return;

			var frm = new global::RunningModel.Form_RunningModel();
			frm.InstallRunningModelEcoSpace(runningModelEcoSpace);

			// Applies the stored window settings under the "RunningModel" key after the ecospace
			// is installed and before Start runs.
			ModlrSettings.GetSetting_Window("RunningModel", frm);


			// An exception from Start is shown as a message prefixed with "Prototyping: " instead
			// of reaching the caller.
			try
			{
				frm.Start(autostartUI);
			}
			catch (Exception justMessage)
			{
				System.Windows.MessageBox.Show("Prototyping: " + justMessage.Message);
			}
		}

		public void LoadingAnimation(bool start)
		{
			ModlrLogic.LoadingAnimation(start);
		}

		public void IndexModel()
		{
			ModlrLogicCrossRef.StartIndexingModelSilentIfAlreadyRunning();
		}


		public bool IsItOkToReplaceExistingAssetsTKFile(string path)
		{
			// Answers false for every path.
			return false;
		}
	}
}
