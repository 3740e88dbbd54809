/*
 * Keeps a browser-side view model in step with a server application over HTTP. Local edits and
 * user actions are sent as JSON to the server's api endpoints, and each active view is then polled
 * through ServerStream, whose JSON array of typed commands is parsed and applied to that view's
 * ViewData. A SignalR hub connection only prompts early polls, through its "pullNowWeGotNews"
 * message; while the hub is down, polling falls back to a slower delay and reconnection is
 * retried. Every request opens a ticket that must be closed as success or error, and the
 * open-ticket count both holds back polls and drives the loading notification. Init must run
 * before anything else, because it sets the HttpClient, the ViewDataService, the deferred stack
 * and the hub connection that every other method uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using System.Xml.Linq;

namespace NorviRen.Turnkey.ClientCSharp
{
    /// <summary>
    /// All state lives in instance fields with no locking, and timer and Task.Run callbacks read
    /// and write the same fields as the calling code.
    /// </summary>
    public class StreamingAppClient
    {
        private HttpClient _httpClient;
        private HubConnection _hubConnection;
        private ViewDataService _viewDataService;

        private string _myClientId;
        private string _signalRClientId;

        /// <summary>
        /// Completion sources waiting for a poll to finish; FulfillServerPoll pops them in last-in,
        /// first-out order after each processed ServerStream response.
        /// </summary>
        private Stack<TaskCompletionSource<bool>> _deferredToAfterServerPoll;

        /// <summary>
        /// Appends "api/" to the singleton's server url, adding a slash first when the url lacks
        /// one, so both "…/" and "…" forms end in exactly one "/api/".
        /// </summary>
        public static string ServerApiPath
        {
            get 
            {
				var prefix = TheClientSingleton.GetClientSingleton().GetServerUrl();
				if (prefix.EndsWith("/"))
                    return prefix+"api/";
				else
                    return prefix+"/api/";
            }
        }

        /// <summary>
        /// Raised once per processed view response, after DoAfterServerMessages and the deferred
        /// completions, and before the view is told processing is complete.
        /// </summary>
        public event EventHandler<EventArgs> ServerPollCompleteSubject;
		

		/// <summary>
		/// When true, OpenView adds an ucparentid query parameter carrying
		/// RenderAsUserControlParentId.
		/// </summary>
		public bool RenderAsUserControl = false;
        public string RenderAsUserControlParentId = "";

        /// <summary>
        /// The pending attribute-update batch for UpdateMany; after a failed post it keeps its
        /// contents so the same batch is sent again, and it is cleared only after the server
        /// accepts it.
        /// </summary>
        private List<ClientCommand_Update> _updateCommandBatch = new List<ClientCommand_Update>();

        private ViewData _currentViewdata;

        public StreamingAppClient()
        {
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions. The hub url
        /// is the base address string with "ClientPushHub" appended directly, so the base address
        /// is expected to end with a slash.
        /// </summary>
        public async void Init(HttpClient httpClient,ViewDataService viewDataService)
		{
			_httpClient = httpClient;
			_viewDataService = viewDataService;
			_deferredToAfterServerPoll = new Stack<TaskCompletionSource<bool>>();

			Console.WriteLine($"StreamingViewModelClient created");

			_hubConnection = new HubConnectionBuilder()
					.WithUrl(httpClient.BaseAddress?.ToString() + "ClientPushHub")
					.Build();

			  // Init returns to its caller at this await; the fields above are already set, so
			  // other calls can proceed while the hub is still connecting.
			  await InitSignalRClientPushHub();
		}
		public ViewDataService ViewDataService
		{
			get
			{
				return _viewDataService;
			}
        }

        /// <summary>
        /// Returns the id that the server echoes back in navigation, roundtrip and context-menu
        /// commands so this client can recognise commands meant for it.
        /// </summary>
        private string GetMyClientId()
        {
            if(string.IsNullOrEmpty(_myClientId))
            {
                // Next(9999) yields 0 to 9998; this random id lasts only until
                // SetClientIdFromSignalR replaces it with the hub connection id.
                _myClientId = new Random().Next(9999).ToString();
            }
            return _myClientId;
        }

        /// <summary>
        /// Registers the news handler, hooks Closed and starts the connection. When starting fails,
        /// it shows a network notification, schedules a poll in 8 seconds, waits 5 seconds and
        /// calls itself again, so it keeps retrying about every 5 seconds until a start succeeds.
        /// </summary>
        private async Task InitSignalRClientPushHub()
        {
            _hubConnection.On("pullNowWeGotNews", () =>
                {
                    PollServerAsSoonAsPossible();
                    Console.WriteLine($"SignalR Callback GotNews");
                }
            );

			// Removing before adding keeps a single Closed subscription, however many times this
			// method runs.
			_hubConnection.Closed -= _hubConnection_Closed;
            _hubConnection.Closed += _hubConnection_Closed;

            try
            {
                if (_hubConnection.State != HubConnectionState.Connected)
                    await _hubConnection.StartAsync();
                // The connection id becomes both client ids, so ServerStream requests and the
                // verification checks in ProcessMessageFromServer both use it from now on.
                SetClientIdFromSignalR(_hubConnection.ConnectionId);

            }
            catch (Exception ex)
            {
                Console.WriteLine("SignalR Error " + ex.Message);
				TheClientSingleton.GetClientSingleton().BringUpNotification($"Network lost...","hourglass_empty");
                // PollServerWithDelay only schedules a poll and returns, so data keeps arriving by
                // plain polling while push is unavailable.
                await PollServerWithDelay(8000);
				await Task.Delay(5000);
                await InitSignalRClientPushHub();
				// The id is non-empty only when a later attempt connected; an immediate poll then
				// picks up news missed while disconnected.
				if (!string.IsNullOrEmpty(_signalRClientId))
				{
					PollServerAsSoonAsPossible();
				}
                
                
            }
        }

        /// <summary>
        /// Clearing the SignalR id makes ServerStream requests send an empty ClientId until
        /// reconnection. The 8-second poll is started without being awaited, so it runs while this
        /// handler waits and then reconnects.
        /// </summary>
        private async Task _hubConnection_Closed(Exception arg)
        {
            Console.WriteLine("SignalR Disconnected");
            _signalRClientId = "";
            PollServerWithDelay(8000);
            await Task.Delay(5000);
			await InitSignalRClientPushHub();
			if (!string.IsNullOrEmpty(_signalRClientId))
			{
				PollServerAsSoonAsPossible();
			}
		}

        private void SetClientIdFromSignalR(string id)
        {
            Console.WriteLine("SignalRClientPushHub SignalRClientId " + id);
            _signalRClientId = id;            
            _myClientId = id;
        }

        /// <summary>
        /// Asks the server to open the view's class, optionally resetting the server app, and
        /// stores the returned body as the view's VMId. A network exception closes the ticket and
        /// reaches the caller; a non-success status only closes the ticket as an error.
        /// </summary>
        public async Task OpenView(ViewData viewData, bool resetServerApp)
        {
            Console.WriteLine($"OpenView {viewData.VMClassIdMultiView.asString}");
            int ticket = CommunicationStarted();
			string userControl = "";
            if (RenderAsUserControl)
            {
                userControl = "&ucparentid=" + RenderAsUserControlParentId;
            }
			var response = await EndCommunicationOnError(() => _httpClient.GetAsync(ServerApiPath + "Open?VMClassId=" + viewData.VMClassIdMultiView.asString + "&ResetServerApp=" + resetServerApp.ToString() + userControl));
            if (response.IsSuccessStatusCode)
            {
                string vmId = await response.Content.ReadAsStringAsync();
                viewData.VMId = vmId;
                CommunicationEnded(true);
                // The view is cleared after it receives its new VMId, and the poll is requested
                // last, so the first poll fills an emptied view under the new id.
                viewData.Clear();
                PollServerAsSoonAsPossible();
            }
            else
            {
                CommunicationEnded(false);
            }
        }

        /// <summary>
        /// With ctrl held, the action opens in a new browser tab through the WAct route and no
        /// request is sent from here. Otherwise the server opens the MAINMENU entry and returns
        /// text made of two parts joined by "¤"; the second part is a VMClassId string whose class
        /// name and object id select the view to navigate to. A reply without "¤" makes parts[1]
        /// throw.
        /// </summary>
        public async Task HandleMainMenuAction(string nameofGlobalAction, double x, double y,bool wasctrlheld)
        {
            if(wasctrlheld)
            {
                NewBrowserNavigate("/turnkey/WAct?actionref="+nameofGlobalAction, true,true);
            }
            else
            {
                int ticket = CommunicationStarted();
                var response = await EndCommunicationOnError(() => _httpClient.GetAsync(ServerApiPath + "Open?VMClassId=MAINMENU;" + nameofGlobalAction +"&ResetServerApp=false"));

                if (response.IsSuccessStatusCode)
                {
                    var responce = await response.Content.ReadAsStringAsync();
                    var parts = responce.Split("¤");
                    responce = parts[0];
                    VMClassId newid = new VMClassId("","");
                    newid.asString = parts[1];
                    CommunicationEnded(true);
                    await TheClientSingleton.GetClientSingleton().NavigateToView(newid.VMClassName, newid.VMObjectId,false);
                }
                else
                {
                    CommunicationEnded(false);
                }
            }
            
        }

        private void NewBrowserNavigate(string url, bool newtab, bool force)
        {
            TheClientSingleton.GetClientSingleton().NavigateToUrl(url, newtab, force);
        }

        /// <summary>
        /// Clears the cached view data before reopening the view with ResetServerApp set to true.
        /// </summary>
        public async Task SendResetToServer(ViewData viewData)
        {
            NewBrowserReload();
            // Completes when the view has reopened with a server reset.
            await OpenView(viewData, true);
        }

        private void NewBrowserReload()
        {
            _viewDataService.ClearCache();
        }

        #region BusySpinner
        /// <summary>
        /// Set to true once the loading delay has elapsed with requests still open, and back to
        /// false when every ticket has closed.
        /// </summary>
        private bool ShowLoading { get; set; }
        public bool LastClickWasCtrlClick { get; set; }
        public object LastActionElement { get; set; }

        /// <summary>
        /// Both stamps use UtcNow; ScheduleToPollServer treats a start later than the last end as a
        /// request still in flight.
        /// </summary>
        private DateTime _lastCommunicationEnded = new DateTime();
        private DateTime _lastCommunicationStarted = new DateTime();

        /// <summary>
        /// Tickets issued, ever increasing; a request is open while this count exceeds
        /// _loadingSuccessCount plus _loadingErrorCount. For example, 3 issued with 1 success and 1
        /// error leaves one outstanding.
        /// </summary>
        int _ticketNumber = 0;
        int _loadingTicket = 0;
        int _loadingErrorCount = 0;
        int _loadingSuccessCount = 0;

        /// <summary>
        /// Non-null while a delayed StartShowingLoading is pending; CommunicationEnded nulls it
        /// when all tickets have closed, which cancels the notification in effect.
        /// </summary>
        private Task _loadingTimeoutPromise;

        /// <summary>
        /// Opens a ticket and starts the loading delay only when none is pending, so during a run
        /// of overlapping requests the first caller's showLoadingAfterMs decides when loading
        /// appears. Returns the new ticket number.
        /// </summary>
        private int CommunicationStarted(int showLoadingAfterMs = 1000)
        {
            _lastCommunicationStarted = DateTime.UtcNow;
            _ticketNumber++;
            _loadingTicket = _ticketNumber;
            if (_loadingTimeoutPromise == null)
            {
                _loadingTimeoutPromise = Task.Delay(showLoadingAfterMs).ContinueWith((_) => StartShowingLoading());
            }
            return _ticketNumber;
        }

        /// <summary>
        /// Runs when the delay elapses. If every request finished first, CommunicationEnded has
        /// already nulled the field and nothing is shown: a request that ends after 300 ms under a
        /// 1000 ms delay never brings up "Loading...".
        /// </summary>
        private void StartShowingLoading()
        {
            if (_loadingTimeoutPromise != null)
            {
                ShowLoading = true;
                _loadingTimeoutPromise = null;
                TheClientSingleton.GetClientSingleton().BringUpNotification($"Loading...","hourglass_empty");
            }
            else
            {
                // ignore
            }
        }

        private bool OutstandingTicket()
        {
            return !(_ticketNumber == (_loadingSuccessCount + _loadingErrorCount));
        }

        /// <summary>
        /// Sends a request of a started communication; a network error ends that communication
        /// before it is passed on, so no ticket stays open and later polls still run.
        /// </summary>
        private async Task<HttpResponseMessage> EndCommunicationOnError(Func<Task<HttpResponseMessage>> request)
        {
            try
            {
                return await request();
            }
            catch
            {
                // The ticket is closed as an error before the exception is rethrown, so the
                // counters stay balanced; a non-success status raises no exception here and is
                // left to the caller to close.
                CommunicationEnded(false);
                throw;
            }
        }

        /// <summary>
        /// Counts the ticket as a success or an error. When issued tickets equal closed ones, it
        /// drops any pending loading delay and clears ShowLoading; it does not dismiss a
        /// notification that is already shown.
        /// </summary>
        private void CommunicationEnded(bool success)
        {
            _lastCommunicationEnded = DateTime.UtcNow;
            if (success)
            {
                _loadingSuccessCount++;
            }
            else
            {
                _loadingErrorCount++;
            }
            if (_ticketNumber == (_loadingSuccessCount + _loadingErrorCount))
            {
                if (_loadingTimeoutPromise != null)
                {
                    _loadingTimeoutPromise = null;
                }

                ShowLoading = false;
            }
        }
        #endregion BusySpinner

        /// <summary>
        /// Cumulative count of failed requests since the client was created; nothing here resets
        /// it.
        /// </summary>
        public int ErrorCount()
        {
            return _loadingErrorCount;
        }

        /// <summary>
        /// Non-null while a send is scheduled. ScheduleTimerForSending does not replace a pending
        /// one, so the first delay wins: scheduling 5000 ms and then 500 ms still waits 5000 ms.
        /// </summary>
        private Task _postUpdateTimeoutPromise;
        /// <summary>
        /// Set when UpdateMany fails; the next successful post clears it and schedules one more
        /// send 500 ms later for edits gathered in the meantime.
        /// </summary>
        private bool _hasBeenErrorInSending;

        public void ScheduleTimerForSending(int lag)
        {
            if (_postUpdateTimeoutPromise == null)
            {
                // Nothing is awaited here; SendMessagesDelegate runs as a continuation of the
                // delay task.
                _postUpdateTimeoutPromise = Task.Delay(lag).ContinueWith((_) => SendMessagesDelegate());
            }
        }

        public void CancelTimerForSending()
		{
			if (_postUpdateTimeoutPromise != null)
			{
				_postUpdateTimeoutPromise = null;
			}
		}

        /// <summary>
        /// Frees the timer slot before sending, so the send itself can schedule a new timer.
        /// </summary>
        private void SendMessagesDelegate()
        {
            _postUpdateTimeoutPromise = null;
            PostUpdatesAndProcessServerMessagesAsync();
        }

        /// <summary>
        /// Guards only the UpdateMany post; action posts use the separate httpPostInProgress flag.
        /// </summary>
        private bool _httpPostInProgress = false;

        /// <summary>
        /// Sends pending attribute updates and then pending actions. While a post is in flight, it
        /// only reschedules itself for 500 ms later. On success it clears the batch, sends the head
        /// of the action queue and requests a poll. On failure it drops queued actions and retries
        /// the updates after 5 seconds.
        /// </summary>
        public async Task PostUpdatesAndProcessServerMessagesAsync()
        {
            UpdateTimeoutTimer();
            if (_httpPostInProgress)
            {
                ScheduleTimerForSending(500);
                return;
            }
            CancelTimerForSending();
            // Views are asked for their changes only when the batch is empty, so a batch that
            // failed is resent as it was before newer edits are gathered.
            if (_updateCommandBatch.Count == 0)
            {
                foreach (var viewData in _viewDataService.GetAllViews())
                {
                    viewData.AddUpdatedForServer(_updateCommandBatch);
                }
            }
            if (_updateCommandBatch.Count > 0)
            {
                int ticket = CommunicationStarted();
                _httpPostInProgress = true;

                // Serialising with the list's runtime type includes every property of the update
                // commands in the JSON.
                var content = new StringContent(JsonSerializer.Serialize(_updateCommandBatch, _updateCommandBatch.GetType()), System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // Network exceptions are swallowed; a null response is then handled the same way
                // as an error status.
                try
                {
                    response = await _httpClient.PostAsync(ServerApiPath + "UpdateMany", content);
                }
                catch
                {
                }

                if (response != null && response.IsSuccessStatusCode)
                {
                    CommunicationEnded(true);
                    _httpPostInProgress = false;
                    _updateCommandBatch.Clear();
                    if (_hasBeenErrorInSending)
                    {
                        _hasBeenErrorInSending = false;
                        ScheduleTimerForSending(500);
                    }
                    // Actions go out only after the server has accepted the edits, so an action
                    // runs against the data the user entered.
                    HandlePendingServerActions();
                    PollServerAsSoonAsPossible();
                }
                else
                {
                    CommunicationEnded(false);
                    _httpPostInProgress = false;
                    _hasBeenErrorInSending = true;
                    // Queued actions are discarded when updates fail, so the user must repeat
                    // them; the updates alone are retried after 5000 ms.
                    _actionCommandQueue.Clear();
                    ScheduleTimerForSending(5000);



                }
            }
            else
            {
                // With nothing to send, the queued actions are processed directly.
                HandlePendingServerActions();
            }
        }

        public void UpdateTimeoutTimer(int delay = 0)
        {
            TheClientSingleton.GetClientSingleton().ResetTimeoutSinceUserIsAlive();
        }

		/// <summary>
		/// Row-click actions always reset the ctrl-click flag. The command is queued only when
		/// fewer than 2 commands are waiting, so a third click while two are queued is dropped
		/// silently.
		/// </summary>
		public void CallServerActionRowClick(string VMId, VMClassId vmClassId, string actionName)
		{
			var cc = new ClientCommand_ActionRowClickExecute();
			cc.Action = actionName;
			cc.VMClassId = vmClassId.asString;
			cc.VMId = VMId;
			this.LastClickWasCtrlClick = false;
            cc.ClientIdForNavigationVerification = GetMyClientId();

            if (_actionCommandQueue.Count < 2) // we do not want a lot of messages queing up if something fails - user has to state their intent
				_actionCommandQueue.Add(cc);

			PostUpdatesAndProcessServerMessagesAsync();
		}

		/// <summary>
		/// Records whether ctrl was held, for ProcessMessageFromServer to apply to the navigation
		/// that follows. The queue limit here is 5: with five commands waiting, a sixth is dropped.
		/// </summary>
		public void CallServerAction(string VmId,string vmClassName, string actionName,bool wascontrolheld)
        {
            var cc = new ClientCommand_ActionExecute();
            cc.Action = actionName;
            cc.VMClassName = vmClassName;
            cc.VMId = VmId;
            this.LastClickWasCtrlClick = wascontrolheld;
            cc.ClientIdForNavigationVerification = GetMyClientId();

            if (_actionCommandQueue.Count < 5) // we do not want a lot of messages queing up if something fails - user has to state their intent
            {
				_actionCommandQueue.Add(cc);
			}

			PostUpdatesAndProcessServerMessagesAsync();
		}

		/// <summary>
		/// Sends only the head of the queue per call and removes it when InternalCallServerAction
		/// returns true. If commands remain, another send runs in 1000 ms, so three queued actions
		/// go out on successive send cycles about a second apart.
		/// </summary>
		private async void HandlePendingServerActions()
        {
            if (_actionCommandQueue.Count > 0)
            {
                // InternalCallServerAction returns false only when its own post is still in
                // progress; otherwise it returns true, even when the server rejected the call, so
                // the head is removed and not retried.
                if (await InternalCallServerAction(_actionCommandQueue[0]))
                {
                    _actionCommandQueue.RemoveAt(0);
                }
                if (_actionCommandQueue.Count > 0)
                {
                    ScheduleTimerForSending(1000);
                }
            }
        }



        /// <summary>
        /// Shared by both Call methods and by ExecuteAfterFullRoundtrip; emptied when an UpdateMany
        /// post fails.
        /// </summary>
        List<ClientCommand> _actionCommandQueue = new List<ClientCommand>();
        /// <summary>
        /// Separate from _httpPostInProgress, so an action post can overlap an update post but not
        /// another action post.
        /// </summary>
        private bool httpPostInProgress;
        /// <summary>
        /// Posts one action command and returns whether it was attempted. A network exception is
        /// swallowed and, like an error status, closes the ticket as an error; only success
        /// requests a poll.
        /// </summary>
        private async Task<bool> InternalCallServerAction(ClientCommand cc)
        {
            if (httpPostInProgress)
            {
                ScheduleTimerForSending(500);
                return false;
            }
            httpPostInProgress = true;

            int ticket = CommunicationStarted();
            string actionType = "Action";
			// The endpoint follows the command's runtime type: row clicks go to "ActionRowClick"
			// and every other command to "Action".
			if (cc is ClientCommand_ActionRowClickExecute)
                actionType = "ActionRowClick"; // to turnkey client "naming compatibility"

			// Serialising with cc.GetType() includes the subclass's own properties, such as
			// VMClassName or VMClassId, which the ClientCommand base type would leave out.
			var content = new StringContent(JsonSerializer.Serialize(cc, cc.GetType()), System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage result = null;
            try
            {
                result = await _httpClient.PostAsync(ServerApiPath + actionType, content);
            }
            catch
            {
            }

            if (result != null && result.IsSuccessStatusCode)
            {
                httpPostInProgress = false;
                CommunicationEnded(true);
                PollServerAsSoonAsPossible();
            }
            else
            {
                httpPostInProgress = false;
                CommunicationEnded(false);
            }
            return true;
        }

        /// <summary>
        /// Copies the whole stream into memory and posts it as multipart form data, with the file
        /// part named "file" and text parts vmid, target, vmclassid and filename. Success requests
        /// a poll so the view shows the server's response to the upload.
        /// </summary>
        public async Task UploadFile(ViewData viewDataRef, string target, string vmclassid, Stream data, long size, string filename)
        {
			var content = new MultipartFormDataContent();

            MemoryStream ms = new MemoryStream();
            
            await data.CopyToAsync(ms);
            content.Add( new ByteArrayContent(ms.ToArray()),"file", filename);
            content.Add(new StringContent(viewDataRef.VMId, System.Text.Encoding.UTF8, "text/plain"),"vmid");
            content.Add(new StringContent(target, System.Text.Encoding.UTF8, "text/plain"), "target");
            content.Add(new StringContent(vmclassid, System.Text.Encoding.UTF8, "text/plain"), "vmclassid");
            content.Add(new StringContent(filename, System.Text.Encoding.UTF8, "text/plain"), "filename");

			try
            {
                // The ticket is opened inside the try; a network exception closes it through
                // EndCommunicationOnError and then reaches the caller.
                int ticket = CommunicationStarted();
				HttpResponseMessage response = await EndCommunicationOnError(() => _httpClient.PostAsync(
                  ServerApiPath + "UploadFileMultiPart", content));
				if (response.IsSuccessStatusCode)
                {
                    CommunicationEnded(true);
                    PollServerAsSoonAsPossible();
                    TheClientSingleton.GetClientSingleton().BringUpNotification($"{filename} was uploaded","attach_file");
                }
                else
                {
                    CommunicationEnded(false);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Posts the given text as "pastedata" together with the view's VMId; success requests a
        /// poll and shows a notification.
        /// </summary>
        public async Task ExcelPluginDataSend(ViewData viewDataRef,string data)
        {
			var content = new MultipartFormDataContent();

			content.Add(new StringContent(viewDataRef.VMId, System.Text.Encoding.UTF8, "text/plain"), "vmid");
			content.Add(new StringContent(data, System.Text.Encoding.UTF8, "text/plain"), "pastedata");
			
			try
			{
				int ticket = CommunicationStarted();
				HttpResponseMessage response = await EndCommunicationOnError(() => _httpClient.PostAsync(
					ServerApiPath + "ExcelPlugin", content));
				if (response.IsSuccessStatusCode)
				{
					CommunicationEnded(true);
					PollServerAsSoonAsPossible();
					TheClientSingleton.GetClientSingleton().BringUpNotification($"Excel data posted", "attach_file");
				}
				else
				{
					CommunicationEnded(false);
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Orders an export and does not read the response body. allOrJustCurrentPage is sent
		/// through bool.ToString, so the query value is "True" or "False".
		/// </summary>
		public async Task ExportTabSep(bool allOrJustCurrentPage, ViewData viewDataRef)
		{
			try
			{
				int ticket = CommunicationStarted();
				HttpResponseMessage response = await EndCommunicationOnError(() => _httpClient.GetAsync(
					ServerApiPath + "ExportTabSep?VMId="+viewDataRef.VMId+ "&allOrJustPage="+allOrJustCurrentPage));
				if (response.IsSuccessStatusCode)
				{
					CommunicationEnded(true);
					PollServerAsSoonAsPossible();
					TheClientSingleton.GetClientSingleton().BringUpNotification($"Export file ordered", "attach_file");
				}
				else
				{
					CommunicationEnded(false);
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Parallel lists: entry i of the name list pairs with entry i of the Enable and Visible
		/// lists when EnsureGlobalActionsDict builds its dictionary.
		/// </summary>
		public List<string> GlobalActionEorVName { get; internal set; }
		public List<bool> GlobalActionEorVEnable { get; internal set; }
		public List<bool> GlobalActionEorVVisible { get; internal set; }
		public DateTime GlobalActionUpdated{ get; internal set; }
        /// <summary>
        /// Marks the lookup dictionary stale so the next query rebuilds it from the lists, then
        /// notifies the single subscriber, if there is one.
        /// </summary>
        public void GlobalActionsInvalidated()
        {
            this._globalActionsDictInvalidated = true;
			if(this._GlobalActionsSubscribe!=null)
				this._GlobalActionsSubscribe();
        }

		/// <summary>
		/// One callback only; each GlobalActionsSubscribe call replaces the previous subscriber.
		/// </summary>
		System.Action _GlobalActionsSubscribe;
        internal void GlobalActionsSubscribe(System.Action subscribetochange)
        {
            _GlobalActionsSubscribe = subscribetochange;
        }

        /// <summary>
        /// Maps an action name to (enabled, visible); it is rebuilt lazily whenever
        /// _globalActionsDictInvalidated is true.
        /// </summary>
        private Dictionary<string,Tuple<bool,bool>> _globalActionsDict = new Dictionary<string,Tuple<bool,bool>>();
        private bool _globalActionsDictInvalidated = true;

        /// <summary>
        /// The flag is cleared before rebuilding, so if a duplicate name makes Add throw, the
        /// partial dictionary stays until the next invalidation. The enable and visible lists must
        /// be at least as long as the name list.
        /// </summary>
        private void EnsureGlobalActionsDict()
        {
            if (_globalActionsDictInvalidated)
            {
                _globalActionsDictInvalidated = false;
                _globalActionsDict.Clear();
                if(GlobalActionEorVName!=null)
                {
					for (int i = 0; i < GlobalActionEorVName.Count; i++)
					{
						_globalActionsDict.Add(GlobalActionEorVName[i], new Tuple<bool, bool>(GlobalActionEorVEnable[i], GlobalActionEorVVisible[i]));
					}
				}                
            }
        }

        /// <summary>
        /// Names the server has not listed count as enabled; GlobalActionIsVisible likewise treats
        /// them as visible.
        /// </summary>
        internal bool GlobalActionIsEnabled(string glaction)
        {
            EnsureGlobalActionsDict();
            if (_globalActionsDict.ContainsKey(glaction))
				return _globalActionsDict[glaction].Item1;
			else
				return true;
        }

		internal bool GlobalActionIsVisible(string glaction)
		{
			EnsureGlobalActionsDict();
			if (_globalActionsDict.ContainsKey(glaction))
			{
				return _globalActionsDict[glaction].Item2;
			}
			else
				return true;
		}

		/// <summary>
		/// The object id is filled in only when it is exactly the empty string; a null value is
		/// sent as it is. No ticket is opened, so this request neither shows loading nor delays
		/// polls. The reply body becomes the modal's object id, and the starting action's
		/// BringsUpView becomes its view name.
		/// </summary>
		public async Task OpenModalAsync(ModalStartParams modalStartParams)
        {

			if (modalStartParams.StartingActionObjectId == "") // objectid of object action was executed on is reference for the opened modal - as in base app
				modalStartParams.StartingActionObjectId = modalStartParams.StartingAction.ViewData.GetCurrentForVMClass_ExternalId(modalStartParams.StartingAction.VMClassName);

			var response = await _httpClient.GetAsync(ServerApiPath + "OpenModal?SourceVMClassId=" + modalStartParams.StartingAction.ViewData.VMClassIdMultiView.asString
				+ "&ContextId=" + modalStartParams.StartingActionObjectId
                + "&VMClassName=" + modalStartParams.StartingAction.VMClassName
                + "&Action="+modalStartParams.StartingAction.ActionName);
			if (response.IsSuccessStatusCode)
			{
                modalStartParams.ModalVMObjectId = await response.Content.ReadAsStringAsync();
                modalStartParams.ModalVMNameForVMClass = modalStartParams.StartingAction.BringsUpView;
                TheClientSingleton.GetClientSingleton().SignalOpenModal(modalStartParams);
            }
            else
            {
                Console.WriteLine("Failed to get modal root ID");
                return;
            }
        }

		/// <summary>
		/// When there is no starting action, only the modal-closed signal is sent. Otherwise the
		/// close is reported with its OK flag and ids, and the modal is signalled closed whether or
		/// not that request succeeds.
		/// </summary>
		public async Task ModalHasClosed(ModalStartParams modalStartParams,bool closedWithOk)
        {
            if (modalStartParams.StartingAction != null)
            {
				await PostUpdatesAndProcessServerMessagesAsync(); // the modal's edits reach the server before it closes
				int ticket = CommunicationStarted();
				HttpResponseMessage response = null;
				try
				{
					response = await _httpClient.GetAsync(ServerApiPath + "ClosingModal?VMId=" + modalStartParams.StartingAction.ViewData.VMId + "&ClosedWithOk=" + closedWithOk.ToString()
					+ "&Action=" + modalStartParams.StartingAction.ActionName
					+ "&VMIdForModal=" + modalStartParams.ModalVMId
					+ "&ActionContextId=" + modalStartParams.StartingActionObjectId);
				}
				catch
				{
				}
				if (response != null && response.IsSuccessStatusCode)
				{
					CommunicationEnded(true);
					PollServerAsSoonAsPossible();
				}
				else
				{
					CommunicationEnded(false);
				}
			}
			TheClientSingleton.GetClientSingleton().SignalOpenModal(null);
        }

		/// <summary>
		/// Keyed by the caller's key; registering the same key again replaces the earlier callback.
		/// </summary>
		Dictionary<string, RoundtripAction> _roundtripActions = new Dictionary<string, RoundtripAction>();

		/// <summary>
		/// Queues the pseudo-action "***ROUNDTRIPTHIS" with the key as its action name. When a poll
		/// returns a ServerUpdateCommand_Roundtrip with that key, the callback runs with the stored
		/// data and the entry is removed. If the queue limit drops the action, the callback does
		/// not run. The callback's return value is ignored.
		/// </summary>
		public void ExecuteAfterFullRoundtrip(string VMId,string key,object data, Func<object,object> callback)
        {
			var a = new RoundtripAction();
			a.Key = key;
			a.Data = data;
			a.Callback = callback;
			_roundtripActions[key] = a;

            CallServerAction(VMId,"***ROUNDTRIPTHIS", key,false);
		}
		

		/// <summary>
		/// Pops every waiting completion source and reads its Task.Result, which blocks until that
		/// source has a result.
		/// </summary>
		private void FulfillServerPoll()
        {
            while (_deferredToAfterServerPoll.Count > 0)
            {
                var taskCompletionSource = _deferredToAfterServerPoll.Pop();
                var result = taskCompletionSource.Task.Result;
            }
        }

        /// <summary>
        /// Maps the server's suggested interval to a delay: 0 polls in 20 ms, 1 polls in 100 ms,
        /// and any other n waits n*1000 ms. For example, 5 gives 5000 ms and, because that exceeds
        /// 3000, old view data is also cleaned out.
        /// </summary>
        private void ScheduleToPollServer(int suggestedPollingIntervalInSecs)
        {
            if (_ClientShuttingDown)
            {
                CancelTimerForServerPolling();
                return;
            }
            if (_lastCommunicationStarted > _lastCommunicationEnded)
            {
                // this will happen if the communication has been started over and ending-callbacks are not called but calling dotnet method instread
                return;
            }
            if (suggestedPollingIntervalInSecs == 0)
            {
                PollServerAsSoonAsPossible();
            }
            else
            {
                int pollDelay;
                if (suggestedPollingIntervalInSecs == 1)
                {
                    pollDelay = 100;
                }
                else
                {
                    pollDelay = suggestedPollingIntervalInSecs * 1000;
                }
                PollServerWithDelay(pollDelay);
                if (pollDelay > 3000)
                {
                    _viewDataService.CleanOutOldViewData();
                }
            }
        }

		/// <summary>
		/// Requests a poll 20 ms from now; because this is async void, callers only trigger the
		/// scheduling and cannot await it.
		/// </summary>
		public async void PollServerAsSoonAsPossible()
		{
            await PollServerWithDelay(20);
		}

		/// <summary>
		/// Cancellation source of the single pending poll, or null when none is scheduled.
		/// </summary>
		private CancellationTokenSource _PollServerTimeoutPromise;

		/// <summary>
		/// Keeps at most one pending poll and lets a shorter delay replace a longer one: an 8000 ms
		/// poll pending, then a 20 ms request, cancels it and schedules 20 ms, whereas a pending 20
		/// ms ignores a later 8000 ms request. It returns once scheduling is done, without waiting
		/// for the poll.
		/// </summary>
		public async Task PollServerWithDelay(int aDelay)
        {
            if (_ClientShuttingDown)
            {
                return;
            }
            if (!_ActivePollServerDelay.HasValue || aDelay < _ActivePollServerDelay)
            {
                CancelTimerForServerPolling();
                _ActivePollServerDelay = aDelay;
                if (_PollServerTimeoutPromise == null)
                {
                    _PollServerTimeoutPromise = new CancellationTokenSource();
                    var t = Task.Run(async () =>
                    {
                        // The token source and delay are read when the task starts, not when it is
                        // queued, so a change made in between is what takes effect.
                        var mycanceltoken = _PollServerTimeoutPromise;
                        if (mycanceltoken != null)
                        {
                            if(_ActivePollServerDelay!=null)
                                await Task.Delay(_ActivePollServerDelay.Value,mycanceltoken.Token);
                            if (mycanceltoken.IsCancellationRequested)
                            {
                                // cancelled
                            }
                            else
                            {
                                if (_ClientShuttingDown)
                                {
                                    // cancelled
                                }
                                else
                                {
                                    // Clearing the slot before polling lets the poll's own
                                    // scheduling start a new timer.
                                    _PollServerTimeoutPromise = null;
                                    ServerPollDelegate();
                                }
                            }
                        }
                    });
                }

            }
        }

        /// <summary>
        /// Also clears the active delay, so the next PollServerWithDelay call is accepted whatever
        /// its length.
        /// </summary>
        public void CancelTimerForServerPolling()
        {
            if (_PollServerTimeoutPromise != null && _PollServerTimeoutPromise.Token.CanBeCanceled)
            {
                _PollServerTimeoutPromise.Cancel();
            }
            _PollServerTimeoutPromise = null;
            _ActivePollServerDelay = null;
        }

        public async void Timeout(Task task, int millisec)
		{
			var t = Task.Run(async () =>
			{
				await Task.Delay(millisec);
				await task;
			});
		}

		/// <summary>
		/// Delay in milliseconds of the pending poll, or null when none is pending;
		/// ServerPollDelegate reads it to choose the loading threshold.
		/// </summary>
		private int? _ActivePollServerDelay = null;
        /// <summary>
        /// Once set by Shutdown it is never cleared, and it blocks all further poll scheduling.
        /// </summary>
        private bool _ClientShuttingDown = false;

		/// <summary>
		/// Reads the delay before clearing it: a poll that waited more than 3000 ms uses a 5000 ms
		/// loading threshold, so slow background polls do not bring up the notification after just
		/// one second. A poll only runs when no ticket is open.
		/// </summary>
		private async void ServerPollDelegate()
        {
            _PollServerTimeoutPromise = null;
            var showLoadingAfterMs = 1000;
            if (_ActivePollServerDelay > 3000)
            {
                showLoadingAfterMs = 5000;
            }
            _ActivePollServerDelay = null;
            if (OutstandingTicket())
            {
				PollServerAsSoonAsPossible(); // had one outstanding - therefore schedule a new poll instantly
			}
            else
            {
                ProcessServerMessagesAsync(showLoadingAfterMs);
            }
        }

		/// <summary>
		/// Lets only one polling loop run at a time; a call made while one is running returns at
		/// once and schedules nothing.
		/// </summary>
		bool _renentrancy = false; 

        /// <summary>
        /// Polls the active views one after another, each with its own ticket, sending the view's
        /// message cursor, its VMId and the SignalR id, then applies the reply and schedules that
        /// view's next poll.
        /// </summary>
        public async void ProcessServerMessagesAsync(int showLoadingAfterMs)
        {
            if (_renentrancy)
                return;

            _renentrancy = true;
            try
            {
                foreach (var viewDataRef in _viewDataService.GetActiveViews())
                {
                    int ticket = CommunicationStarted(showLoadingAfterMs);
                    string VmId = viewDataRef.VMId;

                    HttpResponseMessage result = null;
                    try
                    {
                        result = await _httpClient.GetAsync(ServerApiPath + "ServerStream?cursor=" + viewDataRef.ServerMessageCursor + "&VMId=" + VmId + "&ClientId=" + _signalRClientId);
                    }
                    catch
                    {
                    }
                    if (result != null && result.IsSuccessStatusCode)
                    {
                        CommunicationEnded(true);
                        await ProcessServerResponse(result, viewDataRef);
                        // A view reporting IsCleanForFree schedules no follow-up poll; otherwise
                        // the server's suggested interval from AppInfo applies.
                        if(!viewDataRef.IsCleanForFree)
                            ScheduleToPollServer(viewDataRef.AppInfo.SuggestedPollingIntervalInSecs);

                    }
                    else
                    {
                        // ScheduleToPollServer takes seconds, so 20 here means a retry after 20000
                        // ms.
                        CommunicationEnded(false);
                        ScheduleToPollServer(20); // unexpected failure - should not happen - but ensure that we try again to poll from server
                    }
                    result = null;
                }
            }
            finally
            {
                _renentrancy = false;
            }
        }

        /// <summary>
        /// Turns the JSON array into typed commands bound to the view, choosing each type by its
        /// CType string; elements with no CType or an unknown CType are skipped. String fields may
        /// be absent and become null, but the int, bool and DateTime casts throw when their field
        /// is missing. A body that is not a JSON array leaves data null and the loop throws.
        /// </summary>
        private async Task<List<ServerUpdateCommand>> typeSafeServerResponse(HttpResponseMessage responseMessage, ViewData viewDataRef)
        {
			var commands = new List<ServerUpdateCommand>();
			string dataasstring = await responseMessage.Content.ReadAsStringAsync();
            var data =  JsonNode.Parse(dataasstring) as JsonArray; 
            foreach (var cs in data)
            {
                if(cs["CType"]!=null) 
                {
                    if ((string)cs["CType"] == "ServerUpdateCommand_Action")
                    {
                        var actionUpdate = new ServerUpdateCommand_Action();
                        actionUpdate.ViewDataReference = viewDataRef;
                        actionUpdate.Action = (string)cs["Action"];
                        actionUpdate.Enable = (bool)cs["Enable"];
                        actionUpdate.MNo = (int)cs["MNo"];
                        actionUpdate.Presentation = (string)cs["Presentation"];
                        actionUpdate.PresentationOfTarget = (string)cs["PresentationOfTarget"];
                        actionUpdate.VMClassName = (string)cs["VMClassName"];
                        actionUpdate.SortKey = (string)cs["SortKey"];
                        actionUpdate.IsModal = (bool)cs["IsModal"];
                        actionUpdate.IsPopUp = (bool)cs["IsPopUp"];
                        actionUpdate.View = (string)cs["View"];
						actionUpdate.AreYouSureQuestion = (string)cs["AreYouSureQuestion"];
						actionUpdate.AreYouSureExecuteVerb = (string)cs["AreYouSureExecuteVerb"];
						actionUpdate.AreYouSureCancelVerb = (string)cs["AreYouSureCancelVerb"];
                        actionUpdate.Class = (string)cs["Class"];
                        actionUpdate.Icon = (string)cs["Icon"];
                        actionUpdate.GroupHeader = (string)cs["GroupHeader"];
						actionUpdate.SubMenuGroup = (string)cs["SubMenuGroup"];
                        actionUpdate.SubMenuGroupSortKey = (string)cs["SubMenuGroupSortKey"];
						actionUpdate.HintWhenDisabled = (string)cs["HintWhenDisabled"];
						actionUpdate.ActionRenderPosition = (string)cs["ActionRenderPosition"];
						commands.Add(actionUpdate);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_ActionRemove")
                    {
                        var actionRemove = new ServerUpdateCommand_ActionRemove();
                        actionRemove.ViewDataReference = viewDataRef;
                        actionRemove.Action = (string)cs["Action"];
                        actionRemove.ActionRenderPosition = (string)cs["ActionRenderPosition"];
                        actionRemove.MNo = (int)cs["MNo"];
                        actionRemove.VMClassName = (string)cs["VMClassName"];
                        commands.Add(actionRemove);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_IdChange")
                    {
                        // Id changes are inserted at the front, so two id changes arriving as A
                        // then B are applied as B then A, before every other command.
                        var idChange = new ServerUpdateCommand_IdChange();
                        idChange.ViewDataReference = viewDataRef;
                        idChange.NewVMClassId = (string)cs["NewVMClassId"];
                        idChange.OldVMClassId = (string)cs["OldVMClassId"];
                        idChange.MNo = (int)cs["MNo"];
                        commands.Insert(0, idChange); //insert at 0 since attr updates might depend on having handled a changed id
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_UpdateAttribute")
                    {
                        var updateAttribute = new ServerUpdateCommand_UpdateAttribute();
                        updateAttribute.ViewDataReference = viewDataRef;
                        updateAttribute.AttributeName = (string)cs["Attribute"];
                        updateAttribute.DataType = (string)cs["DataType"];
                        updateAttribute.Value = (string)cs["Value"];
                        updateAttribute.VMClassId = (string)cs["VMClassId"];
                        updateAttribute.MNo = (int)cs["MNo"];
                        commands.Add(updateAttribute);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_UpdateCollection")
                    {
                        var updateCollection = new ServerUpdateCommand_UpdateCollection();
                        updateCollection.ViewDataReference = viewDataRef;
                        updateCollection.Attribute = (string)cs["Attribute"];
                        updateCollection.NewValuesStartIndex = (int)cs["NewValuesStartIndex"];
                        updateCollection.OldValuesStartIndex = (int)cs["OldValuesStartIndex"];
						updateCollection.UpdateType = (string)cs["UpdateType"];
						updateCollection.VMClassId = (string)cs["VMClassId"];
                        updateCollection.MNo = (int)cs["MNo"];
                        updateCollection.NewValues = new List<string>();
                        // A missing or non-array NewValues gives an empty list; each element must
                        // be a JSON string or GetValue throws. OldValues follows the same rule.
                        if (cs["NewValues"] is JsonArray)
                        {
                            foreach (var one in cs["NewValues"] as JsonArray)
                            {
								updateCollection.NewValues.Add(one.GetValue<string>());
							}
						}
						updateCollection.OldValues = new List<string>();
						if (cs["OldValues"] is JsonArray)
						{
							foreach (var one in cs["OldValues"] as JsonArray)
							{
								updateCollection.OldValues.Add(one.GetValue<string>());
							}
						}
						commands.Add(updateCollection);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_Navigate")
                    {
                        var navigate = new ServerUpdateCommand_Navigate();
                        navigate.ViewDataReference = viewDataRef;
                        navigate.Url = (string)cs["Url"];
                        navigate.MNo = (int)cs["MNo"];
                        navigate.TargetIsInAppAndAngular = (bool)cs["TargetIsInAppAndAngular"];
                        navigate.View = (string)cs["View"];
                        navigate.Id = (string)cs["Id"];
                        navigate.ClientIdForNavigationVerification=(string)cs["ClientIdForNavigationVerification"];
						navigate.IsModal = (bool)cs["IsModal"];
						navigate.IsPopUp = (bool)cs["IsPopUp"];
                        navigate.ActionName = (string)cs["ActionName"];
                        navigate.NewTab= (bool)cs["NewTab"];
                        commands.Add(navigate);
                    }
                    
                    else if ((string)cs["CType"] == "ServerUpdateCommand_ShowActionMenuForNesting")
                    {
                        var showactionmenu = new ServerUpdateCommand_ShowActionMenuForNesting();
                        showactionmenu.ViewDataReference = viewDataRef;
                        showactionmenu.VMClassId = (string)cs["VMClassId"];
                        showactionmenu.MNo = (int)cs["MNo"];
						showactionmenu.ClientIdForNavigationVerification = (string)cs["ClientIdForNavigationVerification"];
						commands.Add(showactionmenu);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_DataError")
                    {
                        var dataError = new ServerUpdateCommand_DataError();
                        dataError.ViewDataReference = viewDataRef;
                        dataError.Target = (string)cs["Target"];
                        dataError.Message = (string)cs["Message"];
                        dataError.MNo = (int)cs["MNo"];
                        commands.Add(dataError);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_ModalCodeClose")
                    {
                        var modalclose = new ServerUpdateCommand_ModalCodeClose();
                        modalclose.ViewDataReference = viewDataRef;
                        modalclose.MNo = (int)cs["MNo"];
                        modalclose.IsCloseWithOk = (bool)cs["IsCloseWithOk"];
                        commands.Add(modalclose);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_ReportReadyForDownload")
                    {
                        var download = new ServerUpdateCommand_ReportReadyForDownload();
                        download.ViewDataReference = viewDataRef;
                        download.ReportId = (string)cs["ReportId"];
                        download.MNo = (int)cs["MNo"];
                        commands.Add(download);
                    }
                    else if ((string)cs["CType"] == "ServerUpdateCommand_Roundtrip")
                    {
                        var roundTrip = new ServerUpdateCommand_Roundtrip();
                        roundTrip.ViewDataReference = viewDataRef;
                        roundTrip.ClientIdForNavigationVerification = (string)cs["ClientIdForNavigationVerification"];
                        roundTrip.Key = (string)cs["Key"];
                        roundTrip.MNo = (int)cs["MNo"];
                        commands.Add(roundTrip);
                    }

                    else if ((string)cs["CType"] == "ServerUpdateCommand_AppInfo")
                    {
                        var appInfo = new ServerUpdateCommand_AppInfo();
                        appInfo.ViewDataReference = viewDataRef;
                        appInfo.MNo = (int)cs["MNo"];
                        appInfo.IsDirty = (bool)cs["IsDirty"];
                        appInfo.ServerQueueLength = (int)cs["ServerQueueLength"];
                        appInfo.MessagesReceivedFromClient = (int)cs["MessagesReceivedFromClient"];
                        appInfo.SuggestCallbackInSecs = (int)cs["SuggestCallbackInSecs"];
                        // The nullable cast lets NumVmsInApp be absent; the other numeric fields
                        // here must be present.
                        appInfo.NumVmsInApp = (int?)cs["NumVmsInApp"];
                        appInfo.InstanceId = (int)cs["InstanceId"];
                        appInfo.ServersHighestMNo = (int)cs["ServersHighestMNo"];
                        appInfo.ServerStatus = (string)cs["ServerStatus"];
                        appInfo.RootObjectStatus = (string)cs["RootObjectStatus"];
                        appInfo.WindowHeader = (string)cs["WindowHeader"];
                        appInfo.AsyncQueueCount = (int)cs["AsyncQueueCount"];
                        appInfo.MarkersForActionsRunning = (int)cs["MarkersForActionsRunning"];
                        appInfo.ServerInfoText = (string)cs["ServerInfoText"];
                        appInfo.Debugmode = (bool)cs["Debugmode"];
                        appInfo.Error = (bool)cs["Error"];
                        appInfo.LostContext = (bool)cs["LostContext"];
                        // ServerAliveAt must be present and hold a date value that the JsonNode
                        // DateTime conversion can read.
                        appInfo.ServerAliveAt = (DateTime)cs["ServerAliveAt"];
                        appInfo.GlobalActionEorVName = new List<string>();
                        appInfo.GlobalActionEorVEnable = new List<bool>();
						appInfo.GlobalActionEorVVisible = new List<bool>();
						// The enable and visible arrays are read only when the name array exists,
						// and then they must exist too. Their entries are integers, where 1 means
						// true and any other number false.
						if (cs["GlobalActionEorVName"] is JsonArray)
                        {
                            foreach (var one in cs["GlobalActionEorVName"] as JsonArray)
                            {
                                appInfo.GlobalActionEorVName.Add(one.GetValue<string>());
                            }
							foreach (var one in cs["GlobalActionEorVEnable"] as JsonArray)
							{
								appInfo.GlobalActionEorVEnable.Add(one.GetValue<int>()==1);
							}
							foreach (var one in cs["GlobalActionEorVVisible"] as JsonArray)
							{
								appInfo.GlobalActionEorVVisible.Add(one.GetValue<int>() == 1);
							}
						}
                            commands.Add(appInfo);
                        // When context is lost, parsing stops after this AppInfo; later commands
                        // in the array are dropped.
                        if (appInfo.LostContext)
                        {
                            break;
                        }
                    }
                }
            }
            return commands;
        }

        /// <summary>
        /// Applies the commands in list order, then runs the view's follow-up steps in a fixed
        /// order: geolocation, validity check, DoAfterServerMessages, the deferred completions, the
        /// poll-complete event and finally ProcessingServerMessagesComplete.
        /// </summary>
        private async Task ProcessServerResponse(HttpResponseMessage responseMessage, ViewData viewDataRef)
        {

            var commands = await typeSafeServerResponse(responseMessage, viewDataRef);

            foreach (var updateCommand in commands)
            {
                ProcessMessageFromServer(updateCommand);
            }


           
            if (viewDataRef.ThisHasGeoLocationVariables)
            {
               viewDataRef.ConsiderUpdateGeoLocation();
            }
            viewDataRef.DataErrors.CheckCustomValidity();

            viewDataRef.DoAfterServerMessages();
            FulfillServerPoll();
            if (this.ServerPollCompleteSubject != null)
                this.ServerPollCompleteSubject(this, EventArgs.Empty);
            viewDataRef.ProcessingServerMessagesComplete();
        }

        /// <summary>
        /// Applies one parsed command to the view it was parsed for, choosing the handler by
        /// runtime type.
        /// </summary>
        public void ProcessMessageFromServer(ServerUpdateCommand serverUpdateCommand)
        {
            var viewDataRef = serverUpdateCommand.ViewDataReference;
            // The cursor moves before the command is handled and takes each command's MNo in list
            // order, so after a batch it holds the MNo of the last command in the list, not
            // necessarily the highest. Because id changes are moved to the front, a reply of [attr
            // MNo 7, idchange MNo 8] leaves the cursor at 7.
            viewDataRef.ServerMessageCursor = serverUpdateCommand.MNo;
            // The view applies the new id first, and then the browser location is replaced to
            // match.
            if (serverUpdateCommand is ServerUpdateCommand_IdChange)
            {
                viewDataRef.ServerUpdateCommand_IdChange((ServerUpdateCommand_IdChange)serverUpdateCommand);
                var idChange = (ServerUpdateCommand_IdChange)(serverUpdateCommand);
                NewBrowserReplace(idChange);
            }
            else if (serverUpdateCommand is ServerUpdateCommand_UpdateAttribute)
            {
                viewDataRef.ServerUpdateCommand_UpdateAttribute((ServerUpdateCommand_UpdateAttribute)serverUpdateCommand);
            }
            else if (serverUpdateCommand is ServerUpdateCommand_UpdateCollection)
            {
                viewDataRef.ServerUpdateCommand_UpdateCollection((ServerUpdateCommand_UpdateCollection)serverUpdateCommand);
            }
            else if (serverUpdateCommand is ServerUpdateCommand_ModalCodeClose)
            {
                var modalClose = (ServerUpdateCommand_ModalCodeClose)(serverUpdateCommand);
                if (modalClose.IsCloseWithOk)
                {
                    TheClientSingleton.GetClientSingleton().ServerClosedModal(true);
                }
                else
                {
                    TheClientSingleton.GetClientSingleton().ServerClosedModal(false);
                }
            }
            else if (serverUpdateCommand is ServerUpdateCommand_Action)
            {
                // Actions whose class name is "GLOBAL" go to the view's StateActionsList rather
                // than to the view's own actions; removals below use the same split.
                if ((serverUpdateCommand as ServerUpdateCommand_Action).VMClassName != "GLOBAL")
                {
                    viewDataRef.CreateOrUpdateAction((ServerUpdateCommand_Action)serverUpdateCommand);
                }
                else
                {
                    viewDataRef.StateActionsList.CreateOrUpdateAction((ServerUpdateCommand_Action)serverUpdateCommand, this, viewDataRef);
                }

            }
            else if (serverUpdateCommand is ServerUpdateCommand_ActionRemove)
            {
                var remove = (ServerUpdateCommand_ActionRemove)serverUpdateCommand;
                if (remove.VMClassName != "GLOBAL")
                {
                    viewDataRef.DeleteAction(remove);
                }
                else
                {
                    viewDataRef.StateActionsList.DeleteAction(remove, viewDataRef);
                }
            }
            else if (serverUpdateCommand is ServerUpdateCommand_Roundtrip)
            {
                var cmd = (serverUpdateCommand as ServerUpdateCommand_Roundtrip);
                // A roundtrip is accepted when its id matches this client or is "AccessDenied"; an
                // unknown key does nothing.
                if (GetMyClientId()==null || cmd.ClientIdForNavigationVerification == GetMyClientId() || cmd.ClientIdForNavigationVerification == "AccessDenied")
                {
                    if (_roundtripActions.ContainsKey(cmd.Key))
                    {
                        var a = _roundtripActions[cmd.Key];
                        a.Callback(a.Data);
                        _roundtripActions.Remove(cmd.Key);
                    }
                }
                else
                {
                    // handle concurrent users with different client objects - skip command since for other user
                }
            }

            else if (serverUpdateCommand is ServerUpdateCommand_Navigate)
            {
                var cmd = (ServerUpdateCommand_Navigate)serverUpdateCommand;
                // Navigation also accepts a null verification id. The ctrl flag from the last
                // click is used once and reset here, and modal or pop-up targets ignore it. In-app
                // targets without ctrl open as a modal or through NavigateToView; otherwise
                // "***BackwardsNav" goes to NavigateToView, and any other target loads cmd.Url in
                // a new tab when ctrl was held or NewTab is set. For example, an in-app non-modal
                // target clicked with ctrl opens its Url in a new tab.
                if (GetMyClientId() == null || cmd.ClientIdForNavigationVerification==null || cmd.ClientIdForNavigationVerification == GetMyClientId() || cmd.ClientIdForNavigationVerification=="AccessDenied")
                {
					bool wascontrolheld = viewDataRef.StreamingAppClient.LastClickWasCtrlClick;
					viewDataRef.StreamingAppClient.LastClickWasCtrlClick = false;
					if ((cmd.IsModal || cmd.IsPopUp) & wascontrolheld)
					{
						wascontrolheld = false;//ignore ctlr
					}

					if (cmd.TargetIsInAppAndAngular && !wascontrolheld)
                    {
                        if (cmd.IsModal || cmd.IsPopUp)
                            viewDataRef.TryToHandleModalNavigationFromButtonAction(cmd);
                        else
                        {
                            // NavigateToView returns a task that is not awaited here, so
                            // processing of later commands continues at once.
                            TheClientSingleton.GetClientSingleton().NavigateToView(cmd.View, cmd.Id, false);
                        }
                    }
                    else
                    {
                        if (cmd.View == "***BackwardsNav")
                            TheClientSingleton.GetClientSingleton().NavigateToView(cmd.View, cmd.Id, false);
                        else
						if (wascontrolheld || cmd.NewTab)
							NewBrowserNavigate(cmd.Url, true, true);
						else
							NewBrowserNavigate(cmd.Url, false, true);
					}
                }
            }

		
			else if(serverUpdateCommand is ServerUpdateCommand_ShowActionMenuForNesting)
			{
				var cmd = (ServerUpdateCommand_ShowActionMenuForNesting)(serverUpdateCommand);
				// Unlike roundtrip and navigation, "AccessDenied" is not accepted here; if the
				// view has no object for the VMClassId, no menu is shown.
				if (GetMyClientId()==null || cmd.ClientIdForNavigationVerification == null || cmd.ClientIdForNavigationVerification == GetMyClientId())
				{
					var vmForAction = viewDataRef.GetObjectForVMClassId(cmd.VMClassId);
					if (vmForAction != null)
					{
						TheClientSingleton.GetClientSingleton().ServerSignalShowContextMenu(vmForAction);
					}
				}
			}
			else if (serverUpdateCommand is ServerUpdateCommand_DataError)
            {
                viewDataRef.DataErrors.ServerUpdateCommand_DataError((ServerUpdateCommand_DataError)serverUpdateCommand);
            }
            else if (serverUpdateCommand is ServerUpdateCommand_ReportReadyForDownload)
            {
                var cmd = (ServerUpdateCommand_ReportReadyForDownload)serverUpdateCommand;
                // The report is fetched through the view's VMId and the report id and opened in a
                // new browser window.
                NewBrowserOpen(ServerApiPath + "GetPendingReport?vmid=" + viewDataRef.VMId + "&id=" + cmd.ReportId, "_blank");
			}
            else if (serverUpdateCommand is ServerUpdateCommand_AppInfo)
            {
                var cmd = (ServerUpdateCommand_AppInfo)serverUpdateCommand;
                viewDataRef.AppInfo.ServerUpdateCommand_AppInfo(cmd);
                // Lost context stops polling and sending through Shutdown before the page reloads,
                // so no timer fires during the reload.
                if (cmd.LostContext)
                {
                    Console.WriteLine("Server said LOSTCONTEXT. Reloading client.");
                    Shutdown();
                    TheClientSingleton.GetClientSingleton().ReloadWindow();
                }
            }
        }

        /// <summary>
        /// Runs once: later calls see the flag and return. It stops the send and poll timers but
        /// leaves the hub connection as it is.
        /// </summary>
        public void Shutdown()
        {
            if (!_ClientShuttingDown)
            {
                // Assume we are closing since view is shutting down.
				Console.WriteLine("Shutdown of SteamingAppClient");
				_ClientShuttingDown = true;
                CancelTimerForSending();
                CancelTimerForServerPolling();
            }
        }

		private void NewBrowserOpen(string url, string blank)
        {
            TheClientSingleton.GetClientSingleton().NewBrowserOpen(url, blank);
		}

		private void NewBrowserReplace(ServerUpdateCommand_IdChange idChange)
        {
            TheClientSingleton.GetClientSingleton().NewBrowserReplace(idChange);
		}

        private string NewBrowserCurrentPath()
        {
            return "";
		}

		/// <summary>
		/// Joins the SignalR id and the client id with "/". After connecting both halves hold the
		/// same connection id; before that the first half is empty, for example "/1234".
		/// </summary>
		public string GetClientId()
		{
            return _signalRClientId + "/" + _myClientId;
		}

        public async Task<XDocument> GetMainMenuMeta()
        {
            return await _viewDataService.GetMainMenuMeta();
        }

        /// <summary>
        /// An empty or null execute verb becomes "OK" and an empty or null cancel verb becomes
        /// "Cancel" before the alert is signalled.
        /// </summary>
        internal void BringUpAlert(string areYouSureQuestion,string areYouSureExecuteVerb,string areYouSureCancelVerb,System.Action actionAfterOk)
        {
            AlertParams aa = new AlertParams();
            aa.AreYouSureQuestion = areYouSureQuestion;
			aa.AreYouSureExecuteVerb = areYouSureExecuteVerb;
			aa.AreYouSureCancelVerb = areYouSureCancelVerb;
			if(string.IsNullOrEmpty(aa.AreYouSureExecuteVerb))
				aa.AreYouSureExecuteVerb="OK";
			if (string.IsNullOrEmpty(aa.AreYouSureCancelVerb))
				aa.AreYouSureCancelVerb = "Cancel";
			aa.ActionAfterOk = actionAfterOk;
			TheClientSingleton.GetClientSingleton().SignalOpenAlert(aa);
        }

    }
}
