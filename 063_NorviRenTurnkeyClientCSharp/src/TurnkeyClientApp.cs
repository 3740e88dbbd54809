/*
 * Serves as the client app object of a Blazor Turnkey client. InitWith builds a view meta service
 * over the HttpClient, a streaming client, and a view data service joining the two; menus, view
 * model metadata and view clients then come from that data service. SetCurrentViewClient records
 * each shown view in a history that HistoryBack walks back through, and navigation goes through
 * the NavigationManager most recently handed in by a component. Open modals form a stack whose top
 * is handed to the subscribed modal callback. Alerts, context menus, notifications, clipbook and
 * Excel actions each go to one callback, and subscribing again replaces the earlier one. InitWith
 * must run before any call that uses the streaming client or the view data service, because both
 * stay null until then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Turnkey.ClientCSharp;

/// <summary>
/// The client side of a Turnkey app: owns the StreamingAppClient and its view data, keeps the
/// current view, the navigation history and the stack of open modals, and hands modals, alerts,
/// context menus and notifications to whatever UI subscribed to them.
/// </summary>
public class TurnkeyClientApp : INorviRenBlazorApp
{
    /// <summary>
    /// Empty until InitWith stores the base url; GetServerUrl returns it exactly as it was given.
    /// </summary>
    string _serverUrl = "";
    HttpClient _httpClient;
    StreamingAppClient _streamingAppClient;
    ViewDataService _viewDataService;
    ViewMetaService _viewMetaService;

    /// <summary>
    /// The view last passed to SetCurrentViewClient; null after InitWith or ClearAndRestart, and
    /// then the clipbook, Excel, export and shortcut calls do nothing.
    /// </summary>
    IViewClient _currentViewClient;
    /// <summary>
    /// Taken from SetCurrentViewClient or ExecuteGLobalMenuAction whenever their untyped argument
    /// is a NavigationManager; until one arrives, every navigation call here silently does nothing
    /// because of the null checks.
    /// </summary>
    NavigationManager _navigationManager;
    // Views shown, oldest first; HistoryBack goes to the one before the current.
    readonly List<ViewClient> _history = new List<ViewClient>();
    // Open modals, the top one last; closing the top one shows the one below it again.
    readonly List<ModalStartParams> _modalStack = new List<ModalStartParams>();

    /// <summary>
    /// Each callback holds a single subscriber; subscribing again overwrites it, and an unset
    /// callback turns the matching signal into a no-op.
    /// </summary>
    Action<IModalStartParams> _callbackOnShowModal;
    Action<IAlertParams> _callbackOnShowAlert;
    Action<IContextMenuStartParams> _callbackOnContextMenu;
    Action<INotificationParams> _callbackOnNotification;
    Action<IViewClient> _callbackThatUpdatesLocation;
    Action<string> _callbackWhenClientWantsNewTab;
    Action<IViewClient> _callbackForAddingToClipbook;
    Action<IViewClient> _callbackForExcelPluginActionTakeFromClip;
    Action<IViewClient> _callbackForExecuteScript;
    System.Action _mainMenuScreenSizeCallback;
    System.Action _pageTitleCallback;
    /// <summary>
    /// UTC time of the last user activity, starting at construction; OneMinuteHasPassedCheckTimeout
    /// measures idle time from it.
    /// </summary>
    DateTime _userAliveAt = DateTime.UtcNow;

    public event EventHandler<EventArgs> OnSessionStart;
    public event EventHandler<EventArgs> OnViewChanged;

    public StreamingAppClient StreamingAppClient => _streamingAppClient;
    public ViewDataService ViewDataService => _viewDataService;

    /// <summary>
    /// Shown in the main menu bar.
    /// </summary>
    public string ApplicationName { get; set; } = "Turnkey";

    /// <summary>
    /// Minutes without user activity after which the window is reloaded; 0 never times out.
    /// </summary>
    public int TimeoutMinutes { get; set; }

    /// <summary>
    /// Components named by a Blazor_Ext_Component tagged value, by that name.
    /// </summary>
    public Dictionary<string, Type> ExtComponents { get; } = new Dictionary<string, Type>();

    public double LastKnownXpos { get; set; }
    public double LastKnownYpos { get; set; }

    /// <summary>
    /// Order matters: the view data service needs both the streaming client and the meta service,
    /// and the streaming client's Init needs the view data service, so the client is created, then
    /// the data service, then Init runs. Calling this again replaces all services and clears view,
    /// history and modals.
    /// </summary>
    public void InitWith(string serverbaseurl, HttpClient httpClient)
    {
        _serverUrl = serverbaseurl;
        _httpClient = httpClient;
        _currentViewClient = null;
        _history.Clear();
        _modalStack.Clear();
        _viewMetaService = new ViewMetaService(httpClient);
        _streamingAppClient = new StreamingAppClient();
        _viewDataService = new ViewDataService(_streamingAppClient, _viewMetaService);
        _streamingAppClient.Init(httpClient, _viewDataService);
        OnSessionStart?.Invoke(this, EventArgs.Empty);
    }

    public string GetServerUrl()
    {
        return _serverUrl;
    }

    public string GetApplicationName()
    {
        return ApplicationName;
    }

    public CultureInfo CultureToUse => CultureInfo.CurrentCulture;

    public Task<string> GetLoginMarkup()
    {
        return Task.FromResult("");
    }

    #region views and navigation
    public Task<XDocument> GetMainMenuXml()
    {
        return _viewDataService.GetMainMenuMeta();
    }

    public Task<XDocument> GetMetaInfoForViewModel(string name)
    {
        return _viewDataService.GetMetaInfoForViewModel(name);
    }

    public async Task<IViewClient> GetViewClientForViewModel(string name, string id)
    {
        return await _viewDataService.GetViewClientFor(new VMClassId(id, name));
    }

    /// <summary>
    /// The name is not used to pick an entry; the meta cache of every view model is cleared.
    /// </summary>
    public void InvalidateMetaInfoForViewModel(string name)
    {
        _viewMetaService.ClearAllForReload();
    }

    public IViewClient GetCurrentViewClient()
    {
        return _currentViewClient;
    }

    /// <summary>
    /// Only a ViewClient enters the history, and only when its ViewData differs from the last
    /// entry's; showing A, A, then B leaves [A, B]. The last known screen size is pushed to the
    /// view because ScreenDimensionsUpdated only reaches the view current at that time.
    /// </summary>
    public void SetCurrentViewClient(IViewClient aviewclient, object untypedNavigationManager)
    {
        if (untypedNavigationManager is NavigationManager nm)
            _navigationManager = nm;
        _currentViewClient = aviewclient;
        if (aviewclient is ViewClient vc)
        {
            if (_history.Count == 0 || _history[_history.Count - 1].ViewData != vc.ViewData)
                _history.Add(vc);
            vc.SetScreenDimensions(ScreenW, ScreenH);
        }
        OnViewChanged?.Invoke(this, EventArgs.Empty);
        _pageTitleCallback?.Invoke();
    }

    /// <summary>
    /// The "***BackwardsNav" marker walks the history instead of navigating; any other view goes to
    /// "appl/{view}/{id}", so view "Customer" with id "5" becomes "appl/Customer/5".
    /// </summary>
    public Task NavigateToView(string view, string id, bool forceLoad)
    {
        if (view == "***BackwardsNav")
            HistoryBack();
        else
            _navigationManager?.NavigateTo("appl/" + view + "/" + id, forceLoad);
        return Task.CompletedTask;
    }

    public void NavigateToUrl(string url, bool newtab, bool force)
    {
        if (newtab)
            _callbackWhenClientWantsNewTab?.Invoke(url);
        else
            _navigationManager?.NavigateTo(url, force);
    }

    /// <summary>
    /// Goes to the latest earlier view that is not marked SkipWhenBacking.
    /// </summary>
    public void HistoryBack()
    {
        // Trace: history [A, B, C] with C current and B marked SkipWhenBacking; C is dropped, B is
        // skipped and dropped, then A is popped and navigated to. A is popped first so that
        // setting it current again adds it once, not twice.
        if (_history.Count > 0 && _history[_history.Count - 1] == _currentViewClient)
            _history.RemoveAt(_history.Count - 1);
        while (_history.Count > 0 && _history[_history.Count - 1].IsSkipWhenBacking)
            _history.RemoveAt(_history.Count - 1);
        // With no earlier view left the current page stays, though the current view has already
        // been dropped from the history.
        if (_history.Count == 0)
            return;
        var previous = _history[_history.Count - 1];
        _history.RemoveAt(_history.Count - 1);
        NavigateToView(previous.ViewData.ViewModelName, previous.ViewData.RootId, false);
    }

    /// <summary>
    /// Drops the current view from the history, so going back does not return to it.
    /// </summary>
    public void ForgetCurrent()
    {
        // Compares by reference, so every entry holding the current view object is removed, not
        // only the last.
        _history.RemoveAll(vc => vc == _currentViewClient);
    }

    public void NewBrowserOpen(string url, string target)
    {
        if (target == "_blank")
            _callbackWhenClientWantsNewTab?.Invoke(url);
        else
            _navigationManager?.NavigateTo(url, true);
    }

    /// <summary>
    /// When the shown view's root got a new id (a new object was saved), the address follows it.
    /// </summary>
    public void NewBrowserReplace(ServerUpdateCommand_IdChange idChange)
    {
        // Reacts only when the shown view's ViewData is the one the id change refers to and its
        // VMClassId already reads as the new id; the replace flag swaps the browser history entry
        // instead of adding one.
        if (_currentViewClient is ViewClient vc && vc.ViewData == idChange.ViewDataReference
            && vc.ViewData.VMClassIdMultiView.asString == idChange.NewVMClassId)
            _navigationManager?.NavigateTo("appl/" + vc.ViewData.ViewModelName + "/" + vc.ViewData.RootId, false, true);
    }

    public void ReloadWindow()
    {
        // forceLoad true makes this a full page load of the current address, not an in-app
        // navigation.
        _navigationManager?.NavigateTo(_navigationManager.Uri, true);
    }

    /// <summary>
    /// Unlike InitWith, the streaming client and services are kept; only view, history and modals
    /// are reset before OnSessionStart is raised.
    /// </summary>
    public void ClearAndRestart()
    {
        _currentViewClient = null;
        _history.Clear();
        _modalStack.Clear();
        OnSessionStart?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Unsaved changes are saved (the view stays open) before navigating on; the user may cancel.
    /// </summary>
    public void CheckSaveBeforeNavigationPossiblyAlertAndAvoid(System.Action andThen)
    {
        // Only a dirty ViewClient asks; if the alert is cancelled, AlertHasClosed skips
        // ActionAfterOk, so andThen never runs. After Save, andThen runs through
        // SaveAndKeepOpenAndThen.
        if (_currentViewClient is ViewClient vc && vc.GetIsDirty())
        {
            SignalOpenAlert(new AlertParams
            {
                AreYouSureQuestion = "There are unsaved changes. Save them before leaving?",
                AreYouSureExecuteVerb = "Save",
                AreYouSureCancelVerb = "Cancel",
                ActionAfterOk = () => vc.SaveAndKeepOpenAndThen(andThen)
            });
        }
        else
            andThen();
    }

    public string GetPageTitle(System.Action callbackOnchange)
    {
        // The callback is stored so that SetCurrentViewClient and PageTitleChanged for the shown
        // view can make the caller ask for the title again.
        _pageTitleCallback = callbackOnchange;
        if (_currentViewClient is ViewClient vc)
            return vc.ViewData.AppInfo.WindowHeader;
        return ApplicationName;
    }

    public void PageTitleChanged(ViewData viewData)
    {
        // Title changes of view data that is not currently shown are ignored.
        if (_currentViewClient is ViewClient vc && vc.ViewData == viewData)
            _pageTitleCallback?.Invoke();
    }
    #endregion

    #region global actions
    public void ExecuteGLobalMenuAction(string glaction, object navigationManager, double x, double y, bool wasctrlheld)
    {
        if (navigationManager is NavigationManager nm)
            _navigationManager = nm;
        // The position is kept so that a later ServerSignalShowContextMenu opens its menu where
        // the user clicked.
        LastKnownXpos = x;
        LastKnownYpos = y;
        _streamingAppClient.HandleMainMenuAction(glaction, x, y, wasctrlheld);
    }

    public void GlobalActionsSubscribe(System.Action subscribetochange)
    {
        _streamingAppClient.GlobalActionsSubscribe(subscribetochange);
    }

    public bool GlobalActionIsEnabled(string glaction)
    {
        return _streamingAppClient.GlobalActionIsEnabled(glaction);
    }

    public bool GlobalActionIsVisible(string glaction)
    {
        return _streamingAppClient.GlobalActionIsVisible(glaction);
    }

    public bool GlobalCenteredPopUp { get; set; }
    public bool GlobalHideActionOnDisable { get; set; }
    public bool GlobalModalOfferOpenStandalone { get; set; }
    #endregion

    #region actions on objects
    public void ExecuteButtonClick(IVMClassObject context, string column, double xpos, double ypos, bool wasctrlheld)
    {
        LastKnownXpos = xpos;
        LastKnownYpos = ypos;
        context?.Execute(column, wasctrlheld);
    }

    /// <summary>
    /// The "more" menu of a seeker grid offers the clipbook import and the export; the other
    /// menus offer the actions of the object's class.
    /// </summary>
    public Task BringUpContextMenu(IVMClassObject context, double x, double y, MenuType menutype = MenuType.normal)
    {
        LastKnownXpos = x;
        LastKnownYpos = y;
        // Only VMClassObject rows get a menu; any other context, or null, returns without calling
        // the menu callback.
        var vmo = context as VMClassObject;
        if (vmo == null)
            return Task.CompletedTask;
        var p = new ContextMenuStartParams { Context = context, XPos = x, YPos = y, MenuType = menutype };
        if (menutype == MenuType.MoreMenu)
        {
            // The more menu holds one unnamed group with two fixed actions, each built with Enable
            // true, whatever the row's state.
            var group = new ActionSubMenuGroup("", "");
            group.ActionList.Actions.Add(SpecialAction(vmo, Action.SpecialAction__SeekerGridMore_ImportClipbook, "Import from clipboard"));
            group.ActionList.Actions.Add(SpecialAction(vmo, Action.SpecialAction__SeekerGridMore_ExportAsFile, "Export as file"));
            p.SortedSubMenuGroups = new List<IVMLeftSideActionGroup> { group };
        }
        else
        {
            // the menu acts on the row it was opened on: the row becomes current (as a click on it
            // makes it), and the menu's actions take it as their object (ContextMenuRow)
            if (vmo.Column("vCurrent") is VMAttribute current && !current.ValueAsBool)
                current.ValueAsBool = true;
            // Stays set until ContextMenuHasClosed clears it.
            ContextMenuRow = vmo;
            var group = vmo.ViewData.ActionGroupForVMClassname(vmo.NameForVMClass);
            // A class with no action group still opens a menu, with an empty list of groups.
            p.SortedSubMenuGroups = group != null
                ? ((IVMLeftSideActionGroup)group).GetSortedSubMenuGroups().ToList()
                : new List<IVMLeftSideActionGroup>();
        }
        _callbackOnContextMenu?.Invoke(p);
        return Task.CompletedTask;
    }

    static Action SpecialAction(VMClassObject vmo, string name, string presentation)
    {
        return new Action(vmo.ViewData.StreamingAppClient, vmo.ViewData)
        {
            ActionName = name, Presentation = presentation, VMClassName = vmo.NameForVMClass, Enable = true
        };
    }

    public void ServerSignalShowContextMenu(VMClassObject vmForAction)
    {
        // The server sends no position, so the last recorded click or menu position is used, with
        // the normal menu type.
        BringUpContextMenu(vmForAction, LastKnownXpos, LastKnownYpos);
    }

    /// <summary>The row a row menu is open on, until the menu closes.</summary>
    public VMClassObject ContextMenuRow { get; private set; }

    public void ContextMenuHasClosed()
    {
        ContextMenuRow = null;
        _callbackOnContextMenu?.Invoke(null);
    }

    /// <summary>
    /// A double click runs the first enabled action of the row's class that brings up a view, one
    /// that navigates before a modal: it runs on the clicked row (ActionRowClick); a modal opens
    /// over the page.
    /// </summary>
    public Task HandleDoubleClick(IVMClassObject context, double x, double y, bool wasctrlheld)
    {
        LastKnownXpos = x;
        LastKnownYpos = y;
        if (context is VMClassObject vmo)
        {
            // OrderBy on a bool puts false first, so a navigating action beats a modal one: with
            // [EditModal (modal), Open (not modal)], Open is chosen and sent through
            // CallServerActionRowClick. OrderBy is stable, so among the same kind the first in the
            // list wins.
            var action = vmo.ViewData.ActionsByGroupAnyRenderPosition(vmo.NameForVMClass)
                .Where(a => a.Enable && !string.IsNullOrEmpty(a.BringsUpView)).OrderBy(a => a.IsModal || a.IsPopUp).FirstOrDefault();
            if (action != null && (action.IsModal || action.IsPopUp))
                action.ExecuteAction(vmo, wasctrlheld);
            else if (action != null)
                vmo.ViewData.CallServerActionRowClick(vmo.VMClassId, action.ActionName);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// A shortcut runs the current view's state action of that name, if there is one.
    /// </summary>
    public Task HandleShortcutKey(string theShortcut)
    {
        if (_currentViewClient is ViewClient vc)
            vc.ViewData.StateActions().FirstOrDefault(a => a.ActionName == theShortcut)?.Execute(false);
        return Task.CompletedTask;
    }
    #endregion

    #region modals, alerts, notifications
    public void SubscribeToOpenModal(Action<IModalStartParams> callbackOnShowModal)
    {
        _callbackOnShowModal = callbackOnShowModal;
    }

    /// <summary>
    /// A modal opened pushes onto the stack; null closes the top one and shows the one below.
    /// </summary>
    public void SignalOpenModal(ModalStartParams modalStartParams)
    {
        // Example: open A, open B gives [A, B] and the callback gets B; null gives [A] and it gets
        // A; null again gives [] and it gets null, hiding the modal.
        if (modalStartParams != null)
            _modalStack.Add(modalStartParams);
        else if (_modalStack.Count > 0)
            _modalStack.RemoveAt(_modalStack.Count - 1);
        _callbackOnShowModal?.Invoke(_modalStack.Count > 0 ? _modalStack[_modalStack.Count - 1] : null);
    }

    public IReadOnlyList<ModalStartParams> OpenModals => _modalStack;

    public void ModalHasClosed(bool withOk, IModalStartParams ModalStartParams)
    {
        // Only tells the streaming client; the stack here shrinks only when SignalOpenModal is
        // called with null.
        _streamingAppClient.ModalHasClosed(ModalStartParams as ModalStartParams, withOk);
    }

    /// <summary>
    /// The server closed the top modal in code.
    /// </summary>
    public void ServerClosedModal(bool withOk)
    {
        // With no modal open, a close from the server is ignored.
        if (_modalStack.Count > 0)
            ModalHasClosed(withOk, _modalStack[_modalStack.Count - 1]);
    }

    public void SubscribeToOpenAlert(Action<IAlertParams> callbackOnShowAlert)
    {
        _callbackOnShowAlert = callbackOnShowAlert;
    }

    public void SignalOpenAlert(AlertParams alertParams)
    {
        _callbackOnShowAlert?.Invoke(alertParams);
    }

    public void AlertHasClosed(bool wasansweredWithOk, IAlertParams p)
    {
        // The alert is hidden first, then ActionAfterOk runs only for an Ok answer; this is what
        // carries the save in CheckSaveBeforeNavigationPossiblyAlertAndAvoid.
        _callbackOnShowAlert?.Invoke(null);
        if (wasansweredWithOk)
            p?.ActionAfterOk?.Invoke();
    }

    public void SubscribeToBringUpContextMeny(Action<IContextMenuStartParams> callback)
    {
        _callbackOnContextMenu = callback;
    }

    public void SubscribeToNotification(Action<INotificationParams> callback)
    {
        _callbackOnNotification = callback;
    }

    public void BringUpNotification(string text, string icon)
    {
        _callbackOnNotification?.Invoke(new NotificationParams { Message = text, Icon = icon });
    }

    public void NotificationHasClosed(INotificationParams paramsthataredone)
    {
    }
    #endregion

    #region browser
    public void SubscribeToPositionRequest(Action<IViewClient> callbackThatUpdatesLocation)
    {
        _callbackThatUpdatesLocation = callbackThatUpdatesLocation;
    }

    public void UpdateGeoPosition()
    {
        // The current view is passed as is and may be null before any view was shown.
        _callbackThatUpdatesLocation?.Invoke(_currentViewClient);
    }

    public void CallbackWhenClientWantsNewTab(Action<string> theCallbackWhenClientWantsNewTab)
    {
        _callbackWhenClientWantsNewTab = theCallbackWhenClientWantsNewTab;
    }

    public void MainMenuSubscribeToScreenSize(System.Action subscribetochange)
    {
        _mainMenuScreenSizeCallback = subscribetochange;
    }

    public double ScreenH { get; private set; }
    public double ScreenW { get; private set; }

    public void ScreenDimensionsUpdated(double w, double h)
    {
        ScreenW = w;
        ScreenH = h;
        (_currentViewClient as ViewClient)?.SetScreenDimensions(w, h);
        _mainMenuScreenSizeCallback?.Invoke();
    }

    public void ResetTimeoutSinceUserIsAlive()
    {
        _userAliveAt = DateTime.UtcNow;
    }

    public void OneMinuteHasPassedCheckTimeout()
    {
        // Example: with TimeoutMinutes 30 and the last activity 31 minutes ago, the window
        // reloads; since the check runs only when the host calls it, the reload can come up to one
        // call interval late.
        if (TimeoutMinutes > 0 && DateTime.UtcNow - _userAliveAt > TimeSpan.FromMinutes(TimeoutMinutes))
            ReloadWindow();
    }

    public void InstallCallbackForClipbookAdd(Action<IViewClient> callbackForAddingToClipbook)
    {
        _callbackForAddingToClipbook = callbackForAddingToClipbook;
    }

    public void InstallCallbackForExcelPluginActionTakeFromClip(Action<IViewClient> callbackForExcelPluginActionTakeFromClip)
    {
        _callbackForExcelPluginActionTakeFromClip = callbackForExcelPluginActionTakeFromClip;
    }

    public void InstallCallbackForExecuteScript(Action<IViewClient> callbackForExecuteScript)
    {
        _callbackForExecuteScript = callbackForExecuteScript;
    }

    /// <summary>
    /// The clipbook callback copies the view's vClipbookData variable to the clipboard.
    /// </summary>
    public Task AddToClipbook()
    {
        // Without a current view nothing is handed to the clipbook callback.
        if (_currentViewClient != null)
            _callbackForAddingToClipbook?.Invoke(_currentViewClient);
        return Task.CompletedTask;
    }

    public Task AddToClipbook(string value)
    {
        if (_currentViewClient != null)
        {
            // The variable is written before the callback so that it reads the new value.
            _currentViewClient.SetVMVariableValue("vClipbookData", value);
            _callbackForAddingToClipbook?.Invoke(_currentViewClient);
        }
        return Task.CompletedTask;
    }

    public void ExcelPluginActionTakeFromClip()
    {
        if (_currentViewClient != null)
            _callbackForExcelPluginActionTakeFromClip?.Invoke(_currentViewClient);
    }

    public async Task DataFromExcel(string data)
    {
        if (_currentViewClient is ViewClient vc)
            await vc.ExcelPluginDataSend(data);
    }

    public void ExportTabSep(bool allOrJustCurrentPage)
    {
        if (_currentViewClient is ViewClient vc)
            vc.ExportTabSep(allOrJustCurrentPage);
    }
    #endregion

    #region components
    public Type CheckAndReturnComponentOverride(string blazor_ExtComponent, IMDCompAndPCHolder mdCompHolder, System.Action callbackTypeFoundAndLoaded)
    {
        // Only the name decides the result; a name not registered in ExtComponents gives null.
        return ExtComponents.TryGetValue(blazor_ExtComponent, out var type) ? type : null;
    }

    public Type GetGlobalBlazorComponentTypeSwitch(IMDCompHolder compholder, Type theType, System.Action callbackTypeFoundAndLoaded)
    {
        // Returns the given type unchanged, so every component keeps its default type.
        return theType;
    }
    #endregion

    public bool IsDesign { get; set; }
    public string TheControllerName { get; set; }
    public System.Action CallbackForDesignPageReloadInvalidate { get; set; }

    public string SessionId { get; private set; }
    public string UserId { get; private set; }

    /// <summary>
    /// Only stores the values, for SessionId and UserId to return.
    /// </summary>
    public void SetSessionCookieValue(string sessionid, string userid)
    {
        SessionId = sessionid;
        UserId = userid;
    }
}
