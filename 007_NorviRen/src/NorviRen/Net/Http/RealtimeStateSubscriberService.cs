/*
 * Keeps an Eco object cache in step with other clients over an ASP.NET Core SignalR hub. On
 * activation it takes the host from the Web API persistence mapper's URI, opens a hub connection
 * to /RealtimeStateHub and subscribes to the cache's realtime-change event, so local member
 * changes are sent to the server as RealtimeChangeInClient. Incoming RealtimeStateUpdate messages
 * mark the matching loaded member invalid so it is fetched again, and AllIsWellLatestVersionId
 * messages record the server's latest sync version. Activation must come first; deactivation
 * unhooks the cache event, and CleanForFree stops the connection.
 */
using Eco.Framework;
using Eco.Framework.Impl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.DataRepresentation;
using Eco.Cache;
using Eco.Services;
using Eco.Services.Impl;
using Eco.UmlRt;
using NorviRen.WebApi.Client;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Linq;
using System.Text.Json;

namespace NorviRen.Net.Http
{
	public class RealtimeStateSubscriberService : EcoSpacePart, IRealtimeStateSubscriberService
	{
		bool _ConnectionFailedGuessCoreServerForThisFrameworkClient;

		HubConnection _Connection = null;
		bool _Active = false;
		IEcoServiceProvider _sp;
		bool _PreDeActive = false;
		/// <summary>
		/// Starts at MinValue so the first SignalAllIsWellLatestVersionId call is never throttled.
		/// </summary>
		DateTime _lastcallwesentAllIsWell = DateTime.MinValue;

		/// <summary>
		/// The part of the persistence mapper URI before "/api/"; set once in DoActivate and used
		/// to build the hub URL.
		/// </summary>
		string _host;

		/// <summary>
		/// Fails fast when the ecospace is not a DefaultEcoSpace, since activation and deactivation
		/// need its persistence mapper and cache.
		/// </summary>
		public RealtimeStateSubscriberService(IEcoServiceProvider sp)
		{
			_sp = sp;
			var espace = (_sp.GetEcoSpaceService() as DefaultEcoSpace);
			if (espace == null)
				throw new Exception("Must have DefaultEcoSpace to use RealtimeStateSubscriber service");
		}

		public IEcoServiceProvider Sp
		{
			get { return _sp; }
		}

		public void SignalAllIsWellLatestVersionId(int minsecondsapart)
		{
			SignalAllIsWellLatestVersionId(minsecondsapart, false);
		}

		HubConnection _ConnectionToCoreServerFromFramework;
		string _ConnectionToCoreServerFromFrameworkError;

		private bool _itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork = false;

		/// <summary>
		/// Sends the client's current sync version guid and number to the hub, at most once per
		/// minsecondsapart seconds unless serverHasEvolved is set, in which case an "EVOLVED"
		/// marker with version -1 is sent as well. Example: with minsecondsapart 30 and the last
		/// send 10 s ago, secdif is 10 and the call returns without sending. Does nothing while
		/// inactive or when the mapper is not a PersistenceMapperWEBAPIClient.
		/// </summary>
		public void SignalAllIsWellLatestVersionId(int minsecondsapart, bool serverHasEvolved)
		{
			if (_Active)
			{
				var secdif = (DateTime.Now - _lastcallwesentAllIsWell).TotalSeconds;

				if (secdif < minsecondsapart
					&& !serverHasEvolved)
					return;

				// control easy override behaviour
				if (OnActuallySignalAllIsWellLatestEvent != null)
				{
					// Handlers of the static event may clear ActuallySend to cancel; the timestamp
					// is not updated then, so the next call is not throttled.
					var actuallySendArgs = new ActuallySendArgs() { ActuallySend = true, SuggestedMinSecApart = minsecondsapart };
					OnActuallySignalAllIsWellLatestEvent(this, actuallySendArgs);
					if (!actuallySendArgs.ActuallySend)
						return;
				}
				// Stamped before the checks below, so even a call that ends early for lack of a
				// Web API mapper counts toward the throttle.
				_lastcallwesentAllIsWell = DateTime.Now;
				var espace = (_sp.GetEcoSpaceService() as DefaultEcoSpace);
				if (espace == null)
					return;
				var pm = espace.PersistenceMapper as PersistenceMapperWEBAPIClient;
				if (pm == null)
					return;
				var syncver = ((Eco.Persistence.IPersistenceMapper)pm).CurrentSyncVersion;
				if (syncver != null)
				{
					// When not connected, the sends are chained after StartAsync so they run once
					// the start task finishes; none of the sends are awaited, so their failures do
					// not surface here.
					if (_Connection.State != HubConnectionState.Connected)
					{
						if (serverHasEvolved)
							_Connection.StartAsync().ContinueWith(x =>
							{
								_Connection.SendAsync("AllIsWellLatestVersionId",
									"EVOLVED",
									-1);
							});
						_Connection.StartAsync().ContinueWith(x =>
						{
							_Connection.SendAsync("AllIsWellLatestVersionId",
								syncver.Guid.ToString(),
								syncver.Version);
						});
					}
					else
					{
						if (serverHasEvolved)
							_Connection.SendAsync("AllIsWellLatestVersionId",
								"EVOLVED",
								-1);
						_Connection.SendAsync("AllIsWellLatestVersionId",
							syncver.Guid.ToString(),
							syncver.Version);
					}
				}
				_lastcallwesentAllIsWell = DateTime.Now;
			}
		}

		/// <summary>
		/// Returns at once while active. Hooks the cache's realtime-change event, removing it first
		/// so repeated activation never subscribes twice, and creates the hub connection once per
		/// instance under a lock with a second null check. With a non-Web-API mapper it stays
		/// marked active but has no connection.
		/// </summary>
		protected override void DoActivate()
		{
			if (_Active)
				return;
			_Active = true;
			_PreDeActive = false;
			var espace = (_sp.GetEcoSpaceService() as DefaultEcoSpace);
			if (espace == null)
				throw new Exception("Must have DefaultEcoSpace to use RealtimeStateSubscriber service");
			var pm = espace.PersistenceMapper as PersistenceMapperWEBAPIClient;
			if (pm == null)
			{
				return;
			}
			var cacheimpl = espace.CacheContent.Cache as CacheImpl;
			cacheimpl.OnRealtimeChangeDetected -= Cache_OnRealtimeChangeDetected;
			cacheimpl.OnRealtimeChangeDetected += Cache_OnRealtimeChangeDetected;
			if (_Connection == null)
			{
				lock (this)
				{
					if (_Connection == null)
					{
						var uri = pm.Uri.ToString();
						// Everything before the first "/api/", matched case-insensitively, is
						// kept; the URI must contain "/api/", or IndexOf gives -1 and Substring
						// throws.
						var i = uri.ToLower().IndexOf("/api/");
						uri = uri.Substring(0, i);
						_host = uri;
						try
						{
							_Connection = ActivateCoreServerConnection();
						}
						catch
						{
							// Reset so a later DoActivate call tries again instead of returning
							// early.
							_Active = false;
							throw;
						}

						EnsureConnectedToSignalR();
					}
				}
			}
		}

		void TryConnectFrameworkClientToCoreServer()
		{
			try
			{
				_ConnectionToCoreServerFromFramework = ActivateCoreServerConnection();
			}
			catch (Exception e)
			{
				_ConnectionToCoreServerFromFrameworkError = e.Message;
			}
		}

		/// <summary>
		/// Builds a connection to the host's /RealtimeStateHub, registers both server-to-client
		/// handlers and starts it, waiting at most 200 ms; the start may still finish later. Once a
		/// start has returned without throwing, later build failures return null and later start
		/// failures are swallowed. Start failures are also swallowed when SkipSignalR is set.
		/// </summary>
		private HubConnection ActivateCoreServerConnection()
		{
			lock (this)
			{
				HubConnection hubConnection=null;
				try
				{
					hubConnection = new HubConnectionBuilder().WithUrl(_host + "/RealtimeStateHub").Build();
				}
				catch (Exception e)
				{
					if (_itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork)
						return null;
					// On a first build failure, an Options assembly whose full name contains the
					// checked version string gets a wrapping exception that explains the mismatch;
					// other failures are rethrown unchanged.
					var mdo = typeof(Microsoft.Extensions.Options.Options).Assembly.FullName;
					if (mdo.Contains("7.0.0.1"))
					{
						//https://github.com/dotnet/docs/issues/22789
						throw new Exception("A known issue in Microsoft.Extensions.Options , version mismatch between stating v7.0.0.0 but is 7.0.0.1 \r\n" + e.Message);
					}
					throw;
				}
				// Registered before starting so both message types are handled from the first
				// message on.
				hubConnection
				   .On<object, int, int>("RealtimeStateUpdate", (id, classid, featureindex) =>
				   {
					   InvalidateIfNotAlready(id, classid, featureindex);
				   });
				hubConnection
				   .On<string, int>("AllIsWellLatestVersionId", (guid, versionid) =>
				   {
					   HandleAllIsWellLatestVersionId(guid, versionid);
				   });

				try
				{
					hubConnection.StartAsync().Wait(200);
					// Set whenever Wait returns, including when the 200 ms run out before the
					// start finished.
					_itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork = true;

				}
				catch (Exception e)
				{
					if (!SkipSignalR)
						if (!_itHasBeenWorkingAtAnEarlierPointSoIfItDoesNotWorkNowItsJustNetwork)
							throw new Exception("Are you connecting a .net Core client to a NorviRenServer built with .Net Framework? SignalR for .net core and framework are not compatible - set SkipSignalR='True' on NorviRenServer override", e);
				}
				return hubConnection;
			}
		}

		/// <summary>
		/// Returns the last values received from the server, initially "notsetyet", -1 and
		/// DateTime.MinValue, then, when active with a connection, starts a reconnect if needed so
		/// later calls can see fresh values.
		/// </summary>
		public void GetAllIsWellInfoSentByServer(out string versionGuid, 
			out int versionId, out DateTime updated,
			out DateTime lastknownevolvetime)
		{
			versionGuid = _ServerVersionidGuid;
			versionId = _ServerVersionidId;
			updated = _ServerVersionidUpdated;
			lastknownevolvetime = _ServerLastKnownEvolveTime;
			if (!_Active)
				return;
			if (_Connection == null && _ConnectionToCoreServerFromFramework == null)
				return;
			EnsureConnectedToSignalR();
		}

		private void EnsureConnectedToSignalR()
		{
			EnsureConnectedToSignalR_CoreServer(_Connection);
		}

		/// <summary>
		/// Starts the connection in the background when it is not connected and returns
		/// immediately; exceptions thrown synchronously by StartAsync are swallowed.
		/// </summary>
		private void EnsureConnectedToSignalR_CoreServer(HubConnection connectionToCoreServer)
		{
			if (connectionToCoreServer.State != HubConnectionState.Connected)
			{
				try
				{
					connectionToCoreServer.StartAsync().ContinueWith(x =>
					{
					});
				}
				catch (Exception)
				{
					connectionToCoreServer = null;
				}
			}
		}

		/// <summary>
		/// When set, a failure to start the SignalR connection is not reported as an exception
		/// </summary>
		public static bool SkipSignalR { get; set; }

		private DateTime _ServerVersionidUpdated;
		private string _ServerVersionidGuid = "notsetyet";
		private int _ServerVersionidId = -1;
		private DateTime _ServerLastKnownEvolveTime;

		/// <summary>
		/// Runs from the hub handler. An "EVOLVED" guid also stamps the evolve time that
		/// GetAllIsWellInfoSentByServer reports.
		/// </summary>
		private void HandleAllIsWellLatestVersionId(string guid, int versionid)
		{
			_ServerVersionidUpdated = DateTime.Now;
			_ServerVersionidGuid = guid;
			_ServerVersionidId = versionid;
			if (guid == "EVOLVED")
				_ServerLastKnownEvolveTime = DateTime.Now;
		}

		public event EventHandler<StateChange> OnConnectionStateChange;
		public event EventHandler<Exception> OnConnectionError;
		public static event EventHandler<ActuallySendArgs> OnActuallySignalAllIsWellLatestEvent;

#pragma warning disable IDE0051 // Unused private members
		private void _Connection_StateChanged(StateChange obj)
		{
			if (OnConnectionStateChange != null)
				OnConnectionStateChange(this, obj);
		}

		private void _Connection_Error(Exception obj)
		{
			if (OnConnectionError != null)
				OnConnectionError(this, obj);
		}
#pragma warning restore IDE0051 // Unused private members


		/// <summary>
		/// Runs the invalidation through IAsyncSupportService under the instance lock and skips it
		/// once DoPreDeactivate has run. The id is normalized from JsonElement or string to a cache
		/// key: JSON number 42 becomes int 42, a string that parses as a Guid becomes that Guid,
		/// otherwise it stays a string. Objects without a locator are ignored, and only Loaded
		/// members are set Invalid and reported, so repeats for one member do nothing.
		/// </summary>
		private void InvalidateIfNotAlready(object id, int classid, int featureindex)
		{
			if (!_Active)
				return;
			_sp.GetEcoService<IAsyncSupportService>().PerformTaskAsync(() =>
			{
				lock (this)
				{
					if (_PreDeActive)
						return;
					if (id is JsonElement)
					{
						var je = (JsonElement)id;
						switch (je.ValueKind)
						{
							case JsonValueKind.Number:
								id = ((JsonElement)id).GetInt32();
								break;
							case JsonValueKind.String:
								var je2 = (JsonElement)id;
								Guid ji;
								if (je2.TryGetGuid(out ji))
								{
									id = ji;
								}
								else
									id = je2.GetString();
								break;
						}
					}
					else if (id is string)
					{
						var s = id as string;
						int ji;
						// Plain strings try int first, then Guid; a string matching neither is
						// kept as is.
						if (Int32.TryParse(s, out ji))
						{
							id = ji;
						}
						else
						{
							Guid jig;
							if (Guid.TryParse(s, out jig))
							{
								id = jig;
							}
						}
					}
               var cache = _sp.GetEcoService<ICacheContentService>().Cache;
					Locator l = cache.GetLocatorById(new DefaultId(id, classid));
					if (l == null)
						return;
					var clazz = cache.GetUmlClass(l);
					// featureindex indexes AllStructuralFeatures, the same index the sending side
					// reads from IndexInAllStructuralFeatures.
					var prop = clazz.AllStructuralFeatures[featureindex];
					if (cache.GetMemberPersistenceState(l, prop) == PersistenceState.Loaded)
					{
						cache.SetMemberPersistenceState(l, prop, PersistenceState.Invalid);
						var persistenceServiceImpl = _sp.GetEcoService<IPersistenceService>() as PersistenceServiceImpl;
						if (persistenceServiceImpl != null)
							persistenceServiceImpl.InvalidateByRealtime(l, prop);
					}
				}
			});
		}

		void Cache_OnRealtimeChangeDetected(object sender, RealtimeChangeArgs e)
		{
			if (_Active)
			{
				if (_Connection != null || _ConnectionToCoreServerFromFramework != null)
				{
					Cache_OnRealtimeChangeDetected_CoreServer(_Connection, e);
				}
			}
		}

		/// <summary>
		/// Sends the object's key, its class's InternalIndex and the member's index in
		/// AllStructuralFeatures, the same three values the RealtimeStateUpdate handler takes. When
		/// disconnected, the send is chained after StartAsync.
		/// </summary>
		private void Cache_OnRealtimeChangeDetected_CoreServer(HubConnection connectionToCoreServer, RealtimeChangeArgs e)
		{
			if (connectionToCoreServer.State == HubConnectionState.Connected)
			{
				connectionToCoreServer.SendAsync("RealtimeChangeInClient",
					e.Locator.Id.Key,
					(e.Feature.Owner as IClass).InternalIndex,
					e.Feature.IndexInAllStructuralFeatures);
			}
			else
			{
				connectionToCoreServer.StartAsync().ContinueWith(t =>
				{
					connectionToCoreServer.SendAsync("RealtimeChangeInClient",
						e.Locator.Id.Key,
						(e.Feature.Owner as IClass).InternalIndex,
						e.Feature.IndexInAllStructuralFeatures);
				});
			}
		}

		/// <summary>
		/// Taken under the same lock as the invalidation tasks, so after this returns any task that
		/// enters the lock sees the flag and leaves the cache alone.
		/// </summary>
		protected override void DoPreDeactivate()
		{
			lock (this)
			{
				_PreDeActive = true;
			}
		}

		/// <summary>
		/// Unhooks the cache event but leaves the hub connection open; CleanForFree stops it.
		/// </summary>
		protected override void DoDeactivate()
		{
			if (!_Active)
				return;
			_Active = false;
			var espace = _sp.GetEcoSpaceService() as DefaultEcoSpace;
			if (espace != null && espace.CacheContent != null)
			{
				var cacheimpl = (espace.CacheContent.Cache as CacheImpl);
				if (cacheimpl != null)
					cacheimpl.OnRealtimeChangeDetected -= Cache_OnRealtimeChangeDetected;
			}
		}

		/// <summary>
		/// StopAsync is not awaited; clearing _sp makes repeated calls return at once.
		/// </summary>
		public override void CleanForFree()
		{
			if (_sp == null)
				return;
			if (_Connection != null) 
				_Connection.StopAsync();
			_Connection = null;
			_sp = null;
		}

		/// <summary>
		/// Registers only when no IRealtimeStateSubscriberService exists, so a second call keeps
		/// the first instance.
		/// </summary>
		public static void InstallAsService(IEcoServiceProvider sp)
		{
			if (sp.GetEcoService<IRealtimeStateSubscriberService>() == null)
				sp.RegisterEcoService<IRealtimeStateSubscriberService>(new RealtimeStateSubscriberService(sp));
		}
	}

	public interface IRealtimeStateSubscriberService
	{
		event EventHandler<StateChange> OnConnectionStateChange;
		event EventHandler<Exception> OnConnectionError;
		void SignalAllIsWellLatestVersionId(int minsecondsapart);
		void SignalAllIsWellLatestVersionId(int minsecondsapart, bool serverHasEvolved);
		void GetAllIsWellInfoSentByServer(out string versionGuid,
			out int versionId, out DateTime updated,
			out DateTime lastknownevolvetime);
	}
}
