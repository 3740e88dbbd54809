/*
 * Serves view-model driven pages over MVC: it builds a VMClass for a named view and a root object
 * id, renders it through one generic view, and handles posted submissions, modal confirmations and
 * action requests. Display takes a shelved VMClass or creates one, restores validation state kept
 * in TempData by the previous redirect, runs periodic actions, and renders. The WAct entry points
 * route an action reference string to seek, navigation, model-action or placed-button handling;
 * they then commit, store the view-model variables in session, and redirect back to Display in a
 * Post/Redirect/Get cycle. Most object-space work runs inside PerformTaskAsyncWaitUntilFinished.
 * Instance fields act as mailboxes: event handlers fill them while an action runs, and the calling
 * method reads them right afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Routing;
using Eco.Actions;
using Eco.Actions.Runtime;
using Eco.DataLayer;
using Eco.Handles;
using Eco.Interfaces;
using Eco.Logging;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;

namespace Eco.MVC
{
  /// <summary>
  /// ESType must derive from DefaultEcoSpace and have a parameterless constructor; that object
  /// space is reached through EcoSpace in every method below.
  /// </summary>
  public class
    ModelDrivenControllerBase<ESType> : EcoController<ESType>
    where ESType : DefaultEcoSpace, new()
  {
    /// <summary>
    /// Runs once per closed generic type, before any instance is used, and sets the view-model
    /// runtime flag Environment_HasDispatcher to false; periodic actions are handled per request in
    /// Display.
    /// </summary>
    static ModelDrivenControllerBase()
    {
      ViewModel.Runtime.ViewModel.PeriodActionTimerTuple.Environment_HasDispatcher = false;
    }

    /// <summary>
    /// Matches the name of the WAct action methods declared below.
    /// </summary>
    public static string WAct_nameOf = "WAct";

    /// <summary>
    /// Static, so there is one flag per closed generic type, shared by every request and instance
    /// of that type.
    /// </summary>
    private static bool _initiatedViewModelsIn;

    /// <summary>
    /// Called each time the object space is ensured, so registration is attempted repeatedly; the
    /// two guards in InitiateViewModelsByReadingModelAssembly keep repeated calls from redoing the
    /// work.
    /// </summary>
    protected override void AfterEcoSpaceEnsured()
    {
      InitiateViewModelsByReadingModelAssembly();
    }

    protected virtual void InitiateViewModelsByReadingModelAssembly()
    {
      // View-model definitions are initialised once per object space, as tracked by
      // IsInitiatedForESP, while the code-generated view models below are installed only once per
      // controller type.
      if (!ViewModelDefinitionsInApplication.IsInitiatedForESP(EcoSpace))
        ViewModelDefinitionsInApplication.Init(EcoSpace);

      if (!_initiatedViewModelsIn)
      {
        // Installing every code-generated view model from the model assemblies lets
        // CreateVMClassFromName and ReCreateVMClass create them by runtime name.
        var assemblies = ViewModelDefinitionsInApplication.GetModelContainingAssemblies(EcoSpace);
        foreach (var assembly in assemblies)
        {
          ViewModelHelper.InstallAllCodeGenViewModelsInAssemblyToEnableCreateByName(assembly);
        }
        // Set only after the loop finishes, so if an install throws, the flag stays false and the
        // next call goes through all assemblies again.
        _initiatedViewModelsIn = true;
      }
    }

    /// <summary>
    /// Ensures the object space for the request before the action runs. The key is view plus id,
    /// for example "Order" and "5" give "Order5", which matches the shelf key RuntimeName +
    /// ThisAsExternalId used in RedirectDisplaySaveVMOnTempData. A parameter that is not a string
    /// becomes null through "as" and adds nothing to the key.
    /// </summary>
    protected override void OnActionExecuting(ActionExecutingContext filterContext)
    {
      IDictionary<string, object> parameterValues = filterContext.ActionParameters;
      if (parameterValues.ContainsKey("view") && parameterValues.ContainsKey("id"))
      {
        string view = parameterValues["view"] as string;
        string id = parameterValues["id"] as string;
        EnsureEcoSpace(view + id);
      }
      base.OnActionExecuting(filterContext);
    }

    /// <summary>
    /// Confirms or cancels a modal view. Cancel returns to the originating view without submitting.
    /// OK submits the modal view model, rebuilds the originating view and object, runs the
    /// originating action with both variable lists, commits and redirects back to the originating
    /// view.
    /// </summary>
    [HttpPost]
    public ActionResult ModalOk([ModelBinder(typeof(VMClassBinder))]VMClass offlinevm, string id, string contextView, string contextId, string contextAction)
    {
      try
      {
        if (id == "Cancel")
          return RedirectToAction(DisplayActionName, new { view = contextView, id = contextId }); // Drop the shelved one

        // Applies the posted values first; if this throws, the outer catch renders the view model
        // exactly as posted.
        var onlinevm = DoSubmit(offlinevm);

        try
        {
          EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(() =>
          {

            // Rebuilds the originating context from contextId and contextView, so the action sees
            // that view's own variables next to the modal ones.
            var contextOriginObject = EcoSpace.ExternalIds.ObjectForId(contextId);
            var contextOriginViewModel = CreateVMClassFromName(contextView, contextOriginObject);

            // The dictionary indexer throws for an unknown contextAction; the inner catch then
            // re-renders the submitted online view model.
            var actiontoperform =
              ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType())
                .AllActionsByUniqifiedName[contextAction];

            ActionModalityHelper.CheckAndPerformActionAfterOk(EcoSpace, onlinevm.Variables, contextOriginObject,
              actiontoperform, contextOriginViewModel.Variables);

            // When Commit returns false, UpdateDatabase is called instead, so the changes are
            // still written.
            if (!Commit())
              UpdateDatabase();
          });

          return RedirectToAction(DisplayActionName, new {view = contextView, id = contextId});
        }
        catch
        {
          // Reached when the action or its save fails after a good submit, so the user sees the
          // online view model with the applied values rather than the raw post.
          return View(ViewName, onlinevm);
        }

      }
      catch
      {
        return View(ViewName, offlinevm);
      }
    }

    /// <summary>
    /// Name of the MVC view used for every full render; the default is "GenericView", and it can be
    /// changed per instance.
    /// </summary>
    private string _viewname = "GenericView";
    public string ViewName
    {
      get { return _viewname; }
      set { _viewname = value; }
    }

    /// <summary>
    /// Target action for every redirect built here; it defaults to "Display", which is the method
    /// below.
    /// </summary>
    private string _DisplayActionName = "Display";
    public string DisplayActionName
    {
      get { return _DisplayActionName; }
      set { _DisplayActionName = value; }
    }


    /// <summary>
    /// Prefers the shelved VMClass left by the previous redirect, but only when its round-trippable
    /// name equals the requested view; only the view name is compared, not the id. Otherwise it
    /// builds a fresh one, which can be null when access groups deny the view.
    /// </summary>
    protected virtual VMClass GetOnlineVMClass(string viewName, string id)
    {
      VMClass onlineVMClass = null;

      if (UnshelvedVMClass != null)
      {
        string roundtrippedRuntimeName = GetRoundTrippableViewName(UnshelvedVMClass);
        if (roundtrippedRuntimeName == viewName)
        {
          onlineVMClass = UnshelvedVMClass;
          if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("GetOnlineVMClass: Got onlineVMClass from shelf");
        }
        else
        {
          if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("GetOnlineVMClass: The shelved VMClass was NOT the requested");
        }
      }
      if (onlineVMClass == null)
      {
        // Else create a new one
        onlineVMClass = CreateVMClassFromName(viewName, id);
        if (onlineVMClass != null)
        {
          if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("GetOnlineVMClass: Created a new VMClass");
        }
      }
      return onlineVMClass;
    }

    /// <summary>
    /// Renders one view for a root object id. It remembers the grid paging and sort state, loads or
    /// creates the view model, merges saved validation state, runs any periodic actions, then
    /// renders; a null view model leads to the access-denied result.
    /// </summary>
    public virtual ActionResult Display(string view, string id)
    {
      ActionResult resultingaction = null;

      IAsyncSupportService r = EcoSpace.GetAsyncSupportService();
      r.PerformTaskAsyncWaitUntilFinished(() =>
      {
        // Copies only the grid paging and sort keys into session. For example,
        // ?gridpage_Lines=3&sort_Lines=Date&x=1 stores gridpage_Lines and sort_Lines but not x.
        // AllKeys can hold a null key for a bare value, which is why t is checked.
        string[] keys = Request.QueryString.AllKeys;
        RouteValueDictionary range = new RouteValueDictionary();
        foreach (string t in keys)
        {
          if (t != null &&
              (t.StartsWith("gridpage_") || t.StartsWith("sort_") || t.StartsWith("sortdir_")))
          {
            range.Add(t, Request.QueryString[t]);
          }
        }
        try
        {
          // RedirectDisplay reads this entry back when it is asked to keep paging and sorting; a
          // session failure is ignored, and the page then renders without the stored state.
          SessionVarsHandler.SetSessionValue(HttpContext.Session, "currentSortAndPageState", range);
        }
        catch
        {
        }
        // Step one : Read the VMClass from the buffer or create it new
        // Each request (and even each view in the session operation) has one
        // instance of a VMClass and one instance of the associated root object
        //
        // Each new view will create a new VMClass instance...

        var onlineVMClass = GetOnlineVMClass(view, id);


        if (onlineVMClass != null)
        {

          // Step Two : read the model state (if this is right after a Post/Redirect pattern-change)
          //            and also read containment of the VMClass
          ModelStateDictionary savestate = GetModelState();
          if (savestate != null)
          {

            foreach (var kvp in savestate)
            {
              if (!ModelState.ContainsKey(kvp.Key))
              {
                ModelState.Add(kvp.Key, kvp.Value);
              }
            }
            SetModelState(null);
          }

          // Step Three : Check special part of the post containing triggered actions
          if (onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList.Count > 0)
          {
            bool actionandNewPageDisplayHappened =
              HandlePeriodicActionsForMVCCheckOnEachPostBack(view, id, onlineVMClass);

            if (actionandNewPageDisplayHappened)
            {
              // When a periodic action ran, its changes are committed and the variables stored, so
              // the next request rebuilds the same state.
              Commit();
              SaveVariablesToSessionState(view, id, onlineVMClass.Variables);
            }
            // A navigation or abstract-action result produced while the periodic actions ran
            // replaces the normal view render.
            if (_buttonActionResult != null)
            {
              resultingaction = _buttonActionResult;
            }
          }
          // Step Four : Create ActionResult
          if (resultingaction==null)
            resultingaction = View(ViewName, onlineVMClass);
        }
        else
        {
          // A subclass can supply its own denial result; the default null falls back to rendering
          // the AccessDenied view model.
          ActionResult acr = GetAccessDeniedAction();
          if (acr != null)
            resultingaction = acr;
          else
            resultingaction = View(ViewName, CreateVMClassForAccessDenied());
        }
      });
      return resultingaction;
    }


    /// <summary>
    /// Runs the periodic actions that can execute now, in two passes. Columns without an abstract
    /// action run at once, with navigation watched. Columns with an abstract action are collected
    /// and run afterwards while the handler is attached, and that handler reroutes them through
    /// WAct. Returns true if any action ran.
    /// </summary>
    private bool HandlePeriodicActionsForMVCCheckOnEachPostBack(string view, string id, VMClass onlineVMClass)
    {
      List<ViewModelColumn> periodicActions = new List<ViewModelColumn>();
      bool doesDoSomething = false;

      // Attached only for this call and removed in finally, so abstract-action columns on this
      // view model go through ViewModel_OnViewModelActionExecute just while periodic actions run.
      onlineVMClass.ViewModelClass.ViewModel.OnViewModelActionExecute += ViewModel_OnViewModelActionExecute;
      try
      {
        if (onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList.Count > 0)
        {
          foreach (
            ViewModel.Runtime.ViewModel.PeriodActionTimerTuple tuple in onlineVMClass.ViewModelClass.ViewModel.PeriodicActionTimerList)
          {
            VMClass objectcontainingtriggererobject =
              onlineVMClass.GetvCurrentVMClassFromViewModelClass(tuple.Column.ViewModelClass);
            if (objectcontainingtriggererobject.CanExecuteNamedAction(tuple.Column.Name, true))
            {
              if (tuple.Column.GetAbstractAction() != null)
                periodicActions.Add(tuple.Column);
              else
              {
                doesDoSomething = true;
                CallAbstractActionWatchForNavigation(onlineVMClass, tuple.Column.Name,
                  objectcontainingtriggererobject);
              }
            }
          }

          // The deferred abstract actions reach WAct without an online view model and may rebuild
          // one from session variables. Saving here first lets them see what the immediate actions
          // changed.
          if (doesDoSomething && periodicActions.Count > 0)
            SaveVariablesToSessionState(view, id, onlineVMClass.Variables);

          foreach (ViewModelColumn periodicAction in periodicActions)
          {
            VMClass objectcontainingtriggererobject =
              onlineVMClass.GetvCurrentVMClassFromViewModelClass(periodicAction.ViewModelClass);
            // Must be set before ExecuteNamedAction, because the event handler reads it to build
            // the WAct call for this column.
            _actionTargetVMClass = objectcontainingtriggererobject;
            objectcontainingtriggererobject.ExecuteNamedAction(periodicAction.Name);
            doesDoSomething = true;
            // The first action that yields a result stops the loop, and Display returns that
            // result.
            if (_buttonActionResult != null)
            {
              break;
            }
          }
        }
        return doesDoSomething;
      }
      finally
      {
        onlineVMClass.ViewModelClass.ViewModel.OnViewModelActionExecute -= ViewModel_OnViewModelActionExecute;

      }

    }

    /// <summary>
    /// Runs one named action on targetForAction and turns any navigation it raises into
    /// _buttonActionResult. A bring-up-view event leads to HandleNavigateToView with the announced
    /// element as context; otherwise a non-empty URL becomes a redirect. Both handlers are detached
    /// in finally, even when the action throws.
    /// </summary>
    private void CallAbstractActionWatchForNavigation(VMClass onlineVMClass, string actioncolname,
      VMClass targetForAction)
    {
      onlineVMClass.ViewModelClass.ViewModel.OnBringUpViewPreview += ViewModel_OnBringUpViewPreview;
      onlineVMClass.ViewModelClass.ViewModel.OnNavigateUrl += ViewModel_OnNavigateUrl;
      try
      {
        _mailboxforNavigatingAction = null;

        targetForAction.ExecuteNamedAction(actioncolname);
        if (_mailboxforNavigatingAction != null)
        {
          _buttonActionResult = HandleNavigateToView(_mailboxforNavigatingActionElem as IObject, false,
            _mailboxforNavigatingAction.BringUpViewModel_RuntimeName, _mailboxforNavigatingAction,
            onlineVMClass.ViewModelClass.ViewModel.GetIExternalVariableList(), false, onlineVMClass);
        }
        else if (!String.IsNullOrEmpty(_mailboxforNavigatingUrl))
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
    /// Each mailbox handler clears the other kind of target, so the last event raised during the
    /// action decides between URL and view navigation.
    /// </summary>
    private void ViewModel_OnNavigateUrl(object sender, OnNavigateUrlEventArgs e)
    {
      _mailboxforNavigatingAction = null;
      _mailboxforNavigatingActionElem = null;
      _mailboxforNavigatingUrl = e.TargetUrl;
      _mailboxforNavigatingUrlOpenNewTab = e.OpenNewTab;
    }

    private void ViewModel_OnBringUpViewPreview(object sender, OnBringUpViewPreviewEventArgs e)
    {
      _mailboxforNavigatingAction = e.AbstractAction;
      _mailboxforNavigatingActionElem = e.Element;
      _mailboxforNavigatingUrl = null;
    }

    /// <summary>
    /// Mailbox fields written by the two navigation handlers during ExecuteNamedAction and read by
    /// CallAbstractActionWatchForNavigation straight after it.
    /// </summary>
    private IElement _mailboxforNavigatingActionElem = null;
    private AbstractActionRuntime _mailboxforNavigatingAction = null;
    private string _mailboxforNavigatingUrl = null;
    private bool _mailboxforNavigatingUrlOpenNewTab = false;

    /// <summary>
    /// The VMClass that the current button or periodic action runs on;
    /// ViewModel_OnViewModelActionExecute takes the id and view name for WAct from it.
    /// </summary>
    private VMClass _actionTargetVMClass;
    /// <summary>
    /// Result produced inside an action execution; when it is non-null, Display, the periodic loop
    /// and WActInternal return it in place of their normal result.
    /// </summary>
    private ActionResult _buttonActionResult;

    /// <summary>
    /// Builds the redirect to Display with view and id, plus the stored paging and sort keys when
    /// keepPageAndSort is true. For example, view "Order", id "5" and a stored sort_Lines=Date give
    /// route values view=Order, id=5, sort_Lines=Date. Non-empty ModelState is saved to TempData so
    /// Display can restore the errors after the redirect.
    /// </summary>
    internal ActionResult RedirectDisplay(string inview, string inid, bool keepPageAndSort)
    {
      var routedict = new RouteValueDictionary();
      routedict.Add("view", inview);
      routedict.Add("id", inid);

      if (keepPageAndSort)
      {
        try
        {
          var setval = SessionVarsHandler.GetSessionValue(HttpContext.Session, "currentSortAndPageState",
            typeof (RouteValueDictionary));
          if (setval is RouteValueDictionary)
          {
            var setdict = setval as RouteValueDictionary;
            foreach (var valuePair in setdict)
            {
              // The prefix filter is repeated on read, so only paging and sort keys from that
              // session entry reach the route.
              if (valuePair.Key.StartsWith("gridpage_") || valuePair.Key.StartsWith("sort_") ||
                  valuePair.Key.StartsWith("sortdir_"))
                routedict.Add(valuePair.Key, valuePair.Value);
            }
          }
        }
        catch
        {
        }
      }
      if (ModelState.Count > 0)
        SetModelState(ModelState);

      return RedirectToAction(DisplayActionName, routedict);
    }

    private void SetModelState(ModelStateDictionary modelState)
    {
      // TempData holds the value only until it is read on a following request; passing null clears
      // the entry after Display has merged it.
      TempData["ModelState"] = modelState;
    }

    private ModelStateDictionary GetModelState()
    {
      // Returns null both when the key is missing and when it holds something other than a
      // ModelStateDictionary.
      if (TempData.ContainsKey("ModelState") && (TempData["ModelState"] is ModelStateDictionary))
      {
        return TempData["ModelState"] as ModelStateDictionary;
      }
      return null;
    }

    /// <summary>
    /// Navigation from a link: passes empty root id and view name, so any action that needs a
    /// nesting view or object has none.
    /// </summary>
    public ActionResult WActNav(string id, string actionref)
    {
      return WAct(id, actionref, "", "");
    }

    /// <summary>
    /// Used when a grid row is clicked for a context action; vartoset names the view-model variable
    /// that WActInternal sets to the clicked object.
    /// </summary>
    public ActionResult WActNavContext(string id, string actionref, string rootid, string viewname, string vartoset)
    {
      return WActInternal(id, actionref, rootid, viewname, false, null, vartoset);
    }
    /// <summary>
    /// Applies the posted values before running the action; when no view name is posted, the online
    /// view model's runtime name is used.
    /// </summary>
    [HttpPost]
    public ActionResult WAct([ModelBinder(typeof(VMClassBinder))]VMClass offlinevm, string id, string actionref, string rootid, string viewname)
    {
      var onlinevm = DoSubmit(offlinevm);
      if (viewname == null && onlinevm!=null)
        viewname = onlinevm.ViewModelClass.RuntimeName;
      return WActInternal(id, actionref, rootid, viewname, false, onlinevm, "");
    }

    public ActionResult WAct(string id, string actionref, string rootid, string viewname)
    {
      return WActInternal(id, actionref, rootid, viewname, false, null, "");
    }

    public ActionResult WActPartial(string id, string actionref, string rootid, string viewname, bool partial)
    {
      return WActInternal(id, actionref, rootid, viewname, partial, null, "");
    }



    /// <summary>
    /// Dispatches an action reference. An empty reference only re-shows the view or redirects.
    /// Otherwise it is matched in order: seek-more, multi-link/object/state navigation, single-link
    /// navigation, a model action by its unique name, and finally a placed button. Each branch sets
    /// returnableresult and returns, falling through to DoView only when nothing ran.
    /// </summary>
    private ActionResult WActInternal(string id, string actionref, string nestingrootid, string nestingname, bool partial, VMClass onlinevm, string vartosetWhenContextActionGridClick)
    {
      if (String.IsNullOrEmpty(actionref))
        return onlinevm != null ? DoView(partial, onlinevm, false) : RedirectDisplay(nestingname, nestingrootid, false);
      else
      {
        // rootview and rootid key the session variables saved after the action; a posted view
        // model overrides them with its own name and root object id.
        var rootview = nestingname;
        var rootid = nestingrootid;
        if (onlinevm != null)
        {
          rootview = onlinevm.ViewModelClass.RuntimeName;
          rootid = SafeIDForObject(onlinevm.ViewModelClass.ViewModel.RootObject);
        }

        var svc = EcoSpace.GetAsyncSupportService();
        ActionResult returnableresult = null;
        svc.PerformTaskAsyncWaitUntilFinished(() =>
        {
          try
          {
            AbstractActionRuntime actiontoperform = null;

            var nestingobj = ObjectForId(nestingrootid);  // This is the object containing the action
            var initialdobj = ObjectForId(id);            // This is the object to start with
            // A seek-more action changes the posted view model only, then stays on the same view
            // with page and sort kept.
            if (SeekMoreHelper.IsSeekMoreAction(actionref))
            {
              SeekMoreHelper.HandleSeekMoreAction(onlinevm, actionref);
              Commit();
              SaveVariablesToSessionState(rootview, rootid, onlinevm.Variables);
              returnableresult = HandleNavigateToView(nestingobj, true, nestingname, null, onlinevm.Variables, partial,
                onlinevm);
              return;
            }
            else if (actionref.StartsWith("MultiLink_") || actionref.StartsWith("Object_") || actionref.StartsWith("StateButtons_StateAndTriggers_"))
            {
              // For these prefixes actionref itself is the target view name, and the root
              // expression "self" makes the object given by id the new view's root.
              var magicconcreteclassaction = new ClassActionRuntime() { ViewModelRootObjectExpression = "self" };
              returnableresult = HandleNavigateToView(initialdobj, false, actionref, magicconcreteclassaction, null, partial,
                  onlinevm);
              return;
            }
            else if (actionref.StartsWith("SingleLink-"))
            {
              // "SingleLink-Customer" gives the link name "Customer" and the root expression
              // "self.Customer". "SingleLink-" gives "", which IsMemberName rejects, and
              // "SingleLink-a-b" takes only "a". The check keeps anything but a plain member name
              // out of the expression.
              var linkname = actionref.Split('-')[1];
              if (!IsMemberName(linkname))
                throw new Exception("Invalid link name in SingleLink action");
              var magicconcreteclassaction = new ClassActionRuntime() { ViewModelRootObjectExpression = "self." + linkname };
              returnableresult = HandleNavigateToView(initialdobj, false, actionref, magicconcreteclassaction, null, partial,
                  onlinevm);
              return;
            }
            else if (!actionref.StartsWith(RazorControlRenderer.PlacedButtonPrefix))
            {
              // The indexer throws for an unknown name; the null check below covers only a null
              // entry in the dictionary.
              actiontoperform = ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType()).AllActionsByUniqifiedName[actionref];
              OnActionAboutToBeExecuted(nestingname, onlinevm, actiontoperform);
              if (actiontoperform != null)
              {
                string actionname = actiontoperform.RuntimeName;
                IEcoObject icontext = null;
                // The evaluation context depends on the action kind: a context action runs on the
                // nesting object, a class action on the object given by id, and a global action on
                // none.
                if (actiontoperform is ContextActionRuntime)
                  icontext = nestingobj;
                if (actiontoperform is ClassActionRuntime)
                  icontext = initialdobj;
                if (actiontoperform is GlobalActionRuntime)
                  icontext = null;

                IExternalVariableList ob = null;
                if (actiontoperform is ContextActionRuntime)
                {
                  // A context action needs view variables. Without a posted view model, the
                  // nesting view is rebuilt, its session variables are loaded, and the named
                  // variable is set to the clicked object. The name is "" from every entry point
                  // except WActNavContext.
                  if (onlinevm == null)
                  {
                    onlinevm = CreateVMClassFromName(nestingname, nestingobj);

                    if (onlinevm == null)
                      onlinevm = CreateVMClassForAccessDenied();
                    ob = onlinevm.Variables;
                    LoadVariablesFromSessionStateIfAvailable(nestingname, nestingrootid, ob);
                    onlinevm.ViewModelClass.ViewModel.SetOclVariableValueFromName(vartosetWhenContextActionGridClick, initialdobj);
                  }
                  else
                    ob = onlinevm.Variables;

                }
                var actionsRuntime = ViewModelDefinitionsInApplication.GetActionsRuntime(EcoSpace.GetType());

                bool errornotsupported;
                ViewModel.Runtime.ViewModel viewModel = onlinevm == null ? null : onlinevm.ViewModelClass.ViewModel;
                // A disabled action ends with the access-denied result, not an error.
                bool enab = actiontoperform.Enable(EcoSpace, icontext, viewModel, out errornotsupported);
                if (!enab)
                {
                  var acr = GetAccessDeniedAction();
                  if (acr != null)
                    returnableresult = acr;
                  else
                  {
                    returnableresult = DoView(partial, CreateVMClassForAccessDenied(), false);
                  }

                  return;
                }
                else
                {

                  // An action that brings up a view navigates there at once; the commit, variable
                  // save and redirect below are skipped.
                  if (!String.IsNullOrEmpty(actiontoperform.BringUpViewModel_RuntimeName))
                  {
                    returnableresult = HandleNavigateToView(icontext, false, actiontoperform.BringUpViewModel_RuntimeName, actiontoperform, ob, partial, onlinevm);
                    return;
                  }
                  else
                    if (!String.IsNullOrEmpty(actiontoperform.ExecuteExpression))
                      EcoSpace.GetActionLanguageService().Execute(icontext, actiontoperform.ExecuteExpression, ob); //this may throw an exception

                  // After a plain executed action, the result is committed, the variables are
                  // stored under the root view and id, and the nesting view is re-shown with page
                  // and sort kept.
                  Commit();
                  SaveVariablesToSessionState(rootview, rootid, ob);
                  returnableresult = HandleNavigateToView(nestingobj, true, nestingname, null, null, partial, onlinevm);
                  return;
                }
              }
            }
            else
            {
              // A placed button reference has the form prefix.ButtonName, so "Prefix.Save" gives
              // "Save"; a reference without a dot throws here.
              var buttonname = actionref.Split('.')[1];
              if (String.IsNullOrEmpty(nestingname))
                throw new Exception("Can't have button unless you were in a view? Missing ViewName");
              if (onlinevm == null)
              {

                onlinevm = CreateVMClassFromName(nestingname, nestingobj);
                if (onlinevm == null)
                  onlinevm = CreateVMClassForAccessDenied();
                LoadVariablesFromSessionStateIfAvailable(nestingname, nestingrootid, onlinevm.Variables);
              }
              ViewModelColumn columnforaction = null;


              // Searches every class of the view model and stops at the first column with that
              // name, in the order of the dictionary's values.
              foreach (var viewModelClass in onlinevm.ViewModelClass.ViewModel.AllViewModelClasses.Values)
              {
                columnforaction = viewModelClass.ColumnFromName(buttonname);
                if (columnforaction != null)
                {
                  break;
                }
              }
              if (columnforaction == null)
              {
                // Something could not be found...
                returnableresult = DoView(partial, onlinevm, false);
                return;
              }
              // When the button belongs to a nested class, that class's current variable is set to
              // the nesting object, so the lookup below resolves to the clicked row.
              if (columnforaction.ViewModelClass != onlinevm.ViewModelClass)
                onlinevm.ViewModelClass.ViewModel.SetOclVariableValueFromName(columnforaction.ViewModelClass.NameOfCurrentVariable_Runtime(), nestingobj);

              VMClass containerclasstoperformon = onlinevm.GetvCurrentVMClassFromViewModelClass(columnforaction.ViewModelClass);
              if (containerclasstoperformon != null)
              {
                // The handler reroutes abstract-action button columns through WAct while the
                // button runs, and it is always detached in finally.
                onlinevm.ViewModelClass.ViewModel.OnViewModelActionExecute += ViewModel_OnViewModelActionExecute;
                try
                {
                  if (containerclasstoperformon.CanExecuteNamedAction(buttonname, true))
                  {
                    _actionTargetVMClass = containerclasstoperformon;
                    CallAbstractActionWatchForNavigation(onlinevm, buttonname, containerclasstoperformon);
                    // Navigation or a rerouted abstract action wins over the default commit and
                    // redisplay.
                    if (_buttonActionResult != null)
                    {
                      returnableresult = _buttonActionResult;
                      return;
                    }
                    Commit();
                    SaveVariablesToSessionState(rootview, rootid, onlinevm.Variables);
                    returnableresult = HandleNavigateToView(nestingobj, true, nestingname, null, onlinevm.Variables, partial, onlinevm);
                    return;
                  }
                }
                finally
                {
                  onlinevm.ViewModelClass.ViewModel.OnViewModelActionExecute -= ViewModel_OnViewModelActionExecute;
                }
              }
            }
            // Reached when the button cannot execute now, or the action lookup gave null; the view
            // is shown again unchanged.
            returnableresult = DoView(partial, onlinevm, false);
          }
          finally
          {
          }

        });
        return returnableresult;
      }

    }

    /// <summary>
    /// Hook for subclasses, called after the action is looked up and before the null check, so the
    /// action can be null here.
    /// </summary>
    protected virtual void OnActionAboutToBeExecuted(string viewName, VMClass onlineVMClass, AbstractActionRuntime action)
    {
    }

    /// <summary>
    /// Static map from view runtime name to controller name, shared by all instances of the closed
    /// type; DoView sends matching views to that controller's Navigate action.
    /// </summary>
    private static Dictionary<string, string> _viewControllerOverride = new Dictionary<string, string>();

    public static Dictionary<string, string> ViewControllerOverride
    {
      get { return _viewControllerOverride; }
    }

    /// <summary>
    /// Chooses how to show a view model: a controller override redirects with nodeid and viewname;
    /// partial renders "_GenericViewPartial" directly; otherwise the view model is shelved and the
    /// browser is redirected to Display.
    /// </summary>
    private ActionResult DoView(bool partial, VMClass onlineVMClass, bool keepPageAndSort)
    {
      if ((onlineVMClass.ViewModelClass != null) && _viewControllerOverride.ContainsKey(onlineVMClass.ViewModelClass.RuntimeName))
      {
        return RedirectToAction("Navigate", _viewControllerOverride[onlineVMClass.ViewModelClass.RuntimeName],
          new { nodeid = onlineVMClass.ThisAsExternalId, viewname = onlineVMClass.ViewModelClass.RuntimeName });
      }
      else if (partial)
        return PartialView("_GenericViewPartial", onlineVMClass);
      else
      {
        return RedirectDisplaySaveVMOnTempData(onlineVMClass, keepPageAndSort);
      }
    }



    protected string GetRoundTrippableViewName(VMClass vmc)
    {
      string runtimename = vmc.ViewModelClass.RuntimeName;
      // For all other views, we can be sure of called RedirectToAction for the target view, whereas the current view will use a complicated setup 
      // that includes an hhtp-post - without having checked if the view is "round-trippable" i.e. if RedirectDisplay would return the current view when
      // called with the view id of "vmc". ViewModelClass.Name is therfore used when MVCAutoForm is present as tag - giving the user the responsability
      // to use SaveToDefinedGetFromDefined - which would guaranty "round-trippability".
      if (!String.IsNullOrEmpty(((ViewModelElement)vmc.ViewModelClass).TaggedValues.ValueForTag("MVCAutoForm", "")))
        runtimename = vmc.ViewModelClass.Name;
      return runtimename;
    }

    private ActionResult RedirectDisplaySaveVMOnTempData(VMClass onlineVMClass, bool keeppageandsort)
    {
      // The shelf key is RuntimeName plus external id. When GetRoundTrippableViewName returns the
      // RuntimeName, the redirect's view and id rebuild the same key in OnActionExecuting, and
      // Display then takes the view model from UnshelvedVMClass.
      ShelveEcoSpace(onlineVMClass.ViewModelClass.RuntimeName + onlineVMClass.ThisAsExternalId, onlineVMClass);
      // This will be deserialized and read in the Display method later..
      string name = GetRoundTrippableViewName(onlineVMClass);
      return RedirectDisplay(name, onlineVMClass.ThisAsExternalId, keeppageandsort);
    }

    /// <summary>
    /// Staying on a view with an online view model only re-shows it, keeping page and sort.
    /// Otherwise the new root is computed, either by evaluating the action's root expression
    /// against the context or, when staying, from the context itself. Then the target view model is
    /// created, its on-show logic is run, it is marked for modality, committed and shown.
    /// </summary>
    private ActionResult HandleNavigateToView(IEcoObject context, bool stayOnView, string targetViewName, AbstractActionRuntime action, IExternalVariableList varsForOriginatingContext, bool partial, VMClass onlineVMClass)
    {
      if (stayOnView && (onlineVMClass != null))
      {
        return DoView(partial, onlineVMClass, true);
      }
      else
      {
        IElement newRootElement = null;
        if (!stayOnView)
        {
          if (action != null && !String.IsNullOrEmpty(action.ViewModelRootObjectExpression))
          {
            IAsyncSupportService r = EcoSpace.GetAsyncSupportService();
            r.PerformTaskAsyncWaitUntilFinished(() =>
            {
              // The root expression is evaluated with the originating variables, so for example
              // "self.Customer" on an order gives that order's customer as the new root.
              newRootElement = EcoSpace.GetActionLanguageService().Evaluate(context, action.ViewModelRootObjectExpression, varsForOriginatingContext);
            });
          }
          else
            newRootElement = null;
        }
        else
          newRootElement = context == null ? null : context.AsIObject();

        object newRootAsObject = null;
        if (newRootElement != null)
          newRootAsObject = newRootElement.AsObject;
        ActionResult res=null;

        IAsyncSupportService svc = EcoSpace.GetAsyncSupportService();
        svc.PerformTaskAsyncWaitUntilFinished(() =>
        {
          var onlineVMClassNew = CreateVMClassFromName(targetViewName, newRootAsObject); // This wil be the new class to shelf

          if (onlineVMClassNew != null)
          {
            if (!stayOnView && action != null && action.ViewModelExecuteExpressionOnShow != "")
            {
              // The on-show logic receives both the new view's variables and the originating ones,
              // along with the context object and the new root element.
              ActionOnShowHelper.CheckAndPerformOnShow(EcoSpace, action, onlineVMClassNew.Variables,
                varsForOriginatingContext, context == null ? null : context.AsIObject(), onlineVMClassNew.Element);
            }
            if (action != null && action.ViewModelIsModal && onlineVMClass!=null)
            {
              // Records the originating view, the context id and the action on the new view
              // model's Tag, so a later modal OK can return to that view and run that action.
              onlineVMClassNew.Tag = new ModalityCookie()
              {
                ContextView = onlineVMClass.ViewModelClass.RuntimeName,
                ContextId = SafeIDForObject(context),
                Action = action             // Use this to get the actionname so we can later call the action using "contextObjectName.actionName"
              };
            }
            // Same write rule as ModalOk: UpdateDatabase is called when Commit returns false.
            if (!Commit())
            {
              UpdateDatabase();
            }
            //Continue to new url
            // Instruct where you'd like the content to go.
            res = DoView(partial, onlineVMClassNew, false); // Create a new url and go there.
          }
          else
          {
            var acr = GetAccessDeniedAction();
            if (acr != null)
              res = acr;
            else
              res = DoView(partial, CreateVMClassForAccessDenied(), false);
          }
        });
        return res;
      }
    }

    // This is only if you navigationg to a viewmodel from a button inside the current view model
    protected void ViewModel_OnViewModelActionExecute(object sender, OnViewModelActionExecuteEventArgs eventArgs)
    {
      // A column that references an abstract action suppresses the standard run and goes through
      // WAct. It passes the target row's id as root id and the target class name as view name, and
      // the result goes into _buttonActionResult. A seek column without an expression runs the
      // session-backed search; any other column runs normally.
      if (eventArgs.ViewModelColumn.AbstractActionIdRef != null)
      {
        // This is a reference to an abstract action 
        eventArgs.ContinueWithStandardImplementation = false;
        string id = "";
        if (_actionTargetVMClass.Element is IEcoObject)
          id = SafeIDForObject(_actionTargetVMClass.Element as IEcoObject);
        _buttonActionResult = WAct("", eventArgs.ViewModelColumn.GetAbstractAction().UniqifiedName, id, _actionTargetVMClass.ViewModelClass.RuntimeName);
        return;
      }
      else if ( eventArgs.ViewModelColumn.IsSeekAction() && String.IsNullOrEmpty(eventArgs.ViewModelColumn.Expression))
      {
        HandleSearchAction(_actionTargetVMClass);
      }
      else
        eventArgs.ContinueWithStandardImplementation = true;
    }

    /// <summary>
    /// Overridable creation point; CreateVMClassFromName calls it for every view model it builds.
    /// </summary>
    protected virtual VMClass ReCreateVMClass(string viewmodelname, IEcoObject root)
    {
      return
        ViewModelHelper.CreateFromViewModelWithExtendedUIFunctions(viewmodelname, EcoSpace, root, false);
    }

    /// <summary>
    /// Accepts either a root object or an id string. A string is resolved first, and if
    /// SafeObjectForId hands the string back, a typed lookup through the view's class is tried. The
    /// access-group check then returns null on denial. Session variables for the view and root are
    /// loaded before the view model is returned.
    /// </summary>
    protected VMClass CreateVMClassFromName(string targetViewName, object targetViewRootObject)
    {
      EnsureEcoSpace(null);
      if (targetViewRootObject is string) //Always get the IEcoObjec here, requires no changes in calling code...
        targetViewRootObject = SafeObjectForId((string)targetViewRootObject);

      targetViewName = PlugPointForMVCAutoFormCreation(targetViewName,
        targetViewRootObject as IEcoObject);
      VMClass kls = ReCreateVMClass(targetViewName, targetViewRootObject as IEcoObject);
      var ro = targetViewRootObject as IEcoObject;
      // Only an id that is still an unresolved string is retried, with the view class as a type
      // hint; a failed lookup leaves the view model without a root.
      if ((ro == null) && (kls.ViewModelClass.IClass is IClass) && (targetViewRootObject is string))
      {
        if (targetViewRootObject is string)
        {
          try
          {
            ro =
              EcoSpace.ExternalIds.ObjectForUnkownId(targetViewRootObject as string,
                kls.ViewModelClass.IClass as IClass);
          }
          catch
          {
            ro = null;
          }
          if (ro != null)
            kls.Content = ro.AsIObject();
        }
      }
      bool haveaccess = kls.ViewModelClass.ViewModel.VisibleDueToAccessGroups(EcoSpace, ro==null? null: ro.AsIObject());

      if (!haveaccess)
      {
        return null;
      }
      else
      {
        // The session key uses SafeIDForObject, so a view without a root object object loads the
        // variables stored under "$null$".
        LoadVariablesFromSessionStateIfAvailable(targetViewName, SafeIDForObject(targetViewRootObject), kls.Variables);
        return kls;
      }
    }

    protected virtual string PlugPointForMVCAutoFormCreation(string targetViewName, IEcoObject ecoObject)
    {
      return targetViewName;
    }

    /// <summary>
    /// Wraps a failed creation in an exception whose message explains the AccessDenied view model
    /// that is required.
    /// </summary>
    protected VMClass CreateVMClassForAccessDenied()
    {
      try
      {
        return ViewModelHelper.CreateFromViewModelWithExtendedUIFunctions("AccessDenied", EcoSpace, null, false);
      }
      catch (Exception ex)
      {
        throw new Exception(
          "When using AccessGroup you must have a ViewModel named AccessDenied to be displayed when access is denied.",
          ex);
      }
    }

    /// <summary>
    /// Returning null makes callers render the AccessDenied view model; override it to redirect
    /// elsewhere.
    /// </summary>
    protected virtual ActionResult GetAccessDeniedAction()
    {
      return null;
    }

    /// <summary>
    /// Accepts only identifier-like names: "Customer_2" and "_x" pass, while "2nd", "a.b" and ""
    /// fail.
    /// </summary>
    private static bool IsMemberName(string name)
    {
      if (String.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_'))
        return false;
      return name.All(c => char.IsLetterOrDigit(c) || c == '_');
    }

    private string SafeIDForObject(object obj)
    {
      // Anything that is not an object in the space, null included, gets the "$null$" id, which is
      // the value used in session keys and routes.
      if (obj as IEcoObject == null)
        return "$null$";
      else
        return (obj as IEcoObject).ExternalId();
    }

    /// <summary>
    /// Derives the session key from the view model's root content and runtime name.
    /// </summary>
    protected void SaveVariablesToSessionState(VMClass result)
    {
      string roid = SafeIDForObject(result.Content);
      string name = result.ViewModelClass.RuntimeName;
      SaveVariablesToSessionState(name, roid, result.Variables);
    }

    /// <summary>
    /// Stores the variables under "variables;&lt;rootid&gt;;&lt;vmclassname&gt;". A single object
    /// becomes its external id, an object list becomes comma-joined ids with a trailing comma (two
    /// objects give "a,b,"), view-model references are skipped, and other values are stored as they
    /// are. A variable without an element stores null, and a repeated name keeps the last value.
    /// </summary>
    protected void SaveVariablesToSessionState(string vmclassname, string rootid, IExternalVariableList variablellist)
    {
      if (variablellist == null)
        return;
      var varliststruct = new WECPOFVarsForStoringInSessionState();

      foreach (IExternalVariable thevar in variablellist)
      {
        object valtostore = null;
        if (thevar.Element != null)
        {
          if (thevar.Element != null)
            valtostore = thevar.Element.AsObject;
          if (valtostore is ViewModelReferenceType)
          {
            continue; // No need. filter out
          }
          if (valtostore is IEcoObject)
          {
            valtostore = EcoSpace.GetExternalIdService().IdForObject(valtostore as IEcoObject);
          }
          else if (thevar.Element is IObjectList)
          {
            string w = "";
            foreach (IObject wo in thevar.Element as IObjectList)
            {
              w += wo.ExternalId() + ",";
            }
            valtostore = w;
          }
          else if (thevar.Name == "vVState")
          {
          }
        }
        if (varliststruct.Values.ContainsKey(thevar.Name))
          varliststruct.Values[thevar.Name] = valtostore;
        else
          varliststruct.Values.Add(thevar.Name, valtostore);
      }

      try
      {
        // A session failure is only written to the debug output, so the action itself still
        // succeeds.
        SessionVarsHandler.SetSessionValue(HttpContext.Session, "variables;" + rootid + ";" + vmclassname,
          varliststruct);
      }
      catch
      {
        Debug.WriteLine("SessionVarsHandle not available ");
      }
    }

    #region "Submit"
    ///<summary>
    ///This method is used for submitting views
    ///SubmitPartial -> partial view
    ///</summary>
    [HttpPost]
    public ActionResult SubmitPartial([ModelBinder(typeof(VMClassBinder))]VMClass offlinevm)
    {
      // Submits and renders the partial view, or re-renders the posted values if submitting fails.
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
    [HttpPost]
    public ActionResult Submit([ModelBinder(typeof(VMClassBinder))]VMClass offlinevm)
    {
      // Post/Redirect/Get: a successful submit is shelved and redirected with page and sort kept;
      // a failure renders the posted view model in ViewName.
      try
      {
        VMClass onlinevm = DoSubmit(offlinevm);
        return RedirectDisplaySaveVMOnTempData(onlinevm,true);
      }
      catch
      {
        return View(ViewName, offlinevm);
      }
    }

    protected VMClass DoSubmit(VMClass offlinevm)
    {
      // Edit mode, with no action columns run.
      return DoSubmit(offlinevm, false, DisplayModeEnum.Edit);
    }

    /// <summary>
    /// Rebuilds the online view model from the posted view name and id, then applies the posted
    /// values to it. With performActionsOnRootVMClass, root action columns before the first
    /// non-action column run before the values are applied, and later ones after. For example,
    /// [Prepare, Name, Save] runs Prepare, applies the values, then runs Save. Lock-style admin
    /// detail columns are skipped and do not end the first group.
    /// </summary>
    protected VMClass DoSubmit(VMClass offlinevm, bool performActionsOnRootVMClass, DisplayModeEnum displayMode)
    {
      // Step 1 - find objects: Online Object - The one corresponding to the HandleIncomingView - yes the one that exists online 
      //                        object created from MVC model binding
      VMClass onlinevm = null;
      EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(() =>
      {
        onlinevm = CreateVMClassFromName(GetRoundTrippableViewName(offlinevm), offlinevm.ThisAsExternalId);
        if (onlinevm != null)
        {
          onlinevm.ViewModelClass.ViewModel.DisplayMode = displayMode;
          var actioncolumns = new List<ViewModelColumn>();
          var notactioncolumns = new List<ViewModelColumn>();
          if (performActionsOnRootVMClass)
          {
            bool oktocollectallactions = false;
            foreach (var column in onlinevm.ViewModelClass.Columns)
            {
              // Collect ActionColumns until a NotAction occur.. Then 
              if (column.DetailAssociation != null && column.DetailAssociation.IsAdmin)
              {
                // eg. lock column
              }
              else
                if (column.IsAction)
                {
                  if (oktocollectallactions)
                    notactioncolumns.Add(column);
                  else
                    actioncolumns.Add(column);
                }
                else
                {
                  oktocollectallactions = true;                  
                }
            }
          }
          // Both lists stay empty when performActionsOnRootVMClass is false, so only the values
          // are applied.
          foreach (var viewModelColumn in actioncolumns)
          {
            if ((viewModelColumn.ViewModel.CanExecuteAction(viewModelColumn.ViewModelClass.RuntimeName, viewModelColumn.RuntimeName, new SubscriberPair(null, null))))
              viewModelColumn.ViewModel.ExecuteAction(viewModelColumn.ViewModelClass.RuntimeName, viewModelColumn.RuntimeName);
          }

          
          ViewModelHelper.ApplyValues(offlinevm, onlinevm, null);
          foreach (var viewModelColumn in notactioncolumns)
          {
            if ((viewModelColumn.ViewModel.CanExecuteAction(viewModelColumn.ViewModelClass.RuntimeName, viewModelColumn.RuntimeName, new SubscriberPair(null, null))))
              viewModelColumn.ViewModel.ExecuteAction(viewModelColumn.ViewModelClass.RuntimeName, viewModelColumn.RuntimeName);
          }

          // Commit and session-save failures are passed on to the caller, so a failed save is not
          // reported as saved.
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
          // Denied access returns the AccessDenied view model, so callers always get a view model
          // back.
          onlinevm = CreateVMClassForAccessDenied();
        }
      }
        );
      return onlinevm;
    }









    /// <summary>
    /// Returns the object for the id, or the id string itself when the lookup throws;
    /// CreateVMClassFromName treats a string result as unresolved and tries a typed lookup.
    /// </summary>
    private object SafeObjectForId(string thisAsExternalId)
    {
      IObject obj = null;
      try
      {
        EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskAsyncWaitUntilFinished(() =>
        {
          obj = EcoSpace.ExternalIds.ObjectForId(thisAsExternalId);
        });
        return obj;
      }
      catch
      {
        return thisAsExternalId;
      }
    }

    /// <summary>
    /// Handles the search action in MVC
    /// </summary>
    /// <param name="onlinevm"></param>
    private void HandleSearchAction(VMClass onlinevm)
    {
      // Search state lives in session under the view's runtime name: "<name>.searchbatch" holds
      // the batch counter and "<name>.oldseekvalues" the earlier seek values. ExecuteSearch
      // updates both through ref, with the fixed argument 20, and they are written back so the
      // next request continues from there.
      var viewmodelsToSearch = new List<ViewModel.Runtime.ViewModelClass>();
      int searchbatch = 0;
      if (SessionVarsHandler.GetSessionValue(HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".searchbatch", typeof (int)) is int)
        searchbatch = (int)SessionVarsHandler.GetSessionValue(HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".searchbatch", typeof(int));
      var tempvalues = new List<object>();
      var oldseekvalues = SessionVarsHandler.GetSessionValue(HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".oldseekvalues", typeof(List<object>));
      if (oldseekvalues is List<object>)
        tempvalues = oldseekvalues as List<object>;
      ViewModel.Runtime.SearchLogic.ExecuteSearch(onlinevm.Sp, onlinevm.ViewModelClass.ViewModel, ref searchbatch,
        ref tempvalues,
        out viewmodelsToSearch, 20, false);

      SessionVarsHandler.SetSessionValue(HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".searchbatch", searchbatch);
      SessionVarsHandler.SetSessionValue(HttpContext.Session, onlinevm.ViewModelClass.RuntimeName + ".oldseekvalues", tempvalues);
    }
    #endregion
  }
}
