/*
 * Exposes a typed persistence mapper provider as a WCF service that uses the asynchronous
 * Begin/End pattern, while doing all the work synchronously. Register builds and opens a
 * ServiceHost, adding a basic HTTP endpoint with raised size limits only when the host has no
 * endpoints, and sets a custom serializer behaviour on every endpoint's contract. Each Begin
 * method packs its arguments into a CompletedAsyncResult, invokes the callback at once and
 * returns. The matching End method unpacks them, borrows a mapper from the provider, runs the call
 * inside a PersistenceTiming scope and returns the mapper in a finally. Failures are reported to
 * the provider and then rethrown.
 */
using System;
using System.ServiceModel;
using Eco.Wcf.Common;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Framework;
using System.Xml;
using System.ServiceModel.Activation;
using Eco.Services;
using System.ServiceModel.Description;

namespace Eco.Wcf.Server
{
    /// <summary>
    /// Passed to CheckSecurityContext handlers before each mapper is taken, carrying the caller's
    /// WCF security context for the current operation.
    /// </summary>
    public class CheckSecurityContextArgs : EventArgs
    {
        public ServiceSecurityContext ServiceSecurityContext;
    }

    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PersistenceMapperProviderWCF<T> : IPersistenceMapperWCF
        where T : PersistenceMapperProvider
    {
        /// <summary>
        /// Uses int.MaxValue as the size limit, so a binding added here accepts messages and
        /// buffers of any size an int can express.
        /// </summary>
        public static ServiceHost Register(Type t, string uri)
        {
            return Register(t, uri, int.MaxValue);
        }

        /// <summary>
        /// Uses the uri both as the host's base address and as the address of any endpoint added
        /// here. The returned host is already open, and the caller owns closing it.
        /// </summary>
        public static ServiceHost Register(Type t, string uri, int maxReceivedMessageSize)
        {
            ServiceHost host;
            Uri uri1 = new Uri(uri);
            host = new ServiceHost(t, uri1);
            // Check to see if the service host already has a ServiceEndpoint implementing the service contract.
            if (!((host.Description != null) && (host.Description.Endpoints != null)) || host.Description.Endpoints.Count == 0)
            {
                // Builds the default binding only for a host without endpoints, so endpoints
                // already present in the host's description keep their own binding settings.
                BasicHttpBinding binding = new BasicHttpBinding();
                binding.MaxReceivedMessageSize = maxReceivedMessageSize;
                binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                // A BasicHttpBinding in buffered transfer mode needs MaxBufferSize to equal
                // MaxReceivedMessageSize, so both take the same value.
                binding.MaxBufferSize = maxReceivedMessageSize;
                // A pool size of zero stops WCF from pooling message buffers.
                binding.MaxBufferPoolSize = 0;

                host.AddServiceEndpoint(typeof(IPersistenceMapperWCF), binding, uri1);
            }
            // Runs over every endpoint, whether configured or added above. It must happen before
            // Open, because the service description cannot be changed once the host is open.
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
            {
                EcoWCFPMapperSerializerOperationBehaviour.SetDataContractSerializerBehavior(endpoint.Contract);
            }
            host.Open();
            return host;
        }

        /// <summary>
        /// Caches the "&lt;runtime type name&gt;_" part of the timing label. The identity part is
        /// recomputed on every call.
        /// </summary>
        private string _TypeNamePrefix;
        /// <summary>
        /// Builds the label prefix for PersistenceTiming. For a runtime type named Svc and a caller
        /// whose identity name is u1, Fetch is timed as "Svc_u1_Fetch". When there is no operation
        /// context, security context or identity, the label becomes "Svc_???_Fetch".
        /// </summary>
        private string TypeNamePrefix()
        {
            if (string.IsNullOrEmpty(_TypeNamePrefix))
            {
                // No need to lock, fine any thread sets the value
                _TypeNamePrefix = GetType().Name + "_";
            }
            if (OperationContext.Current != null && OperationContext.Current.ServiceSecurityContext != null && OperationContext.Current.ServiceSecurityContext.PrimaryIdentity != null)
                return _TypeNamePrefix + OperationContext.Current.ServiceSecurityContext.PrimaryIdentity.Name + "_";
            else
                return _TypeNamePrefix + "???_";
        }

        /// <summary>
        /// Raised on every GetPMapper call before a mapper is taken. If a handler throws, the End
        /// method logs and rethrows the exception, and no mapper is taken that would need
        /// returning.
        /// </summary>
        public event EventHandler<CheckSecurityContextArgs> CheckSecurityContext;

        /// <summary>
        /// Asked for again on each access, through a provider looked up by typeof(T). Nothing is
        /// kept in a field.
        /// </summary>
        ITypeSystemService tss
        {
            get { return GetPersistenceMapperProvider().GetTypeSystemService(true); }
        }

        /// <summary>
        /// Looks the provider up by the generic argument on each call, so this class holds no
        /// reference to a provider instance.
        /// </summary>
        private PersistenceMapperProvider GetPersistenceMapperProvider()
        {
            return PersistenceMapperProvider.GetInstance(typeof(T));
        }

        /// <summary>
        /// Forwards failures to the provider's exception reporting. wasInWrite is true only for
        /// Update, which tells write failures apart from reads.
        /// </summary>
        private void LoggOpportunity(Exception e, bool wasInWrite, string operation)
        {
            GetPersistenceMapperProvider().ReportPSServerEncounteredException(e, wasInWrite, operation);
        }

        /// <summary>
        /// Every mapper obtained here must be handed back through ReturnPMapper. That is why each
        /// End method calls this before its inner try, so the finally runs only when a mapper was
        /// actually obtained.
        /// </summary>
        private IPersistenceMapper GetPMapper()
        {
            if(CheckSecurityContext != null)
                CheckSecurityContext(this, new CheckSecurityContextArgs() { ServiceSecurityContext = OperationContext.Current.ServiceSecurityContext });
            return GetPersistenceMapperProvider().GetPersistenceMapper(tss);
        }

        private void ReturnPMapper(IPersistenceMapper pmapper)
        {
            GetPersistenceMapperProvider().ReturnPersistenceMapper(pmapper);
        }

        /// <summary>
        /// Records only the arguments. The callback runs synchronously before this returns, and the
        /// fetch itself happens in EndFetch.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginFetch(ObjectIdList idList, int[] memberIdList, FetchStrategy fetchStrategy, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForFetch>(new ParamsForFetch { IdList = idList, MemberIdList = memberIdList, FetchStrategy = fetchStrategy}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }
        Datablock IPersistenceMapperWCF.EndFetch(IAsyncResult result)
        {
            try
            {
                // The result must be the object BeginFetch created, because the parameters travel
                // only inside it.
                var param = (result as CompletedAsyncResult<ParamsForFetch>).Data;
                var pmapper = GetPMapper();
                try
                {
                    // The timing scope is disposed even when Fetch throws. The sizes are filled in
                    // only after a successful fetch and before the scope closes.
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "Fetch"))
                    {
                        Datablock block;
                        pmapper.Fetch(param.IdList, out block, param.MemberIdList, param.FetchStrategy);
                        // Records how many object ids were requested next to how many came back.
                        timing.InputSize = param.IdList.Count;
                        timing.ResultSize = block.Count;
                        return block;
                    }
                }
                finally { ReturnPMapper(pmapper); }

            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "Fetch");
                throw;
            }
        }

        /// <summary>
        /// Stores the condition and paging values for EndFetchIDListWithCondition, which does the
        /// query.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginFetchIDListWithCondition(AbstractCondition condition, int maxResults, int offset, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForFetchIDListWithCondition>(new ParamsForFetchIDListWithCondition { Condition = condition, MaxResults = maxResults, Offset = offset}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }
        ObjectIdList IPersistenceMapperWCF.EndFetchIDListWithCondition(IAsyncResult result)
        {
            try
            {
                var param = (result as CompletedAsyncResult<ParamsForFetchIDListWithCondition>).Data;
                var pmapper = GetPMapper();
                try
                {
                    ObjectIdList list;
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "FetchIDListWithCondition"))
                    {
                        // maxResults and offset pass straight through to the mapper unchanged, so
                        // any limit or paging rules are the mapper's.
                        pmapper.FetchIDListWithCondition(param.Condition, out list, param.MaxResults, param.Offset);
                        // A condition query has no input count, so the condition itself is
                        // recorded with the timing instead.
                        timing.Condition = param.Condition;
                        timing.ResultSize = list.Count;
                        return list;
                    }
                }
                finally { ReturnPMapper(pmapper);  }
            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "FetchIDListWithCondition");
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the id list query, but wrapped in a separate parameter type so that
        /// the End method's cast matches only its own Begin.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginFetchDatablockWithCondition(AbstractCondition condition, int maxResults, int offset, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForFetchDatablockListWithCondition>(new ParamsForFetchDatablockListWithCondition { Condition = condition, MaxResults = maxResults, Offset = offset}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }


        Datablock IPersistenceMapperWCF.EndFetchDatablockWithCondition(IAsyncResult result)
        {
            try
            {
                var param = (result as CompletedAsyncResult<ParamsForFetchDatablockListWithCondition>).Data;
                var pmapper = GetPMapper();
                try
                {
                    Datablock dblock;
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "FetchDatablockWithCondition"))
                    {
                        // Returns the full datablock for the matching objects, not just their ids.
                        pmapper.FetchDatablockWithCondition(param.Condition, out dblock, param.MaxResults, param.Offset);
                        timing.Condition = param.Condition;
                        timing.ResultSize = dblock.Count;
                        return dblock;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "FetchDatablockWithCondition");
                throw;
            }
        }

        /// <summary>
        /// Captures the clock time, which EndVersionForTime turns into a version number.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginVersionForTime(DateTime clockTime, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForVersionForTime>(new ParamsForVersionForTime { ClockTime = clockTime}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }
        int IPersistenceMapperWCF.EndVersionForTime(IAsyncResult result)
        {
            try
            {
                var param = (result as CompletedAsyncResult<ParamsForVersionForTime>).Data;
                var pmapper = GetPMapper();
                try
                {
                    // Only the duration is timed here, because a version number has no size to
                    // record.
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "VersionForTime"))
                    {
                        int version;
                        pmapper.VersionForTime(param.ClockTime, out version);
                        return version;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "VersionForTime");
                throw;
            }
        }

        /// <summary>
        /// Captures the version number, which EndTimeForVersion maps back to a point in time.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginTimeForVersion(int version, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForTimeForVersion>(new ParamsForTimeForVersion { Version = version}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }

        DateTime IPersistenceMapperWCF.EndTimeForVersion(IAsyncResult result)
        {
            try
            {
                var param = (result as CompletedAsyncResult<ParamsForTimeForVersion>).Data;
                var pmapper = GetPMapper();
                try
                {
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "TimeForVersion"))
                    {
                    DateTime time;
                    pmapper.TimeForVersion(param.Version, out time);
                    return time;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "TimeForVersion");
                throw;
            }
        }

        /// <summary>
        /// Needs no parameters. The empty payload is never read by EndSupportsSync.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginSupportsSync(AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<string>("") { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }

        /// <summary>
        /// Still borrows a whole mapper from the provider just to read its SupportsSync flag, and
        /// returns it in the finally.
        /// </summary>
        bool IPersistenceMapperWCF.EndSupportsSync(IAsyncResult result)
        {
            try
            {
                var pmapper = GetPMapper();
                try
                {
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "SupportsSync"))
                    {
                        return pmapper.SupportsSync;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e)
            {
                LoggOpportunity(e, false, "SupportsSync");
                throw;
            }
        }

        IAsyncResult IPersistenceMapperWCF.BeginUpdate(Datablock datablock, UpdatePrecondition precondition, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForUpdate>(new ParamsForUpdate { Datablock = datablock, Precondition = precondition}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }
        /// <summary>
        /// Subclasses return true to send updates through UpdateOverride instead of straight to the
        /// mapper.
        /// </summary>
        protected virtual bool CheckUpdateOverride()
        {
            return false;
        }
        /// <summary>
        /// The base version only throws, so any subclass whose CheckUpdateOverride returns true
        /// must override this. It receives the borrowed mapper and must set all four out values.
        /// </summary>
        protected virtual void UpdateOverride(IPersistenceMapper originalpmapper, Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            throw new Exception("if CheckUpdateOverride return true this UpdateOverride must be overriden");
        }
        ResultFromEndUpdate IPersistenceMapperWCF.EndUpdate(IAsyncResult result)
        {
            try
            {
                // Declared outside the inner try so they stay assigned after the finally has
                // returned the mapper. The reply is then built after the mapper is back with the
                // provider.
                IdTranslationList translationList;
                int version;
                SyncVersion syncVersion;
                UpdateResult finalresult;
                var pmapper = GetPMapper();
                try
                {
                    var param = (result as CompletedAsyncResult<ParamsForUpdate>).Data;
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "Update"))
                    {
                        if (CheckUpdateOverride())
                        {
                            UpdateOverride(pmapper, param.Datablock, param.Precondition, out translationList, out version, out syncVersion, out finalresult);
                        }
                        else
                        {
                            pmapper.Update(param.Datablock, param.Precondition, out translationList, out version, out syncVersion, out finalresult);
                        }
                        // Set only after a successful update, so a failed update closes its timing
                        // without an input size.
                        timing.InputSize = param.Datablock.Count;
                    }
                }
                finally { ReturnPMapper(pmapper); }

                return new ResultFromEndUpdate { translationList = translationList, version = version, syncVersion = syncVersion, updateResult = finalresult };
            }
            catch (Exception e) 
            {
                // The only operation reported as a write failure.
                LoggOpportunity(e, true, "Update");
                throw;
            }
        }

        /// <summary>
        /// Stores the starting sync version and the versions to exclude, for EndGetChangesSince.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginGetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<ParamsForGetChangesSince>(new ParamsForGetChangesSince { SyncVersion = syncVersion, ExcludeList = excludeList}) { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }

        ResultFromGetChanges IPersistenceMapperWCF.EndGetChangesSince(IAsyncResult result)
        {
            try
            {
                var pmapper = GetPMapper();
                try
                {
                    var param = (result as CompletedAsyncResult<ParamsForGetChangesSince>).Data;
                    DBChangeCollection changes;
                    SyncVersion lastSyncVersion;
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "GetChangesSince"))
                    {
                        // Returns both the changes and the last sync version they reach. A caller
                        // can pass that version into a later GetChangesSince call.
                        pmapper.GetChangesSince(param.SyncVersion, param.ExcludeList, out changes, out lastSyncVersion);
                        var retObject = new ResultFromGetChanges { changes = changes, lastSyncVersion = lastSyncVersion };
                        timing.ResultSize = retObject.changes.Count;
                        return retObject;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e) 
            {
                LoggOpportunity(e, false, "GetChangesSince");
                throw;
            }
        }
        
        /// <summary>
        /// Needs no parameters. The empty payload is never read by EndCurrentSyncVersion.
        /// </summary>
        IAsyncResult IPersistenceMapperWCF.BeginCurrentSyncVersion(AsyncCallback callback, object asyncState)
        {
            var asyncResult = new CompletedAsyncResult<string>("") { AsyncState = asyncState };
            callback.Invoke(asyncResult);
            return asyncResult;
        }

        SyncVersion IPersistenceMapperWCF.EndCurrentSyncVersion(IAsyncResult result)
        {
            try
            {
                var pmapper = GetPMapper();
                try
                {
                    using (var timing = new PersistenceTiming(TypeNamePrefix() + "CurrentSyncVersion"))
                    {
                        return pmapper.CurrentSyncVersion;
                    }
                }
                finally { ReturnPMapper(pmapper); }
            }
            catch (Exception e)
            {
                LoggOpportunity(e, false, "CurrentSyncVersion");
                throw;
            }
        }

        /// <summary>
        /// Carries the arguments from a Begin method to its End method. Each operation has its own
        /// type, so the End method's cast matches only its own Begin.
        /// </summary>
        class ParamsForFetch
        {
            internal ObjectIdList IdList;
            internal int[] MemberIdList;
            internal FetchStrategy FetchStrategy;
        }

        class ParamsForFetchIDListWithCondition
        {
            internal AbstractCondition Condition;

            internal int MaxResults;

            internal int Offset;
        }
        class ParamsForFetchDatablockListWithCondition
        {
            internal AbstractCondition Condition;

            internal int MaxResults;

            internal int Offset;
        }
        class ParamsForVersionForTime
        {
            internal DateTime ClockTime;
        }
        class ParamsForTimeForVersion
        {
            internal int Version;
        }
        class ParamsForUpdate
        {
            internal Datablock Datablock;
            internal UpdatePrecondition Precondition;
        }

        class ParamsForGetChangesSince
        {
            internal SyncVersion SyncVersion;
            internal SyncVersion[] ExcludeList;
        }
    }

    /// <summary>
    /// A result that is complete from the moment it is built. It holds an operation's arguments
    /// from Begin to End, and no work happens between the two calls.
    /// </summary>
    public class CompletedAsyncResult<T> : IAsyncResult
    {
        T data;

        /// <summary>
        /// The data can be set only here, so it cannot change after Begin has built the result.
        /// </summary>
        public CompletedAsyncResult(T data) { this.data = data; }

        public T Data { get { return data; } }

        #region IAsyncResult Members

        /// <summary>
        /// Settable so that each Begin method can attach the caller's state object for WCF to pass
        /// back.
        /// </summary>
        public object AsyncState { get; set; }

        public System.Threading.WaitHandle AsyncWaitHandle { get { throw new Exception("The method or operation is not implemented."); } }

        /// <summary>
        /// Reports synchronous completion, because every Begin method invokes its callback before
        /// returning.
        /// </summary>
        public bool CompletedSynchronously { get { return true; } }

        public bool IsCompleted { get { return true; } }

        #endregion
    }
}
