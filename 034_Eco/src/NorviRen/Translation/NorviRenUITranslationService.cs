/*
 * Localizes UI text and units for an ECO space. Display strings are looked up in an in-memory
 * table built from the model's SysTranslatable, SysTranslation and SysTranslateLanguage objects,
 * and numbers are converted between stored metric values and displayed imperial ones. Language,
 * decimal, date and unit preferences come from the first SysCultureSettingsSingleton instance,
 * which each service caches. The table is built lazily by CorrectlyInitiated on first use and is
 * shared, through a static dictionary, by every service whose type system has the same checksum.
 * Strings that are not found are collected as misses, which SpoolMissedTranslations turns into new
 * SysTranslatable objects before forcing a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.Handles;
using Eco.UmlRt;

namespace NorviRen.Translation;

/// <summary>
/// Registered per service provider by Install; each instance keeps its own settings and flags,
/// while loaded tables live in the static dictionary.
/// </summary>
public class NorviRenUITranslationImpl : INorviRenUITranslation
{
    private IEcoServiceProvider _sp;
    private string _DefaultLanguage;
    /// <summary>
    /// Cached settings object, reused until it is deleted and then looked up again.
    /// </summary>
    private IObject _SysCultureSettingsSingletonAsIObject;
    /// <summary>
    /// Shared by all instances in the process and keyed by the type system checksum as a string, so
    /// spaces built from the same model reuse one table. It is also the lock object that guards the
    /// dictionary.
    /// </summary>
    static Dictionary<string, TranslationMemory> _translationsPerChecksum=new Dictionary<string, TranslationMemory>();


    public NorviRenUITranslationImpl(IEcoServiceProvider sp)
    {
        _sp = sp;
    }

    /// <summary>
    /// _initiated means an attempt has run, _initiatedTypeLevel means a table was adopted, and
    /// _initiatedFailed means none was found; a failed attempt blocks further ones until
    /// ResetForReInit clears all three.
    /// </summary>
    private bool _initiated;
    private bool _initiatedTypeLevel;
    private bool _initiatedFailed;

    /// <summary>
    /// Table this instance translates with; it is null until initialization adopts one and is
    /// dropped once it turns stale.
    /// </summary>
    private TranslationMemory _TranslationMemoryReference;


    public string DefaultLanguage => _DefaultLanguage;

    /// <summary>
    /// Cache key combining language and unit system, e.g. language "sv" with metric off gives
    /// "sv_imp".
    /// </summary>
    public string EffectivePageCacheTag
    {
        get
        {
            var s = EffectiveLanguage;
            var x = GetIsMetricNotImperial(null);
            if (x) s+= "_met";
            else s+= "_imp";
            return s;

        }
    }


    /// <summary>
    /// Unit label for the current setting, e.g. "GramOunce" gives "g" when metric and "oz"
    /// otherwise. A spec that is not listed is returned unchanged as its own label.
    /// </summary>
    public string GetMetricImperialUnit(string metricImperialConversionSpec)
    {
        switch (metricImperialConversionSpec)
        {
            case "GramOunce":
                return GetIsMetricNotImperial(null) ? "g" : "oz";
            case "MillimeterInch":
                return GetIsMetricNotImperial(null) ? "mm" : "in";
            case "MilliliterFluidOunce":
                return GetIsMetricNotImperial(null) ? "ml" : "fl oz";
            case "CelsiusFahrenheit":
                return GetIsMetricNotImperial(null) ? "°C" : "°F";
            case "SquareKilometersSquareMiles":
                return GetIsMetricNotImperial(null) ? "km²" : "mi²";
            case "SquareMetersSquareFeet":
                return GetIsMetricNotImperial(null) ? "m²" : "ft²";
            case "SquareCentimetersSquareInches":
                return GetIsMetricNotImperial(null) ? "cm²" : "in²";
            case "KilometersPerHourMilesPerHour":
                return GetIsMetricNotImperial(null) ? "km/h" : "mph";
            case "MetersPerSecondFeetPerSecond":
                return GetIsMetricNotImperial(null) ? "m/s" : "ft/s";
        }
        return metricImperialConversionSpec;
    }

    /// <summary>
    /// Widens int, double or decimal to decimal; null gives null and any other type throws
    /// ArgumentException. A double that is NaN, infinite or outside decimal's range makes the cast
    /// throw OverflowException.
    /// </summary>
    public decimal? AsDecimal(object value)
    {
        if (value != null)
        {
            var type = value.GetType();
            decimal n;
            if (value is int v0) n = v0;
            else
            if (value is double v1) n = (decimal)v1;
            else
            if (value is decimal v2) n = v2;
            else
            if (type == typeof(int?)) n = (decimal)(int?)value;
            else
            if (type == typeof(double?)) n = (decimal)(double?)value;
            else
            if (type == typeof(decimal?)) n = (decimal?)value?? 0m;
            else
            throw new ArgumentException("Unsupported type");
            return n;
        }
        return null;
    }

    /// <summary>
    /// Reads a stored metric value and returns it in the display unit. In metric mode, or when the
    /// value is zero, the value comes back unchanged as a decimal. Otherwise the spec picks the
    /// forward conversion, e.g. "MillimeterInch" with 254 gives 10. A spec that is not listed keeps
    /// the identity function. Passing sub subscribes it to the MetricNotImperial property, so the
    /// caller is notified when the unit setting changes.
    /// </summary>
    public decimal? ConvertMetricImperialFromDataToUI(IElement dataelement, string metricImperialConversionSpec, ISubscriber sub)
    {
        if (dataelement?.AsObject != null)
        {
            var type = dataelement.AsObject.GetType();
            var n = AsDecimal(dataelement.AsObject);
            if (!GetIsMetricNotImperial(sub) &&
                n != 0m)
            {
                Func<decimal, decimal> res = (value) => value;
                switch (metricImperialConversionSpec)
                {
                    case "GramOunce":
                        res = MeasurementConversions.GramsToOunces;
                        break;
                    case "MillimeterInch":
                        res = MeasurementConversions.MillimetersToInches;
                        break;
                    case "MilliliterFluidOunce":
                        res = MeasurementConversions.MillilitersToUsFluidOunces;
                        break;
                    case "CelsiusFahrenheit":
                        res = MeasurementConversions.CelsiusToFahrenheit;
                        break;
                    case "SquareKilometersSquareMiles":
                        res = MeasurementConversions.SquareKilometersToSquareMiles;
                        break;
                    case "SquareMetersSquareFeet":
                        res = MeasurementConversions.SquareMetersToSquareFeet;
                        break;
                    case "SquareCentimetersSquareInches":
                        res = MeasurementConversions.SquareCentimetersToSquareInches;
                        break;
                    case "KilometersPerHourMilesPerHour":
                        res = MeasurementConversions.KilometersPerHourToMilesPerHour;
                        break;
                    case "MetersPerSecondFeetPerSecond":
                        res = MeasurementConversions.MetersPerSecondToFeetPerSecond;
                        break;
                }
                var nnew = res.Invoke((decimal)n);
                return nnew;
            }

            return n;
        }
        return null;
    }

    /// <summary>
    /// Inverse of ConvertMetricImperialFromDataToUI for values typed into the UI. In imperial mode
    /// the input is converted back to metric and returned in its own runtime type, so an int stays
    /// an int. Null, zero, metric mode and specs that are not listed return the input object
    /// untouched.
    /// </summary>
    public object ConvertMetricImperialFromUIToData(object input, string metricImperialConversionSpec)
    {
        if (!GetIsMetricNotImperial(null))
        {
            if (input != null)
            {
                var type = input.GetType();
                decimal n;
                if (input is int v0) n = v0;
                else
                if (input is double v1) n = (decimal)v1;
                else
                if (input is decimal v2) n = v2;
                else
                if (type == typeof(int?)) n = (decimal)(int?)input;
                else
                if (type == typeof(double?)) n = (decimal)(double?)input;
                else
                if (type == typeof(decimal?)) n = (decimal?)input ?? 0m;
                else
                throw new ArgumentException("Unsupported type");

                if (n != decimal.Zero)
                {
                    Func<decimal, decimal> res = (value) => value;
                    switch (metricImperialConversionSpec)
                    {
                        case "GramOunce":
                            res = MeasurementConversions.OuncesToGrams;
                            break;
                        case "MillimeterInch":
                            res = MeasurementConversions.InchesToMillimeters;
                            break;
                        case "MilliliterFluidOunce":
                            res = MeasurementConversions.UsFluidOuncesToMilliliters;
                            break;
                        case "CelsiusFahrenheit":
                            res = MeasurementConversions.FahrenheitToCelsius;
                            break;
                        case "SquareKilometersSquareMiles":
                            res = MeasurementConversions.SquareMilesToSquareKilometers;
                            break;
                        case "SquareMetersSquareFeet":
                            res = MeasurementConversions.SquareFeetToSquareMeters;
                            break;
                        case "SquareCentimetersSquareInches":
                            res = MeasurementConversions.SquareInchesToSquareCentimeters;
                            break;
                        case "KilometersPerHourMilesPerHour":
                            res = MeasurementConversions.MilesPerHourToKilometersPerHour;
                            break;
                        case "MetersPerSecondFeetPerSecond":
                            res = MeasurementConversions.FeetPerSecondToMetersPerSecond;
                            break;
                        
                    }

                    var newn = res(n);
                    // An identity result, as with a spec that is not listed, hands back the
                    // original boxed object instead of building a new one.
                    if (newn == n)
                        return input;

                    // Casting decimal to int truncates toward zero, e.g. 2 in gives 50.8 mm and is
                    // stored as 50.
                    if (type == typeof(int))
                        return (int)newn;
                    if (type == typeof(int?))
                        return (int)newn;
                    if (type == typeof(double))
                        return (double)newn;
                    if (type == typeof(double?))
                        return (double)newn;
                    if (type == typeof(decimal))
                        return newn;
                    if (type == typeof(decimal?))
                        return newn;
                }
            }
        }
        return input;
    }

    /// <summary>
    /// Registers at most one instance per service provider; a service already registered is left in
    /// place.
    /// </summary>
    public static void Install(IEcoServiceProvider sp)
    {
        var service=sp.GetEcoService<INorviRenUITranslation>();
        if (service==null)
            sp.RegisterEcoService<INorviRenUITranslation>(new NorviRenUITranslationImpl(sp));
    }

    /// <summary>
    /// When the loaded model has a usable CheckLanguageMapping, the requested code is first passed
    /// through it via the action language with vInputLang bound to it, and a non-empty result
    /// replaces it. The CorrectlyInitiated check can itself trigger the lazy table load.
    /// </summary>
    public void SetDefaultLanguage(string lang)
    {
        if (CorrectlyInitiated() &&
            _TranslationMemoryReference != null &&
            _TranslationMemoryReference.UseCheckLanguageMapping) {
            _sp.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(() =>
            {
                var newLang = _sp.GetEcoService<IActionLanguageService>().Evaluate("SysTranslateLanguage.CheckLanguageMapping(vInputLang)", _sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vInputLang", lang)).GetValue<string>();
                if (!string.IsNullOrEmpty(newLang)) lang = newLang;
            });
        }
        _DefaultLanguage = lang;
    }


    /// <summary>
    /// Culture string from the settings object, or empty when the object, the property or its value
    /// is missing.
    /// </summary>
    public string UserCultureIfSet
    {
        get
        {
            var sysCultureSettings=GetTheSysCultureSettingsSingletonObject();
            if (sysCultureSettings!=null)
            {
                var c = sysCultureSettings.Properties.TryGetName("Culture");
                if (c!=null)
                {
                    var cs = c.GetValue<string>();
                    if (!string.IsNullOrEmpty(cs))
                    {
                        return cs;
                    }
                }
            }
            return "";
        }
    }


    /// <summary>
    /// Language part of TranslationCulture, e.g. "en-US" gives "en". When nothing is set it falls
    /// back to the value stored by SetDefaultLanguage, which is null until that has been called.
    /// </summary>
    public string EffectiveLanguage
    {
        get
        {
            var theCurrentLang=GetTheSysCultureSettingsSingletonObject();
            if (theCurrentLang!=null)
            {
                var sprop = theCurrentLang.Properties.TryGetName("TranslationCulture");
                if (sprop!=null)
                {
                    var s = sprop.GetValue<string>();
                    if (!string.IsNullOrEmpty(s))
                    {
                        var ar = s.Split('-');
                        if (ar.Length>0)
                              return ar[0];
                    }
                }
            }
            return _DefaultLanguage;
        }
    }

    /// <summary>
    /// Number of decimals to display, or 2 when there is no settings object or no such property.
    /// </summary>
    public int EffectiveDefaultDecimalDisplay
    {
        get
        {
            var sysCultureSettings=GetTheSysCultureSettingsSingletonObject();
            if (sysCultureSettings!=null)
            {
                var sprop = sysCultureSettings.Properties.TryGetName("DefaultDecimalDisplay");
                if (sprop!=null)
                {
                    var s = sprop.GetValue<int>();
                    return s;
                }
            }
            return 2;
        }
    }

    /// <summary>
    /// Date-time format string from the settings object, or empty when it is not set.
    /// </summary>
    public string EffectiveStringFormatDateTime
    {
        get
        {
            var sysCultureSettings=GetTheSysCultureSettingsSingletonObject();
            if (sysCultureSettings!=null)
            {
                var sprop = sysCultureSettings.Properties.TryGetName("StringFormatDateTime");
                if (sprop!=null)
                {
                    var s = sprop.GetValue<string>();
                    if (!string.IsNullOrEmpty(s))
                    {
                        return s;
                    }
                }
            }
            return "";
        }
    }

    /// <summary>
    /// Metric unless the settings object has a MetricNotImperial property that reads false; a
    /// missing object or property counts as metric. The optional subscriber is attached only when
    /// the property exists.
    /// </summary>
    private bool GetIsMetricNotImperial(ISubscriber optionalSub)
    {
        var r = true;
        var sysCultureSettings=GetTheSysCultureSettingsSingletonObject();
        if (sysCultureSettings!=null)
        {
            var sprop = sysCultureSettings.Properties.TryGetName("MetricNotImperial");
            if (sprop!=null)
            {
                var b = sprop.GetValue<bool>();
                if (optionalSub!=null)
                {
                    sprop.SubscribeToValue(optionalSub);
                }
                if (!b)
                {
                    r = false;
                }
            }
        }
        return r;
    }
    
    /// <summary>
    /// Finds the first SysCultureSettingsSingleton instance by class name through the extent
    /// service, running the load inside PerformTaskAsyncWaitUntilFinished, and caches it. A missing
    /// class or an empty extent returns null without caching anything, so the lookup repeats on
    /// each call until an instance exists.
    /// </summary>
    public IObject GetTheSysCultureSettingsSingletonObject()
    {
        if (_SysCultureSettingsSingletonAsIObject!=null && !_SysCultureSettingsSingletonAsIObject.Deleted) 
            return _SysCultureSettingsSingletonAsIObject;
        var theclass = _sp.GetTypeSystemService().TypeSystem.AllClasses?.GetItemByName("SysCultureSettingsSingleton");            
        if (theclass != null)
        {
            IObjectList list = null;
            _sp.GetAsyncSupportService().PerformTaskAsyncWaitUntilFinished(() =>
            {
                list = _sp.GetExtentService().AllInstances(theclass);
                list.EnsureObjects();
            });
            if (list != null && list.Count > 0)
            {
                _SysCultureSettingsSingletonAsIObject=list[0];
                return list[0];
            }
        }
        return null;
    }


    /// <summary>
    /// Translates into EffectiveLanguage as it reads at the time of the call.
    /// </summary>
    public string Translate(string translatable)
    {
        return TranslateToLang(translatable,EffectiveLanguage);
    }


    /// <summary>
    /// Returns the input untouched when no table could be set up, so callers get the source text
    /// instead of an error.
    /// </summary>
    public string TranslateToLang(string translatable, string lang)
    {
        if (CorrectlyInitiated())
        {
            return ActualTranslate(translatable, lang);
        }
        return translatable;
    }

    /// <summary>
    /// Null or empty text passes through unchanged, and an empty lang falls back to
    /// EffectiveLanguage.
    /// </summary>
    private string ActualTranslate(string translatable, string lang)
    {
        if (_TranslationMemoryReference != null &&
            !string.IsNullOrEmpty(translatable))
        {

            if (string.IsNullOrEmpty(lang))
                lang = EffectiveLanguage;
            return _TranslationMemoryReference.Translate(translatable, lang);
        }

        return translatable;
    }

    /// <summary>
    /// Lazy gate run before each translation. A stale table first resets all flags. The first pass
    /// adopts a shared table matching this model's checksum if one exists. Otherwise, if the space
    /// is active, it builds one under the shared lock, checking again first because another
    /// instance may have built it while this one waited. An inactive space with no shared table
    /// marks the attempt failed until the next reset. When the provider yields no EcoSpace, the
    /// call reports success with no table, and text passes through.
    /// </summary>
    private bool CorrectlyInitiated()
    {
        if (_TranslationMemoryReference != null && _TranslationMemoryReference.IsStale)
        {
            ResetForReInit();
        }

        if (!_initiated && !_initiatedFailed)
        {
            // Set before the work, so any call arriving while the load runs skips straight to the
            // result check.
            _initiated = true;

            if (!_initiatedTypeLevel)
            {
                var es = _sp.GetEcoService<IEcoSpaceService>() as EcoSpace;
                if (es!=null)
                {
                    _initiatedTypeLevel = LookupExistingTypeLevelTranslation(es);
                    if (!_initiatedTypeLevel && es.Active)
                    {
                        es.GetAsyncSupportService().PerformTaskAsyncWaitUntilFinished(() =>
                        {
                            lock(_translationsPerChecksum)
                            {
                                if (!LookupExistingTypeLevelTranslation(es))
                                {
                                    TypeLevelInit(es);
                                    _initiatedTypeLevel = LookupExistingTypeLevelTranslation(es);
                                    _initiatedFailed = !_initiatedTypeLevel;
                                }
                            }
                        });
                    } else
                    {
                        _initiatedFailed = !_initiatedTypeLevel;
                    }
                }
            }
        }
        return _initiated && !_initiatedFailed;
    }

    /// <summary>
    /// Marks the current table stale, which makes other instances sharing it reset on their next
    /// check. It also empties the shared dictionary, so the next initialization rebuilds from the
    /// model objects; misses not yet spooled are discarded with the stale table.
    /// </summary>
    private void ResetForReInit()
    {
        lock (_translationsPerChecksum)
        {
            if (_TranslationMemoryReference != null)
                _TranslationMemoryReference.MarkAsStale();
            _TranslationMemoryReference = null;
            _translationsPerChecksum.Clear();
            _initiated = false;
            _initiatedTypeLevel = false;
            _initiatedFailed = false;
        }
    }

    /// <summary>
    /// Adopts the shared table for this model's checksum when it exists and is not stale, and
    /// returns whether one was adopted.
    /// </summary>
    private bool LookupExistingTypeLevelTranslation(EcoSpace es)
    {
        lock (_translationsPerChecksum)
        {
            var key = es.TypeSystem.CheckSum.ToString();
            if (_translationsPerChecksum.ContainsKey(key))
            {
                if (!_translationsPerChecksum[key].IsStale)
                {
                    _TranslationMemoryReference = _translationsPerChecksum[key];

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a fresh table for this model and registers it under the checksum before filling it,
    /// marking any older entry stale and replacing it. It is called only under the lock on the
    /// shared dictionary. If any of the three translation classes is missing, the table stays
    /// empty, so lookups succeed but every string counts as a miss.
    /// </summary>
    private void TypeLevelInit(EcoSpace es)
    {
        var key = es.TypeSystem.CheckSum.ToString();
        if (_translationsPerChecksum.ContainsKey(key))
        {
            _translationsPerChecksum[key].MarkAsStale();
            _translationsPerChecksum.Remove(key);
        }

        var tm = new TranslationMemory();
        _translationsPerChecksum.Add(key,tm);
        // Stamp that CacheTime returns, taken before the rows are read.
        tm.CacheTime = DateTime.Now;
        var sprov = es.GetPersistenceService();
        // Refreshes from the persistence service when it supports sync, so the rows read below are
        // current with the store.
        if (sprov!=null && sprov.SupportsSync)
            sprov.Refresh(false);
        var clTranslateLanguage=es.TypeSystem.GetClassifierByName("SysTranslateLanguage") as IClass;
        var clTranslatable=es.TypeSystem.GetClassifierByName("SysTranslatable") as IClass;
        var clTranslation=es.TypeSystem.GetClassifierByName("SysTranslation") as IClass;
        if (clTranslateLanguage!=null && clTranslatable!=null && clTranslation!=null)
        {

            // Holds the step being run, so a model mismatch names the failing part in the thrown
            // message.
            string debugS="";
            try
            {
                // test model that this code will work
                debugS="class SysTranslatable must exist";
                var tlist=es.GetOclService().Evaluate("SysTranslatable.allinstances") as IObjectList;
                debugS="Associations SysTranslatable.Translations.Language must exist";
                var test=es.GetOclService().Evaluate(tlist, "self.Translations.Language");
                debugS="CheckModel";
                // Each tuple is source text, translated text and language code, in the order the
                // index reads below expect.
                var coll=es.GetOclService().Evaluate("SysTranslation.allinstances->collect(x|x.Translatable.Value,x.Value,x.Language.Code)") as IElementCollection;
                // Source strings that have no translations at all.
                var notDefaultLangList=es.GetOclService().Evaluate("SysTranslatable.allinstances->select(x|x.Translations->isempty)") as IElementCollection;

                foreach(ITuple t in coll)
                {
                    tm.Add((t.Properties[0] ).Element.AsObject as string,
                        (t.Properties[1] ).Element.AsObject as string,
                        (t.Properties[2] ).Element.AsObject as string
                    )   ;
                }
                // Added with empty text and an empty language so these strings count as known and
                // are not reported as misses; TranslationPerLanguage.Translate skips the empty key
                // and returns the source text.
                foreach(IObject o in notDefaultLangList)
                {
                    tm.Add((o.Properties["Value"] ).Element.AsObject as string,
                        "",
                        ""
                        )   ;
                }

                // The mapping hook is enabled only for a class-level method that takes one string
                // and returns a string, the shape SetDefaultLanguage calls.
                var met=clTranslateLanguage.AllMethods.GetItemByName("CheckLanguageMapping");
                if (met!=null && 
                    met.OwnerScope==ScopeKind.Classifier &&
                    met.ReturnType!=null &&
                    met.ReturnType.ObjectType==typeof(string) &&
                    met.Parameters.Count==1 && met.Parameters[0].Type.ObjectType==typeof(string))
                {
                    tm.UseCheckLanguageMapping=true;
                }
            } catch(Exception d)
            {
                // Any failure, including the probe evaluations above, is rethrown with the step
                // text; e.g. a missing association reports the Translations.Language step.
                throw new Exception("NorviRenUITranslation requires specific model match that was not met:"+debugS+"\r\n"+d.Message);
            }
        }
    }



    /// <summary>
    /// Creates a new SysTranslatable object in this space for each missed string, with Value set to
    /// that string. It then clears the misses and resets, so the next translation reloads the
    /// table.
    /// </summary>
    public void SpoolMissedTranslations()
    {
        if (_TranslationMemoryReference != null)
        {
            foreach (var item in _TranslationMemoryReference.MissedTranslations)
            {
                var o=_sp.GetObjectFactoryService().CreateNewObject("SysTranslatable");
                o.Properties["Value"].AsObject=item;
            }
        }

        _TranslationMemoryReference?.MissedTranslations.Clear();

        ResetForReInit();
    }

    /// <summary>
    /// Drops the shared table and rebuilds it at once instead of waiting for the next translation.
    /// </summary>
    public void ResetCache()
    {
        ResetForReInit();
        // re-initialize fully:
        CorrectlyInitiated();
    }

    /// <summary>
    /// Build time of the current table, or DateTime.MinValue when none is loaded or it has gone
    /// stale.
    /// </summary>
    public DateTime CacheTime()
    {
        if (_TranslationMemoryReference != null && !_TranslationMemoryReference.IsStale)
            return _TranslationMemoryReference.CacheTime;
        return DateTime.MinValue;
    }
}

/// <summary>
/// Translations of one source string, keyed by language code.
/// </summary>
public class TranslationPerLanguage
{
    private string _orginal;
    private Dictionary<string,string> _languageDict=new Dictionary<string, string>();
    public TranslationPerLanguage(string orginal)
    {
      _orginal=orginal;
    }

    /// <summary>
    /// The first value for a language is kept unless a later non-null value is longer. E.g. "Hej"
    /// then "Hejsan" keeps "Hejsan", and the reverse order also keeps "Hejsan".
    /// </summary>
    internal void Add(string value, string language)
    {
        string current;
        if (!_languageDict.TryGetValue(language, out current))
        {
            _languageDict.Add(language,value);
        }
        else
        {
            if (value!=null && (current==null || value.Length>current.Length))
                _languageDict[language] = value; 
        }
    }

    /// <summary>
    /// Tries the exact code first, then the first non-empty code where either code is a prefix of
    /// the other, e.g. "en" matches "en-US" and "en-GB" matches "en". With several candidates, the
    /// dictionary's enumeration order decides. No match, or an empty lang, returns the source
    /// string.
    /// </summary>
    internal string Translate(string lang)
    {
        if (!string.IsNullOrEmpty(lang))
        {
            if (_languageDict.ContainsKey(lang))
                return _languageDict[lang];

            foreach (var item in _languageDict)
            {
                if (!string.IsNullOrEmpty(item.Key))
                {
                    if (item.Key.StartsWith(lang) || lang.StartsWith(item.Key))
                        return item.Value;
                }
            }
        }

        return _orginal;
    }
}

/// <summary>
/// Per-model table from source strings to their per-language translations, plus the set of strings
/// requested but not found.
/// </summary>
public class TranslationMemory
{
    private Dictionary<string,TranslationPerLanguage> _translationsperlanguage=new Dictionary<string, TranslationPerLanguage>();

    private HashSet<string> _missedTranslations=new HashSet<string>();
    internal void Add(string key, string value, string language)
    {
        TranslationPerLanguage current;
        if (!_translationsperlanguage.TryGetValue(key, out current))
        {
            current=new TranslationPerLanguage(key);
            _translationsperlanguage.Add(key, current);
        }
        current.Add(value,language);
    }

    /// <summary>
    /// Strings that are not found go into the miss set under its own lock, because instances
    /// sharing this table can all record misses, and are returned as given.
    /// </summary>
    internal string Translate(string translatable, string lang)
    {
        TranslationPerLanguage current;
        if (_translationsperlanguage.TryGetValue(translatable, out current))
        {
            return current.Translate(lang);
        } else
        {
            lock (_missedTranslations)
            {
                if (!_missedTranslations.Contains(translatable))
                { 
                    _missedTranslations.Add(translatable);
                }
            }
        }

        return translatable;
    }

    public bool IsStale{ get; private set;}

    /// <summary>
    /// Marking the table stale also discards misses not yet spooled, which is why
    /// SpoolMissedTranslations spools them before it resets.
    /// </summary>
    internal void MarkAsStale()
    {
        IsStale = true;
        MissedTranslations.Clear();
    }

    internal HashSet<string> MissedTranslations{get{return _missedTranslations;}}

    public DateTime CacheTime {
      get;
      internal set;
    }
    public bool UseCheckLanguageMapping {
      get;
      internal set;
    }
}


/// <summary>
/// Converts between metric and imperial units with decimal arithmetic; the one-argument methods do
/// not round.
/// </summary>
public static class MeasurementConversions
{
    // Length conversions
    public const decimal MillimetersPerInch = 25.4m;

    /// <summary>
    /// Divides by exactly 25.4 mm per inch, e.g. 254 mm gives 10 in.
    /// </summary>
    public static decimal MillimetersToInches(decimal millimeters) =>
        millimeters / MillimetersPerInch;

    public static decimal InchesToMillimeters(decimal inches) =>
        inches * MillimetersPerInch;

    /// <summary>
    /// Rounds half away from zero instead of using Math.Round's default banker's rounding, e.g. 10
    /// mm gives 0.3937… in, which rounds to 0.39 with two decimals.
    /// </summary>
    public static decimal MillimetersToInches(decimal millimeters, int decimals) =>
        Math.Round(MillimetersToInches(millimeters), decimals, MidpointRounding.AwayFromZero);

    public static decimal InchesToMillimeters(decimal inches, int decimals) =>
        Math.Round(InchesToMillimeters(inches), decimals, MidpointRounding.AwayFromZero);

    // Weight conversions
    public const decimal GramsPerOunce = 28.349523125m;

    /// <summary>
    /// Uses the avoirdupois ounce, defined as exactly 28.349523125 g.
    /// </summary>
    public static decimal GramsToOunces(decimal grams) =>
        grams / GramsPerOunce;

    public static decimal OuncesToGrams(decimal ounces) =>
        ounces * GramsPerOunce;

    public static decimal GramsToOunces(decimal grams, int decimals) =>
        Math.Round(GramsToOunces(grams), decimals, MidpointRounding.AwayFromZero);

    public static decimal OuncesToGrams(decimal ounces, int decimals) =>
        Math.Round(OuncesToGrams(ounces), decimals, MidpointRounding.AwayFromZero);

    // Fluid volume conversions
    public const decimal MillilitersPerUsFluidOunce = 29.5735295625m;
    public const decimal MillilitersPerImperialFluidOunce = 28.4130625m;

    /// <summary>
    /// Uses the US customary fluid ounce, exactly 29.5735295625 ml.
    /// </summary>
    public static decimal MillilitersToUsFluidOunces(decimal milliliters) =>
        milliliters / MillilitersPerUsFluidOunce;

    public static decimal UsFluidOuncesToMilliliters(decimal usFluidOunces) =>
        usFluidOunces * MillilitersPerUsFluidOunce;

    /// <summary>
    /// E.g. 100 °C gives 212 °F, and -40 gives -40.
    /// </summary>
    public static decimal CelsiusToFahrenheit(decimal celsius)
    {
        return celsius * 9m / 5m + 32m;
    }

    /// <summary>
    /// Inverse of CelsiusToFahrenheit. Dividing by 9 is not always exact in decimal, e.g. 100 °F
    /// gives 37.777… °C, so results can carry rounding in the last digits.
    /// </summary>
    public static decimal FahrenheitToCelsius(decimal fahrenheit)
    {
        return (fahrenheit - 32m) * 5m / 9m;
    }

    // Area conversions
    public static decimal SquareKilometersToSquareMiles(decimal km2)
    {
        return km2 * 0.386102159m;
    }

    /// <summary>
    /// The reverse area and speed conversions divide by the same factor that the forward ones
    /// multiply by, so a round trip returns the input up to decimal rounding.
    /// </summary>
    public static decimal SquareMilesToSquareKilometers(decimal mi2)
    {
        return mi2 / 0.386102159m;
    }

    public static decimal SquareMetersToSquareFeet(decimal m2)
    {
        return m2 * 10.7639104m;
    }

    public static decimal SquareFeetToSquareMeters(decimal ft2)
    {
        return ft2 / 10.7639104m;
    }

    public static decimal SquareCentimetersToSquareInches(decimal cm2)
    {
        return cm2 * 0.15500031m; // 1 cm² = 0.15500031 in²
    }

    public static decimal SquareInchesToSquareCentimeters(decimal in2)
    {
        return in2 / 0.15500031m;
    }

    // Speed conversions
    public static decimal KilometersPerHourToMilesPerHour(decimal kmh)
    {
        return kmh * 0.621371192m;
    }

    public static decimal MilesPerHourToKilometersPerHour(decimal mph)
    {
        return mph / 0.621371192m;
    }

    public static decimal MetersPerSecondToFeetPerSecond(decimal ms)
    {
        return ms * 3.2808399m;
    }

    public static decimal FeetPerSecondToMetersPerSecond(decimal fts)
    {
        return fts / 3.2808399m;
    }
}
