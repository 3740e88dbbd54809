/*
 * Sends every UI-dependent action the logic layer needs through one installed ISeparator, so the
 * same logic can run with an interactive or a command-line implementation. The actions cover
 * settings, the loaded file, message boxes, cloud app identity, the running-model form, the
 * loading animation and indexing. InstallImplementation must run before any other member; until
 * then _sep is null and every forwarding call throws NullReferenceException. Each member passes
 * its arguments and result through unchanged.
 */
using RunningModel;
using System;
using System.IO;
using System.Text;

namespace Modlr.Logic.NoUI
{
    /// <summary>
    /// This class is there, so the same library can be compiled twice: once against the
    /// regular UI, and once against a command line 'UI' that doesn't use any interactive
    /// UI, but does the same thing as the interactive UI, when behavior is expected.
    /// </summary>
    public class UISeparator
    {
        /// <summary>
        /// Static, so one implementation serves the whole process; installing again replaces the
        /// previous one.
        /// </summary>
        private static ISeparator _sep;
        public static void InstallImplementation(ISeparator sep)
        {
            _sep = sep;
        }
#pragma warning disable RCS1163,IDE0060

        internal static bool IsItOkToReplaceExistingAssetsTKFile(string path)
        {
            return _sep.IsItOkToReplaceExistingAssetsTKFile(path);
        }

        internal static string ModlrSettingsGetSetting(string p)
        {
            return _sep.ModlrSettingsGetSetting(p);
        }

        internal static void ModlrSettingsSetSettingAppWide(string p, string p_2)
        {
            _sep.ModlrSettingsSetSettingAppWide(p, p_2);
        }

        internal static void ModlrSettingsSetSettingModelSpecific(string p, string p_2)
        {
            _sep.ModlrSettingsSetSettingModelSpecific(p, p_2);
        }

        internal static void ModlrSettingsSaveSettings()
        {
            _sep.ModlrSettingsSaveSettings();
        }


        internal static void ModlrLogicSetLoadedFile(string p)
        {
            _sep.ModlrLogicSetLoadedFile(p);
        }

        internal static string ModlrLogicGetLoadedFile()
        {
            return _sep.ModlrLogicGetLoadedFile();
        }


        internal static void MessageBoxShow(string p)
        {
            _sep.MessageBoxShow(p);
        }


        internal static void MessageBoxShowError(string p, string p_2)
        {
            _sep.MessageBoxShowError(p, p_2);
        }
        
        /// <summary>
        /// Returns the implementation's yes or no answer as a bool.
        /// </summary>
        internal static bool MessageBoxShowErrorYesNo(string p, string p_2)
        {
            return _sep.MessageBoxShowErrorYesNo(p,p_2);
        }

        internal static string ModlrLogicGetAppCompleteCloudGuid()
        {
            return _sep.ModlrLogicGetAppCompleteCloudGuid();
        }

        internal static string ModlrLogicGetAppCompleteCloudName()
        {
            return _sep.ModlrLogicGetAppCompleteCloudName();
        }


        internal static void ExceptionDialogShow(Exception e)
        {
            _sep.ExceptionDialogShow(e);
        }

        internal static void ModlrLogicSetAppCompleteCloudGuid(string p, string p_2)
        {
            _sep.ModlrLogicSetAppCompleteCloudGuid(p, p_2);
        }

        /// <summary>
        /// The autostartUI flag is handed to the implementation as given.
        /// </summary>
        internal static void ShowFormRunningModel(RunningModelEcoSpace runningModelEcoSpace, bool autostartUI)
        {
            _sep.ShowFormRunningModel(runningModelEcoSpace, autostartUI);
        }

        internal static void LoadingAnimation(bool start)
        {
             _sep.LoadingAnimation(start);
        }

        internal static void IndexModel()
        {
            _sep.IndexModel();
        }
    }

    /// <summary>
    /// StringWriter reports UTF-16 by default; overriding Encoding makes writers that read it, such
    /// as XmlWriter, declare utf-8 in their output, while the text itself stays in memory as a .NET
    /// string.
    /// </summary>
    internal class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}
