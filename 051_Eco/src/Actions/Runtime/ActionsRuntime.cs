/*
 * Keeps an application's action definitions in four lists: global, context, class and class-drag
 * actions. Alongside them it holds menu groups, symbols, access groups, installed target groups,
 * and style and theme color tables that are created on first use. After the lists are filled, or
 * another instance is merged in, FixUpAfterLoad copies menu group names onto actions and rebuilds
 * the lookups by identity and by unique name. GetActionsBasedOnViewModelClass picks the class and
 * context actions that apply to a view model class and adds proxies for act-as actions.
 * IsVisibleGivenListOfAccessGroups combines target, ordinary and interest access groups into one
 * visibility answer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.EcoProgramming.AML;
using Eco.Services;
using Eco.Handles;
using Eco.GetTextDomain;

#pragma warning disable 1591, 659

namespace Eco.Actions.Runtime
{
  public class ActionsRuntime
  {
    /// <summary>
    /// Starts as null and is created by GetOrCreateStyleDefinitionRuntime, so
    /// StyleDefinitionRuntimeDictionary can return null before the first style is requested.
    /// </summary>
    Dictionary<string,Eco.Actions.Runtime.StyleDefinitionRuntime> _StyleDefinitionRuntimeDictionary = null;
    /// <summary>
    /// Created on first read of StyleDefinitionRuntimeThemeColorDictionary, so that property never
    /// returns null.
    /// </summary>
    Dictionary<string, StyleDefinitionRuntimeThemeColor> _StyleDefinitionRuntimeThemeColorDictionary = null;
    List<Eco.Actions.Runtime.GlobalActionRuntime> _GlobalActions = new List<Eco.Actions.Runtime.GlobalActionRuntime>();
    List<Eco.Actions.Runtime.ContextActionRuntime> _ContextActions = new List<Eco.Actions.Runtime.ContextActionRuntime>();
    List<Eco.Actions.Runtime.ClassActionRuntime> _ClassActions = new List<Eco.Actions.Runtime.ClassActionRuntime>();
    List<Eco.Actions.Runtime.ClassActionRuntime> _ClassDragActions = new List<Eco.Actions.Runtime.ClassActionRuntime>();
    Dictionary<string,Eco.Actions.Runtime.MenuGroupRuntime> _MenuGroups = new Dictionary<string,Eco.Actions.Runtime.MenuGroupRuntime>();
    Dictionary<string,Eco.Actions.Runtime.SymbolRuntime> _Symbols = new Dictionary<string,Eco.Actions.Runtime.SymbolRuntime>();
    Dictionary<string,Eco.Actions.Runtime.AccessGroupRuntime> _AccessGroups = new Dictionary<string,Eco.Actions.Runtime.AccessGroupRuntime>();
    /// <summary>
    /// In this class only Merge adds to this index; when two groups share a Name, the first one
    /// added stays.
    /// </summary>
    Dictionary<string, Eco.Actions.Runtime.AccessGroupRuntime> _AccessGroupsByName = new Dictionary<string, Eco.Actions.Runtime.AccessGroupRuntime>();
    /// <summary>
    /// Rebuilt by FixUpAfterLoad; when several actions share an Id, the first in the order global,
    /// context, class, drag is the one kept.
    /// </summary>
    Dictionary<string,Eco.Actions.Runtime.AbstractActionRuntime> _AllActionsByIdentity = new Dictionary<string,AbstractActionRuntime>();
    /// <summary>
    /// Keys are an action's RuntimeName plus an optional numeric suffix, assigned by
    /// FixUpAfterLoad.
    /// </summary>
    Dictionary<string, Eco.Actions.Runtime.AbstractActionRuntime> _AllActionsByUniqifiedName = new Dictionary<string, AbstractActionRuntime>();
    /// <summary>
    /// Names of access groups accepted by InstallTargetGroup; they drive both target-group
    /// filtering and the exemption in the visibility check.
    /// </summary>
    HashSet<string> _targetGroups = new HashSet<string>();

    public ActionsRuntime()
    {
    }
    public List<GlobalActionRuntime> GlobalActions 
    {
      get { return _GlobalActions; }
    }
    public List<ContextActionRuntime> ContextActions 
    {
      get { return _ContextActions; }
    }
    public List<ClassActionRuntime> ClassActions 
    {
      get { return _ClassActions; }
    }
    public List<ClassActionRuntime> ClassDragActions
    {
      get { return _ClassDragActions; }
    }

    public Dictionary<string, MenuGroupRuntime> MenuGroups
    {
      get { return _MenuGroups; }
    }
    public Dictionary<string, SymbolRuntime> Symbols 
    {
      get { return _Symbols; }
    }
    public Dictionary<string, AccessGroupRuntime> AccessGroups 
    {
      get { return _AccessGroups; }
    }

    public Dictionary<string, AccessGroupRuntime> AccessGroupsByName
    {
      get { return _AccessGroupsByName; }
    }

    public Dictionary<string, AbstractActionRuntime> AllActionsByIdentity 
    {
      get { return _AllActionsByIdentity; }
    }
    public Dictionary<string, AbstractActionRuntime> AllActionsByUniqifiedName 
    {
      get { return _AllActionsByUniqifiedName; }
    }

    /// <summary>
    /// Both indexes are cleared first, so calling this again after lists change gives a full
    /// rebuild rather than stale entries.
    /// </summary>
    internal void FixUpAfterLoad()
    {
      this._AllActionsByIdentity.Clear();
      this._AllActionsByUniqifiedName.Clear();
      foreach (AbstractActionRuntime aa in this.GlobalActions)
      {
        ResolveMenuGroupForOneAction(aa);
        if (!(this._AllActionsByIdentity.ContainsKey(aa.Id))) this._AllActionsByIdentity.Add(aa.Id, aa);
      }
      foreach (AbstractActionRuntime aa in this.ContextActions)
      {
        ResolveMenuGroupForOneAction(aa);
        if (!(this._AllActionsByIdentity.ContainsKey(aa.Id))) this._AllActionsByIdentity.Add(aa.Id, aa);
      }
      foreach (AbstractActionRuntime aa in this.ClassActions)
      {
        ResolveMenuGroupForOneAction(aa);
        if (!(this._AllActionsByIdentity.ContainsKey(aa.Id))) this._AllActionsByIdentity.Add(aa.Id, aa);
      }
      foreach (AbstractActionRuntime aa in this.ClassDragActions)
      {
        // Drag actions are indexed but skip menu group resolution, so their SubMenuGroup fields
        // are not set here.
        if (!(this._AllActionsByIdentity.ContainsKey(aa.Id))) this._AllActionsByIdentity.Add(aa.Id, aa);
      }
      // Gives each indexed action a unique key by appending 1, 2, … to its RuntimeName in the
      // identity dictionary's enumeration order. For example, three actions named Save become
      // Save, Save1 and Save2. An action actually named Save1 that comes after them finds Save1
      // taken and becomes Save11.
      foreach (AbstractActionRuntime aa in this._AllActionsByIdentity.Values)
      {

        string runtimeNameOfAction = aa.RuntimeName;
        int next = 0;
        string textToIndex = "";
        while (this._AllActionsByUniqifiedName.ContainsKey(runtimeNameOfAction + textToIndex))
        {
          next++;
          textToIndex = next.ToString();
        }
        this._AllActionsByUniqifiedName.Add(runtimeNameOfAction + textToIndex, aa);
        // Stored back on the action so code holding an action can find its key in
        // AllActionsByUniqifiedName.
        aa.UniqifiedName = runtimeNameOfAction + textToIndex;
      }

    }
    /// <summary>
    /// Action lists are appended without duplicate checks; actions with the same Id collapse only
    /// in the identity index. For menu and access groups, this instance's entry wins on a key
    /// clash, and the other's entry is dropped.
    /// </summary>
    public void Merge(ActionsRuntime other)
    {
      this.GlobalActions.AddRange(other.GlobalActions);
      this.ContextActions.AddRange(other.ContextActions);
      this.ClassActions.AddRange(other.ClassActions);
      this.ClassDragActions.AddRange(other.ClassDragActions);
      foreach (var item in other.MenuGroups)
      {
        if (!(this.MenuGroups.ContainsKey(item.Key)))
        {
          this.MenuGroups.Add(item.Key, item.Value);
        }
      }
      foreach (var item in other.AccessGroups)
      {
        if (!(this.AccessGroups.ContainsKey(item.Key)))
        {
          this.AccessGroups.Add(item.Key, item.Value);
          if (!this.AccessGroupsByName.ContainsKey(item.Value.Name))
            this.AccessGroupsByName.Add(item.Value.Name, item.Value);
        }
      }
      // Without this, the merged actions would be missing from both indexes and would lack their
      // submenu names.
      FixUpAfterLoad();
    }
    /// <summary>
    /// Leaves SubMenuGroup and SubMenuGroupSortKey untouched when the action has no menu group
    /// identity or the identity is not in MenuGroups.
    /// </summary>
    private void ResolveMenuGroupForOneAction(AbstractActionRuntime aa)
    {
      MenuGroupRuntime mg;
      if (aa.MenuGroup_Identity != null)
        if (this.MenuGroups.TryGetValue(aa.MenuGroup_Identity, out mg))
        {
          aa.SubMenuGroup = mg.Name;
          aa.SubMenuGroupSortKey = mg.SortKey;
        }
    }

    /// <summary>
    /// Walks from iClass up the SuperClass chain, keyed by class Name, so a Car whose superclass is
    /// Vehicle yields Car and Vehicle. A null class gives an empty dictionary. Two classes with the
    /// same Name in one chain would make Add throw.
    /// </summary>
    public Dictionary<string, IClass> OkClasses(IClass iClass)
    {
      Dictionary<string, IClass> classTypes = new Dictionary<string, IClass>();
      for (IClass currType = iClass; currType != null; currType = currType.SuperClass)
      {
        classTypes.Add(currType.Name, currType);
      }
      return classTypes;
    }
    /// <summary>
    /// The class to match comes from vc.IClass, but a non-null target object's runtime class
    /// replaces it so that subclass actions apply. Context actions and opt-outs are handled by
    /// GetActionsBasedOnClass.
    /// </summary>
    public List<AbstractActionRuntime> GetActionsBasedOnViewModelClass(ViewModelClass vc,Eco.ObjectRepresentation.IEcoObject optionalTargetToHandleSubClassActions)
    {
      IClass typetotarget = null;
      if (vc != null)
        typetotarget = vc.IClass as IClass;
      if (optionalTargetToHandleSubClassActions != null && optionalTargetToHandleSubClassActions.AsIObject() != null)
        typetotarget = optionalTargetToHandleSubClassActions.AsIObject().UmlClass;

      // For a tuple type with no other class found, the first structural feature whose type is a
      // class is used instead.
      if (typetotarget == null && vc != null && vc.IClass is Eco.UmlRt.ITupleType)
      {
        foreach (var itm in (vc.IClass as Eco.UmlRt.ITupleType).AllStructuralFeatures)
        {
          if (itm.Type_ is Eco.UmlRt.IClass)
          {
            typetotarget = itm.Type_ as Eco.UmlRt.IClass;
            break;
          }
            
        }
      }
      var alist = GetActionsBasedOnClass(typetotarget, vc, optionalTargetToHandleSubClassActions,false);
      // Act-as needs an expression, a service provider and a target object; without all of these
      // the first list is returned unchanged.
      if (vc != null && !string.IsNullOrEmpty(vc.ExpressionActAsForActions) && vc.ViewModel != null && vc.ViewModel.EcoServiceProvider != null && optionalTargetToHandleSubClassActions != null)
      {
        // The OCL expression is evaluated on the target, and its result, if it is an object,
        // supplies a second class whose class actions are gathered with context actions excluded.
        var oneEcoValue = vc.ViewModel.EcoServiceProvider.GetOclService().Evaluate(optionalTargetToHandleSubClassActions, vc.ExpressionActAsForActions) as Eco.ObjectRepresentation.IEcoObject;
        if (oneEcoValue != null)
        {
          var blist = GetActionsBasedOnClass(oneEcoValue.AsIObject().UmlClass,vc, oneEcoValue,true);
          if (blist.Count > 0)
          {
            
            foreach (var one in blist)
            {
              // An action already found for the view model class itself is not offered a second
              // time as a proxy.
              if (alist.Contains(one))
                continue;
              if (one is ClassActionRuntime)
                alist.Add(new ProxyActAsActionRuntime(one as ClassActionRuntime, vc.ExpressionActAsForActions));
            }
          }
        }
      }

      return alist;
    }

    /// <summary>
    /// Returns an empty list for a null class. Otherwise it collects class actions for the class or
    /// any superclass, then, unless this is an act-as run, context actions for vc, and finally
    /// drops vc's opt-outs.
    /// </summary>
    private List<AbstractActionRuntime> GetActionsBasedOnClass(Eco.UmlRt.IClass typetotarget,  Eco.ViewModel.Runtime.ViewModelClass vc, Eco.ObjectRepresentation.IEcoObject optionalTargetToHandleSubClassActions,bool thisTheIsActAsRun)
    {
      var actionsForThis = new List<AbstractActionRuntime>();
      if (typetotarget == null)
        return actionsForThis;
      // Set when vc is the root class of a view model that does not require a root object; class
      // actions are then left out for that root.
      bool skipClassActionBecauseshouldBeRenderOnceEvenIfTheViewModelIsDuplicatedInSeveralColumnsTest = false;
      if (vc != null && vc.ViewModel != null)
        if (vc == vc.ViewModel.RootViewModelClass)
          if (!vc.ViewModel.RequiresRootObject)
          {
            skipClassActionBecauseshouldBeRenderOnceEvenIfTheViewModelIsDuplicatedInSeveralColumnsTest = true;
          }

      if (!skipClassActionBecauseshouldBeRenderOnceEvenIfTheViewModelIsDuplicatedInSeveralColumnsTest)
      {
        // Create type hierarchy list to be able to handle inheritance
        var OkClassesForThisTypeToTarget = OkClasses(typetotarget);
        foreach (var item in this.ClassActions)
        {
          // Matching is by class name against the superclass chain, so an action defined on
          // Vehicle is offered for Car.
          if (!string.IsNullOrEmpty(item.ClassToPerformActionOn_Name))
            if (OkClassesForThisTypeToTarget.ContainsKey(item.ClassToPerformActionOn_Name))
            {
              actionsForThis.Add(item);
            }
        }
      }


      if (!thisTheIsActAsRun)
      {
        if (vc != null)
        {
          foreach (var item in this.ContextActions)
          {
            // A context action tied to the root of vc's view model shows on every class of it
            // unless OnlyInThis names one class. A context action tied to another context shows
            // only where OnlyInThis equals vc.Identity.
            if (item.ViewModelContext_Identity == vc.ViewModel.RootViewModelClass.Identity)
            {
              if (string.IsNullOrEmpty(item.OnlyInThis) || item.OnlyInThis == vc.Identity)
                actionsForThis.Add(item);
            }
            else
              if (item.OnlyInThis != null && item.OnlyInThis == vc.Identity)
            {
              actionsForThis.Add(item);
            }

          }
        }
      }
      if (vc != null)
      {
        if (vc.OptOutActionIdentities.Count > 0)
        {
          // Iterates over a copy because removing from the list while enumerating it would throw.
          var temp = actionsForThis.ToArray<AbstractActionRuntime>(); 
          // IF OPTOUT ACTION IS THERE - REMOVE IT..
          foreach ( var action in temp)
          {
            // Opt-outs are matched by action Id, so every listed action with that Id is removed.
            if (vc.OptOutActionIdentities.IndexOf(action.Id) != -1 )
              actionsForThis.Remove(action);
          }
        }
      }
      return actionsForThis;
    }


    /// <summary>
    /// Tries several ways to reach an object. It casts the element directly, takes the first
    /// class-typed property value of a tuple, unwraps a variable and then an object reference, in
    /// that order. If the result is still null, it creates a typed null of the given class. A null
    /// element returns null.
    /// </summary>
    public Eco.ObjectRepresentation.IEcoObject ResolveIElementToIEcoObjectMultiStrategy(IElement currelem, IClass classOfTypedNullInCaseOfNullValue)
    {
      Eco.ObjectRepresentation.IEcoObject retVal = currelem as Eco.ObjectRepresentation.IEcoObject;
      if (currelem is Eco.ObjectRepresentation.ITuple)
      {
        for (int i = 0; i < (currelem as Eco.ObjectRepresentation.ITuple).Properties.Count; i++)
        {
          var prop = (currelem as Eco.ObjectRepresentation.ITuple).Properties[i];
          if (prop.UmlType is Eco.UmlRt.IClass)
          {
            retVal = prop.GetValue<Eco.ObjectRepresentation.IEcoObject>();
            break;
          }
        }
      }

      if (retVal is Eco.ObjectRepresentation.IVariable)
        retVal = (retVal as Eco.ObjectRepresentation.IVariable).GetValue<Eco.ObjectRepresentation.IEcoObject>();
      if (retVal is Eco.ObjectRepresentation.IObjectReference)
        retVal = (retVal as Eco.ObjectRepresentation.IObjectReference).Element as Eco.ObjectRepresentation.IEcoObject;

      if (retVal == null && classOfTypedNullInCaseOfNullValue != null &&  currelem != null)
        retVal = currelem.ServiceProvider.GetVariableFactoryService().CreateTypedNullReference(classOfTypedNullInCaseOfNullValue);
     
      return retVal;
    }

    public HashSet<string> TargetGroups { get { return _targetGroups; } }

    /// <summary>
    /// Checks the access group names of the actions runtime registered for ecospaceType, which need
    /// not be this instance. A name that matches none of them is ignored.
    /// </summary>
    public void InstallTargetGroup(Type ecospaceType, string aTargetGroup)
    {
      var accessGroups = ViewModelDefinitionsInApplication.GetActionsRuntime(ecospaceType).AccessGroups;
      bool match = false;
      foreach (var item in accessGroups.Values)
      {
        if (item.Name == aTargetGroup)
        {
          match = true;
          break;
        }
      }
      if (match)
      {
        if (!_targetGroups.Contains(aTargetGroup))
          _targetGroups.Add(aTargetGroup);
      }
    }

    /// <summary>
    /// Filters with the target groups installed on this instance.
    /// </summary>
    public bool IsVisibleGivenListOfAccessGroups(EcoSpace es, List<AccessGroupRuntime> ags,  bool thisIsViewModelSkipTargetGroups)
    {
      return IsVisibleGivenListOfAccessGroups(es, ags, _targetGroups, thisIsViewModelSkipTargetGroups);
    }

    /// <summary>
    /// Returns false for a null EcoSpace or group list. When a non-empty target set is given and
    /// not skipped, at least one group must be named in it.
    /// </summary>
    public bool IsVisibleGivenListOfAccessGroups(EcoSpace es, List<AccessGroupRuntime> ags, HashSet<string> targetGroupsToConsider, bool thisIsViewModelSkipTargetGroups)
    {
      if (es == null) return false;
      if (ags == null) return false;

      // Compare TargetGroup
      if (!thisIsViewModelSkipTargetGroups)
      {
        if (targetGroupsToConsider != null)
          if (targetGroupsToConsider.Count > 0)
          {
            bool found = false;
            foreach (var agTarget in ags)
            {
              if (targetGroupsToConsider.Contains(agTarget.Name))
              {
                found = true;
                break;
              }
            }
            if (!found) return false;
          }
      }

      // show = ( imp1 || im2 || ig1 || ig2 ) && (imp1 || imp2) && (ig1 || ig2 )
      bool showCaseImplicite1 = true, showCaseImplicite2 = false, showCaseImplicite = false; 
      // Ordinary groups are those that are used, are not interest groups and are not in this
      // instance's TargetGroups, whatever set was passed in. If there are none, showCaseImplicite1
      // stays true.
      foreach (var ag in ags)
        if (ag.IsVisibleUsed)
          if (!ag.ActAsInterestGroup)
            if (!TargetGroups.Contains(ag.Name))

            {
              showCaseImplicite1 = false;
              showCaseImplicite2 = showCaseImplicite2 || ag.IsVisible(es);

              // Stops at the first visible ordinary group so no further IsVisible calls are made.
              if (showCaseImplicite2)
              {
                break; // break out of this for cause visible is set to true
              }
            }

      showCaseImplicite = showCaseImplicite1 || (showCaseImplicite2);

      bool showCaseExplicite1 = false, showCaseExplicite2 = false;

      if (showCaseImplicite)
      {
        // Interest groups are considered only when the ordinary check passed. For example, a
        // single used interest group that is not visible makes the result false even with no
        // ordinary groups.
        foreach (var ag in ags)
          if (ag.IsVisibleUsed)
            if (ag.ActAsInterestGroup)
            {
              showCaseExplicite1 = true;
              showCaseExplicite2 = showCaseExplicite2 || ag.IsVisible(es);

              if (showCaseExplicite2)
              {
                break; // break out of this for cause visible is set to true
              }
            }

        // With no used interest groups, passing the ordinary check is enough.
        if (!showCaseExplicite1) return true;
        return showCaseExplicite2;
      }
      else
        return false;
    }

    public Dictionary<string, StyleDefinitionRuntime> StyleDefinitionRuntimeDictionary
    {
      get { return _StyleDefinitionRuntimeDictionary; }
    }

    public System.DateTime StylesLastUpdateTime { get; set; }

    /// <summary>
    /// Returns the existing entry for the name or adds a new one with Name set, so repeated calls
    /// share one instance. A null name makes the dictionary throw.
    /// </summary>
    internal StyleDefinitionRuntime GetOrCreateStyleDefinitionRuntime(string value)
    {
      if (_StyleDefinitionRuntimeDictionary == null) _StyleDefinitionRuntimeDictionary = new Dictionary<string, StyleDefinitionRuntime>();
      if (_StyleDefinitionRuntimeDictionary.ContainsKey(value))
        return _StyleDefinitionRuntimeDictionary[value];
      var styleRuntime = new Eco.Actions.Runtime.StyleDefinitionRuntime()
      {
        Name = value
      };
      _StyleDefinitionRuntimeDictionary.Add(value, styleRuntime);
      return styleRuntime;
    }

    /// <summary>
    /// The null check is needed because the style dictionary exists only after the first style was
    /// created.
    /// </summary>
    internal void CleanForFree()
    {
      if (_StyleDefinitionRuntimeDictionary != null)
        _StyleDefinitionRuntimeDictionary.Clear();
      this.GlobalActions.Clear();
      this.ContextActions.Clear();
      this.ClassActions.Clear();
      this.AccessGroups.Clear();
    }

    public Dictionary<string, StyleDefinitionRuntimeThemeColor> StyleDefinitionRuntimeThemeColorDictionary
    {
      get
      {
        if (_StyleDefinitionRuntimeThemeColorDictionary == null) _StyleDefinitionRuntimeThemeColorDictionary = new Dictionary<string, StyleDefinitionRuntimeThemeColor>();
        return _StyleDefinitionRuntimeThemeColorDictionary;
      }
    }

    /// <summary>
    /// Get-or-create keyed by name, using the lazily built theme color dictionary.
    /// </summary>
    public StyleDefinitionRuntimeThemeColor GetOrCreateThemeColor(string name)
    {
      if (StyleDefinitionRuntimeThemeColorDictionary.ContainsKey(name))
        return StyleDefinitionRuntimeThemeColorDictionary[name];
      var color = new StyleDefinitionRuntimeThemeColor() { Name = name };
      StyleDefinitionRuntimeThemeColorDictionary.Add(name, color);
      return color;
    }
  }

  /// <summary>
  /// Save is 0 and the rest follow in declaration order, so each member's number depends on its
  /// position.
  /// </summary>
  public enum ExecuteFrameworkRuntimeActionRT
  {
    Save=0,
    Refresh,
    Undo,
    Redo,
    Exit,
    None,
    BusinessDelete,
    DoModalOk,
    Cancel,
    ReadOnlyModeToogle,
    BackwardsNav
  }

  /// <summary>
  /// Holds, per service provider, the cached results for access groups and global actions. It also
  /// has a publisher for changes in any global action's enabled or visible state and replaceable
  /// predicates for modal OK, undo and exit.
  /// </summary>
  public interface IGlobalActionAndAccessGroupService
  {
    Eco.ObjectRepresentation.IEcoServiceProvider SP { get; }

    AccessGroupRuntimeResultMemory GetAccessGroupRuntimeResultMemory(AccessGroupRuntime ag);
    GlobalActionRuntimeResultMemory GetGlobalActionRuntimeResultMemory(GlobalActionRuntime ga);

    Eco.Subscription.Publisher ChangeInAnyGlobalActionEnableOrVisiblePublisher { get; }
    Func<bool> IsModalOkEnabled { get; set; }
    Func<bool> IsUndoEnabled { get; set; }
    Func<bool> IsExitEnabled { get; set; }


  }

}

namespace Eco.Linq
{
  interface IEcoQuery
  {
    Eco.Ocl.Impl.OclNode GetSourceNode();
  }
}
