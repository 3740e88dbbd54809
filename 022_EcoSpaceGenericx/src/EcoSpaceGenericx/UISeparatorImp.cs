/*
 * Implements the separator interface without any user interface. Exceptions and messages go to
 * central logging, and the yes/no question always answers false. Getters for cloud ids, the loaded
 * file and settings return empty strings, while setters, form display, loading animation and
 * indexing do nothing. Replacing an existing assets file is always allowed.
 */
using AppCompleteGenericCommon;
using Modlr.Logic.NoUI;
using System;

namespace EcoSpaceGenericx
{
    public class UISeparatorImp :   ISeparator
    {
        public void ExceptionDialogShow(Exception e)
        {
            Common.CentralLogging(e);
        }

        public void MessageBoxShowError(string p, string p_2)
        {
            Common.CentralLogging(p);
        }

        /// <summary>
        /// Only the first text is logged, and false is the answer, as if the user chose no.
        /// </summary>
        public bool MessageBoxShowErrorYesNo(string p, string p_2)
        {
            Common.CentralLogging(p);
            return false;
        }

        public void MessageBoxShow(string p)
        {
            Common.CentralLogging(p);
        }

        public string ModlrLogicGetAppCompleteCloudGuid()
        {
            return "";
        }

        public string ModlrLogicGetAppCompleteCloudName()
        {
            return "";
        }

        public void ModlrLogicSetAppCompleteCloudGuid(string p, string p_2)
        {
        }

        public string ModlrLogicGetLoadedFile()
        {
            return "";
        }

        public void ModlrLogicSetLoadedFile(string p)
        {
        }

        public string ModlrSettingsGetSetting(string p)
        {
            return "";
        }

        public void ModlrSettingsSaveSettings()
        {
        }

        public void ModlrSettingsSetSettingAppWide(string p, string p_2)
        {
        }

        public void ModlrSettingsSetSettingModelSpecific(string p, string p_2)
        {
        }

        /// <summary>
        /// No form is shown, so autostartUI has no effect.
        /// </summary>
        public void ShowFormRunningModel(RunningModel.RunningModelEcoSpace runningModelEcoSpace, bool autostartUI)
        {
        }

        public void LoadingAnimation(bool start)
        {
        }

        public void IndexModel()
        {
        }

        public bool IsItOkToReplaceExistingAssetsTKFile(string path)
        {
            // Intentionally a NoOperation...
            return true;
        }
    }
}
