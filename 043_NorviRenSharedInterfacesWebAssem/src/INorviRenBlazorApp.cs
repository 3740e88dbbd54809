/*
 * Central client-side app contract that a Blazor front end talks to. It takes a server base URL
 * and an HttpClient, fetches menus, view-model metadata and view clients as async results, and
 * tracks the current view client. Modals, alerts, context menus and notifications share one shape.
 * A component registers a callback that receives a parameter object, then reports back through the
 * matching HasClosed method. Screen size is pushed in through ScreenDimensionsUpdated and read
 * back through ScreenW and ScreenH.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface INorviRenBlazorApp
    {
        void InitWith(string serverbaseurl, HttpClient httpClient);

        void ReloadWindow();

        string GetServerUrl();
        string GetApplicationName();

        CultureInfo CultureToUse { get; }

        Task<string> GetLoginMarkup();

        event EventHandler<EventArgs> OnSessionStart;
        event EventHandler<EventArgs> OnViewChanged;

        void SubscribeToOpenModal(Action<IModalStartParams> callbackOnShowModal);

        /// <summary>
        /// Counterpart to SubscribeToOpenModal: it takes an IModalStartParams of the same type the
        /// open callback receives, plus whether the modal closed with OK.
        /// </summary>
        void ModalHasClosed(bool withOk, IModalStartParams ModalStartParams);

        void SubscribeToOpenAlert(Action<IAlertParams> callbackOnShowAlert);
        void AlertHasClosed(bool wasansweredWithOk, IAlertParams p);

        void SubscribeToPositionRequest(Action<IViewClient> callbackThatUpdatesLocation);

        void CallbackWhenClientWantsNewTab(Action<string> theCallbackWhenClientWantsNewTab);

        // router
        IViewClient GetCurrentViewClient();
        /// <summary>
        /// The navigation manager is typed as object here, and ExecuteGLobalMenuAction takes it the
        /// same untyped way.
        /// </summary>
        void SetCurrentViewClient(IViewClient aviewclient, object untypedNavigationManager);


        Task<XDocument> GetMainMenuXml();
        Task<XDocument> GetMetaInfoForViewModel(string name);
        Task<IViewClient> GetViewClientForViewModel(string name, string id);

        /// <summary>
        /// Global actions are keyed by string, and GlobalActionIsEnabled and GlobalActionIsVisible
        /// take the same key.
        /// </summary>
        void ExecuteGLobalMenuAction(string glaction, object navigationManager, double x, double y, bool wasctrlheld);
        void GlobalActionsSubscribe(Action subscribetochange);

        void MainMenuSubscribeToScreenSize(Action subscribetochange);

        double ScreenH { get; }
        double ScreenW { get; }

        bool GlobalActionIsEnabled(string glaction);
        bool GlobalActionIsVisible(string glaction);

        void ExecuteButtonClick(IVMClassObject context, string column, double x, double y, bool ctrlKey);

        /// <summary>
        /// menutype defaults to normal, which MenuType also aliases as Default.
        /// </summary>
        Task BringUpContextMenu(IVMClassObject context, double x, double y, MenuType menutype = MenuType.normal);

        Task HandleDoubleClick(IVMClassObject context, double x, double y, bool wasctrlheld);

        void SubscribeToBringUpContextMeny(Action<IContextMenuStartParams> callback);
        void SubscribeToNotification(Action<INotificationParams> callback);

        void NotificationHasClosed(INotificationParams paramsthataredone);

        void ContextMenuHasClosed();

        void ScreenDimensionsUpdated(double w, double h);

        /// <summary>
        /// Returns a Type for an external component name and also takes a callback named for when
        /// the type is found and loaded; GetGlobalBlazorComponentTypeSwitch has the same shape.
        /// </summary>
        Type CheckAndReturnComponentOverride(string blazor_ExtComponent, IMDCompAndPCHolder mdCompHolder,
            Action callbackTypeFoundAndLoaded);

        /// <summary>
        /// Returns the title and takes a callback for changes to it.
        /// </summary>
        string GetPageTitle(Action callbackOnchange);

        Type GetGlobalBlazorComponentTypeSwitch(IMDCompHolder compholder, Type theType, Action callbackTypeFoundAndLoaded);

        bool GlobalCenteredPopUp { get; }
        bool GlobalHideActionOnDisable { get; }
        bool GlobalModalOfferOpenStandalone { get; }

        void OneMinuteHasPassedCheckTimeout();

        /// <summary>
        /// Each of the three Install methods registers a single IViewClient callback. AddToClipbook
        /// comes in two overloads, one with a value and one without.
        /// </summary>
        void InstallCallbackForClipbookAdd(Action<IViewClient> callbackForAddingToClipbook);
        void InstallCallbackForExcelPluginActionTakeFromClip(Action<IViewClient> callbackForExcelPluginActionTakeFromClip);
        void InstallCallbackForExecuteScript(Action<IViewClient> callbackForExecuteScript);
        Task AddToClipbook();

        Task AddToClipbook(string value);

        void BringUpNotification(string text, string icon);

        bool IsDesign { get; set; }

        string TheControllerName { get; set; }

        Task DataFromExcel(string data);

        Task HandleShortcutKey(string theShortcut);

        void SetSessionCookieValue(string sessionid, string userid);
        void InvalidateMetaInfoForViewModel(string name);
        Action CallbackForDesignPageReloadInvalidate { get; set; }
    }
}
