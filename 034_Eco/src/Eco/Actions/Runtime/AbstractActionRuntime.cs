using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Framework.Impl.Frontside;
using Eco.Support;
using Eco.Persistence;
using Eco.ViewModel.Runtime;
using Eco.Persistence.Configuration;
using System;
using Eco.Actions.Runtime;
using Eco.Actions;
using System.Xml.Serialization;
using Eco.Logging;
using System.Xml.Linq;


namespace Eco.Actions.Runtime {
using ViewModel = Eco.ViewModel.Runtime.ViewModel;

/// <summary>
/// AbstractActionRuntime
/// </summary>
public class AbstractActionRuntime {
    public const string TV_HideOnDisable="HideOnDisable";

    private string _ModelName;
    /// <summary>
    /// The unique name of the Action 
    /// </summary>
    public string Name {
        get { return _ModelName; }
    }

    /// <summary>
    /// The name identifier of the Action (used as identifier)
    /// </summary>
    public string ModelName {
        get { return _ModelName; }
        set {  _ModelName = value; }
    }
    
    string _runtimeName;
    string _runtimeNameBasedOnName;
    /// <summary>
    /// The generated RuntimeName of the Action (used as identifier)
    /// </summary>
    public string RuntimeName { 
      get {
        // Cached per ModelName; a change to ModelName makes the next read rebuild the identifier.
        if(_runtimeNameBasedOnName==_ModelName)return _runtimeName;
          _runtimeNameBasedOnName=_ModelName;
          _runtimeName=Common.MapCharacters(_ModelName, IdentifierCharacterMode.StrictAscii);
        return _runtimeName;
      } 
    }

    /// <summary>
    /// Is the modifier key for shortcut: Windows key,  ShortcutKeyModifierWindows
    /// </summary>
    public bool ShortcutKeyModifierWindows {
        get;
        internal set;
    }

    /// <summary>
    /// The combinatinon ShortcutKeyModifierShift+ShortcutKeyModifierAlt+ShortcutKeyModifierControl+Char gives access to the action
    /// </summary>
    public string ShortcutKey {
        get;
        internal set;
    }

    /// <summary>
    /// Expression that passives the PS must evaluate, AFTER the action is done. Is setup from, by default ExecuteExpresssion, can be overriden in the ViewModel definition with EcoViewHandler sub tags  ExpressionCausingPassivation
    /// </summary>
    public string ExecuteExpression {
        get;
        internal set;
    }

    string _Presentation=null;
    string _OrgPresentation=null;
    /// <summary>
    /// The presentation of the action, what is displayed in lists 
    /// </summary>
    public string Presentation
    {
      get {
        // "<Name>" is replaced once and the result is stored, so later changes to ModelName are
        // not picked up; _OrgPresentation keeps the value that was set. A null presentation throws
        // here.
        if(_Presentation.Contains("<Name>"))
          _Presentation=_Presentation.Replace("<Name>",Eco.Framework.Impl.Frontside.Utils.DeCamelString(ModelName));
          return _Presentation; 
        }
      set {
        _OrgPresentation=value;
        _Presentation=value; 
        }
    }

    /// <summary>
    /// Gets the presentation with the translation path
    /// </summary>
    /// <param name="sp">The sp.</param>
    /// <returns></returns>
    public string GetPresentationWithTranslation(IEcoServiceProvider sp) {
        string s=Presentation;
        return Translate(sp,s);
    }

    string Translate(IEcoServiceProvider sp,string translateable) {
       if(sp==null)
         return translateable;
       var trans=sp.GetEcoService<Eco.Services.INorviRenUITranslation>();
       if(trans!=null)
         return trans.Translate(translateable);
       return translateable; 
    }

    /// <summary>
    /// Presentation based on ViewModel
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns></returns>
    public string PresentationBasedOnContext(IEcoObject obj) {
      // For an act-as proxy the label is resolved against the object that ExpressionActAs returns,
      // not the object shown.
      if(obj!=null&&this is ProxyActAsActionRuntime)
      {
        obj=obj.OclService().Evaluate(obj.AsIObject(),(this as ProxyActAsActionRuntime).ExpressionActAs)as IEcoObject;
      }
      string s=Presentation;
      // Translation is only attempted when there is an object, because the service provider comes
      // from it.
      if(obj!=null)
        s=GetPresentationWithTranslation(obj.ServiceProvider());
      return Utils.ResolveContextBasedPresentation(s,obj!=null?obj.AsIObject():null);
    }

    /// <summary>
    /// Custom compare of Action that compares based on SortKeyCombined
    /// </summary>
    /// <param name="x">The x MenuItem.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    public static int CompareAA(AbstractActionRuntime x, AbstractActionRuntime y) {
        // Both sides are resolved first, so proxies sort by the label and keys of their target
        // action.
        x=x.ResolvedAction();
        y=y.ResolvedAction();
        string xs=x.SortKeyCombined;
        string ys=y.SortKeyCombined;
        return xs.CompareTo(ys);
    }

    /// <summary>
    /// Sort key that combines    Eco.ModelTags.SortKey (// SortKey of exe group         ) // SortKey of current item#SortKey of exe group+MENU_DividerTag+item  #text
    /// </summary>
    /// <value>
    /// The sort key combined.
    /// </value>
    public string SortKeyCombined {
        get {
            string mseksk=SubMenuGroupSortKey;
            // With no menu group and no submenu sort key, the divider tag is used as the group
            // part. For example, tag "B", key "2" and label "Open" give "B#B#2#Open".
            if(string.IsNullOrEmpty(MenuGroup_Identity)&&string.IsNullOrEmpty(SubMenuGroupSortKey))
                mseksk=DividerGroupTag;
            return
                mseksk+ // SortKey of exe group different name for same guid
                "#"+
                DividerGroupTag  // SortKey of exe group different name for same guid
                +"#"+
                DividerGroupTagSortKey // SortKey of current item
                +"#"+
                Presentation // text
                ;
        }
    }

    private string GetAsStringValue(IEcoObject obj) {
        string r="";
        // Null or empty objects give "" so "<AsString>" is removed rather than left in place.
        if(obj==null)return r;
        if(obj.AsIObject()==null) return r;
        return obj.AsIObject().DefaultStringRepresentation;
    }

    /// <summary>
    /// Expression that controls Isenabled, Should be an OCL expression on the form self.someexpr, where self refers to the same object as in ViewModelRootObjectExpresion  not viewmodelisPopUp
    /// </summary>
    public string EnableExpression { get; set; }
    /// <summary>
    /// SortKey of current item
    /// </summary>
    public string DividerGroupTagSortKey { get; set; }

    /// <summary>
    /// The Guid of the Action
    /// </summary>
    public string Id {
        get;
        internal set;
    }

    /// <summary>
    /// Is the modifier key for shortcut:  Control,  ShortcutKeyModifierControl
    /// </summary>
    public bool ShortcutKeyModifierControl {
        get;
        internal set;
    }

    /// <summary>
    /// Expression yielding object whose PS is passed to viewmodel as rootobject
    /// </summary>
    public string ViewModelRootObjectExpression {
        get;set; 
    }
    /// <summary>
    /// Expression to execute after the ViewModel has been shown (PopUp only)
    /// </summary>
    public string ViewModelExecuteExpressionOnShow {
        get;
        internal set;
    }
    
    /// <summary>
    /// This into account as well with a sort order.Children in different SubmenuGroups but with the same name are considered to be the same group 
    /// </summary>
    public string SubMenuGroup {
        get;
        internal set;
    }

    /// <summary>
    /// Gets the sub menu group with translation.
    /// </summary>
    /// <param name="sp">The sp.</param>
    /// <returns></returns>
    public string GetSubMenuGroupWithTranslation(IEcoServiceProvider sp) {
        string s=SubMenuGroup;
        return Translate(sp,s);
    }

    /// <summary>
    /// Gets or sets the divider group tag
    /// </summary>
    /// <value>
    /// The divider group tag
    /// </value>
    public string DividerGroupTag { get; set; }
    /// <summary>
    /// Is the modifier key for shortcut:  The alt key, ShortcutKeyModifierAlt
    /// </summary>
    public bool ShortcutKeyModifierAlt {
        get;
        internal set;
    }
    /// <summary>
    /// This into account as well with a sort order. Children in different SubmenuGroups but with the same name are considered to be the same group
    /// </summary>
    public string SubMenuGroupSortKey { get; set; }

    /// <summary>
    /// Is the modifier key for shortcut:  Shift  is the modifier key, ShortcutKeyModifierShift
    /// </summary>
    public bool ShortcutKeyModifierShift {
        get;
        internal set;
    }

        /// <summary>
        /// Gets or sets name of a ViewModel that you should PopUp when executing this action
        /// </summary>
        public string BringUpViewModel_Identity { get; internal set; }
    /// <summary>
    /// Name of a ViewModel that you should PopUp when executing this action
    /// </summary>
    public string BringUpViewModel_Name { get; set; }

    /// <summary>
    /// Gets or sets the name of the ViewModelClass that identitfies the ViewModel
    /// </summary>
    public string BringUpViewModel_RuntimeName { get; set; }

        /// <summary>
        /// Gets or sets name of a Report that you should PopUp (show) when executing this action
        /// </summary>
        public string BringUpReport_Identity { get; internal set; }
    /// <summary>
    /// Name of a Report that you should PopUp (show) when executing this action
    /// </summary>
    public string BringUpReport_Name {
        get;
        internal set;
    }
        /// <summary>
        /// TaggedValues of the action
        /// </summary>
        public ITaggedValueCollection TaggedValues { get; internal set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether Presentation Systems should Save Automatically (if Binary viewmodel and EcoSpace persistent) after executing this binary ViewModel action.
    /// </summary>
    public bool AutoSave { get; internal set; }
    /// <summary>
    /// Gets a value indicating whether the Presentation should automatically attempt to save the last made changes before executing the navigate.
    /// </summary>
    public bool SaveBeforeNavigate { get; internal set; }
    /// <summary>
    /// Gets or sets a value indicating whether this ViewModel is a modal popup
    /// </summary>
    public bool ViewModelIsModal { get; set; }
    
    /// <summary>
    /// Gets a value indicating whether the action should pop up a ViewModel
    /// </summary>
    public bool ViewModelIsPopUp { get; internal set; }
    
    /// <summary>
    /// Expression that see if the Ok should be enabled
    /// </summary>
    public string ViewModelModalOkEnableExpression { get; set; }

    /// <summary>
    /// Expression that is exceuted last when Ok has been pressed
    /// </summary>
    public string ViewModelExecuteExpressionAfterModalOk {
        get;
        internal set;
    }

        /// <summary>
        /// A fixed action which is not defined in UML, but treated as an action in its own way by the UI
        /// </summary>
        public ExecuteFrameworkRuntimeActionRT ExecuteFrameworkRuntimeAction { get; set; }
    /// <summary>
    /// This can be set to the name of a group, supplying an ordering in menues 
    /// </summary>
    public string MenuGroup_Identity {
        get;
        internal set;
    }

    /// <summary>
     /// Presentationsystem specific name of symbol
    /// </summary>
    public string Symbol_Identity { get; internal set; }

    private string _AreYouSureQuestion;
    /// <summary>
    /// Gets the are you sure question.
    /// </summary>
    /// <value>
    /// The are you sure question.
    /// </value>
    public string AreYouSureQuestion {
      get { return _AreYouSureQuestion; }
      set { _AreYouSureQuestion = value; }
    }

    /// <summary>
    /// Gets the are you sure question translated.
    /// </summary>
    /// <param name="es">The es.</param>
    /// <returns></returns>
    public string GetAreYouSureQuestionWithTranslation(IEcoServiceProvider es) {
        string s=AreYouSureQuestion;
        return Translate(es,s);
    }

    /// <summary>
    /// Gets the are you sure question with context.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns></returns>
    public string AreYouSureQuestionWithContext(IEcoObject obj) {
      string s=_AreYouSureQuestion;
      // A null question throws here; only the raw text is used, without translation.
      if(s.Contains("<AsString>")) {
        s=s.Replace("<AsString>",GetAsStringValue(obj));
      }
      return s;
    }
    /// <summary>
    /// The verb to press if the action is to be executed
    /// </summary>
    public string AreYouSureExecuteVerb {
        get;
        internal set;
    }
    /// <summary>
    /// The verb to press if the action is not to be executed
    /// </summary>
    public string AreYouSureCancelVerb {
        get;
        internal set;
    }
    

	
    public string HintWhenDisabled {
        get;
        internal set;
    }
    

    public string HintWhenEnabled {
        get;
        internal set;
    }
    
    Type _accessgroupsInitiated;
    List<AccessGroupRuntime> _accessGroups;

    void EnsureInitOfAccessGroups(Type ecospaceType) {
        lock (this) {
            AbstractActionRuntime resolvedAction=ResolvedAction();
            // The list is rebuilt when the EcoSpace type changes, and it is always stored on the
            // resolved action, so proxies share their target's groups.
            if (resolvedAction._accessgroupsInitiated != ecospaceType) {
                resolvedAction._accessGroups=new List<AccessGroupRuntime>();
                resolvedAction._accessgroupsInitiated = ecospaceType;
                ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(ecospaceType);
                if(ar!=null) {
                    Dictionary<string,AccessGroupRuntime> dag=ar.AccessGroups;
                    foreach(AccessGroupRuntime ag in dag.Values) {
                        // An action belongs to every access group whose ActionIdRefs list holds
                        // its Id.
                        if(ag.ActionIdRefs.IndexOf(resolvedAction.Id) != -1) {
                            resolvedAction._accessGroups.Add(ag);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns if the Action is enabled, regarding AccessGroupIdRefs and AccessGroups with Null pattern
    /// </summary>
    /// <param name="es">The PS.</param>
    /// <returns>
    ///   <c>true</c> if [is enabled due to access groups] [the specified es]; otherwise, <c>false</c>.
    /// </returns>
    public bool EnableDueToAccessGroups(EcoSpace es) {
      lock (this) {
        EnsureInitOfAccessGroups(es.GetType());
        ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
        // With no actions runtime for this space the action is disabled.
        if(ar == null)return false;
        HashSet<string> agtargets = ar.TargetGroups;
        bool enab=true;
        bool hasVisibleAG=false;
        AbstractActionRuntime resolvedAction=ResolvedAction();
        var agsolvedaction=resolvedAction.GetAccessGroups(es.GetType());
        foreach(AccessGroupRuntime agrt in agsolvedaction) {
          // Groups that are already targets, that act as interest groups, or that do not use
          // IsEnabled are skipped. Any other group makes the result depend on at least one of
          // those groups being enabled.
          if(agrt.IsEnabledUsed && !agtargets.Contains(agrt.Name)&& !agrt.ActAsInterestGroup) {
            enab=false;
            hasVisibleAG=hasVisibleAG||agrt.IsEnabled(es);
            if(hasVisibleAG)break;
          }
        }
        // True when no constraining group applies, or when any constraining group is enabled.
        return hasVisibleAG|enab;
      }
    }

    /// <summary>
    /// Gets the self vm (ViewModel) enable due to access groups expression.
    /// </summary>
    /// <param name="es">The es.</param>
    /// <param name="vm">The vm.</param>
    /// <returns></returns>
    public string GetSelfVMEnbleDueToAccessGroupsExpression(EcoSpace es,ViewModel vm) {
      EnsureInitOfAccessGroups(es.GetType());
      ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType()); 
      if(ar == null)return "";
      HashSet<string> agtargets = ar.TargetGroups;
      bool enab = true;
      string expr = "";
      string comma = "";
      foreach(AccessGroupRuntime agrt in ResolvedAction().GetAccessGroups(es.GetType())) {
          // Only groups that are not already targets are listed. For example, groups A and B that
          // are not targets give "selfVM.AccessGroupsEnable('A,B')".
          if(!agtargets.Contains(agrt.Name)) {
              enab = false;
              expr = expr + comma + agrt.Name;
              comma = ",";
          }
      }
      // An empty string means no enable constraint from access groups.
      if(expr==""|enab)return "";
      return "selfVM.AccessGroupsEnable('"+expr+"')";
    }

    /// <summary>
    /// Returns if the Action is visible, regarding AccessGroupIdRefsVisible and given targetGroupsToConsider
    /// </summary>
    /// <param name="es">the PS</param>
    /// <returns></returns>
    public bool VisibleDueToAccessGroups(EcoSpace es) {
      ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
      if (ar != null)
        return VisibleDueToAccessGroups(es, ar.TargetGroups);
      // With no actions runtime for this space the action is hidden.
      return false;
    }
    /// <summary>
    /// Returns if the Action is visible, regarding AccessGroupIdRefsVisible and given targetGroupsToConsider
    /// </summary>
    /// <param name="es">The es  PS.</param>
    /// <param name="targetgroupsToConsider">The targetgroups to consider, can be names of Actasgroups or of AccessGroups</param>
    /// <returns>
    ///   <c>true</c> if [is visible due to access groups] [the specified es]; otherwise, <c>false</c>.
    /// </returns>

    public bool VisibleDueToAccessGroups(EcoSpace es, HashSet<string> targetgroupsToConsider) {
      List<AccessGroupRuntime> ags = ResolvedAction().GetAccessGroups(es.GetType());
      // This overload throws when there is no actions runtime for the space; the overload above
      // checks for that first.
      return ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType()).IsVisibleGivenListOfAccessGroups(es, ags, targetgroupsToConsider, false);
    }

    private void SubscribeToUsedAccessGroups(EcoSpace es, ISubscriber sub) {
      List<AccessGroupRuntime> ags = ResolvedAction().GetAccessGroups(es.GetType());
      foreach (AccessGroupRuntime agRuntime in ags) {
        agRuntime.AccessGroupAsSubscribablePublisher(es).AddSubscription(sub);
      }
    }
    /// <summary>
    /// Gets the access groups given a runtime type of a PS
    /// </summary>
    /// <param name="ecospaceType">Type of the PS</param>
    /// <returns></returns>
    
    public List<AccessGroupRuntime> GetAccessGroups(Type ecospaceType) {
      EnsureInitOfAccessGroups(ecospaceType);
      return ResolvedAction()._accessGroups;
    }
    
    /// <summary>
    /// Goes from curr and aa, to the root object  and to a new action rt acted upon. 
    /// </summary>
    /// <param name="curr">current object context</param>
    /// <param name="aa">Action Runtime - changed if you act as</param>
    /// <param name="vm">ViewModel performing viewmodel action</param>
    /// <returns></returns>
    public IEcoObject ResolveProxyActAsActionsRootObject(IEcoObject curr,ref AbstractActionRuntime aa,ViewModel vm) {
      if(aa is ProxyActAsActionRuntime) {
        if(curr!=null) {
          IExternalVariableList epm=null;
          if(vm!=null) epm=vm.GetIExternalVariableList();
          // The view model's external variables are passed so ExpressionActAs can refer to them.
          curr=curr.OclService().Evaluate(curr.AsIObject(),(aa as ProxyActAsActionRuntime).ExpressionActAs,epm)as IEcoObject;
        }
        aa=(aa as ProxyActAsActionRuntime).ClassActionRuntime;
      }
      return curr;
    }
    
    /// <summary>
    /// Returns if the Action is enabled.
    /// expressionroot should be null if the action is a ClassAction or one of the actions performed by the platform
    /// It expressionroot is not null, then the object will be subscribed to in the enableexpression
    /// </summary>
    /// <param name="es">the space to check the enable should be done in </param>
    /// <param name="expressionroot">for ModelAction this is the Object on which the action is to be performed, for ClassAction this is the Object whose UmlClass is the host of the Action. This object will be subscribed to if ok</param>
    /// <param name="vm">ViewModel performing viewmodel action</param>
    /// <param name="visible">a viewmodel element that takes this into account should do so</param>
    /// <returns>
    ///   <c>true</c> if the action should be enabled
    /// </returns>
    public bool Enable(EcoSpace es,IEcoObject expressionroot,ViewModel vm,out bool visible) {
      // Starts visible and enabled; any access-group, view model, framework-action or expression
      // check below can clear either. When a is null both stay true.
      visible=true;
      var a=this;
      // A ProxyActAsActionRuntime is swapped for its ClassActionRuntime and the root object is
      // moved through ExpressionActAs first, so every later check runs on the target action and
      // object.
      expressionroot=ResolveProxyActAsActionsRootObject(expressionroot,ref a,vm);
      bool enab=true;
      if(a!=null)
      {
        // Both access-group checks run before returning, so visible is correct even when the
        // action is only disabled.
        if(!a.EnableDueToAccessGroups(es))enab=false;
        if(!a.VisibleDueToAccessGroups(es))visible=false;
        var sb=es.GetEcoService<IAutoSubscriptionService>().ActiveSubscriber;
        // Subscribing to every used access group, even when the result is false, makes the active
        // subscriber re-run this check when group membership changes.
        if(sb!=null)a.SubscribeToUsedAccessGroups(es,sb);
        if(!enab||!visible)return false;
        if(vm!=null&&(!vm.EnableDueToAccessGroups(es)||!vm.VisibleDueToAccessGroups(es,null)))return false;
        if(vm!=null&&!vm.IsStillActive())
          return false;
        EcoSupport.TraceLogConditional(Eco.Logging.EcoLogSwitches.LogActionEnable,a.RuntimeName,"Eco.Ocl.ActionEnable");

        // Built-in framework actions ignore EnableExpression; each case returns its own answer.
        // DoModalOk with no delegate, and unknown values, fall through to the expression checks.
        switch(a.ExecuteFrameworkRuntimeAction) { // these actions area special case.
          case ExecuteFrameworkRuntimeActionRT.Save:
            return es.GetEcoService<IPersistenceService>().IsPersistent
              &&es.GetEcoService<IDirtyListService>().HasDirtyObjects()
              ;
          case ExecuteFrameworkRuntimeActionRT.Exit:
            Func<bool> isExitEnabled= es.GetEcoService<IGlobalActionAndAccessGroupService>().IsExitEnabled;
            if(isExitEnabled!=null)
              return isExitEnabled();
            // With no IsExitEnabled delegate registered, Exit is disabled.
            return false;
          case ExecuteFrameworkRuntimeActionRT.Redo:
            enab=false;
            // Only the last entry of RedoList is tested with CanRedoBlock; an empty list gives i =
            // -1 and leaves redo disabled.
            int i=es.GetEcoService<IUndoService>().RedoList.Count-1;
            if(i>=0)enab=es.GetEcoService<IUndoService>().CanRedoBlock(es.GetEcoService<IUndoService>().RedoList[es.GetEcoService<IUndoService>().RedoList.Count-1].Name);
            return enab;
          case ExecuteFrameworkRuntimeActionRT.Undo:
            Func<bool> isUndoEnabled= es.GetEcoService<IGlobalActionAndAccessGroupService>().IsUndoEnabled;
            if(isUndoEnabled!=null)
              return isUndoEnabled();
            return false;
          case ExecuteFrameworkRuntimeActionRT.Refresh:
            return es.GetEcoService<IPersistenceService>().SupportsSync;
          case ExecuteFrameworkRuntimeActionRT.DoModalOk:
            Func<bool> isModalOkEnabled= es.GetEcoService<IGlobalActionAndAccessGroupService>().IsModalOkEnabled;
            if(isModalOkEnabled!=null)
              return isModalOkEnabled();
            break;
          case ExecuteFrameworkRuntimeActionRT.ReadOnlyModeToggle:
            // ReadOnlyModeToggle needs a view model; without one it is disabled.
            if(vm==null)return false;
            return vm.GetReadOnlyModeIfExists();
          default:
              break;
        }

        IClass cl=null;
        IExternalVariableList epm=null;
        if(vm!=null)epm=vm.GetIExternalVariableList();
        // A ContextActionRuntime is evaluated against the view model root, replacing any
        // expressionroot passed in.
        if((a is ContextActionRuntime )&& vm!=null)
        {
          expressionroot=vm.RootObject;
          cl=vm.RootViewModelClass.IClass as IClass;
        }
        // From here this flag means "enabled so far"; at this point it is always true, and it
        // becomes the final enab.
        bool allowSubscribeOnExpressionRoteAndEffectingModel=enab;
        if(a is ClassActionRuntime)
        {
          // With no object, a ClassActionRuntime falls back to its class for the read-only check
          // and is disabled, except for the navigate pseudo action.
          if(expressionroot==null||expressionroot.IsNull())
          {
            cl=(a as ClassActionRuntime).ClassToPerformActionOnIClass(es.TypeSystem);
            allowSubscribeOnExpressionRoteAndEffectingModel=false;
            if(a.Name=="PseudoTempActionForNavigate")
              allowSubscribeOnExpressionRoteAndEffectingModel=true;
          }
          else
          {
            cl=expressionroot.AsIObject()?.UmlClass; 
          }
        }

        if(expressionroot!=null&&vm!=null){
          var sb2=es.GetEcoService<IAutoSubscriptionService>().ActiveSubscriber;
          if(sb2!=null)
            vm.RootHandle.SubscribeToElement(sb2);
        }

        // The read-only expression is evaluated and subscribed to only when the action's
        // expressions may change persisted data; a true result disables the action.
        if((vm!=null&&cl!=null)&&!string.IsNullOrEmpty(vm.ExternalExpressionForReadOnly)&&allowSubscribeOnExpressionRoteAndEffectingModel)
        { // what has effect on this expression should ONLY be subscribed to if the expression maight be used. Like if another action can chose "readonly" ECOF-217

          if(GetExpressionWillEffectPersistentData(vm.EcoServiceProvider,cl,epm))
          {
            var sb2=es.GetEcoService<IAutoSubscriptionService>().ActiveSubscriber;
            var s = es.OclService().EvaluateAndSubscribe(null, epm, vm.ExternalExpressionForReadOnly,sb2,sb2);//added vm.ExternalExpressionForReadOnly evaluation ECOF-142
            object o=s.AsObject;
            if(o is bool&&(bool)o)
              allowSubscribeOnExpressionRoteAndEffectingModel=false;
            else
              allowSubscribeOnExpressionRoteAndEffectingModel=true;
          }
        }


        // A non-bool or null result disables the action, and so does any exception during
        // evaluation.
        if(!string.IsNullOrEmpty(a.EnableExpression)&&allowSubscribeOnExpressionRoteAndEffectingModel) {
          try {
            var sb2=es.GetEcoService<IAutoSubscriptionService>().ActiveSubscriber;
            var s = es.OclService().EvaluateAndSubscribe(expressionroot!=null?expressionroot.AsIObject():null
              , epm,
              a.EnableExpression, sb2,sb2);
            object o=s.AsObject;
            if(o is bool&&(bool)o)
              allowSubscribeOnExpressionRoteAndEffectingModel=true;
            else
              allowSubscribeOnExpressionRoteAndEffectingModel=false;
            if(a is ClassActionRuntime)
            {
              // expressionroot is read here without a null check; the catch below turns any
              // exception into a disabled action.
              visible=(a as ClassActionRuntime).ShouldActionBeVisibleBasedOnCurrentStateAndTriggerAvailability(expressionroot.AsIObject());

              // A ClassAction on a deleted object stays disabled even when its expression says
              // true.
              if(allowSubscribeOnExpressionRoteAndEffectingModel) allowSubscribeOnExpressionRoteAndEffectingModel=!expressionroot.AsIObject().Deleted;  // when a ClassAction is triggered dynamic on a deleted object (self refering) enable should be false
            }
          }
          catch {
            allowSubscribeOnExpressionRoteAndEffectingModel=false;
          }
        }
        enab=allowSubscribeOnExpressionRoteAndEffectingModel;
        if(!enab) {
          // The global setting hides every disabled action; otherwise only actions tagged
          // HideOnDisable are hidden.
          if(es.GetEcoService<INorviRenMiscSettings>()?.GlobalHideActionOnDisable??false) {
            visible=false;
          }
          else {
            if(a.TaggedValues.ValueForTagBoolean(TV_HideOnDisable,false))
              visible=false;
          }

        }
      }
      return enab;
    }

    public string OnlyInThis {
        get;
        internal set;
    }

    /// <summary>
    /// Resolves the action Runtime into a good Action runtime, most have no effect,  (not actAs actions)
    /// </summary>
    /// <returns></returns>
    public virtual AbstractActionRuntime ResolvedAction() {
      return this;
    }

    /// <summary>
    ///  the Name made unique for overriding
    /// </summary>
    public string UniqifiedName { get; set; }

    /// <summary>
    /// For debug - the XElement that makes up this action. You can go to this xelemnt, by doing   Debug=>Windows=>Immediate => typing XElementRef and pressing enter
    /// </summary>
    public XElement XElementRef { get; internal set; }

    bool _ExpressionWillEffectPersistentDataIsInit;
    bool _ExpressionWillEffectPersistentData;

    /// <summary>
    /// Gets the guess will or will not this expression effect persistent data.
    /// </summary>
    /// <param name="sp">The service provider. used for PathToViewModelAdapter </param>
    /// <param name="umlclass">The uml class.</param>
    /// <param name="variables">The variables.</param>
    /// <returns></returns>
    public bool GetExpressionWillEffectPersistentData(IEcoServiceProvider sp,IClass umlclass,IExternalVariableList variables) {
      // Proxies delegate to their target, so the cached answer lives on the resolved action.
      if(this is ProxyActAsActionRuntime) {
        return ResolvedAction().GetExpressionWillEffectPersistentData(sp,umlclass,variables);
      }
      // Computed once per instance and then cached for good; later calls ignore their umlclass and
      // variables arguments.
      if(!_ExpressionWillEffectPersistentDataIsInit) {
          _ExpressionWillEffectPersistentDataIsInit=true;
          // Defaults to true when no class is given, so the read-only check stays in force when
          // unsure.
          _ExpressionWillEffectPersistentData=true;
          string derivedprop=TaggedValues?.ValueForTag("WillEffectPersistedDataOverrideValue","none");
          // The WillEffectPersistedDataOverrideValue tag set to "true" or "false", in any letter
          // case, overrides the analysis.
          if(derivedprop!=null&&
            (derivedprop.ToLower()=="true"||derivedprop.ToLower()=="false"))
          { // no need for calculation - set by user
            _ExpressionWillEffectPersistentData=derivedprop.ToLower()=="true";
            return _ExpressionWillEffectPersistentData;
          }
          if(umlclass != null) {
              _ExpressionWillEffectPersistentData=false;
              if(!string.IsNullOrEmpty(ExecuteExpression))
                _ExpressionWillEffectPersistentData=ViewModel.WillThisExpressionEffectPersistentData(sp,umlclass,variables,ExecuteExpression,true);
              if(!_ExpressionWillEffectPersistentData&&!string.IsNullOrEmpty(ViewModelRootObjectExpression))
                _ExpressionWillEffectPersistentData=ViewModel.WillThisExpressionEffectPersistentData(sp,umlclass,variables,ViewModelRootObjectExpression,true);
              // For a modal popup, the after-Ok expression is analysed with the popup's variables
              // prefixed "vModalResult_" plus the caller's variables.
              if(ViewModelIsModal&&!string.IsNullOrEmpty(this.BringUpViewModel_RuntimeName)&&!_ExpressionWillEffectPersistentData&&!string.IsNullOrEmpty(ViewModelExecuteExpressionAfterModalOk)) {
                IModifiableVariableList prepeek=ViewModelDefinitionsInApplication.ViewModelFromName(this.BringUpViewModel_RuntimeName,sp.GetEcoService<IEcoSpaceService>() as EcoSpace).GetPrePeekOfVariables(sp);
                IModifiableVariableList pm=sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
                foreach(IExternalVariable prepeekv in prepeek) {
                  IElement e=sp.GetEcoService<IVariableFactoryService>().CreateVariable(prepeekv.StaticUmlType);
                  pm.Add("vModalResult_"+prepeekv.Name,e);
                }
                // Caller variables are added after the modal result variables.
                if(variables!=null) {
                  foreach(IExternalVariable v in variables) {
                    pm.Add(v);
                  }
                }
                _ExpressionWillEffectPersistentData=ViewModel.WillThisExpressionEffectPersistentData(sp,umlclass,pm,ViewModelExecuteExpressionAfterModalOk,true);
              }
            }
      }
        return _ExpressionWillEffectPersistentData;
    }
  }
}
