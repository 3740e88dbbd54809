/*
 * Represents one element (column) of a view-model class at runtime: it holds the design-time
 * settings for the element's expressions, layout, presentation text and tagged values, and derives
 * runtime values from them. Many getters compute their value on first use and cache it, among them
 * the OCL-safe runtime name, sibling helper columns, the connected abstract action, the
 * persistent-data flag and the display-position decision. When an abstract action is connected, it
 * feeds the presentation string and the enable expression. SubscribeToStyleChanges starts a cycle
 * in which the style expression is evaluated with subscriptions and re-evaluated through the
 * display queue whenever it changes; CleanForFree ends that cycle and detaches the column. The
 * query-plan methods evaluate the column's expressions against loaded context so that the data
 * they need is fetched, and recurse into detail-association classes.
 */
using Eco.Actions.Runtime;
using Eco.Framework.Impl.Frontside;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using NorviRen.SharedInterfaces.WebAssembly;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// A column belongs to exactly one ViewModelClass, which is passed to the internal constructor.
    /// Dispose only calls CleanForFree.
    /// </summary>
    public class ViewModelColumn:ViewModelElement,IDisposable, IViewModelColumnIntf
    {
        /// <summary>
        /// The owning class, returned by both OwningDisplayClass and ViewModelClass. CleanForFree
        /// sets it to null, after which ViewModel returns null and the name helpers return empty
        /// strings.
        /// </summary>
        ViewModelClass _vc;

        internal string ColumnForPickListName;

        /// <summary>
        /// Cached sibling columns named RuntimeName plus "_Visible", "_ReadOnly" or "_Style". Each
        /// has a separate Initiated flag because a null lookup result is a valid answer; without
        /// the flag a missing sibling would be searched for again on every call.
        /// </summary>
        private ViewModelColumn _ExplicitColumnFor_Visible;
        private bool _ExplicitColumnFor_VisibleInitiated = false;
        private ViewModelColumn _ExplicitColumnFor_ReadOnly;
        private bool _ExplicitColumnFor_ReadOnlyInitiated = false;
        private ViewModelColumn _ExplicitColumnFor_Style;
        private bool _ExplicitColumnFor_StyleInitiated = false;
        private string _ModelName;
        /// <summary>
        /// _runtimeNameBasedOnName records which ModelName _runtimeName was computed from, so
        /// RuntimeName remaps only after ModelName changes.
        /// </summary>
        private string _runtimeName;
        private string _runtimeNameBasedOnName;
        /// <summary>
        /// Result of the abstract-action lookup in GetAbstractAction. The Initiated flag is set
        /// only once a lookup has actually been attempted.
        /// </summary>
        private AbstractActionRuntime _AbstractActionRuntimeIfConnected;
        private bool _AbstractActionRuntimeIfConnectedInitiated = false;
        /// <summary>
        /// Set by InitPresentationString when the presentation text contains "&lt;ActionName&gt;".
        /// PresentationString then asks the abstract action for its text instead of using
        /// _PresentationString.
        /// </summary>
        private bool _useAbstractActionPresentation;
        /// <summary>
        /// Null means the display position has not been computed yet. HasDisplayPosition fills it
        /// on first use.
        /// </summary>
        private bool? _hasDisplayPosition;
        /// <summary>
        /// Cached classifier used by the span logic. EnsureSpanChacedTypeSet tells "never set"
        /// apart from "set to null".
        /// </summary>
        private IClassifier _ensureSpanCachedType;
        IViewModelClassIntf IViewModelColumnIntf.DetailAssociation => DetailAssociation;

        /// <summary>
        /// Memo pair for ExpressionWillEffectPersistentData. The Init flag is raised before the
        /// value is computed, and the value starts as true.
        /// </summary>
        bool _ExpressionWillEffectPersistentDataInit = false;
        bool _ExpressionWillEffectPersistentData = false;

        /// <summary>
        /// Caches for GetRendersAction and GetActionRenderedBy. Only a successful lookup is stored;
        /// a miss is searched for again on the next call.
        /// </summary>
        ViewModelColumn _RendersAction;
        ViewModelColumn _ActionRenderedBy;

        /// <summary>
        /// Subscriber that drives style re-evaluation. It is created in SubscribeToStyleChanges and
        /// released in CleanForFree.
        /// </summary>
        EventSubscriber _evsubForStyleChange;
        /// <summary>
        /// Layout values used when the column sits inside a placing container.
        /// GetPCMinSizeInYDirection picks PCMinSize or PCMinSizeSecondary depending on whether the
        /// container is a row.
        /// </summary>
        public int PCGrow;
        public int PCMarginTop;
        public int PCMarginBottom;
        public int PCMarginLeft;
        public int PCMarginRight;
        public int PCMaxSize;
        public int PCMinSize;
        public int PCIndex;
        public int PCMaxSizeSecondary;
        public int PCMinSizeSecondary;
        public bool PCIgnoreContent;
        internal ViewModelColumn(ViewModelClass vc)
        {
            _vc = vc;
        }

        /// <summary>
        /// Any value other than "" makes InternalHasDisplayPosition return false, and that includes
        /// null.
        /// </summary>
        string _erroroninit = "";
        string _PresentationString = "";

        /// <summary>
        /// Returns null when the column has no owning class, for example after CleanForFree. Many
        /// members below dereference this without checking.
        /// </summary>
        public ViewModel ViewModel
        {
            get
            {
                if (OwningDisplayClass == null)
                    return null;
                else
                    return OwningDisplayClass.ViewModel;
            }
        }

        /// <summary>
        /// Compared with RendersActionIdRef and ActionRenderedByIdRef when columns of the same
        /// class look each other up.
        /// </summary>
        public string Identity { get; set; }
        public string ErrorOnInit
        {
            get
            {
                return _erroroninit;
            }
            set
            {
                _erroroninit = value;
            }
        }
        /// <summary>
        /// Computed default or explicit StyleRef value for this viewmodelelement
        /// </summary>
        public string StyleRef { get; set; }

        /// <summary>
        /// result from styling expressions as defined at design time
        /// </summary>
        public string StyleDesign { get; set; }

        /// <summary>
        /// Evaluated by UpdateStyleAndSubscribe against the view model's root element. Its string
        /// result becomes StyleRef.
        /// </summary>
        public string StyleRefExpression { get; set; }
        /// <summary>
        /// When true, a non-grid detail-association column is not limited to actions and
        /// IncludeHere columns in InternalHasDisplayPosition.
        /// </summary>
        public bool ContentOverride { get; set; }

        /// <summary>
        /// Builds an OCL enable expression from the connected abstract action. It applies only to
        /// an action column that has no ExpressionForReadOnly of its own and has an action
        /// connected; in every other case it returns "". The result is three parts joined with "
        /// and ": a read-only part, an enable part and an optional access-group part.
        /// </summary>
        public string EnableExpressionOverrideFromAbstractAction
        {
            get
            {
                if (IsAction)
                {
                    if (string.IsNullOrEmpty(ExpressionForReadOnly))
                        if (GetAbstractAction() != null)
                        {
                            var a = GetAbstractAction();
                            string trueString = "true";
                            string expforread = "";
                            string expfore = "";
                            bool useInversionOfReadonly = false;

                            // The view model's external read-only expression is included, negated,
                            // only when the action would change persistent data for this class. A
                            // read-only view thereby disables only the actions that write.
                            if (!string.IsNullOrEmpty(ViewModel.ExternalExpressionForReadOnly))
                                if(ViewModelClass.IClass is IClass)
                                    if (a.GetExpressionWillEffectPersistentData(ViewModel.EcoServiceProvider, ViewModelClass.IClass as IClass, ViewModel.GetIExternalVariableList()))
                                        useInversionOfReadonly = true;

                            // Example: external read-only "ro", action writes, EnableExpression
                            // empty, no access-group expression. This gives "(not(ro\r\n)) and
                            // true".
                            if(useInversionOfReadonly)
                                expforread = "(not(" + ViewModel.ExternalExpressionForReadOnly + "\r\n))";
                            else
                                expforread = trueString;

                            if (!string.IsNullOrEmpty(a.EnableExpression))
                                expfore = "(" + a.EnableExpression + "\r\n)";
                            else
                                expfore = trueString;

                            //ocl for if expression can be run by current role
                            string addThis = "";
                            // Adds the expression that limits the action to the current role's
                            // access groups, when the action provides one.
                            string acgex = a.GetSelfVMEnbleDueToAccessGroupsExpression(ViewModel.EcoSpace, ViewModel); 
                            if (!string.IsNullOrEmpty(acgex))
                                addThis = " and " + acgex;

                            string ret = expforread + " and " + expfore + addThis;
                            // Only the exact "true and true" case collapses to "", which means no
                            // override. Any access-group part keeps the full string.
                            if (ret  == trueString+" and "+ trueString)
                                return "";
                            else
                                return ret;
                        }
                }
                return "";
            }
        }

        /// <summary>
        /// The enable expression callers should evaluate. The abstract-action override wins when it
        /// is non-empty. Otherwise ExpressionForEnable is used.
        /// </summary>
        public string ExpressionForEnableConsideringPossibleAbstractActionAndAlsoIfThatActionIsClassAction
        {
            get
            {
                var toret = ExpressionForEnable;
                string overrideenable = EnableExpressionOverrideFromAbstractAction;
                if (overrideenable != "")
                {
                    toret = overrideenable;
                    // For class actions, self is rebound to this class's current-object variable:
                    // "let self=<variable> in (<expr>\r\n)". Blank expressions are left as they
                    // are.
                    if (GetAbstractAction() is ClassActionRuntime)
                    {
                        if (toret != null && !string.IsNullOrEmpty(toret.Trim()))
                            toret = "let self=" + ViewModelClass.NameOfCurrentVariable_Ocl() + " in (" + toret + "\r\n)";
                    }
                }
                else //override does not exist, use the old boring method
                {
                    // Without an override, a column of a nested class has its enable expression
                    // rebound to the root class's current variable. Root-class columns keep the
                    // expression unchanged.
                    if (OwningDisplayClass != ViewModel.RootViewModelClass)
                    {
                        if (toret != null && !string.IsNullOrEmpty(toret.Trim()))
                            toret = "let self=" + ViewModel.RootViewModelClass.NameOfCurrentVariable_Ocl() + " in (" + toret + "\r\n)";
                    }
                }
                return toret;
            }
        }

        public int PresentationStringColSpan { get; set; }

        public bool IsStatic { get; set; }

        /// <summary>
        /// A non-empty ExpressionForReadOnly suppresses EnableExpressionOverrideFromAbstractAction
        /// completely.
        /// </summary>
        public string ExpressionForReadOnly { get; set; }
        public string ExpressionForEnable { get; set; }
        public string ExpressionForVisible { get; set; }

        /// <summary>
        /// Looks up a sibling column in the same class once and caches the result, including null.
        /// Example: a column with RuntimeName "Amount" finds "Amount_Visible".
        /// </summary>
        public ViewModelColumn GetExplicitColumnFor_Visible()
        {
            if (!_ExplicitColumnFor_VisibleInitiated)
            {
                _ExplicitColumnFor_Visible = OwningDisplayClass.ColumnFromName(RuntimeName + "_Visible");
                _ExplicitColumnFor_VisibleInitiated = true;
            }
            return _ExplicitColumnFor_Visible;
        }

        /// <summary>
        /// Same once-only lookup as the Visible variant, using the suffix "_ReadOnly".
        /// </summary>
        public ViewModelColumn GetExplicitColumnFor_ReadOnly()
        {
            if (!_ExplicitColumnFor_ReadOnlyInitiated)
            {
                _ExplicitColumnFor_ReadOnly = OwningDisplayClass.ColumnFromName(RuntimeName + "_ReadOnly");
                _ExplicitColumnFor_ReadOnlyInitiated = true;
            }
            return _ExplicitColumnFor_ReadOnly;
        }

        /// <summary>
        /// Same once-only lookup, using the suffix "_Style".
        /// </summary>
        public ViewModelColumn GetExplicitColumnFor_Style()
        {
            if (!_ExplicitColumnFor_StyleInitiated)
            {
                _ExplicitColumnFor_Style = OwningDisplayClass.ColumnFromName(RuntimeName + "_Style");
                _ExplicitColumnFor_StyleInitiated = true;
            }
            return _ExplicitColumnFor_Style;
        }

        /// <summary>
        /// CleanForFree sets this to null, so SpawnedArtifacts returns null afterwards.
        /// </summary>
        private Dictionary<string, object> _SpawnedArtifacts = new Dictionary<string, object>();

        /// <summary>
        /// Same backing field as ModelName; Name is the read-only view of it.
        /// </summary>
        public string Name
        {
            get
            {
                return _ModelName;
            }
        }

        /// <summary>
        /// The modelname
        /// </summary>
        public string ModelName
        {
            get
            {
                return _ModelName;
            }
            set
            {
                _ModelName = value;
            }
        }
        /// <summary>
        /// ModelName mapped according to RuntimeCharMode
        /// so that it conforms to rules for allowed symbols for OCL identifyers
        /// </summary>
        public string RuntimeName
        {
            get
            {
                // Until ModelName is first set, both fields are null, so this returns the null
                // _runtimeName without mapping anything.
                if (_runtimeNameBasedOnName == _ModelName)
                    return _runtimeName;
                _runtimeNameBasedOnName = _ModelName;
                // National characters are mapped first, then reserved names are adjusted, so the
                // reserved-name check sees the already mapped text.
                _runtimeName = Common.MapCharacters(_ModelName, IdentifierCharacterMode.MapNationalChars);
                _runtimeName = AvoidCertainNamesThatCauseProblems(_runtimeName);
                return _runtimeName;
            }
        }

        /// <summary>
        /// Only "count", compared case-insensitively, is changed. "Count" becomes "Count_"; every
        /// other name is returned unchanged.
        /// </summary>
        private string AvoidCertainNamesThatCauseProblems(string runtimeName)
        {
            if (runtimeName.ToLower() == "count")
                return runtimeName + "_";
            return runtimeName;
        }

        public int ColSpan { get; set; }

        /// <summary>
        /// OCL expression which produces a single object, a list,
        /// a string or number result
        /// </summary>
        public string Expression { get; set; }
        /// <summary>
        /// True if this element is an action
        /// </summary>
        public bool IsAction { get; set; }

        /// <summary>
        /// An action that also has a detail association.
        /// </summary>
        public bool IsInPlacePopup
        {
            get
            {
                return IsAction && this.DetailAssociation != null;
            }
        }

        public bool IsPSExpression { get; set; }

        /// <summary>
        /// A zero or negative ActionPeriodicityMillisec makes the action non-periodic.
        /// </summary>
        public bool IsPeriodicAction
        {
            get
            {
                return IsAction && ActionPeriodicityMillisec > 0;
            }
        }

        public int ActionPeriodicityMillisec { get; set; }

        /// <summary>
        /// True if this element IsGroupBox
        /// </summary>
        public bool IsGroupBox { get; set; }

        /// <summary>
        /// if set indicated the wid of the surrounding groupbox
        /// </summary>
        public string IncludeInGroupBox_Id { get; internal set; }

        public string AbstractActionIdRef { get; set; }

        /// <summary>
        /// Resolves AbstractActionIdRef through the action runtime registered for the eco space's
        /// type. The attempt is recorded only when that runtime exists and the id is non-empty.
        /// Until then every call retries and returns null. A successful match is also reported to
        /// the view model's list of actions used by buttons.
        /// </summary>
        public AbstractActionRuntime GetAbstractAction()
        {

            if (!_AbstractActionRuntimeIfConnectedInitiated)
            {
                if (ViewModelDefinitionsInApplication.GetActionsRuntime(SafeGetEcoType()) != null)
                    if(AbstractActionIdRef != null)
                        if (AbstractActionIdRef != "")
                        {
                            _AbstractActionRuntimeIfConnectedInitiated = true;
                            _AbstractActionRuntimeIfConnected = ViewModelDefinitionsInApplication.GetActionsRuntime(SafeGetEcoType()).AllActionsByIdentity[AbstractActionIdRef];
                            if (_AbstractActionRuntimeIfConnected != null)
                            {
                                ViewModel.MaintainListOfAbstractActionsUsedByButtons(AbstractActionIdRef);
                            }
                        }
            }
            return _AbstractActionRuntimeIfConnected;
        }

        /// <summary>
        /// Returns null when the view model has no EcoSpace. That null is then passed on as the
        /// lookup key for the actions runtime.
        /// </summary>
        private Type SafeGetEcoType()
        {
            Type ret = null;
            if (ViewModel.EcoSpace != null)
                ret = ViewModel.EcoSpace.GetType();
            return ret;
        }

        /// <summary>
        /// True only for an action in a seeker view model that has no abstract action and whose
        /// expression is empty or contains "selfvm.search". The search check is case-insensitive
        /// because the expression is lowered first.
        /// </summary>
        public bool IsSeekAction()
        {
            if (IsAction)
                if (ViewModel.IsSeeker())
                    if (string.IsNullOrEmpty(Expression) || Expression.ToLower().Contains("selfvm.search"))
                        if (GetAbstractAction() == null)
                            return true;
            return false;
        }
        /// <summary>
        /// Hands execution to the view model with a null sender and this column.
        /// </summary>
        internal void OnExecute()
        {
            ViewModelClass.ViewModel.OnExecute(null, this);
        }

        /// <summary>
        /// The null checks let a periodic timer fire harmlessly after the column has been detached.
        /// </summary>
        internal void ExecutePeriodAction()
        {
            if(ViewModelClass != null && ViewModelClass.ViewModel != null)
                ViewModelClass.ViewModel.PeriodicActionPotentialExecute(this);
        }

        /// <summary>
        /// Local tagged values take precedence over those on the model feature. A tag that exists
        /// with a null Value counts as absent. "" is returned when neither source has a value.
        /// </summary>
        public string TaggedValueLocalAndModelInfo(string tag)
        {
            var local = TaggedValues?.GetItemByTag(tag);
            if (local != null)
                if (local.Value != null)
                    return local.Value;

            if (ModelInfo != null)
            {
                var tv = ModelInfo.TaggedValues.GetItemByTag(tag);
                if (tv != null)
                    if (tv.Value != null)
                        return tv.Value;
            }
            return "";
        }

        public bool HasDefaultName { get; set; }

        public string PresentationString
        {
            get
            {
                // An action whose presentation text held "<ActionName>" asks the abstract action
                // for its text, based on the current object. Without a connected action it falls
                // back to the translated, de-camelled ModelName.
                if (IsAction)
                    if (_useAbstractActionPresentation)
                    {
                        var abstractaction = GetAbstractAction();
                        if (abstractaction != null)
                        {
                            IElement icurrent = null;
                            // The current object comes from the class's FunctionToFindCurrent when
                            // one is set. Otherwise a typed null reference of the class's type is
                            // used, which only works when IClass is an IClass.
                            if (OwningDisplayClass.FunctionToFindCurrent != null)
                            {
                                icurrent = OwningDisplayClass.FunctionToFindCurrent(OwningDisplayClass);
                            }
                            else
                            {
                                if (OwningDisplayClass.IClass is IClass)
                                    icurrent = ViewModel.EcoServiceProvider.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(OwningDisplayClass.IClass as IClass);
                            }
                            return abstractaction.PresentationBasedOnContext(icurrent as IObject);
                        }
                        else
                            return Translate(ModelName.DeCamelString());

                    }
                {
                    {//Metric
                        // Adds a unit suffix to the translated text. Example: presentation
                        // "Weight" with a PresentationUnit tag of "kg" gives "Weight (kg)".
                        string metricimperial = TaggedValueLocalAndModelInfo("MetricImperial");

                        // The model's PresentationUnit tag is used only when MetricImperial is
                        // absent and the feature is not owned by an association class.
                        if (string.IsNullOrEmpty(metricimperial) && ModelInfo != null
                            && (ModelInfo.Owner == null || ModelInfo.Owner.ClassifierType != ClassifierType.AssociationClass))
                        {
                            var tv = ModelInfo.TaggedValues.GetItemByTag(EcoTaggedValues.PresentationUnit.Tag);
                            if (tv != null)
                            {
                                var unit = tv.Value;
                                if (!string.IsNullOrEmpty(unit))
                                {
                                    return Translate(_PresentationString) + " (" + unit + ")";
                                }
                            }
                        }
                        else
                        {
                            // This branch is also reached when ModelInfo is null or its owner is
                            // an association class. In those cases a suffix is added only if
                            // MetricImperial is set and a translation service exists.
                            var svc = ViewModel.EcoServiceProvider.GetEcoService<INorviRenUITranslation>();
                            if (svc != null)
                                    if (!string.IsNullOrEmpty(metricimperial))
                                        return Translate(_PresentationString) +
                                                    " (" + svc.GetMetricImperialUnit(metricimperial) + ")";
                        }
                    }
                    return Translate(_PresentationString);
                }
            }
        }

        /// <summary>
        /// Passes text through unchanged when no translation service is registered.
        /// </summary>
        private string Translate(string translateable)
        {
            var svc = ViewModel.EcoServiceProvider.GetEcoService<INorviRenUITranslation>();
            if (svc != null)
                return svc.Translate(translateable);
            return translateable;
        }

        /// <summary>
        /// "&lt;Name&gt;" is replaced with the de-camelled ModelName, so ModelName must already be
        /// set. For actions, a "&lt;ActionName&gt;" placeholder replaces the whole text with the
        /// de-camelled name and turns on abstract-action presentation. A null pres stays null.
        /// </summary>
        public void InitPresentationString(string pres)
        {
            //only executed once at construction
            if(pres != null)
                pres = pres.Replace("<Name>", ModelName.DeCamelString());
            if (IsAction)
                if (pres != null && pres.Contains("<ActionName>"))
                {
                    pres = ModelName.DeCamelString();
                    _useAbstractActionPresentation = true;
                }
            _PresentationString = pres;
        }

        public int RowSpan { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }

        public ViewModelClass DetailAssociation { get; set; }
        public ViewModelClass DetailAssociationRecurse { get; set; }
        public ViewModelColumn ColumnForPickList { get; set; }
        public ViewModelColumn PickListForColumn { get; set; }

        public int SuggestedTabOrder { get; internal set; }

        /// <summary>
        /// OwningDisplayClass and ViewModelClass are the same object under two names.
        /// </summary>
        public ViewModelClass OwningDisplayClass
        {
            get
            {
                return _vc;
            }
        }
        public ViewModelClass ViewModelClass
        {
            get
            {
                return _vc;
            }
        }

        public bool ColumnUsedForPickList { get; set; }
        public IClassifier ExpressionResultType { get; internal set; }
        public bool ExpressionResultIsImmutable { get; internal set; }
        /// <summary>
        /// UML metamodel feature for this column
        /// </summary>
        public IStructuralFeature ModelInfo { get; internal set; }
        public bool AllowNull { get; internal set; }
        public int ColSpanWhenInGrid { get; set; }
        public NullRowMode NullRowMode { get; set; }
        public string NullRowRepresentation { get; set; }

        /// <summary>
        /// Gets a dictionary for storing any artifacts that a 
        /// special view generator might want to store
        /// </summary>
        public Dictionary<string, object> SpawnedArtifacts
        {
            get { return _SpawnedArtifacts; }
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; to T, so int? gives int. Returns null when there is no result
        /// type or its ObjectType is null.
        /// </summary>
        public Type GetNonNullableResultType()
        {
            if (ExpressionResultType == null)
                return null;

            Type type = ExpressionResultType.ObjectType;
            if (type != null)
                if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                {
                    NullableConverter nullableConverter = new NullableConverter(type);
                    type = nullableConverter.UnderlyingType;
                }

            return type;
        }

        /// <summary>
        /// Only double, int, float and decimal count, after nullable unwrapping. long, short and
        /// other numeric types return false.
        /// </summary>
        public bool IsNumericType()
        {
            var nonnullable = GetNonNullableResultType();
            if (nonnullable == typeof(double)) return true;
            if (nonnullable == typeof(int)) return true;
            if (nonnullable == typeof(float)) return true;
            if (nonnullable == typeof(decimal)) return true;
            return false;
        }

        public bool IsCollection { get; internal set; }

        /// <summary>
        /// The result is computed once and cached. A per-row callback forces a recompute and
        /// overwrites the cache, so the next plain call returns that per-row answer.
        /// </summary>
        public bool HasDisplayPosition(bool thisIsCallBackPerListViewRow = false)
        {
            if (!_hasDisplayPosition.HasValue | thisIsCallBackPerListViewRow)
                _hasDisplayPosition = InternalHasDisplayPosition(thisIsCallBackPerListViewRow);
            return _hasDisplayPosition.Value;
        }

        /// <summary>
        /// The checks run in order, and the first one that matches decides. Negative coordinates,
        /// NotVisible, an init error or use as a pick-list column always mean the column gets no
        /// position.
        /// </summary>
        private bool InternalHasDisplayPosition(bool thisIsCallBackPerListViewRow=false)
        {
            if (XPos < 0 || YPos < 0)
                return false;
            if (NotVisible)
                return false;
            if (ErrorOnInit != "")
                return false;
            if (ColumnUsedForPickList)
                return false;
            // In a grid, outside the per-row callback, a column gets a position only if its detail
            // association is itself shown as a grid, which is a nested grid.
            if (OwningDisplayClass.DisplayAsGrid
                && !thisIsCallBackPerListViewRow)
            {
                // i and ip columns should be skipped over here
                if (DetailAssociation != null)
                    if (DetailAssociation.DisplayAsGrid)
                        return true;

                return false;
            }
            else
            {
                // A non-grid detail association without ContentOverride is placed only if it is an
                // action or carries the IncludeHere tag.
                if ( DetailAssociation != null 
                    && !DetailAssociation.DisplayAsGrid
                    && !ContentOverride)
                {
                    if (IsAction)
                        return true;
                    if (TaggedValues.ValueForTagBoolean("IncludeHere", false))
                        return true;

                    return false;
                }
                else
                {//For non grids no details -> only root columns
                    // Details that lead to admin classes are never placed in the non-grid case.
                    if (DetailAssociation != null)
                        if (DetailAssociation.IsAdmin)
                            return false;

                    // A nested class with no RootColumn does not place its columns, except for the
                    // view model's root class. An action that another element renders
                    // (ActionRenderedByIdRef set) is not placed either.
                    if (
                        (OwningDisplayClass.RootColumn  == null 
                        && OwningDisplayClass != ViewModel.RootViewModelClass)
                        || (IsAction && !string.IsNullOrEmpty(ActionRenderedByIdRef)) //Render button by some other element
                        )
                        return false;

                    return true;
                }
            }
        }

        /// <summary>
        /// Helper column names in the root handle combine the class and column runtime names.
        /// Example: class "Order", column "Amount" gives "Order_Amount_ReadOnly". "" is returned
        /// once the column is detached.
        /// </summary>
        public string NameOfReadOnlyColumnInRootHandle()
        {
            if (ViewModelClass != null)
                return ViewModelClass.RuntimeName + "_" + RuntimeName + "_ReadOnly";
            else
                return "";
        }

        /// <summary>
        /// Same pattern with the suffix "_Enabled".
        /// </summary>
        public string NameOfEnabledColumnInRootHandle()
        {
            if (ViewModelClass != null)
                return ViewModelClass.RuntimeName + "_" + RuntimeName + "_Enabled";
            else
                return "";
        }

        /// <summary>
        /// Same pattern with the suffix "_Visible".
        /// </summary>
        public string NameOfVisibleColumnInRootHandle()
        {
            if (ViewModelClass != null)
                return ViewModelClass.RuntimeName + "_" + RuntimeName + "_Visible";
            else
                return "";
        }

        /// <summary>
        /// Same pattern with the suffix "_Style".
        /// </summary>
        public string NameOfStyleColumnInRootHandle()
        {
            if (this.ViewModelClass != null)
                return ViewModelClass.RuntimeName + "_" + RuntimeName + "_Style";
            else
                return "";
        }

        /// <summary>
        /// Checks ViewModelClass but reads OwningDisplayClass; both return the same field. Example:
        /// "Order_Amount_control".
        /// </summary>
        public string GetSuggestedNameForSpawnedControl()
        {
            if (ViewModelClass != null)
                return OwningDisplayClass.RuntimeName + "_" + RuntimeName + "_control";
            else
                return "";
        }

        /// <summary>
        /// Same pattern as the control name, with the suffix "_label".
        /// </summary>
        public string GetSuggestedNameForSpawnedLabel()
        {
            if (ViewModelClass != null)
                return OwningDisplayClass.RuntimeName + "_" + RuntimeName + "_label";
            else
                return "";
        }

        /// <summary>
        /// A detail-association column names its grid after the detail class ("Lines_grid"). Other
        /// columns use "&lt;class&gt;_&lt;column&gt;_grid".
        /// </summary>
        public string GetSuggestedNameForSpawnedGrid()
        {
            if (DetailAssociation != null)
                return DetailAssociation.RuntimeName + "_grid";
            else
                return OwningDisplayClass.RuntimeName + "_" + RuntimeName + "_grid";
        }

        /// <summary>
        /// Validations are keyed by name. Dictionary.Add throws ArgumentException if two
        /// validations with the same name are hooked to one column.
        /// </summary>
        Dictionary<string, ViewModelValidation> _ViewModelValidations = new Dictionary<string, ViewModelValidation>();

        internal void HookUpThisValidation(ViewModelValidation viewModelValidation)
        {
            _ViewModelValidations.Add(viewModelValidation.Name, viewModelValidation);
        }

        public Dictionary<string, ViewModelValidation> ViewModelValidations
        {
            get
            {
                return _ViewModelValidations; 
            }
        }

        bool _ensureSpanChacedTypeSet = false;
        internal bool EnsureSpanChacedTypeSet
        {
            get { return _ensureSpanChacedTypeSet; }
        }

        /// <summary>
        /// The flag is raised even when iClassifier is null, so callers can tell "cached null" from
        /// "not cached".
        /// </summary>
        internal void SetEnsureSpanCachedType(IClassifier iClassifier)
        {
            _ensureSpanCachedType = iClassifier;
            _ensureSpanChacedTypeSet = true;
        }

        internal IClassifier GetEnsureSpanCachedType()
        {
            return _ensureSpanCachedType;
        }

        /// <summary>
        /// Clears and drops the artifacts, detaches from the owning class and shuts down the style
        /// subscriber. The subscriber is cleaned before its Receive handler is removed.
        /// Display-queue work owned by this column is removed last, so a queued style refresh
        /// cannot run after cleanup.
        /// </summary>
        internal void CleanForFree()
        {
            SpawnedArtifacts.Clear();
            _SpawnedArtifacts = null;
            _vc = null;
            _evsubForStyleChange?.CleanForFree();
            if (_evsubForStyleChange != null) _evsubForStyleChange.Receive -= _evsubForStyleChange_Receive;
            _evsubForStyleChange = null;
            DisplayQueue.RemoveAllWithOwner(this);
        }

        /// <summary>
        /// Type of component this ViewModelElement should be rendered into
        /// </summary>
        public ViewModelUIComponentType ViewModelUIComponentType { get; internal set; }

        /// <summary>
        /// Action to render into position of this element
        /// </summary>
        public string RendersActionIdRef { get; internal set; }

        /// <summary>
        /// If set means that someone else renders the Action
        /// </summary>
        public string ActionRenderedByIdRef { get; internal set; }

        public bool NotVisible { get; internal set; }
        public bool VisibleFollowsEnable { get; internal set; }
        
        public string PlacingContainerId { get; internal set; }

        public PlacingContainerRuntime PlacingContainer { get; internal set; }

        public string PCSelfAlign { get; internal set; }
        public string MountPointToViewModelIfSet { get; internal set; }
        public string MountPointToViewModelIdIfSet { get; internal set; }

        /// <summary>
        /// Computed once. The WillEffectPersistedDataOverrideValue tag, when it reads "true" or
        /// "false" in any case, decides. Otherwise the connected abstract action is asked, and
        /// failing that the view model judges Expression. When the class is not an IClass, the
        /// value stays at its default of true.
        /// </summary>
        public bool ExpressionWillEffectPersistentData
        {
            get
            {
                if(!_ExpressionWillEffectPersistentDataInit)
                {
                    _ExpressionWillEffectPersistentDataInit = true;
                    _ExpressionWillEffectPersistentData = true;
                    string overridevalue = TaggedValues?.ValueForTag("WillEffectPersistedDataOverrideValue", "none");
                    if (overridevalue.ToLower() == "true" || overridevalue.ToLower() == "false")
                    {
                        _ExpressionWillEffectPersistentData = overridevalue.ToLower() == "true";
                        return _ExpressionWillEffectPersistentData;
                    }
                    if (ViewModelClass.IClass is IClass)
                    {
                        if (GetAbstractAction() != null)
                        {
                            _ExpressionWillEffectPersistentData =
                           GetAbstractAction().
                           GetExpressionWillEffectPersistentData(ViewModel.EcoServiceProvider, ViewModelClass.IClass as IClass, ViewModel.GetIExternalVariableList());
                        }
                        else
                        {
                                _ExpressionWillEffectPersistentData = ViewModel.WillThisExpressionEffectPersistentData(ViewModel.EcoServiceProvider, ViewModelClass.IClass as IClass, ViewModel.GetIExternalVariableList(), Expression, IsAction);
                        }
                    }
                }
                return _ExpressionWillEffectPersistentData;
            }
        }

        /// <summary>
        /// Finds the first column in the same class whose Identity matches RendersActionIdRef and
        /// that is an action. Only a successful match is cached.
        /// </summary>
        public ViewModelColumn GetRendersAction()
        {
            if(RendersActionIdRef != null)
                if (_RendersAction == null)
                {
                    foreach(var c in OwningDisplayClass.Columns)
                    {
                        if(c.Identity==RendersActionIdRef && c.IsAction)
                        {
                            _RendersAction = c;
                            break;
                        }
                    }
                }
            return _RendersAction;
        }

        /// <summary>
        /// Mirror of GetRendersAction: it matches ActionRenderedByIdRef against non-action columns.
        /// </summary>
        public ViewModelColumn GetActionRenderedBy()
        {
            if (ActionRenderedByIdRef != null)
                if (_ActionRenderedBy == null)
                {
                    foreach (var c in OwningDisplayClass.Columns)
                    {
                        if (c.Identity == ActionRenderedByIdRef && !c.IsAction)
                        {
                            _ActionRenderedBy = c;
                            break;
                        }
                    }
                }
            return _ActionRenderedBy;
        }

        /// <summary>
        /// Does nothing without a root handle. Otherwise it creates the subscriber, hooks its
        /// handler first and then runs the first evaluation, which registers the initial
        /// subscriptions.
        /// </summary>
        internal void SubscribeToStyleChanges()
        {
            if (ViewModel != null)
            {
                if (ViewModel.RootHandle != null)
                {
                    _evsubForStyleChange = new EventSubscriber();
                    _evsubForStyleChange.Receive += _evsubForStyleChange_Receive;
                    UpdateStyleAndSubscribe();
                }
            }
        }

        /// <summary>
        /// The null check ignores events that arrive after CleanForFree. Existing subscriptions are
        /// cancelled before re-evaluation so they do not accumulate. The refresh is queued with
        /// this column as owner, so CleanForFree can remove it.
        /// </summary>
        private void _evsubForStyleChange_Receive(object sender, EventArgs e)
        {
            if (_evsubForStyleChange == null)
                return;
            _evsubForStyleChange.CancelAllSubscriptions();
            new DisplayQueueThis(() =>
            {
                UpdateStyleAndSubscribe();
            }, this);
        }

        public void Dispose()
        {
            CleanForFree();
        }

        private void UpdateStyleAndSubscribe()
        {
            if (ViewModel != null)
                if (ViewModel.RootHandle != null)
                    if (!ViewModel.IsCleanedForFree)
                    {
                        // Subscribing to the root handle's element means that a change of the root
                        // object also triggers a re-evaluation.
                        ViewModel.RootHandle.SubscribeToElement(_evsubForStyleChange.AsISubscriber);
                        string nu = "";
                        try
                        {
                            if (Eco.Services.EcoServiceHelper.GetOclService(ViewModel.EcoServiceProvider) != null)
                                if (ViewModel.GetElement() != null)
                                {
                                    // The style expression is evaluated against the root element
                                    // with the same subscriber, so any change it depends on raises
                                    // Receive again.
                                    var res = Eco.Services.EcoServiceHelper.GetOclService(ViewModel.EcoServiceProvider).
                                        EvaluateAndSubscribe(ViewModel.GetElement(),
                                        ViewModel.GetIExternalVariableList(),
                                        StyleRefExpression, _evsubForStyleChange.AsISubscriber,
                                        _evsubForStyleChange.AsISubscriber);
                                    if (res != null)
                                        if (res.AsObject is string)
                                            nu = res.AsObject as string;
                                }
                        }
                        catch {}

                        StyleRef = nu;
                        var aschSvc = Eco.Services.EcoServiceHelper.GetAsyncSupportService(ViewModel.EcoServiceProvider);
                        // In a truly asynchronous context, the change notification is sent to the
                        // main thread. Otherwise it is raised inline.
                        if (aschSvc != null && aschSvc.CurrentContextIsTrulyAsync)
                            aschSvc.DispatchTaskToMainThread(() => { ViewModel.StyleWasChanged(this, ViewModelUIComponentType); });
                        else
                            ViewModel.StyleWasChanged(this, ViewModelUIComponentType);
                    }
        }

        /// <summary>
        /// Reads AutoSelectFirstRow from the detail association's tags. When that tag is absent,
        /// the default is true unless the detail is MultiSelect. A column without a detail
        /// association always returns false.
        /// </summary>
        public bool AutoSelectFirstRow()
        {
            bool retvalue = false;
            if(this.DetailAssociation != null)
            {
                bool tvexists;
                retvalue = this.DetailAssociation.TaggedValues.ValueForTagBooleanExists("AutoSelectFirstRow", false, out tvexists);
                if (!tvexists)
                {
                    //default behavior
                    if (false == this.DetailAssociation.TaggedValues.ValueForTagBoolean("MultiSelect", false))
                        retvalue = true;
                }
            }
            return retvalue;
        }

        /// <summary>
        /// Returns null when the column is not inside a group box. Otherwise the view model
        /// resolves the group box by id.
        /// </summary>
        public ViewModelColumn GetParentGroupBox()
        {
            if (string.IsNullOrEmpty(IncludeInGroupBox_Id))
                return null;
            return ViewModel.GetGroupBoxFromId(IncludeInGroupBox_Id);
        }

        /// <summary>
        /// Walks a leaf column during query planning so that the data its expressions touch gets
        /// loaded. Detail-association and PS-expression columns are skipped. It returns early when
        /// the view model is gone or no longer active.
        /// </summary>
        internal void ModernQueryPlanExpressionRunToFindMissing_Leaf(IElement contextforlevel)
        {
            if (ViewModel == null) return;
            if (!ViewModel.IsStillActive()) return;

            // This indent is paired with the Unindent in finally, so an exception cannot leave the
            // log indentation shifted.
            QPLog.Indent(2);

            try
            {
                if (this.DetailAssociation == null)
                {
                    if (!this.IsPSExpression)
                    {
                        ViewModel.ModernQueryPlanCurrentlyWorkingWith(this.ViewModelClass, false, this);

                        var ocl = this.ViewModel.EcoServiceProvider.GetEcoService<IOclService>();
                        var vars = this.ViewModel.GetIExternalVariableList();

                        if (!this.IsAction)
                        {
                            // For a collection context, the expression is evaluated once per
                            // element. Otherwise it is evaluated once against the context. Each
                            // result is force-loaded and offered to the owning class for freeing.
                            if (contextforlevel is IElementCollection)
                                foreach (IElement e in contextforlevel as IElementCollection)
                                {
                                    var elem = e;
                                    var io = elem as IObject;
                                    if (io != null)
                                    {
                                        var str = io.DefaultStringRepresentation;
                                    }
                                    var ecolres = ocl.Evaluate(elem, this.Expression, vars);
                                    ForceLoad(ecolres);
                                    this.OwningDisplayClass?.CheckAndActIfThisIsAFreeableResult(ecolres);
                                    QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Leaf for ElementCollection with expression " + this.Expression, 2);
                                }
                            else
                            {
                                var singleres = ocl.Evaluate(contextforlevel, this.Expression, vars);
                                ForceLoad(singleres);
                                this.OwningDisplayClass?.CheckAndActIfThisIsAFreeableResult(singleres);
                                QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Leaf with expression " + this.Expression, 2);
                            }
                        }

                        // Enable, visible and style expressions are evaluated against the view
                        // model's root element, not the level context. Their results are
                        // discarded; the evaluation only serves to load what they reference. This
                        // also runs for action columns.
                        var vroot = ViewModel?.GetElement();

                        if (!string.IsNullOrEmpty(this.ExpressionForEnableConsideringPossibleAbstractActionAndAlsoIfThatActionIsClassAction))
                            ocl.Evaluate(vroot, this.ExpressionForEnableConsideringPossibleAbstractActionAndAlsoIfThatActionIsClassAction, vars);
                        if (!string.IsNullOrEmpty(this.ExpressionForVisible))
                            ocl.Evaluate(vroot, this.ExpressionForVisible, vars);
                        if (!string.IsNullOrEmpty(this.StyleRefExpression))
                            ocl.Evaluate(vroot, this.StyleRefExpression, vars);
                    }
                }
            }

            finally
            {
                QPLog.Unindent(2);
            }
        }

        /// <summary>
        /// An object list loads all its objects. Any other element is loaded by reading AsObject.
        /// Null is ignored.
        /// </summary>
        static void ForceLoad(IElement forceloadtrigger)
        {
            if (forceloadtrigger is IObjectList)
                (forceloadtrigger as IObjectList).EnsureObjects();
            else
                if (forceloadtrigger != null)
                {
                    var o = forceloadtrigger.AsObject; // to force load
                }
        }

        /// <summary>
        /// evaluates columns expression - it it is a <see cref="DetailAssociation"/> column
        /// any child columns are evaluated recursively
        /// </summary>
        /// <param name="runallnotsparse">dives into even columns that has no changes - should not be runned</param>
        /// <param name="ocl">use ocl service to evaluate</param>
        /// <param name="vars">external variables present</param>
        /// <param name="contextforlevel">the first loaded system object above the class nesting level</param>
        /// <param name="doStructureNotLevel">This mode "barely" touches tree</param>
        internal void ModernQueryPlanExpressionRunToFindMissing_Structure(bool runallnotsparse, IOclService ocl, IExternalVariableList vars, ref IElement contextforlevel, bool doStructureNotLevel)
        {
            // Logging brackets the whole walk. The matching Unindent sits in finally.
            QPLog.Log("Entering ModernQueryPlanExpressionRunToFindMissing_Structure for " + OwningDisplayClass?.ModelName + "." + ModelName, 2);
            QPLog.Indent(2);
            try
            {
                if (contextforlevel is IObject)
                    QPLog.Log("Object " + (contextforlevel as IObject)?.AsObject?.ToString(), 2);
                if (contextforlevel is IObjectList)
                    QPLog.Log("ObjectList with " + (contextforlevel as IObjectList).Count + " objects", 2);

                // Only non-action, non-PS detail-association columns whose detail class is not
                // admin take part. All other columns return after logging.
                if (!IsAction)
                    if (DetailAssociation != null)
                        if (!IsPSExpression)
                            if (!DetailAssociation.IsAdmin)
                            {
                                ViewModel.ModernQueryPlanCurrentlyWorkingWith(DetailAssociation, true, null);
                                // Root-class columns, except pick-list columns, also subscribe
                                // their expression with the current query-plan subscriber, so
                                // later changes mark the structure.
                                if (ViewModel.RootViewModelClass == ViewModelClass)
                                {
                                    if (PickListForColumn == null)
                                    {
                                        var res = ocl.EvaluateAndSubscribe(contextforlevel,
                                            vars,
                                            Expression,
                                            ViewModel.ModernQueryPlanvCurrentSubs,
                                            ViewModel.ModernQueryPlanvCurrentSubs);
                                        OwningDisplayClass.CheckAndActIfThisIsAFreeableResult(res);
                                    }
                                }
                                // The detail's structure is re-evaluated only if it was touched or
                                // runallnotsparse is set. The touched flag is cleared first.
                                if (DetailAssociation.ModernQueryPlanStructureTouched || runallnotsparse)
                                {
                                    DetailAssociation.ModernQueryPlanStructureTouched = false;
                                    IElement newres = null;
                                    // Pick-list columns over an object list evaluate the
                                    // expression per object and merge every list result into one
                                    // untyped list. Non-list results are dropped.
                                    if (contextforlevel is IObjectList
                                        && PickListForColumn != null)
                                    {
                                        //Picklistspecific - need to run recursively over each loaded object
                                        newres = EcoServiceHelper.GetVariableFactoryService(ViewModel.EcoSpace).CreateUntypedObjectList(false);
                                        foreach (var obj in contextforlevel as IObjectList)
                                        {
                                            var iotherlist = ocl.Evaluate(obj, Expression, vars);
                                            if (iotherlist is IObjectList)
                                                foreach (var otother in iotherlist as IObjectList)
                                                    (newres as IObjectList).Add(otother);
                                        }
                                        QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Structure evaluating picklist with " + Expression, 2);

                                    }
                                    else
                                    {
                                        try
                                        {
                                            QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Structure evaluating '" + Expression.Replace("\r\n", "  ") + "'", 2);
                                            newres = ocl.Evaluate(contextforlevel, Expression, vars);
                                        }
                                        catch (Exception e)
                                        {
                                            QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Structure exception " + e.Message, 2);
                                            // When evaluation fails on a list context, it is
                                            // retried against the value of this class's
                                            // current-object variable. For a non-list context,
                                            // newres stays null. An exception in the retry
                                            // propagates.
                                            if (contextforlevel is IObjectList)
                                            {
                                                //if we are at root level selfvm needs to be rectified
                                                newres = ocl.Evaluate(ViewModel.GetOclVariableValueFromName(ViewModelClass.NameOfCurrentVariable_Runtime()), Expression, vars);
                                            }
                                        }
                                    }
                                    // The 1000 threshold only changes the log message. The list is
                                    // always loaded with EnsureObjects.
                                    if (newres is IObjectList)
                                    {
                                        if ((newres as IObjectList).Count > 1000)
                                        {
                                            QPLog.Log($"Evaluated to more than 1000 objects: {(newres as IObjectList).Count}", 2);
                                        }
                                        else
                                            QPLog.Log($"Evaluation resulted in {(newres as IObjectList).Count} objects", 2);

                                        (newres as IObjectList).EnsureObjects();
                                    }
                                    else if (newres is IObject)
                                    {
                                        var objnewres = ocl.EvaluateAndSubscribe(contextforlevel,
                                            vars,
                                            Expression,
                                            ViewModel.ModernQueryPlanvCurrentSubs,
                                            ViewModel.ModernQueryPlanvCurrentSubs);
                                        OwningDisplayClass.CheckAndActIfThisIsAFreeableResult(objnewres);
                                        QPLog.Log("ModernQueryPlanExpressionRunToFindMissing_Structure subscribing to " + Expression, 2);
                                    }
                                    // The detail class stores the result, including null. The
                                    // recursion below always uses the stored value, so an
                                    // untouched structure reuses the result from an earlier pass.
                                    DetailAssociation.ModernQueryPlanStructureToGetHereResult = newres;
                                }
                                DetailAssociation.ModernQueryPlanExpressionsRunToFindMissing(DetailAssociation.ModernQueryPlanStructureToGetHereResult, runallnotsparse, doStructureNotLevel);
                            }
            }
            finally
            {
                QPLog.Unindent(2);
            }
        }

        /// <summary>
        /// Looks for a label column in the class that owns this class's root column, named
        /// "&lt;RootColumn&gt;_&lt;Name&gt;_Label". Example: "Lines_Amount_Label". Returns null
        /// when there is no root column.
        /// </summary>
        public ViewModelColumn GetLabelExpressionColumnIfGrid()
        {
            if (this.OwningDisplayClass?.RootColumn?.OwningDisplayClass != null)
                return OwningDisplayClass.RootColumn.OwningDisplayClass.ColumnFromName(OwningDisplayClass.RootColumn.Name
                + "_" + Name + "_Label");
            else
                return null;
        }

        /// <summary>
        /// Looks for a label column in the column's own class, named "&lt;Name&gt;_Label".
        /// </summary>
        public ViewModelColumn GetLabelExpressionColumnNoneGrid()
        {
            if (this.OwningDisplayClass != null)
                return OwningDisplayClass.ColumnFromName(Name + "_Label");
            else
                return null;
        }


        /// <summary>
        /// Inside a row container, the Y direction is the secondary axis, so PCMinSizeSecondary is
        /// used. Without a container the result is 0.
        /// </summary>
        public int GetPCMinSizeInYDirection()
        {
            if (this.PlacingContainer != null)
            {
                if (this.PlacingContainer.IsRow)
                    return PCMinSizeSecondary;
                else
                    return PCMinSize;
            }
            return 0;
        }

        /// <summary>
        /// The Recurse tag names a view-model class of this view model. The method returns true and
        /// outputs that class only if the name is found.
        /// </summary>
        internal bool IsValidTreeViewBuilder(out ViewModelClass viewModelClass)
        {
            viewModelClass = null;
            var recurse = this.TaggedValues.ValueForTag("Recurse", "");
            if (string.IsNullOrEmpty(recurse))
                return false;
            if(this.ViewModel.AllViewModelClasses.TryGetValue(recurse, out var vc))
            {
                viewModelClass = vc;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds default format tags only where neither the local nor the model tagged values
        /// provide a non-empty value, so explicit formats are kept. Decimal types are tested first.
        /// Because of the else-if, a type that matches as decimal never receives the plain number
        /// formats.
        /// </summary>
        internal void HandleAutoStringFormatThatAlsoMaybeCultureDependent()
        {
            ViewModel.EnsureDefaultStringFormatConstants();
            if (ExpressionResultType != null)
            {
                if(ExpressionResultType.IsDecimalNumberType())
                {
                    var svc = this.TaggedValueLocalAndModelInfo("StringFormatAngular");
                    if(string.IsNullOrEmpty(svc))
                        (TaggedValues as TaggedValueCollectionImpl).Add("StringFormatAngular", ViewModel.EffectiveStringFormatDecimalNumberAngular);
                    var sv = this.TaggedValueLocalAndModelInfo("StringFormat");
                    if (string.IsNullOrEmpty(sv))
                        (TaggedValues as TaggedValueCollectionImpl).Add("StringFormat", ViewModel.EffectiveStringFormatDecimalNumber);
                }
                else if (ExpressionResultType.IsNumberType())
                {
                    var svc = this.TaggedValueLocalAndModelInfo("StringFormatAngular");
                    if (string.IsNullOrEmpty(svc))
                        (TaggedValues as TaggedValueCollectionImpl).Add("StringFormatAngular", ViewModel.EffectiveStringFormatNumberAngular);
                    var sv = this.TaggedValueLocalAndModelInfo("StringFormat");
                    if (string.IsNullOrEmpty(sv))
                        (TaggedValues as TaggedValueCollectionImpl).Add("StringFormat", ViewModel.EffectiveStringFormatNumber);
                }
            }
        }
    }
}
