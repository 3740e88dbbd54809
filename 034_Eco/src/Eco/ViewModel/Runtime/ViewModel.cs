/*
 * Runs one instance of a view model. It holds the root object and its lazily made handle, one
 * variable list shared by every OCL and action-language evaluation it starts, and cached
 * OclVariable wrappers over those variables. Front ends work with it through events (actions,
 * navigation, styling, UI overrides, search) and answer through fields of the event arguments;
 * when nothing listens, the methods fall back to their defaults. Setting the root updates the root
 * class's current variable, and variable changes raise OnVariableChanged and
 * OnValidationsOutOfDate. Dispose stops the timers, frees the classes and cancels the
 * subscriptions, and only does so once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// One running instance of a view model definition: its classes (the root class, its nestings
    /// and the Status, Validations and Variables classes), its OCL variables (vCurrent_X,
    /// vSelected_X and the span variables) and the events the front ends hook into. Built by
    /// ViewModelRTCreator.Iterate.
    /// </summary>
    public class ViewModel : ViewModelElement, IDisposable
    {
        /// <summary>
        /// A listener fills ResultingData with the grid rows of the root column named in
        /// ColumnName, as tab separated text; GetGridDataAsTabSepData returns it, and returns null
        /// when no one listens.
        /// </summary>
        public class OnGetGridDataAsTabSepDataForRootColumnEventArgs : EventArgs
        {
            public string ColumnName;
            public string ResultingData;
        }

        public class OnSignalUpdateContextMenuInExternalWECPOFUIComponentEventArgs : EventArgs
        {
        }

        /// <summary>A search of the view model's own seeker (OnSelfVMSearch).</summary>
        public class SearchArgs : EventArgs
        {
        }

        /// <summary>
        /// A column whose action runs every ActionPeriodicityMillisec.
        /// </summary>
        public class PeriodActionTimerTuple
        {
            public ViewModelColumn Column;
            /// <summary>
            /// Stays null when there is no dispatcher; the tuple is still listed.
            /// </summary>
            public IDispatcherTimerImplementor Timer;
            /// <summary>
            /// Static, and so shared by every view model: a host without a dispatcher clears it
            /// before InitPeriodicActions, and then no timers are made.
            /// </summary>
            public static bool Environment_HasDispatcher { get; set; } = true;
        }

        /// <summary>
        /// Class names of the three admin classes the view model adds beside its root and nestings.
        /// </summary>
        public const string StatusClassName = "VM_Status";
        public const string ValidationsClassName = "VM_Validations";
        public const string VariablesClassName = "VM_Variables";

        /// <summary>
        /// _sp falls back to the space when no provider is given, so services are looked up through
        /// one or the other.
        /// </summary>
        private EcoSpace _es;
        private IEcoServiceProvider _sp;
        /// <summary>
        /// One list for the whole view: every evaluation and action run from here gets it, so a
        /// value set here is seen by all of them.
        /// </summary>
        private IModifiableVariableList _variables;
        /// <summary>
        /// Cache of OclVariable wrappers by name, so each variable gets one handle for the life of
        /// the view.
        /// </summary>
        private readonly Dictionary<string, OclVariable> _oclVariables = new Dictionary<string, OclVariable>();
        private ReferenceHandle _rootHandle;
        private IEcoObject _rootObject;
        private bool _isCleanedForFree;
        /// <summary>
        /// Classes whose current variable waits for an update; as a set, adding the same class
        /// twice records it once.
        /// </summary>
        private readonly HashSet<ViewModelClass> _outOfDateCurrentVariables = new HashSet<ViewModelClass>();
        private readonly HashSet<string> _abstractActionsUsedByButtons = new HashSet<string>();
        private readonly EventSubscriber _modernQueryPlanvCurrentSubs = new EventSubscriber();

        internal ViewModel(string name, EcoSpace es, IEcoServiceProvider sp)
        {
            Name = name;
            _es = es;
            _sp = sp ?? es;
            AllViewModelClasses = new Dictionary<string, ViewModelClass>();
            SpawnedDataComponents = new Dictionary<string, object>();
            ViewModelValidations = new Dictionary<string, ViewModelValidation>();
            ViewModelVariables = new List<ViewModelVariable>();
            OptOutConstraints = new List<string>();
            PeriodicActionTimerList = new List<PeriodActionTimerTuple>();
            SplitterPosColumns = new List<int>();
            SplitterPosRows = new List<int>();
            _variables = _sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
            // the action language's selfVM: this view model
            _variables.AddConstant("selfVM", new Eco.UmlRt.ViewModelReferenceType(this));
            _modernQueryPlanvCurrentSubs.Receive += (s, e) => { };
        }

        public string Name { get; private set; }
        public string Identity { get; internal set; }
        public EcoSpace EcoSpace
        {
            get { return _es; }
            // An already made root handle moves to the new space; a handle made later picks up _es
            // in RootHandle.
            set
            {
                _es = value;
                if (_rootHandle != null)
                    _rootHandle.EcoSpace = value;
            }
        }
        public IEcoServiceProvider EcoServiceProvider { get { return _sp; } }
        public Dictionary<string, ViewModelClass> AllViewModelClasses { get; private set; }
        public Dictionary<string, object> SpawnedDataComponents { get; private set; }
        public Dictionary<string, ViewModelValidation> ViewModelValidations { get; private set; }
        public List<ViewModelVariable> ViewModelVariables { get; private set; }
        public List<string> OptOutConstraints { get; private set; }
        public List<PeriodActionTimerTuple> PeriodicActionTimerList { get; private set; }
        /// <summary>The grid columns and rows the designer put a splitter after.</summary>
        public List<int> SplitterPosColumns { get; private set; }
        public List<int> SplitterPosRows { get; private set; }
        public bool AllowDefaultTypeSafeDragDrop { get; internal set; }
        /// <summary>Set by the UI implementor: the object the root class's controls bind to.</summary>
        public Func<object> FunctionToFindBindingSource { get; set; }
        public ViewModelClass RootViewModelClass { get; internal set; }
        public ViewModelClass StatusViewModelClass { get; internal set; }
        public ViewModelClass ValidationsViewModelClass { get; internal set; }
        public ViewModelClass VariablesViewModelClass { get; internal set; }
        /// <summary>
        /// Built anew on each enumeration from every class in AllViewModelClasses, so it includes
        /// classes added later.
        /// </summary>
        public IEnumerable<ViewModelColumn> ViewModelColumns { get { return AllViewModelClasses.Values.SelectMany(c => c.Columns); } }

        public int RowCount { get; set; }
        public int ColCount { get; internal set; }
        public int ColWidth { get; internal set; }
        public int RowHeight { get; internal set; }
        public TabOrder TabOrder { get; internal set; }
        public bool RequiresRootObject { get; internal set; }
        public bool ActionsAreOptInNotOptOut { get; internal set; }
        public string ExternalExpressionForReadOnly { get; set; }
        public string ExpressionForAccess { get; internal set; }
        public string ViewModelModalOkEnableExpression { get; set; }
        public string QueryPlanFeedback { get; internal set; }
        public DisplayModeEnum DisplayMode { get; set; }
        public int _CurrentlyInQueryplanFetchingNesting;

        public string NameOfModalOkEnableColumn { get { return "VM_ModalOkEnable"; } }

        public ISubscriber ModernQueryPlanvCurrentSubs { get { return _modernQueryPlanvCurrentSubs.AsISubscriber; } }

        public event EventHandler OnPSExpressionRefresh;
        public event EventHandler<OnGetGridDataAsTabSepDataForRootColumnEventArgs> OnGetGridDataAsTabSepDataForRootColumn;
        public event EventHandler<SearchArgs> OnSelfVMSearch;
        public event EventHandler<OnViewModelActionExecuteEventArgs> OnViewModelActionExecute;
        public event EventHandler<OnNavigateUrlEventArgs> OnNavigateUrl;
        public event EventHandler<OnPeriodicActionPotentialExecuteArgs> OnPeriodicActionPotentialExecute;
        public event EventHandler<ViewModelClassCreatedArgs> OnViewModelClassCreated;
        public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;
        public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;
        public event EventHandler<VariableChangedEventArgs> OnVariableChanged;
        public event EventHandler<OnBringUpViewPreviewEventArgs> OnBringUpViewPreview;
        public event EventHandler<OnBringUpViewEventArgs> OnBringUpView;
        public event EventHandler<OnSignalUpdateContextMenuInExternalWECPOFUIComponentEventArgs> OnSignalUpdateContextMenuInExternalWECPOFUIComponent;
        public event EventHandler<OnViewModelActionPopulateEventArgs> OnViewModelActionPopulate;
        /// <summary>Raised when what the validations read has changed (a variable), so the UI checks them again.</summary>
        public event EventHandler<EventArgs> OnValidationsOutOfDate;

        /// <summary>
        /// Lets the OnViewModelActionPopulate listeners fill the (UI-specific) menu for the class;
        /// says whether the auto-form action is wanted and whether the old items go.
        /// </summary>
        public void PopulateActions(object menuToFill, ViewModelClass actionContext, out bool hasSomeMenuItems, out bool hasStaticItem)
        {
            // The outs are read back after all listeners ran, so the last listener to set a flag
            // decides it; with no listener they keep the args' initial values.
            var args = new OnViewModelActionPopulateEventArgs { UntypedMenuToFill = menuToFill, ViewModelClassToPerformActionOn = actionContext };
            if (OnViewModelActionPopulate != null)
                OnViewModelActionPopulate(this, args);
            hasSomeMenuItems = args.AddAutoFormAction;
            hasStaticItem = args.ClearOldItems;
        }

        /// <summary>Asks the OnColumnUIApplyStyle listeners to style the column's UI component.</summary>
        public void HandleApplyStyle(ViewModelColumn column, ViewModelUIComponentType type)
        {
            StyleWasChanged(column, type);
        }

        /// <summary>Fetches what the view shows of its root in one go (its query plan).</summary>
        public void EnsureSpanFetch()
        {
            // The flag is set and the event raised before the fetch, then cleared and raised again
            // in finally, so listeners see a matching stop even when the query plan throws.
            IsEnsureSpanFetchOnGoing = true;
            if (OnEnsureSpanFetchStartOrStop != null)
                OnEnsureSpanFetchStartOrStop(this, EventArgs.Empty);
            try
            {
                ExecuteQueryPlan();
            }
            finally
            {
                IsEnsureSpanFetchOnGoing = false;
                if (OnEnsureSpanFetchStartOrStop != null)
                    OnEnsureSpanFetchStartOrStop(this, EventArgs.Empty);
            }
        }

        public bool IsEnsureSpanFetchOnGoing { get; private set; }
        public event EventHandler OnEnsureSpanFetchStartOrStop;

        /// <summary>
        /// A timer for each action column with an ActionPeriodicityMillisec; each tick offers the
        /// action to OnPeriodicActionPotentialExecute. Without a dispatcher (a web server) the
        /// columns are listed with no timer, for the host to check.
        /// </summary>
        public void InitPeriodicActions()
        {
            // Timers from an earlier call are stopped and cleared first, so a second call does not
            // double the ticks.
            ShutdownPeriodicActions();
            // Example: a column with ActionPeriodicityMillisec 5000 gets a 5 second timer; a value
            // of 0 or below gets no entry.
            foreach (ViewModelColumn col in ViewModelColumns.Where(c => c.IsAction && c.ActionPeriodicityMillisec > 0).ToList())
            {
                var tuple = new PeriodActionTimerTuple { Column = col };
                if (PeriodActionTimerTuple.Environment_HasDispatcher)
                {
                    tuple.Timer = ViewModelDefinitionsInApplication.CreateIDispatcherTimerImplementor();
                    tuple.Timer.Interval = TimeSpan.FromMilliseconds(col.ActionPeriodicityMillisec);
                    // The lambda captures the foreach variable, which is new for each pass, so
                    // each timer offers its own column.
                    tuple.Timer.Tick += (s, e) => PeriodicActionPotentialExecute(col);
                    tuple.Timer.Start();
                }
                PeriodicActionTimerList.Add(tuple);
            }
        }

        /// <summary>
        /// Calls the action with the column's read-only and visible state (the view's effective
        /// expressions, on the root), now and again each time they change.
        /// </summary>
        public void UpdateReadOnlyAndVisibleChangeAction(ViewModelColumn column, object target, Action<ViewModelColumn, object, bool, bool> action)
        {
            // A fresh subscriber for each call. When either result changes, it cancels itself and
            // calls this method again, which evaluates again, subscribes with a new subscriber and
            // calls the action with the new state. Once the view is freed, the chain stops.
            var subscriber = new EventSubscriber();
            subscriber.Receive += (s, e) =>
            {
                subscriber.CancelAllSubscriptions();
                if (!_isCleanedForFree)
                    UpdateReadOnlyAndVisibleChangeAction(column, target, action);
            };
            IOclService ocl = EcoServiceHelper.GetOclService(_sp);
            IClassifier rootType = RootViewModelClass == null ? null : RootViewModelClass.IClass;
            // Both expressions run on the root with the root class as static type; the RebindSelf
            // inside the Effective methods lets nested columns see their class's current object as
            // self.
            IElement ro = ocl.EvaluateAndSubscribe(GetElement(), rootType, _variables, GetEffectiveReadOnlyExpression(column), subscriber.AsISubscriber, null);
            IElement visible = ocl.EvaluateAndSubscribe(GetElement(), rootType, _variables, GetEffectiveVisibleExpression(column), subscriber.AsISubscriber, null);
            // Read-only only when the result is exactly true, and visible unless it is exactly
            // false, so a null result leaves the column editable and visible.
            action(column, target, ro != null && true.Equals(ro.AsObject), visible == null || !false.Equals(visible.AsObject));
        }

        /// <summary>
        /// Asks the OnColumnUIOverride listeners about the column's UI; true when the default UI is
        /// still to be made.
        /// </summary>
        public bool CheckColumnOverride(ViewModelColumn column, ViewModelUIComponentType type)
        {
            // With no listener the default UI is made; listeners can clear ContinueWithDefault,
            // and the last one to set it decides.
            if (OnColumnUIOverride == null)
                return true;
            var args = new OnColumnUIOverrideArgs { ViewModel = this, ViewModelColumn = column, ViewModelUIComponentType = type, ContinueWithDefault = true };
            OnColumnUIOverride(this, args);
            return args.ContinueWithDefault;
        }

        public string DebugInfoAboutQueryPlans()
        {
            return QueryPlanFeedback ?? "";
        }

        /// <summary>The text in the user's language when a translation service is installed.</summary>
        public string GetTranslatedText(string text)
        {
            // Without an installed translation service the text comes back unchanged.
            var translation = _sp.GetEcoService<INorviRenUITranslation>();
            return translation == null ? text : translation.Translate(text);
        }

        /// <summary>The root handle: its element is the root object.</summary>
        public ReferenceHandle RootHandle
        {
            get
            {
                // Made on first use, on the current space, typed by the root class's name and
                // pointing at the root at that moment; later RootObject sets update it.
                if (_rootHandle == null)
                {
                    _rootHandle = new ReferenceHandle();
                    _rootHandle.EcoSpace = _es;
                    if (RootViewModelClass != null && RootViewModelClass.IClass != null)
                        _rootHandle.StaticValueTypeName = RootViewModelClass.IClass.Name;
                    _rootHandle.SetElement(_rootObject);
                }
                return _rootHandle;
            }
        }

        /// <summary>The root object; setting it also sets vCurrent_Root.</summary>
        public IEcoObject RootObject
        {
            get { return _rootObject; }
            set
            {
                // The field is set first, then the handle and the variable, so both see the new
                // root.
                _rootObject = value;
                if (_rootHandle != null)
                    _rootHandle.SetElement(value);
                // The root class's current variable follows the root, and a null root clears it;
                // SetOclVariableValueFromName ignores a variable it does not find.
                if (RootViewModelClass != null)
                    SetOclVariableValueFromName(RootViewModelClass.NameOfCurrentVariable_Ocl(), value == null ? null : value.AsIObject());
            }
        }

        public IElement GetElement()
        {
            return _rootObject == null ? null : _rootObject.AsIObject();
        }

        public void SetElement(IEcoObject root)
        {
            RootObject = root;
        }

        public IExternalVariableList GetIExternalVariableList()
        {
            return _variables;
        }

        /// <summary>
        /// Adds a variable of the given type unless one of that name is there.
        /// </summary>
        internal void EnsureVariable(string name, IClassifier type)
        {
            // A shared external value with this name and exactly this type is added itself, so the
            // view and the host see one variable; otherwise a new variable of the type is made.
            // Nothing is added when the name is already there, or when there is no match and no
            // type.
            IExternalVariable external = ExternalValue(_es, name);
            if (_variables[name] == null && external != null && external.StaticUmlType == type)
                _variables.Add(external);
            else if (_variables[name] == null && type != null)
                _variables.Add(name, type);
        }

        /// <summary>
        /// Keyed weakly by space, so a space's shared values go away with the space.
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<EcoSpace, IModifiableVariableList> s_ExternalValues =
            new System.Runtime.CompilerServices.ConditionalWeakTable<EcoSpace, IModifiableVariableList>();

        /// <summary>
        /// A variable a host fills before it brings up a view (a deep link's variable values): the
        /// space keeps one per name, typed as the view models of the space declare that variable,
        /// and a view made later in the space shares it (EnsureVariable). Null when no view
        /// model declares the name.
        /// </summary>
        public static IExternalVariable GetExternalValueElement(EcoSpace es, string name)
        {
            // The space's list is made on first request.
            IModifiableVariableList values = s_ExternalValues.GetValue(es, x => x.GetEcoService<IVariableFactoryService>().CreateVariableList());
            // On the first request for a name, the view model definitions of the space's type are
            // searched in order, and the first that declares the variable fixes its type; later
            // requests find it in the list.
            if (values[name] == null)
                foreach (string vmName in ViewModelDefinitionsInApplication.ViewModels(es.GetType()))
                {
                    IExternalVariable declared = ViewModelDefinitionsInApplication.ViewModelFromName(vmName, es).GetPrePeekOfVariables(es)[name];
                    if (declared != null)
                    {
                        values.Add(name, declared.StaticUmlType);
                        break;
                    }
                }
            return values[name];
        }

        private static IExternalVariable ExternalValue(EcoSpace es, string name)
        {
            IModifiableVariableList values;
            // Unlike GetExternalValueElement, this never makes a list or a variable; a null space,
            // or a space with no shared list, gives null.
            return es != null && s_ExternalValues.TryGetValue(es, out values) ? values[name] : null;
        }

        public IElement GetOclVariableValueFromName(string name)
        {
            IExternalVariable v = _variables[name];
            return v == null ? null : v.Element;
        }

        /// <summary>
        /// Sets the variable's value: an element, an object or a plain value; null clears it.
        /// Unknown names are ignored.
        /// </summary>
        public void SetOclVariableValueFromName(string name, object value)
        {
            IExternalVariable v = _variables[name];
            // Also skipped when the variable has no element to write into.
            if (v == null || v.Element == null)
                return;
            // The value is brought to the plain form the element stores: an Eco object becomes its
            // IObject's AsObject, an element its AsObject, and any other value is used as it is.
            object asObject = value;
            if (value is IEcoObject && !(value is IElement))
                asObject = (value as IEcoObject).AsIObject().AsObject;
            else if (value is IElement)
                asObject = (value as IElement).AsObject;
            // List variables are cleared and refilled: from a list, every object is copied in
            // order; a single object gives a one-item list; any other value, null included, leaves
            // the list empty.
            if (v.Element is IObjectList)
            {
                IObjectList l = v.Element as IObjectList;
                l.Clear();
                if (value is IObjectList)
                    foreach (IObject o in (value as IObjectList).ToArray())
                        l.Add(o);
                else if (value is IObject)
                    l.Add(value as IObject);
            }
            else if (!Equals(v.Element.AsObject, asObject))
                v.Element.AsObject = asObject;
            else
                return;
            // A scalar equal to the current value returns before these events, so setting the same
            // value twice raises them once; a list variable raises them on every call.
            if (OnVariableChanged != null)
                OnVariableChanged(this, new VariableChangedEventArgs { VariableName = name });
            if (OnValidationsOutOfDate != null)
                OnValidationsOutOfDate(this, EventArgs.Empty);
        }

        /// <summary>
        /// The variable as an OclVariable over a handle that shows its value.
        /// </summary>
        public OclVariable OclVariableFromName(string name)
        {
            IExternalVariable v = _variables[name];
            if (v == null)
                return null;
            OclVariable res;
            // Made once per name: the handle points at the variable's element when it is created,
            // and later calls return the same OclVariable.
            if (!_oclVariables.TryGetValue(name, out res))
            {
                ReferenceHandle h = new ReferenceHandle();
                h.EcoSpace = _es;
                h.SetElement(v.Element);
                res = new OclVariable(name, h);
                _oclVariables.Add(name, res);
            }
            return res;
        }

        /// <summary>
        /// The view's variables as one OclVariables component (OclVariableFromName for each); built
        /// once, or anew when recreate is set.
        /// </summary>
        public Eco.Handles.OclVariables OclVariables(bool recreate)
        {
            // Without recreate, the first component is returned even when variables were added
            // since; recreate builds a new one, but its entries still come from the per-name
            // cache.
            if (_oclVariablesComponent == null || recreate)
            {
                _oclVariablesComponent = new Eco.Handles.OclVariables();
                foreach (IExternalVariable v in _variables)
                    _oclVariablesComponent.OclVariableCollection.Add(OclVariableFromName(v.Name));
            }
            return _oclVariablesComponent;
        }
        private Eco.Handles.OclVariables _oclVariablesComponent;

        internal void ViewModelClassCreated(ViewModelClass vmc)
        {
            if (OnViewModelClassCreated != null)
                OnViewModelClassCreated(this, new ViewModelClassCreatedArgs { ViewModelClass = vmc });
        }

        public ViewModelClass FindViewModelClassFromNameOrRuntimeName(string name)
        {
            ViewModelClass res;
            // Looked up first by dictionary key, then by scanning for a class whose Name matches;
            // null when neither finds one.
            if (AllViewModelClasses.TryGetValue(name, out res))
                return res;
            return AllViewModelClasses.Values.FirstOrDefault(c => c.Name == name);
        }

        #region expressions for the status class
        /// <summary>
        /// The read-only expression of a column: its own, or'ed with the view's read-only
        /// expression when the column writes persistent data.
        /// </summary>
        public string GetEffectiveReadOnlyExpression(ViewModelColumn column)
        {
            // Example: a non-static column with no expression of its own gets "false"; with the
            // view's ExternalExpressionForReadOnly set to IsLocked it becomes (false) or
            // (IsLocked), with a line break inside each bracket. Action columns keep only their
            // own expression.
            string own = column.ExpressionForReadOnly;
            if (string.IsNullOrEmpty(own))
                own = column.IsStatic ? "true" : "false";
            string view = ExpressionForReadOnlyEffective;
            if (view != "false" && !column.IsAction)
                own = "(" + own + "\r\n) or (" + view + "\r\n)";
            return RebindSelf(column, own);
        }

        public string GetEffectiveVisibleExpression(ViewModelColumn column)
        {
            string own = column.ExpressionForVisible;
            if (string.IsNullOrEmpty(own))
                own = "true";
            return RebindSelf(column, own);
        }

        public string GetEffectiveStyleExpression(ViewModelColumn column)
        {
            if (!string.IsNullOrEmpty(column.StyleRefExpression))
                return RebindSelf(column, column.StyleRefExpression);
            // Without a style expression, the static style name is quoted as an OCL string with
            // its single quotes removed, so Warn's becomes 'Warns'; a null name gives ''.
            return "'" + (column.StyleRef ?? "").Replace("'", "") + "'";
        }

        /// <summary>
        /// Status expressions are evaluated on the root; an expression of a nested column sees
        /// its own class's current object as self.
        /// </summary>
        private string RebindSelf(ViewModelColumn column, string expression)
        {
            // Constants need no self, so they are not wrapped.
            if (expression == "true" || expression == "false")
                return expression;
            ViewModelClass owner = column.OwningDisplayClass;
            if (owner == null || owner == RootViewModelClass)
                return expression;
            // Example: in a nested class Order, the expression Total > 0 becomes let self=<Order's
            // current variable> in (Total > 0).
            return "let self=" + owner.NameOfCurrentVariable_Ocl() + " in (" + expression + "\r\n)";
        }

        public string ExpressionForReadOnlyEffective
        {
            // An unset external expression counts as "false", which GetEffectiveReadOnlyExpression
            // treats as no view-wide read-only.
            get { return string.IsNullOrEmpty(ExternalExpressionForReadOnly) ? "false" : ExternalExpressionForReadOnly; }
        }
        #endregion

        #region actions
        /// <summary>
        /// Runs the named action column of the named class with the given element as its self.
        /// </summary>
        public void ExecuteAction(IElement content, string viewModelClassName, string actionName)
        {
            // An unknown class, or a column that is not an action, throws. A given content also
            // becomes the class's current object before the run, so expressions that read that
            // variable see it.
            ViewModelClass vmc = FindViewModelClassFromNameOrRuntimeName(viewModelClassName);
            if (vmc == null)
                throw new Exception("No such class " + viewModelClassName + " in view model " + Name);
            ViewModelColumn col = vmc.ColumnFromName(actionName);
            if (col == null || !col.IsAction)
                throw new Exception("No such action " + actionName + " in " + viewModelClassName);
            if (content != null)
                SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl(), content);
            OnExecute(content, col);
        }

        public void ExecuteAction(string viewModelClassName, string actionName)
        {
            ViewModelClass vmc = FindViewModelClassFromNameOrRuntimeName(viewModelClassName);
            // Runs on the class's current object; an unknown class passes null, and the overload
            // above then throws.
            ExecuteAction(vmc == null ? null : GetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl()), viewModelClassName, actionName);
        }

        public bool CanExecuteAction(string viewModelClassName, string actionName, SubscriberPair subscriberBlock)
        {
            // Only the value-change subscriber of the pair is used, for both subscription kinds.
            ISubscriber subscriber = subscriberBlock == null ? null : subscriberBlock.ValueChangeSubscriber;
            ViewModelClass vmc = FindViewModelClassFromNameOrRuntimeName(viewModelClassName);
            ViewModelColumn col = vmc == null ? null : vmc.ColumnFromName(actionName);
            if (col == null || !col.IsAction)
                return false;
            string exp = col.ExpressionForEnableConsideringPossibleAbstractActionAndAlsoIfThatActionIsClassAction;
            // No enable expression means enabled; otherwise only a boolean true enables, so a null
            // or non-boolean result disables.
            if (string.IsNullOrEmpty(exp))
                return true;
            IElement res = EcoServiceHelper.GetOclService(_sp).EvaluateAndSubscribe(GetElement(), _variables, exp, subscriber, subscriber);
            return res != null && res.AsObject is bool && (bool)res.AsObject;
        }

        /// <summary>
        /// Executes the column's expression with the action language (the abstract action's, if
        /// the column renders one); the host may take over through OnViewModelActionExecute.
        /// </summary>
        internal void OnExecute(IElement content, ViewModelColumn col)
        {
            // A listener that clears ContinueWithStandardImplementation takes over, and the action
            // language does not run.
            if (OnViewModelActionExecute != null)
            {
                var args = new OnViewModelActionExecuteEventArgs { ViewModelColumn = col, ContinueWithStandardImplementation = true };
                OnViewModelActionExecute(this, args);
                if (!args.ContinueWithStandardImplementation)
                    return;
            }
            ViewModelClass vmc = col.OwningDisplayClass;
            // Without a given content, the class's current object is self.
            IElement self = content ?? GetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl());
            // Reset before the first run, so a request left over from an earlier action does not
            // cause a rerun.
            _executeAgainOnce = false;
            Execute(self, col);
            // selfVM.ExecuteCurrentActionAgainOnce asked for one more run: the second run's own
            // request is not honoured
            if (_executeAgainOnce)
                Execute(self, col);
            _executeAgainOnce = false;
        }

        private bool _executeAgainOnce;

        private void Execute(IElement self, ViewModelColumn col)
        {
            // An abstract action's expression replaces the column's own: a class action runs on
            // self, any other on the root. An abstract action with no execute expression does
            // nothing and does not fall back to the column's expression.
            AbstractActionRuntime aa = col.GetAbstractAction();
            if (aa != null)
            {
                if (!string.IsNullOrEmpty(aa.ExecuteExpression))
                    EcoServiceHelper.GetActionLanguageService(_sp).Execute(aa is ClassActionRuntime ? self : GetElement(), aa.ExecuteExpression, _variables);
                return;
            }
            if (!string.IsNullOrEmpty(col.Expression))
                EcoServiceHelper.GetActionLanguageService(_sp).Execute(self, col.Expression, _variables);
        }

        internal void PeriodicActionPotentialExecute(ViewModelColumn col)
        {
            if (OnPeriodicActionPotentialExecute != null)
                OnPeriodicActionPotentialExecute(this, new OnPeriodicActionPotentialExecuteArgs { Column = col });
        }

        internal void MaintainListOfAbstractActionsUsedByButtons(string actionIdRef)
        {
            // Empty references are not recorded, and the set keeps each id once.
            if (!string.IsNullOrEmpty(actionIdRef))
                _abstractActionsUsedByButtons.Add(actionIdRef);
        }

        public bool IsUsedByButton(string actionId)
        {
            return _abstractActionsUsedByButtons.Contains(actionId);
        }

        public ActionRenderPositionEnum GetCorrectRenderPosition(ActionRenderPositionEnum wanted)
        {
            // Without a toolbar, every action goes to the left side.
            return GetUseToolbar() ? wanted : ActionRenderPositionEnum.LeftSide;
        }

        public bool GetUseToolbar()
        {
            // UseToolbar counts as true when the tag is missing.
            return TaggedValues.ValueForTagBoolean("UseToolbar", true);
        }

        public bool ShowActionMenuForCurrentInNesting(ViewModelClass vmc)
        {
            return vmc.AlwaysShowActions || vmc.Actions.Count > 0;
        }

        /// <summary>
        /// The access groups that name this view model (by identity or name).
        /// </summary>
        private List<AccessGroupRuntime> AccessGroupsOfThisView(EcoSpace es, out ActionsRuntime ar)
        {
            // A null space, or no actions runtime for the space's type, gives an empty list and a
            // null ar.
            ar = es == null ? null : ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
            var res = new List<AccessGroupRuntime>();
            if (ar == null)
                return res;
            // A group matches when it lists the view's Identity (Name when Identity is null) or
            // its Name.
            foreach (AccessGroupRuntime ag in ar.AccessGroups.Values)
                if (ag.ViewModelIdRefs.Contains(Identity ?? Name) || ag.ViewModelIdRefs.Contains(Name))
                    res.Add(ag);
            return res;
        }

        /// <summary>
        /// Enabled when no access group with a view-enable expression names this view, or one of
        /// them says enabled.
        /// </summary>
        public bool EnableDueToAccessGroups(EcoSpace es)
        {
            ActionsRuntime ar;
            // Only groups that use a view-enable expression count; two such groups, one disabled
            // and one enabled, give true, and no such group also gives true.
            var ags = AccessGroupsOfThisView(es ?? _es, out ar).Where(a => a.IsViewEnabledUsed).ToList();
            return ags.Count == 0 || ags.Any(a => a.IsViewEnabled(es ?? _es));
        }

        public bool VisibleDueToAccessGroups(EcoSpace es, IObject root)
        {
            ActionsRuntime ar;
            var ags = AccessGroupsOfThisView(es ?? _es, out ar);
            // With no actions runtime, or no group that names the view, the view is visible.
            if (ar == null || ags.Count == 0)
                return true;
            return ar.IsVisibleGivenListOfAccessGroups(es ?? _es, ags, true);
        }

        /// <summary>
        /// True when any of the named access groups is enabled.
        /// </summary>
        public bool AccessGroupsEnable(string commaSeparatedAccessGroups, SubscriberPair subscriberBlock)
        {
            // An empty list gives false. Names are trimmed, so "Admins, Sales" checks Admins and
            // then Sales; unknown names are skipped, and the first enabled group returns true.
            ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(_es.GetType());
            if (ar == null || string.IsNullOrEmpty(commaSeparatedAccessGroups))
                return false;
            foreach (string name in commaSeparatedAccessGroups.Split(','))
            {
                AccessGroupRuntime ag;
                if (ar.AccessGroupsByName.TryGetValue(name.Trim(), out ag) && ag.IsEnabled(_es))
                    return true;
            }
            return false;
        }
        #endregion

        #region seekers
        public bool IsSeeker()
        {
            // A view counts as a seeker when it has the variable vSeekParam.
            return _variables["vSeekParam"] != null;
        }

        /// <summary>The search action of a seeker: the first action column of the root class.</summary>
        public ViewModelColumn GetFirstSeekerAction()
        {
            return RootViewModelClass == null ? null : RootViewModelClass.Columns.FirstOrDefault(c => c.IsAction);
        }

        public bool IsMemorySeeker()
        {
            return TaggedValues.ValueForTagBoolean("MemorySeeker", false);
        }

        public void ExecuteSearchAction(bool reQuery)
        {
            // A listener on OnSelfVMSearch replaces the built-in search entirely.
            if (OnSelfVMSearch != null)
                OnSelfVMSearch(this, new SearchArgs());
            else
            {
                // The batch counter and the old-result list start empty on each call; the classes
                // in effect are not used afterwards.
                int batch = 0;
                List<object> old = null;
                List<ViewModelClass> inEffect;
                SearchLogic.ExecuteSearch(_sp, this, ref batch, ref old, out inEffect, GetMaxFetch(), reQuery);
            }
        }

        internal void SeekerLogicAddResultAndEvaluateQueryPlan(IObjectList result, bool reQuery)
        {
            // Replaces what vSeekerResult holds with the result, without duplicates, so A, B, A
            // gives A, B; nothing happens without that list variable or without a result.
            IObjectList seekerResult = GetOclVariableValueFromName("vSeekerResult") as IObjectList;
            if (seekerResult == null || result == null)
                return;
            seekerResult.Clear();
            foreach (IObject o in result.ToArray())
                if (!seekerResult.Contains(o))
                    seekerResult.Add(o);
        }

        public int GetMaxFetch()
        {
            int res;
            var tv = TaggedValues.GetItemByTag("MaxFetch");
            // A MaxFetch tag that is missing or not an integer gives -1.
            if (tv != null && int.TryParse(tv.Value, out res))
                return res;
            return -1;
        }
        #endregion

        #region refresh, query plans and style
        public void PSExpression_Refresh()
        {
            if (OnPSExpressionRefresh != null)
                OnPSExpressionRefresh(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the column's expression in the database (OCL-PS) on the class's current object.
        /// </summary>
        public IElement ExecutePS(string viewModelClassName, string columnName)
        {
            ViewModelClass vmc = FindViewModelClassFromNameOrRuntimeName(viewModelClassName);
            ViewModelColumn col = vmc == null ? null : vmc.ColumnFromName(columnName);
            if (col == null)
                return null;
            // Self is the class's current object, or the root when that is null.
            IElement self = GetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl()) ?? GetElement();
            return EcoServiceHelper.GetOclPsService(_sp).Execute(self, _variables, col.Expression, -1, 0);
        }

        public void ExecuteRefresh()
        {
            // The refresh is skipped when no persistence service is installed; the PS refresh
            // event is raised either way.
            _sp.GetEcoService<IPersistenceService>()?.Refresh(true);
            PSExpression_Refresh();
        }

        public string GetGridDataAsTabSepData(string columnName)
        {
            var args = new OnGetGridDataAsTabSepDataForRootColumnEventArgs { ColumnName = columnName };
            if (OnGetGridDataAsTabSepDataForRootColumn != null)
                OnGetGridDataAsTabSepDataForRootColumn(this, args);
            return args.ResultingData;
        }

        public void ExecuteQueryPlan()
        {
            // Needs both a root class and a root object; otherwise nothing is fetched.
            if (RootViewModelClass != null && GetElement() != null)
                RootViewModelClass.ModernQueryPlanExpressionsRunToFindMissing(GetElement(), true, false);
        }

        public void ExecuteFetchHints(IObjectList list)
        {
            // Loads the whole list, from index 0 to Count - 1, through the persistence service
            // when one is installed.
            if (list != null)
                _sp.GetEcoService<IPersistenceService>()?.EnsureRange(list, 0, list.Count - 1);
        }

        internal void ModernQueryPlanCurrentlyWorkingWith(ViewModelClass vmc, bool detail, ViewModelColumn column)
        {
            // Logged at level 3, so only detailed query plan logging shows it.
            QPLog.Log("Working with " + (vmc == null ? "" : vmc.RuntimeName) + (column == null ? "" : "." + column.RuntimeName), 3);
        }

        internal void ListOfOutOfDateCurrentVariables_Add(ViewModelClass vmc)
        {
            _outOfDateCurrentVariables.Add(vmc);
        }

        internal void ListOfOutOfDateCurrentVariables_Remove(ViewModelClass vmc)
        {
            _outOfDateCurrentVariables.Remove(vmc);
        }

        internal void StyleWasChanged(ViewModelColumn col, ViewModelUIComponentType type)
        {
            if (OnColumnUIApplyStyle != null)
                OnColumnUIApplyStyle(this, new OnColumnUIApplyStyleArgs { ViewModel = this, ViewModelColumn = col, ViewModelUIComponentType = type });
        }

        public ViewModelColumn GetGroupBoxFromId(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            // Group boxes are matched on Identity among every column of every class; an empty id
            // gives null.
            return ViewModelColumns.FirstOrDefault(c => c.IsGroupBox && c.Identity == id);
        }

        /// <summary>
        /// Collects the broken constraints of the objects this view shows.
        /// </summary>
        public void UpdateErrorsFromConstraints(List<string> errors, List<string> nested, List<string> warnings, ISubscriber subscriber)
        {
            IObject root = GetElement() as IObject;
            if (root == null)
                return;
            foreach (IConstraint c in root.UmlClass.Constraints)
            {
                // Constraints opted out by id, and those without a body, are skipped. A name is
                // added only when the constraint evaluates to false, so a null or non-boolean
                // result is not an error.
                if (OptOutConstraints.Contains(c.Id) || c.Body == null || string.IsNullOrEmpty(c.Body.Body))
                    continue;
                IElement res = EcoServiceHelper.GetOclService(_sp).EvaluateAndSubscribe(root, _variables, c.Body.Body, subscriber, subscriber);
                if (res != null && res.AsObject is bool && !(bool)res.AsObject)
                    errors.Add(c.Name);
            }
        }

        public static bool WillThisExpressionEffectPersistentData(IEcoServiceProvider sp, IClass umlclass, IExternalVariableList variables, string expression, bool actionLanguage)
        {
            if (string.IsNullOrEmpty(expression))
                return false;
            // A text test on the lower-cased expression, not a parse: assignment, create, delete
            // and collection add, remove or clear make it true, so "self.Name := 'x'" gives true.
            string e = expression.ToLower();
            return e.Contains(":=") || e.Contains(".create") || e.Contains(".delete") || e.Contains("->add(") || e.Contains("->remove(") || e.Contains("->clear");
        }

        public bool ColumnToHarvest(ViewModelColumn column)
        {
            return column.IsPSExpression;
        }
        #endregion

        #region string formats
        public string EffectiveStringFormatNumber { get; private set; }
        public string EffectiveStringFormatNumberAngular { get; private set; }
        public string EffectiveStringFormatDecimalNumber { get; private set; }
        public string EffectiveStringFormatDecimalNumberAngular { get; private set; }

        public void EnsureDefaultStringFormatConstants()
        {
            // Set once: a non-null number format means all four are already filled.
            if (EffectiveStringFormatNumber != null)
                return;
            EffectiveStringFormatNumber = TaggedValues.GetItemByTag("StringFormatNumber")?.Value ?? "{0:0}";
            EffectiveStringFormatNumberAngular = TaggedValues.GetItemByTag("StringFormatNumberAngular")?.Value ?? "number:0";
            // With no StringFormatDecimalNumber tag, decimals use {0:0.00}, so 3.14159 shows as
            // 3.14.
            EffectiveStringFormatDecimalNumber = TaggedValues.GetItemByTag("StringFormatDecimalNumber")?.Value ?? "{0:0.00}";
            EffectiveStringFormatDecimalNumberAngular = TaggedValues.GetItemByTag("StringFormatDecimalNumberAngular")?.Value ?? "number:2";
        }
        #endregion

        #region navigation, modes and life time
        public void Navigate(IEcoObject root, string viewmodel)
        {
            // The url is the view name, plus a slash and the root's external id when a root is
            // given; it goes to the OnNavigateUrl listeners for the same tab.
            NavigateUrl(viewmodel + (root == null ? "" : "/" + EcoServiceHelper.GetExternalIdService(_sp).IdForObject(root)), false);
        }

        public void NavigateUrl(string url, bool openNewTab)
        {
            if (OnNavigateUrl != null)
                OnNavigateUrl(this, new OnNavigateUrlEventArgs { TargetUrl = url, OpenNewTab = openNewTab });
        }

        public IObjectList GetDirtylistForSave()
        {
            return _sp.GetEcoService<IDirtyListService>().AllDirtyObjects();
        }

        /// <summary>The dirty-list context of the screen that shows the view (its identity).</summary>
        public Guid InstanceIdentity { get; set; }
        /// <summary>Set while the view is behind a modal view of its window environment.</summary>
        public bool BlockedByModal { get; set; }

        /// <summary>Saves the objects changed in the view's context (InstanceIdentity).</summary>
        public void SaveContextBasedOnInstanceIdentity(bool restore)
        {
            // Only the dirty list of this view's context is saved; with no context service, or
            // nothing dirty, nothing is written.
            IObjectList dirty = _sp.GetEcoService<IDirtyListForContextService>()?.GetContextDirtyList(InstanceIdentity);
            if (dirty != null && dirty.Count > 0)
                _sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(dirty);
        }

        /// <summary>An action that brings up a view after a save (SaveAndShowViewModelAsModalDialogOrTab) saves all changes first.</summary>
        public static void CheckAndDoSaveBeforeNavigate(EcoSpace es, AbstractActionRuntime action)
        {
            // Only that framework action saves, and then it saves every dirty object of the space,
            // not just this view's context.
            if (action != null && action.ExecuteFrameworkRuntimeAction == ExecuteFrameworkRuntimeActionRT.SaveAndShowViewModelAsModalDialogOrTab)
                es.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(es.GetEcoService<IDirtyListService>().AllDirtyObjects());
        }

        #region the SysDoc batch pattern: documents opened while a model has class SysDocBatch are caught in a batch shown in the view SysDocBatchView
        /// <summary>The model has the class SysDocBatch (with SysDocs, SysDocBatchViewRequested and SysDocBatchViewShowing).</summary>
        public static bool SysDocBatchPatternUse(EcoSpace es)
        {
            return es != null && es.TypeSystem.GetClassifierByName("SysDocBatch") is IClass;
        }

        /// <summary>The batch that catches documents now: the newest one not shown yet, or a new one.</summary>
        public static IObject SysDocBatchReportCatcherGetActive(EcoSpace es)
        {
            // The last batch in allInstances that is not showing is reused; when there is none, a
            // new SysDocBatch object is created, so a call can add a batch.
            IObject res = es.GetEcoService<IOclService>().Evaluate("SysDocBatch.allInstances->select(b|not b.SysDocBatchViewShowing)->last") as IObject;
            if (res == null || res.IsNull())
                res = es.GetEcoService<IObjectFactoryService>().CreateNewObject((IClass)es.TypeSystem.GetClassifierByName("SysDocBatch"));
            return res;
        }

        /// <summary>The active batch has asked for its view, which is not shown yet.</summary>
        public bool SysDocBatchViewRequestedShowButNotShown()
        {
            if (!SysDocBatchPatternUse(_es))
                return false;
            // Getting the active batch can create one, and then the flags are read from the new
            // object.
            IObject batch = SysDocBatchReportCatcherGetActive(_es);
            return batch.Properties["SysDocBatchViewRequested"].GetValue<bool>() && !batch.Properties["SysDocBatchViewShowing"].GetValue<bool>();
        }

        /// <summary>The batch view closes: its batch (the root) asks for no view any more; it stays shown, so the next document starts a new batch.</summary>
        public void SysDocBatchViewClosing()
        {
            IObject batch = GetElement() as IObject;
            // Acts only when the root is a SysDocBatch object; SysDocBatchViewShowing is left as
            // it is.
            if (batch != null && !batch.IsNull() && batch.UmlClass.Name == "SysDocBatch")
                batch.Properties["SysDocBatchViewRequested"].SetValue<bool>(false);
        }
        #endregion

        /// <summary>The application runs in a global read-only mode (the misc settings say so): the view offers to toggle it.</summary>
        public bool ReadOnlyModeExists
        {
            get
            {
                INorviRenMiscSettings settings = _sp.GetEcoService<INorviRenMiscSettings>();
                return settings != null && settings.GlobalReadOnlyMode;
            }
        }

        /// <summary>The action being executed runs once more when it ends.</summary>
        public void ExecuteCurrentActionAgainOnce()
        {
            // OnExecute reads this flag after the first run and clears it after the second.
            _executeAgainOnce = true;
        }

        public void LogEntry(string entry)
        {
            QPLog.Log(entry, 0);
        }

        /// <summary>
        /// A flag kept by the view itself; ReadOnlyModeExists reads the settings service instead.
        /// </summary>
        private bool _readOnlyMode;
        public bool GetReadOnlyModeIfExists()
        {
            return _readOnlyMode;
        }

        public void SetReadOnlyModeIfExists(bool value)
        {
            _readOnlyMode = value;
        }

        public bool IsStillActive()
        {
            return !_isCleanedForFree;
        }

        public bool IsCleanedForFree { get { return _isCleanedForFree; } }

        public void ShutdownPeriodicActions()
        {
            // Timers are stopped and the list emptied; columns listed without a timer are just
            // dropped.
            foreach (var t in PeriodicActionTimerList)
                if (t.Timer != null)
                    t.Timer.Stop();
            PeriodicActionTimerList.Clear();
        }

        public void Dispose()
        {
            // A second call returns at once, so the freeing runs once.
            if (_isCleanedForFree)
                return;
            ShutdownPeriodicActions();
            // The loop works on a copy of the classes, not on the dictionary itself.
            foreach (ViewModelClass vmc in AllViewModelClasses.Values.ToArray())
                vmc.CleanForFree();
            _modernQueryPlanvCurrentSubs.CancelAllSubscriptions();
            // Set last; UpdateReadOnlyAndVisibleChangeAction checks it to end its chain of
            // subscriptions.
            _isCleanedForFree = true;
        }

        public void CleanForFree()
        {
            Dispose();
        }
        #endregion
    }
}
