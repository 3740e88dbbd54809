/*
 * Client-side proxy that sends persistence operations to a web API server as XML-serialized
 * request objects and turns the replies back into result objects. Each operation method builds an
 * *_Args object, posts it through GenericSend to a relative path named after the operation, and
 * unpacks fields of the matching *_Result. GenericSend serializes with DataContractSerializer
 * instances that are cached per type and share one settings object. It converts non-success HTTP
 * replies into exceptions, and the instance overload also raises Faulted before rethrowing. The
 * constructor fixes the base address and, when a server user name is configured, performs a Login
 * call before the proxy is returned.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Eco.Persistence;
using Eco.FrameworkImpl.Ocl;

namespace NorviRen.WebApi.Client
{
    public class WEBAPIProxy
    {
        /// <summary>
        /// One client per proxy, shared by every call; BaseAddress is set once in the constructor.
        /// </summary>
        HttpClient _client;
        /// <summary>
        /// Created on first use inside GetSerializer's lock and shared by every cached serializer.
        /// </summary>
        static DataContractSerializerSettings _settings;

        /// <summary>
        /// Throws when owner.Uri is empty or not a valid absolute URI. When a server user name is
        /// set, it also throws when the Login call fails.
        /// </summary>
        internal WEBAPIProxy(PersistenceMapperWEBAPIClient owner)
        {
            _client = new HttpClient();
            // Each request may run up to ten minutes before HttpClient cancels it.
            _client.Timeout = new TimeSpan(0, 10, 0);//default 100 sec
            var url = owner.Uri;
            if (string.IsNullOrEmpty(url))
                throw new Exception("Missing url in PersistenceMapperWEBAPIClient");
            if (url.Length > 1 && url[url.Length - 1] != '/')
                url += '/';
            try
            {
                _client.BaseAddress = new Uri(url);
            }
            catch (Exception e)
            {
                throw new Exception("Connect to server " + url + " failed with " + e.Message, e);
            }
            //check for login
            if (!string.IsNullOrEmpty(owner.ServerUserName))
            {
                // Only a failure matters here: an error status throws out of the constructor
                // through GenericSend, before any handler can have been attached to Faulted.
                var resLogin = GenericSend("Login", new Login_Args()
                {
                    User = owner.ServerUserName,
                    Password = owner.ServerPassword
                }, typeof(Login_Result)) as Login_Result;
            }
        }

        public HttpClient UsedHttpClient
        {
            get { return _client; }
        }

        /// <summary>
        /// Raised by the instance GenericSend whenever a send throws, before the exception
        /// propagates.
        /// </summary>
        internal event EventHandler<EventArgs> Faulted;
        internal void Abort()
        {
        }

        internal bool SeemsOk() => true;

        /// <summary>
        /// Sends through this proxy's client; any exception, whether from HTTP or serialization,
        /// first raises Faulted and is then rethrown unchanged.
        /// </summary>
        internal WebApiArgsAndResultBase GenericSend(string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            try
            {
                return GenericSend(_client, command, args, typeOnRes);
            }
            catch
            {
                Faulted?.Invoke(this, EventArgs.Empty);
                throw;
            }
        }

        /// <summary>
        /// Posts args to command, a path relative to client.BaseAddress, and blocks until the reply
        /// is read. args is written with the serializer for its runtime type and the reply is read
        /// with the one for typeOnRes. A reply of another type comes back as null.
        /// </summary>
        public static WebApiArgsAndResultBase GenericSend(HttpClient client, string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            using (var postStream = Eco.Support.ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_PostStream"))
            {
                var ser = GetSerializer(args.GetType());
                ser.WriteObject(postStream, args);
                // Rewinds the stream so StreamContent sends the serialized bytes from the start
                // rather than nothing.
                postStream.Position = 0;
                var x = new StreamContent(postStream);
                // .Result blocks the calling thread; GenericSendAsync is the non-blocking form.
                var message = client.PostAsync(command, x).Result;
                if (message.IsSuccessStatusCode)
                {
                    using (var resultStream = Eco.Support.ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_ResultStream"))
                    {
                        message.Content.CopyToAsync(resultStream).Wait();
                        // Rewound for the same reason before the serializer reads it.
                        resultStream.Position = 0;
                        var deser = GetSerializer(typeOnRes);
                        var res = deser.ReadObject(resultStream) as WebApiArgsAndResultBase;
                        resultStream.Close();
                        return res;
                    }
                }
                else
                {
                    if (message.Content != null)
                    {
                        var errormessage = message.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(errormessage))
                        {
                            // The server's error text is matched on the exception type's name, so
                            // that specific exception is rebuilt on the client, with the text as
                            // its inner exception's message.
                            if (errormessage.Contains(nameof(ExceptionWithSQLPassthroughSuspect)))
                            {
                                throw new ExceptionWithSQLPassthroughSuspect(new Exception(errormessage));
                            }
                            throw new Exception("GenericSend Server returned:" + errormessage);
                        }
                    }
                    // With no body text, only the HTTP reason phrase is reported.
                    throw new Exception(message.ReasonPhrase);
                }
            }
        }

        /// <summary>
        /// Same steps and error handling as GenericSend, but awaits the post and the reads instead
        /// of blocking; being static, it raises no Faulted event.
        /// </summary>
        public static async Task<WebApiArgsAndResultBase> GenericSendAsync(HttpClient client, string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            using (var postStream = Eco.Support.ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_PostStream"))
            {
                var ser = GetSerializer(args.GetType());
                ser.WriteObject(postStream, args);
                postStream.Position = 0;
                var dataToSend = new StreamContent(postStream);

                var message = await client.PostAsync(command, dataToSend);

                if (message.IsSuccessStatusCode)
                {
                    using (var resultStream = Eco.Support.ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_ResultStream"))
                    {
                        await message.Content.CopyToAsync(resultStream);
                        resultStream.Position = 0;

                        var deser = GetSerializer(typeOnRes);
                        var res = deser.ReadObject(resultStream) as WebApiArgsAndResultBase;
                        resultStream.Close();
                        return res;
                    }
                }
                else
                {
                    if (message.Content != null)
                    {
                        var errormessage = await message.Content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(errormessage))
                        {
                            if (errormessage.Contains(nameof(ExceptionWithSQLPassthroughSuspect)))
                            {
                                throw new ExceptionWithSQLPassthroughSuspect(new Exception(errormessage));
                            }
                            throw new Exception("GenericSend Server returned:" + errormessage);
                        }
                    }
                    throw new Exception(message.ReasonPhrase);
                }
            }
        }

        /// <summary>
        /// Serializer cache keyed by the type being written or read, guarded by a lock on the
        /// dictionary itself.
        /// </summary>
        static Dictionary<Type, DataContractSerializer> _serilizers = new Dictionary<Type, DataContractSerializer>();
        public static DataContractSerializer GetSerializer(Type type)
        {
            // The lock covers both lookup and creation, so two threads asking for the same type
            // never add it twice.
            lock (_serilizers)
            {
                DataContractSerializer res;
                if (_serilizers.TryGetValue(type, out res))
                    return res;
                if (_settings == null)
                {
                    _settings = new DataContractSerializerSettings();
                    // Known types are registered so that polymorphic members of the argument and
                    // result objects can be written and read.
                    _settings.KnownTypes = NorviRen.Persistence.KnownTypesHelper.GetKnownTypes(null);
                    _settings.MaxItemsInObjectGraph = int.MaxValue;
                    // Keeps shared references and cycles in the object graph intact across the
                    // wire, with no limit on the number of objects.
                    _settings.PreserveObjectReferences = true;
                    _settings.SerializeReadOnlyTypes = false;
                    _settings.IgnoreExtensionDataObject = true;
                }
                res = new DataContractSerializer(type, _settings);
                _serilizers.Add(type, res);
                return res;
            }
        }

        /// <summary>
        /// Each method below follows one pattern: fill the *_Args object, send it under the command
        /// name matching the method, and copy fields of the *_Result back. A reply that is not the
        /// expected result type makes the cast yield null, and the field access then throws
        /// NullReferenceException.
        /// </summary>
        internal SyncVersion CurrentSyncVersion()
        {
            var args = new CurrentSyncVersion_Args();
            var result = (GenericSend("CurrentSyncVersion", args, typeof(CurrentSyncVersion_Result)) as CurrentSyncVersion_Result);
            return result.SyncVersion;
        }

        internal void Fetch(Eco.DataRepresentation.ObjectIdList idList, int[] memberIdList, Eco.Framework.FetchStrategy fetchStrategy, out Eco.DataRepresentation.Datablock datablock)
        {
            var args = new Fetch_Args()
            {
                IdList = idList,
                MemberIdList = memberIdList,
                FetchStrategy = fetchStrategy,
            };
            var result = (GenericSend("Fetch", args, typeof(Fetch_Result)) as Fetch_Result);
            datablock = result.Datablock;
        }

        /// <summary>
        /// maxResults and offset are passed through to the server for paging the matching IDs.
        /// </summary>
        internal void FetchIDListWithCondition(AbstractCondition condition, int maxResults, int offset, out Eco.DataRepresentation.ObjectIdList result)
        {
            var args = new FetchIDListWithCondition_Args()
            {
                Condition = condition,
                MaxResults = maxResults,
                Offset = offset,
            };
            var rescall = (GenericSend("FetchIDListWithCondition", args, typeof(FetchIDListWithCondition_Result)) as FetchIDListWithCondition_Result);
            result = rescall.Result;
        }

        /// <summary>
        /// excludeList is sent along with the start version; the changes and the new last sync
        /// version come back through the out parameters.
        /// </summary>
        internal void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
        {
            var args = new GetChangesSince_Args()
            {
                SyncVersion = syncVersion,
                ExcludeList = excludeList,
            };
            var res = (GenericSend("GetChangesSince", args, typeof(GetChangesSince_Result)) as GetChangesSince_Result);
            changes = res.Changes;
            lastSyncVersion = res.LastSyncVersion;
        }

        internal bool SupportsSync()
        {
            var args = new SupportsSync_Args();
            var result = (GenericSend("SupportsSync", args, typeof(SupportsSync_Result)) as SupportsSync_Result);
            return result.SupportsSync;
        }

        internal DateTime TimeForVersion(int version)
        {
            var args = new TimeForVersion_Args()
            {
                Version = version,
            };
            var result = (GenericSend("TimeForVersion", args, typeof(TimeForVersion_Result)) as TimeForVersion_Result);
            return result.TimeForVersion;
        }

        /// <summary>
        /// Sends the datablock with its precondition; the server's ID translations, new version,
        /// sync version and update result are returned through the out parameters.
        /// </summary>
        internal void Update(Eco.DataRepresentation.Datablock datablock, UpdatePrecondition precondition, out Eco.DataRepresentation.IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            var args = new Update_Args()
            {
                Datablock = datablock,
                Precondition = precondition
            };
            var res = (GenericSend("Update", args, typeof(Update_Result)) as Update_Result);
            translationList = res.TranslationList;
            version = res.Version;
            syncVersion = res.SyncVersion;
            result = res.Result;
        }

        internal void VersionForTime(DateTime clockTime, out int version)
        {
            var args = new VersionForTime_Args()
            {
                ClockTime = clockTime,
            };
            var res = (GenericSend("VersionForTime", args, typeof(VersionForTime_Result)) as VersionForTime_Result);
            version = res.Version;
        }

        internal void FetchDataBlockWithCondition(AbstractCondition condition, int maxResults, int offset, out Eco.DataRepresentation.Datablock result)
        {
            var args = new FetchDataBlockWithCondition_Args()
            {
                Condition = condition,
                MaxResults = maxResults,
                Offset = offset,
            };
            var res = (GenericSend("FetchDataBlockWithCondition", args, typeof(FetchDataBlockWithCondition_Result)) as FetchDataBlockWithCondition_Result);
            result = res.Result;
        }
    }
}
