/*
 * Implements Eco's persistence mapper by forwarding every IPersistenceMapper member to a
 * WEBAPIProxy, so object fetches, condition queries, sync polling and updates go to a remote
 * server. All calls share one proxy. GetPersistenceMapper or EnsureProxy creates it on demand, a
 * Faulted event aborts and drops it, and EnsureProxy replaces one whose SeemsOk check fails. Each
 * operation wraps its proxy call in a loop that retries on any exception, with a fresh RetryInfo
 * per call that caps retries by count and by elapsed seconds. Update differs: once the request has
 * been handed to the proxy, a failure is rethrown without a retry.
 */
using System;
using System.Linq;
using Eco.Persistence;
using Eco.Services;
using System.Threading;
using Eco.DataRepresentation;
using Eco.Framework;
using System.Net;
using Eco.UmlRt;

namespace NorviRen.WebApi.Client
{
    /// <summary>
    /// This is our Eco persistence mapper that talks to the server over the web api
    /// </summary>
    public class PersistenceMapperWEBAPIClient : Eco.Persistence.PersistenceMapper, Eco.Persistence.IPersistenceMapper
    {
        /// <summary>
        /// Taken from the type system service on each GetPersistenceMapper call.
        /// </summary>
        IEcoTypeSystem typeSystem;
        /// <summary>
        /// Shared connection. It is null until first use and again after a fault, so members read
        /// it only after EnsureProxy or a null check.
        /// </summary>
        WEBAPIProxy proxy;
        public string Uri
        { get; set; }

        public string ServerUserName { get; set; }
        public string ServerPassword { get; set; }
        /// <summary>
        /// Eco asks for a mapper here. This returns the same instance every time and connects only
        /// when no proxy exists yet, so all callers share one proxy.
        /// </summary>
        public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
        {
            this.typeSystem = typeSystemService.TypeSystem;
            if (proxy == null)
                Connect();
            return this;
        }

        public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
        {
            //anything holding us back - yes - don't care
        }

        public PersistenceMapperWEBAPIClient()
        {
            // ServicePointManager.SecurityProtocol is process-wide, so constructing this mapper
            // sets the allowed TLS versions to 1.0, 1.1 and 1.2 for every
            // ServicePointManager-based connection in the process.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }
        /// <summary>
        /// Builds a new proxy with this mapper as its argument and hooks Faulted so that a failing
        /// proxy gets discarded.
        /// </summary>
        public void Connect()
        {
            proxy = new WEBAPIProxy(this);
            proxy.Faulted += new EventHandler<EventArgs>(proxy_Faulted);
        }


        /// <summary>
        /// Returns null before the first connection and after a fault has dropped the proxy.
        /// </summary>
        public System.Net.Http.HttpClient UsedHttpClient
        {
            get
            {
                if (proxy == null)
                    return null;
                return proxy.UsedHttpClient;
            }
        }

        /// <summary>
        /// Aborts and forgets the proxy; the next operation's EnsureProxy then builds a new one.
        /// </summary>
        void proxy_Faulted(object sender, EventArgs e)
        {
            if (proxy != null)
            {
                proxy.Abort();
                proxy = null;
            }
        }

        /// <summary>
        /// Retry budget for one operation. Each call creates its own instance, so Time marks when
        /// that operation began.
        /// </summary>
        internal class RetryInfo
        {
            PersistenceMapperWEBAPIClient _cli;
            internal RetryInfo(PersistenceMapperWEBAPIClient cli)
            {
                _cli = cli;
                Time = DateTime.Now;
            }
            internal DateTime Time;
            internal int LoopCount = 0;
            /// <summary>
            /// Returns false after sleeping 200 ms when both the count and the time limit allow
            /// another try, otherwise true. With the defaults 3 and 20, LoopCount passes through 0,
            /// 1, 2 and 3, so four retries follow the first failure and the fifth failure gives up.
            /// Once 20 seconds have passed since the call began, the next failure gives up at once.
            /// </summary>
            internal bool GiveUp()
            {
                if (LoopCount <= _cli.FailedConnectionRetryTimes)
                    if (DateTime.Now - Time < TimeSpan.FromSeconds(_cli.FailedConnectionRetryMaxSeconds))
                    {
                        Thread.Sleep(200);
                        LoopCount++;
                        return false;
                    }

                return true;
            }
        }

        /// <summary>
        /// Because GiveUp tests LoopCount &lt;= this value, the default of 3 allows up to four
        /// retries, five attempts in all.
        /// </summary>
        int _FailedConnectionRetryTimes = 3;
        public int FailedConnectionRetryTimes
        {
            get
            {
                return _FailedConnectionRetryTimes;
            }
            set
            {
                _FailedConnectionRetryTimes = value;
            }
        }

        /// <summary>
        /// Measured from the creation of RetryInfo, so the 200 ms sleeps and the failed attempts
        /// all count toward it.
        /// </summary>
        int _FailedConnectionRetryMaxSeconds = 20;
        public int FailedConnectionRetryMaxSeconds
        {
            get { return _FailedConnectionRetryMaxSeconds; }
            set { _FailedConnectionRetryMaxSeconds = value; }
        }

        /// <summary>
        /// Each retry iteration calls this first, so a retry can run on a brand-new proxy when the
        /// old one failed its SeemsOk check or was dropped by a fault.
        /// </summary>
        void EnsureProxy()
        {
            if (proxy != null)
                if (!proxy.SeemsOk())
                    proxy = null;

            if (proxy == null)
                Connect();
        }
        /// <summary>
        /// Returns from inside the loop on success. Any exception retries until GiveUp says stop,
        /// and then the original exception is rethrown.
        /// </summary>
        SyncVersion IPersistenceMapper.CurrentSyncVersion
        {
            get
            {
                var retryInfo = new RetryInfo(this);
                while (true)
                    try
                    {
                        EnsureProxy();
                        return proxy.CurrentSyncVersion();
                    }
                    catch
                    {
                        if (retryInfo.GiveUp())
                            throw;
                    }
            }
        }

        /// <summary>
        /// datablock is assigned only when the proxy call returns, and the loop breaks only after
        /// that successful fetch.
        /// </summary>
        void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    proxy.Fetch(idList, memberIdList, fetchStrategy, out datablock);
                    break;
                }
                catch
                {
                    if (retryInfo.GiveUp())
                        throw;
                }
        }


        /// <summary>
        /// maxResults and offset pass through unchanged; the proxy takes them before the out
        /// result, while the interface puts the out value second.
        /// </summary>
        void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    proxy.FetchIDListWithCondition(condition, maxResults, offset, out result);
                    break;
                }
                catch
                {
                    if (retryInfo.GiveUp())
                        throw;
                }

        }

        /// <summary>
        /// Unlike the other operations, this one inspects the exception before deciding to retry.
        /// </summary>
        void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    proxy.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
                    break;
                }
                catch (Exception ex)
                {
                    // A message containing the restart marker records the current time in
                    // NorviRenServerHasAdvisedRestartOfClient and is rethrown at once, with no
                    // retry.
                    if (ex.Message.Contains("##RESTART-CLIENT##"))
                    {
                        NorviRenServerHasAdvisedRestartOfClient = DateTime.Now;
                        throw;
                    }
                    // A cancelled task as the inner exception is treated as a timeout. When the
                    // retry budget runs out, it surfaces as a new "Server not responding"
                    // exception instead of the original one.
                    if (ex.InnerException != null)
                    {
                        if (ex.InnerException.Message == "A Task was canceled.")
                        {
                            if (retryInfo.GiveUp())
                                throw new Exception("Server not responding - request timed out");
                        }
                    }

                    // Every other failure, and a cancellation that is still within budget, goes
                    // through the usual retry limits here.
                    if (retryInfo.GiveUp())
                        throw;
                }
        }

        bool IPersistenceMapper.SupportsSync
        {
            get
            {
                var retryInfo = new RetryInfo(this);
                while (true)
                    try
                    {
                        EnsureProxy();
                        return proxy.SupportsSync();
                    }
                    catch
                    {
                        if (retryInfo.GiveUp())
                            throw;
                    }
            }
        }

        /// <summary>
        /// Server has advised us to restart the client and we just chucnk that right at the user
        /// </summary>
        public DateTime NorviRenServerHasAdvisedRestartOfClient { get; private set; }

        /// <summary>
        /// Same retry rule as the other reads; clockTime is set only by a successful proxy call.
        /// </summary>
        void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    clockTime = proxy.TimeForVersion(version);
                    break;
                }
                catch
                {
                    if (retryInfo.GiveUp())
                        throw;
                }
        }

        void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            var retryInfo = new RetryInfo(this);
            // sent becomes true just before proxy.Update, so only failures inside EnsureProxy are
            // retried. Once the update has been handed over, any failure is rethrown, so the same
            // datablock is not sent a second time.
            bool sent = false;
            while (true)
                try
                {
                    EnsureProxy();
                    sent = true;
                    proxy.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
                    break;
                }
                catch
                {
                    if (sent || retryInfo.GiveUp())
                        throw;
                }
        }

        /// <summary>
        /// Inverse of TimeForVersion, with the same retry rule.
        /// </summary>
        void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    proxy.VersionForTime(clockTime, out version);
                    break;
                }
                catch
                {
                    if (retryInfo.GiveUp())
                        throw;
                }
        }

        /// <summary>
        /// Same retry rule and paging arguments as FetchIDListWithCondition, but the matched
        /// objects come back as a Datablock.
        /// </summary>
        void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
        {
            var retryInfo = new RetryInfo(this);
            while (true)
                try
                {
                    EnsureProxy();
                    proxy.FetchDataBlockWithCondition(condition, maxResults, offset, out result);
                    break;
                }
                catch
                {
                    if (retryInfo.GiveUp())
                        throw;
                }
        }
    }
}
