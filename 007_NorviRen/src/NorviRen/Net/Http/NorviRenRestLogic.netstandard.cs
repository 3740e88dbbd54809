/*
 * Connects Eco view models to HTTP REST services, SOAP services and remote sessions, and turns
 * JSON or XML text into Eco objects; Install registers one shared instance with the view-model
 * runtime. Every REST verb goes through RestGeneric. It calls RestGenericInternal, which builds
 * the request from the columns of the view-model class named by nestingWithParams and sends it on
 * an HttpClient cached per certificate, user and password. RestGeneric then writes response
 * headers to vResponseHeaders and runs onsuccess/onfail action columns, and the verb method copies
 * status into OCL variables and reads the body. SOAP calls build an envelope from view-model
 * columns and post it with HttpWebRequest. The RemoteTurnkey methods keep cookie-carrying clients
 * in a table keyed by a session id, which Connect returns and every later call must pass back.
 */
using Eco.Logging;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Encoding = System.Text.Encoding;
using System.Xml;
using System.Xml.Linq;
using ViewModel = Eco.ViewModel;

namespace NorviRen.Net.Http
{
    /// <summary>
    /// Each public method takes a ViewModelReferenceType whose Value is cast to the runtime
    /// ViewModel. That cast is how the method reaches OCL variables, view-model classes and
    /// columns, and Eco services such as the OCL and action-language evaluators.
    /// </summary>
    public class NorviRenRestLogic : IViewModelReferenceService_net45Part
    {
        /// <summary>
        /// The instance handed to the runtime. The HttpClient cache and the session table are
        /// instance fields, so every caller reaching this logic through the installed instance
        /// shares them.
        /// </summary>
        private static NorviRenRestLogic _thisSingleton;

        /// <summary>
        /// Must run before view models can use this logic. Calling it again registers a fresh
        /// instance, whose client cache and session table start empty.
        /// </summary>
        public static void Install()
        {
            _thisSingleton = new NorviRenRestLogic();
            Eco.ViewModel.Runtime.ViewModelReferenceTypeSupport
                .Installnet45Part(_thisSingleton);
        }

        /// <summary>
        /// Holds one HttpClient per distinct thumbprint/user/password key built in GetHttpClient.
        /// Entries are only ever added through GetOrAdd, so each credential combination keeps its
        /// client for the life of the instance.
        /// </summary>
        ConcurrentDictionary<string, HttpClient> cache = new ConcurrentDictionary<string, HttpClient>();


        public IElement XmlToObjects(ViewModelReferenceType vmref, IClass resultXmlRootType, string xmldata)
        {
            try
            {
                var d = XDocument.Parse(xmldata);
                var doc = new XmlDocument();
                // A null XmlResolver stops LoadXml from resolving external entities or DTD
                // references while loading the text.
                doc.XmlResolver = null;
                doc.LoadXml(xmldata);
                // Example: <Order id="7"><Qty>2</Qty></Order> becomes
                // {"Order":{"@id":"7","Qty":"2"}}. The outer JSON object has the root element name
                // as its only key, so the given root type is matched against that key, not against
                // the element's children.
                var txt3 = JsonConvert.SerializeXmlNode(doc);
                return JSonToObjects(vmref, resultXmlRootType, txt3);
            }
            catch (Exception e)
            {
                // The fallback is a null reference typed as resultXmlRootType, created by the view
                // model's variable factory service, rather than a plain C# null.
                return EcoServiceHelper.GetVariableFactoryService((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).CreateTypedNullReference(resultXmlRootType);
            }
        }




        /// <summary>
        /// Returns the first object created from the JSON, null when nothing could be created (for
        /// example a top-level array), or a typed null when parsing or mapping threw.
        /// </summary>
        public IElement JSonToObjects(ViewModelReferenceType vmref, IClass resultJsonRootType, string jsondata)
        {
            return CreateObjectsFromContent(vmref, jsondata, resultJsonRootType);
        }

        /// <summary>
        /// Sends a GET built from the nestingWithParams class and records status and reason in OCL
        /// variables. It returns the body as text, or as Base64 when a base64returnstream column
        /// evaluated to true.
        /// </summary>
        public string RestGet(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.GET, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                // The status variables are written before the body is read, so they are set even
                // if reading the content throws.
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = GetValueGeneric(content, base64returnstream);

                return value;
            }
        }

        /// <summary>
        /// Same flow as RestGet but with HEAD. A HEAD response carries no body under HTTP rules, so
        /// the returned string is normally empty and mainly the status variables and
        /// vResponseHeaders matter.
        /// </summary>
        public string RestHead(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.HEAD, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = GetValueGeneric(content, base64returnstream);

                return value;
            }
        }

        /// <summary>
        /// Writes the status as its enum name into vReturnStatusCode (for example 404 becomes
        /// "NotFound") and the reason phrase into vReturnMessage. Each is written only when the
        /// view model declares that variable with a string type; a missing or non-string variable
        /// is left untouched.
        /// </summary>
        void CheckAndHandleStatusCode(ViewModelReferenceType vmref, HttpResponseMessage response)
        {
            var vReturnStatusCode = (vmref.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName("vReturnStatusCode");
            if (vReturnStatusCode != null && vReturnStatusCode.UmlType.ObjectType == typeof(string))
            {
                (vmref.Value as ViewModel.Runtime.ViewModel).SetOclVariableValueFromName("vReturnStatusCode", response.StatusCode.ToString());
            }
            var vReturnMessage = (vmref.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName("vReturnMessage");
            if (vReturnMessage != null && vReturnMessage.UmlType.ObjectType == typeof(string))
            {
                (vmref.Value as ViewModel.Runtime.ViewModel).SetOclVariableValueFromName("vReturnMessage", response.ReasonPhrase.ToString());
            }
        }


        /// <summary>
        /// Same flow as RestGet but with DELETE. A body is not allowed for DELETE, so any content,
        /// content-type or HEADER_ column with a non-null value makes RestGenericInternal throw.
        /// </summary>
        public string RestDelete(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.DELETE, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = GetValueGeneric(content, base64returnstream);

                return value;
            }
        }

        /// <summary>
        /// Always returns the raw body bytes. The Base64 flag computed from the view model is
        /// discarded here because the bytes are returned directly.
        /// </summary>
        public byte[] RestDownload(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.GET, out var ignore);
            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                // The whole body is read into memory as one array.
                byte[] value = content.ReadAsByteArrayAsync().Result;
                return value;
            }
        }

        /// <summary>
        /// Wraps the parsed JSON in a one-item list, converts it, and returns only the first
        /// created element; null comes back when none was created.
        /// </summary>
        private IElement CreateObjectsFromContent(ViewModelReferenceType vmref, string data, IClass resultJsonRootType)
        {
            try
            {
                // With no target type, DeserializeObject yields Newtonsoft's JObject, JArray or
                // primitive values. That is why the converter tests for IDictionary<string,
                // JToken> and IList<JToken>, and why a top-level array or scalar produces no
                // object.
                object o = JsonConvert.DeserializeObject(data);
                List<object> l = new List<object>();
                l.Add(o);
                var coc = CreateObjectsFromContentList(vmref, l, resultJsonRootType);
                if (coc == null || coc.Count == 0)
                    return null;
                return coc[0];
            }
            catch (Exception e)
            {
                // Invalid JSON, or any exception while mapping, ends here with a null typed as the
                // requested root type.
                return EcoServiceHelper.GetVariableFactoryService((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).CreateTypedNullReference(resultJsonRootType);
            }
        }

        IStructuralFeature GetByNameRuntimeOrModel(IClass modlrType, string name)
        {
            name = name.Replace("@", "").Replace(":", "_").Replace("#", "");
            var x = modlrType.AllStructuralFeatures.GetItemByName(name.Replace("-", "_"));
            if (x == null)
            {
                foreach (IStructuralFeature f in modlrType.AllStructuralFeatures)
                {
                    if (f.ModeledName == name || f.ModeledName == name.Replace("-", "_"))
                        return f;
                }
            }
            return x;
        }

        /// <summary>
        /// Turns untyped JSON records into new Eco objects of modlrType, recursing for
        /// associations. Each dictionary element creates exactly one object, which is added to the
        /// result even if none of its keys match. Non-dictionary elements are skipped, so the
        /// result can be shorter than the input.
        /// </summary>
        IList<IElement> CreateObjectsFromContentList(ViewModelReferenceType vmref, List<object> jsonobjectstoconvert, IClass modlrType)
        {
            List<IElement> res = new List<IElement>();
            foreach (var o in jsonobjectstoconvert)
            {
                if (o is IDictionary<string, JToken>) //record
                {
                    // The object is created before any member is read, so an empty JSON object {}
                    // still yields a fresh instance.
                    IObject obj = EcoServiceHelper.GetEcoService<IObjectFactoryService>((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).CreateNewObject(modlrType);
                    res.Add(obj);
                    // If the class has a string feature named RawJSon, it receives the whole
                    // record's JSON text. That keeps keys that match no feature available to the
                    // model.
                    var rjattr = GetByNameRuntimeOrModel(modlrType, "RawJSon");
                    if (rjattr != null && rjattr.Type_.ObjectType == typeof(string))
                        obj.Properties[rjattr].AsObject = o.ToString();
                    foreach (var e in o as IDictionary<string, JToken>) //member
                    {
                        // Keys with no matching feature are only logged, so extra JSON fields
                        // never make the conversion fail.
                        var feat = GetByNameRuntimeOrModel(modlrType, e.Key);

                        if (feat != null)
                        {
                            if (feat.FeatureType == FeatureType.AssociationEnd)
                            {
                                // A nested object aimed at an association end becomes one object
                                // of the end's class. A JToken is either an object or an array, so
                                // at most one of the two branches below applies to a value.
                                if (e.Value is IDictionary<string, JToken>)
                                {
                                    List<object> l = new List<object>();
                                    l.Add(e.Value as IDictionary<string, JToken>);
                                    var loc = CreateObjectsFromContentList(vmref, l, (feat as IAssociationEnd).Class_);
                                    // Nothing is assigned when the nested record produced no
                                    // object.
                                    if (loc != null && loc.Count > 0)
                                        obj.Properties[feat].Assign(loc[0]);
                                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "JsonToObjects singlelink " + feat.Name, "EAL");
                                }
                                // Arrays are only taken for ends with unbounded multiplicity; an
                                // array aimed at a single-valued end is ignored. Array elements
                                // that are not objects, such as [1,2], produce no items.
                                if (e.Value is IList<JToken> && ((feat as IAssociationEnd).Multiplicity.IsUnbounded))
                                {
                                    List<object> l = new List<object>();
                                    foreach (var val in e.Value as IList<JToken>)
                                    {
                                        l.Add(val);
                                    }
                                    var coc = CreateObjectsFromContentList(vmref, l, (feat as IAssociationEnd).Class_);
                                    if (coc != null)
                                    {
                                        // Created children are appended in the order they appear
                                        // in the JSON array.
                                        foreach (var item in coc)
                                            ((obj.Properties[feat] as IObjectList)).Add(item as IObject);
                                    }
                                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "JsonToObjects multilink " + feat.Name, "EAL");
                                }
                            }
                            else
                            {
                                // Conversion errors are swallowed per member, such as the text
                                // "abc" for an integer attribute. One bad value leaves that
                                // attribute unset while the rest of the record still loads.
                                try
                                {
                                    // XML-derived JSON gives an element that has attributes as an
                                    // object such as {"@unit":"kg","#text":"5"}. Its '#text' part
                                    // becomes the attribute value (5 after conversion); an object
                                    // with no '#text' sets the attribute to null. Plain values go
                                    // straight through ToObject to the property's CLR type.
                                    var tempv = e.Value as IDictionary<string, JToken>;
                                    if (tempv != null)
                                        if (tempv.ContainsKey("#text"))
                                            obj.Properties[feat].AsObject = tempv["#text"].ToObject(obj.Properties[feat].UmlType.ObjectType);
                                        else
                                            obj.Properties[feat].AsObject = null;
                                    else
                                        obj.Properties[feat].AsObject = e.Value.ToObject(obj.Properties[feat].UmlType.ObjectType);

                                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "JsonToObjects member " + feat.Name, "EAL");
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else
                            EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "JsonToObjects json not found in model " + e.Key, "EAL");
                    }
                }
            }
            // Holds the created top-level objects only; nested children are reachable through
            // their parents' links.
            return res;
        }

        /// <summary>
        /// Same flow as RestGet but with POST. An empty body is replaced by "Status - Reason", for
        /// example "NoContent - No Content" for a 204, so callers get a non-empty string even for a
        /// successful empty response.
        /// </summary>
        public string RestPost(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.POST, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = GetValueGeneric(content, base64returnstream);
                if (string.IsNullOrEmpty(value))
                    return responseMessage.StatusCode.ToString() + " - " + responseMessage.ReasonPhrase;

                return value;
            }
        }

        /// <summary>
        /// Base64 of the raw bytes when the flag is set (bytes 0x01 0x02 0x03 give "AQID").
        /// Otherwise the body is decoded as text using the charset from Content-Type. Both paths
        /// block on .Result.
        /// </summary>
        string GetValueGeneric(HttpContent content, bool base64returnstream)
        {
            if (base64returnstream)
            {
                var rawdata = content.ReadAsByteArrayAsync().Result;
                return Convert.ToBase64String(rawdata);
            }
            return content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Unlike RestPost, PUT ignores the Base64 flag and always returns text. It substitutes
        /// "Status - Reason" only when the body is empty and the status is not 2xx, so an empty 204
        /// returns an empty string.
        /// </summary>
        public string RestPut(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.PUT, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = content.ReadAsStringAsync().Result;
                if (string.IsNullOrEmpty(value) && !responseMessage.IsSuccessStatusCode)
                    return responseMessage.StatusCode.ToString() + " - " + responseMessage.ReasonPhrase;

                return value;
            }
        }

        /// <summary>
        /// Same rules as RestPut: the body is always returned as text, and the status text appears
        /// only for an empty non-success response.
        /// </summary>
        public string RestPatch(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
        {
            var responseMessage = RestGeneric(vmref, endpoint, user, pwd, nestingWithParams,
                HttpMethod.PATCH, out var base64returnstream);

            using (var content = responseMessage.Content)
            {
                CheckAndHandleStatusCode(vmref, responseMessage);
                var value = content.ReadAsStringAsync().Result;
                if (string.IsNullOrEmpty(value) && !responseMessage.IsSuccessStatusCode)
                    return responseMessage.StatusCode.ToString() + " - " + responseMessage.ReasonPhrase;

                return value;
            }
        }


        public string ViewModelAsJSon(ViewModelReferenceType vmref, string viewModelName, IObject root)
        {
            // The view-model reference service builds a nested dictionary of the named view model
            // evaluated from root. Newtonsoft writes nested dictionaries as nested JSON objects
            // and lists as arrays.
            Dictionary<string, object> d = EcoServiceHelper.GetEcoService<IViewModelReferenceService>((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).ViewModelAsDictionaryHierarcy(viewModelName, root);

            var output = JsonConvert.SerializeObject(d);
            return output;
        }

        /// <summary>
        /// Searches the current user's personal (My) store first and falls back to the local
        /// machine store. Returns null when neither holds the thumbprint.
        /// </summary>
        private X509Certificate2 GetTheCert(string certThumbprint)
        {
            var res = GetTheCertInThisStore(certThumbprint, StoreLocation.CurrentUser);
            if (res == null)
            {
                res = GetTheCertInThisStore(certThumbprint, StoreLocation.LocalMachine);
            }
            return res;
        }

        private static X509Certificate2 GetTheCertInThisStore(string certThumbprint, StoreLocation storelocation)
        {
            X509Certificate2 retval = null;
            // The store is opened read-only and closed again before returning; only the first
            // match is used.
            X509Store storeMy = new X509Store(StoreName.My, storelocation);
            storeMy.Open(OpenFlags.ReadOnly);

            // validOnly is false, so certificates that fail chain validation are still returned.
            // The match count is logged whether or not anything was found.
            var certbythumbr = storeMy.Certificates.Find(X509FindType.FindByThumbprint, certThumbprint, false);
            EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("Get X509 cert {0}, found {1} certs", certThumbprint, certbythumbr.Count), "Eco.Ocl.ActionExecute");
            if (certbythumbr.Count > 0)
            {
                retval = certbythumbr[0];
            }
            storeMy.Close();
            return retval;
        }

        /// <summary>
        /// The handler carries the optional client certificate. For any user other than 'bearer'
        /// (in any casing) it also carries network credentials. A bearer token is not put on the
        /// handler because RestGenericInternal sends it as an Authorization header on each request.
        /// </summary>
        private HttpClient CreateHttpClient(X509Certificate2 cert, string user, string password)
        {
            var handler = new HttpClientHandler();
            if (cert != null)
                handler.ClientCertificates.Add(cert);
            if (!string.IsNullOrEmpty(user))
            {
                if (user.ToLower() != "bearer")
                    handler.Credentials = new NetworkCredential(user, password);
            }
            HttpClient c = new HttpClient(handler);
            return c;
        }

        private HttpClient GetHttpClient(X509Certificate2 cert, string user, string password)
        {
            // Example: no certificate, user 'u1' and password 'p1' give the key "#u1#p1".
            // Different users or passwords therefore never share a client.
            var cachekey = cert?.Thumbprint + "#" + user + "#" + password;
            // Under concurrent first use GetOrAdd may run the factory more than once, but only one
            // client ends up stored for the key.
            return cache.GetOrAdd(cachekey, _ => CreateHttpClient(cert, user, password));
        }

        /// <summary>
        /// Adds post-response work to RestGenericInternal. When vResponseHeaders exists it receives
        /// one 'Name:value' line per header value; content headers such as Content-Type are not
        /// part of Headers and are left out. When nestingWithParams names a class, its action
        /// columns starting with onsuccess or onfail (case-insensitive) are evaluated.
        /// </summary>
        public HttpResponseMessage RestGeneric(ViewModelReferenceType vmRef, string endpoint, string user, string password, string nestingWithParams, HttpMethod httpMethod, out bool base64ReturnStream)
        {
            var responseMessage = RestGenericInternal(vmRef, endpoint, user, password, nestingWithParams, httpMethod, out base64ReturnStream);
            if (responseMessage != null)
            {
                var oclvarResponseHeaders = (vmRef.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName("vResponseHeaders");
                if (oclvarResponseHeaders != null)
                {
                    var headers = new System.Text.StringBuilder();
                    if (responseMessage.Headers != null)
                    {
                        foreach (var kvp in responseMessage.Headers)
                        {
                            if (kvp.Value != null)
                            {
                                foreach (var val in kvp.Value)
                                {
                                    // A header with several values gives several lines; two
                                    // Set-Cookie values, for example, produce two 'Set-Cookie:...'
                                    // lines.
                                    headers.AppendLine(kvp.Key + ":" + val);
                                }
                            }
                        }
                    }
                    oclvarResponseHeaders.AsObject = headers.ToString();
                }
                if (!string.IsNullOrEmpty(nestingWithParams))
                {
                    // RestGenericInternal already threw for an unknown class name, so this lookup
                    // finds the class whenever a response exists.
                    if ((vmRef.Value as ViewModel.Runtime.ViewModel).AllViewModelClasses.TryGetValue(nestingWithParams, out var vmClass))
                    {
                        // Actions run against the class's current OCL variable as it is; unlike
                        // RestGenericInternal, there is no fallback to the view model's RootObject
                        // here.
                        var vmRoot = (vmRef.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName(vmClass.NameOfCurrentVariable_Ocl());
                        foreach (var c in vmClass.Columns)
                        {
                            if (c.IsAction)
                            {
                                // Success means a 2xx status. For one response either the onfail
                                // columns or the onsuccess columns run, never both, and several
                                // matching columns run in column order.
                                if (!responseMessage.IsSuccessStatusCode)
                                    if (c.RuntimeName.ToLower().StartsWith("onfail"))
                                    {
                                        EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "REST onfail " + nestingWithParams, "Eco.Ocl.ActionExecute");
                                        EcoServiceHelper.GetEcoService<IActionLanguageService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, c.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                                    }
                                if (responseMessage.IsSuccessStatusCode)
                                    if (c.RuntimeName.ToLower().StartsWith("onsuccess"))
                                    {
                                        EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, "REST onsuccess " + nestingWithParams, "Eco.Ocl.ActionExecute");
                                        EcoServiceHelper.GetEcoService<IActionLanguageService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, c.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                                    }
                            }
                        }
                    }
                }
            }

            return responseMessage;
        }

        /// <summary>
        /// Builds and sends one request. It picks the cached client and sets Authorization. If
        /// nestingWithParams names a class, it scans the class's non-action columns three times:
        /// body and content-type columns, then header and form fields, then default request headers
        /// and a forced content type. The send blocks on .Result, and every exception is logged and
        /// rethrown.
        /// </summary>
        private HttpResponseMessage RestGenericInternal(ViewModelReferenceType vmRef, string endpoint, string user, string password, string nestingWithParams, HttpMethod httpMethod, out bool base64ReturnStream)
        {
            // Responses default to text. Only a base64returnstream column that evaluates to a bool
            // changes this.
            base64ReturnStream = false;
            try
            {
                // The certificate is resolved from the view model on every call, before the
                // client, because its thumbprint is part of the client cache key.
                var cert = GetClientCert(vmRef);
                if (cert != null)
                {
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("X509 cert used for for endpoint {0}", endpoint), "Eco.Ocl.ActionExecute");
                }
                var c = GetHttpClient(cert, user, password);

                // The nested HttpMethod enum's names match the standard verbs, so ToString gives
                // for example "PATCH" for the System.Net.Http method.
                var requ = new HttpRequestMessage(new System.Net.Http.HttpMethod(httpMethod.ToString()), endpoint);
                if (!string.IsNullOrEmpty(user))
                {
                    // A user of 'bearer' in any casing sends the user text itself as the scheme
                    // with the password as the token, for example 'Bearer abc123'. Any other user
                    // gets Basic with Base64 of 'user:password'; user 'a' and password 'b' give
                    // 'Basic YTpi'.
                    if (user.ToLower() == "bearer")
                        requ.Headers.Authorization = new AuthenticationHeaderValue(user, password);
                    else
                    {
                        requ.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes($"{user}:{password}")));
                    }
                }
                // check if we have a method call input 
                Dictionary<string, string> theValuesForUrlEncoded = null;
                // Without a class name the request has no body, form fields or extra headers
                // beyond Authorization.
                if (!string.IsNullOrEmpty(nestingWithParams))
                {
                    // locate root oclvar 
                    if (!(vmRef.Value as ViewModel.Runtime.ViewModel).AllViewModelClasses.TryGetValue(nestingWithParams, out var vmClass))
                        throw new Exception("Can't find viewmodel class " + nestingWithParams);

                    // Parameters come from the class's current OCL variable. When that variable
                    // exists but holds no object, the view model's RootObject is used instead;
                    // when the variable does not exist, the exception below is thrown.
                    var vmRoot = (vmRef.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName(vmClass.NameOfCurrentVariable_Ocl());
                    if (vmRoot != null)
                    {
                        if (vmRoot.AsObject == null)
                            if ((vmRef.Value as ViewModel.Runtime.ViewModel).RootObject != null)
                                vmRoot = (vmRef.Value as ViewModel.Runtime.ViewModel).RootObject.AsIObject();
                    }
                    if (vmRoot == null)
                        throw new Exception("Can't find the root object for viewmodel class " + nestingWithParams);

                    // Only POST, PUT and PATCH may carry a body. For other verbs, a content,
                    // content-type, HEADER_ or HEADERMINUS_ column with a non-null value throws.
                    var contentIsAllowed = httpMethod == HttpMethod.POST || httpMethod == HttpMethod.PUT || httpMethod == HttpMethod.PATCH;
                    var contentIsUrlEncoded = false;

                    // Maps a value column to its FILENAME_<runtime name> companion.
                    // HandleColumnToRestParam uses the companion to name a multipart file part and
                    // to keep the companion from being sent as a field of its own.
                    var filenameColumns = new Dictionary<ViewModelColumn, ViewModelColumn>();
                    foreach (var col in vmClass.Columns)
                    {
                        if (col.IsAction)
                            continue;

                        // Matched on Name in any casing, not on RuntimeName; a non-bool result
                        // leaves the flag unchanged. The column is not skipped, so the second pass
                        // still treats its value like an ordinary field.
                        if (col.Name.ToLower() == "base64returnstream")
                        {
                            // Every pass evaluates column expressions against the root with the
                            // view model's external variables in scope.
                            var vro = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, col.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                            if (vro != null)
                                if (vro.AsObject is bool)
                                    base64ReturnStream = (bool)vro.AsObject;
                        }

                        // The companion is looked up by runtime name, so a Photo column pairs with
                        // a FILENAME_Photo column.
                        var filenameCol = vmClass.ColumnFromName("FILENAME_" + col.RuntimeName);
                        if (filenameCol != null)
                        {
                            filenameColumns.Add(col, filenameCol);
                        }

                        // STRINGCONTENT and BYTEARRAYCONTENT are case-sensitive prefixes of the
                        // runtime name. The content-type column is any runtime name containing
                        // headerminus_content_type in any casing, such as
                        // HEADERMINUS_Content_Type.
                        var strcont = col.RuntimeName.StartsWith("STRINGCONTENT");
                        var bytecont = col.RuntimeName.StartsWith("BYTEARRAYCONTENT");
                        var ctcont = col.RuntimeName.ToLower().Contains("headerminus_content_type");
                        if (strcont || ctcont || bytecont)
                        {
                            var vro = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, col.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                            if (vro != null)
                            {
                                var val = vro.AsObject;
                                if (val != null)
                                {
                                    if (!contentIsAllowed)
                                        throw new Exception("Content is not allowed with " + httpMethod.ToString());
                                    if (val is string)
                                    {
                                        // A string value on a STRINGCONTENT column becomes the raw
                                        // body. A content-type string only flags url-encoding
                                        // when, trimmed and lowercased, it equals
                                        // application/x-www-form-urlencoded. If several body
                                        // columns have values, the last one in column order
                                        // becomes the body.
                                        if (strcont)
                                            requ.Content = new StringContent(val as string);
                                        else
                                        {
                                            contentIsUrlEncoded = (val as string).ToLower().Trim() == "application/x-www-form-urlencoded";
                                        }
                                    }
                                    else if (val is byte[] && bytecont)
                                    {
                                        // Byte content is only taken from a byte[] value on a
                                        // BYTEARRAYCONTENT column; a byte[] on any other content
                                        // column is ignored in this pass.
                                        requ.Content = new ByteArrayContent(val as byte[]);
                                    }
                                }
                            }
                        }
                    }
                    // If no raw body was set, a url-encoded content type creates the form
                    // dictionary, and the actual body is built from it just before sending.
                    // Otherwise POST, PUT and PATCH get an empty multipart body for the second
                    // pass to fill, while GET stays bodiless.
                    if (requ.Content == null)
                    {
                        if (contentIsUrlEncoded)
                        {
                            theValuesForUrlEncoded = new Dictionary<string, string>();
                        }
                        else
                        { 
                            if (contentIsAllowed)
                                requ.Content = new MultipartFormDataContent();
                        }
                    }

                    // Second pass: every non-action column is evaluated again. Null values are
                    // skipped entirely, so an unset field is never sent as an empty value.
                    foreach (var col in vmClass.Columns)
                    {
                        if (col.IsAction)
                            continue;

                        var vro = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, col.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                        object val = null;
                        if (vro != null)
                            val = vro.AsObject;
                        if (val == null)
                        {
                            continue;
                        }
                        // HEADER_ columns become content headers named by the rest of the runtime
                        // name: HEADER_X_Tag gives 'X_Tag'. An existing header of that name is
                        // replaced. In a url-encoded request the pair goes into the form instead.
                        if (col.RuntimeName.StartsWith("HEADER_"))
                        {
                            var hname = col.RuntimeName.Replace("HEADER_", "");
                            if (!string.IsNullOrEmpty(hname))
                            {
                                if (!contentIsAllowed)
                                    throw new Exception("Content is not allowed with " + httpMethod.ToString());
                                if (theValuesForUrlEncoded != null)
                                {
                                    theValuesForUrlEncoded.Add(hname, val.ToString());
                                }
                                else
                                {
                                    // Content is never null here: non-body verbs already threw
                                    // above, and POST, PUT and PATCH hold either a raw body or the
                                    // multipart body.
                                    if (requ.Content.Headers.Contains(hname))
                                        requ.Content.Headers.Remove(hname);
                                    requ.Content.Headers.Add(hname, val.ToString());
                                }
                            }
                        }
                        else if (col.RuntimeName.StartsWith("HEADERMINUS_"))
                        {
                            // Same as HEADER_, but underscores also become dashes, so
                            // HEADERMINUS_Content_Type gives 'Content-Type' and replaces the
                            // default type of a raw StringContent body.
                            var hname = col.RuntimeName.Replace("HEADERMINUS_", "").Replace("_", "-");
                            if (!string.IsNullOrEmpty(hname))
                            {
                                if (!contentIsAllowed)
                                    throw new Exception("Content is not allowed with " + httpMethod.ToString());
                                if (theValuesForUrlEncoded != null)
                                {
                                    theValuesForUrlEncoded.Add(hname, val.ToString());
                                }
                                else
                                {
                                    if (requ.Content.Headers.Contains(hname))
                                        requ.Content.Headers.Remove(hname);
                                    requ.Content.Headers.Add(hname, val.ToString());
                                }
                            }
                        }
                        else
                        {
                            // A plain column becomes a form field or multipart part under its
                            // runtime name. A column bound to a detail association sends each
                            // item's first-attribute value under '<runtime name>[]': a Tags list
                            // with items 'a' and 'b' gives Tags[] twice. Items whose value is null
                            // are skipped.
                            if (col.DetailAssociation == null)
                            {
                                // Columns named for default request headers also reach this call;
                                // HandleColumnToRestParam keeps them out of multipart bodies by
                                // their Name prefix.
                                HandleColumnToRestParam(vmRef, requ, theValuesForUrlEncoded, vmRoot, filenameColumns, col, val, col.RuntimeName);
                            }
                            else
                            {
                                if (vro is IObjectList)
                                    if (col.DetailAssociation.FirstAttribute_Column != null)
                                    {
                                        var count = 0;
                                        foreach (var item in (vro as IObjectList))
                                        {
                                            // Each item is evaluated with the detail class's first
                                            // attribute column, against the item rather than the
                                            // root.
                                            var vro2 = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(item, col.DetailAssociation.FirstAttribute_Column.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                                            object val2 = null;
                                            if (vro2 != null)
                                                val2 = vro2.AsObject;
                                            if (val2 == null)
                                            {
                                                continue;
                                            }
                                            HandleColumnToRestParam(vmRef, requ, theValuesForUrlEncoded, vmRoot, filenameColumns, col, val2, col.RuntimeName + "[]");
                                            count++;
                                        }
                                    }
                            }
                        }
                    }

                    // Third pass, for request-level headers. It runs after the body is settled, so
                    // FORCEREQUESTCONTENTTYPE can replace the body for a GET.
                    foreach (var col in vmClass.Columns)
                    {
                        if (col.IsAction)
                            continue;

                        // perf insight: this supports config values to be added as headers -> loads of calls to evaluate
                        var vro = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(vmRoot, col.Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                        if (vro != null)
                        {
                            var val = vro.AsObject;
                            if (val != null)
                            {
                                // DEFAULTREQUESTHEADER_ keeps the rest of the name as it is,
                                // replaces any existing header, and silently ignores a rejected
                                // add. Values are added without validation, so they are sent
                                // verbatim.
                                if (col.RuntimeName.StartsWith("DEFAULTREQUESTHEADER_"))
                                {
                                    var hname = col.RuntimeName.Replace("DEFAULTREQUESTHEADER_", "");
                                    if (requ.Headers.Contains(hname))
                                        requ.Headers.Remove(hname);
                                    requ.Headers.TryAddWithoutValidation(hname, val.ToString());
                                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST Request header: {0}", hname), "Eco.Ocl.ActionExecute");
                                }
                                else if (col.RuntimeName.StartsWith("DEFAULTREQUESTHEADERMINUS_"))
                                {
                                    // Underscores become dashes, so
                                    // DEFAULTREQUESTHEADERMINUS_X_Api_Key gives 'X-Api-Key'.
                                    // Unlike the branch above, a rejected add throws; this
                                    // happens, for example, for content header names such as
                                    // Content-Type, which do not belong on request headers.
                                    var hname = col.RuntimeName.Replace("DEFAULTREQUESTHEADERMINUS_", "").Replace("_", "-");
                                    if (!requ.Headers.TryAddWithoutValidation(hname, val.ToString()))
                                    {
                                        throw new Exception("Not able to add header " + hname + " with value " + val.ToString());
                                    }
                                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST Request header: {0}", hname), "Eco.Ocl.ActionExecute");
                                }
                                else if (col.RuntimeName == "FORCEREQUESTCONTENTTYPE")
                                {
                                    // Only for GET: an empty body is attached so that a
                                    // Content-Type header can be sent with the request. For other
                                    // verbs this column has no effect.
                                    if (httpMethod == HttpMethod.GET)
                                    {
                                        requ.Content = new ByteArrayContent(new byte[0]); // empty but not null
                                        // Adding without validation lets media-type strings
                                        // through without parsing them.
                                        requ.Content.Headers.TryAddWithoutValidation("Content-Type", val.ToString());
                                        EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST Content header: Content-Type {0}", val.ToString()), "Eco.Ocl.ActionExecute");
                                    }
                                }
                            }
                        }
                    }


                }

                // Built last, so every url-encoded field from the second pass is included.
                // FormUrlEncodedContent escapes names and values; {a: 'x y'} becomes 'a=x+y'.
                if (theValuesForUrlEncoded != null)
                    requ.Content = new FormUrlEncodedContent(theValuesForUrlEncoded);

                EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST call: {0} {1}", requ.Method, requ.RequestUri), "Eco.Ocl.ActionExecute");

                // The blocking wait wraps a network failure in an AggregateException, which the
                // catch below logs and rethrows.
                var respon = c.SendAsync(requ).Result;

                EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST response Status: {0}", respon.StatusCode), "Eco.Ocl.ActionExecute");

                return respon;
            }
            catch (Exception e)
            {
                // Only the verb and message are logged; 'throw;' rethrows with the original stack.
                EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format(httpMethod.ToString() + " exception " + e.Message), "Eco.Ocl.ActionExecute");
                throw;
            }
        }

        /// <summary>
        /// Places one value into the body being built. byte[] values become multipart file parts,
        /// named with the evaluated FILENAME_ companion when one exists. Other values become string
        /// parts, unless the column is itself a filename companion or its Name starts with
        /// DEFAULTREQUESTHEADER. In a url-encoded request the value is stored as text. With a raw
        /// body the value is dropped.
        /// </summary>
        private static void HandleColumnToRestParam(ViewModelReferenceType vmRef, HttpRequestMessage request, Dictionary<string, string> theValuesForUrlEncoded, IElement rootObject, Dictionary<ViewModelColumn, ViewModelColumn> filenameColumns, ViewModelColumn secondPassCol, object value, string columnnametouse)
        {
            if (request.Content is MultipartFormDataContent)
            {
                if (value is byte[])
                {
                    // The filename expression is evaluated against the root object, not a detail
                    // item, so every item of a detail list gets the same filename.
                    if (filenameColumns.ContainsKey(secondPassCol))
                    {
                        var filename = EcoServiceHelper.GetEcoService<IOclService>((vmRef.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate(rootObject, filenameColumns[secondPassCol].Expression, (vmRef.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList()).GetValue<string>();
                        (request.Content as MultipartFormDataContent).Add(new ByteArrayContent(value as byte[]), columnnametouse, filename);
                        EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST MultiPartContent File: {0} {1}", columnnametouse, filename), "Eco.Ocl.ActionExecute");
                    }
                    else
                    {
                        (request.Content as MultipartFormDataContent).Add(new ByteArrayContent(value as byte[]), columnnametouse);
                        EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST MultiPartContent File: {0}", columnnametouse), "Eco.Ocl.ActionExecute");
                    }
                }
                else
                {
                    if (!filenameColumns.Values.Contains(secondPassCol))
                        if (!secondPassCol.Name.StartsWith("DEFAULTREQUESTHEADER"))
                        {
                            (request.Content as MultipartFormDataContent).Add(new StringContent(value.ToString()), columnnametouse);
                            EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST MultiPartContent : {0}", columnnametouse), "Eco.Ocl.ActionExecute");
                        }
                }
            }
            else if (theValuesForUrlEncoded != null)
            {
                // The form dictionary is keyed by name, so each name can be added only once.
                theValuesForUrlEncoded.Add(columnnametouse, value.ToString());
                EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("REST UrlEncoded : {0}", columnnametouse), "Eco.Ocl.ActionExecute");
            }
        }

        /// <summary>
        /// Builds the envelope from the class named by nestingWithParams and posts it with the
        /// optional client certificate. It returns the XML of the reply's Body element, or the
        /// root's first child when no child is named body. HTTP error replies are still read and
        /// parsed, so SOAP faults come back as text. Unparseable or childless replies return an
        /// &lt;error&gt; document instead of throwing.
        /// </summary>
        public string SoapCall(ViewModelReferenceType vmref, string url, string action, string actionnamespace, string user, string pwd, string nestingWithParams, bool passwordDigest, string SOAPAction)
        {
            try
            {
                // read soapxml from viewmodels
                var soapEnvelopeXml = CreateSoapEnvelope(vmref, action, actionnamespace,
                    user, pwd, nestingWithParams, passwordDigest);

                // create soap webrequest to Web service
                var webRequest = CreateWebRequest(url, SOAPAction);

                // find and install certificate
                var cert = GetClientCert(vmref);
                if (cert != null)
                {
                    // The certificate must be attached before the envelope is written, because
                    // opening the request stream starts the request.
                    webRequest.ClientCertificates.Add(cert);
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("X509 cert installed in SoapCall webrequest {0}", url), "Eco.Ocl.ActionExecute");
                }
                // insert soapenvelope xml into webrequest
                InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);

                // Assigning the value, rather than OR-ing it in, leaves TLS 1.2 as the only
                // enabled protocol for ServicePointManager-based connections across the process.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                // get response
                string r;
                try
                {
                    // The response and reader are disposed by the using blocks. A gzip or deflate
                    // body is decompressed transparently because CreateWebRequest enables
                    // AutomaticDecompression.
                    using (WebResponse FirstResponse = webRequest.GetResponse())
                    {
                        Stream ReceiveStream = FirstResponse.GetResponseStream();
                        using (StreamReader sr = new StreamReader(ReceiveStream))
                        {
                            r = sr.ReadToEnd();
                        }
                        ReceiveStream.Close();
                    }
                }
                catch (WebException we)
                {
                    // Only a protocol error (an HTTP error status) has a response body to read.
                    // Timeouts, name-resolution and connection failures are rethrown.
                    if (we.Status == WebExceptionStatus.ProtocolError)
                        r = new StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                    else
                        throw we;
                }

                // parse result
                XDocument soapResult = null;
                try
                {
                    // The raw reply goes into vSoapResult, if declared, before parsing, so it is
                    // stored even when parsing fails.
                    if ((vmref.Value as ViewModel.Runtime.ViewModel).OclVariableFromName("vSoapResult") != null)
                        (vmref.Value as ViewModel.Runtime.ViewModel).SetOclVariableValueFromName("vSoapResult", r.ToString());

                    soapResult = XDocument.Parse(r);
                }
                catch (Exception e)
                {
                    // vSoapError, if declared, receives the raw reply text rather than this
                    // wrapper, while the caller gets the wrapper with the parser message.
                    string errresstr = "<error>result did not parse as xml<parseerror>" + e.Message + "</parseerror><err>" + r + "</err></error>";
                    if ((vmref.Value as ViewModel.Runtime.ViewModel).OclVariableFromName("vSoapError") != null)
                        (vmref.Value as ViewModel.Runtime.ViewModel).SetOclVariableValueFromName("vSoapError", r.ToString());
                    return errresstr;
                }


                // Body is matched by local name in any casing, so soap:Body, s:Body and an
                // unprefixed Body all match.
                if (soapResult != null && soapResult.Root.HasElements)
                {
                    foreach (XElement x in soapResult.Root.Elements())
                    {
                        if (x.Name.LocalName.ToLower() == "body")
                            return x.ToString();
                    }
                    return soapResult.Root.Elements().First().ToString();
                }
                // Reached when the reply parses but its root has no child elements, for example
                // '<ok/>'.
                return "<error>Service did not return a soap envelope<err>" + r + "</err></error>";
            }
            catch (Exception e)
            {
                EcoSupport.TraceLogConditional(EcoLogSwitches.LogEAL, string.Format("SoapCall exception " + e.Message), "Eco.Ocl.ActionExecute");
                throw;
            }
        }

        /// <summary>
        /// The thumbprint comes from a ClientCertThumbPrint column on the view model's root class,
        /// evaluated against RootObject. Without that column, or when the evaluation returns no
        /// element, no certificate is used. The lookup runs on every call.
        /// </summary>
        private X509Certificate2 GetClientCert(ViewModelReferenceType vmref)
        {
            var thumbprintcol = (vmref.Value as ViewModel.Runtime.ViewModel).RootViewModelClass.ColumnFromName("ClientCertThumbPrint");
            if (thumbprintcol != null)
            {
                var thumbprintv = EcoServiceHelper.GetEcoService<IOclService>((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider).Evaluate((vmref.Value as ViewModel.Runtime.ViewModel).RootObject, thumbprintcol.Expression, (vmref.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());
                if (thumbprintv != null)
                {
                    var thumbprint = thumbprintv.GetValue<string>();
                    return GetTheCert(thumbprint);
                }
            }
            return null;
        }

        /// <summary>
        /// Prepares a POST with a quoted SOAPAction header and an XML content type with UTF-8, and
        /// accepts gzip or deflate with automatic decompression. Certificate revocation checking is
        /// switched off through ServicePointManager, which applies to the whole process.
        /// </summary>
        private HttpWebRequest CreateWebRequest(string url, string action)
        {
            System.Net.ServicePointManager.CheckCertificateRevocationList = false;

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            //work around for Could not create SSL/TLS secure channel
            if (url.ToLower().Contains("https:"))
                if (!webRequest.Host.Contains(":"))
                    webRequest.Host += ":443";

            // Example: action 'urn:GetPrice' is sent as SOAPAction: "urn:GetPrice", and an empty
            // action still sends a pair of quotes.
            webRequest.Headers.Add("SOAPAction", "\"" + action + "\"");
            webRequest.Headers.Add("Accept-Encoding", "gzip;deflate");
            webRequest.UserAgent = "NorviRen";
            webRequest.MediaType = "text/xml";
            webRequest.ContentType = "text/xml;charset=UTF-8";
            webRequest.Accept = "text/xml";
            webRequest.Method = "POST";

            // Sends the process identity's Windows credentials when the server challenges for
            // integrated authentication. The user and password in the SOAP header are separate
            // from these.
            webRequest.UseDefaultCredentials = true;
            webRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            return webRequest;
        }

        /// <summary>
        /// Treats a certificate as self-signed when its subject and issuer names are textually
        /// equal; no signature is checked.
        /// </summary>
        private static bool IsSelfSigned(X509Certificate certificate)
        {
            return certificate.Subject == certificate.Issuer;
        }

        /// <summary>
        /// Prepended whenever the envelope text is written or stored, because XDocument.ToString
        /// leaves out the XML declaration.
        /// </summary>
        private const string _xmlencoding = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        /// <summary>
        /// Assembles the envelope as text: an optional WS-Security header, then a soap:Body that
        /// declares the nsAction prefix for actionnamespace and wraps the parameters in an
        /// nsAction:&lt;action&gt; element. Parsing the text checks that it is well-formed, and a
        /// copy with declaration goes to vSoapDebug if that variable is declared.
        /// </summary>
        private XDocument CreateSoapEnvelope(ViewModelReferenceType vmref, string action, string actionnamespace, string user, string pwd, string nestingWithParams, bool passwordDigest)
        {
            StringBuilder soapHeader = new StringBuilder();

            // if we need SOAP HEADER text (with or without user)
            if (!string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(pwd))
            {
                // A fresh UUID and the UTC time feed both the nonce and the digest. The time is
                // written with second precision and a literal Z.
                DateTime actual = DateTime.Now.ToUniversalTime();
                string uuid = Guid.NewGuid().ToString();
                string str = actual.ToString("yyyy-MM-ddTHH:mm:ssZ");
                string nonce64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(uuid));

                // The digest is SHA-1 over the UTF-8 bytes of UUID text + timestamp + password,
                // sent Base64-encoded; the nonce is Base64 of the UUID text's bytes.
                string pwdDigest = uuid + str + pwd;
                SHA1CryptoServiceProvider hash = new SHA1CryptoServiceProvider();
                byte[] passDigest = hash.ComputeHash(Encoding.UTF8.GetBytes(pwdDigest));
                string pdigest = Convert.ToString(passDigest);

                string passdigest64 = Convert.ToBase64String(passDigest);

                soapHeader.Append("<soap:Header> ");
                soapHeader.Append("  <wsse:Security soap:mustUnderstand=\"1\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:wsu=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd\" > ");
                soapHeader.Append("    <wsse:UsernameToken wsu:Id=\"UsernameToken-123\"  > ");
                // User and plain-text password are escaped for XML. The digest, nonce and
                // timestamp only contain Base64 or timestamp characters.
                soapHeader.Append("      <wsse:Username>" + System.Security.SecurityElement.Escape(user) + "</wsse:Username>");
                // Digest mode sends the digest, nonce and Created; text mode sends the escaped
                // password itself plus Created.
                if (passwordDigest)
                {
                    soapHeader.Append("      <wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest\" >" + passdigest64 + "</wsse:Password>");
                    soapHeader.Append("      <wsse:Nonce EncodingType=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary\">" + nonce64 + "</wsse:Nonce>");
                    soapHeader.Append("      <wsu:Created>" + str + "</wsu:Created>");
                }
                else
                {
                    soapHeader.Append("      <wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\" >" + System.Security.SecurityElement.Escape(pwd) + "</wsse:Password>");
                    soapHeader.Append("      <wsu:Created>" + str + "</wsu:Created>");
                }
                soapHeader.Append("    </wsse:UsernameToken>");
                soapHeader.Append("  </wsse:Security>");
                soapHeader.Append("</soap:Header> ");
            }
            // An empty or unknown nestingWithParams gives no parameters, so the action element is
            // sent empty.
            StringBuilder soapParams = GetParamsForSoapCall(vmref, nestingWithParams);

            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version = '1.0'  encoding='utf-8' ?>");
            sb.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
            sb.Append(soapHeader);
            // Example: action 'GetPrice' with namespace 'urn:shop' yields <soap:Body
            // xmlns:nsAction="urn:shop"><nsAction:GetPrice>...</nsAction:GetPrice></soap:Body>.
            sb.Append("  <soap:Body  xmlns:nsAction=\"" + actionnamespace + "\">");
            sb.Append("    <nsAction:" + action + ">");
            sb.Append(soapParams);
            sb.Append("   </nsAction:" + action + ">");
            sb.Append("  </soap:Body>");
            sb.Append("</soap:Envelope>");

            XDocument soapEnvelop = null;

            try
            {
                soapEnvelop = XDocument.Parse(sb.ToString());
            }
            catch (Exception e)
            {
                // The message carries the parser error and the full envelope text, and the parser
                // exception is kept as the inner exception.
                throw new Exception("SoapEnvelope not valid XML. Check params given!\r\n" + e.Message + "\r\n\r\n" + sb.ToString(), e);
            }

            if ((vmref.Value as ViewModel.Runtime.ViewModel).OclVariableFromName("vSoapDebug") != null)
                (vmref.Value as ViewModel.Runtime.ViewModel).SetOclVariableValueFromName("vSoapDebug", _xmlencoding + soapEnvelop.ToString());

            return soapEnvelop;
        }

        /// <summary>
        /// Resolves the root the same way as the REST path: the current variable, falling back to
        /// RootObject when it holds no object. Unlike the REST path, an unknown class name does not
        /// throw; it just yields no parameters.
        /// </summary>
        private StringBuilder GetParamsForSoapCall(ViewModelReferenceType vmref, string nestingWithParams)
        {
            StringBuilder parametersForSoapCall = new StringBuilder();
            if (!string.IsNullOrEmpty(nestingWithParams))
            {
                if ((vmref.Value as ViewModel.Runtime.ViewModel).AllViewModelClasses.TryGetValue(nestingWithParams, out var vmClass))
                {
                    var vmRoot = (vmref.Value as ViewModel.Runtime.ViewModel).GetOclVariableValueFromName(vmClass.NameOfCurrentVariable_Ocl());
                    if (vmRoot != null)
                    {
                        if (vmRoot.AsObject == null)
                            if ((vmref.Value as ViewModel.Runtime.ViewModel).RootObject != null)
                                vmRoot = (vmref.Value as ViewModel.Runtime.ViewModel).RootObject.AsIObject();
                    }
                    DoSoapCallParamForRoot(vmref, vmRoot, vmClass, parametersForSoapCall);
                }
            }
            return parametersForSoapCall;
        }

        /// <summary>
        /// Writes one XML element per column, in column order, recursing for detail-association
        /// columns. Namespace prefixes come from the root view-model class's string-typed columns
        /// whose runtime names start with 'ns'; each such column's evaluated value is the namespace
        /// URI.
        /// </summary>
        private void DoSoapCallParamForRoot(ViewModelReferenceType vmref, IElement root, ViewModelClass vmc, StringBuilder parametersForSoapCall)
        {
            Dictionary<string, string> namespaces = new Dictionary<string, string>();
            foreach (var c in vmc.ViewModel.RootViewModelClass.Columns)
            {
                if (c.RuntimeName.StartsWith("ns") && c.ExpressionResultType != null && c.ExpressionResultType.ObjectType == typeof(string))
                {
                    namespaces.Add(c.RuntimeName, EcoServiceHelper.GetEcoService<IOclService>((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider)
                        .Evaluate(root, c.Expression, (vmref.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList()).AsObject as string);
                }
            }
            // When Evaluate returns no element the column is skipped. An element holding null is
            // still written, as an empty element.
            foreach (var c in vmc.Columns)
            {
                var vro = EcoServiceHelper.GetEcoService<IOclService>((vmref.Value as ViewModel.Runtime.ViewModel).EcoServiceProvider)
                                .Evaluate(root, c.Expression, (vmref.Value as ViewModel.Runtime.ViewModel).GetIExternalVariableList());

                if (vro != null)
                {
                    string prefix = "nsAction:";
                    string runtimeName = c.RuntimeName;
                    string namespc = "";
                    // Names are split on '_'. With a known prefix, for example ns1_Price where ns1
                    // evaluates to 'urn:p', the element is <ns1:Price xmlns:ns1="urn:p">. With an
                    // unknown first part such as Unit_Price, every underscore is removed and no
                    // prefix is used: <UnitPrice>. A name with no '_' keeps the nsAction prefix:
                    // <nsAction:Price>.
                    string[] s = runtimeName.Split('_');
                    if (s.Count() > 1)
                    {
                        if (namespaces.ContainsKey(s[0]))
                        {
                            prefix = s[0] + ":";
                            runtimeName = runtimeName.Replace(s[0] + "_", "");
                            namespc = " xmlns:" + s[0] + @"=" + '"' + namespaces[s[0]] + @"" + '"';
                        }
                        else
                        {
                            namespc = "";
                            prefix = "";
                            runtimeName = runtimeName.Replace("_", "");
                        }
                    }
                    // Detail columns recurse with the same root object and the detail class's
                    // columns, and wrap the nested output in this column's element.
                    if (c.DetailAssociation != null)
                    {
                        var list = "";
                        StringBuilder sbdet = new StringBuilder();
                        DoSoapCallParamForRoot(vmref, root, c.DetailAssociation, sbdet);
                        list = "<" + prefix + runtimeName + namespc + ">" + sbdet.ToString() + "</" + prefix + runtimeName + ">";
                        parametersForSoapCall.Append(list);
                    }
                    else
                    {
                        var txt = "";
                        if (vro.AsObject != null)
                        {
                            // Values are written with ToString and escaped, so 'A&B' becomes
                            // 'A&amp;B'.
                            txt = System.Security.SecurityElement.Escape(vro.AsObject.ToString());
                        }
                        txt = "<" + prefix + runtimeName + namespc + ">" + txt + "</" + prefix + runtimeName + ">";
                        parametersForSoapCall.Append(txt);
                    }
                }
            }
        }

        #region Helper Methods
        /// <summary>
        /// Writes the declaration plus envelope as UTF-8 bytes, matching the charset in
        /// Content-Type. Opening the request stream starts the request, so headers and certificates
        /// must be set before this call.
        /// </summary>
        private static void InsertSoapEnvelopeIntoWebRequest(XDocument soapEnvelopeXml, HttpWebRequest webRequest)
        {
            using (Stream stream = webRequest.GetRequestStream())
            {
                string xml = _xmlencoding + soapEnvelopeXml.ToString();
                byte[] b = System.Text.Encoding.UTF8.GetBytes(xml);
                stream.Write(b, 0, b.Length);
            }
        }

        /// <summary>
        /// Asks an optional IContextFullHttpClientService from the view model's provider for a
        /// client for the url, user and password. A session is built only when the service returns
        /// an HttpClient, and it is marked WasCreatedByService so closing hands the client back.
        /// Returns null when there is no provider, no service, or no HttpClient.
        /// </summary>
        private RemoteTurnkeySession CheckServiceCreatedHttpClientTurnkeySession(ViewModel.Runtime.ViewModel viewModel, string url, string user, string pwd)
        {
            RemoteTurnkeySession retval = null;
            if (viewModel.EcoServiceProvider != null)
            {
                var service = Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IContextFullHttpClientService>(viewModel.EcoServiceProvider);
                if (service != null)
                {
                    object client;
                    string id;
                    service.RequestHttpClient(url, user, pwd, out client, out id);
                    if (client is HttpClient)
                    {
                        retval = new RemoteTurnkeySession();
                        retval.client = client as HttpClient;
                        retval.createtime = DateTime.Now;
                        retval.id = id;
                        retval.WasCreatedByService = true;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Hands a service-created client back under its session key; nothing happens when there is
        /// no provider or no service.
        /// </summary>
        private void HandleCloseOfServiceCreatedSession(ViewModel.Runtime.ViewModel viewModel, string sessionKey, HttpClient client)
        {
            if (viewModel.EcoServiceProvider != null)
            {
                var service = Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IContextFullHttpClientService>(viewModel.EcoServiceProvider);
                if (service != null)
                {
                    service.CloseHttpClient(sessionKey, client);
                }
            }
        }

        /// <summary>
        /// Tries a service-provided client first. If there is none, an empty user gives an
        /// anonymous cookie session without sending any request, and a non-empty user triggers a
        /// form login. The returned id must be passed to the other RemoteTurnkey methods. A login
        /// that fails without throwing returns text starting 'error: no success on' instead of an
        /// id.
        /// </summary>
        public string RemoteTurnkeyConnectGetSessionKey(ViewModelReferenceType vmref, string url, string user, string pwd)
        {
            var lastError = "";
            var turnkeySession = CheckServiceCreatedHttpClientTurnkeySession(vmref.Value as ViewModel.Runtime.ViewModel, url, user, pwd);
            if (turnkeySession == null)
            {
                if (string.IsNullOrEmpty(user))
                {
                    RemoteTurnkeySession r = new RemoteTurnkeySession();
                    // The anonymous session is stored right here and returns before the shared
                    // registration step below.
                    r.id = System.Guid.NewGuid().ToString();
                    r.createtime = DateTime.Now;
                    r.usedtime = r.createtime;
                    var cookieContainer = new CookieContainer();
                    var handler = new HttpClientHandler() { UseCookies = true, CookieContainer = cookieContainer };
                    r.client = new HttpClient(handler);
                    // BaseAddress gets exactly one trailing slash, so relative paths resolve under
                    // the given path: a URL ending in '/app' or '/app//' both end in '/app/', and
                    // 'api/open' then resolves to '/app/api/open'.
                    r.client.BaseAddress = new Uri(CleanUrl_BaseAddr(url));
                    _RemoteTurnkeySessions.Add(r.id, r);
                    return r.id;
                }
                turnkeySession = CreateSimpleUserPWDRemoteTurnkeySession(vmref.Value as ViewModel.Runtime.ViewModel, url, user, pwd, out lastError);
            }
            if (turnkeySession != null)
            {
                // A service may hand back an id that is already stored; that entry is replaced
                // instead of raising a duplicate-key error.
                if (!_RemoteTurnkeySessions.ContainsKey(turnkeySession.id))
                    _RemoteTurnkeySessions.Add(turnkeySession.id, turnkeySession);
                else
                    _RemoteTurnkeySessions[turnkeySession.id] = turnkeySession;
                return turnkeySession.id;
            }
            return "error: no success on " + url + " " + lastError;
        }

        /// <summary>
        /// Per-session state: the id, the HttpClient whose cookie container carries the login, the
        /// creation time, a usedtime set equal to it when the session is created here, and whether
        /// the client must go back to the service on close.
        /// </summary>
        internal class RemoteTurnkeySession
        {

            internal string id;

            internal DateTime createtime;

            internal DateTime usedtime;

            internal HttpClient client;

            /// <summary>
            /// True only for clients from IContextFullHttpClientService; RemoteTurnkeyCloseSession
            /// uses it to decide whether to call CloseHttpClient.
            /// </summary>
            internal bool WasCreatedByService;
        }

        /// <summary>
        /// Trims whitespace, then every leading and trailing '/', then appends one '/'; ' /app/ '
        /// gives 'app/'.
        /// </summary>
        static string CleanUrl_BaseAddr(string url)
        {
            url = url.Trim();
            url = url.Trim('/');
            return url + "/";
        }
        /// <summary>
        /// Trims whitespace and drops one leading '/' when more text follows: '/api/open' gives
        /// 'api/open', '//x' gives '/x', and '/' stays '/'.
        /// </summary>
        static string CleanUrl_UrlPart(string url)
        {
            url = url.Trim();
            if (url.Length > 1 && url[0] == '/')
                url = url.Substring(1, url.Length - 1);
            return url;
        }

        /// <summary>
        /// Performs a form login. It GETs Account/Login, takes the __RequestVerificationToken value
        /// from the page text, and POSTs it with Email and Password as multipart form data. Cookies
        /// from both responses stay in the client's container, which keeps the session logged in.
        /// Returns null with the status in error when the POST is not 200, and null with an empty
        /// error when no token is found.
        /// </summary>
        private RemoteTurnkeySession CreateSimpleUserPWDRemoteTurnkeySession(ViewModel.Runtime.ViewModel viewModel, string url, string user, string pwd, out string error)
        {
            error = "";
            var cookieContainer = new CookieContainer();
            var handler = new HttpClientHandler() { UseCookies = true, CookieContainer = cookieContainer };
            var c = new HttpClient(handler);
            // The two-minute timeout applies to every later call on this session, not just the
            // login.
            c.Timeout = TimeSpan.FromMinutes(2);
            c.BaseAddress = new Uri(CleanUrl_BaseAddr(url));

            var ep = "Account/Login";
            // 'Account/Login' resolves against BaseAddress, and cookies set by the login form are
            // kept for the POST.
            var loginform = c.GetStringAsync(ep).Result;
            // The page is searched as text. From the token name it takes 210 characters, finds
            // 'value=', skips 7 characters (value plus the opening quote), and reads up to the
            // next quote. Example: '__RequestVerificationToken" type="hidden" value="abc" />'
            // yields 'abc'. A match at index 0 counts as not found.
            var searchfirst = loginform.IndexOf("__RequestVerificationToken");
            if (searchfirst > 0)
            {
                var s2 = loginform.Substring(searchfirst, 210);
                var searchsecond = s2.IndexOf("value=");
                if (searchsecond > 0)
                {
                    s2 = s2.Substring(searchsecond + 7);
                    var s3 = s2.Split('"');
                    if (s3.Length > 0)
                    {
                        var token = s3[0];
                        var formDataContent = new MultipartFormDataContent();
                        // The form field names are fixed: the token, 'Email' for the user and
                        // 'Password'.
                        formDataContent.Add(new StringContent(token), "__RequestVerificationToken");
                        formDataContent.Add(new StringContent(user), "Email");
                        formDataContent.Add(new StringContent(pwd), "Password");
                        var r = c.PostAsync(ep, formDataContent).Result;
                        // HttpClientHandler follows redirects by default, so this checks the
                        // status of the final page reached.
                        if (r.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            RemoteTurnkeySession rtr = new RemoteTurnkeySession();
                            rtr.id = System.Guid.NewGuid().ToString();
                            rtr.createtime = DateTime.Now;
                            rtr.usedtime = rtr.createtime;
                            rtr.client = c;
                            return rtr;
                        }
                        else
                            error = r.StatusCode.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the view model via api/open, trimming the quotes around the returned id, then
        /// posts the action as JSON to api/Action. Only 202 Accepted returns 'ok'; any other status
        /// returns its name. The class name defaults to the second ';'-separated part of vmclassid,
        /// and an actionName of exactly 'Class.Action' overrides it: 'Line.Save' sends class
        /// 'Line', action 'Save'.
        /// </summary>
        public string RemoteTurnkeyExecuteAction(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string actionName)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                // The id is not cached, so every RemoteTurnkey call makes this extra api/open
                // round trip first.
                var vmid = s.client.GetStringAsync("api/open?VMClassId=" + vmclassid + "&ResetServerApp=false&Sync=true").Result.Trim('\"');
                var vmclassname = vmclassid.Split(';')[1];
                var aa = actionName.Split('.');
                if (aa.Count() == 2)
                {
                    vmclassname = aa[0];
                    actionName = aa[1];
                }
                Dictionary<string, string> actionParams = new Dictionary<string, string>();
                actionParams.Add("VMId", vmid);
                actionParams.Add("VMClassName", vmclassname);
                actionParams.Add("Action", actionName);
                actionParams.Add("remote", "InstanceId");
                var json = JsonConvert.SerializeObject(actionParams);

                var r = s.client.PostAsync("api/Action", new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result;
                if (r.StatusCode == System.Net.HttpStatusCode.Accepted)
                {
                    return "ok";
                }
                else
                    return r.StatusCode.ToString();
            }
            return "error: no such session " + sessionKey;
        }


        /// <summary>
        /// Opens the view model, then reads one attribute through api/ReadSingle and returns the
        /// response text unchanged.
        /// </summary>
        public string RemoteTurnkeyGetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                var vmid = s.client.GetStringAsync("api/open?VMClassId=" + vmclassid + "&ResetServerApp=false&Sync=true").Result.Trim('\"');
                var value = s.client.GetStringAsync("api/ReadSingle?vmid=" + vmid + "&vmclassid=" + vmclassid + "&attribute=" + columnName).Result;
                return value;
            }
            return "error: no such session " + sessionKey;
        }


        /// <summary>
        /// A 404 from api/GetVMFile, detected by '404' in the exception or inner exception message,
        /// returns null; any other error is rethrown. An unknown session also returns null, because
        /// a byte[] result has no room for an error text.
        /// </summary>
        public byte[] RemoteTurnkeyGetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                var vmid = s.client.GetStringAsync("api/open?VMClassId=" + vmclassid + "&ResetServerApp=false&Sync=true").Result.Trim('\"');
                try
                {
                    var value = s.client.GetByteArrayAsync("api/GetVMFile?vmid=" + vmid + "&vmclassid=" + vmclassid + "&col=" + columnName).Result;
                    return value;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("404") || (e.InnerException != null && e.InnerException.Message.Contains("404")))
                        return null;
                    throw;
                }
            }
            return null;
        }


        /// <summary>
        /// Posts VMId, VMClassId, Attribute and Value as JSON to api/Update; 202 Accepted gives
        /// 'ok', and any other status returns its name.
        /// </summary>
        public string RemoteTurnkeySetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, string value)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                var vmid = s.client.GetStringAsync("api/open?VMClassId=" + vmclassid + "&ResetServerApp=false&Sync=true").Result.Trim('\"');
                Dictionary<string, string> updateparams = new Dictionary<string, string>();
                updateparams.Add("VMId", vmid);
                updateparams.Add("VMClassId", vmclassid);
                updateparams.Add("Attribute", columnName);
                updateparams.Add("Value", value);
                var json = JsonConvert.SerializeObject(updateparams);
                var r = s.client.PostAsync("api/Update", new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result;
                if (r.StatusCode == System.Net.HttpStatusCode.Accepted)
                {
                    return "ok";
                }
                else
                    return r.StatusCode.ToString();
            }
            return "error: no such session " + sessionKey;
        }

        /// <summary>
        /// Uploads the bytes as a multipart 'file' part whose filename is the column name, with
        /// text parts for filename, target, vmclassid and vmid, using the fixed boundary
        /// '--BOUNDARY--'. 202 Accepted gives 'ok'.
        /// </summary>
        public string RemoteTurnkeySetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, byte[] value)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                var vmid = s.client.GetStringAsync("api/open?VMClassId=" + vmclassid + "&ResetServerApp=false&Sync=true").Result.Trim('\"');

                MultipartFormDataContent content = new MultipartFormDataContent("--BOUNDARY--");
                ByteArrayContent fileContent = new ByteArrayContent(value);

                var filename = columnName;

                content.Add(fileContent, "file", filename);
                content.Add(new StringContent(filename), "filename");
                content.Add(new StringContent(columnName), "target");
                content.Add(new StringContent(vmclassid), "vmclassid");
                content.Add(new StringContent(vmid), "vmid");


                var r = s.client.PostAsync("api/UploadFileMultiPart", content).Result;
                if (r.StatusCode == System.Net.HttpStatusCode.Accepted)
                {
                    return "ok";
                }
                else
                    return r.StatusCode.ToString();
            }
            return "error: no such session " + sessionKey;
        }

        /// <summary>
        /// Removes the session, first handing a service-created client back to its service. After
        /// this the key is unknown, and other RemoteTurnkey calls return 'error: no such session'.
        /// </summary>
        public string RemoteTurnkeyCloseSession(ViewModelReferenceType vmref, string sessionKey)
        {
            if (_RemoteTurnkeySessions.ContainsKey(sessionKey))
            {
                RemoteTurnkeySession s = _RemoteTurnkeySessions[sessionKey];
                if (s.WasCreatedByService)
                {
                    HandleCloseOfServiceCreatedSession(vmref.Value as ViewModel.Runtime.ViewModel, sessionKey, s.client);
                }
                _RemoteTurnkeySessions.Remove(sessionKey);
                return "ok";
            }
            return "error: no such session " + sessionKey;
        }

        /// <summary>
        /// Session table keyed by session id and shared by all RemoteTurnkey methods of this
        /// instance. Entries stay until RemoteTurnkeyCloseSession removes them.
        /// </summary>
        Dictionary<string, RemoteTurnkeySession> _RemoteTurnkeySessions = new Dictionary<string, RemoteTurnkeySession>();
        #endregion

        /// <summary>
        /// Delegates to the view model's own tab-separated export for the named column.
        /// </summary>
        public string GetGridAsTabSepData(ViewModelReferenceType vmref, string columnName)
        {
            return (vmref.Value as ViewModel.Runtime.ViewModel).GetGridDataAsTabSepData(columnName);
        }

        /// <summary>
        /// This nested enum hides System.Net.Http.HttpMethod inside the class, which is why
        /// RestGenericInternal writes out the full type name when creating the request message.
        /// </summary>
        public enum HttpMethod
        {
            GET,
            POST,
            PUT,
            DELETE,
            PATCH,
            HEAD
        }
    }
}
