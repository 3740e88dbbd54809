/*
 * Ties one level of a view model to a model classifier and its columns, keeps that level's OCL
 * "current" variable in step with the UI, builds its action list, and plans bulk fetches of
 * persistent data. Query plan analysis parses column, action-enable, constraint, method-body,
 * derivation and default-string expressions into per-class sets of structural members and
 * all-instances classes. Objects are later queued on level or structure work lists and turned into
 * fetch conditions, gathered down through the nested detail classes. The conditions run as one
 * multi-condition fetch, while the cache's LocatorAdded event records each newly materialised
 * object. Staleness of the current variable and of actions arrives through subscribers, and the
 * work is redone lazily or through the display queue. CleanForFree tears down columns, subscribers
 * and queued display work, and sets a flag that makes the fetch and update paths return early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Eco.UmlRt;
using NorviRen.SharedInterfaces.WebAssembly;

namespace Eco.ViewModel.Runtime
{
    public partial class ViewModelClass : ViewModelElement, IDisposable, Eco.Services.IExecutionAndDebug, IViewModelClassIntf
    {
        internal XElement ColumnsElem;

        /// <summary>
        /// Owning view model. Every ViewModel access reads this field, so it is set first in the
        /// constructor. OwnerChangedByMount replaces it when the class moves to another view model.
        /// </summary>
        private ViewModel _vm;

        /// <summary>
        /// Receives notifications that the current variable may be stale and forwards them to
        /// CurrentVariableOutOfdate. CleanForFree frees it and sets it to null.
        /// </summary>
        private Subscription.EventSubscriber _currentSubscriber;

        /// <summary>
        /// Makes EnsureQueryplanAndTrackingAccessedObjects run its setup and analysis only once.
        /// _QueryplanForAllinstancesDone does the same for the all-instances fetch.
        /// </summary>
        private bool _initQueryplan = false;
        private bool _QueryplanForAllinstancesDone = false;

        /// <summary>
        /// All objects tracked for this level. The matching "New" set receives only first-time
        /// additions, so it holds the delta that still has to be processed. These four sets exist
        /// only after EnsureQueryplanAndTrackingAccessedObjects has run.
        /// </summary>
        private HashSet<Eco.ObjectRepresentation.IElement> _TrackedObjects;
        private HashSet<Eco.ObjectRepresentation.IElement> _TrackedObjectsNew;
        private HashSet<Eco.ObjectRepresentation.IElement> _TrackedObjectsStructuralToGetHere;
        private HashSet<Eco.ObjectRepresentation.IElement> _TrackedObjectsStructuralToGetHereNew;
        private Subscription.EventSubscriber _StructuralSubscriber;
        private bool _insideQueryPlanStructureExp = false;
        /// <summary>
        /// Set only while ExecuteAllViewModelQueryplanFetchConditions is fetching, so
        /// Cache_LocatorAdded knows where to record newly created objects. It is null at all other
        /// times.
        /// </summary>
        private HashSet<Eco.ObjectRepresentation.IElement> _tempfetchnew;

        private bool _EvaluateStructureExpressionToGetHereAndQueryplanDownstreamIsOutOfDate = false;

        /// <summary>
        /// Guards against queuing more than one pending current-variable update. It is set in
        /// CurrentVariableOutOfdate and cleared in UpdateVCurrentToCurrentValue.
        /// </summary>
        private bool _currentVarOutOfDate = false;

        /// <summary>
        /// The "Structural" pair holds members needed to reach this level from its parent. The
        /// other pair holds members read on this level. Each flat set dedupes members. The
        /// per-class dictionary, keyed by owning class, keeps only members that are persistent,
        /// derived or link-object ends, and it drives the fetch conditions.
        /// </summary>
        private HashSet<IStructuralFeature> _QueryPlansMembersStructural = new HashSet<IStructuralFeature>();
        private Dictionary<IClass, HashSet<IStructuralFeature>> _QueryPlansMembersPerClassifierStructural = new Dictionary<IClass, HashSet<IStructuralFeature>>();
        private HashSet<IStructuralFeature> _QueryPlansMembers = new HashSet<IStructuralFeature>();
        private Dictionary<IClass, HashSet<IStructuralFeature>> _QueryPlansMembersPerClassifier = new Dictionary<IClass, HashSet<IStructuralFeature>>();
        /// <summary>
        /// Classes whose expressions use all-instances. QueryplansForAllinstances fetches them in
        /// full.
        /// </summary>
        private HashSet<IClassifier> _QueryPlansAllInstances = new HashSet<IClassifier>();
        /// <summary>
        /// Classes whose DefaultStringRepresentation has already been analysed in this instance, so
        /// each one is parsed only once.
        /// </summary>
        private HashSet<IClassifier> _QueryPlanTypesSeenAndDoneDefaultRepFor = new HashSet<IClassifier>();
        /// <summary>
        /// Objects waiting to be turned into fetch conditions, one list for structure and one for
        /// level. ModernQueryPlan_AddObjectsForCollector fills them and
        /// ActOnTrackedObjectsWithQueryPlansWorkList_AddCriteriaToCollector drains them.
        /// </summary>
        private HashSet<Eco.ObjectRepresentation.IElement> _worklist_structure = new HashSet<Eco.ObjectRepresentation.IElement>();
        private HashSet<Eco.ObjectRepresentation.IElement> _worklist_level = new HashSet<Eco.ObjectRepresentation.IElement>();
        /// <summary>
        /// Counts the fetch conditions this instance has built. It grows by one for each condition
        /// created.
        /// </summary>
        private int _queryIndex = 0;
        private HashSet<Eco.ObjectRepresentation.IElement> _seenLocalRoots = new HashSet<Eco.ObjectRepresentation.IElement>();

        /// <summary>
        /// The handler is attached before CurrentVariableOutOfdate runs. That call queues a first
        /// update of the current variable only when the view model already has an EcoSpace;
        /// otherwise it does nothing. The class then registers itself with the view model.
        /// </summary>
        internal ViewModelClass(ViewModel vm)
        {
            _vm = vm;
            _currentSubscriber = new Subscription.EventSubscriber();
            _currentSubscriber.Receive += _currentSubscriber_Receive;
            CurrentVariableOutOfdate();
            vm.ViewModelClassCreated(this);
        }

        /// <summary>
        /// Indexes straight into Columns, so an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        IViewModelColumnIntf IViewModelClassIntf.GetColumn(int index)
        {
            return Columns[index];
        }

        int IViewModelClassIntf.ColumnCount
        {
            get { return Columns.Count; }
        }

        /// <summary>
        /// Builds the level query plan for this class in four steps. It analyses the act-as
        /// expression, then constraints (only from the root class of a non-seeker view model), then
        /// action enable expressions, and finally every column. Each step goes through
        /// CalculateQueryPlanActionForExpression in level mode, which records into this instance's
        /// own sets.
        /// </summary>
        public void QueryplanAnalysisViewModelClass(Services.IOclTypeService ocltypeserv, IClassifier rootelemtype, Eco.ObjectRepresentation.IExternalVariableList vars)
        {
            var derivedtype = GetDerivedType(ViewModel.EcoServiceProvider);
            if (!string.IsNullOrEmpty(ExpressionActAsForActions))
                CalculateQueryPlanActionForExpression(ocltypeserv,derivedtype, ExpressionActAsForActions,vars,null);

            if (!ViewModel.IsSeeker())
            {
                if (derivedtype is IClass && this == ViewModel.RootViewModelClass)
                {
                    // Constraints are analysed for this class and for every other class whose root
                    // column is not a pick list. For each, the class and its subtypes are walked
                    // downward, then the superclass chain is walked upward, so inherited
                    // constraints are covered without revisiting the subtype tree.
                    foreach (var viewmodeldisplayclass in ViewModel.AllViewModelClasses.Values)
                    {
                        if (viewmodeldisplayclass == this || (viewmodeldisplayclass.RootColumn != null && viewmodeldisplayclass.RootColumn.PickListForColumn == null))
                        {
                            if (viewmodeldisplayclass.IClass is IClass)
                            {
                                var c = viewmodeldisplayclass.IClass as IClass;
                                QueryplanAnalysisOfConstraints(ocltypeserv,c, true);
                                if(c.SuperClass!=null)
                                    QueryplanAnalysisOfConstraints(ocltypeserv, c.SuperClass, false);
                            }
                        }
                    }
                }
            }

            // With no RootColumn, the null-conditional yields false and the negation makes the
            // test pass. So a root class of class type always gets its actions analysed, while a
            // collection level does so only when one of its columns is an action.
            if (derivedtype is IClass && (!(RootColumn?.IsCollection ?? false) || Columns.Exists(c=>c.IsAction) ))
            {
                Type ty = null;
                // ty stays null without an EcoSpace. If GetActionsRuntime returns null, action
                // analysis is skipped.
                if(ViewModel.EcoSpace!=null)
                    ty = ViewModel.EcoSpace.GetType();
                var ar = ViewModelDefinitionsInApplication.GetActionsRuntime(ty);
                if (ar != null)
                {
                    List<Eco.Actions.Runtime.AbstractActionRuntime> allvalidactions, allinvalidactions;
                    allvalidactions = ar.GetActionsBasedOnViewModelClass(this,null,out allinvalidactions);
                    // Enable expressions of both the valid and the invalid actions are analysed.
                    // Invalid ones can still be rendered as ButtonOnly by
                    // MakeAbsActActionInViewModel, so their data must be fetched too.
                    foreach (
                        var action in
                            allvalidactions)
                    {
                        if (!string.IsNullOrEmpty(action.EnableExpression))
                            CalculateQueryPlanActionForExpression(ocltypeserv, derivedtype, action.EnableExpression, vars, null);
                    }
                    foreach (var action in allinvalidactions)
                    {
                        if (!string.IsNullOrEmpty(action.EnableExpression))
                            CalculateQueryPlanActionForExpression(ocltypeserv, derivedtype, action.EnableExpression, vars, null);
                    }
                }
            }
            foreach (var column in Columns)
            {
                QueryplanAnalysisSingleColumn(ocltypeserv, column, vars);
            }
        }
        
        /// <summary>
        /// Returns early when the column has no ViewModelClass. Action columns and columns of
        /// seeker display classes skip expression analysis but still get their read-only, visible
        /// and style expressions analysed.
        /// </summary>
        internal void QueryplanAnalysisSingleColumn(Services.IOclTypeService ocltypeserv, ViewModelColumn vmcol, ObjectRepresentation.IExternalVariableList vars)
        {
            if (vmcol.ViewModelClass == null)
                return;
            if (!vmcol.IsAction && !vmcol.ViewModelClass.UsedForSeekerColumns)
            {
                var ownerType = vmcol.OwningDisplayClass.GetDerivedType(ViewModel.EcoServiceProvider);
                // For a non-admin detail association, the column expression feeds the detail
                // class's structural sets, which describe how to reach that level. The detail's
                // own level analysis is then started once through its _initQueryplan guard. PS
                // expressions are not parsed here; GetDerivedType types them with
                // IOclPsTypeService instead.
                if (vmcol.DetailAssociation != null && !vmcol.DetailAssociation.IsAdmin)
                {
                    if (!vmcol.IsPSExpression)
                        CalculateQueryPlanActionForExpression(ocltypeserv,ownerType, vmcol.Expression,vars, vmcol.DetailAssociation);
                    vmcol.DetailAssociation.EnsureQueryplanAndTrackingAccessedObjects();
                }
                else
                {
                    if (!vmcol.IsPSExpression)
                        CalculateQueryPlanActionForExpression(ocltypeserv, ownerType, vmcol.Expression, vars, null);
                }
            }
            // Read-only, visible and style expressions are parsed against the root view model
            // class's type and recorded in the root class's level plan, whichever class owns the
            // column.
            if (!string.IsNullOrEmpty(vmcol.ExpressionForReadOnly))
            {
                ViewModel.RootViewModelClass.CalculateQueryPlanActionForExpression(ocltypeserv, ViewModel.RootViewModelClass.IClass, vmcol.ExpressionForReadOnly, vars,null);
            }
            if (!string.IsNullOrEmpty(vmcol.ExpressionForVisible))
            {
                ViewModel.RootViewModelClass.CalculateQueryPlanActionForExpression(ocltypeserv, ViewModel.RootViewModelClass.IClass, vmcol.ExpressionForVisible, vars,null);
            }
            if (!string.IsNullOrEmpty(vmcol.StyleRefExpression))
            {
                ViewModel.RootViewModelClass.CalculateQueryPlanActionForExpression(ocltypeserv, ViewModel.RootViewModelClass.IClass, vmcol.StyleRefExpression, vars,null);
            }
        }

        public bool IsSeekerResult()
        {
            if(TaggedValues==null)
                return false;
            var tag = TaggedValues.GetItemByTag("IsSeekerResultGrid");
            // ToLower makes the comparison case-insensitive, so "True" and "TRUE" both count. A
            // missing tag or a null value gives false.
            return tag != null && tag.Value != null && tag.Value.ToLower()=="true";
        }
        
        public bool IsSeekerResultWithPager()
        {
            if (IsSeekerResult())
            {
                var page = ViewModel.OclVariableFromName("vSeekerPage");
                var pagecount = ViewModel.OclVariableFromName("vSeekerPageCount");
                var pagelength = ViewModel.OclVariableFromName("vSeekerPageLength");
                var rescount = ViewModel.OclVariableFromName("vSeekerResultCount");
                // The pager needs all four seeker variables to be defined in the view model. If
                // any one of them is missing, the result is false.
                if (page != null && pagecount != null && pagelength != null && rescount != null)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Parses an expression and records what it touches. When vmclassToKeepStructuralQueryPlan
        /// is null, features go into this instance's level sets. Otherwise they go into that
        /// instance's structural sets. If the parse gives no OclEntry or no node, nothing is
        /// recorded. Derived members and method bodies recurse into their own OCL, and AlreadySeen
        /// stops the recursion on repeats.
        /// </summary>
        private void CalculateQueryPlanActionForExpression(Services.IOclTypeService ocltypeserv, IClassifier classifier, string expression, Eco.ObjectRepresentation.IExternalVariableList vars, ViewModelClass vmclassToKeepStructuralQueryPlan)
        {
            var pt = ocltypeserv.ExpressionParseTree(expression, classifier, false, vars) as Eco.Ocl.Impl.OclEntry;
            if (pt != null && pt.OclNode != null)
            {
                HashSet<IFeature> qps;
                HashSet<IClassifier> alls;
                HashSet<string> ignore;//ignore
                bool iscreationcond;
                // The walk returns the features used, the classifiers used with all-instances, and
                // two outputs that are not read here.
                pt.OclNode.WalkTreeAndCollectQueryPlan(out qps, out alls, out ignore, out iscreationcond);

                // The context class's default string representation is analysed in both modes.
                // Owner classes of features are analysed only in level mode, in the loop below.
                if (classifier is IClass)
                    CheckDefaultStringRepExp(ocltypeserv,classifier as IClass);
                foreach (IFeature qp in qps)
                {
                    if (vmclassToKeepStructuralQueryPlan == null)
                    {
                        if (qp.Owner is IClass)
                        {
                            // Any object reached through a feature may be shown by its default
                            // string, so the owner class and, for an association end, the class at
                            // the opposite end have their representations analysed as well.
                            CheckDefaultStringRepExp(ocltypeserv,qp.Owner as IClass);
                            if (qp is IAssociationEnd)
                            {
                                if (((IAssociationEnd)qp).OppositeEnd != null)
                                    CheckDefaultStringRepExp(ocltypeserv,((IAssociationEnd)qp).OppositeEnd.Owner as IClass);
                            }
                        }
                    }
                    if (qp is IStructuralFeature)
                    {
                        var sfqp = qp as IStructuralFeature;
                        if (sfqp.Owner is ObjectRepresentation.IConstraintInstanceType)
                        {
                            //we are already download all constraints so no need to handle them.
                            continue;
                        }
                        // A derived member has no stored value to fetch. Its derivation OCL is
                        // analysed instead, in the owner class and in each class of the owner's
                        // SubTypes, so overriding derivations are covered.
                        if (sfqp.IsDerived)
                        {
                            var speccl = sfqp.Owner as IClass;
                            HandleDerivedForQueryPlanForSpecificType(ocltypeserv, vars,vmclassToKeepStructuralQueryPlan, sfqp, speccl);
                            foreach (IClass subclass in speccl.SubTypes)
                            {
                                HandleDerivedForQueryPlanForSpecificType(ocltypeserv, vars,vmclassToKeepStructuralQueryPlan, sfqp, subclass);
                            }

                        }
                        else
                        {
                            // Plain members go to the structural sets of the given detail class
                            // when one is passed, and to this instance's level sets otherwise.
                            if (vmclassToKeepStructuralQueryPlan != null)
                            {
                                AddToQueryPlan(vmclassToKeepStructuralQueryPlan._QueryPlansMembersStructural, vmclassToKeepStructuralQueryPlan._QueryPlansMembersPerClassifierStructural, sfqp);
                            }
                            else
                            {
                                AddToQueryPlan(_QueryPlansMembers,_QueryPlansMembersPerClassifier, sfqp);
                            }
                        }

                    }
                    else
                    {
                        if (qp is IMethod)
                        {
                            if (!AlreadySeen(qp, vmclassToKeepStructuralQueryPlan))
                            {
                                // Methods without a body tagged value give an empty string and are
                                // skipped.
                                var expr = Eco.UmlRt.EcoTaggedValues.Body.GetValue(qp.TaggedValues, "");
                                if (!string.IsNullOrEmpty(expr))
                                {
                                    var varfact = Eco.Services.EcoServiceHelper.GetVariableFactoryService(this.ViewModel.EcoServiceProvider);
                                    var extvars = varfact.CreateVariableList();
                                    // The body is parsed with a fresh variable list holding only
                                    // the method's parameters and self, typed as the owning
                                    // classifier. The caller's variables are not visible inside
                                    // it.
                                    foreach (IParameter p in (qp as IMethod).Parameters)
                                    {
                                        extvars.Add(p.Name, varfact.CreateVariable(p.Type));
                                    }
                                    extvars.Add("self", qp.Owner);
                                    CalculateQueryPlanActionForExpression(ocltypeserv, qp.Owner as IClass, expr, extvars, vmclassToKeepStructuralQueryPlan);
                                }
                            }
                        }
                    }
                }
                // All-instances classifiers follow the same mode rule as members: they go to the
                // structural target when one is given, and to this instance otherwise.
                foreach (var cla in alls)
                {
                    if(vmclassToKeepStructuralQueryPlan!=null)
                        vmclassToKeepStructuralQueryPlan._QueryPlansAllInstances.Add(cla);
                    else
                        _QueryPlansAllInstances.Add(cla);
                }
            }
        }

        /// <summary>
        /// A class with no derivation OCL for the member is passed over before AlreadySeen runs, so
        /// it does not mark the member as seen.
        /// </summary>
        private void HandleDerivedForQueryPlanForSpecificType(Services.IOclTypeService ocltypeserv, Eco.ObjectRepresentation.IExternalVariableList vars, ViewModelClass vmclassToKeepStructuralQueryPlan, IStructuralFeature sfqp, IClass contextclass)
        {
            var expr = contextclass.GetDerivationOcl(sfqp);
            if (!string.IsNullOrEmpty(expr) && !AlreadySeen(sfqp, vmclassToKeepStructuralQueryPlan))
            {
                CalculateQueryPlanActionForExpression(ocltypeserv,contextclass, expr, vars, vmclassToKeepStructuralQueryPlan);
            }
        }

        HashSet<IFeature> _avoidDerivedsAlreadySeen = new HashSet<IFeature>();
        HashSet<IFeature> _avoidDerivedsAlreadySeenStructure = new HashSet<IFeature>();

        /// <summary>
        /// Test-and-set: returns whether the feature had been seen before and marks it. Structural
        /// and level mode use separate sets, so one derived member or method can be analysed once
        /// for each. Both sets belong to this instance, not to the structural target.
        /// </summary>
        private bool AlreadySeen(IFeature qp, ViewModelClass vmclassToKeepStructuralQueryPlan)
        {
            if (vmclassToKeepStructuralQueryPlan != null)
            {
                var ret = _avoidDerivedsAlreadySeenStructure.Contains(qp);
                if(!ret)
                    _avoidDerivedsAlreadySeenStructure.Add(qp);
                return ret;
            }
            else
            {
                var ret = _avoidDerivedsAlreadySeen.Contains(qp);
                if (!ret)
                    _avoidDerivedsAlreadySeen.Add(qp);
                return ret;
            }
            
        }

        /// <summary>
        /// The seen-set is updated before recursing into CalculateQueryPlanActionForExpression. A
        /// default string representation that reaches its own class again therefore stops at the
        /// HashSet.Add check instead of looping. Each class in ic.SubTypes is analysed the same
        /// way.
        /// </summary>
        private void CheckDefaultStringRepExp(Services.IOclTypeService ocltypeserv, IClass ic)
        {
            var varfact = Eco.Services.EcoServiceHelper.GetVariableFactoryService(this.ViewModel.EcoServiceProvider);
            var vars = varfact.CreateVariableList();
            vars.Add("self", ic);
            if (_QueryPlanTypesSeenAndDoneDefaultRepFor.Add(ic))
            {
                if (!String.IsNullOrEmpty(ic.DefaultStringRepresentation))
                    CalculateQueryPlanActionForExpression(ocltypeserv,ic, ic.DefaultStringRepresentation,vars, null);
            }
            foreach (IClass edsc in ic.SubTypes)
            {
                if (_QueryPlanTypesSeenAndDoneDefaultRepFor.Add(edsc))
                {
                    if (!String.IsNullOrEmpty(edsc.DefaultStringRepresentation))
                        CalculateQueryPlanActionForExpression(ocltypeserv,edsc, edsc.DefaultStringRepresentation,vars, null);
                }
            }
        }
        
        /// <summary>
        /// The flat set dedupes members, so later calls for the same member do nothing. A per-class
        /// entry is created for every class-owned member. Only persistent, derived or link-object
        /// members go into it, though. For example, a transient plain attribute leaves an empty
        /// entry for its class, which still lets objects of that class take part in fetch
        /// conditions.
        /// </summary>
        private void AddToQueryPlan(HashSet<IStructuralFeature> queryPlansMembers, Dictionary<IClass, HashSet<IStructuralFeature>> queryPlansMembersPerClassifier, IStructuralFeature member)
        {
            if (queryPlansMembers.Add(member))
            {
                if (member.Owner is IClass)
                {
                    HashSet<IStructuralFeature> sfs;
                    if (!queryPlansMembersPerClassifier.TryGetValue(member.Owner as IClass, out sfs))
                    {
                        sfs = new HashSet<IStructuralFeature>();
                        queryPlansMembersPerClassifier.Add(member.Owner as IClass, sfs);
                    }
                    var isloobj=false;
                    if (member is IAssociationEnd)
                    {
                        // For a link-object end, the main association end of its main association
                        // end is added as well, through a recursive call with the same two
                        // collections.
                        isloobj = (member as IAssociationEnd).AssociationEndKind == AssociationEndKind.ToLinkObject; //for Lo objects pick the _ln side in stead because only that one is checked for in AssociationEndToLinkObject
                        if (isloobj)
                        {
                            var link = (member as Eco.UmlRt.Impl.AssociationEndToLinkObject).MainAssociationEnd.MainAssociationEnd;
                            AddToQueryPlan(queryPlansMembers, queryPlansMembersPerClassifier, link);
                        }
                    }
                    if ((member.Persistent || member.IsDerived) | isloobj)
                    {
                        sfs.Add(member);
                    }
                }
            }

        }
        
        /// <summary>
        /// Analyses every constraint body of cl, skipping opted-out ids, delete constraints and
        /// empty bodies. No variables are passed. dosubsNotSuper=true recurses through SubTypes
        /// only, and false recurses up through SuperClass only, so one true call plus one false
        /// call on the superclass covers the hierarchy once.
        /// </summary>
        private void QueryplanAnalysisOfConstraints(Services.IOclTypeService ocltypeserv, IClass cl, bool dosubsNotSuper)
        {
            foreach (IConstraint c in cl.Constraints)
            {
                if (!this.ViewModel.OptOutConstraints.Contains(c.Id))
                {
                    if (!c.IsDeleteConstraint && !String.IsNullOrEmpty(c.Body.Body))
                    {
                        CalculateQueryPlanActionForExpression(ocltypeserv, cl, c.Body.Body, null, null);
                    }
                }
            }
            if (dosubsNotSuper)
            {
                foreach (IClass express in cl.SubTypes)
                {
                    QueryplanAnalysisOfConstraints(ocltypeserv,express, true);
                }
            }
            if(!dosubsNotSuper)
                if (cl.SuperClass != null)
                    QueryplanAnalysisOfConstraints(ocltypeserv,cl.SuperClass, false);

        }

        internal Dictionary<IClass, HashSet<IStructuralFeature>> QueryPlansMembersPerClassifier
        {
            get { return _QueryPlansMembersPerClassifier; }
        }

        internal Dictionary<IClass, HashSet<IStructuralFeature>> QueryPlansMembersPerClassifierStructural
        {
            get { return _QueryPlansMembersPerClassifierStructural; }
        }


        /// <summary>
        /// Requires EnsureQueryplanAndTrackingAccessedObjects to have run, because it writes to the
        /// tracked sets that method creates. Classes the extent service reports as fully fetched
        /// are skipped. Only objects not already tracked reach the "New" sets.
        /// </summary>
        private void QueryplansForAllinstances(Services.IOclService ocl)
        {
            var ext = ViewModel.EcoSpace.GetEcoService<Services.IExtentService>();
            foreach (var cla in _QueryPlansAllInstances)
            {
                if (cla is IClass)
                {
                    if (!ext.IsAllKnownFetched(cla as IClass))
                    {
                        Stopwatch sw = QPLog.LogStopWatchStart($"", 2);
                        var t = ext.AllInstances(cla as IClass);
                        if (t != null)
                        {
                            // EnsureObjects loads the whole extent before it is enumerated.
                            t.EnsureObjects();
                            foreach (ObjectRepresentation.IElement ob in t)
                            {
                                if (_TrackedObjectsStructuralToGetHere.Add(ob))
                                    _TrackedObjectsStructuralToGetHereNew.Add(ob);
                                if (_TrackedObjects.Add(ob))
                                    _TrackedObjectsNew.Add(ob);
                            }
                            QPLog.LogStopWatchStop(
                                $"QueryPlan executed AllInstances on class {cla.Name} returning {t.Count} objects", 2, sw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs setup once. It creates the tracked sets and the structural subscriber, then runs
        /// the level analysis for this class. The Subs_QueryPlanStructural handler is attached only
        /// if the EcoSpace is active at that moment; later activation does not attach it.
        /// </summary>
        internal void EnsureQueryplanAndTrackingAccessedObjects()
        {
            //Purpose of QueryPlanData is to fetch in bulk - level by level - when displaying a tree
            if (!_initQueryplan)
            {
                _initQueryplan = true;
                _TrackedObjects = new HashSet<ObjectRepresentation.IElement>();
                _TrackedObjectsNew = new HashSet<ObjectRepresentation.IElement>();
                _TrackedObjectsStructuralToGetHere = new HashSet<ObjectRepresentation.IElement>();
                _TrackedObjectsStructuralToGetHereNew = new HashSet<ObjectRepresentation.IElement>();
                _StructuralSubscriber = new Subscription.EventSubscriber();
                _EvaluateStructureExpressionToGetHereAndQueryplanDownstreamIsOutOfDate = false;
                if (ViewModel.EcoSpace != null && ViewModel.EcoSpace.Active)
                {
                    _StructuralSubscriber.Receive+=Subs_QueryPlanStructural;
                }

                //Generate relevant query plans for structural qps
                QueryplanAnalysisViewModelClass(ViewModel.EcoServiceProvider.GetEcoService<Services.IOclTypeService>(), ViewModel.RootViewModelClass.IClass,ViewModel.GetIExternalVariableList());
            }
        }



        
        /// <summary>
        /// The done flag is set before the work starts, so a reentrant call or an exception does
        /// not repeat the fetch. The view model's nesting counter is kept balanced by the finally
        /// block even when the fetch throws.
        /// </summary>
        internal void EnsureQueryplanForAllInstances()
        {
            if (ViewModel.EcoSpace != null && ViewModel.EcoSpace.Active)
                if (!_QueryplanForAllinstancesDone)
                {
                    ViewModel._CurrentlyInQueryplanFetchingNesting++;
                    try
                    {
                        _QueryplanForAllinstancesDone = true;
                        QueryplansForAllinstances(ViewModel.EcoSpace.GetEcoService<Services.IOclService>());
                    }
                    finally
                    {
                        ViewModel._CurrentlyInQueryplanFetchingNesting--;
                    }
                }
        }
        


        /// <summary>
        /// One pass over this level. The level pass, with doStructureNotLevel false, evaluates the
        /// leaf expressions of the columns and the placing container only when objects were queued
        /// since the last pass or runallnotsparse is set. Both passes run the structure step of
        /// every column.
        /// </summary>
        internal void ModernQueryPlanExpressionsRunToFindMissing(ObjectRepresentation.IElement root, bool runallnotsparse, bool doStructureNotLevel)
        {
            var msg = "ModernQueryPlanExpressionsRunToFindMissing " + (doStructureNotLevel ? "Structure" : "Level");
            QPLog.Log(msg, 1);
            QPLog.Indent(1);
            try
            {
                // The touched flag is read and cleared together, so objects queued during this
                // pass count toward the next one.
                var ischanged = ModernQueryPlanLevelTouched;
                ModernQueryPlanLevelTouched = false;
                ViewModel.ModernQueryPlanCurrentlyWorkingWith(this, false, null);


                var ocl = Eco.Services.EcoServiceHelper.GetOclService(this.ViewModel.EcoServiceProvider);
                var vars = ViewModel.GetIExternalVariableList();

                if (root is Eco.ObjectRepresentation.IObject)
                {
                    QPLog.Log("Root is an object: " + (root as Eco.ObjectRepresentation.IObject)?.AsObject, 2);
                }

                if (root is Eco.ObjectRepresentation.IObjectList)
                {
                    QPLog.Log($"Root is an object list with {(root as Eco.ObjectRepresentation.IObjectList).Count} objects", 2);
                }
                // On the root level of a non-seeker view model, constraint errors are refreshed.
                // The three lists are local and dropped, so only the effects on the view model
                // remain.
                if (this == ViewModel.RootViewModelClass && !doStructureNotLevel)
                {
                    if (!ViewModel.IsSeeker())
                    {
                        var errors = new List<string>();
                        var warnings = new List<string>();
                        var nested = new List<string>();
                        ViewModel.UpdateErrorsFromConstraints(errors, nested, warnings, null);
                    }
                }
                var workOnElem = root;

                if (!doStructureNotLevel)
                {
                    if (ischanged || runallnotsparse)
                    {
                        foreach (var column in Columns)
                        {
                            column.ModernQueryPlanExpressionRunToFindMissing_Leaf(workOnElem);
                        }
                        if (PlacingContainer != null)
                        {
                            PlacingContainer.ModernQueryPlanExpressionRunToFindMissing_Leaf(ViewModel, workOnElem);
                        }
                    }
                }
                // workOnElem is passed by ref, so a column can replace the element that the
                // following columns work on.
                foreach (var column in Columns)
                {
                    column.ModernQueryPlanExpressionRunToFindMissing_Structure(runallnotsparse, ocl, vars, ref workOnElem, doStructureNotLevel);
                }
            }
            finally
            {
                QPLog.Unindent(1);
            }
                
        }
        
        /// <summary>
        /// Gathers fetch conditions for this level and, by recursion through detail associations,
        /// for the whole tree below it. In level mode each class adds its own level work list. In
        /// structure mode each parent adds its details' structural plans and work lists, because
        /// the route into a level belongs to that level. Seeker classes add nothing and stop the
        /// recursion.
        /// </summary>
        internal void ModernQueryPlan_DoAllViewModelQueryplanFetchConditionBasedOnMissing(List<Eco.Ocl.Impl.ViewModelQueryplanFetchCondition> condcollector, bool doStructureNotLevel)
        {
            if (this.UsedForSeekerColumns)
                return;
            QPLog.Log("ModernQueryPlan_DoAllViewModelQueryplanFetchConditionBasedOnMissing " + (doStructureNotLevel ? "Structure" : "Level"), 1);
            QPLog.Indent(1);
            try
            {
                if (!doStructureNotLevel)
                    ActOnTrackedObjectsWithQueryPlansWorkList_AddCriteriaToCollector(_QueryPlansMembersPerClassifier, _worklist_level, condcollector);
                else
                {
                    foreach (var column in Columns)
                    {
                        if (column.DetailAssociation != null)
                        {
                            column.DetailAssociation.ActOnTrackedObjectsWithQueryPlansWorkList_AddCriteriaToCollector(column.DetailAssociation._QueryPlansMembersPerClassifierStructural, column.DetailAssociation._worklist_structure, condcollector);
                        }
                    }
                }

                foreach (var column in Columns)
                {
                    if (column.DetailAssociation != null)
                    {
                        column.DetailAssociation.ModernQueryPlan_DoAllViewModelQueryplanFetchConditionBasedOnMissing(condcollector, doStructureNotLevel);
                    }
                }
            }
            finally
            {
                QPLog.Unindent(1);
            }
        }



        /// <summary>
        /// Runs the collected conditions as one multi-condition fetch. It returns false without
        /// fetching when the class is freed, the root handle is disabled, the persistence stack is
        /// not the default implementation, or there are no conditions. It also returns false when
        /// the fetch yields zero data blocks.
        /// </summary>
        internal bool ExecuteAllViewModelQueryplanFetchConditions(List<Eco.Ocl.Impl.ViewModelQueryplanFetchCondition> condcollector, HashSet<Eco.ObjectRepresentation.IElement> fetchedNew)
        {
            if (IsCleanedForFree || !ViewModel.RootHandle.EffectiveEnabled)
                return false;
            var _persistenceservice = ViewModel.EcoSpace.GetEcoService<Eco.Services.IPersistenceService>();
            var ps = _persistenceservice as Eco.Services.Impl.PersistenceServiceImpl;
            if (ps == null)
                return false;
            if (!(ps.PersistenceHandler is Eco.Framework.DefaultImpl.PersistenceHandlerImpl))
                return false;
            if (condcollector.Count == 0)
                return false;

            var res = true;
            var cache = ((ps.PersistenceHandler as Eco.Framework.DefaultImpl.PersistenceHandlerImpl).FetchHandler as Eco.Framework.DefaultImpl.FetchedBlockHandler).Cache;
            _tempfetchnew = fetchedNew;
            // LocatorAdded is attached only around the fetch so that objects created by
            // ApplyDataBlock are added to fetchedNew. The finally block detaches it and clears
            // _tempfetchnew even when the fetch throws.
            cache.LocatorAdded += Cache_LocatorAdded;
            ViewModel._CurrentlyInQueryplanFetchingNesting++;
            QPLog.Log($"CurrentlyInQueryplanFetchingNesting {ViewModel._CurrentlyInQueryplanFetchingNesting}",2);
            try
            {
                Stopwatch sw = QPLog.LogStopWatchStart($"QueryPlan fetching data using NorviRenServer 'multiple conditions'", 2);
                QPLog.Indent(2);
                try
                {
                    // Widens the member lists of subclasses with those of their ancestors before
                    // the conditions are turned into the multi-condition query.
                    SpreadSuperClassMembersUptoExistingSubClasses(condcollector, cache);
                    var vq = new Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti(condcollector.ToArray());
                    using (var db = ps.PersistenceHandler.GetValueWithCondition(vq, -1, 0))
                    {
                        QPLog.Log($"GetValueWithCondition returned {db?.Count} data blocks",2);
                        (ps.PersistenceHandler as Eco.Framework.DefaultImpl.PersistenceHandlerImpl).FetchHandler.ApplyDataBlock(db);
                        if (db.Count == 0)
                            res = false;
                    }
                }
                finally
                {
                    QPLog.LogStopWatchStop("QueryPlan fetched data from NorviRenServer", 2, sw);
                    QPLog.Unindent(2);
                }

            }
            finally
            {
                cache.LocatorAdded -= Cache_LocatorAdded;
                _tempfetchnew = null;
                ViewModel._CurrentlyInQueryplanFetchingNesting--;
            }
            return res;
        }

        /// <summary>
        /// In each condition, a class that has objects gets the member ids of every ancestor class
        /// present in the same condition merged into its own, sorted and unique. For example,
        /// ancestor members [4,1] and subclass members [7,4] give the subclass [1,4,7]. Ancestors
        /// are not changed. Class ids in one condition must be distinct, or Dictionary.Add throws.
        /// </summary>
        private void SpreadSuperClassMembersUptoExistingSubClasses(List<Eco.Ocl.Impl.ViewModelQueryplanFetchCondition> condcollector, Eco.Cache.ICache cache)
        {
            var t=this.ViewModel.EcoServiceProvider.GetEcoService<Services.ITypeSystemService>();
            foreach (var cond in condcollector)
            {
                var d = new Dictionary<IClass, Eco.Ocl.Impl.ObjectsAndMembersForClass>();
                foreach (var c in cond.ObjectsAndMembersForClasses)
                {
                    d.Add(t.TypeSystem.AllClasses[c.ClassId],c);
                }
                foreach (var kv in d)
                {
                    if (kv.Value.ObjectsForClass.Count > 0)
                    {
                        var cu = kv.Key;
                        var ci = new List<Eco.Ocl.Impl.ObjectsAndMembersForClass>();
                        while (cu.SuperClass != null)
                        {
                            if (d.ContainsKey(cu.SuperClass))
                                ci.Add(d[cu.SuperClass]);
                            cu = cu.SuperClass;
                        }
                        if (ci.Count > 0)
                        {
                            var completeuniquemembers = new List<int>();
                            foreach (var om in ci)
                            {
                                AddArayToListUnique(om.MembersIds, completeuniquemembers);
                            }
                            AddArayToListUnique(kv.Value.MembersIds, completeuniquemembers);
                            completeuniquemembers.Sort();
                            kv.Value.MembersIds = completeuniquemembers.ToArray();
                        }

                    }
                }

                // With mapper logging switched on, lists each class that has objects, its object
                // count and its member names.
                if (Eco.Logging.EcoLogSwitches.LogPMapper)
                {
                    QPLog.Log("Currently working with these objects and members", 2);
                    QPLog.Indent(2);
                    try
                    {
                        foreach (var kv in d)
                        {
                            if (kv.Value.ObjectsForClass.Count > 0)
                            {
                                var memn = new List<String>();
                                foreach (var im in kv.Value.MembersIds)
                                    memn.Add(kv.Key.AllStructuralFeatures[im].Name);
                                QPLog.Log($"{kv.Value.ObjectsForClass.Count} Objects {kv.Key.Name} - members: " + string.Join(",", memn), 2);
                            }
                        }
                    }
                    finally
                    {
                        QPLog.Unindent(2);
                    }
                }
            }
        }

        /// <summary>
        /// Appends ids not yet present, in order of first appearance. Contains is a linear scan, so
        /// the cost grows with the product of the two lengths.
        /// </summary>
        private void AddArayToListUnique(int[] membersIds, List<int> completeuniquemembers)
        {
            foreach (var i in membersIds)
            {
                if (!completeuniquemembers.Contains(i))
                    completeuniquemembers.Add(i);
            }
        }

        /// <summary>
        /// Only frontside locators are recorded. Outside a fetch _tempfetchnew is null, so stray
        /// events are ignored.
        /// </summary>
        private void Cache_LocatorAdded(object sender, Eco.Cache.LocatorEventArgs args)
        {
            if (_tempfetchnew!=null  && args.Locator is Eco.Framework.Impl.Frontside.DefaultFrontsideLocator)
                _tempfetchnew.Add((args.Locator as Eco.Framework.Impl.Frontside.DefaultFrontsideLocator).AsIObject());
        }

        /// <summary>
        /// Turns the queued objects into at most one fetch condition for the given plan. The work
        /// list is copied and cleared before the persistence checks, so it is emptied even when the
        /// method then returns early. Objects that fit no class in the plan are dropped, not kept
        /// for later.
        /// </summary>
        internal void ActOnTrackedObjectsWithQueryPlansWorkList_AddCriteriaToCollector(Dictionary<IClass, HashSet<IStructuralFeature>> queryPlansMembersPerClassifier, HashSet<ObjectRepresentation.IElement> trackedObjectsNew, List<Eco.Ocl.Impl.ViewModelQueryplanFetchCondition> condcollector)
        {
            if (IsCleanedForFree)
                return;
            if (this.ViewModel == null)
                return;
            if (!ViewModel.RootHandle.EffectiveEnabled)
                return;
            if (trackedObjectsNew.Count == 0)
                return;
            QPLog.Log($"ActOnTrackedObjectsWithQueryPlansWorkList_AddCriteriaToCollector: trackedObjectsNew={trackedObjectsNew.Count}",3);
            QPLog.Indent(3);
            try
            {
                var worklist = new HashSet<ObjectRepresentation.IElement>();
                foreach (var el in trackedObjectsNew)
                    worklist.Add(el);
                trackedObjectsNew.Clear();
                var ps = ViewModel.EcoSpace.GetEcoService<Services.IPersistenceService>() as Services.Impl.PersistenceServiceImpl;
                if (ps == null)
                    return;
                if (!(ps.PersistenceHandler is Eco.Framework.DefaultImpl.PersistenceHandlerImpl))
                    return;
                var all = this.ViewModel.EcoSpace.GetEcoService < Services.IVariableFactoryService>().CreateUntypedObjectList(false);
                var objs = new List<Eco.Cache.Locator>();

                // Create conditions based on kept QueryPlansMembersPerClassifier and identified object in trackedObjectsNew
                var ClassIds = new List<int>();//classes
                var MemberIds = new List<int[]>();//members
                var translators = new Dictionary<int, IClass>();
                var dList = new Dictionary<IClass, Eco.ObjectRepresentation.IObjectList>();
                var dOfLocList = new Dictionary<IClass, Eco.DataRepresentation.ObjectIdList>();
                // Builds three parallel lists indexed by position: class ids, the member-index
                // arrays, and later the object-id lists. Non-persistent classes are left out. Each
                // plan class also gets its own empty object list and id list.
                foreach (var clNsf in queryPlansMembersPerClassifier)
                {
                    var k = clNsf.Key;
                    var arr = clNsf.Value;
                    if (!k.Persistent)
                        continue;
                    ClassIds.Add(k.InternalIndex);
                    translators.Add(k.InternalIndex, k);
                    var n = new int[arr.Count];
                    var i = 0;
                    foreach (var a in arr)
                    {
                        n[i] = a.IndexInAllStructuralFeatures;
                        i++;
                    }
                    MemberIds.Add(n);
                    if (!dList.ContainsKey(k))
                    {
                        dList.Add(k, this.ViewModel.EcoSpace.GetEcoService<Services.IVariableFactoryService>().CreateTypedObjectList(k, false));
                        dOfLocList.Add(k, new Eco.DataRepresentation.ObjectIdList());
                    }
                }
               
                foreach (var el in worklist)
                {
                    if (el != null)
                    {
                        // An object is assigned to its own class if that class is in the plan,
                        // otherwise to its nearest ancestor that is. For example, with a plan for
                        // Person only, an Employee object is filed under Person, and an object
                        // whose class chain never meets the plan is skipped.
                        IClass ck = el.UmlType as IClass;
                        if(!dList.ContainsKey(ck))
                        {
                            while (ck != null)
                            {
                                if (dList.ContainsKey(ck))
                                {
                                    break;
                                }
                                ck = ck.SuperClass;
                            }
                        }
                        if (ck == null)
                        {
                            continue;
                        }
                        if (el.UmlType.ConformsTo(ck))
                        {
                            var loc = el as Eco.Cache.Locator;
                            if (el is Eco.ObjectRepresentation.IObjectReference)
                                loc = (el as Eco.ObjectRepresentation.IObjectReference).AsIObject() as Eco.Cache.Locator;
                            // Only objects with a storable id whose cache state is Existing are
                            // fetched, so objects not yet saved never enter a condition.
                            // References are resolved to their object first.
                            if (loc != null && loc.Id.IsStorable && ps.Cache.GetExistenceState(loc) == Eco.DataRepresentation.ExistenceState.Existing)
                            {
                                all.Add(loc as Eco.ObjectRepresentation.IEcoObject);
                                objs.Add(loc);
                                dList[ck].Add(loc as Eco.ObjectRepresentation.IEcoObject);
                                dOfLocList[ck].Add(loc.Id);
                            }
                        }
                    }
                }
                foreach (var loc in objs)
                {
                    worklist.Remove(loc as Eco.ObjectRepresentation.IObject);
                }
                // A condition is built only when some object qualified. It still lists every plan
                // class, and classes without objects carry an empty id list.
                if (objs.Count > 0)
                {
                    _queryIndex++;
                    var cldoc = new List<Eco.DataRepresentation.ObjectIdList>();
                    foreach (var id in ClassIds)
                    {
                        cldoc.Add(dOfLocList[translators[id]]);
                    }
                    var cond = new Eco.Ocl.Impl.ViewModelQueryplanFetchCondition(Eco.Framework.FetchStrategy.Single, ClassIds.ToArray(), MemberIds.ToArray(), cldoc.ToArray());
                    if (condcollector != null)
                    {
                        condcollector.Add(cond);
                    }
                    QPLog.Log($"Added new condition with classIDs={ClassIds.Count}, membersForClasses={MemberIds.Count}, declassifiedDict={cldoc.Count}", 3);
                }
            }
            finally
            {
                QPLog.Unindent(3);
            }
        }
        
        /// <summary>
        /// Queues objects on the structure or level work list and records the given member indices
        /// in the matching plan. The class is taken from the first object only, and the indices are
        /// resolved against its AllStructuralFeatures. With no indices, an empty plan entry is
        /// still created for the class, which lets its objects pass the class lookup when
        /// conditions are built.
        /// </summary>
        internal void ModernQueryPlan_AddObjectsForCollector(HashSet<ObjectRepresentation.IElement> worklist, bool isStructureNotLevel, int[] memberindices)
        {
            var membersAlreadySeenForClass = false;
            if (worklist.Count > 0)
            {
                if (worklist.First().UmlType is IClass)
                {
                    var t = worklist.First().UmlType as IClass;
                    if (memberindices != null)
                    {
                        foreach (int x in memberindices)
                        {
                            IStructuralFeature sf = t.AllStructuralFeatures[x];
                            if (isStructureNotLevel)
                            {
                                membersAlreadySeenForClass = _QueryPlansMembersStructural.Contains(sf);
                                if (!membersAlreadySeenForClass)
                                {
                                    AddToQueryPlan(_QueryPlansMembersStructural, _QueryPlansMembersPerClassifierStructural, sf);
                                }
                            }
                            else
                            {
                                membersAlreadySeenForClass = _QueryPlansMembers.Contains(sf);
                                if (!membersAlreadySeenForClass)
                                {
                                    AddToQueryPlan(_QueryPlansMembers, _QueryPlansMembersPerClassifier, sf);
                                }
                            }
                        }
                    }
                    if (memberindices == null || memberindices.Count() == 0)
                    {
                        if (isStructureNotLevel)
                        {
                            if (!_QueryPlansMembersPerClassifierStructural.ContainsKey(t))
                                _QueryPlansMembersPerClassifierStructural.Add(t, new HashSet<IStructuralFeature>());
                        }
                        else
                        {
                            if (!_QueryPlansMembersPerClassifier.ContainsKey(t))
                                _QueryPlansMembersPerClassifier.Add(t, new HashSet<IStructuralFeature>());
                        }
                    }
                }
            }
            // Queuing sets the matching touched flag. The level flag decides whether the next
            // level pass re-runs the leaf expressions.
            foreach (var x in worklist)
            {
                if (isStructureNotLevel)
                {
                    _worklist_structure.Add(x);
                    ModernQueryPlanStructureTouched = true;
                }
                else
                {
                    _worklist_level.Add(x);
                    ModernQueryPlanLevelTouched = true;
                }
            }

        }



        /// <summary>
        /// The root class reports the view model's tagged values. Tags such as IsSeekerResultGrid
        /// or Eco.AlwaysShowActions are therefore read from the view model for the root. The setter
        /// always writes the base value.
        /// </summary>
        public override Eco.UmlRt.ITaggedValueCollection TaggedValues
        {
            get
            {
                if (_vm != null)
                    if (_vm.RootViewModelClass == this)
                        return _vm.TaggedValues;
                return base.TaggedValues;
            }
            internal set { base.TaggedValues = value; }
        }
        

        public Subscription.ISubscriber CurrentSubscriber
        {
            get { return _currentSubscriber.AsISubscriber; }
        }

        
        private void _currentSubscriber_Receive(Object sender, EventArgs e)
        {
            CurrentVariableOutOfdate();
        }

        /// <summary>
        /// True when _actions must be rebuilt. It is set on first access and by the actions
        /// subscriber, and cleared only after a complete rebuild.
        /// </summary>
        bool _actionsoutofdate = false;
        /// <summary>
        /// Created on demand by EnsuredActionPublisher, and freed and set to null by OnLastSub when
        /// its last subscriber leaves.
        /// </summary>
        private Subscription.Publisher _ActionsPublisher;

        public bool AlwaysShowActions
        {
            get
            {
                if (TaggedValues == null)
                    return false;
                var tg = TaggedValues.GetItemByTag("Eco.AlwaysShowActions");
                if (tg == null)
                    return false;
                var val = tg.Value;
                if (val == null)
                    return false;
                // Case-insensitive, and false when the tag or its value is missing.
                return val.ToLower() == "true";
            }
        }
        
        /// <summary>
        /// Does nothing without an EcoSpace or when an update is already pending. During action
        /// evaluation with a UI callback set, only the callback is queued and the flag stays clear,
        /// so the current variable keeps its value as the action's context. Otherwise the flag is
        /// set, the view model is told, and an update is queued on the display queue with this
        /// class as owner.
        /// </summary>
        public void CurrentVariableOutOfdate()
        {
            if (ViewModel == null || ViewModel.EcoSpace == null)
                return;
            if (!_currentVarOutOfDate)
            {
                if (ActionToUpdateUITovCurrent!=null && Services.EcoServiceHelper.GetEcoService<Services.IActionLanguageService>(ViewModel.EcoServiceProvider).IsCurrentlyInActionEvaluation)
                {   //in case the display class is used in a menu action, then it cant be considered out of date and update current variable becuse the current variable is the context of the menu action (which is the current selected obecjct).
                    new Eco.Handles.DisplayQueueThis(() => { ActionToUpdateUITovCurrent(); }, this);
                }
                else
                {
                    _currentVarOutOfDate = true;
                    ViewModel.ListOfOutOfDateCurrentVariables_Add(this);
                    new Eco.Handles.DisplayQueueThis(() => { UpdateVCurrentToCurrentValue(); }, this);
                }
            }

        }


        public void Dispose()
        {
            CleanForFree();
        }
        

        /// <summary>
        /// The flag is cleared first, so staleness reported after this point queues a new update.
        /// When FunctionToFindCurrent is null, the variable keeps its value, and only the view
        /// model's out-of-date list is updated.
        /// </summary>
        public void UpdateVCurrentToCurrentValue()
        {
            if (!_currentVarOutOfDate)
                return;
            _currentVarOutOfDate = false;

            if (IsCleanedForFree || !ViewModel.RootHandle.EffectiveEnabled)
                return;
            if (FunctionToFindCurrent != null)
            {
                var current = FunctionToFindCurrent(this);
                ViewModel.SetOclVariableValueFromName(NameOfCurrentVariable_Ocl(), current);

            }
            ViewModel.ListOfOutOfDateCurrentVariables_Remove(this);
        }

        /// <summary>
        /// Pushes this level's current value down to every non-admin detail level and then
        /// recurses. A value whose AsObject is null is replaced by a typed null reference of this
        /// class, so the OCL below still has a type to work with.
        /// </summary>
        public void UpdateDownStreamvCurrents()
        {
            var v = ViewModel.GetOclVariableValueFromName(NameOfCurrentVariable_Ocl());
            if (v != null && v.AsObject == null)
            {
                var varfact = ViewModel.EcoServiceProvider.GetEcoService<Services.IVariableFactoryService>();
                if (IClass is IClass)
                    v = varfact.CreateTypedNullReference(IClass as IClass);
            }
            var ar = ViewModel.GetIExternalVariableList();
            if (ViewModel.EcoSpace != null && ViewModel.EcoSpace.Active)
            {
                var ocl = Eco.Services.EcoServiceHelper.GetOclService(ViewModel.EcoSpace);
                foreach (var col in Columns)
                {
                    if (col.DetailAssociation != null && !col.DetailAssociation.IsAdmin)
                    {
                        // For a collection column, the detail's current object stays if it is in
                        // the result. Otherwise it becomes the first element, or null when the
                        // result is empty. For example, with result [a,b], a current of b stays b
                        // and a current of c becomes a. A result that is neither kind of list
                        // changes nothing.
                        if (col.IsCollection)
                        {
                            var colres = ocl.Evaluate(v, col.Expression, ar);
                            var currobj = ViewModel.GetOclVariableValueFromName(col.DetailAssociation.NameOfCurrentVariable_Ocl()) as Eco.ObjectRepresentation.IObject;
                            if (colres is Eco.ObjectRepresentation.IObjectList)
                            {
                                if (colres != null && (colres as Eco.ObjectRepresentation.IObjectList).Count > 0)
                                {

                                    if ((colres as Eco.ObjectRepresentation.IObjectList).IndexOf(currobj) == -1)
                                    {
                                        ViewModel.SetOclVariableValueFromName(
                                            col.DetailAssociation.NameOfCurrentVariable_Ocl(),
                                            (colres as Eco.ObjectRepresentation.IObjectList)[0]);
                                    }
                                    else
                                    {

                                    }
                                }
                                else
                                    ViewModel.SetOclVariableValueFromName(
                                        col.DetailAssociation.NameOfCurrentVariable_Ocl(),
                                        null);

                            }
                            else if (colres is Eco.ObjectRepresentation.IElementCollection)
                            {
                                if (colres != null && (colres as Eco.ObjectRepresentation.IElementCollection).Count > 0)
                                {

                                    if ((colres as Eco.ObjectRepresentation.IElementCollection).IndexOf(currobj) == -1)
                                    {
                                        ViewModel.SetOclVariableValueFromName(
                                            col.DetailAssociation.NameOfCurrentVariable_Ocl(),
                                            (colres as Eco.ObjectRepresentation.IElementCollection)[0]);
                                    }
                                    else
                                    {

                                    }
                                }
                                else
                                    ViewModel.SetOclVariableValueFromName(
                                        col.DetailAssociation.NameOfCurrentVariable_Ocl(),
                                        null);

                            }
                        }
                        else
                        {

                            // For a single-valued column, the detail's current variable is set to
                            // the evaluated result as it is.
                            var colres = ocl.Evaluate(v, col.Expression, ar);
                            ViewModel.SetOclVariableValueFromName(col.DetailAssociation.NameOfCurrentVariable_Ocl(), colres);
                        }
                        col.DetailAssociation.UpdateDownStreamvCurrents();
                    }
                }
            }
        }
        
        public string Identity { get; set; }

        public ViewModel ViewModel
        {
            get
            {
                return _vm;
            }
        }

          

        private string _ModelName;
        /// <summary>
        /// Name and ModelName share one field, so setting ModelName also changes Name and, lazily,
        /// RuntimeName.
        /// </summary>
        public string Name
        {
            get { return _ModelName; }
        }

        public string ModelName
        {
            get { return _ModelName; }
            set { _ModelName = value; }
        }


        private string _runtimeName;
        private string _runtimeNameBasedOnName;
        /// <summary>
        /// Caches the mapped name and recomputes it whenever _ModelName differs from the name it
        /// was last based on. While ModelName is still null, both fields are null and the cached
        /// null is returned.
        /// </summary>
        public string RuntimeName
        {
            get
            {
                if (_runtimeNameBasedOnName == _ModelName)
                    return _runtimeName;
                _runtimeNameBasedOnName = _ModelName;
                _runtimeName = Persistence.Configuration.Common.MapCharacters(_ModelName, Persistence.Configuration.IdentifierCharacterMode.MapNationalChars);
                return _runtimeName;
            }
        }
        
        private IClassifier _IClassifier;

        /// <summary>
        /// The setter stores a fixed classifier. Without one, the getter derives the type from the
        /// root column expression on every call.
        /// </summary>
        public IClassifier IClass
        {
            get
            {
                return GetDerivedType(ViewModel.EcoServiceProvider);
            }

            internal set { _IClassifier = value; }
        }

        public ViewModelColumn RootColumn { get; set; }
        public Eco.Handles.RootedHandle Handle { get; set; }

        public object CurrencyHandle { get; set; }

        /// <summary>
        /// Computes the element to store as this level's current value. When null,
        /// UpdateVCurrentToCurrentValue leaves the variable unchanged.
        /// </summary>
        private Func<ViewModelClass, Eco.ObjectRepresentation.IElement> _FunctionToFindCurrent;

        public Func<ViewModelClass, Eco.ObjectRepresentation.IElement> FunctionToFindCurrent
        {
            get { return _FunctionToFindCurrent; }
            set { _FunctionToFindCurrent = value; }
        }

        /// <summary>
        /// When set, CurrentVariableOutOfdate queues this callback on the display queue during
        /// action evaluation instead of marking the current variable stale.
        /// </summary>
        private Action _ActionToUpdateUITovCurrent;

        /// <summary>
        /// For edit grid this is  Action BindingSource.RaiseListChangedEvents=true;
        /// </summary>
        public Action ActionToUpdateUITovCurrent
        {
            get
            {
                return _ActionToUpdateUITovCurrent;
            }

            set
            {
                _ActionToUpdateUITovCurrent = value;
            }
        }

        private Func<ViewModelClass, object> _FunctionToFindBindingSource;

        public Func<ViewModelClass, object> FunctionToFindBindingSource
        {
            get { return _FunctionToFindBindingSource; }
            set { _FunctionToFindBindingSource = value; }
        }

        public object BindingSource
        {
            get
            {
                // There is no fallback: reading BindingSource before FunctionToFindBindingSource
                // is set throws.
                if (_FunctionToFindBindingSource!=null)
                    return _FunctionToFindBindingSource(this);
                else throw new Exception("_FunctionToFindBindingSource must be set by implementor");
            }
        }

        public bool DisplayAsGrid { get; set; }

        private List<ViewModelColumn> _Columns = new List<ViewModelColumn>();
        public List<ViewModelColumn> Columns { get { return _Columns; } }

        public bool ClassIsPickList { get; set; }

        /// <summary>
        /// Variable names are the prefix plus a class name. The Ocl forms use Name and the Runtime
        /// forms use the character-mapped RuntimeName. For example, a class named Order has
        /// "vCurrent_Order" as its OCL current variable.
        /// </summary>
        public const string vCurrent_ = "vCurrent_";
        public const string vCurrent_Root= "vCurrent_Root";
        public const string vSelected_ = "vSelected_";
        public string NameOfCurrentVariable_Runtime()
        {
            return vCurrent_ + RuntimeName;
        }
        public string NameOfCurrentVariable_Ocl()
        {
            return vCurrent_ + Name;
        }

        public string NameOfSelectedVariable_Runtime()
        {
            return vSelected_ + RuntimeName;
        }
        public string NameOfSelectedVariable_Ocl()
        {
            return vSelected_ + Name;
        }

        /// <summary>
        /// if true then this displayclass is used in a seeker/filter component
        /// it means that the actions and "mainelementpicker" is blocked so no backchannell changes happen
        /// </summary>
        public bool UsedForSeekerColumns { get; set; }

        /// <summary>
        /// if true then this displayclass is used in a seeker/filter component
        /// and is used to hold expressions used for the order-by in the query
        /// </summary>
        public bool UsedForSeekerColumnsOrderByExpressions
        {
            get
            {
                // True only for seeker classes whose name starts with "orderexpression" in any
                // letter case, for example "OrderExpression1".
                if (UsedForSeekerColumns && Name.ToLower().StartsWith("orderexpression"))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// A fixed classifier wins. Otherwise the root column expression is typed against the
        /// owning class's derived type, which recurses up to the root, using the PS or the OCL type
        /// service. A collection type is unwrapped, so a column typed as a collection of Order
        /// gives Order. Without both a fixed classifier and a root column, the result is null.
        /// </summary>
        public IClassifier GetDerivedType(ObjectRepresentation.IEcoServiceProvider sp)
        {
            if (_IClassifier != null)
                return _IClassifier;
            else if (RootColumn != null)
            {
                var owner = RootColumn.OwningDisplayClass.GetDerivedType(sp);
                var result = RootColumn.IsPSExpression? sp.GetEcoService<Services.IOclPsTypeService>().ExpressionType(RootColumn.Expression, owner, false, ViewModel.GetIExternalVariableList()): sp.GetEcoService<Services.IOclTypeService>().ExpressionType(RootColumn.Expression, owner, false, ViewModel.GetIExternalVariableList());
                if (result is ICollectionType)
                    result = (result as ICollectionType).ElementType;
                return result;
            }
            else
                return null;
        }


        internal void AddOptOutActionIdentity(string identity)
        {
            _optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut.Add(identity);
        }

        private List<string> _optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut = new List<string>();

        public List<string> OptOutActionIdentities
        {
            get { return _optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut; }
        }

        /// <summary>
        /// In opt-out mode the list names actions that are switched off. In opt-in mode it names
        /// actions that are switched on, so an id missing from the list counts as opted out. For
        /// example, with the list ["A"] in opt-in mode, "B" is opted out and "A" is not.
        /// </summary>
        public bool IsActionIdRefOptedOut(string actionidref)
        {
            if (_optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut != null)
            {
                if (this.ViewModel.ActionsAreOptInNotOptOut)
                {
                    return !_optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut.Contains(actionidref);
                }
                else
                    return _optoutActionIdentities_CouldBeOptInIfActionsAreOptInNotOptOut.Contains(actionidref);
            }
            else if (this.ViewModel.ActionsAreOptInNotOptOut)
            {
                return true;
            }
            else
                return false;
        }

        public ViewModelColumn ColumnFromName(string name)
        {
            foreach (ViewModelColumn c in this.Columns)
            {
                // Returns the first column whose RuntimeName or Name equals the text exactly, or
                // null when none matches.
                if (c.RuntimeName == name || c.Name == name)
                    return c;
            }
            return null;
        }

        public bool IsAdmin { get; internal set; }
        public string ExpressionActAsForActions { get; internal set; }

        /// <summary>
        /// Always returns a publisher, creating a new one after OnLastSub has dropped the previous
        /// one.
        /// </summary>
        private Subscription.Publisher EnsuredActionPublisher
        {
            get 
            {
                if (_ActionsPublisher == null)
                    _ActionsPublisher = new Subscription.Publisher(OnLastSub); 
                return _ActionsPublisher;
            }
        }

        void  OnLastSub()
        {
            _ActionsPublisher.CleanForFree();
            _ActionsPublisher = null;
        }
        Eco.Subscription.EventSubscriber _subsForActions = new Eco.Subscription.EventSubscriber();

        /// <summary>
        /// Attached once, from the Actions getter when the list is first created.
        /// </summary>
        protected void InitActionSubscriptions()
        {
            _subsForActions.Receive += new EventHandler(_subsForActions_Receive);
        }

        public event EventHandler<EventArgs> ActionsOutOfDate;

        /// <summary>
        /// Only the first notification after a rebuild does anything. Cancelling all subscriptions
        /// stops further changes from firing until EnsureActionsUptoDate subscribes again. The list
        /// itself is rebuilt on the next Actions read, not here.
        /// </summary>
        void _subsForActions_Receive(object sender, EventArgs e)
        {
            if (!_actionsoutofdate)
            {
                _actionsoutofdate = true;
                _subsForActions.CancelAllSubscriptions();
                if (ActionsOutOfDate != null)
                    ActionsOutOfDate(this, EventArgs.Empty);
                EnsuredActionPublisher.Send(this, EventArgs.Empty);
            }
        }

        public void SubscribeToActions(Subscription.ISubscriber subs)
        {
            // A null subscriber is ignored. The subscription is added through the async support
            // service's PerformTaskNowIfInAsyncThread.
            if(subs!=null)
                ViewModel.EcoServiceProvider.GetEcoService<Eco.Services.IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                {
                    EnsuredActionPublisher?.AddSubscription(subs);
                });
        }

        List<ActionInViewModel> _actions;
        public List<ActionInViewModel> Actions
        {
            get
            {
                // The first read creates the list, marks it out of date and attaches the
                // subscriber, so the list is built at once.
                if (_actions == null)
                {
                    _actionsoutofdate = true;
                    _actions = new List<ActionInViewModel>();
                    InitActionSubscriptions();
                }
                EnsureActionsUptoDate();
                return _actions;
            }
        }
        
        private void EnsureActionsUptoDate()
        {
            // Locks the list itself, so concurrent readers do not rebuild it at the same time.
            lock (_actions)
            {
                if (_actionsoutofdate)
                {
                    _actions.Clear();
                    // These early returns leave the flag set. Admin and seeker classes, or a view
                    // model without EcoSpace or action runtime, get an empty, freshly cleared list
                    // on every read.
                    if (this.IsAdmin || this.UsedForSeekerColumns || UsedForSeekerColumnsOrderByExpressions)
                        return;
                    if (ViewModel.EcoSpace == null)
                        return;
                    var ar=ViewModelDefinitionsInApplication.GetActionsRuntime(ViewModel.EcoSpace.GetType());
                    if (ar == null)
                        return;
                    // Everything read while resolving the current object and the actions is
                    // auto-subscribed to _subsForActions. A later change to any of it marks the
                    // actions out of date.
                    using (Services.EcoServiceHelper.GetEcoService<Services.IAutoSubscriptionService>(this.ViewModel.EcoSpace).StartSubscribe(_subsForActions.AsISubscriber))
                    {
                        // Evaluating just the variable name returns the value of this class's
                        // current variable.
                        var current = Services.EcoServiceHelper.GetOclService(this.ViewModel.EcoSpace).Evaluate(null,
                            NameOfCurrentVariable_Ocl(), ViewModel.GetIExternalVariableList());
                        var referenceobject = ar.ResolveIElementToIEcoObjectMultiStrategy(current, this);
                        List<Eco.Actions.Runtime.AbstractActionRuntime> allvalidactions, allinvalidactions;
                        allvalidactions = ar.GetActionsBasedOnViewModelClass(this, current as ObjectRepresentation.IEcoObject, out allinvalidactions);
                        foreach (
                            var action in
                                allvalidactions)
                        {
                            MakeAbsActActionInViewModel(referenceobject, action, false);
                        }
                        foreach (var action in allinvalidactions)
                        {
                            MakeAbsActActionInViewModel(referenceobject, action, true);
                        }
                        // Sorting by SortKeyCombined gives a fixed order regardless of whether an
                        // action was valid or invalid. The flag is cleared only after a complete
                        // build, so an exception leaves the list to be rebuilt on the next read.
                        _actions.Sort((x, y) => x.Action.SortKeyCombined.CompareTo(y.Action.SortKeyCombined));
                    }
                    _actionsoutofdate = false;
                }
            }
        }

        /// <summary>
        /// Adds an action only when Enable reports that its variables are available. Context-based
        /// presentations are computed from the target, and the target's default string is stored
        /// too. Other presentations use the translated text.
        /// </summary>
        private void MakeAbsActActionInViewModel(
            Eco.ObjectRepresentation.IEcoObject target,
            Eco.Actions.Runtime.AbstractActionRuntime action, bool isOptedOutButUsedInButtons)
        {
            var varsAvailable = false;
            var enabl = action.Enable(ViewModel.EcoSpace, target, ViewModel, out varsAvailable);
            if (varsAvailable)
            {
                var presCon = "";
                var pretarget = "";
                if (Framework.Impl.Frontside.Utils.ContainsContextBasedPresentation(action.Presentation))
                {
                    presCon = action.PresentationBasedOnContext(target);
                    if (target != null && target.AsIObject() != null)
                        pretarget = target.AsIObject().DefaultStringRepresentation;
                }
                else
                    presCon = action.GetPresentationWithTranslation(ViewModel.EcoSpace);
                var rendCol = ActionRenderPositionEnum.LeftSide;
                // Without a toolbar, actions go to the left side. With one, root classes and
                // classes tagged AlwaysShowActions show on the toolbar (position adjusted by the
                // view model), unless the action opens a non-modal, non-popup view model and does
                // not change persistent data, in which case it goes to the left side. All other
                // actions go to the context menu.
                if(ViewModel.GetUseToolbar())
                {
                    var alwaysshow = false; //default only on root viewmodelclass
                    var issinglecurrent = false;
                    var effectspersistence = true;
                    if(this==ViewModel.RootViewModelClass || this.AlwaysShowActions)
                        alwaysshow = true; //toolbars are visible globally and always visible
                    if (!string.IsNullOrEmpty(action.BringUpViewModel_Identity) && !action.ViewModelIsModal &&
                        !action.ViewModelIsPopUp)
                        issinglecurrent = true;
                    // Context and class actions check whether their expression changes persistent
                    // data. Other action kinds keep the default of true.
                    if (this!=null && action is Eco.Actions.Runtime.ContextActionRuntime && IClass is IClass)
                    {
                        effectspersistence = action.GetExpressionWillEffectPersistentData(ViewModel.EcoServiceProvider, IClass as IClass, ViewModel.GetIExternalVariableList());
                    }
                    else if (action is Eco.Actions.Runtime.ClassActionRuntime && ViewModel.EcoSpace!=null)
                    {
                        effectspersistence =action.GetExpressionWillEffectPersistentData(ViewModel.EcoServiceProvider, (action as Eco.Actions.Runtime.ClassActionRuntime).ClassToPerformActionOnIClass(ViewModel.EcoSpace.TypeSystem),ViewModel.GetIExternalVariableList());
                    }
                    else
                    {//menuactions, delegateactions, objectactions

                    }
                    if (alwaysshow && !effectspersistence && issinglecurrent)
                        rendCol = ActionRenderPositionEnum.LeftSide; //overrides "alwaysshow"
                    else if (alwaysshow)
                        rendCol = ViewModel.GetCorrectRenderPosition(ActionRenderPositionEnum.ToolBarLeft);
                    else
                        rendCol = ActionRenderPositionEnum.ContextMenu;
                }
                // Opted-out actions that are still used as buttons are always ButtonOnly,
                // overriding the toolbar placement.
                if (isOptedOutButUsedInButtons)
                    rendCol = ActionRenderPositionEnum.ButtonOnly;
                var actionViewModel = new ActionInViewModel(action, this.RuntimeName, rendCol) { Enable = enabl, PresentationWithContext = presCon, PresentationOfTarget = pretarget };
                _actions.Add(actionViewModel);
            }
        }
        public bool IsCleanedForFree { get; private set; }

        private ObjectRepresentation.IElement _ModernQueryPlanStructureToGetHereResult;

        /// <summary>
        /// Before the new value is stored, the old one is removed from the field and passed to
        /// CheckAndActIfThisIsAFreeableResult.
        /// </summary>
        public ObjectRepresentation.IElement ModernQueryPlanStructureToGetHereResult
        {
            get { return _ModernQueryPlanStructureToGetHereResult; }
            internal set
            {
                if (_ModernQueryPlanStructureToGetHereResult != null)
                {
                    var old = _ModernQueryPlanStructureToGetHereResult;
                    _ModernQueryPlanStructureToGetHereResult = null;
                    CheckAndActIfThisIsAFreeableResult(old);
                }
                _ModernQueryPlanStructureToGetHereResult = value;
            }
        }

        /// <summary>
        /// Plain object lists, but not extent lists or properties, get RemoveDeletedObjects
        /// switched off.
        /// </summary>
        internal void CheckAndActIfThisIsAFreeableResult(ObjectRepresentation.IElement res)
        {
            if (res is ObjectRepresentation.IObjectList)
            {
                if (!(res is Eco.Services.Impl.IIsExtentList) && !(res is Eco.ObjectRepresentation.IProperty))
                {
                    (res as Eco.ObjectRepresentation.IObjectList).RemoveDeletedObjects = false;
                }
            }
        }


        public bool ModernQueryPlanStructureTouched { get; internal set; }

        /// <summary>
        /// Set by ModernQueryPlan_AddObjectsForCollector, and read and cleared at the start of each
        /// ModernQueryPlanExpressionsRunToFindMissing.
        /// </summary>
        public bool ModernQueryPlanLevelTouched { get; private set; }
        
        public ViewModelColumn FirstAttribute_Column
        {
            get
            {
                // Returns the first column with no detail association that is not used for a pick
                // list, or null when there is none.
                var i = 0;
                while (this.Columns.Count > i)
                {
                    ViewModelColumn col = this.Columns[i];
                    if (col.DetailAssociation == null && !col.ColumnUsedForPickList)
                        return col;
                    i++;
                }
                return null;

            }
        }


        public PlacingContainerRuntime PlacingContainer { get; internal set; }

        public bool ThisIsCallBackPerListViewRow { get; internal set; }

        private String _nestinglevelPostfix = "notinit";
        /// <summary>
        /// "notinit" marks the cache as empty, and the value is computed once. Level 0 gives an
        /// empty string and deeper levels give their number.
        /// </summary>
        public string NestingLevelPostfix
        {
            get
            {
                if (_nestinglevelPostfix == "notinit")
                {
                    var i = NestingLevelAsInt();
                    if (i == 0)
                        _nestinglevelPostfix = "";
                    else
                        _nestinglevelPostfix = i.ToString();
                }
                return _nestinglevelPostfix;
            }
        }

        public bool NeedNewTreeBuildingData { get; set; }

        public ViewModelColumn TrueRootColumnForRecurse { get; set; }

        /// <summary>
        /// Counts the ancestors between this class and the root class. The root class and classes
        /// whose root column the root owns give 0; one level further down gives 1, so its postfix
        /// is "1".
        /// </summary>
        int NestingLevelAsInt()
        {
            if (RootColumn != null && RootColumn.OwningDisplayClass!=ViewModel.RootViewModelClass)
            {
                return RootColumn.OwningDisplayClass.NestingLevelAsInt() + 1;
            }
            return 0;
        }
        
        private List<string> _isInUseBlockTearDown = new List<string>();
        /// <summary>
        /// The flag is set before the lock, so fetch and update paths see it at once. Inside the
        /// lock, columns are freed and removed, subscribers are freed and dropped, and
        /// display-queue entries owned by this class are removed, so a queued current-variable
        /// update never runs afterwards.
        /// </summary>
        public void CleanForFree()
        {
            IsCleanedForFree = true;
            lock (_isInUseBlockTearDown)
            {
                _seenLocalRoots.Clear();
                foreach (ViewModelColumn c in Columns)
                {
                    c.CleanForFree();
                }
                Columns.Clear();
                _currentSubscriber?.CleanForFree();
                _currentSubscriber = null;
                _subsForActions?.CleanForFree();
                _subsForActions = null;
                Eco.Handles.DisplayQueue.RemoveAllWithOwner(this); // clean the display queue
                _StructuralSubscriber?.CleanForFree();
                _StructuralSubscriber = null;
            }
        }

        /// <summary>
        /// Lists the structural members, then all-instances classes, then level members. Each
        /// member line is padded to 90 characters before the statistics text.
        /// </summary>
        internal string DebugInfoAboutQueryPlans()
        {
            var sb = new StringBuilder();
            if (RootColumn != null)
            {
                sb.AppendLine("Structure to reach this level from " + RootColumn.OwningDisplayClass.RuntimeName);
                foreach (var qp in _QueryPlansMembersPerClassifierStructural)
                {
                    foreach (var member in qp.Value)
                    {
                        sb.AppendLine(("* " + qp.Key.Name + "." + member.Name).PadRight(90, ' ') + GetStatsInfo(member));
                    }
                }
            }
            if (_QueryPlansAllInstances.Count > 0)
            {
                sb.AppendLine("AllInstances on:");
                foreach (var cl in _QueryPlansAllInstances)
                {
                    sb.AppendLine("* " + cl.Name);
                }
            }
            if (_QueryPlansMembersPerClassifier.Count > 0)
            {
                sb.AppendLine("Members on this level per type:");
                foreach (var qp in _QueryPlansMembersPerClassifier)
                {
                    foreach (var member in qp.Value)
                    {
                        sb.AppendLine(("* " + qp.Key.Name + "." + member.Name).PadRight(90, ' ') + GetStatsInfo(member));
                    }
                }
            }
            return sb.ToString();
        }

        private string GetStatsInfo(IStructuralFeature y)
        {
            return "";
        }

        public class StatsPerFeature {
            public int ParentCount = 0;
            public int ThisCount = 0;
            public int Batches = 0;
            public TimeSpan Time = TimeSpan.Zero;
            public string QueryIndex;
        }

        private Dictionary<IStructuralFeature,StatsPerFeature> _QueryPlansStats = new Dictionary<IStructuralFeature, StatsPerFeature>();
        
        /// <summary>
        /// Adds the objects this level shows to the set used for constraint checks. The root level
        /// contributes its current object. A nested level contributes only when the view model
        /// harvests its root column, and does so by evaluating that expression from the owner's
        /// current value rather than re-walking the chain. An owner whose type is NullType
        /// contributes nothing.
        /// </summary>
        internal void CollectObjectsForCOnstraintsCheck(HashSet<ObjectRepresentation.IObject> allobjects)
        {
            if (this.RootColumn == null)
            {
                var refobj = this.ViewModel.GetOclVariableValueFromName(NameOfCurrentVariable_Ocl());
                if (refobj is ObjectRepresentation.IObjectReference)
                {
                    refobj = (refobj as ObjectRepresentation.IObjectReference).AsIObject();
                }
                if(refobj is ObjectRepresentation.IObject)
                    allobjects.Add(refobj as ObjectRepresentation.IObject);
            }
            else if (this.RootColumn != null && this.ViewModel.ColumnToHarvest(this.RootColumn))
            {
                var own = ViewModel.GetOclVariableValueFromName(this.RootColumn.OwningDisplayClass.NameOfCurrentVariable_Ocl()); //optimization to use the already evaluated current
                if (own != null && own.UmlType is Eco.UmlRt.IClass && !(own.UmlType is Eco.UmlRt.Impl.NullType))
                {
                    var p = ViewModel.EcoSpace
                        .GetEcoService<Eco.Services.IOclService>().Evaluate(own, this.RootColumn.Expression,
                            ViewModel.GetIExternalVariableList());
                    if (p is ObjectRepresentation.IObjectReference)
                    {
                        p = (p as ObjectRepresentation.IObjectReference).AsIObject();
                    }
                    if (p is ObjectRepresentation.IObject && !ObjectRepresentation.EcoObjectExtensions.IsNull(p as ObjectRepresentation.IObject))
                        allobjects.Add(p as ObjectRepresentation.IObject);
                    else if (p is ObjectRepresentation.IObjectList)
                    {
                        // The list first has RemoveDeletedObjects switched off and is fully
                        // loaded, then each non-null element is added.
                        CheckAndActIfThisIsAFreeableResult(p);
                        (p as ObjectRepresentation.IObjectList).EnsureObjects();
                        foreach (var x in p as ObjectRepresentation.IObjectList)
                        {
                            if(x!=null)
                                allobjects.Add(x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each rendered tuple row becomes one line ending in CR LF. A handle that is not an
        /// expression handle gives an empty string.
        /// </summary>
        public string GetTabSepDataFromHandle()
        {
            var res = "";
            if (Handle is Eco.Handles.ExpressionHandle)
            {
                var exph = Handle as Eco.Handles.ExpressionHandle;
                foreach (var rt in exph.GetList())
                {
                    if (rt is Eco.Handles.RenderedTuple)
                    {
                        var row = rt as Eco.Handles.RenderedTuple;
                        res = res + GetAsTabSepDataFromTupleRow(row) + "\r\n";
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Pick-list columns are read from their "_NonEditComboDisplay" property and contribute the
        /// first item's text. Simple types are converted with readable dates. Any other value adds
        /// no field. For example, "7\tAda\t" comes back as "7\tAda" once the trailing tab is cut.
        /// </summary>
        string GetAsTabSepDataFromTupleRow(Eco.Handles.RenderedTuple rt)
        {
            var s = "";
            foreach (var c in Columns)
            {
                var ispick = false;
                var propname = c.RuntimeName;
                if (c.ColumnForPickList != null)
                {
                    propname = c.RuntimeName + "_NonEditComboDisplay";
                    ispick = true;
                }
                var pd = rt.Owner.TupleDescriptor[propname];
                if (pd is Eco.Handles.RenderedTuplePropertyDescriptor)
                {
                    var pdd = pd as Eco.Handles.RenderedTuplePropertyDescriptor;
                    var propertyValue = rt.GetProperty(pdd);
                    if (propertyValue != null)
                    {
                        var valie = propertyValue.GetValue();
                        if (pd is Eco.Handles.RenderedTuplePropertyDescriptor)
                        {
                            var cfp = (pd as Eco.Handles.RenderedTuplePropertyDescriptor).StaticType;
                            if (cfp is Eco.UmlRt.ISimpleType)
                                s = s + Eco.Persistence.DatablockConverter.ConvertValueToStringReadableDates(cfp as Eco.UmlRt.ISimpleType, valie) + "\t";
                            else if (propertyValue is Eco.Handles.RenderedTupleListProperty && ispick)
                            {
                                if (valie is Eco.Handles.RenderedList)
                                {
                                    s = s + (valie as Eco.Handles.RenderedList).FirstItemAsString + "\t";
                                }
                            }

                        }
                    }
                }
            }

            if (s.Length > 1)
                s = s.Substring(0, s.Length - 1);//remove trailing tab
            return s;
        }

        Dictionary<string, PlacingContainerRuntime> _placingContainerDict = new Dictionary<string, PlacingContainerRuntime>();
        /// <summary>
        /// An unknown id gives null. MaintainPlacingContainerDict uses Add, so registering a second
        /// container with an existing Id throws.
        /// </summary>
        internal PlacingContainerRuntime ResolvePlacingContainerId(string placingContainerId)
        {
            PlacingContainerRuntime res;
            _placingContainerDict.TryGetValue(placingContainerId, out res);
            return res;
        }
        internal void MaintainPlacingContainerDict(PlacingContainerRuntime placingContainer)
        {
            _placingContainerDict.Add(placingContainer.Id,placingContainer);
        }
        /// <summary>
        /// Removes this class from the old view model's registry under its RuntimeName before
        /// switching owners. It does not register the class with the new view model here.
        /// </summary>
        internal void OwnerChangedByMount(ViewModel vm)
        {
            _vm.AllViewModelClasses.Remove(RuntimeName);
            _vm = vm;
        }
        public bool ShowActionMenuForCurrentInNesting()
        {
            return _vm.ShowActionMenuForCurrentInNesting(this);
        }

        public ViewModelColumn GetFirstNonGridRootColFromNesting()
        {
            // Climbs through parents displayed as grids and returns the first root column whose
            // owner is not a grid. The root class gives null.
            if (RootColumn != null)
            {
                if (RootColumn.OwningDisplayClass != null && RootColumn.OwningDisplayClass.DisplayAsGrid)
                    return RootColumn.OwningDisplayClass.GetFirstNonGridRootColFromNesting();//recurse if parent is grid displayclass
                return RootColumn;//usually ordinary detail attribute or column that is non grid display class
            }
            
            return null;//root displayclass
        }
        
        /// <summary>
        /// Passes the call on to the three subscribers, skipping any that CleanForFree has already
        /// set to null.
        /// </summary>
        public void PruneResources(bool LowMemoryCondition)
        {
            _currentSubscriber?.PruneResources(LowMemoryCondition);
            _subsForActions?.PruneResources(LowMemoryCondition);
            _StructuralSubscriber?.PruneResources(LowMemoryCondition);
        }

        public Services.EcoRuntimeInformation GetRuntimeInformation(Services.IExecutionAndDebug owner,
            Services.DebugSettingsStack settings, int depth)
        {
            // With depth above 0, sums the subscription counts of the three subscribers, each
            // queried with depth reduced by one. At depth 0 an empty record is returned.
            var e = new Subscription.SubscriberRuntimeInformation();
            if (depth > 0)
            {
                e.SubscribingToPublishersCount = 0;
                e.SubscribingToPublishersCount += (_subsForActions?.GetRuntimeInformation(this, settings, depth - 1) as Subscription.SubscriberRuntimeInformation)?.SubscribingToPublishersCount ?? 0;
                e.SubscribingToPublishersCount += (_currentSubscriber?.GetRuntimeInformation(this, settings, depth - 1) as Subscription.SubscriberRuntimeInformation)?.SubscribingToPublishersCount ?? 0;
                e.SubscribingToPublishersCount += (_StructuralSubscriber?.GetRuntimeInformation(this, settings, depth - 1) as Subscription.SubscriberRuntimeInformation)?.SubscribingToPublishersCount ?? 0;
            }
            return e;
        }

        /// <summary>
        /// True when this class builds a list view itself. It is also true when its direct parent
        /// builds one, this class is not a grid, and the root column's IncludeHere tag is true
        /// (default false). In every other case the result is false.
        /// </summary>
        public bool IsPCCreatedListViewOrHasPCCreatedListViewParent()
        {
            if (IsListViewCreator())
            {
                return true;
            }
            else if (RootColumn != null && RootColumn.ViewModelClass.IsListViewCreator() && !this.DisplayAsGrid) //that displayclass explicit wants to display as grid
            {
                if (RootColumn.TaggedValues.ValueForTagBoolean("IncludeHere", false))
                    return true;
                return false;
            }
            else if (RootColumn != null && RootColumn.ViewModelClass.IsPCCreatedListViewOrHasPCCreatedListViewParent())
            {
                return false;
            }
            return false;
        }

        public bool IsListViewCreator()
        {
            if (PlacingContainer != null && PlacingContainer.IsListViewBuilderLevel)
                return true;
            return false;
        }

        /// <summary>
        /// Walks up the chain of root columns and returns true as soon as one of them is an action
        /// column. Reaching the root, or a root column owned by this class, ends the walk with
        /// false.
        /// </summary>
        internal bool IsPartOfInplacePopup()
        {
            if (RootColumn != null)
            {
                if (RootColumn.IsAction)
                    return true;
                if (RootColumn.OwningDisplayClass != null && RootColumn.OwningDisplayClass != this)
                    return RootColumn.OwningDisplayClass.IsPartOfInplacePopup();
            }
            return false;
        }
    }
}
