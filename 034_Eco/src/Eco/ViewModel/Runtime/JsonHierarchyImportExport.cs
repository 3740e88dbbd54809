/*
 * Converts between an Eco object graph, seen through a named view model, and a JSON hierarchy.
 * Export builds a VMClass for the root object, walks its members recursively into nested
 * dictionaries, lists and arrays, and serializes the result with TheRawJSonConverter. Import
 * parses a JSON object, builds the VMClass for the root object, and applies each property
 * recursively. Attributes go through ImportTabSeperated, and single links are created, deleted or
 * recursed into. Many links are matched by key, with optional _Lookup, _AddNew and Delete columns
 * called along the way, then reordered and recursed into. Every import step appends to a text log
 * that is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.ViewModel.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Services;
using NorviRen.SharedInterfaces;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    public static class JsonHierarchyImportExport
    {
        /// <summary>
        /// Prefix added to string values of columns tagged RawJSon, so the serializer can tell them
        /// apart from ordinary strings; a null value exports as the bare prefix.
        /// </summary>
        public const string THISATTRIBUTEISRAWJSON = "$$$THISVALUEISRAWJSON$$$";
        /// <summary>
        /// Builds the VMClass from the named view model for root, converts it to nested
        /// dictionaries, and serializes them as indented JSON. With skipEmpties true, null
        /// attributes, empty tab-separated values, empty single links and empty lists are left out.
        /// </summary>
        public static string JsonHierarchyStringFromViewModelAndRootObject(string viewmodelName, IEcoObject root, EcoSpace es,bool skipEmpties)
        {
            VMClass rootVM = ViewModelHelper.CreateFromViewModel(viewmodelName, es, root, false);
            Dictionary<string, object> result = VMClassToDictionaryWithAimForJson(rootVM, new Dictionary<string, object>(),skipEmpties);

            // The converter is handed to the serializer so that values carrying the raw-JSON
            // prefix can be written differently from plain strings.
            JsonConverter[] conv = new JsonConverter[] { new TheRawJSonConverter() };
            var json = JsonConvert.SerializeObject(result, Formatting.Indented, conv);         
            return json;
        }
        /// <summary>
        /// Fills resdict with one entry per exported member of vmclass and returns that same
        /// dictionary. Single links recurse into a fresh dictionary, and many links produce a list
        /// of dictionaries, a merged set of properties, or a typed array. Entries are added with
        /// Dictionary.Add, so two members that resolve to the same key name throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, object> VMClassToDictionaryWithAimForJson(VMClass vmclass, Dictionary<string, object> resdict, bool skipEmpties)
        {
            foreach (var kv in vmclass.AsDictionary)
            {
                string keyname;
                // The key is the column's presentation string only when the column has a
                // non-default name and a non-empty presentation string. For example, a column
                // named Nm presented as "Name" exports under "Name"; otherwise the dictionary key
                // is used.
                if (kv.Value != null && kv.Value.ViewModelColumn != null && !kv.Value.ViewModelColumn.HasDefaultName && !String.IsNullOrEmpty(kv.Value.ViewModelColumn.PresentationString))
                    keyname = kv.Value.ViewModelColumn.PresentationString;
                else
                    keyname = kv.Key;

                if (kv.Value is VMNativeTypeBase)
                {

                    VMNativeTypeBase vmc = kv.Value as VMNativeTypeBase;
                    var kind = vmc.Owner.VMClassDescriptor[vmc.Name].VMMemberKind;
                    // External-id attributes and the vCurrent and vSelected members are never
                    // exported.
                    if (kind == VMMemberKind.Attribute_AsExternalId || kind == VMMemberKind.vCurrent || kind == VMMemberKind.vSelected)
                        continue;
                    // When skipEmpties is false, a null value is still written and appears as JSON
                    // null.
                    if (vmc.Value != null || !skipEmpties)
                        if (vmc.ClassifierOnAttribute is ISimpleType)
                        {
                            // The RawJSon tagged value is lowercased before the comparison, so
                            // "True" and "TRUE" both count. Only string-typed simple attributes
                            // can be treated as raw JSON.
                            if (vmc.ClassifierOnAttribute.ObjectType == typeof(string) && vmc.ViewModelColumn != null && vmc.ViewModelColumn.TaggedValueLocalAndModelInfo("RawJSon").ToLower() == "true")
                            {
                                resdict.Add(keyname, THISATTRIBUTEISRAWJSON + vmc.Value?.ToString());
                            }
                            else
                                resdict.Add(keyname, vmc.Value);
                        }
                        else
                        {
                            // Attributes that are not simple types are exported as their
                            // tab-separated text form. That text is dropped when it is empty and
                            // skipEmpties is true.
                            var strval = vmc.GetValueForTabSep();
                            if (!String.IsNullOrEmpty(strval) || !skipEmpties)
                                resdict.Add(keyname, strval);
                        }
                }
                else if (kv.Value is VMSingleAssociation)
                {

                    VMSingleAssociation vmcsa = kv.Value as VMSingleAssociation;
                    // Admin associations are never exported. An empty link is written as null only
                    // when skipEmpties is false.
                    if (!vmcsa.IsAdmin)
                        if (vmcsa.IElement.AsObject == null)
                        {
                            if (!skipEmpties)
                                resdict.Add(keyname, null);
                        }
                        else
                            resdict.Add(keyname, VMClassToDictionaryWithAimForJson(vmcsa.Value, new Dictionary<string, object>(), skipEmpties));
                }
                else if (kv.Value is VMManyAssociation)
                {

                    VMManyAssociation vmcma = kv.Value as VMManyAssociation;
                    // Admin many associations, and those whose column has a pick list, are not
                    // exported at all.
                    if (!vmcma.IsAdmin && vmcma.ViewModelColumn.PickListForColumn == null)
                    {

                        List<Dictionary<string, object>> resultlist = new List<Dictionary<string, object>>();
                        foreach (var item in vmcma)
                        {
                            // Each item is converted before the tagged value is checked, so
                            // resultlist is built even for the two special modes below.
                            resultlist.Add(VMClassToDictionaryWithAimForJson(item as VMClass, new Dictionary<string, object>(), skipEmpties)); ;
                        }
                        // In dynamic-properties mode the list's own key is not written. Instead,
                        // every item with both a Name and a string-valued Value key adds that pair
                        // at this level. For example, items {Name:"color",Value:"red"} and
                        // {Name:"size",Value:2} become "color":"red" and "size":2. A name already
                        // present keeps its first value.
                        if (vmcma.ViewModelColumn.TaggedValueLocalAndModelInfo("TaJsonTreatListAsDynamicProperties").ToLower() == "true")
                        {
                            // each Name/Value item becomes a property of its own
                            foreach (var jarray in resultlist)
                                if (jarray.TryGetValue("Name", out var jname) && jarray.TryGetValue("Value", out var jvalue))
                                {
                                    if (jname is string rawjname)
                                    {
                                        if (!resdict.ContainsKey(rawjname))
                                        {
                                            resdict.Add(rawjname, jvalue);
                                        }
                                    }
                                }
                        }
                        else if (vmcma.ViewModelColumn.TaggedValueLocalAndModelInfo("TaJsonTreatListAsValues").ToLower() == "true")
                        {
                            // In values mode, each item contributes the value of the first plain
                            // Attribute member of the item descriptor, giving an array typed by
                            // that attribute. For example, three items whose int attribute holds
                            // 1, 2 and 3 give [1,2,3]. Items whose member is not a
                            // VMNativeTypeAttribute leave the slot at its default.
                            var theattrdecr = vmcma.Descriptorofitems.Values.FirstOrDefault(dd => dd.VMMemberKind == VMMemberKind.Attribute);
                            if (theattrdecr == null)
                                break;
                            var thetype = theattrdecr.MemberType.ObjectType;
                            // The array length is the item count, so positions line up one-to-one
                            // with items even when a slot is skipped.
                            var resarray = Array.CreateInstance(thetype, vmcma.Count);
                            int pos = 0;
                            foreach (VMClass item in vmcma)
                            {
                                var vmap = item[theattrdecr.Name];
                                if (vmap is VMNativeTypeAttribute att)
                                    resarray.SetValue(((VMNativeTypeAttribute)vmap).Value, pos);
                                pos++;
                            }
                            resdict.Add(keyname, resarray);
                        }
                        else
                        if (resultlist.Count > 0 || !skipEmpties)
                            resdict.Add(keyname, resultlist);
                    }
                }
            }
            return resdict;
        }

        /// <summary>
        /// Returns the text of a top-level property of a JSON object. It returns "" when the input
        /// is not an object, the property is missing, or its value is null. A string value comes
        /// back without quotes, while an object or array value comes back as its JSON text.
        /// </summary>
        public static string JsonGetProp(string json, string propertyname)
        {
            Object obj = JsonConvert.DeserializeObject(json);
            if (obj is JObject json1)
            {
                JProperty prop = json1.Property(propertyname);
                if (prop != null)
                    if (prop.Value != null)
                        return prop.Value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Import entry point. It rejects arrays, non-objects and a null root with exceptions,
        /// takes the EcoSpace from the root object's service provider, builds the VMClass for the
        /// named view model, and returns the accumulated log. mergeMode is passed through unchanged
        /// to every nested call.
        /// </summary>
        public static string ApplyOneObjectRecurse(String jsonasstring, IObject rootobject, string viewmodelname, bool mergeMode)
        {
            StringBuilder applyOneObjectLog = new StringBuilder(10000);
            object json = JsonConvert.DeserializeObject(jsonasstring);
            if (json is JArray)
                throw new Exception("No object input - looks like you sent in an json array - must be json object");
            JObject jobj = json as JObject;

            if (jobj == null)
                throw new Exception("No json-object input");
            if (rootobject == null)
                throw new Exception("No rootobject input");

            var es = rootobject.ServiceProvider.GetEcoService<IEcoSpaceService>().GetEcoSpace() as EcoSpace;

            VMClass rootVM = ViewModelHelper.CreateFromViewModel(viewmodelname, es, rootobject, false);
            applyOneObjectLog.AppendLine(ApplyOneObjectRecurse(jobj, rootVM, mergeMode));
            return applyOneObjectLog.ToString();
        }

        /// <summary>
        /// Applies one JSON object to one VMClass in a fixed order. First a RawJSon member, if any,
        /// receives the whole object text. Then each property is matched, and unmatched or
        /// dynamic-list properties are routed to a dynamic-properties association. Last,
        /// CleanUpAction runs only when vmClass.OwnedBy is null. Each nested call returns its own
        /// log, which the caller appends.
        /// </summary>
        public static string ApplyOneObjectRecurse(JObject json, VMClass vmClass, bool mergeMode)
        {
            StringBuilder applyOneObjectLog = new StringBuilder(10000);
            applyOneObjectLog.AppendLine("JObject path '" + json.Path + "'");
            // RAW JSON special case
            if (vmClass.AsDictionary.ContainsKey("RawJSon"))
            {
                // A string member named RawJSon receives the complete incoming object, including
                // properties that are also applied individually below.
                var theproperty = vmClass.AsDictionary["RawJSon"];
                if (theproperty is VMNativeTypeAttribute vmproperty)
                    if (vmproperty != null)
                        if (vmproperty.ClassifierOnAttribute != null && vmproperty.ClassifierOnAttribute.ObjectType == typeof(String))
                        {
#pragma warning disable CS0618
                            vmproperty.Value = json.ToString();
#pragma warning restore CS0618
                        }
            }

            // theunresolvedjAttrs gathers properties with no matching member, plus the contents of
            // dynamic-properties lists, for handling after the loop. thelistOfLookUps is a single
            // dictionary shared by every value import and many-association call for this object.
            var theunresolvedjAttrs = new List< KeyValuePair<string, JToken>>();
            var thelistOfLookUps = new Dictionary<string, Dictionary<string, IObject>>();

            // loop thru the Json
            foreach (var prop in json)
            {
                // Any failure is rethrown with the offending token's text attached, so the first
                // failing property stops the rest of the import.
                try
                {
                    // Hyphens become underscores before matching, so "first-name" finds a member
                    // named first_name; log lines still show the original key.
                    string theprop = prop.Key.Replace("-", "_");

                    // normal properties - string and numerics
                    if (vmClass.TryGetValue(theprop, out var attr))
                    {
                        if (attr is VMNativeTypeAttribute)
                        {
                            applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' found in VMClass " + vmClass.ViewModelClass.ModelName + " and is an Attribute.");
                            var jAttr = prop.Value;
                            // For an object value, only its first property's value is applied. For
                            // example, "price":{"amount":5} applies 5 to price. An empty object
                            // makes First() throw, and that error is then wrapped by the catch
                            // below.
                            if (jAttr.Type == JTokenType.Object) // could be name/value pairs (property name being array and value being array)
                            {
                                applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' is a JTokenType.Object.");
                                var jEnum = jAttr.AsJEnumerable();
                                var first = jEnum.First();
                                if (first is JProperty jfirst)
                                {
                                    applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' has sub object with an JProperty attribute '" + jfirst.Name + "'.");
                                    jAttr = jfirst.Value;
                                }
                            }
                            else
                                applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' is not an object, likely a property.");
                            string theAttrString = null;
                            // Array values are joined into a comma list, so ["a","b"] is applied
                            // as "a,b".
                            if (jAttr.Type == JTokenType.Array)
                                theAttrString = string.Join(",", jAttr.Values().Select(x => x.Value<string>()).ToArray());
                            else
                                theAttrString = jAttr.Value<string>(); // jAttr Value could be a string or number (double) for native types
                            // The log shows at most the first 50 characters of the value.
                            if (theAttrString != null)
                                applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' has the type '" + jAttr.Type.ToString() + "' and value as a string is '" + (theAttrString.Length <= 50 ? theAttrString + "'" : theAttrString.Substring(0, 50) + "..."));
                            else
                            {
                                applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' has value null '");
                                // A JSON null is applied as an empty string.
                                theAttrString = "";
                            }
                            applyOneObjectLog.AppendLine(ImportTabSeperated.ApplyImportValueToVMMember(vmClass.ViewModelClass.ViewModel.EcoSpace, theAttrString, attr, false, thelistOfLookUps));
                        }
                        else if (attr is VMSingleAssociation) // single links
                        {
                            applyOneObjectLog.AppendLine("JToken '" + prop.Key + "' found in VMClass " + vmClass.ViewModelClass.ModelName + " and is a Single Association.");
                            var singlelinkAttr = attr as VMSingleAssociation;
                            JObject objattr = null;
                            // objattr stays null for JSON null or {}, because neither has child
                            // values.
                            if (prop.Value.HasValues)
                                objattr = prop.Value.Value<JObject>();
                            // Outside merge mode, a missing or empty object deletes the currently
                            // linked object. In merge mode the link is left untouched.
                            if (objattr == null && singlelinkAttr.Value != null && !mergeMode)
                            {
                                applyOneObjectLog.AppendLine("JObject for association is NULL, but we currently have value, deleting value.");
                                DoDelete(singlelinkAttr.Value);
                            }
                            else
                            {
                                // An empty link with incoming data gets a new object. If a
                                // <name>_AddNew column exists, its expression is evaluated, with
                                // vImportKey first set to the text of the JSON object's first
                                // property value. Otherwise a plain instance of the column's
                                // result type is created. Either way the object is then assigned
                                // to the link.
                                if (singlelinkAttr.IElement.AsObject == null && objattr != null)
                                {
                                    applyOneObjectLog.AppendLine("JObject for association has value, but association is NULL, setting value.");
                                    IClassifier thetype = singlelinkAttr.ViewModelColumn.ExpressionResultType;

                                    ViewModelColumn getnewMemberExpression = vmClass.ViewModelClass.ColumnFromName(singlelinkAttr.Name + "_AddNew");
                                    IObject newobject = null;
                                    if (getnewMemberExpression != null)
                                    {
                                        applyOneObjectLog.AppendLine("Found *_AddNew '" + singlelinkAttr.Name + "_AddNew', and will call to add new object to single association.");
                                        var jtokenFirst = objattr.First;
                                        if (jtokenFirst is JProperty jpFirst)
                                        {
                                            var val = jpFirst.Value.ToString();
                                            JsonHierarchyImportExport.TryToUpdateImportKeyVariable(vmClass, val);
                                        }
                                        newobject = EcoServiceHelper.GetActionLanguageService(vmClass.ViewModelClass.ViewModel.EcoSpace).Evaluate(vmClass.Element as IObject, getnewMemberExpression.Expression, vmClass.Variables) as IObject;
                                    }
                                    else
                                    {
                                        applyOneObjectLog.AppendLine("Did NOT find *_AddNew '" + singlelinkAttr.Name + "_AddNew', and will create new object for single association based on type information.");
                                        newobject = EcoServiceHelper.GetObjectFactoryService(vmClass.ViewModelClass.ViewModel.EcoSpace).CreateNewObject(thetype as IClass);
                                    }
                                    singlelinkAttr.IElement.Assign(newobject);
                                }

                                // The linked object, whether existing or just created, is then
                                // updated recursively from the JSON object.
                                if (singlelinkAttr.Value != null && objattr != null)
                                {
                                    applyOneObjectLog.AppendLine("Updating object in single link association from JObject.");
                                    applyOneObjectLog.AppendLine(ApplyOneObjectRecurse(objattr, singlelinkAttr.Value, mergeMode));
                                }
                            }
                        }
                        else if (attr is VMManyAssociation vmManyAssociation) // many links
                        {
                            // A list tagged as dynamic properties is not applied directly; it is
                            // queued with the unresolved properties instead.
                            if (attr.ViewModelColumn.TaggedValueLocalAndModelInfo("TaJsonTreatListAsDynamicProperties").ToLower() == "true")
                            {
                                theunresolvedjAttrs.Add(prop);
                            }
                            else
                            {
                                ApplyManyAssociation(vmClass, vmManyAssociation, prop, mergeMode, applyOneObjectLog, thelistOfLookUps);
                            }
                        }
                    }
                    else
                    {
                        applyOneObjectLog.AppendLine("JToken " + theprop + " not found in VMClass.");
                        theunresolvedjAttrs.Add(prop);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Error in TaJson with JToken '" + prop.ToString() + "'", ex);
                }
            }
            // Unresolved properties go to the first many association tagged
            // TaJsonTreatListAsDynamicProperties, as a synthesized array of {Name,Value} objects.
            // For example, "color":"red" becomes {"Name":"color","Value":"red"}. If no such
            // association exists, these properties are only logged and not applied.
            if (theunresolvedjAttrs.Count > 0)
            {
                VMManyAssociation howtohandle = null;
                foreach (var s in vmClass.AsDictionary.Values)
                {
                    if (s is VMManyAssociation vmass && vmass.ViewModelColumn.TaggedValueLocalAndModelInfo("TaJsonTreatListAsDynamicProperties").ToLower() == "true")
                    {
                        howtohandle = vmass;
                        break;
                    }
                }
                if (howtohandle != null)
                {
                    var jarray = new JArray();
                    // The synthesized pair uses the association's name as its key, so the
                    // many-association log lines name that association.
                    KeyValuePair<string, JToken> rawjson = new KeyValuePair<string, JToken>(howtohandle.Name, jarray);
                    foreach (var uk in theunresolvedjAttrs)
                    {
                        JObject newel = new JObject();
                        newel.Add("Name", uk.Key);
                        newel.Add("Value", uk.Value);
                        jarray.Add(newel);
                    }
                    ApplyManyAssociation(vmClass, howtohandle, rawjson, mergeMode, applyOneObjectLog, thelistOfLookUps);
                }
            }
            // cleanup actions
            if (vmClass.OwnedBy == null)
            {
                // when all properties have been applied, execute the CleanUpAction
                ViewModelColumn cleanup = vmClass.ViewModelClass.ColumnFromName("CleanUpAction");
                // CleanUpAction runs after every property and every nested object of the top-level
                // VMClass has been applied.
                if (cleanup != null)
                {
                    applyOneObjectLog.AppendLine("Executing CleanUpAction");
                    vmClass.ExecuteNamedAction("CleanUpAction");
                }
                else applyOneObjectLog.AppendLine("CleanUpAction not found.");
            }
            var resultstring = applyOneObjectLog.ToString();
            return resultstring;
        }

        /// <summary>
        /// Synchronizes a many association with a JSON array or object in several passes. It
        /// collects JSON items by key, calls an optional _Lookup once, and indexes existing items
        /// by key. It deletes duplicates, and also objects missing from the JSON unless in merge
        /// mode. It then creates missing objects and sets their key, reorders ordered collections,
        /// and finally recurses into each matched item.
        /// </summary>
        private static void ApplyManyAssociation(VMClass vmClass, VMManyAssociation manyassociation, KeyValuePair<string, JToken> JsonKeyAndJToken, bool mergeMode, StringBuilder applyOneObjectLog, Dictionary<string, Dictionary<string, IObject>> thelistOfLookUps)
        {

            applyOneObjectLog.AppendLine("JToken '" + JsonKeyAndJToken.Key + "' found in VMClass " + vmClass.ViewModelClass.ModelName + " and is a Many Association.");

            // The JSON key name is the runtime name of the first column in the item view model
            // class.
            var theKeyColumnInManyAssociation = manyassociation.Descriptorofitems.ViewModelClass.Columns[0].RuntimeName; // default assume that Id is the first column
            var manyassociationpropertieslistfromjson = new Dictionary<string, JObject>();

            // foreach json prop in the collection
            foreach (var jsonarraychild in JsonKeyAndJToken.Value)
            {
                // Non-object entries are wrapped into objects. Properties of a JSON object become
                // {Name,Value}, and bare values are stored under the key column. For example,
                // ["A1","B2"] with key column Id becomes {"Id":"A1"} and {"Id":"B2"}.
                JToken jarraychild = jsonarraychild;
                // test to see if we got a plain value and no object
                if (!(jarraychild is JObject jobjintomany))
                {
                    applyOneObjectLog.AppendLine("Json value found - converting to object " + jarraychild.Type.ToString());
                    JObject newval = new JObject();
                    if (jsonarraychild is JProperty jprop)
                    {
                        newval.Add("Name", jprop.Name);
                        newval.Add("Value", jprop.Value);
                    }
                    else
                    {
                        // get the key column and set that value for the element
                        newval.Add(theKeyColumnInManyAssociation, jsonarraychild);
                    }
                    jarraychild = newval;
                }

                // test to see if we got an object
                if (jarraychild is JObject)
                {
                    var firstprop = jarraychild.First;

                    JProperty id;
                    // Without the key column, the first property's value serves as the key. Among
                    // items with the same key text, only the first one is kept.
                    if ((jarraychild as JObject).ContainsKey(theKeyColumnInManyAssociation))
                        id = (jarraychild as JObject).Property(theKeyColumnInManyAssociation); // first one is the key
                    else
                    {
                        applyOneObjectLog.AppendLine("Missing key value. Looking for JProperty named '" + theKeyColumnInManyAssociation + "' - will fallback to first json attribute.");
                        id = jarraychild.First as JProperty;
                    }
                    string thekey = "";
                    if (id != null)
                    {
                        thekey = id.Value.ToString();
                        if (!manyassociationpropertieslistfromjson.ContainsKey(thekey))
                        {
                            manyassociationpropertieslistfromjson.Add(thekey, jarraychild as JObject);
                        }
                    }
                    else
                    {
                        applyOneObjectLog.AppendLine("Missing key value. Looking for JProperty named '" + theKeyColumnInManyAssociation + "'.");
                    }
                }
            }
            applyOneObjectLog.AppendLine("Many association in JSON has " + manyassociationpropertieslistfromjson.Count.ToString() + " objects.");

            // call lookup with id list in 1 statement
            ViewModelColumn lookup = vmClass.ViewModelClass.ColumnFromName(manyassociation.Name + "_Lookup");
            // _Lookup is evaluated once, with vImportKey set to all JSON keys as a comma list, for
            // example "A1,B2". Its result is ignored; only its side effects on the association
            // matter.
            if (lookup != null)
            {
                applyOneObjectLog.AppendLine("Found *_Lookup '" + manyassociation.Name + "_Lookup', and will call it to fill the many association with existing objects.");
                List<string> keys = new List<string>(manyassociationpropertieslistfromjson.Keys);
                var keyAsCSV = String.Join(",", keys);
                JsonHierarchyImportExport.TryToUpdateImportKeyVariable(vmClass, keyAsCSV);
                applyOneObjectLog.AppendLine("Calling '" + manyassociation.Name + "_Lookup' with " + keys.Count.ToString() + " object keys as a commalist to add to many association.");

                EcoServiceHelper.GetActionLanguageService(vmClass.ViewModelClass.ViewModel.EcoSpace).Evaluate(vmClass.Element as IObject, lookup.Expression, vmClass.Variables);
            }
            else applyOneObjectLog.AppendLine("Did NOT find *_Lookup '" + manyassociation.Name + "_Lookup'");
            // PASS II - Cleanup if present

            var thelatestInManyAssVMClassList = new Dictionary<string, VMClass>();
            List<VMClass> deleteclasslist = new List<VMClass>();
            // find the key instance variable in the many vmclasslist members
            string keycolumninthemany;
            // Existing items are keyed by the first column of the detail association, with the
            // recursive detail association used when it is present.
            if (manyassociation.ViewModelColumn.DetailAssociationRecurse != null)
                keycolumninthemany = manyassociation.ViewModelColumn.DetailAssociationRecurse.Columns[0].Name;
            else
                keycolumninthemany = manyassociation.ViewModelColumn.DetailAssociation.Columns[0].Name;

            // Each existing item is indexed by its key value's text, and a later item with the
            // same key is queued for deletion. Items with a null key are neither indexed nor
            // deleted here.
            foreach (VMClass mvc in manyassociation)
            {
                if (mvc.TryGetValue(keycolumninthemany, out VMAbstractMember val))
                {
                    if (val is VMNativeTypeAttribute vmnta)
                        if (vmnta.Value != null)
                        {
                            var strval = vmnta.Value.ToString();
                            if (!thelatestInManyAssVMClassList.ContainsKey(strval))
                            {
                                thelatestInManyAssVMClassList.Add(strval, mvc);
                            }
                            else
                            {
                                applyOneObjectLog.AppendLine("Duplicate in many association, will delete object for key '" + strval + "'");
                                deleteclasslist.Add(mvc);
                            }
                        }
                }
            }
            // delete the duplicates
            foreach (var td in deleteclasslist)
            {
                JsonHierarchyImportExport.DoDelete(td);
            }
            // delete the ones with key not in collection
            if (!mergeMode)
            {
                // Outside merge mode, every indexed existing item whose key is absent from the
                // JSON is deleted.
                foreach (var va in thelatestInManyAssVMClassList)
                {
                    if (!manyassociationpropertieslistfromjson.ContainsKey(va.Key))
                    {
                        applyOneObjectLog.AppendLine("Delete object not in JSON many association, will delete object for key '" + va.Key + "'");
                        JsonHierarchyImportExport.DoDelete(va.Value);
                    }
                }
            }
            // Iterate thru in the dict for preserving order - add those not present - then update all objects
            var objectswithJObjects = new Dictionary<IObject, KeyValuePair<string, JObject>>();
            var objectsalreadyadded = new Dictionary<string, IObject>();
            var manyassWrapper = manyassociation.Element.GetAsCollection();
            // New objects are created in JSON order for keys with no existing item. _AddNew is
            // used when present, with vImportKey set to that key; otherwise AddNew is called on
            // the collection.
            foreach (var keyvalobj in manyassociationpropertieslistfromjson)
            {
                if (!thelatestInManyAssVMClassList.ContainsKey(keyvalobj.Key))
                {
                    if (!objectsalreadyadded.ContainsKey(keyvalobj.Key))
                    {
                        ViewModelColumn addnewExpression = vmClass.ViewModelClass.ColumnFromName(manyassociation.Name + "_AddNew");
                        IObject newobject = null;
                        if (addnewExpression != null)
                        {
                            applyOneObjectLog.AppendLine("Found *_AddNew '" + manyassociation.Name + "_AddNew', and will call it to add new objects to many association.");
                            JsonHierarchyImportExport.TryToUpdateImportKeyVariable(vmClass, keyvalobj.Key);
                            newobject = EcoServiceHelper.GetActionLanguageService(vmClass.ViewModelClass.ViewModel.EcoSpace).Evaluate(vmClass.Element as IObject, addnewExpression.Expression, vmClass.Variables) as IObject;
                        }
                        else
                        {
                            applyOneObjectLog.AppendLine("Did NOT find *_AddNew '" + manyassociation.Name + "_AddNew', and will create new objects for many association based on type information.");
                            newobject = manyassWrapper.AddNew() as IObject;
                        }
                        // Dictionary.Add needs a distinct non-null object, so an _AddNew
                        // expression that returns null throws here.
                        objectswithJObjects.Add(newobject, keyvalobj);
                        objectsalreadyadded.Add(keyvalobj.Key, newobject);
                    }
                }
            }
            foreach (var objpair in objectswithJObjects)
            {
                // A new object is keyed, reordered and updated only if its VMClass can be found in
                // the association. Its key column is set through the same value import used for
                // attributes.
                var objVMClass = manyassociation.LookUpCorrespondingVMClass(objpair.Key); // needed to set key column
                if (objVMClass != null)
                {
                    applyOneObjectLog.AppendLine("Setting key column '"+ keycolumninthemany + "' of the new many association object to '" + objpair.Value.Key + "'");
                    thelatestInManyAssVMClassList.Add(objpair.Value.Key, objVMClass);
                    applyOneObjectLog.AppendLine(ImportTabSeperated.ApplyImportValueToVMMember(vmClass.ViewModelClass.ViewModel.EcoSpace, objpair.Value.Key, objVMClass[keycolumninthemany], false, thelistOfLookUps));
                }
            }

            // sort order of collections
            if (!(manyassociation.Element.GetAsCollection().ReadOnly) && (manyassociation.Element is IProperty && ((manyassociation.Element as IProperty).StructuralFeature as IAssociationEnd).Ordering == OrderingKind.ordered))
            {
                // This runs only for writable collections whose association end is ordered. Each
                // JSON key that has a VMClass is inserted at positions 0, 1, 2 and so on in JSON
                // order. For example, keys B then A insert B at 0 and A at 1.
                int posincollection = 0;
                foreach (var orderpairs in manyassociationpropertieslistfromjson)
                {
                    if (thelatestInManyAssVMClassList.ContainsKey(orderpairs.Key))
                    {
                        manyassociation.Element.GetAsCollection().Insert(posincollection, thelatestInManyAssVMClassList[orderpairs.Key].Element);
                        posincollection++;
                    }
                }
            }
            // do all jsonactions for all members
            applyOneObjectLog.AppendLine("Updating objects in many association.");
            // Each JSON item with a resolved VMClass is applied recursively in JSON order, whether
            // it was already present or newly created.
            foreach (var keyvalobj in manyassociationpropertieslistfromjson)
            {
                if (thelatestInManyAssVMClassList.ContainsKey(keyvalobj.Key))
                {
                    applyOneObjectLog.AppendLine("Updating object with Json key value '" + keyvalobj.Key + "'.");
                    applyOneObjectLog.AppendLine(ApplyOneObjectRecurse(keyvalobj.Value, thelatestInManyAssVMClassList[keyvalobj.Key], mergeMode));
                }
            }
        }

        /// <summary>
        /// Sets the view model variable vImportKey only when the view model declares it; otherwise
        /// nothing happens. It is set before _AddNew and _Lookup expressions are evaluated, so they
        /// can read the current key.
        /// </summary>
        public static void TryToUpdateImportKeyVariable(VMClass vmclass, string key)
        {
            OclVariable getvariableforErrorMessage = vmclass.ViewModelClass.ViewModel.OclVariableFromName("vImportKey");
            if (getvariableforErrorMessage != null)
            {
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vImportKey", key);
            }
        }

        /// <summary>
        /// Deletes only elements that are IObjects. A view model column named Delete takes
        /// precedence, so its action runs instead of IObject.Delete.
        /// </summary>
        private static void DoDelete(VMClass vmc)
        {
            if (vmc.Element is IObject)
            {
                ViewModelColumn deleteact = vmc.ViewModelClass.ColumnFromName("Delete");
                if (deleteact != null)
                {
                    vmc.ExecuteNamedAction("Delete");
                }
                else
                {
                    (vmc.Element as IObject).Delete();
                }
            }
        }
    }
}
