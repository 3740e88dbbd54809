/*
 * Declares the operations the logic calls through one interface: reading, setting and saving
 * settings, tracking the loaded file and a cloud identifier and name, showing messages, errors and
 * a running model, toggling a loading animation, asking before replacing a file, and indexing the
 * model.
 */
using System;
using RunningModel;

namespace Modlr.Logic.NoUI
{
    public interface ISeparator
    {
        string ModlrSettingsGetSetting(string p);

        void ModlrSettingsSetSettingAppWide(string p, string p_2);

        void ModlrSettingsSetSettingModelSpecific(string p, string p_2);

        void ModlrSettingsSaveSettings();

        void ModlrLogicSetLoadedFile(string p);

        string ModlrLogicGetLoadedFile();

        void MessageBoxShow(string p);

        string ModlrLogicGetAppCompleteCloudGuid();

        string ModlrLogicGetAppCompleteCloudName();

        void ExceptionDialogShow(Exception e);

        void ModlrLogicSetAppCompleteCloudGuid(string p, string p_2);

        void MessageBoxShowError(string p, string p_2);

        /// <summary>
        /// Returns the yes-or-no answer as a bool; which answer gives true is left to the
        /// implementation.
        /// </summary>
        bool MessageBoxShowErrorYesNo(string p, string p_2);

        void ShowFormRunningModel(RunningModelEcoSpace runningModelEcoSpace, bool autostartUI);

        void LoadingAnimation(bool start);

        bool IsItOkToReplaceExistingAssetsTKFile(string path);

        void IndexModel();
    }
}
