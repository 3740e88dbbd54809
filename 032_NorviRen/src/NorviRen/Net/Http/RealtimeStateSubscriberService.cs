/*
 * Keeps a client object space's cache in step with a server over SignalR: local realtime changes
 * the cache reports are sent to the server, and server pushes invalidate the matching persistent
 * member so it is fetched again. The hub host comes from the Web API persistence mapper's URI. An
 * ASP.NET (Framework) SignalR connection is tried first; if starting it fails, it is dropped and
 * an ASP.NET Core SignalR connection is built in its place, and most methods pick their path by
 * which of the two fields is set. Server "all is well" pushes store the latest sync version, which
 * callers read back; the client sends its own version, throttled, the same way. Activation wires
 * the handlers, pre-deactivation stops queued invalidations, and CleanForFree stops the
 * connections.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNet.SignalR.Client;
using Eco.ObjectRepresentation;
using Eco.Handles;
using NorviRen.WebApi.Client;
using Eco.Services;
using Eco.DataRepresentation;

namespace NorviRen.Net.Http
{
    /// <summary>
    /// The base class drives DoActivate, DoPreDeactivate, DoDeactivate and CleanForFree; one
    /// instance per service provider is registered through InstallAsService.
    /// </summary>
    public class RealtimeStateSubscriberService : Eco.Framework.EcoSpacePart, IRealtimeStateSubscriberService
    {
        public RealtimeStateSubscriberService(IEcoServiceProvider sp)
        {
            // The provider is kept until CleanForFree nulls it, which marks the instance as
            // cleaned.
            _sp = sp;
            // Fails at construction unless the space is a DefaultEcoSpace, because activation and
            // sending read the persistence mapper and cache from it.
            var x = EcoServiceHelper.GetEcoSpaceService(_sp);
            DefaultEcoSpace ecospace = x as DefaultEcoSpace;
            if (ecospace == null)
                throw new Exception("Must have DefaultEcoSpace to use RealtimeStateSubscriber service");
        }
        bool _ConnectionFailedGuessCoreServerForThisFrameworkClient;
        /// <summary>
        /// Proxy and connection of the Framework client; the connection is set back to null once a
        /// start fails and the Core connection takes over.
        /// </summary>
        IHubProxy _Proxy;
        Microsoft.AspNet.SignalR.Client.HubConnection _Connection;
        /// <summary>
        /// Checked by every entry point; set in DoActivate and cleared in DoDeactivate.
        /// </summary>
        bool _Active;
        IEcoServiceProvider _sp;
        public IEcoServiceProvider Sp
        {
            get
            {
                return _sp;
            }
        }
        #region Allow clients to determine if refresh is appropriate "now"
        public void SignalAllIsWellLatestVersionId(int minsecondsapart)
        {
            // Passes serverHasEvolved as false, so the throttle always applies.
            SignalAllIsWellLatestVersionId(minsecondsapart, false);
        }
        public void SignalAllIsWellLatestVersionId(int minsecondsapart, bool serverHasEvolved)
        {
            if (!_Active)
                return;
            // Throttle: with minsecondsapart 30 and the last send 12 s ago, secs is 12 < 30 and
            // the call returns unless serverHasEvolved. The field starts at DateTime.MinValue, so
            // the first call always passes.
            var secs = (DateTime.Now - _lastcallwesentAllIsWell).TotalSeconds;
            if ((secs < minsecondsapart) && !serverHasEvolved)
                return;

            // The static event lets any subscriber veto the send by clearing ActuallySend; the
            // timestamp is then left unchanged, so the next call is tried again.
            if (OnActuallySignalAllIsWellLatestEvent != null)
            {
                ActuallySendArgs e = new ActuallySendArgs();
                e.ActuallySend = true;
                e.SuggestedMinSecApart = minsecondsapart;
                OnActuallySignalAllIsWellLatestEvent(this, e);
                if (!e.ActuallySend)
                    return;
            }
            // Stamped before the send, so a send that is skipped below still counts against the
            // throttle.
            _lastcallwesentAllIsWell = DateTime.Now;


            var x = EcoServiceHelper.GetEcoSpaceService(_sp);
            DefaultEcoSpace ecospace = x as DefaultEcoSpace;
            if (ecospace == null)
                return;

            var httpmapper = ecospace.PersistenceMapper as NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient;
            if (httpmapper == null)
                return;


            // With no sync version nothing is sent, yet the timestamp is still refreshed at the
            // end.
            Eco.Persistence.SyncVersion syncver = ((Eco.Persistence.IPersistenceMapper)httpmapper).CurrentSyncVersion;
            if (syncver != null)
            {
                if (_ConnectionToCoreServerFromFramework != null)
                {
                    throw new Exception("No impl");

                }
                if (_Connection == null)
                    return;

                if (_Connection.State == ConnectionState.Connected)
                {
                    // Waits at most 100 ms for the call; a slower call goes on in the background.
                    _Proxy.Invoke("AllIsWellLatestVersionId", syncver.Guid.ToString(), syncver.Version).Wait(100);
                }
                else
                {
                    // ContinueWith without options runs whatever the outcome of Start, so the send
                    // is tried even after a failed start.
                    _Connection.Start().ContinueWith(_ =>
                    {
                        _Proxy.Invoke("AllIsWellLatestVersionId", syncver.Guid.ToString(), syncver.Version).Wait(100);
                    });
                }
            }
            _lastcallwesentAllIsWell = DateTime.Now;
        }
        #endregion

        protected override void DoActivate()
        {
            if (_Active)
                return; //do this so we can call arbitrarily and forget

            _Active = true;
            // Cleared so that invalidations queued after a reactivation are processed again.
            _PreDeActive = false;
            var x = EcoServiceHelper.GetEcoSpaceService(_sp);
            DefaultEcoSpace ecospace = x as DefaultEcoSpace;
            if (ecospace == null)
                throw new Exception("Must have DefaultEcoSpace to use RealtimeStateSubscriber service");


            var httpmapper = ecospace.PersistenceMapper as NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient;
            // Without a Web API mapper the service stays active but no handler or connection is
            // set up, and later calls return early.
            if (httpmapper == null)
                return;
            var rtcache = ecospace.CacheContent.Cache as Eco.Framework.Impl.CacheImpl;
            if (rtcache != null)
            {
                // Removing before adding keeps exactly one subscription across repeated
                // activations.
                rtcache.OnRealtimeChangeDetected -= Cache_OnRealtimeChangeDetected;
                rtcache.OnRealtimeChangeDetected += Cache_OnRealtimeChangeDetected;
            }
            // Double-checked lock, so only one thread builds the connection.
            if (_Connection == null)
                lock (this)
                {
                    if (_Connection == null)
                    {

                        var cache = ecospace.CacheContent.Cache as Eco.Framework.Impl.CacheImpl;
                        cache.OnRealtimeChangeDetected -= Cache_OnRealtimeChangeDetected;
                        cache.OnRealtimeChangeDetected += Cache_OnRealtimeChangeDetected;

                        var localmapper = ecospace.PersistenceMapper as PersistenceMapperWEBAPIClient;
                        var host = localmapper.Uri.ToString();
                        var indofapi = host.ToLower().IndexOf("/api/");
                        host = host.Substring(0, indofapi);
                        _host = host;
                        _Connection = new Microsoft.AspNet.SignalR.Client.HubConnection(host);
                        _Proxy = _Connection.CreateHubProxy("RealtimeStateHub");

                        // Server push carrying the object id, class index and feature index; the
                        // Framework client delivers the id as a string.
                        _Proxy.On<string, int, int>("RealtimeStateUpdate",
                            (id, classid, featureindex) =>
                        {
                            InvalidateIfNotAlready(id, classid, featureindex);
                        });
                        _Proxy.On<string, int>("AllIsWellLatestVersionId",
                        (guid, versionid) =>
                        {
                            HandleAllIsWellLatestVersionId(guid, versionid);
                        });
                        _Connection.Error += _Connection_Error;
                        _Connection.StateChanged += _Connection_StateChanged;
                        // A start failure here switches the service to the Core client.
                        EnsureConnectedToSignalR();
                    }
                }
        }
        /// <summary>
        /// A failure is kept as a message instead of propagating, so activation completes; the Core
        /// connection field then keeps its previous value.
        /// </summary>
        private void TryConnectFrameworkClientToCoreServer()
        {
            try
            {
                _ConnectionToCoreServerFromFramework = ActivateCoreServerConnection();
            }
            catch (Exception x)
            {
                _ConnectionToCoreServerFromFrameworkError = x.Message;
            }
        }
        /// <summary>
        /// Set once a Core connection has been started; after that, build and start failures are
        /// tolerated rather than thrown.
        /// </summary>
        private bool _itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork;
        private Microsoft.AspNetCore.SignalR.Client.HubConnection ActivateCoreServerConnection()
        {
            lock (this)
            {
                Microsoft.AspNetCore.SignalR.Client.HubConnection newConnection;
                try
                {
                    var b = new HubConnectionBuilder();
                    newConnection = b.WithUrl(_host + "/RealtimeStateHub").Build();//box - core server mounted on sub uri
                }
                catch (Exception x)
                {//we probably tried connecting to a underlying user-server that does not support signalr - 
                 //we accept this as long as it has worked at an earlier point
                    if (_itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork)
                        return null;

                    // Rethrows with an explanatory message when the loaded
                    // Microsoft.Extensions.Options assembly name carries the version named there;
                    // otherwise the original exception is rethrown.
                    var d = typeof(Microsoft.Extensions.Options.Options);
                    var loc = d.Assembly.FullName;
                    if (loc.Contains("7.0.0.1"))
                    {
                        throw new Exception("A known issue in Microsoft.Extensions.Options , version mismatch between stating v7.0.0.0 but is 7.0.0.1 \r\n" + x.Message);
                    }

                    throw;
                }
                // The id is taken as object because the Core client can deliver it as a
                // JsonElement, which InvalidateIfNotAlready converts.
                newConnection.On<object, int, int>("RealtimeStateUpdate",
                    (id, classid, featureindex) =>
                    {
                        InvalidateIfNotAlready(id, classid, featureindex);
                    });
                newConnection.On<string, int>("AllIsWellLatestVersionId",
                (guid, versionid) =>
                {
                    HandleAllIsWellLatestVersionId(guid, versionid);
                });

                try
                {
                    // Wait(200) throws only if the start faults within 200 ms; a slower start
                    // returns false, so the flag is set and the connection is returned while still
                    // starting.
                    newConnection.StartAsync().Wait(200);
                    _itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork = true;
                }
                catch (Exception x)
                {
                    // Unless SkipSignalR is set or a start has worked before, a failed start is
                    // reported as a probable Framework/Core mismatch; otherwise the connection is
                    // returned anyway.
                    if ((!SkipSignalR) && (!_itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork))
                        throw new Exception("Are you connecting a .net Core client to a NorviRenServer built with .Net Framework? SignalR for .net core and framework are not compatible - set SkipSignalR='True' on NorviRenServer override", x);
                }
                return newConnection;
            }
        }
        /// <summary>
        /// Values reported until the first server push arrives.
        /// </summary>
        string _ServerVersionidGuid = "notsetyet";
        int _ServerVersionidId = -1;
        DateTime _ServerVersionidUpdated;
        DateTime _ServerLastKnownEvolveTime;
        /// <summary>
        /// The out values are read before any reconnect attempt, so they reflect state from before
        /// it.
        /// </summary>
        public void GetAllIsWellInfoSentByServer(out string versionGuid, out int versionId, out DateTime updated, out DateTime lastknownevolvetime)
        {
            versionGuid = _ServerVersionidGuid;
            versionId = _ServerVersionidId;
            updated = _ServerVersionidUpdated;
            lastknownevolvetime = _ServerLastKnownEvolveTime;
            if (!_Active)
                return;
            if ((_Connection == null) && (_ConnectionToCoreServerFromFramework == null))
                return;
            EnsureConnectedToSignalR();
        }
        private void EnsureConnectedToSignalR()
        {
            // Callers make sure at least one of the two connections is set; the Core connection is
            // used only once the Framework one has been dropped.
            if ((_Connection == null) && (_ConnectionToCoreServerFromFramework != null))
            {//the new connection  throws errors out - ContiueWith handles them here
                EnsureConnectedToSignalR_CoreServer(_ConnectionToCoreServerFromFramework);
                return;
            }
            if (_Connection.State == ConnectionState.Connected)
                return;
            System.Threading.Tasks.Task task = null;
            try
            {
                task = _Connection.Start();
                // A start that fails within 200 ms lands in the catch; the Framework connection is
                // then abandoned for good and the Core client is tried.
                task.Wait(200);
            }
            catch (Exception)
            { //if the NorviRenServer is not running SignalR (core server) we end ip here
                _Connection = null;
                _ConnectionFailedGuessCoreServerForThisFrameworkClient = true;
                TryConnectFrameworkClientToCoreServer();
            }
        }
        private void EnsureConnectedToSignalR_CoreServer(Microsoft.AspNetCore.SignalR.Client.HubConnection connectionToCoreServer)
        {
            if (connectionToCoreServer.State == HubConnectionState.Connected)
                return;
            try
            {
                // The empty continuation observes the start task, so its faults are handled here.
                connectionToCoreServer.StartAsync().ContinueWith(x =>
                {
                });
            }
            catch (Exception)
            { //if the NorviRenServer is not running SignalR (core server) we end ip here
                connectionToCoreServer = null;
            }
        }
        /// <summary>
        /// Static, so it applies to every instance; it only suppresses the mismatch exception in
        /// ActivateCoreServerConnection.
        /// </summary>
        public static bool SkipSignalR { set; get; }
        private void HandleAllIsWellLatestVersionId(string guid, int versionid)
        {
            // The three fields are written without a lock, so a concurrent reader may see a mix of
            // old and new values.
            _ServerVersionidUpdated = DateTime.Now;
            _ServerVersionidGuid = guid;
            _ServerVersionidId = versionid;
            // This marker guid also records when the server last evolved.
            if (guid == "EVOLVED")
                _ServerLastKnownEvolveTime = DateTime.Now;
        }

        private void _Connection_StateChanged(Microsoft.AspNet.SignalR.Client.StateChange obj)
        {
            // Raised only for the Framework connection; the Core connection has no such handler.
            if (OnConnectionStateChange != null)
                OnConnectionStateChange(this, obj);
        }

        /// <summary>
        /// Read under the instance lock by queued invalidations.
        /// </summary>
        private bool _PreDeActive;
        DateTime _lastcallwesentAllIsWell;
        private string _host;
        private Microsoft.AspNetCore.SignalR.Client.HubConnection _ConnectionToCoreServerFromFramework;
        private string _ConnectionToCoreServerFromFrameworkError;
        public event EventHandler<Microsoft.AspNet.SignalR.Client.StateChange> OnConnectionStateChange;
        public event EventHandler<Exception> OnConnectionError;
        /// <summary>
        /// Static, so one subscriber sees the send decisions of every instance.
        /// </summary>
        public static event EventHandler<ActuallySendArgs> OnActuallySignalAllIsWellLatestEvent;

        private void _Connection_Error(Exception obj)
        {
            if (OnConnectionError != null)
                OnConnectionError(this, obj);
        }

        /// <summary>
        /// Runs the invalidation through the async support service under the instance lock, so it
        /// cannot interleave with DoPreDeactivate.
        /// </summary>
        private void InvalidateIfNotAlready(object id, int classid, int featureindex)
        {
            if (!_Active)
                return;

            _sp.GetEcoService<IAsyncSupportService>().PerformTaskAsync(
                () =>
                {
                    lock (this)
                    {
                        if (_PreDeActive)
                            return;
                        // Normalises the id: a JSON number becomes int, a JSON string becomes a
                        // Guid if it parses and a string otherwise; a plain string becomes int,
                        // else Guid, else stays a string. Example: "42" becomes 42.
                        if (id is System.Text.Json.JsonElement)
                        {//shows if another framework is used than side-generated, we still want the standard types
                            var x = (System.Text.Json.JsonElement)id;
                            switch (x.ValueKind)
                            {
                                case System.Text.Json.JsonValueKind.Number:
                                    {
                                        id = x.GetInt32();
                                        break;
                                    }
                                case System.Text.Json.JsonValueKind.String:
                                    {
                                        var g = (System.Text.Json.JsonElement)id;

                                        if (g.TryGetGuid(out Guid gx))
                                        {
                                            id = gx;
                                        }
                                        else
                                            id = g.GetString();
                                        break;
                                    }
                            }
                        }
                        else if (id is string)
                        {
                            var s = id as string;
                            if (int.TryParse(s, out int i))
                            {
                                id = i;
                            }
                            else
                            if (Guid.TryParse(s, out Guid g))
                            {
                                id = g;
                            }
                        }

                        var cache = _sp.GetEcoService<ICacheContentService>().Cache;
                        // An object that is not in the local cache needs nothing.
                        var l = cache.GetLocatorById(new DefaultId(id, classid));
                        if (l == null)
                            return;
                        var _class = cache.GetUmlClass(l);
                        // The index counts into AllStructuralFeatures, the same order that
                        // IndexInAllStructuralFeatures sends, so both sides must share the model's
                        // feature order.
                        var feat = _class.AllStructuralFeatures[featureindex];
                        // Only members in the Persistent state are invalidated; any other state is
                        // left alone, which makes repeated pushes harmless.
                        if (cache.GetMemberPersistenceState(l, feat) == Eco.Cache.PersistenceState.Persistent)
                        {
                            cache.SetMemberPersistenceState(l, feat, Eco.Cache.PersistenceState.Invalidated);
                            (_sp.GetEcoService<IPersistenceService>() as Eco.Services.Impl.PersistenceServiceImpl)?.InvalidateByRealtime(l, feat);
                        }
                    }
                }
            );
        }

        private void Cache_OnRealtimeChangeDetected(object sender, Eco.Framework.Impl.RealtimeChangeArgs e)
        {
            if (!_Active)
                return;
            if ((_Connection == null) && (_ConnectionToCoreServerFromFramework == null))
                return;
            // When set, the Core connection takes precedence over the Framework one.
            if (_ConnectionToCoreServerFromFramework != null)
            {
                Cache_OnRealtimeChangeDetected_CoreServer(_ConnectionToCoreServerFromFramework, e);
                return;
            }
            if (_Connection.State == ConnectionState.Connected)
            {
                // Sends the object key, class InternalIndex and feature index, the same triple the
                // server pushes back in RealtimeStateUpdate.
                _Proxy.Invoke("RealtimeChangeInClient", e.Locator.Id.Key, (e.Feature.Owner as Eco.UmlRt.IClass).InternalIndex, e.Feature.IndexInAllStructuralFeatures).Wait(100);
            }
            else
            {
                _Connection.Start().ContinueWith(t =>
                {
                    _Proxy.Invoke("RealtimeChangeInClient", e.Locator.Id.Key, (e.Feature.Owner as Eco.UmlRt.IClass).InternalIndex, e.Feature.IndexInAllStructuralFeatures).Wait(100);
                });
            }
        }

        private void Cache_OnRealtimeChangeDetected_CoreServer(Microsoft.AspNetCore.SignalR.Client.HubConnection connectionToCoreServer, Eco.Framework.Impl.RealtimeChangeArgs e)
        {
            if (connectionToCoreServer.State == HubConnectionState.Connected)
            {
                // SendAsync is not awaited; delivery failures are not observed here.
                connectionToCoreServer.SendAsync("RealtimeChangeInClient", e.Locator.Id.Key, (e.Feature.Owner as Eco.UmlRt.IClass).InternalIndex, e.Feature.IndexInAllStructuralFeatures);
            }
            else
            {
                connectionToCoreServer.StartAsync().ContinueWith(t =>
                {
                    connectionToCoreServer.SendAsync("RealtimeChangeInClient", e.Locator.Id.Key, (e.Feature.Owner as Eco.UmlRt.IClass).InternalIndex, e.Feature.IndexInAllStructuralFeatures);
                });
            }
        }
        protected override void DoPreDeactivate()
        {
            lock (this)
            {
                // Taken under the same lock as queued invalidations, so a running one finishes
                // first and later ones return.
                _PreDeActive = true;
            }
        }
        protected override void DoDeactivate()
        {
            if (!_Active)
                return;

            // Connections stay open after deactivation; incoming pushes still arrive but
            // InvalidateIfNotAlready returns while inactive.
            _Active = false;
            var x = EcoServiceHelper.GetEcoSpaceService(_sp);
            DefaultEcoSpace ecospace = x as DefaultEcoSpace;
            if (ecospace != null)
                if (ecospace.CacheContent != null)
                {
                    var cache = ecospace.CacheContent.Cache as Eco.Framework.Impl.CacheImpl;
                    if (cache != null)
                        cache.OnRealtimeChangeDetected -= Cache_OnRealtimeChangeDetected;
                }
        }

        public override void CleanForFree()
        {
            // A null provider means cleanup has already run, so a second call does nothing.
            if (_sp == null)
                return;
            if (_Connection != null)
                _Connection.Stop();
            _Connection = null;

            if (_ConnectionToCoreServerFromFramework != null)
                _ConnectionToCoreServerFromFramework.StopAsync();
            _ConnectionToCoreServerFromFramework = null;

            _Proxy = null;
            _sp = null;
        }
        public static void InstallAsService(IEcoServiceProvider sp)
        {
            // Registers only when no service is present, so repeated calls keep the first
            // instance.
            if (sp.GetEcoService<IRealtimeStateSubscriberService>() == null)
                sp.RegisterEcoService<IRealtimeStateSubscriberService>(new RealtimeStateSubscriberService(sp));
        }


    }
    /// <summary>
    /// Contract other code uses to watch connection events, send the client's sync version and read
    /// the version the server last sent.
    /// </summary>
    public interface IRealtimeStateSubscriberService
    {
        event EventHandler<Microsoft.AspNet.SignalR.Client.StateChange> OnConnectionStateChange;
        event EventHandler<Exception> OnConnectionError;
        void SignalAllIsWellLatestVersionId(int minsecondsapart);
        void SignalAllIsWellLatestVersionId(int minsecondsapart, bool serverHasEvolved);
        void GetAllIsWellInfoSentByServer(out string versionGuid, out int versionId, out DateTime updated, out DateTime lastknownevolvetime);
    }


}
