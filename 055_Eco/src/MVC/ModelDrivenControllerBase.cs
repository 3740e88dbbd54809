/*
 * Serves view models defined in an Eco model through ASP.NET Core MVC. For a view name and a root
 * object id it builds an online VMClass, copies posted values onto it, runs actions or navigation,
 * commits, and redirects back to the Display action. State passes between requests in four ways:
 * session variables keyed by "variables;" + root id + ";" + view name, a shelved VMClass stored
 * before each redirect, a ModelState entry in the memory cache, and grid page and sort keys kept
 * in session. While an action executes, view-model events fill per-request mailbox fields, and the
 * caller reads them afterwards to choose the result. Most model work runs inside
 * PerformTaskAsyncWaitUntilFinished.
 */
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Eco.MVC
{
    /// <summary>
    /// Generic over the EcoSpace type, so each closed ESType gets its own static fields, including
    /// the view-model install flag and the WAct name.
    /// </summary>
    public class ModelDrivenControllerBase<ESType> :
        EcoController<ESType> where ESType : DefaultEcoSpace, new()
    {
        /// <summary>
        /// Set once the model assemblies have been scanned. Later requests for the same ESType skip
        /// the scan, although the per-EcoSpace Init check above it still runs every time.
        /// </summary>
        private static bool _initiatedViewModelsIn = false;
        /// <summary>
        /// Filled by ViewModel_OnBringUpViewPreview while an action executes.
        /// CallAbstractActionWatchForNavigation reads it afterwards and turns a requested view into
        /// a navigation result.
        /// </summary>
        private AbstractActionRuntime _mailboxforNavigatingAction;
        /// <summary>
        /// The element the previewed view should be rooted on. HandleNavigateToView receives it as
        /// the context object.
        /// </summary>
        private IElement _mailboxforNavigatingActionElem;
        /// <summary>
        /// Filled by ViewModel_OnNavigateUrl. When no view was requested, a non-empty value becomes
        /// a RedirectResult.
        /// </summary>
        private string _mailboxforNavigatingUrl;
        /// <summary>
        /// Copied from the navigate-url event together with the URL.
        /// </summary>
        private bool _mailboxforNavigatingUrlOpenNewTab;
        /// <summary>
        /// Must be set before ExecuteNamedAction runs. ViewModel_OnViewModelActionExecute reads its
        /// element and class name to build the WAct call, and passes it to HandleSearchAction.
        /// </summary>
        private VMClass _actionTargetVMClass;
        /// <summary>
        /// Holds a result produced while an action ran, either a navigation or a nested WAct
        /// result. Display, the periodic-action loop and the placed-button branch return it in
        /// place of their normal view.
        /// </summary>
        private ActionResult _buttonActionResult;

        /// <summary>
        /// Runs once per closed generic type. It tells the view-model runtime that there is no
        /// dispatcher; in this controller, periodic actions are checked when Display runs.
        /// </summary>
        static ModelDrivenControllerBase()
        {
            WAct_nameOf = "WAct";
            ViewControllerOverride = new Dictionary<string, string>();
            Eco.ViewModel.Runtime.ViewModel.PeriodActionTimerTuple.Environment_HasDispatcher = false;
        }

        /// <summary>
        /// Base-class hook. Every time the EcoSpace is made available, the view models are
        /// installed before any action uses them.
        /// </summary>
        protected override void AfterEcoSpaceEnsured()
        {
            InitiateViewModelsByReadingModelAssembly();
        }

        /// <summary>
        /// Calls Init for each EcoSpace not yet initiated. The assembly scan, which lets view
        /// models be created by name, happens only once because of the static flag.
        /// </summary>
        protected virtual void InitiateViewModelsByReadingModelAssembly()
        {
            if (!ViewModelDefinitionsInApplication.IsInitiatedForESP(EcoSpace))
                ViewModelDefinitionsInApplication.Init(EcoSpace);
            if (!_initiatedViewModelsIn)
            {
                //read model assemblies and bind all names to type
                List<Assembly> asss = ViewModelDefinitionsInApplication.GetModelContainingAssemblies(EcoSpace);
                foreach (var ass in asss)
                {
                    ViewModelHelper.InstallAllCodeGenViewModelsInAssemblyToEnableCreateByName(ass);
                }
                _initiatedViewModelsIn = true;
            }
        }

        /// <summary>
        /// Razor view name that Display, Submit and ModalOk render when they show a VMClass
        /// directly.
        /// </summary>
        private string _viewname = "GenericView";

        public string ViewName
        {
            get { return _viewname; }
            set { _viewname = value; }
        }

        /// <summary>
        /// Action that every redirect targets. RedirectDisplay and ModalOk send the view and id
        /// route values there.
        /// </summary>
        private string _DisplayActionName = "Display";

        public string DisplayActionName
        {
            get { return _DisplayActionName; }
            set { _DisplayActionName = value; }
        }

        /// <summary>
        /// Holds the name of the WAct action. The static constructor assigns the same value again.
        /// </summary>
        public static string WAct_nameOf = "WAct";

        public ModelDrivenControllerBase(IMemoryCache memoryCache)
            : base(memoryCache)
        {
        }

        /// <summary>
        /// When the app runs under a path base, download URLs are prefixed with it. When the action
        /// has both "view" and "id" arguments, their concatenation is passed to EnsureEcoSpace.
        /// RedirectDisplaySaveVMOnTempData shelves under runtime name + external id, so for view
        /// "Order" and id "42" both sides use "Order42". The keys match whenever the
        /// round-trippable name equals the runtime name.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            IDictionary<string, object> args = filterContext.ActionArguments;
            if (!string.IsNullOrEmpty(this.Request.PathBase))
                MvcRazorHtmlHelper.ServerUrlForDownloadUrls = "/" + this.Request.PathBase;
            if (args.ContainsKey("view") && args.ContainsKey("id"))
            {
                // An argument that is not a string becomes null here, and concatenating null just
                // contributes nothing to the key.
                string v = args["view"] as string;
                string i = args["id"] as string;
                EnsureEcoSpace(v + i);
            }


            base.OnActionExecuting(filterContext);
        }


        /// <summary>
        /// Completes a modal view. An id of "Cancel" returns to the calling view without
        /// submitting. Otherwise the modal's posted values are submitted first. Then the calling
        /// view's action is looked up by uniqified name, and its after-OK handling runs with the
        /// modal's variables and the caller's variables.
        /// </summary>
        [HttpPost]
        public ActionResult ModalOk([ModelBinder(typeof(VMClassBinder))] VMClass offlinevm, string id, string contextView, string contextId, string contextAction)
        {
            try
            {
                if (id == "Cancel")
                {
                    return RedirectToAction(DisplayActionName, new { view = contextView, id = contextId, });
                }
                // A failure during submit reaches the outer catch, which re-renders the posted
                // offline view model so the user's input stays visible.
                VMClass onlinevm = DoSubmit(offlinevm);

                try
                {
                    EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(
                    () =>
                    {
                        IObject contextObject = EcoSpace.ExternalIds.ObjectForId(contextId);
                        var contextOnlineVm = CreateVMClassFromName(contextView, contextObject);
                        // contextView, contextId and contextAction identify the view, root object
                        // and action that opened the modal.
                        AbstractActionRuntime action = ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType()).AllActionsByUniqifiedName[contextAction];
                        ActionModalityHelper.CheckAndPerformActionAfterOk(EcoSpace, onlinevm.Variables, contextObject, action, contextOnlineVm.Variables);
                        // When Commit returns false, UpdateDatabase is called instead, so the
                        // changes still get persisted.
                        if (!Commit())
                            UpdateDatabase();
                    });
                    return RedirectToAction(DisplayActionName, new { view = contextView, id = contextId, });
                }
                catch
                {
                    // The after-OK step failed, so the already submitted online view model is
                    // shown again in place of redirecting.
                    return View(ViewName, onlinevm);
                }
            }
            catch
            {
                return View(ViewName, offlinevm);
            }
        }

        /// <summary>
        /// Reuses the VMClass shelved by the previous redirect when its round-trippable name equals
        /// the requested view; only the view name is compared, not the id. Otherwise it creates a
        /// new one. The result is null when CreateVMClassFromName denies access.
        /// </summary>
        protected virtual VMClass GetOnlineVMClass(string viewName, string id)
        {
            VMClass onlineVMClass = null;
            if (UnshelvedVMClass != null)
            {
                string ovn = GetRoundTrippableViewName(UnshelvedVMClass);
                if (ovn == viewName)
                {
                    onlineVMClass = UnshelvedVMClass;
                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                        Debug.Print("GetOnlineVMClass: Got onlineVMClass from shelf");
                }
                else
                {
                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                        Debug.Print("GetOnlineVMClass: The shelved VMClass was NOT the requested");
                }
            }
            if (onlineVMClass == null)
            {
                onlineVMClass = CreateVMClassFromName(viewName, id);
                if (onlineVMClass != null)
                {
                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                        Debug.Print("GetOnlineVMClass: Created a new VMClass");
                }
            }
            return onlineVMClass;
        }

        /// <summary>
        /// Renders a view for a view name and root id. Grid page and sort query keys are saved to
        /// session first, and RedirectDisplay can later restore them. For
        /// ?gridpage_Lines=2&amp;sort_Lines=Date&amp;x=1 only the first two keys are stored.
        /// Validation state cached by the previous RedirectDisplay is merged in. Periodic actions
        /// may replace the rendered view with a navigation result. An unavailable view shows the
        /// access-denied action or view.
        /// </summary>
        public virtual ActionResult Display(string view, string id)
        {
            ActionResult resultingaction = null;
            IAsyncSupportService asyncsupport = EcoServiceHelper.GetAsyncSupportService(EcoSpace);
            asyncsupport.PerformTaskAsyncWaitUntilFinished(() =>
            {
                ICollection<string> keys = Request.Query.Keys;
                RouteValueDictionary rvd = new RouteValueDictionary();

                foreach (var key in keys)
                {
                    if (key != null && (key.StartsWith("gridpage_") || key.StartsWith("sort_") || key.StartsWith("sortdir_")))
                    {
                        rvd.Add(key, Request.Query[key]);
                    }
                }
                // A session failure here is ignored, and the page still renders without the saved
                // paging state.
                try
                {
                    SessionVarsHandler.SetSessionValue(this.HttpContext.Session, "currentSortAndPageState", rvd);
                }
                catch
                {
                }
                VMClass onlineVMClass = GetOnlineVMClass(view, id);
                if (onlineVMClass != null)
                {
                    // Entries already present for this request win over cached ones. The cache is
                    // then overwritten with null so a later Display does not merge them again. The
                    // cache key is the fixed string "ModelState", not a per-session key.
                    ModelStateDictionary modelState = GetModelState();
                    if (modelState != null)
                    {
                        foreach (var item in modelState)
                        {
                            if (!ModelState.ContainsKey(item.Key))
                            {
                                ModelState.SetModelValue(item.Key, item.Value, "");
                            }
                        }
                        SetModelState(null);
                    }
                    // Periodic actions are checked only for view models that declare timers.
                    if (onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList.Count > 0)
                    {
                        bool hasDoneSomething = HandlePeriodicActionsForMVCCheckOnEachPostBack(view, id, onlineVMClass);
                        if (hasDoneSomething)
                        {
                            Commit();
                            SaveVariablesToSessionState(view, id, onlineVMClass.Variables);
                        }
                        if (_buttonActionResult != null)
                        {
                            resultingaction = _buttonActionResult;
                        }
                    }
                    // Falls back to the normal view when no action produced a result.
                    if (resultingaction == null)
                        resultingaction = View(ViewName, onlineVMClass);
                }
                else
                {
                    var denyaction = GetAccessDeniedAction();
                    if (denyaction != null)
                        resultingaction = denyaction;
                    else
                        resultingaction = View(ViewName, CreateVMClassForAccessDenied());
                }
            });
            return resultingaction;
        }

        /// <summary>
        /// Runs each periodic action that its target can execute and returns true when any ran.
        /// Columns without an abstract action run at once, with navigation watched. Columns with
        /// one are deferred and run with OnViewModelActionExecute hooked, which routes them through
        /// WAct. When both kinds ran, variables are saved in between, so WAct, which rebuilds the
        /// view from session, sees the first kind's changes. The loop stops after the first
        /// deferred action that yields a result.
        /// </summary>
        private bool HandlePeriodicActionsForMVCCheckOnEachPostBack(string view, string id, VMClass onlineVMClass)
        {
            var timerActions = new List<ViewModelColumn>();
            bool returnvalue = false;
            // The handler must be attached only while these actions run. The finally block
            // detaches it so later executions on the same view model behave normally.
            onlineVMClass.ViewModelClass.ViewModel.OnViewModelActionExecute += ViewModel_OnViewModelActionExecute;
            try
            {
                if (onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList.Count > 0)
                {
                    foreach (var actiontimertuple in onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList)
                    {
                        // Each timer column belongs to a view-model class. Its current VMClass is
                        // the object the action runs against.
                        var targetForAction = onlineVMClass.GetvCurrentVMClassFromViewModelClass(actiontimertuple.Column.ViewModelClass);

                        if (targetForAction.CanExecuteNamedAction(actiontimertuple.Column.Name, true))
                        {
                            if (actiontimertuple.Column.GetAbstractAction() != null)
                                timerActions.Add(actiontimertuple.Column);
                            else
                            {
                                returnvalue = true;
                                CallAbstractActionWatchForNavigation(onlineVMClass, actiontimertuple.Column.Name, targetForAction);
                            }
                        }
                    }
                    if (returnvalue)
                        if (timerActions.Count > 0)
                            SaveVariablesToSessionState(view, id, onlineVMClass.Variables);
                    foreach (var timeraction in timerActions)
                    {

                        var targetForAction = onlineVMClass.GetvCurrentVMClassFromViewModelClass(timeraction.ViewModelClass);
                        // The event handler reads this to know which VMClass's element and class
                        // name to pass to WAct.
                        _actionTargetVMClass = targetForAction;
                        targetForAction.ExecuteNamedAction(timeraction.Name);
                        returnvalue = true;
                        if (_buttonActionResult != null)
                            break;
                    }

                }
                return returnvalue;
            }
            finally
            {
                onlineVMClass.ViewModelClass.ViewModel.OnViewModelActionExecute -= ViewModel_OnViewModelActionExecute;
            }
        }

        /// <summary>
        /// Executes one named action and turns a navigation it requests into _buttonActionResult. A
        /// requested view becomes a HandleNavigateToView call rooted on the event's element;
        /// otherwise a non-empty URL becomes a redirect. The two handlers are attached only for
        /// this execution and detached in finally.
        /// </summary>
        private void CallAbstractActionWatchForNavigation(VMClass onlineVMClass, string actioncolname,
            VMClass targetForAction)
        {
            onlineVMClass.ViewModelClass.ViewModel.OnBringUpViewPreview += ViewModel_OnBringUpViewPreview;
            onlineVMClass.ViewModelClass.ViewModel.OnNavigateUrl += ViewModel_OnNavigateUrl;
            try
            {
                // Cleared before executing so that a view request left over from an earlier action
                // is not acted on again.
                _mailboxforNavigatingAction = null;
                targetForAction.ExecuteNamedAction(actioncolname);
                if (_mailboxforNavigatingAction != null)
                {
                    _buttonActionResult = HandleNavigateToView(_mailboxforNavigatingActionElem as IObject,
                        false, _mailboxforNavigatingAction.BringUpViewModel_RuntimeName,
                        _mailboxforNavigatingAction,
                        onlineVMClass.ViewModelClass.ViewModel.GetIExternalVariableList(), false,
                        onlineVMClass);
                }
                else if (!string.IsNullOrEmpty(_mailboxforNavigatingUrl))
                {
                    _buttonActionResult = new RedirectResult(_mailboxforNavigatingUrl);
                }
            }
            finally
            {
                onlineVMClass.ViewModelClass.ViewModel.OnBringUpViewPreview -= ViewModel_OnBringUpViewPreview;
                onlineVMClass.ViewModelClass.ViewModel.OnNavigateUrl -= ViewModel_OnNavigateUrl;
            }
        }

        /// <summary>
        /// A URL request clears any view request captured earlier in the same execution, so the
        /// last event raised wins.
        /// </summary>
        private void ViewModel_OnNavigateUrl(object sender, OnNavigateUrlEventArgs e)
        {
            _mailboxforNavigatingAction = null;
            _mailboxforNavigatingActionElem = null;
            _mailboxforNavigatingUrl = e.TargetUrl;
            _mailboxforNavigatingUrlOpenNewTab = e.OpenNewTab;
        }

        /// <summary>
        /// A view request clears any captured URL, mirroring the navigate-url handler, so only one
        /// kind of navigation is acted on.
        /// </summary>
        private void ViewModel_OnBringUpViewPreview(object sender, OnBringUpViewPreviewEventArgs e)
        {
            _mailboxforNavigatingAction = e.AbstractAction;
            _mailboxforNavigatingActionElem = e.Element;
            _mailboxforNavigatingUrl = null;
        }

        /// <summary>
        /// Redirects to the Display action for a view and id. With keepPageAndSort, the saved
        /// gridpage_, sort_ and sortdir_ values are added as route values. For view "Order", id
        /// "42" and a saved sort_Lines=Date, Display receives all three. Session failures just drop
        /// the paging state.
        /// </summary>
        internal ActionResult RedirectDisplay(string inview, string inid, bool keepPageAndSort)
        {
            var route = new RouteValueDictionary();
            route.Add("view", inview);
            route.Add("id", inid);
            if (keepPageAndSort)
            {
                try
                {
                    var page = SessionVarsHandler.GetSessionValue(HttpContext.Session,
                        "currentSortAndPageState", typeof(RouteValueDictionary)) as RouteValueDictionary;
                    if (page != null)
                    {
                        foreach (var keyValue in page)
                        {
                            if (keyValue.Key.StartsWith("gridpage_") || keyValue.Key.StartsWith("sort_") ||
                                keyValue.Key.StartsWith("sortdir_"))
                                route.Add(keyValue.Key, keyValue.Value);
                        }
                    }
                }
                catch
                {
                }
            }
            // Non-empty validation state is handed across the redirect through the memory cache.
            // Display merges it back.
            if (ModelState.Count > 0)
                SetModelState(ModelState);
            return RedirectToAction(DisplayActionName, route);
        }

        /// <summary>
        /// GET entry point with only an object id and an action reference. It delegates to WAct
        /// with empty root and view names.
        /// </summary>
        public ActionResult WActNav(string id, string actionref)
        {
            return this.WAct(id, actionref, "", "");
        }

        /// <summary>
        /// Like WAct, but for a context action clicked on a grid row. vartoset names the view
        /// variable that WActInternal sets to the clicked object.
        /// </summary>
        public ActionResult WActNavContext(string id, string actionref, string rootid, string viewname,
            string vartoset)
        {
            return WActInternal(id, actionref, rootid, viewname, false, null, vartoset);
        }

        /// <summary>
        /// Posted form: the values are submitted and committed before the action runs. A null view
        /// name is taken from the online view model; an empty string is kept.
        /// </summary>
        [HttpPost]
        public ActionResult WAct([ModelBinder(typeof(VMClassBinder))] VMClass offlinevm, string id,
            string actionref, string rootid, string viewname)
        {
            VMClass onlinevm = DoSubmit(offlinevm);
            if (viewname == null)
                if (onlinevm != null)
                    viewname = onlinevm.ViewModelClass.RuntimeName;
            return WActInternal(id, actionref, rootid, viewname, false, onlinevm, "");
        }

        /// <summary>
        /// GET form of WAct with no posted view model. The view is rebuilt from the view name and
        /// root id when needed.
        /// </summary>
        public ActionResult WAct(string id, string actionref, string rootid, string viewname)
        {
            return WActInternal(id, actionref, rootid, viewname, false, null, "");
        }

        /// <summary>
        /// Same as WAct, but the result may be the partial view when partial is true.
        /// </summary>
        public ActionResult WActPartial(string id, string actionref, string rootid, string viewname, bool partial)
        {
            return WActInternal(id, actionref, rootid, viewname, partial, null, "");
        }

        /// <summary>
        /// Dispatches one action reference. Seek-more references page a search. Object_,
        /// MultiLink_, StateButtons_ and SingleLink- references navigate through a synthesized
        /// class action. Placed-button references run a view-model column. Anything else is a model
        /// action found by uniqified name. nestingname and nestingrootid name the view the user
        /// came from, and also the view that is redisplayed when the action does not navigate.
        /// </summary>
        private ActionResult WActInternal(string id, string actionref, string nestingrootid, string nestingname,
            bool partial, VMClass onlinevm, string vartosetWhenContextActionGridClick)
        {
            // An empty action reference just shows the current view; with no view model (DoView
            // reads its ViewModelClass) the display of the nesting root is shown instead.
            if (string.IsNullOrEmpty(actionref))
                return onlinevm != null ? DoView(partial, onlinevm, false) : RedirectDisplay(nestingname, nestingrootid, false);

            // Key under which changed variables are saved afterwards. A posted view model
            // overrides it with its own runtime name and root's external id; a root that is not an
            // Eco object gives "$null$".
            string rootview = nestingname;
            string rootid = nestingrootid;
            if (onlinevm != null)
            {
                rootview = onlinevm.ViewModelClass.RuntimeName;
                rootid = SafeIDForObject(onlinevm.ViewModelClass.ViewModel.RootObject);
            }
            IAsyncSupportService asyncsupport = EcoServiceHelper.GetAsyncSupportService(EcoSpace);
            ActionResult returnableresult = null;
            asyncsupport.PerformTaskAsyncWaitUntilFinished(
            () =>
            {
                try
                {
                    AbstractActionRuntime action = null;
                    IEcoObject context = ObjectForId(nestingrootid);
                    IEcoObject thiselem = ObjectForId(id);
                    // Pages a search result, then commits, saves variables and redisplays the same
                    // view while keeping grid paging and sort.
                    if (SeekMoreHelper.IsSeekMoreAction(actionref))
                    {
                        SeekMoreHelper.HandleSeekMoreAction(onlinevm, actionref);
                        Commit();
                        SaveVariablesToSessionState(rootview, rootid, onlinevm.Variables);
                        returnableresult = HandleNavigateToView(context, true, nestingname, null,
                            onlinevm.Variables, partial, onlinevm);
                        return;
                    }
                    // Navigation to the view named by the whole action reference, rooted on the
                    // clicked object through the expression "self".
                    // PlugPointForMVCAutoFormCreation receives this name and may map it.
                    if (actionref.StartsWith("MultiLink_") || actionref.StartsWith("Object_") || actionref.StartsWith("StateButtons_StateAndTriggers_"))
                    {
                        ClassActionRuntime synthesizedaction =
                            new ClassActionRuntime
                            {
                                ViewModelRootObjectExpression = "self"
                            };
                        returnableresult = HandleNavigateToView(thiselem, false, actionref, synthesizedaction, null,
                            partial, onlinevm);
                        return;
                    }
                    // The text between the first and second '-' is a member of the clicked object.
                    // For "SingleLink-Customer" the new root is "self.Customer". Only
                    // identifier-like names reach the expression: "SingleLink-" gives an empty
                    // name and is rejected, and "SingleLink-a-b" uses "a".
                    if (actionref.StartsWith("SingleLink-"))
                    {
                        string linkname = actionref.Split('-')[1];
                        if (!IsPlainMemberName(linkname))
                            throw new ArgumentException("Invalid link name", nameof(actionref));

                        ClassActionRuntime synthesizedaction =
                            new ClassActionRuntime
                            {
                                ViewModelRootObjectExpression = "self." + linkname
                            };
                        returnableresult = HandleNavigateToView(thiselem, false, actionref, synthesizedaction, null,
                            partial, onlinevm);
                        return;
                    }
                    // The text after the first '.' is the column name; a reference with no '.'
                    // throws here. Without a nesting view there is nothing to find the button on.
                    if (actionref.StartsWith(RazorControlRenderer.PlacedButtonPrefix))
                    {
                        var colname = actionref.Split('.')[1];
                        if (string.IsNullOrEmpty(nestingname))
                            throw new Exception("Can't have button unless you were in a view? Missing ViewName");
                        // With no posted view model, the nesting view is rebuilt for its root and
                        // its session variables restored. The access-denied view model is the
                        // fallback.
                        if (onlinevm == null)
                        {
                            onlinevm = CreateVMClassFromName(nestingname, context);
                            if (onlinevm == null)
                                onlinevm = CreateVMClassForAccessDenied();
                            LoadVariablesFromSessionStateIfAvailable(nestingname, nestingrootid, onlinevm.Variables);
                        }
                        // The first class in the view model that has a column with this name wins.
                        ViewModelColumn vmc = null;
                        foreach (var vmclass in onlinevm.ViewModelClass.ViewModel.AllViewModelClasses.Values)
                        {
                            vmc = vmclass.ColumnFromName(colname);
                            if (vmc != null)
                                break;
                        }
                        // An unknown button name just redisplays the view.
                        if (vmc == null)
                        {
                            returnableresult = DoView(partial, onlinevm, false);
                            return;
                        }
                        // A button on a nested class acts on that class's current object. Its
                        // current variable is set to the context object first.
                        if (vmc.ViewModelClass != onlinevm.ViewModelClass)
                        {
                            onlinevm.ViewModelClass.ViewModel.SetOclVariableValueFromName(vmc.ViewModelClass.NameOfCurrentVariable_Runtime(), context);
                        }
                        var targetForAction = onlinevm.GetvCurrentVMClassFromViewModelClass(vmc.ViewModelClass);
                        if (targetForAction != null)
                        {
                            onlinevm.ViewModelClass.ViewModel.OnViewModelActionExecute += ViewModel_OnViewModelActionExecute;
                            try
                            {
                                // A button that cannot execute skips this block and ends in the
                                // plain redisplay at the end of the task.
                                if (targetForAction.CanExecuteNamedAction(colname, true))
                                {
                                    _actionTargetVMClass = targetForAction;
                                    CallAbstractActionWatchForNavigation(onlinevm, colname, targetForAction);
                                    // A navigation or nested WAct result raised during the
                                    // button's action is returned as is, with no commit or
                                    // variable save here.
                                    if (_buttonActionResult != null)
                                    {
                                        returnableresult = _buttonActionResult;
                                        return;
                                    }
                                    Commit();
                                    SaveVariablesToSessionState(rootview, rootid, onlinevm.Variables);
                                    returnableresult = HandleNavigateToView(context, true, nestingname, null,
                                        onlinevm.Variables, partial, onlinevm);
                                    return;
                                }
                            }
                            finally
                            {
                                onlinevm.ViewModelClass.ViewModel.OnViewModelActionExecute -= ViewModel_OnViewModelActionExecute;
                            }
                        }
                    }
                    else
                    {
                        // Model actions are looked up by their uniqified name. The hook runs
                        // before the null check, so an override may receive a null action.
                        action =
                            ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType()).
                                AllActionsByUniqifiedName[actionref];
                        OnActionAboutToBeExecuted(nestingname, onlinevm, action);
                        if (action != null)
                        {
                            string atvn = action.RuntimeName;
                            IEcoObject whatitisperformedon = null;
                            // The object an action runs on depends on its kind. A context action
                            // runs on the nesting root, a class action on the clicked element, and
                            // a global action on nothing.
                            if (action is ContextActionRuntime)
                                whatitisperformedon = context;
                            if (action is ClassActionRuntime)
                                whatitisperformedon = thiselem;
                            if (action is GlobalActionRuntime)
                                whatitisperformedon = null;

                            IExternalVariableList varsForOriginatingContext = null;

                            // A context action evaluates against the originating view's variables.
                            // Without a posted view model, those are rebuilt from session, and the
                            // grid-click variable named by vartosetWhenContextActionGridClick is
                            // set to the clicked object.
                            if (action is ContextActionRuntime)
                            {
                                if (onlinevm == null)
                                {
                                    onlinevm = CreateVMClassFromName(nestingname, context);
                                    if (onlinevm == null)
                                        onlinevm = CreateVMClassForAccessDenied();
                                    varsForOriginatingContext = onlinevm.Variables;
                                    LoadVariablesFromSessionStateIfAvailable(nestingname, nestingrootid,
                                        varsForOriginatingContext);
                                    onlinevm.ViewModelClass.ViewModel.SetOclVariableValueFromName(
                                        vartosetWhenContextActionGridClick, thiselem);
                                }
                                else
                                    varsForOriginatingContext = onlinevm.Variables;
                            }

                            ActionsRuntime ac =
                                ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType());


                            bool ec;
                            Eco.ViewModel.Runtime.ViewModel vm = onlinevm != null ? onlinevm.ViewModelClass.ViewModel : null;
                            // Enable is checked against the current view model, or null when none
                            // exists. A disabled action shows the access-denied action or view in
                            // place of running.
                            bool enabled = action.Enable(EcoSpace, whatitisperformedon, vm, out ec);
                            if (!enabled)
                            {
                                var denyaction = GetAccessDeniedAction();
                                if (denyaction != null)
                                    returnableresult = denyaction;
                                else
                                    returnableresult = DoView(partial, CreateVMClassForAccessDenied(), false);
                                return;
                            }
                            // An action that brings up a view navigates to it. The new root is
                            // computed from the action's root expression against the action's
                            // target.
                            if (!string.IsNullOrEmpty(action.BringUpViewModel_RuntimeName))
                            {
                                returnableresult = HandleNavigateToView(whatitisperformedon, false,
                                                                        action.BringUpViewModel_RuntimeName, action,
                                                                        varsForOriginatingContext, partial, onlinevm);
                                return;
                            }
                            // Otherwise the action's expression is executed on its target with the
                            // originating variables. The result is committed, the variables saved,
                            // and the nesting view redisplayed.
                            if (!string.IsNullOrEmpty(action.ExecuteExpression))
                                EcoSpace.GetActionLanguageService().Execute(whatitisperformedon,
                                    action.ExecuteExpression,
                                    varsForOriginatingContext);
                            Commit();
                            SaveVariablesToSessionState(rootview, rootid, varsForOriginatingContext);

                            returnableresult = HandleNavigateToView(context, true, nestingname, null,
                                null, partial, onlinevm);
                            return;
                        }
                    }
                    // Reached when a placed button could not execute or no action was found; the
                    // current view is shown again.
                    returnableresult = DoView(partial, onlinevm, false);
                }
                finally
                {
                }
            });
            return returnableresult;
        }

        /// <summary>
        /// Derived controllers can inspect or veto-by-throwing a model action before it runs.
        /// action may be null.
        /// </summary>
        protected virtual void OnActionAboutToBeExecuted(string viewName, VMClass onlineVMClass, AbstractActionRuntime action)
        {
        }

        /// <summary>
        /// Maps a view's runtime name to a controller name. DoView sends such views to that
        /// controller's Navigate action with the root's external id and the view name.
        /// </summary>
        public static Dictionary<string, string> ViewControllerOverride { get; private set; }

        /// <summary>
        /// Chooses how to show a view model. An overridden controller takes precedence, then the
        /// partial view when requested. Otherwise the view model is shelved and the browser is
        /// redirected to Display.
        /// </summary>
        private ActionResult DoView(bool partial, VMClass onlineVMClass, bool keepPageAndSort)
        {
            if (onlineVMClass.ViewModelClass != null &&
                ViewControllerOverride.ContainsKey(onlineVMClass.ViewModelClass.RuntimeName))
            {
                return RedirectToAction("Navigate",
                                        ViewControllerOverride[onlineVMClass.ViewModelClass.RuntimeName],
                                        new
                                            {
                                                id = onlineVMClass.ThisAsExternalId,
                                                name = onlineVMClass.ViewModelClass.RuntimeName
                                            });
            }
            if (partial)
                return PartialView("_GenericViewPartial", onlineVMClass);
            return RedirectDisplaySaveVMOnTempData(onlineVMClass, keepPageAndSort);
        }

        /// <summary>
        /// Shows either the current view again or a target view. With stayOnView and an existing
        /// view model, it redisplays while keeping page and sort. Otherwise the root is the context
        /// when staying, or the action's root expression evaluated against the context and
        /// originating variables when navigating. With no expression, the root is null. An
        /// unavailable target falls back to access denied.
        /// </summary>
        private ActionResult HandleNavigateToView(IEcoObject context, bool stayOnView, string targetViewName,
            AbstractActionRuntime action, IExternalVariableList varsForOriginatingContext, bool partial,
            VMClass onlineVMClass)
        {
            if (stayOnView && onlineVMClass != null)
                return DoView(partial, onlineVMClass, true);

            IElement newRootElement = null;
            if (!stayOnView)
            {
                if (action != null && !string.IsNullOrEmpty(action.ViewModelRootObjectExpression))
                {
                    IAsyncSupportService evalsupport = EcoServiceHelper.GetAsyncSupportService(EcoSpace);
                    evalsupport.PerformTaskAsyncWaitUntilFinished(() =>
                    {
                        newRootElement = EcoSpace.GetActionLanguageService().Evaluate(context,
                            action.ViewModelRootObjectExpression, varsForOriginatingContext);
                    });
                }
                else
                    newRootElement = null;
            }
            else
                newRootElement = context != null ? context.AsIObject() : null;

            object newRootAsObject = null;
            if (newRootElement != null)
                newRootAsObject = newRootElement.AsObject;

            ActionResult res = null;
            IAsyncSupportService asyncsupport = EcoServiceHelper.GetAsyncSupportService(EcoSpace);
            asyncsupport.PerformTaskAsyncWaitUntilFinished(() =>
            {
                VMClass targetVMClass = CreateVMClassFromName(targetViewName, newRootAsObject);
                if (targetVMClass != null)
                {
                    // On-show logic runs only when navigating to a new view, not when redisplaying
                    // the current one.
                    if (!stayOnView && action != null && action.ViewModelExecuteExpressionOnShow != "")
                    {
                        ActionOnShowHelper.CheckAndPerformOnShow(EcoSpace, action, targetVMClass.Variables,
                            varsForOriginatingContext, context != null ? context.AsIObject() : null,
                            targetVMClass.Element);
                    }
                    // Modal targets record the calling view, the calling view's root id and the
                    // action, so a later OK can return to the caller.
                    if (action != null && action.ViewModelIsModal && onlineVMClass != null)
                    {
                        targetVMClass.Tag = new ModalityCookie
                        {
                            ContextView = onlineVMClass.ViewModelClass.RuntimeName,
                            ContextId = SafeIDForObject(onlineVMClass.ViewModelClass.ViewModel.RootObject), // the calling view's root (context is the action's target)
                            Action = action
                        };
                    }
                    // Changes from evaluation and on-show are persisted before the view is shown.
                    if (!Commit())
                        UpdateDatabase();
                    res = DoView(partial, targetVMClass, false);
                }
                else
                {
                    var denyaction = GetAccessDeniedAction();
                    if (denyaction != null)
                        res = denyaction;
                    else
                        res = DoView(partial, CreateVMClassForAccessDenied(), false);
                }
            });
            return res;
        }


        /// <summary>
        /// Views tagged MVCAutoForm round-trip under their Name, not their RuntimeName. The same
        /// name is used for redirects, for matching the shelved view model and for rebuilding on
        /// submit.
        /// </summary>
        protected string GetRoundTrippableViewName(VMClass vmc)
        {
            string viewname = vmc.ViewModelClass.RuntimeName;
            if (!string.IsNullOrEmpty(vmc.ViewModelClass.TaggedValues.ValueForTag("MVCAutoForm", "")))
                viewname = vmc.ViewModelClass.Name;
            return viewname;
        }

        /// <summary>
        /// Applies posted values and renders the partial view. On failure the posted offline view
        /// model is rendered so the input stays visible.
        /// </summary>
        [HttpPost]
        public ActionResult SubmitPartial([ModelBinder(typeof(VMClassBinder))] VMClass offlinevm)
        {
            try
            {
                VMClass onlinevm = DoSubmit(offlinevm);

                return View("_GenericViewPartial", onlinevm);
            }
            catch
            {
                return View("_GenericViewPartial", offlinevm);
            }
        }

        /// <summary>
        /// Post-redirect-get: submits, then redirects to Display while keeping grid paging and
        /// sort. On failure the posted values are re-rendered.
        /// </summary>
        [HttpPost]
        public ActionResult Submit([ModelBinder(typeof(VMClassBinder))] VMClass offlinevm)
        {
            try
            {
                VMClass onlinevm = DoSubmit(offlinevm);
                return RedirectDisplaySaveVMOnTempData(onlinevm, true);
            }
            catch
            {
                return View(ViewName, offlinevm);
            }
        }

        /// <summary>
        /// Default submit: no root-class actions run, and the api display mode is used.
        /// </summary>
        protected VMClass DoSubmit(VMClass offlinevm)
        {
            return DoSubmit(offlinevm, false, DisplayModeEnum.api);
        }

        /// <summary>
        /// Rebuilds the online view model from the posted view name and id, applies the posted
        /// values, commits and saves the variables to session. When performActionsOnRootVMClass is
        /// set, root-class action columns run around the value copy. Those before the first
        /// non-action column run before it, the rest after. For columns [A1, Name, A2, Age], A1
        /// runs before and A2 after. Columns on admin detail associations are skipped. A denied
        /// view yields the access-denied view model with nothing applied.
        /// </summary>
        protected VMClass DoSubmit(VMClass offlinevm, bool performActionsOnRootVMClass, DisplayModeEnum displayMode)
        {
            VMClass onlinevm = null;
            EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(() =>
            {
                onlinevm = CreateVMClassFromName(GetRoundTrippableViewName(offlinevm), offlinevm.ThisAsExternalId);

                //let's find and execute all actions on viewmodelcolumns
                if (onlinevm != null)
                {
                    onlinevm.ViewModelClass.ViewModel.DisplayMode = displayMode;
                    var actionsbefore = new List<ViewModelColumn>();
                    var actionsafter = new List<ViewModelColumn>();
                    if (performActionsOnRootVMClass)
                    {
                        bool hasFoundModelElement = false;
                        foreach (var column in onlinevm.ViewModelClass.Columns)
                        {
                            if ((column.DetailAssociation != null) && (column.DetailAssociation.IsAdmin))
                                continue;
                            if (column.IsAction)
                            {
                                if (hasFoundModelElement)
                                    actionsafter.Add(column);
                                else
                                    actionsbefore.Add(column);
                            }
                            else
                            {
                                hasFoundModelElement = true;
                            }
                        }
                    }
                    foreach (var column in actionsbefore)
                    {
                        // Each action runs only if the view model says it can execute at that
                        // moment.
                        if (column.ViewModel.CanExecuteAction(column.ViewModelClass.RuntimeName, column.RuntimeName, new SubscriberPair(null, null)))
                            column.ViewModel.ExecuteAction(column.ViewModelClass.RuntimeName, column.RuntimeName);
                    }
                    ViewModelHelper.ApplyValues(offlinevm, onlinevm, null);


                    foreach (var column in actionsafter)
                    {
                        if (column.ViewModel.CanExecuteAction(column.ViewModelClass.RuntimeName, column.RuntimeName, new SubscriberPair(null, null)))
                            column.ViewModel.ExecuteAction(column.ViewModelClass.RuntimeName, column.RuntimeName);
                    }

                    try
                    {
                        Commit();
                        SaveVariablesToSessionState(onlinevm);
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    onlinevm = CreateVMClassForAccessDenied();
                }
            });

            return onlinevm;
        }

        /// <summary>
        /// Intercepts column actions fired while the handler is attached. Columns that reference an
        /// abstract action are run through WAct, rooted on the target's element and named after the
        /// target's class, and the result is kept in _buttonActionResult. Seek columns without an
        /// expression run the session-backed search. All others continue with the standard
        /// implementation.
        /// </summary>
        protected void ViewModel_OnViewModelActionExecute(object sender, OnViewModelActionExecuteEventArgs eventArgs)
        {
            if (eventArgs.ViewModelColumn.AbstractActionIdRef != null)
            {
                eventArgs.ContinueWithStandardImplementation = false;
                string safeid = "";
                if (_actionTargetVMClass.Element is IEcoObject)
                    safeid = SafeIDForObject(_actionTargetVMClass.Element as IEcoObject);
                _buttonActionResult = WAct("", eventArgs.ViewModelColumn.GetAbstractAction().UniqifiedName,
                    safeid, _actionTargetVMClass.ViewModelClass.RuntimeName);
            }
            else
            {
                if (eventArgs.ViewModelColumn.IsSeekAction() && string.IsNullOrEmpty(eventArgs.ViewModelColumn.Expression))
                {
                    HandleSearchAction(_actionTargetVMClass);
                }
                else

                    eventArgs.ContinueWithStandardImplementation = true;
            }
        }

        /// <summary>
        /// Single place where view models are instantiated; derived controllers can override it.
        /// </summary>
        protected virtual VMClass ReCreateVMClass(string viewmodelname, IEcoObject root)
        {
            return ViewModelHelper.CreateFromViewModelWithExtendedUIFunctions(viewmodelname,
              EcoSpace,
              root, false);
        }

        /// <summary>
        /// Same name choice as GetRoundTrippableViewName: the Name for MVCAutoForm views, the
        /// RuntimeName otherwise.
        /// </summary>
        protected string PreferedViewname(VMClass onlineVMClass)
        {
            if (!string.IsNullOrEmpty(onlineVMClass.ViewModelClass.TaggedValues.ValueForTag("MVCAutoForm", "")))
                return onlineVMClass.ViewModelClass.Name;
            return onlineVMClass.ViewModelClass.RuntimeName;
        }

        /// <summary>
        /// Shelves under runtime name + external id, then redirects to Display with the
        /// round-trippable name and the same id.
        /// </summary>
        private ActionResult RedirectDisplaySaveVMOnTempData(VMClass onlineVMClass, bool keeppageandsort)
        {
            ShelveEcoSpace(onlineVMClass.ViewModelClass.RuntimeName + onlineVMClass.ThisAsExternalId, onlineVMClass);
            string vn = GetRoundTrippableViewName(onlineVMClass);
            return RedirectDisplay(vn, onlineVMClass.ThisAsExternalId, keeppageandsort);
        }

        /// <summary>
        /// Builds a view model for a view name and a root given as an object or an external id. An
        /// id is resolved through SafeObjectForId, which keeps the string only when the lookup
        /// threw. Only then, and only when the view's class is an IClass, is ObjectForUnkownId
        /// tried with that class. Returns null when access groups hide the view. Otherwise the
        /// session variables for this view and root are restored.
        /// </summary>
        protected VMClass CreateVMClassFromName(string targetViewName, object targetViewRootObject)
        {
            EnsureEcoSpace(null);
            if (targetViewRootObject is string)
                targetViewRootObject = SafeObjectForId((string)targetViewRootObject);

            targetViewName = PlugPointForMVCAutoFormCreation(targetViewName, targetViewRootObject as IEcoObject);

            VMClass ret = ReCreateVMClass(targetViewName, targetViewRootObject as IEcoObject);
            IEcoObject connectedIEcoObject = targetViewRootObject as IEcoObject;
            if ((connectedIEcoObject == null) && (ret.ViewModelClass.IClass is IClass) &&
                (targetViewRootObject is string))
            {
                if (targetViewRootObject is string)
                {
                    try
                    {
                        connectedIEcoObject = EcoSpace.ExternalIds.ObjectForUnkownId((string)targetViewRootObject,
                                                                                     ret.ViewModelClass.IClass as
                                                                                     IClass);
                    }
                    catch
                    {
                        connectedIEcoObject = null;
                    }
                    if (connectedIEcoObject != null)
                        ret.Content = connectedIEcoObject.AsIObject();
                }
            }

            bool visibility =
                ret.ViewModelClass.ViewModel.VisibleDueToAccessGroups(EcoSpace,
                                                                      connectedIEcoObject != null
                                                                          ? connectedIEcoObject.AsIObject()
                                                                          : null);
            if (!visibility)
            {
                return null;
            }
            // The restore key uses the root's external id, or "$null$" when the root stayed a
            // string or is missing.
            LoadVariablesFromSessionStateIfAvailable(targetViewName, SafeIDForObject(targetViewRootObject),
                ret.Variables);

            return ret;
        }

        protected virtual string PlugPointForMVCAutoFormCreation(string targetViewName, IEcoObject ecoObject)
        {
            return targetViewName;
        }


        /// <summary>
        /// Access denial needs a view model named AccessDenied. Its absence is reported with an
        /// explanatory exception that wraps the original one.
        /// </summary>
        protected VMClass CreateVMClassForAccessDenied()
        {
            try
            {
                return ViewModelHelper.CreateFromViewModelWithExtendedUIFunctions("AccessDenied", EcoSpace, null, false);
            }
            catch (Exception ex)
            {
                throw new Exception("When using AccessGroup you must have a ViewModel named AccessDenied to be displayed when access is denied.", ex);
            }
        }

        /// <summary>
        /// Derived controllers can return their own result for access denial. Null means the
        /// AccessDenied view model is shown.
        /// </summary>
        protected virtual ActionResult GetAccessDeniedAction()
        {
            return null;
        }

        /// <summary>
        /// Accepts identifier-like names: a letter or underscore first, then letters, digits or
        /// underscores. "Customer_2" passes; "2x", "a.b" and "" do not.
        /// </summary>
        private static bool IsPlainMemberName(string name)
        {
            return !string.IsNullOrEmpty(name) &&
                   (char.IsLetter(name[0]) || name[0] == '_') &&
                   name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        /// <summary>
        /// Anything that is not an Eco object, including null, becomes the placeholder "$null$".
        /// That placeholder then serves as a session key part and a route id.
        /// </summary>
        private string SafeIDForObject(object obj)
        {
            return ((obj as IEcoObject) == null) ? "$null$" : (obj as IEcoObject).ExternalId();
        }

        /// <summary>
        /// Saves under the view's runtime name and the content's external id, the same key
        /// CreateVMClassFromName restores from.
        /// </summary>
        protected void SaveVariablesToSessionState(VMClass result)
        {
            string rootid = SafeIDForObject(result.Content);
            string vmclassname = result.ViewModelClass.RuntimeName;
            SaveVariablesToSessionState(vmclassname, rootid, result.Variables);
        }

        /// <summary>
        /// Gives back the variables SaveVariablesToSessionState stored for the view and root:
        /// external ids become objects again (a list variable gets the objects of its
        /// comma-joined ids), other values are converted to the variable's type.
        /// </summary>
        protected void LoadVariablesFromSessionStateIfAvailable(string vmclassname, string rootid,
            IExternalVariableList variablellist)
        {
            // Without a variable list or an HTTP context there is nothing to restore into.
            if (variablellist == null || this.HttpContext == null)
                return;
            WECPOFVarsForStoringInSessionState s = null;
            try
            {
                // Key format matches the save side. For root "42" and view "Order" it is
                // "variables;42;Order".
                s = SessionVarsHandler.GetSessionValue(this.HttpContext.Session, "variables;" + rootid + ";" + vmclassname,
                    typeof(WECPOFVarsForStoringInSessionState)) as WECPOFVarsForStoringInSessionState;
            }
            catch
            {
                Debug.WriteLine("SessionVarsHandle not available ");
            }
            if (s == null)
                return;
            foreach (var pair in s.Values)
            {
                // Stored names without a matching variable, variables without an element, and null
                // stored values are skipped.
                var variable = variablellist[pair.Key];
                if (variable == null || variable.Element == null || pair.Value == null)
                    continue;
                if (variable.Element is IObjectList)
                {
                    var list = variable.Element as IObjectList;
                    list.Clear();
                    // The list is cleared and refilled. RemoveEmptyEntries drops the trailing
                    // comma written on save, so "7,9," yields ids "7" and "9".
                    foreach (var id in pair.Value.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        list.Add(EcoSpace.GetExternalIdService().ObjectForId(id));
                }
                else if (variable.StaticUmlType is IClass)
                    variable.Element.AsObject = EcoSpace.GetExternalIdService().ObjectForId(pair.Value.ToString());
                else if (variable.StaticUmlType != null && variable.StaticUmlType.ObjectType != null)
                    variable.Element.AsObject = Convert.ChangeType(pair.Value, Nullable.GetUnderlyingType(variable.StaticUmlType.ObjectType) ?? variable.StaticUmlType.ObjectType, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stores every variable under its name. Eco objects become external ids, object lists
        /// become ids each followed by a comma, and view-model references are skipped. Other
        /// values, including null, are stored as they are. A repeated name overwrites the earlier
        /// value.
        /// </summary>
        protected void SaveVariablesToSessionState(string vmclassname, string rootid,
            IExternalVariableList variablellist)
        {
            if (variablellist == null)
                return;
            var s = new WECPOFVarsForStoringInSessionState();

            foreach (IExternalVariable variable in variablellist)
            {
                object myobject = null;
                if (variable.Element != null)
                {
                    if (variable.Element != null)
                        myobject = variable.Element.AsObject;
                    if (myobject is ViewModelReferenceType)
                    {
                        continue;
                    }
                    else if (myobject is IEcoObject)
                    {
                        myobject = EcoSpace.GetExternalIdService().IdForObject(myobject as IEcoObject);
                    }
                    else if (variable.Element is IObjectList)
                    {
                        var strings = "";
                        foreach (IObject o in (variable.Element as IObjectList))
                        {
                            strings += o.ExternalId() + ",";
                        }

                        myobject = strings;
                    }
                }
                if (s.Values.ContainsKey(variable.Name))
                    s.Values[variable.Name] = myobject;
                else
                    s.Values.Add(variable.Name, myobject);
            }
            // A session failure is only written to the debug output; the variables are then not
            // kept.
            try
            {
                SessionVarsHandler.SetSessionValue(this.HttpContext.Session, "variables;" + rootid + ";" +
                    vmclassname,

                                    s);
            }
            catch
            {
                Debug.WriteLine("SessionVarsHandle not available ");
            }
        }

        /// <summary>
        /// Disposing the entry at the end of the using block is what adds it to the cache. The
        /// 10-second sliding expiration keeps it only long enough for the redirect's Display to
        /// read it.
        /// </summary>
        private void SetModelState(ModelStateDictionary modelState)
        {
            using ICacheEntry ce = _memoryCache.CreateEntry("ModelState");
            ce.Value = modelState;
            ce.SlidingExpiration = TimeSpan.FromSeconds(10);
        }

        /// <summary>
        /// Returns the cached validation state, or null when none is cached or it has expired.
        /// </summary>
        private ModelStateDictionary GetModelState()
        {
            if (_memoryCache.TryGetValue("ModelState", out ModelStateDictionary modelState))
                return modelState;
            return null;
        }

        /// <summary>
        /// Resolves an external id to its object. If the lookup throws, the id string itself is
        /// returned, which lets CreateVMClassFromName retry with the view's class.
        /// </summary>
        private object SafeObjectForId(string thisAsExternalId)
        {
            IObject iobj = null;
            object retIObject;
            try
            {
                EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(
                    () => { iobj = EcoSpace.ExternalIds.ObjectForId(thisAsExternalId); });
                retIObject = iobj;
            }
            catch
            {
                retIObject = thisAsExternalId;
            }
            return retIObject;
        }

        /// <summary>
        /// Continues a search across requests. The batch number and earlier seek values are kept in
        /// session under the view's runtime name, with ".searchbatch" and ".oldseekvalues". Missing
        /// or mistyped entries start from 0 and an empty list. ExecuteSearch updates both, and they
        /// are written back for the next call.
        /// </summary>
        private void HandleSearchAction(VMClass onlinevm)
        {
            List<ViewModelClass> openNodes = new List<ViewModelClass>();
            int searchbatch = 0;
            if (SessionVarsHandler.GetSessionValue(this.HttpContext.Session, onlinevm.ViewModelClass.RuntimeName +
                ".searchbatch",
                                    typeof(int)) is int)
                searchbatch =
                    (int)SessionVarsHandler.GetSessionValue(this.HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".searchbatch",
                                       typeof(int));
            List<object> oldseekvalues;
            var sess = SessionVarsHandler.GetSessionValue(this.HttpContext.Session, onlinevm.ViewModelClass.RuntimeName +
                ".oldseekvalues",

                        typeof(List<object>));
            if (sess is List<object>)
                oldseekvalues = sess as List<object>;
            else
                oldseekvalues = new List<object>();
            SearchLogic.ExecuteSearch(onlinevm.Sp, onlinevm.ViewModelClass.ViewModel, ref searchbatch, ref oldseekvalues, out openNodes, 20, false);
            SessionVarsHandler.SetSessionValue(this.HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".searchbatch", searchbatch);
            SessionVarsHandler.SetSessionValue(this.HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".oldseekvalues", oldseekvalues);
        }

    }
}
