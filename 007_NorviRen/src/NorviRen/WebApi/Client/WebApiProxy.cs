/*
 * Client-side proxy that turns persistence calls into HTTP POSTs against a Web API server. Each
 * call wraps its inputs in a command-specific args object and serializes it with a cached
 * DataContractSerializer. The request is posted to a relative route named after the command, and
 * the response is deserialized into the expected result type. A non-success response becomes an
 * exception, and the instance-level send also raises Faulted before rethrowing. The constructor
 * fixes the base address and, when credentials are configured, performs a Login call immediately,
 * so a created proxy has already talked to the server.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Threading.Tasks;

using Eco.DataRepresentation;
using Eco.Framework;
using Eco.FrameworkImpl.Ocl;
using Eco.Persistence;
using Eco.Support;
using Eco.Wcf.Common;



namespace NorviRen.WebApi.Client
{
    public class WEBAPIProxy
    {
        /// <summary>
        /// Holds the base address and the 10-minute timeout set in the constructor; every instance
        /// call goes through it.
        /// </summary>
        private HttpClient _client;
        internal WEBAPIProxy(PersistenceMapperWEBAPIClient owner)
        {
            _client = new HttpClient();
            _client.Timeout = new TimeSpan(0, 10, 0);
            var uri = owner.Uri;
            if (string.IsNullOrEmpty(uri)) throw new Exception("Missing url in PersistenceMapperWEBAPIClient");
            if (uri.Length > 1 && (uri[uri.Length-1] != '/')) uri += "/";

            try
            {
                _client.BaseAddress = new Uri(uri);
            }
            catch (Exception ex)
            {
                // A malformed address surfaces here with the offending url in the message, and the
                // original exception is kept as inner.
                throw new Exception("Connect to server " + uri + " failed with " + ex.Message, ex);
            }

            if (!string.IsNullOrEmpty(owner.ServerUserName))
            {
                var loginArgs = new Login_Args { User = owner.ServerUserName, Password = owner.ServerPassword };
                // Runs inside the constructor, so no handler can be attached to Faulted yet; a
                // failed login reaches the caller only as the exception thrown out of
                // construction.
                var res = GenericSend("Login", loginArgs, typeof(Login_Result)) as Login_Result;
            }
        }

        public HttpClient UsedHttpClient => _client;

        internal event EventHandler<EventArgs> Faulted;
        internal void Abort()
        {
        }

        internal bool SeemsOk()
        {
            return true;
        }

        /// <summary>
        /// Entry point for every proxy method below; it adds fault notification around the static
        /// send.
        /// </summary>
        internal WebApiArgsAndResultBase GenericSend(string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            try
            {
                return GenericSend(_client, command, args, typeOnRes);
            }
            catch
            {
                if (Faulted != null)
                    Faulted(this, EventArgs.Empty);
                // A bare throw rethrows the original exception with its stack intact, after
                // listeners have been told.
                throw;
            }
        }

        /// <summary>
        /// Blocking variant: it waits on the POST and on reading the body, so the calling thread is
        /// held for up to the client timeout.
        /// </summary>
        public static WebApiArgsAndResultBase GenericSend(HttpClient client, string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            using (var postStream = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_PostStream"))
            {
                // The serializer is chosen by the runtime type of args, not by the declared base
                // type, so subclass members are written.
                var serializer = GetSerializer(args.GetType());
                serializer.WriteObject(postStream, args);
                // Rewinds the stream after writing; otherwise StreamContent would start reading at
                // the end and send an empty body.
                postStream.Position = 0;
                var dataToSend = new StreamContent(postStream);
                // The post stream stays inside the using until the response has arrived, because
                // StreamContent reads from it while the request is sent.
                var message = client.PostAsync(command, dataToSend).Result;
                if (message.IsSuccessStatusCode)
                {
                    using (var resultStream = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_ResultStream"))
                    {
                        message.Content.CopyToAsync(resultStream).Wait();
                        resultStream.Position = 0;
                        var deserializer = GetSerializer(typeOnRes);
                        // The result type comes from the caller; if the payload does not
                        // deserialize to a WebApiArgsAndResultBase, the as-cast yields null rather
                        // than throwing here.
                        var res = deserializer.ReadObject(resultStream) as WebApiArgsAndResultBase;
                        resultStream.Close();
                        return res;
                    }
                }

                // Failure handling order: a non-empty body is preferred as the message, and only
                // an empty or absent body falls back to the HTTP reason phrase.
                if (message.Content != null)
                {
                    var errormessage = message.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(errormessage))
                    {
                        //Catching exceptions from SQLConnection - to tell the RollbackAndRetry logic that possibly a SQL error has occurred
                        if (errormessage.Contains(typeof(ExceptionWithSQLPassthroughSuspect).Name))
                        {
                            //if we got the correct class-name here we can unwrap the exception
                            throw new ExceptionWithSQLPassthroughSuspect(new Exception(errormessage));
                        }
                        throw new Exception("GenericSend Server returned:" + errormessage);
                    }
                }
                throw new Exception(message.ReasonPhrase);
            }
        }

        /// <summary>
        /// Same protocol and error mapping as the blocking send, but awaits each I/O step instead
        /// of waiting on it.
        /// </summary>
        public static async Task<WebApiArgsAndResultBase> GenericSendAsync(HttpClient client, string command, WebApiArgsAndResultBase args, Type typeOnRes)
        {
            using (var postStream = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_PostStream"))
            {
                var serializer = GetSerializer(args.GetType());
                serializer.WriteObject(postStream, args);
                postStream.Position = 0;

                var dataToSend = new StreamContent(postStream);
                var message = await client.PostAsync(command, dataToSend);
                if (message.IsSuccessStatusCode)
                {
                    using (var resultStream = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GenericSend_ResultStream"))
                    {
                        await message.Content.CopyToAsync(resultStream);
                        resultStream.Position = 0;
                        var deserializer = GetSerializer(typeOnRes);
                        var res = deserializer.ReadObject(resultStream) as WebApiArgsAndResultBase;
                        resultStream.Close();
                        return res;
                    }
                }

                if (message.Content != null)
                {
                    var errormessage = await message.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(errormessage))
                    {
                        //Catching exceptions from SQLConnection - to tell the RollbackAndRetry logic that possibly a SQL error has occurred
                        if (errormessage.Contains(typeof(ExceptionWithSQLPassthroughSuspect).Name))
                        {
                            //if we got the correct class-name here we can unwrap the exception
                            throw new ExceptionWithSQLPassthroughSuspect(new Exception(errormessage));
                        }
                        throw new Exception("GenericSend Server returned:" + errormessage);
                    }
                }
                throw new Exception(message.ReasonPhrase);
            }
        }
        /// <summary>
        /// Cache of one serializer per type; entries are added and never removed, and all access
        /// goes through the lock in GetSerializer.
        /// </summary>
        private static Dictionary<Type, DataContractSerializer> _serilizers = new Dictionary<Type, DataContractSerializer>();
        public static DataContractSerializer GetSerializer(Type type)
        {
            // The lock covers both lookup and insert, so two threads asking for a new type cannot
            // both add it and make Dictionary.Add throw on the duplicate key.
            lock (_serilizers)
            {
                DataContractSerializer res;
                if (_serilizers.TryGetValue(type, out res))
                    return res;

                // Settings are built once, on the first cache miss, and then shared by every
                // serializer created afterwards.
                if (_settings == null)
                {
                    _settings = new DataContractSerializerSettings();
                    _settings.KnownTypes = KnownTypesHelper.GetKnownTypes(null);
                    // int.MaxValue lifts the serializer's cap on how many objects one graph may
                    // contain, which large datablocks could otherwise exceed.
                    _settings.MaxItemsInObjectGraph = int.MaxValue;
                    _settings.PreserveObjectReferences = true; //turned on, else it cannot deserialize a data-bound control
                    _settings.SerializeReadOnlyTypes = false;
                    // Unknown incoming members are dropped instead of being kept for
                    // round-tripping.
                    _settings.IgnoreExtensionDataObject = true;
                }
                res = new DataContractSerializer(type, _settings);

                _serilizers.Add(type, res);
                return res;
            }
        }

        internal SyncVersion CurrentSyncVersion()
        {
            // Each proxy method follows the same pattern: fill an args object, send it under a
            // command name that matches the method, and copy fields out of the typed result.
            var args = new CurrentSyncVersion_Args{};
            var res = GenericSend("CurrentSyncVersion", args, typeof(CurrentSyncVersion_Result)) as CurrentSyncVersion_Result;
            return res.SyncVersion;
        }

        internal void Fetch(ObjectIdList idList, int[] memberIdList, FetchStrategy fetchStrategy, out Datablock datablock)
        {
            var args = new Fetch_Args{IdList = idList, MemberIdList = memberIdList, FetchStrategy = fetchStrategy};
            // A null or mismatched result makes the later field access throw, because the as-cast
            // above yields null in that case.
            var res = GenericSend("Fetch", args, typeof(Fetch_Result)) as Fetch_Result;
            datablock = res.Datablock;
        }

        internal void FetchIDListWithCondition(AbstractCondition condition, int maxResults, int offset, out ObjectIdList result)
        {
            // MaxResults and Offset are passed to the server unchanged; this proxy itself does no
            // paging.
            var args = new FetchIDListWithCondition_Args{Condition = condition, MaxResults = maxResults, Offset = offset};
            var res = GenericSend("FetchIDListWithCondition", args, typeof(FetchIDListWithCondition_Result)) as FetchIDListWithCondition_Result;
            result = res.Result;
        }

        internal void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
        {
            var args = new GetChangesSince_Args{SyncVersion = syncVersion, ExcludeList = excludeList};
            // Returns both the changes and the server's last sync version, so the caller can use
            // that version as the starting point of its next request.
            var res = GenericSend("GetChangesSince", args, typeof(GetChangesSince_Result)) as GetChangesSince_Result;
            changes = res.Changes;
            lastSyncVersion = res.LastSyncVersion;
        }

        internal bool SupportsSync()
        {
            var args = new SupportsSync_Args{};
            var res = GenericSend("SupportsSync", args, typeof(SupportsSync_Result)) as SupportsSync_Result;
            return res.SupportsSync;
        }

        internal DateTime TimeForVersion(int version)
        {
            var args = new TimeForVersion_Args{Version = version};
            var res = GenericSend("TimeForVersion", args, typeof(TimeForVersion_Result)) as TimeForVersion_Result;
            return res.TimeForVersion;
        }
        internal void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            var args = new Update_Args{Datablock = datablock, Precondition = precondition};
            // One round trip returns four outputs: the id translation list, the new version, the
            // sync version and the update result, all unpacked from a single Update_Result.
            var res = GenericSend("Update", args, typeof(Update_Result)) as Update_Result;
            translationList = res.TranslationList;
            version = res.Version;
            syncVersion = res.SyncVersion;
            result = res.Result;
        }

        internal void VersionForTime(DateTime clockTime, out int version)
        {
            var args = new VersionForTime_Args{ClockTime = clockTime};
            var res = GenericSend("VersionForTime", args, typeof(VersionForTime_Result)) as VersionForTime_Result;
            version = res.Version;
        }

        internal void FetchDataBlockWithCondition(AbstractCondition condition, int maxResults, int offset, out Datablock result)
        {
            // Same condition and paging arguments as FetchIDListWithCondition, but the server
            // returns a full Datablock instead of only ids.
            var args = new FetchDataBlockWithCondition_Args{Condition = condition, MaxResults = maxResults, Offset = offset};
            var res = GenericSend("FetchDataBlockWithCondition", args, typeof(FetchDataBlockWithCondition_Result)) as FetchDataBlockWithCondition_Result;
            result = res.Result;
        }

        /// <summary>
        /// Null until GetSerializer first misses the cache; it is only assigned while that method's
        /// lock is held.
        /// </summary>
        private static DataContractSerializerSettings _settings;
    }
}
