using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Eco.Actions.Runtime;
using Eco.CSSGridLayout;
using Eco.Handles;
using Eco.MVC;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using TurnkeyInterfaces;

namespace StreamingAppGenericAPIAndControllers;

/// <summary>
/// The Turnkey server: 029's ITK_* controller contracts over the host's EcoSpace (one per client,
/// kept in a TurnkeyServerApp named by the TurnkeyApp cookie), 034's view models and actions, and
/// 055's BlazorClientMetaRenderer for the view descriptions. The host subclasses it with its
/// EcoSpace type and maps ClientPushHub at /ClientPushHub. Routes: api/Open, OpenModal,
/// ClosingModal, Action, ActionRowClick, UpdateMany, ServerStream, GetVMImage, GetVMFile,
/// GetPendingReport, UploadFileMultiPart, ExportTabSep; Turnkey/ViewMetaBlazorClient?view= and
/// Turnkey/GlobalActionsMeta2. An exception of the model's code comes back to the client in the
/// view's app info (Error, ServerInfoText), which the client shows as an error notice.
/// </summary>
public class TurnkeyControllerBase<ESType> : Controller,
    ITK_OpenController, ITK_OpenModalController, ITK_ClosingModalController, ITK_ActionController,
    ITK_ActionRowClickController, ITK_UpdateController, ITK_ServerStreamController, ITK_GetVMImageController,
    ITK_GetVMFileController, ITK_GetPendingReportController
    where ESType : DefaultEcoSpace, new()
{
    public const string AppCookieName = "TurnkeyApp";
    static readonly JsonSerializerOptions ClientJson = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };
    readonly IHubContext<ClientPushHub> _hub;

    public TurnkeyControllerBase(IHubContext<ClientPushHub> hub)
    {
        _hub = hub;
    }

    #region apps and views
    protected virtual DefaultEcoSpace CreateEcoSpace()
    {
        var es = new ESType();
        es.Active = true;
        if (!ViewModelDefinitionsInApplication.IsInitiatedForESP(es))
            ViewModelDefinitionsInApplication.Init(es);
        return es;
    }

    TurnkeyServerApp EnsureApp(bool reset)
    {
        var app = reset ? null : TurnkeyServerApp.Find(Request.Cookies[AppCookieName]);
        if (app == null)
        {
            app = TurnkeyServerApp.Create(CreateEcoSpace());
            Response.Cookies.Append(AppCookieName, app.Id, new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Lax });
        }
        var hub = _hub;
        app.PushToClient = clientId => hub?.Clients.Client(clientId).SendAsync(ClientPushHub.PullNowWeGotNews);
        return app;
    }

    /// <summary>Runs work on a view under its app's lock; what it changes is saved and the other views hear of it.</summary>
    protected T WithView<T>(TurnkeyServerView view, Func<T> work)
    {
        lock (view.App.Sync)
        {
            view.App.CurrentView = view;
            try
            {
                return work();
            }
            catch (Exception e)
            {
                view.ReportError((e.InnerException ?? e).Message);
                return default;
            }
            finally
            {
                try
                {
                    view.App.Save();
                }
                catch (Exception e)
                {
                    view.ReportError(e.Message);
                }
                view.Refresh();
                view.App.RefreshOthers(view);
                view.App.CurrentView = null;
            }
        }
    }

    static TurnkeyServerView View(string vmId)
    {
        return TurnkeyServerApp.FindView(vmId) ?? throw new BadHttpRequestException("No view " + vmId, 404);
    }

    async Task<T> Body<T>()
    {
        using var reader = new StreamReader(Request.Body, Encoding.UTF8);
        return JsonSerializer.Deserialize<T>(await reader.ReadToEndAsync(), ClientJson);
    }
    #endregion

    #region the endpoints 063 calls
    [HttpGet("api/Open")]
    public IActionResult Open(string VMClassId, bool ResetServerApp, bool Sync, string ucparentid)
    {
        return Content(((ITK_OpenController)this).Get(VMClassId, ResetServerApp, Sync, ucparentid));
    }

    // Action is read from the query: bound by name it would take the route's own "action" value.
    [HttpGet("api/OpenModal")]
    public IActionResult OpenModal(string SourceVMClassId, string ContextId, string VMClassName, [FromQuery] string Action)
    {
        return Content(((ITK_OpenModalController)this).Get(SourceVMClassId, ContextId, VMClassName, Action));
    }

    [HttpGet("api/ClosingModal")]
    public IActionResult ClosingModal(string VMId, bool ClosedWithOk, [FromQuery] string Action, string VMIdForModal, string ActionContextId)
    {
        return Content(((ITK_ClosingModalController)this).Get(VMId, ClosedWithOk, Action, VMIdForModal, ActionContextId));
    }

    [HttpPost("api/Action")]
    public async Task<IActionResult> Action()
    {
        var cc = await Body<ClientCommand_ActionExecute>();
        return Content(((ITK_ActionController)this).Get(cc.VMId, cc.VMClassName, cc.Action, cc.ClientIdForNavigationVerification));
    }

    [HttpPost("api/ActionRowClick")]
    public async Task<IActionResult> ActionRowClick()
    {
        var cc = await Body<ClientCommand_ActionRowClickExecute>();
        ClientIdOfRequest = cc.ClientIdForNavigationVerification;
        return Content(((ITK_ActionRowClickController)this).Get(cc.VMId, cc.VMClassId, cc.Action));
    }

    /// <summary>The edits of a client, in order; each is one ITK_UpdateController call.</summary>
    [HttpPost("api/UpdateMany")]
    public async Task<IActionResult> UpdateMany()
    {
        var updates = await Body<List<ClientCommand_Update>>();
        foreach (var u in updates)
            ((ITK_UpdateController)this).Get(u.VMId, u.VMClassId, u.Attribute, u.Value);
        return Ok();
    }

    [HttpGet("api/ServerStream")]
    public IActionResult ServerStream(string VMId, int cursor, string ClientId)
    {
        var commands = ((ITK_ServerStreamController)this).Get(VMId, cursor, ClientId);
        return Content(JsonSerializer.Serialize(commands.Cast<object>().ToList()), "application/json");
    }

    [HttpGet("api/GetVMImage")]
    public Task<IActionResult> GetVMImage(string vmid, string vmclassid, string col, string generation)
    {
        return ((ITK_GetVMImageController)this).Get(vmid, vmclassid, col, generation);
    }

    [HttpGet("api/GetVMFile")]
    public Task<IActionResult> GetVMFile(string vmid, string vmclassid, string col)
    {
        return ((ITK_GetVMFileController)this).Get(vmid, vmclassid, col);
    }

    [HttpGet("api/GetPendingReport")]
    public ActionResult GetPendingReport(string vmid, string id)
    {
        return ((ITK_GetPendingReportController)this).Get(vmid, id);
    }

    /// <summary>A file for a byte[] column: form fields file, vmid, target (the column), vmclassid, filename.</summary>
    [HttpPost("api/UploadFileMultiPart")]
    public async Task<IActionResult> UploadFileMultiPart()
    {
        var form = await Request.ReadFormAsync();
        var file = form.Files["file"];
        if (file == null)
            return BadRequest();
        var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        var view = View(form["vmid"]);
        WithView(view, () =>
        {
            view.SetBytes(form["vmclassid"], form["target"], ms.ToArray());
            return true;
        });
        return Ok();
    }

    /// <summary>The rows of the view's grids as a tab separated file, handed out as a pending report.</summary>
    [HttpGet("api/ExportTabSep")]
    public IActionResult ExportTabSep(string VMId, bool allOrJustPage)
    {
        var view = View(VMId);
        WithView(view, () =>
        {
            string id = Guid.NewGuid().ToString("N");
            view.App.PendingReports[id] = Tuple.Create(view.ViewName + ".txt", Encoding.UTF8.GetBytes(view.GridsAsTabSeparated()));
            view.ReportReady(id);
            return true;
        });
        return Ok();
    }

    /// <summary>The view's description for 058's ViewModel component: 055's Blazor client meta of the view model in a root element.</summary>
    [HttpGet("Turnkey/ViewMetaBlazorClient")]
    public IActionResult ViewMetaBlazorClient(string view)
    {
        var es = CreateEcoSpace();
        try
        {
            var vm = ViewModelHelper.CreateFromViewModel(view, es, null, false).ViewModelClass.ViewModel;
            var html = new StringBuilder();
            ViewModelRTCreator.CreateDataAndUI(null, new CSSGridViewUICreator(new BlazorClientMetaRenderer(), html, null), vm);
            return Content("<root>" + html + "</root>", "text/xml");
        }
        finally
        {
            es.Active = false;
        }
    }

    /// <summary>The main menu: the global actions that bring up a view, in their menu groups.</summary>
    [HttpGet("Turnkey/GlobalActionsMeta2")]
    public IActionResult GlobalActionsMeta2()
    {
        var es = CreateEcoSpace();
        try
        {
            var menu = new XElement("menu");
            var ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
            if (ar != null)
            {
                var renderer = new BootstrapMenuRenderer();
                var actions = ar.GlobalActions.Where(aa => !string.IsNullOrEmpty(aa.BringUpViewModel_RuntimeName))
                    .OrderBy(aa => aa, Comparer<GlobalActionRuntime>.Create(AbstractActionRuntime.CompareAA)).Cast<AbstractActionRuntime>().ToList();
                renderer.RenderMenuListAsGlobalMenuXml(renderer.CreateMenuAndExpandMenuGroups(es, actions), menu, es);
            }
            return Content(menu.ToString(), "text/xml");
        }
        finally
        {
            es.Active = false;
        }
    }
    #endregion

    #region the contracts
    /// <summary>
    /// Opens a view ("rootid;ViewName") in the client's app and returns its VMId; a new app when
    /// ResetServerApp. "MAINMENU;GlobalAction" runs a global action of the main menu and returns
    /// "ok¤rootid;ViewName" of the view it brings up.
    /// </summary>
    string ITK_OpenController.Get(string VMClassId, bool ResetServerApp, bool Sync, string ucparentid)
    {
        var app = EnsureApp(ResetServerApp);
        int sep = VMClassId.IndexOf(';');
        string id = VMClassId.Substring(0, sep), viewName = VMClassId.Substring(sep + 1);
        lock (app.Sync)
        {
            if (id == "MAINMENU")
            {
                var aa = ViewModelDefinitionsInApplication.GetActionsRuntime(app.EcoSpace.GetType()).AllActionsByUniqifiedName[viewName];
                if (!string.IsNullOrEmpty(aa.ExecuteExpression))
                    app.EcoSpace.GetActionLanguageService().Execute(aa.ExecuteExpression);
                var target = string.IsNullOrEmpty(aa.ViewModelRootObjectExpression) ? null
                    : app.EcoSpace.GetActionLanguageService().Evaluate(aa.ViewModelRootObjectExpression);
                app.Save();
                return "ok¤" + app.IdForObject(target) + ";" + aa.BringUpViewModel_RuntimeName;
            }
            foreach (var old in app.Views.Where(v => v.LastPolled < DateTime.Now.AddMinutes(-10)).ToList())
                app.Close(old);
            var root = app.ObjectForId(id);
            var vmc = ViewModelHelper.CreateFromViewModel(viewName, app.EcoSpace, root, false);
            var view = new TurnkeyServerView(app, VMClassId, vmc);
            view.Refresh();
            return view.VMId;
        }
    }

    /// <summary>
    /// The root of the modal an action brings up: the action's root expression on the context
    /// object (the object itself without one); its external id.
    /// </summary>
    string ITK_OpenModalController.Get(string SourceVMClassId, string ContextId, string VMClassName, string Action)
    {
        var app = EnsureApp(false);
        lock (app.Sync)
        {
            var aa = ViewModelDefinitionsInApplication.GetActionsRuntime(app.EcoSpace.GetType()).AllActionsByUniqifiedName[Action];
            var context = app.ObjectForId(ContextId);
            var source = app.Views.LastOrDefault(v => v.RootVMClassId == SourceVMClassId);
            return app.IdForObject(app.TargetOf(aa, context, source?.Root.Variables));
        }
    }

    /// <summary>
    /// The modal is closed: with OK the action's after-OK expression runs (the modal's variables
    /// as vModalResult_*). The modal's view stays: 063's ViewDataService keeps the view data of
    /// that root and VMId and shows it again (the same row's modal, or its page); like every view
    /// it goes when it has not been polled for ten minutes (api/Open).
    /// </summary>
    string ITK_ClosingModalController.Get(string VMId, bool ClosedWithOk, string Action, string VMIdForModal, string ActionContextId)
    {
        var source = View(VMId);
        var modal = TurnkeyServerApp.FindView(VMIdForModal);
        return WithView(source, () =>
        {
            if (modal != null)
            {
                var aa = ViewModelDefinitionsInApplication.GetActionsRuntime(source.App.EcoSpace.GetType()).AllActionsByUniqifiedName[Action];
                if (ClosedWithOk && !string.IsNullOrEmpty(aa.ViewModelExecuteExpressionAfterModalOk))
                    ActionModalityHelper.CheckAndPerformActionAfterOk(source.App.EcoSpace, modal.Root.Variables,
                        modal.Root.Element?.AsObject as IEcoObject, aa, source.Root.Variables);
            }
            return "ok";
        }) ?? "";
    }

    /// <summary>The id the client sent with its action, for the navigation the action causes.</summary>
    protected string ClientIdOfRequest { get; set; }

    string ITK_ActionController.Get(string VMId, string vMClassName, string action, string clientIdForNavigationVerification)
    {
        var view = View(VMId);
        return WithView(view, () =>
        {
            view.RunAction(vMClassName, action, clientIdForNavigationVerification);
            return "ok";
        }) ?? "";
    }

    /// <summary>The clicked row becomes its nesting's current row, then the action runs on it.</summary>
    string ITK_ActionRowClickController.Get(string VMId, string vMClassId, string action)
    {
        var view = View(VMId);
        return WithView(view, () =>
        {
            var row = view.FindVMClass(vMClassId) ?? throw new InvalidOperationException("No row " + vMClassId);
            view.MakeCurrent(row.ViewModelClass, row.Element?.AsObject as IEcoObject);
            view.RunAction(row.ViewModelClass.RuntimeName, action, ClientIdOfRequest);
            return "ok";
        }) ?? "";
    }

    void ITK_UpdateController.Get(string VMId, string vMClassId, string attribute, string value)
    {
        var view = View(VMId);
        WithView(view, () =>
        {
            view.SetFromClient(vMClassId, attribute, value);
            return true;
        });
    }

    /// <summary>
    /// The view's commands after the cursor; the client id is remembered for pushes. A VMId the
    /// server does not know gives an app info with LostContext, and the client starts over.
    /// </summary>
    IEnumerable<ServerUpdateCommand> ITK_ServerStreamController.Get(string VMId, int cursor, string ClientId)
    {
        var view = TurnkeyServerApp.FindView(VMId);
        if (view == null)
            return new ServerUpdateCommand[] { new ServerUpdateCommand_AppInfo { LostContext = true, ServerAliveAt = DateTime.UtcNow } };
        lock (view.App.Sync)
        {
            view.LastPolled = DateTime.Now;
            if (!string.IsNullOrEmpty(ClientId))
                view.ClientIds.Add(ClientId);
            try
            {
                view.Refresh();
            }
            catch (Exception e)
            {
                view.ReportError(e.Message);
            }
            return view.CommandsAfter(cursor);
        }
    }

    Task<IActionResult> ITK_GetVMImageController.Get(string vmid, string vmclassid, string col, string generation)
    {
        var view = View(vmid);
        byte[] bytes;
        lock (view.App.Sync)
            bytes = view.GetBytes(vmclassid, col);
        if (bytes == null)
            return Task.FromResult<IActionResult>(NotFound());
        return Task.FromResult<IActionResult>(File(bytes, ImageContentType(bytes)));
    }

    Task<IActionResult> ITK_GetVMFileController.Get(string vmid, string vmclassid, string col)
    {
        var view = View(vmid);
        byte[] bytes;
        lock (view.App.Sync)
            bytes = view.GetBytes(vmclassid, col);
        if (bytes == null)
            return Task.FromResult<IActionResult>(NotFound());
        return Task.FromResult<IActionResult>(File(bytes, "application/octet-stream", col));
    }

    /// <summary>A report made earlier (OpenDocumentReportShow, a user download, ExportTabSep); handed out once.</summary>
    ActionResult ITK_GetPendingReportController.Get(string vmid, string id)
    {
        var view = View(vmid);
        lock (view.App.Sync)
        {
            if (!view.App.PendingReports.TryGetValue(id, out var report))
                return NotFound();
            view.App.PendingReports.Remove(id);
            string ext = Path.GetExtension(report.Item1).ToLowerInvariant();
            string type = ext == ".odt" ? "application/vnd.oasis.opendocument.text"
                : ext == ".ods" ? "application/vnd.oasis.opendocument.spreadsheet"
                : ext == ".txt" ? "text/plain" : ext == ".html" || ext == ".htm" ? "text/html" : "application/octet-stream";
            return File(report.Item2, type, report.Item1);
        }
    }
    #endregion

    static string ImageContentType(byte[] b)
    {
        if (b.Length > 3 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            return "image/png";
        if (b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8)
            return "image/jpeg";
        if (b.Length > 2 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            return "image/gif";
        if (b.Length > 4 && Encoding.ASCII.GetString(b, 0, Math.Min(b.Length, 100)).Contains("<svg"))
            return "image/svg+xml";
        return "application/octet-stream";
    }
}
