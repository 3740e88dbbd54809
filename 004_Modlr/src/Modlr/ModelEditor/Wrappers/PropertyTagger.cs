/*
 * Loads pipe-separated hint tables from wiki pages into lowercase-keyed dictionaries and uses them
 * in two ways: as hint text looked up by type and property name, and as data synced into
 * ValueStoreForCodeGenAttribute objects. NorviRenWikiDrivenHints downloads a page asynchronously,
 * parses it and then calls an optional callback. NorviRenWikiPropertyHints keeps one shared
 * instance, created on first lookup. NorviRenDesignerTaggedValueHintsFromWiki uses the callback to
 * merge the parsed rows into the EcoSpace. TaggedEnumPickerConverter is separate: it gives a
 * property grid the values of an EnumTV as a drop-down list.
 */
using System.Linq;
using static Eco.UmlRt.UmlTaggedValues;

namespace Modlr.ModelEditor.Wrappers
{
    public class NorviRenWikiDrivenHints
    {
        /// <summary>
        /// Keys are stored lowercased, so callers must lowercase a key before looking it up; the
        /// dictionary is empty until the download has finished.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> HintDict => _HintDict;

        /// <summary>
        /// Number of pipe-separated cells taken after each '#' key cell to form its value.
        /// </summary>
        private int _valuecolumns = 1;
        private bool _addKeyAsColumn = false;

        private System.Collections.Generic.Dictionary<string, string> _HintDict = new System.Collections.Generic.Dictionary<string, string>();

        /// <param name="valuecolumns">Distinguishing between formats for MDrive wiki pages regarding properties and Combobox data</param>
        /// <param name="addKeyAsColumn">Wether to add the lhs of the page also to the right side</param>
        public NorviRenWikiDrivenHints(string wikidata, System.Action<NorviRenWikiDrivenHints> doOnFinished, int valuecolumns, bool addKeyAsColumn)
        {
            _valuecolumns = valuecolumns;
            _addKeyAsColumn = addKeyAsColumn;

            // DownloadStringAsync returns at once, so the constructor finishes before HintDict is
            // filled; a caller reading the dictionary early gets no entries.
            var wc = new System.Net.WebClient();
            wc.DownloadStringCompleted += (s, e) =>
            {
                try
                {
                    // Reading e.Result throws when the download failed or was cancelled; control
                    // then goes to the catch, and doOnFinished is not called.
                    ManageParse(e.Result);
                    if (doOnFinished != null)
                        doOnFinished(this);
                }
                catch
                {
                }
            };
            wc.DownloadStringAsync(new System.Uri(wikidata));
        }

        private void ManageParse(string result)
        {
            if (string.IsNullOrEmpty(result))
                return;
            // With valuecolumns 2 and addKeyAsColumn true, "#a.b|x,y|doc|" splits into
            // ["#a.b","x,y","doc",""]; at i=0 the value is built as "a.b|x,y|doc" and stored under
            // "a.b".
            var arr = result.Split('|');
            // The last cell is never treated as a key, because no value cell can follow it.
            for (int i = 0; i < arr.Length - 1; i++)
            {
                if (arr[i].Trim().StartsWith("#"))
                {
                    // Removes every '#' and newline, not only the leading one. Value cells are not
                    // trimmed, so their surrounding spaces are kept.
                    var key = arr[i].Replace("#", "").Replace("\n", "").Trim();
                    var keyLower = key.ToLower();
                    var value = "";
                    if (_addKeyAsColumn)
                        value = key+"|";

                    var lastvalueindex = i + 1 + _valuecolumns;
                    for (int j = i + 1; j < lastvalueindex; j++)
                    {
                        value = value + arr[j] + "|";
                    }
                    if(value.EndsWith("|"))
                        value = value.Substring(0, value.Length - 1);

                    // A repeated key, compared after lowercasing, overwrites the earlier value, so
                    // the last row wins.
                    if (!_HintDict.ContainsKey(keyLower))
                        _HintDict.Add(keyLower, value);
                    else
                        _HintDict[keyLower] = value;
                }
            }
        }
    }

    public class NorviRenWikiPropertyHints
    {
        private static NorviRenWikiDrivenHints _NorviRenWikiDrivenHints;

        public static string Get(Eco.ObjectRepresentation.IObject asIObject, string name)
        {
            // The first call only starts the download, so lookups made before it completes fall
            // through to the fallback below.
            if (_NorviRenWikiDrivenHints == null)
                _NorviRenWikiDrivenHints = new NorviRenWikiDrivenHints("https://docs.example/index.php?title=Documentation:DesignerPropertyInspectorHints&action=raw", null, 1, false);

            if (asIObject != null && asIObject.UmlType != null)
            {
                var key = (asIObject.UmlType.Name + "." + name).ToLower();
                if (_NorviRenWikiDrivenHints.HintDict != null && _NorviRenWikiDrivenHints.HintDict.ContainsKey(key))
                    return _NorviRenWikiDrivenHints.HintDict[key];
                else return key;
            }
            // A null object, or one without a UmlType, gives an empty string.
            return "";
        }
    }

    public class NorviRenDesignerTaggedValueHintsFromWiki
    {
        /// <summary>
        /// Similar structure with overwriting the ValueStoreForCodeGenAttribute
        ///
        /// ValueStoreForCodeGenAttribute.allinstances->select(x|x.WikiFetched>#1900-01-01)
        /// </summary>
        public static void RefreshTaggedValuesFromWiki()
        {
            // Two value columns plus the key give three cells per row: type.tag, possible values
            // and documentation, which RefreshTaggedValueHints reads by position.
            var norviRenWikiDrivenHints = new NorviRenWikiDrivenHints("https://docs.example/index.php?title=Documentation:DesignerTaggedValueHints&action=raw",
                x=> { RefreshTaggedValueHints(x); }
                , 2, true);
        }

        private static void RefreshTaggedValueHints(NorviRenWikiDrivenHints norviRenWikiDrivenHints)
        {
            new Eco.Handles.DisplayQueueThis(()=>{
                var ecoSpace = Modlr.Logic.GA.Singleton.GetCurrentEcoSpace();
                // The sync runs only while the EcoSpace is active; otherwise the downloaded hints
                // are dropped.
                if (ecoSpace.Active)
                {
                    var WikiHints = ecoSpace.Ocl.Evaluate("ValueStoreForCodeGenAttribute.allinstances->select(x|x.WikiFetched>#1900-01-01)").GetAsIList<TelmeVan.ValueStoreForCodeGenAttribute>();
                    var upodatetime = System.DateTime.Now;
                    var Deduplist = new System.Collections.Generic.Dictionary<string, TelmeVan.ValueStoreForCodeGenAttribute>();
                    // Among stored records with the same WikiKey, the first one enumerated is kept
                    // and the rest are deleted, so each key maps to one object.
                    foreach (var hold in WikiHints.ToArray())
                    {
                        if (Deduplist.ContainsKey(hold.WikiKey))
                        {
                            hold.AsIObject().Delete();
                        }
                        else
                        {
                            Deduplist.Add(hold.WikiKey, hold);
                        }
                    }

                    foreach (var hint in norviRenWikiDrivenHints.HintDict)
                    {
                        if (!Deduplist.ContainsKey(hint.Key))
                        {
                            Deduplist.Add(hint.Key, new TelmeVan.ValueStoreForCodeGenAttribute(ecoSpace));
                        }
                        var dst = Deduplist[hint.Key];
                        // Every record matched or created in this pass gets the same timestamp;
                        // the cleanup pass uses it to find records that were not refreshed.
                        dst.WikiFetched = upodatetime;
                        dst.WikiKey = hint.Key;
                        var arr = hint.Value.Split('|');
                        // Rows with fewer than three cells keep their old field values but still
                        // get the new timestamp and key.
                        if (arr.Count() > 2)
                        {
                            // The limit of 2 splits only at the first dot, so "a.b.c" gives
                            // TypeFilter "a" and GenerateTag "b.c".
                            var typeparam = arr[0].Split(new char[] { '.' }, 2);
                            if (typeparam.Count() > 1)
                            {
                                dst.TypeFilter = typeparam[0];
                                dst.GenerateTag = typeparam[1];
                            }

                            dst.CommaSeparatedPossibleValues = arr[1].Replace("\n", "");
                            dst.WikiDoc = arr[2].Replace("\n", "");
                        }
                    }

                    // Queried again so that records created above are included; their timestamps
                    // equal upodatetime, so the check below does not delete them.
                    var WikiHintsNew = ecoSpace.Ocl.Evaluate("ValueStoreForCodeGenAttribute.allinstances->select(x|x.WikiFetched>#1900-01-01)").GetAsIList<TelmeVan.ValueStoreForCodeGenAttribute>();
                    foreach (var hold in WikiHintsNew.ToArray())
                    {
                        // Records stamped before this pass are keys no longer on the wiki page;
                        // they are deleted only when the object reports it is deletable.
                        if (hold.WikiFetched < upodatetime && hold.AsIObject().IsDeletable)
                        {
                            hold.AsIObject().Delete();
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Connects a TaggedEnum to the propertygrid as the selectable enum
    /// </summary>
    public class TaggedEnumPickerConverter : System.ComponentModel.TypeConverter
    {
        private EnumTV m_TaggedEnum;

        public TaggedEnumPickerConverter(EnumTV taggedEnum)
        {
            this.m_TaggedEnum = taggedEnum;
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Returning true makes the property grid show a drop-down. GetStandardValuesExclusive
            // is not overridden, so it keeps the base result of false and values outside the list
            // are still accepted.
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Builds a new list from AllValues on each call.
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(new System.Collections.Generic.List<string>(this.m_TaggedEnum.AllValues));
        }
    }
}
