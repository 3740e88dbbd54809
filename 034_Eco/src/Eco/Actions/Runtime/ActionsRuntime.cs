/*
 * Holds the runtime action model of an ecosystem: global, context, class and drag actions, menu
 * groups, access groups and style definitions. After a load, or after Merge appends another
 * instance's contents, FixUpAfterLoad copies menu-group data onto actions and rebuilds the
 * identity and unique-name lookups. GetActionsBasedOnViewModelClass works out a target class from
 * a view model class, a target object or a tuple. It then collects the matching class and context
 * actions, filters out opted-out ones and appends act-as proxies. IsVisibleGivenListOfAccessGroups
 * combines target groups, ordinary groups and interest groups into one visibility answer against
 * an EcoSpace.
 */
namespace Eco.Actions.Runtime
{

  using System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using Eco.Handles;
  using Eco.ObjectRepresentation;
  using Eco.Services;


  /// <summary>
  /// This is the root class for the Actions package's runtime state, which also contains
  /// all Actions and AccessGroups defined within this Ecosystem.
  /// </summary>
  public class ActionsRuntime
  {
    /// <summary>
    /// The three style dictionaries stay null until first reached through their property or a
    /// GetOrCreate method.
    /// </summary>
    private Dictionary<string, StyleDefinitionRuntime> _StyleDefinitionRuntimeDictionary;
    private Dictionary<string, StyleDefinitionRuntimeThemeColor> _StyleDefinitionRuntimeThemeColorDictionary;
    private Dictionary<string, StyleThemeMeasuresRuntime> _StyleThemeMeasuresDictionary;
    private List<GlobalActionRuntime> _GlobalActions = new List<GlobalActionRuntime>();
    private List<ContextActionRuntime> _ContextActions = new List<ContextActionRuntime>();
    private List<ClassActionRuntime> _ClassActions = new List<ClassActionRuntime>();
    private List<ClassActionRuntime> _ClassDragActions = new List<ClassActionRuntime>();
    private Dictionary<string, MenuGroupRuntime> _MenuGroups = new Dictionary<string, MenuGroupRuntime>();
    private Dictionary<string, SymbolRuntime> _Symbols = new Dictionary<string, SymbolRuntime>();
    private Dictionary<string, AccessGroupRuntime> _AccessGroups = new Dictionary<string, AccessGroupRuntime>();
    private Dictionary<string, AccessGroupRuntime> _AccessGroupsByName = new Dictionary<string, AccessGroupRuntime>();
    /// <summary>
    /// Both action lookups are derived data. FixUpAfterLoad clears and refills them from the four
    /// action lists, so entries added here directly are lost on the next fixup.
    /// </summary>
    private Dictionary<string, AbstractActionRuntime> _AllActionsByIdentity = new Dictionary<string, AbstractActionRuntime>();
    private Dictionary<string, AbstractActionRuntime> _AllActionsByUniqifiedName = new Dictionary<string, AbstractActionRuntime>();

    public List<GlobalActionRuntime> GlobalActions { get { return _GlobalActions; } }
    public List<ContextActionRuntime> ContextActions { get { return _ContextActions; } }
    public List<ClassActionRuntime> ClassActions { get { return _ClassActions; } }
    public List<ClassActionRuntime> ClassDragActions { get { return _ClassDragActions; } }
    public Dictionary<string, MenuGroupRuntime> MenuGroups { get { return _MenuGroups; } }
    public Dictionary<string, SymbolRuntime> Symbols { get { return _Symbols; } }
    public Dictionary<string, AccessGroupRuntime> AccessGroups { get { return _AccessGroups; } }
    public Dictionary<string, AccessGroupRuntime> AccessGroupsByName { get { return _AccessGroupsByName; } }
    public Dictionary<string, AbstractActionRuntime> AllActionsByIdentity { get { return _AllActionsByIdentity; } }


    public Dictionary<string, AbstractActionRuntime> AllActionsByUniqifiedName { get { return _AllActionsByUniqifiedName; } }



    /// <summary>
    /// Copies menu group name and sort key onto actions, then rebuilds the identity map and gives
    /// every mapped action a name that is unique within this runtime. Run it after the action lists
    /// or MenuGroups change, as Merge does.
    /// </summary>
    internal void FixUpAfterLoad()
    {
      _AllActionsByIdentity.Clear();
      _AllActionsByUniqifiedName.Clear();

      foreach(var eachAction in GlobalActions)
      {
        ResolveMenuGroupForOneAction(eachAction);
        // When several actions share an Id, only the first one seen is mapped. The lists are
        // scanned in the order global, context, class, drag.
        if (!_AllActionsByIdentity.ContainsKey(eachAction.Id)) 
          _AllActionsByIdentity.Add(eachAction.Id, eachAction);
      }
      foreach (var eachAction in ContextActions)
      {
        ResolveMenuGroupForOneAction(eachAction);
        if (!_AllActionsByIdentity.ContainsKey(eachAction.Id)) 
          _AllActionsByIdentity.Add(eachAction.Id, eachAction);
      }
      foreach (var eachAction in ClassActions)
      {
        ResolveMenuGroupForOneAction(eachAction);
        if (!_AllActionsByIdentity.ContainsKey(eachAction.Id)) 
          _AllActionsByIdentity.Add(eachAction.Id, eachAction);
      }
      // Drag actions get no menu-group resolution, only an identity entry.
      foreach (var eachAction in ClassDragActions)
      {
        if (!_AllActionsByIdentity.ContainsKey(eachAction.Id)) 
          _AllActionsByIdentity.Add(eachAction.Id, eachAction);
      }

      // Names are handed out in the enumeration order of the identity map. For example, three
      // actions whose RuntimeName is "Save" become "Save", "Save1" and "Save2"; a later "Save"
      // would try each suffix until it finds a free one.
      foreach (var eachAction in _AllActionsByIdentity.Values)
      {
        var baseName = eachAction.RuntimeName;
        var i = 0;
        string theSuffix = "";
        while (_AllActionsByUniqifiedName.ContainsKey(baseName + theSuffix))
        {
          i++;
          theSuffix = i.ToString();
        }
        _AllActionsByUniqifiedName.Add(baseName + theSuffix, eachAction);
        eachAction.UniqifiedName = baseName + theSuffix;
      }
    }

    /// <summary>
    /// Appends every action from other, even if it is already present. MenuGroups and AccessGroups
    /// keep this instance's entry when a key collides. The lookups are then rebuilt, and duplicate
    /// Ids collapse there.
    /// </summary>
    public void Merge(ActionsRuntime other)
    {
      this.GlobalActions.AddRange(other.GlobalActions);
      this.ContextActions.AddRange(other.ContextActions);
      this.ClassActions.AddRange(other.ClassActions);
      this.ClassDragActions.AddRange(other.ClassDragActions);

      foreach (var eachMG in other.MenuGroups)
      {
        if (!this.MenuGroups.ContainsKey(eachMG.Key)) 
        {
          this.MenuGroups.Add(eachMG.Key, eachMG.Value);
        }
      }

      foreach (var eachAG in other.AccessGroups)
      {
        if (!this.AccessGroups.ContainsKey(eachAG.Key)) 
        {
          this.AccessGroups.Add(eachAG.Key, eachAG.Value);
          // The by-name map is only extended for access groups whose key was new here, and only
          // when no group of that name is mapped yet.
          if (!this.AccessGroupsByName.ContainsKey(eachAG.Value.Name)) this.AccessGroupsByName.Add(eachAG.Value.Name, eachAG.Value);
        }
      }
      FixUpAfterLoad();
    }

    /// <summary>
    /// Actions whose MenuGroup_Identity is null or not found in MenuGroups keep their current
    /// SubMenuGroup values.
    /// </summary>
    private void ResolveMenuGroupForOneAction(AbstractActionRuntime eachAction)
    {
      MenuGroupRuntime mg;
      if (eachAction.MenuGroup_Identity != null && _MenuGroups.TryGetValue(eachAction.MenuGroup_Identity, out mg))
      {
        eachAction.SubMenuGroup = mg.Name;
        eachAction.SubMenuGroupSortKey = mg.SortKey;
      }
    }

    /// <summary>
    /// Return the class and all of its superclasses
    /// </summary>
    /// <returns>A collection of classes</returns>
    public Dictionary<string, Eco.UmlRt.IClass> OkClasses(Eco.UmlRt.IClass iClass)
    {
      // Walks SuperClass links until null and keys each class by Name. For example, Car deriving
      // from Vehicle yields the keys Car and Vehicle.
      Dictionary<string, Eco.UmlRt.IClass> res = new Dictionary<string, Eco.UmlRt.IClass>();
      var c = iClass;
      while (c != null)
      {
        res.Add(c.Name, c);
        c = c.SuperClass;
      };
      return res;
    }

    /// <summary>
    /// The returned list holds the usable actions. selectedButOnlyForButtons receives opted-out
    /// actions that a button still uses, and it comes only from the first, non-act-as lookup.
    /// </summary>
    public List<AbstractActionRuntime> GetActionsBasedOnViewModelClass(Eco.ViewModel.Runtime.ViewModelClass vc, IEcoObject optionalTargetToHandleSubClassActions, out List<AbstractActionRuntime> selectedButOnlyForButtons)
    {
      Eco.UmlRt.IClass typetotarget = null;
      if (vc != null)
        typetotarget = vc.IClass as Eco.UmlRt.IClass;
      // A supplied target object overrides the view model class, so actions defined on its actual
      // subclass are found.
      if (optionalTargetToHandleSubClassActions != null && optionalTargetToHandleSubClassActions.AsIObject() != null)
        typetotarget = optionalTargetToHandleSubClassActions.AsIObject().UmlClass;
      // For a tuple, the OCL type of the act-as expression is tried first. Failing that, the first
      // structural feature whose type is a class is used.
      if (typetotarget == null && vc != null && vc.IClass is Eco.UmlRt.ITupleType)
      {
        //Tuple
        if (!String.IsNullOrEmpty(vc.ExpressionActAsForActions) && (vc.ViewModel != null) && (vc.ViewModel.EcoServiceProvider != null))
        {
          typetotarget = Eco.Services.EcoServiceHelper.GetOclTypeService(vc.ViewModel.EcoServiceProvider).ExpressionType(vc.ExpressionActAsForActions, vc.IClass, false, vc.ViewModel.GetIExternalVariableList()) as Eco.UmlRt.IClass;

        }


        if (typetotarget == null)
        {
          //try find first feature of type class
          foreach (Eco.UmlRt.IStructuralFeature iStructuralFeature in (vc.IClass as Eco.UmlRt.ITupleType).AllStructuralFeatures)
          {
            if (iStructuralFeature.Type_ is Eco.UmlRt.IClass)
            {
              typetotarget = iStructuralFeature.Type_ as Eco.UmlRt.IClass;
              break;
            }
          }
        }
      }


      // A null typetotarget makes this return empty lists.
      List<AbstractActionRuntime> res = this.GetActionsBasedOnClass(typetotarget, vc, optionalTargetToHandleSubClassActions, false, out selectedButOnlyForButtons);
      // The act-as expression is evaluated on the actual target object. Class actions found for
      // the resulting object's class are wrapped as ProxyActAsActionRuntime, which carries the
      // expression.
      if (vc != null && !String.IsNullOrEmpty(vc.ExpressionActAsForActions) && (vc.ViewModel != null) && (vc.ViewModel.EcoServiceProvider != null) && optionalTargetToHandleSubClassActions != null)
      {
        // only run ActAsAction if the evaluated result is an IEcoObject
        var newTargetToUse = Eco.Services.EcoServiceHelper.GetOclService(vc.ViewModel.EcoServiceProvider).Evaluate(optionalTargetToHandleSubClassActions, vc.ExpressionActAsForActions, vc.ViewModel.GetIExternalVariableList()) as IEcoObject;
        if (newTargetToUse!=null)
        {
          List<AbstractActionRuntime> selectedButOnlyForButtons2 = null;
          var addActions = this.GetActionsBasedOnClass(newTargetToUse.AsIObject().UmlClass, vc, newTargetToUse, true, out selectedButOnlyForButtons2);
          if (addActions.Count > 0) 
          {
            foreach (var eachAA in addActions)
            {
              if (res.Contains(eachAA)) continue; // avoid duplicates since ProxyActAsActionRuntime and a ClassActionRuntime match in Equals
              // Only class actions are proxied; the act-as run never collects context actions.
              if (eachAA is ClassActionRuntime) res.Add(new ProxyActAsActionRuntime(eachAA as ClassActionRuntime /*target action */, vc.ExpressionActAsForActions)); 
            }
          }
        }
      }

      return res;

    }


    /// <summary>
    /// Gathers class actions that match typetotarget or any of its superclasses, then context
    /// actions tied to vc. Opted-out actions are then moved out of the result.
    /// </summary>
    private List<AbstractActionRuntime> GetActionsBasedOnClass(Eco.UmlRt.IClass typetotarget, Eco.ViewModel.Runtime.ViewModelClass vc, IEcoObject optionalTargetToHandleSubClassActions, bool thisTheIsActAsRun, out List<AbstractActionRuntime> selectedButOnlyForButtons)
    {
      List<AbstractActionRuntime> resdirect = new List<AbstractActionRuntime>();
      selectedButOnlyForButtons = new List<AbstractActionRuntime>();
      if (typetotarget == null) return resdirect;

      bool isRootOnly = false;
      // A root class of a view model that needs no root object gets no class actions, only context
      // actions.
      if (vc != null && vc.ViewModel!=null && vc == vc.ViewModel.RootViewModelClass && !vc.ViewModel.RequiresRootObject)
      {
        isRootOnly = true;
      }

      if (!isRootOnly)
      {

        var isr = OkClasses(typetotarget);

        foreach (ClassActionRuntime eachAction in this.ClassActions)
        {
          //If ClassActionRuntime match the first type or any of its supertypes...
          if (!string.IsNullOrEmpty(eachAction.ClassToPerformActionOn_Name) && isr.ContainsKey(eachAction.ClassToPerformActionOn_Name))
          {
            resdirect.Add(eachAction);
          }
        }
      }

      if (!thisTheIsActAsRun && vc != null)
      {

        // A context action bound to this view model's root is shown everywhere in it unless
        // OnlyInThis names another class. Any other context action appears only when OnlyInThis
        // equals vc.Identity exactly.
        foreach (ContextActionRuntime eachAction in this.ContextActions)
        {
          // If ContextActionRuntime shall only be used in this ViewModelClass.
          if (eachAction.ViewModelContext_Identity == vc.ViewModel.RootViewModelClass.Identity)
          {
            if (String.IsNullOrEmpty(eachAction.OnlyInThis) || eachAction.OnlyInThis == vc.Identity)
              resdirect.Add(eachAction);
          }
          else
          {
            if (eachAction.OnlyInThis != null && eachAction.OnlyInThis == vc.Identity)
            {
              resdirect.Add(eachAction);
            }
          }
        }
      }

      if (vc != null)
      {
        // Filter out any action that has been opted-out and make sure the list returned contains only actions opted in

        foreach (var action in resdirect.ToArray())
        {
          // The loop walks a ToArray copy because removing from resdirect while enumerating it
          // directly would throw. Every opted-out action is removed, and it is kept in
          // selectedButOnlyForButtons only when a button of the view model uses it.
          if (vc.IsActionIdRefOptedOut(action.Id))
          {
            if (vc.ViewModel.IsUsedByButton(action.Id))
            {
              selectedButOnlyForButtons.Add(action);
            }
            resdirect.Remove(action);
          }
        }
      }


      return resdirect;
    }

    /// <summary>
    /// Turns an element into an object to run actions against. For tuples it evaluates the act-as
    /// expression, falling back to the first class-typed property. It then unwraps variables and
    /// object references.
    /// </summary>
    public IEcoObject ResolveIElementToIEcoObjectMultiStrategy(IElement currelem, Eco.ViewModel.Runtime.ViewModelClass vc)
    {
      Eco.UmlRt.IClass typetotarget = vc.IClass as Eco.UmlRt.IClass;
      var iEcoObjectToUse = currelem as IEcoObject;
      if (currelem is ITuple)
      {
         if (!string.IsNullOrEmpty(vc.ExpressionActAsForActions) && (vc.ViewModel != null) && (vc.ViewModel.EcoServiceProvider != null))
         {
            iEcoObjectToUse = EcoServiceHelper.GetOclService(vc.ViewModel.EcoServiceProvider).Evaluate(currelem, vc.ExpressionActAsForActions, vc.ViewModel.GetIExternalVariableList()) as IEcoObject;
         }
        if (iEcoObjectToUse == null)
        {
          //try find first feature of type class
          for (var i = 0; i < (currelem as ITuple).Properties.Count; i++)
          {
            var iProperty = (currelem as ITuple).Properties[i];
            if (iProperty.UmlType is Eco.UmlRt.IClass)
            {
              iEcoObjectToUse = iProperty.GetValue<IEcoObject>();
              break;
            }
          }
        }

      }

      // The variable is unwrapped before the reference check, so a variable holding a reference is
      // resolved through both steps.
      if (iEcoObjectToUse is IVariable)
        iEcoObjectToUse = (iEcoObjectToUse as IVariable).GetValue<IEcoObject>();

      if (iEcoObjectToUse is IObjectReference)
        iEcoObjectToUse = (iEcoObjectToUse as IObjectReference).Element as IEcoObject;

      // When nothing resolves but the class is known, a typed null reference from the variable
      // factory is returned instead of null.
      if (iEcoObjectToUse == null && typetotarget != null && currelem != null)
        iEcoObjectToUse = EcoServiceHelper.GetVariableFactoryService(currelem.ServiceProvider).CreateTypedNullReference(typetotarget);

      return iEcoObjectToUse;
    }

    //select a top TargetGroup from each Visible AccessGroup for custom rule per Action/ViewModelClass/ViewModel
    private HashSet<string> _targetGroups = new HashSet<string>();
    /// <summary>
    /// Names of access groups that restrict visibility. When the set is non-empty,
    /// IsVisibleGivenListOfAccessGroups requires at least one of an item's groups to be in it.
    /// </summary>
    public HashSet<string> TargetGroups { get { return _targetGroups; } }

    /// <summary>
    /// The name is checked against the access groups of the runtime registered for ecospaceType,
    /// which need not be this instance's AccessGroups. An unknown name is silently ignored.
    /// </summary>
    public void InstallTargetGroup(System.Type ecospaceType, string aTargetGroup)
    {
      var allAccessGroups = Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.GetActionsRuntime(ecospaceType).AccessGroups;
      var ok = false;
      foreach (var eachAG in allAccessGroups.Values)
      {
        if (eachAG.Name == aTargetGroup)
        {
          ok = true;
          break;
        }
      }

      if (ok)
      {
        if (!this._targetGroups.Contains(aTargetGroup)) this._targetGroups.Add(aTargetGroup);
      }
    }

    public bool IsVisibleGivenListOfAccessGroups(Eco.Handles.EcoSpace es, List<AccessGroupRuntime> ags, bool thisIsViewModelSkipTargetGroups)
    {
      return IsVisibleGivenListOfAccessGroups(es, ags, this._targetGroups, thisIsViewModelSkipTargetGroups);
    }

    /// <summary>
    /// A null EcoSpace or a null group list gives false. An empty list passes the ordinary and
    /// interest checks and gives true, unless the target-group gate below rejects it.
    /// </summary>
    public bool IsVisibleGivenListOfAccessGroups(Eco.Handles.EcoSpace es, List<AccessGroupRuntime> ags, HashSet<string> targetGroupsToConsider, bool thisIsViewModelSkipTargetGroups)
    {
      if (es == null) return false;
      if (ags == null) return false;

      // Target-group gate: skipped for view models, otherwise at least one group in ags must be
      // named in targetGroupsToConsider.
      if (!thisIsViewModelSkipTargetGroups && targetGroupsToConsider != null && targetGroupsToConsider.Count > 0)
      {
        bool IsAnyRelevantGroup = false;
        foreach (AccessGroupRuntime agr in ags)
        {
          if (targetGroupsToConsider.Contains(agr.Name))
          {
            IsAnyRelevantGroup = true;
            break;
          }
        }
        if (!IsAnyRelevantGroup) return false;
      }

      bool allAreInterestGroup = true;
      bool oneOfTheOthers = false;

      foreach (var eachAccessGroup in ags)
      {
        // Ordinary groups are those in use that are neither interest groups nor in this instance's
        // TargetGroups. If any exist, at least one must be visible; if none exist,
        // allAreInterestGroup stays true.
        if (eachAccessGroup.IsVisibleUsed && !eachAccessGroup.ActAsInterestGroup && !TargetGroups.Contains(eachAccessGroup.Name))
        {
          allAreInterestGroup = false;
          oneOfTheOthers = oneOfTheOthers || eachAccessGroup.IsVisible(es);
          if (oneOfTheOthers)
          {
            break;
          }
        }
      }

      var outcome = oneOfTheOthers || allAreInterestGroup;

      // When outcome is false the method returns false. Otherwise interest groups, if any are in
      // use, must include one visible group. For example, with A ordinary and hidden, B ordinary
      // and visible, and C interest and hidden, B passes the ordinary check but C fails the
      // interest check, so the result is false.
      if (outcome)
      {
        bool weHaveInterestGroups = false;
        bool oneOfTheInterestGroupsIsTrue = false;

        foreach (var eachAccessGroup in ags)
        {
          if (eachAccessGroup.IsVisibleUsed && eachAccessGroup.ActAsInterestGroup)
          {
            weHaveInterestGroups = true;
            oneOfTheInterestGroupsIsTrue = oneOfTheInterestGroupsIsTrue || eachAccessGroup.IsVisible(es);
            if (oneOfTheInterestGroupsIsTrue)
            {
              break;
            }
          }
        }

        if (!weHaveInterestGroups) return true;

        return oneOfTheInterestGroupsIsTrue;
      }
      else return oneOfTheOthers || allAreInterestGroup;
    }


#region Styles
    /// <summary>Named styles</summary>
    public Dictionary<string, StyleDefinitionRuntime> StyleDefinitionRuntimeDictionary
    {
      get
      {
        // Created lazily, so callers always receive a dictionary and never null.
        if (_StyleDefinitionRuntimeDictionary == null)
          _StyleDefinitionRuntimeDictionary = new Dictionary<string, StyleDefinitionRuntime>();
        return _StyleDefinitionRuntimeDictionary;
      }
    }

    public DateTime StylesLastUpdateTime { get; set; }
    /// <summary>
    /// Returns the style registered under value, or creates, registers and returns a new one named
    /// value. Repeated calls with the same name therefore share one instance.
    /// </summary>
    internal StyleDefinitionRuntime GetOrCreateStyleDefinitionRuntime(string value)
    {
      if (_StyleDefinitionRuntimeDictionary == null)
        _StyleDefinitionRuntimeDictionary = new Dictionary<string, StyleDefinitionRuntime>();
      if (_StyleDefinitionRuntimeDictionary.ContainsKey(value))
        return _StyleDefinitionRuntimeDictionary[value];
      StyleDefinitionRuntime sdr = new StyleDefinitionRuntime
      {
        Name = value
      };
      _StyleDefinitionRuntimeDictionary.Add(value, sdr);
      return sdr;
    }

    /// <summary>
    /// Empties the style definitions, the global, context and class action lists, and AccessGroups.
    /// </summary>
    internal void CleanForFree()
    {
      if (_StyleDefinitionRuntimeDictionary != null)
        _StyleDefinitionRuntimeDictionary.Clear();
      GlobalActions.Clear();
      ContextActions.Clear();
      ClassActions.Clear();
      AccessGroups.Clear();
    }

    public Dictionary<string, StyleDefinitionRuntimeThemeColor> StyleDefinitionRuntimeThemeColorDictionary
    {
      get
      {
        if (_StyleDefinitionRuntimeThemeColorDictionary == null)
          _StyleDefinitionRuntimeThemeColorDictionary = new Dictionary<string, StyleDefinitionRuntimeThemeColor>();
        return _StyleDefinitionRuntimeThemeColorDictionary;
      }
    }
    public Dictionary<string, StyleThemeMeasuresRuntime> StyleThemeMeasuresDictionary
    {
      get
      {
        if (_StyleThemeMeasuresDictionary == null)
          _StyleThemeMeasuresDictionary = new Dictionary<string, StyleThemeMeasuresRuntime>();
        return _StyleThemeMeasuresDictionary;
      }
    }

    public string FastTrackCSS { get; internal set; }

    /// <summary>
    /// Same get-or-create pattern as styles: an existing entry is returned as is, otherwise a new
    /// one named name is stored and returned.
    /// </summary>
    public StyleThemeMeasuresRuntime GetOrCreateStyleThemeMeasures(string name)
    {
      if (this.StyleThemeMeasuresDictionary.ContainsKey(name))
      {
        return this.StyleThemeMeasuresDictionary[name];
      }
      var res = new StyleThemeMeasuresRuntime() { Name = name };
      this.StyleThemeMeasuresDictionary.Add(name, res);
      return res;
    }

    /// <summary>
    /// Same get-or-create pattern for theme colors; the dictionary is created on first use by its
    /// property.
    /// </summary>
    public StyleDefinitionRuntimeThemeColor GetOrCreateThemeColor(string name)
    {
      if (this.StyleDefinitionRuntimeThemeColorDictionary.ContainsKey(name))
      {
        return this.StyleDefinitionRuntimeThemeColorDictionary[name];
      }
      var res = new StyleDefinitionRuntimeThemeColor() { Name = name };
      this.StyleDefinitionRuntimeThemeColorDictionary.Add(name, res);
      return res;
    }
#endregion

  }
}
