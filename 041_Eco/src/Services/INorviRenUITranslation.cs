using System;

namespace Eco.Services {
    public interface INorviRenUITranslation {
        string DefaultLanguage { get; }
        void SetDefaultLanguage(string lang);
        /// <summary>
        /// Translates into the default language; TranslateToLang names the language explicitly.
        /// </summary>
        string Translate(string translatable);
        string TranslateToLang(string translatable,string lang);
        /// <summary>
        /// Writes out strings that had no translation.
        /// </summary>
        void SpoolMissedTranslations();
        void ResetCache();
        /// <summary>
        /// Time the translation cache was last filled; ResetCache clears it.
        /// </summary>
        DateTime CacheTime();
        /// <summary>
        /// The culture name the user chose, or null/empty when none is set.
        /// </summary>
        string UserCultureIfSet { get; }
        /// <summary>
        /// The language texts are shown in: the user's, else the default.
        /// </summary>
        string EffectiveLanguage { get; }
        /// <summary>
        /// The unit to show for a MetricImperial conversion spec in the user's unit system.
        /// </summary>
        string GetMetricImperialUnit(string metricImperialConversionSpec);
    }
}
