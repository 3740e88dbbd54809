/*
 * Keeps a cross-reference index between model elements and the expressions that use them, reuses
 * it across indexing runs, and exposes it to error menus and rename handling. `_crossRefIndex`
 * maps a referenced element id to the CrossRefUser entries that use it. `_crossRefRegistry` maps a
 * using-object id and expression kind to one entry. CrossRefStartNewIndexRun moves both into their
 * "Old" fields and raises the run flag, and CrossRefIndexRunIsDone drops the old generation and
 * lowers the flag. While the flag is up, the EvenIfOldIndex readers answer from the old
 * generation, and SnapshotInvalidatedInsert decides which old entries CrossRefReAdd may copy
 * forward unchanged. ApplyRenameOperation renames an element and rewrites each chosen expression
 * whose stored text still equals the text the rename wizard saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls; 
using System.Windows;
using PackageForStuffWithoutMdrSuper;
using Eco.ModelLayer;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Cache;
using Eco.Framework.Impl.Frontside;
using Eco.Modlr.ModelEditor.NoUI;
using TelmeVan;
using Eco.Framework;
using Eco.ObjectImplementation;
using Eco.Ocl.Impl;
using System.Collections;
using Eco.Support;
using System.Windows.Threading;
using Eco.Handles;
using Eco.Modlr.ModelEditor;
using Eco.Services;

using Column = TelmeVan.Column;
using Nesting = TelmeVan.Nesting;
using Expression = Eco.ModelLayer.Expression;

namespace Modlr.Logic
{
    public static partial class ModlrLogicCrossRef
    {
        /// <summary>
        /// Created lazily by GetIndexModelInfoObject and then shared by the menu, the indexing
        /// start and the cleanup code, so all of them see the same error list and progress.
        /// </summary>
        private static IndexModelInfo _indexModelInfo = null;

        /// <summary>
        /// Filled during the current run by AddToCrossRefIndexSingleLine. It stays null until the
        /// first entry is added and is set back to null when a new run starts.
        /// </summary>
        private static Dictionary<string, List<CrossRefUser>> _crossRefIndex = null;
        /// <summary>
        /// Holds the previous run's index while a run is active, so lookups still have answers and
        /// unchanged entries can be copied forward by CrossRefReAdd. It is cleared when the run
        /// ends.
        /// </summary>
        private static Dictionary<string, List<CrossRefUser>> _crossRefIndexOld = null;
        /// <summary>
        /// Keyed first by using-object id, then by expression kind. AddToCrossRefRegistry keeps
        /// only the first entry for each pair.
        /// </summary>
        private static Dictionary<string, Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser>> _crossRefRegistry = null;
        /// <summary>
        /// The registry from the previous run, read by GetCrossRegistryFromIdOldIndex while a new
        /// run is filling `_crossRefRegistry`.
        /// </summary>
        private static Dictionary<string, Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser>> _crossRefRegistryOld = null;

        /// <summary>
        /// Used only as a lock target. AddToCrossRefIndexSingleLine and
        /// GetUndeclaredStyleRefsByCheckingCrossRefUsers take it.
        /// </summary>
        private static List<object> _crossRefIndexLock = new List<object>();
        /// <summary>
        /// Ids of elements changed since the last snapshot, plus ids flagged for errors.
        /// SnapshotInvalidatedInsert rebuilds it on each call.
        /// </summary>
        private static HashSet<string> _invalidated = null;
        /// <summary>
        /// Ids of expression holders, and of their owning span and class, whose indexed expressions
        /// reference an id in `_invalidated`. ReturnCrossRefIfNoChange treats these as changed too.
        /// </summary>
        private static HashSet<string> _dependsOnInvalidated = null;

        /// <summary>
        /// True between CrossRefStartNewIndexRun and CrossRefIndexRunIsDone. Both CrossRefIsRunning
        /// and CrossRefIsTurnedOn return it.
        /// </summary>
        private static bool _crossRefIsTurnedOn = false;
        /// <summary>
        /// Filled by HadErrorsSoMustReEvaluateOnNextCrossRef. The next SnapshotInvalidatedInsert
        /// moves its ids into `_invalidated` and replaces it with an empty set, so each flag lasts
        /// one snapshot.
        /// </summary>
        private static HashSet<string> _invalidatedDueToErrosLastTime = new HashSet<string>();

        /// <summary>
        /// The first call creates the instance, and every later call returns that same object.
        /// </summary>
        public static IndexModelInfo GetIndexModelInfoObject()
        {
            if (_indexModelInfo == null)
                _indexModelInfo = new IndexModelInfo();
            return _indexModelInfo;
        }

        /// <summary>
        /// Turns one error tuple into display text for the column named by `col`. "Message" reads
        /// the tuple's Message property. "Element" shows the linked object's default string, or the
        /// tuple's Name when there is no object. "Type" shows the object's UML class name, or the
        /// tuple's Type when there is no object. Any other column name gives "unknown column: "
        /// plus the name.
        /// </summary>
        public static string GetPresentationFromErrorTuple(string col, ITuple entry)
        {
            string s;
            if (col == "Message")
                s = entry.Properties["Message"].AsObject.ToString();
            else if (col == "Element")
            {
                IObject o = entry.Properties["obj"] as IObject;
                if (o.IsNull())
                    s = entry.Properties["Name"].AsObject.ToString();
                else
                    s = o.DefaultStringRepresentation;
            }
            else if (col == "Type")
            {
                IObject o = entry.Properties["obj"] as IObject;


                if (o.IsNull())
                {
                    s = entry.Properties["Type"].AsObject.ToString();
                }
                else
                    s = ((entry.Properties["obj"] as IObject).UmlClass).Name;
                // fix # 43374
                if (s == "Span")
                    s = "ViewModel";

            }
            else
                s = "unknown column: " + col;
            return s;
        }

        /// <summary>
        /// `me` is expected to be an element id string. A non-string is passed on as null to
        /// ResolveToModelElementFromId.
        /// </summary>
        public static void LocateModelElement_OnDoubleClickInConstraints(object me)
        {
            var o = ModlrLogic.ResolveToModelElementFromId(me as string);
            ModlrLogic.ShowAndFocusAnObject(o);
        }

        /// <summary>
        /// Rebuilds the error context menu in this order: up to 100 error items, a separator if any
        /// errors were listed, the indexing command, and then "Bookmark errors..." when errors are
        /// present. The item count is used as a proxy for "errors listed", so adding items before
        /// the indexing command changes which headers and items appear.
        /// </summary>
        public static void PopulateContextMenuWithErrors(ContextMenu cm)
        {
            cm.Items.Clear();
            int i = 0;
            foreach (ITuple t in GetIndexModelInfoObject()._errors)
            {
                i++;
                // The counter is incremented before the test, so the 101st tuple makes `i` equal
                // 101 and stops the loop, leaving at most 100 error items.
                if (i>100)
                {
                    break;
                }
                var mi = new MenuItem();
                mi.Header = GetPresentationFromErrorTuple("Message", t) + " - " + GetPresentationFromErrorTuple("Element", t) + " - " + GetPresentationFromErrorTuple("Type", t);

                // The tuple is kept in Tag so both the click handler and the bookmark handler can
                // read its "id" property later. The bookmark handler also relies on Tag to tell
                // error items apart from the other menu items.
                mi.Tag = t;
                mi.Click += (s, e)=>
                {
                    IProperty p = ((s as MenuItem).Tag as ITuple).Properties["id"];
                    // Navigation happens only when the id is a non-empty string. Tuples without an
                    // element id do nothing when clicked.
                    if (p.AsObject is string)
                        if (p.AsObject as string != "")
                            LocateModelElement_OnDoubleClickInConstraints(p.AsObject);
                };
                cm.Items.Add(mi);
            }



            // The header given here is always replaced below: one branch is taken when indexing is
            // running and the other when it is not.
            var mi3 = new MenuItem();
            mi3.Header = "Index model and report errors";
            mi3.Click += (s, ea) =>
            {
                StartIndexingModel();                
            };
            // Only the error items can exist at this point, so a non-zero count means errors were
            // listed.
            if (cm.Items.Count > 0)
            {
                Separator sep = new Separator();
                cm.Items.Add(sep);
            }

            double percentDone = 0;
            if (GetIndexModelInfoObject().IsAlreadyStarted(ref percentDone))
            {
                mi3.Header = "Index model already running: " + (percentDone).ToString("0.#") + "%";
            }
            else
            {
                // The count now includes the separator, so it is non-zero exactly when errors were
                // listed. With 3 errors the count is 4 and the header offers a re-index; with none
                // it reports "No errors found".
                if (cm.Items.Count > 0)
                    mi3.Header = "Re-Index model and report errors";
                else 
                    mi3.Header = "Index model and report errors: No errors found";
            }
            cm.Items.Add(mi3);

            // With no errors the menu holds only the indexing command (count 1), so the bookmark
            // item appears only when errors were listed.
            if (cm.Items.Count > 1)
            {
                MenuItem mi4 = new MenuItem();
                mi4.Header = "Bookmark errors...";
                mi4.Click += (s, ea) =>
                {
                    // Walks the menu at click time and bookmarks the element behind each error
                    // item. The position of the element in BookMarked is found with IndexOf, and
                    // the BookMark entry at that position gets the item's header text as its
                    // comment.
                    var singleton = ModlrLogic.GetTheNorviRenStartSingleton(GA.Singleton.GetCurrentEcoSpace());
                    foreach (var item in cm.Items)
                    {
                        if (item is MenuItem == false) continue;
                        MenuItem mi = item as MenuItem;
                        if (mi.Tag is ITuple == false) continue;
                        ITuple t = mi.Tag as ITuple;
                        IProperty p = (t.Properties["id"]);
                        if (p.AsObject is string)
                        {
                            if (p.AsObject as string != "")
                            {
                                var o = ModlrLogic.ResolveToModelElementFromId(p.AsObject as string);
                                // Ids that no longer resolve to a model element are skipped rather
                                // than bookmarked.
                                if (o == null) continue;

                                singleton.BookMarked.Add(o.GetValue<MdrSuper>());
                                var index = singleton.BookMarked.IndexOf(o.GetValue<MdrSuper>());
                                singleton.BookMark[index].Comment = mi.Header as string;
                            }
                        }
                    };
                };
                cm.Items.Add(mi4);


            }
        }

        /// <summary>
        /// Interactive entry point. If a run is already going, it reports progress in a message box
        /// instead of starting another run.
        /// </summary>
        public static void StartIndexingModel()
        {
            double percentDone = 0;
            if (GetIndexModelInfoObject().IsAlreadyStarted(ref percentDone))
            {
                // The "0.#" format keeps at most one decimal, for example 37.56 shows as "37.6"
                // and 42.0 as "42".
                MessageBox.Show("Model indexing is already running: " + (percentDone).ToString("0.#") + "%");
                return;
            }
            StartIndexingModelSilentIfAlreadyRunning();
        }

        /// <summary>
        /// Starts a run unless one is already going, in which case it returns with no message. It
        /// turns on the busy animation before handing off to the asynchronous error finder.
        /// </summary>
        public static void StartIndexingModelSilentIfAlreadyRunning()
        {
            double percentDone = 0;
            if (GetIndexModelInfoObject().IsAlreadyStarted(ref percentDone))
            {
                return;
            }

            GetIndexModelInfoObject().BusyAnimation(true);
            try
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so this
                // should be called from the UI thread for results to be marshalled back to it.
                HelperForErrorsAndCrossrefs.ExperimentWithAsyncErrorFind(Dispatcher.CurrentDispatcher, GetIndexModelInfoObject(), GA.Singleton.GetCurrentEcoSpace());
            }
            catch (Exception e)
            {
                // Exceptions thrown while starting the run are shown in a dialog and are not
                // rethrown.
                ExceptionDialog.Show(e);
            }
        }


        /// <summary>
        /// Stops any running indexing first, then empties and drops both the old and the current
        /// index. Clearing also sets each entry's Context to null.
        /// </summary>
        internal static void CleanUpModelIndexing()
        {
            GetIndexModelInfoObject().StopCurrentIndexing();

            ClearCrossRefIndex(_crossRefIndexOld);
            _crossRefIndexOld = null;
            ClearCrossRefIndex(_crossRefIndex);
            _crossRefIndex = null;
        }


        /// <summary>
        /// Indexes one parsed expression. It walks the OCL tree into fresh collections of
        /// referenced classifiers, members, allInstances and span-variable types, former names,
        /// roles and instance-of base types, then passes them to AddToCrossRefIndex together with
        /// the expression text and the node.
        /// </summary>
        public static void CrossRefThis(object meOrTrans, CrossrefGroupingTypeEnum groupingType, string groupingName, string messageContext, object context, OclNode node, string originalexpression, CrossrefUnderstoodExpressionEnum crossrefUnderstoodExpression, bool addToChangerIndex = false)  
        {
            List<IClassifier> classifiers = new List<IClassifier>();
            List<IFeature> members = new List<IFeature>();
            List<IClassifier> allInstances = new List<IClassifier>();
            List<IClassifier> spanVariables = new List<IClassifier>();
            HashSet<IFeature> operations = new HashSet<IFeature>();
            HashSet<IClassifier> classifiersUsed = new HashSet<IClassifier>();
            HashSet<string> stereotypesUsed = new HashSet<string>();
            HashSet<string> formerNames = new HashSet<string>();
            HashSet<string> baseTypesForInstanceOfExpression = new HashSet<string>();
            List<IStructuralFeature> rolesUsed = new List<IStructuralFeature>();

            bool expressionContainsParserError;
            node.WalkTreeAndCollectMembers(classifiers, members, allInstances, spanVariables, operations, classifiersUsed, stereotypesUsed, 
                                        formerNames, 
                                        baseTypesForInstanceOfExpression,
                                        rolesUsed,
                                        out expressionContainsParserError);

            AddToCrossRefIndex(groupingType, groupingName,
                meOrTrans, 
                messageContext, context, classifiers, members, allInstances, 
                spanVariables, classifiersUsed, crossrefUnderstoodExpression, originalexpression, 
                node, formerNames, rolesUsed, baseTypesForInstanceOfExpression, addToChangerIndex);
        }

        /// <summary>
        /// Indexes a reference that does not come from an expression. The caller supplies only
        /// classifiers and members, the other collections go in empty, the expression text is "",
        /// and the node is null.
        /// </summary>
        public static void AddToCrossRefIndexNotAnExpression(CrossrefGroupingTypeEnum groupingType, string groupingName, object usingObject, string messageContext, object context, List<IClassifier> classifiers, List<IFeature> members, CrossrefUnderstoodExpressionEnum crossrefUnderstoodExpression)
        {
            List<IClassifier> allInstances = new List<IClassifier>();
            List<IClassifier> spanVariables = new List<IClassifier>();
            HashSet<string> formerNames = new HashSet<string>();
            HashSet<string> baseTypesForInstanceOfExpression = new HashSet<string>();

            List<IStructuralFeature> rolesUsed1 = new List<IStructuralFeature>();

            // An empty set passed in the classifiers-used position, because there is no expression
            // to collect them from.
            HashSet<IClassifier> dummy = new HashSet<IClassifier>();

            AddToCrossRefIndex(groupingType, groupingName,
                usingObject,
                messageContext, context, classifiers, members, allInstances,
                spanVariables, 
                dummy,
                crossrefUnderstoodExpression, "", 
                null, formerNames, rolesUsed1, baseTypesForInstanceOfExpression, false);
        }

        /// <summary>
        /// Maps a state-machine part to its owning state or transition. A Vertex is its own state,
        /// and a transition source or target gives its transition. An Activity gives its entry
        /// state, otherwise its exit state, otherwise its transition, in that order. Returns true
        /// when either output was set.
        /// </summary>
        private static bool IsObjectSatetAttributeOwnedGetStateAndTransition(object usingObject, out Vertex state, out Transition transition)
        {
            state = null;
            transition = null;
            if (usingObject is Vertex)
                state = usingObject as Vertex;
            else if (usingObject is TransitionSource)
                transition = (usingObject as TransitionSource).Transition;
            else if (usingObject is TransitionTarget)
                transition = (usingObject as TransitionTarget).Transition;
            else if (usingObject is Activity)
            {
                if ((usingObject as Activity).EntryOf != null)
                    state = (usingObject as Activity).EntryOf;
                else if ((usingObject as Activity).ExitOf != null)
                    state = (usingObject as Activity).ExitOf;
                else if ((usingObject as Activity).Transition != null)
                    transition = (usingObject as Activity).Transition;

            }
            return (state != null || transition != null);
        }

        /// <summary>
        /// A Feature yields its owner when that owner is a Class, and a Constraint yields its
        /// constrained element. Anything else returns false.
        /// </summary>
        private static bool IsObjectClassOwnedGetClass(object usingObject, out Class cls)
        {
            cls = null;
            if (usingObject is Feature)
                cls = (usingObject as Feature).Owner as Class;
            else if (usingObject is Constraint)
                cls = (usingObject as Constraint).ConstrainedElement;
            return cls != null;
        }

        /// <summary>
        /// Only an AbstractAction can reference a span, namely the view model it brings up. A null
        /// BringUpViewModel returns false.
        /// </summary>
        private static bool IsObjectSpanReferencingGetSpan(object usingObject, out Span span)
        {
            span = null;
            if (usingObject is AbstractAction)
                span = (usingObject as AbstractAction).BringUpViewModel;
            return span != null;
        }
        /// <summary>
        /// Finds the span that owns a view-model part. A Column goes through its nesting base, and
        /// a PlacingContainer goes through its owning nesting base. The null-conditional means a
        /// column or container without a nesting base returns false instead of throwing.
        /// </summary>
        private static bool IsObjectSpanOwnedGetSpan(object usingObject, out Span span)
        {
            span = null;
            if (usingObject is SpanVariable)
                span = (usingObject as SpanVariable).Span;
            else if (usingObject is Column)
            {
                span = (usingObject as Column).SpanNestingBase?.OwningSpan; 
            }
            else if (usingObject is Nesting)
            {
                span = (usingObject as Nesting).OwningSpan;
            }
            else if (usingObject is PlacingContainer)
            {
                span = (usingObject as PlacingContainer).GetOwningSpanNestingBase()?.OwningSpan;
            }
            else if (usingObject is CriteriaForServerSideExecute)
                span = (usingObject as CriteriaForServerSideExecute).Span;
            else if (usingObject is ContextAction)
            {
                span = (usingObject as ContextAction).ViewModelContext;
            }
            return span != null;
        }

        /// <summary>
        /// Entries with a null or empty using-object id are skipped. For each using object, a
        /// second entry of the same expression kind is ignored, so the first one added stays
        /// registered.
        /// </summary>
        private static void AddToCrossRefRegistry(CrossRefUser cru)
        {
            if (!string.IsNullOrEmpty(cru.UsingObjectId))
            {
                if (_crossRefRegistry == null)
                    _crossRefRegistry = new Dictionary<string, Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser>>();
                if (!_crossRefRegistry.ContainsKey(cru.UsingObjectId))
                {
                    _crossRefRegistry.Add(cru.UsingObjectId, new Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser>());
                }
                var lst = _crossRefRegistry[cru.UsingObjectId];
                if (!lst.ContainsKey(cru.CrossrefUnderstoodExpression))
                    lst.Add(cru.CrossrefUnderstoodExpression, cru);
            }

        }

        /// <summary>
        /// Records the id on the entry itself (UsesList) and files the entry under that id.
        /// UsesList is what lets CrossRefReAdd rebuild the entry later without walking the
        /// expression again. IndexOf prevents the same entry from being listed twice under one id.
        /// </summary>
        private static void AddToCrossRefIndexSingleLine(string id, CrossRefUser cru)
        {
            lock(_crossRefIndexLock)
            {
                cru.UsesList.Add(id);
                if (_crossRefIndex == null)
                    _crossRefIndex = new Dictionary<string, List<CrossRefUser>>();
                if (!_crossRefIndex.ContainsKey(id))
                    _crossRefIndex.Add(id, new List<CrossRefUser>());
                if (_crossRefIndex[id].IndexOf(cru) == -1)
                    _crossRefIndex[id].Add(cru);
            }
        }

        /// <summary>
        /// Copies entries from the previous run into the current registry and index, using the ids
        /// each entry already lists. This avoids re-parsing expressions of elements that have not
        /// changed.
        /// </summary>
        internal static void CrossRefReAdd(List<CrossRefUser> existingCrossRefList)
        {
            foreach (var cru in existingCrossRefList)
            {
                AddToCrossRefRegistry(cru);
                foreach (var id in cru.UsesList)
                {
                    AddToCrossRefIndexSingleLine(id, cru);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no old index or the id is not in it.
        /// </summary>
        private static List<CrossRefUser> GetCrossRefUsersFromIdFromOldIndex(string id)
        {
            if (_crossRefIndexOld == null)
            {
                return null;
            }
            if (_crossRefIndexOld.TryGetValue(id, out List<CrossRefUser> res))
                return res;
            return null;
        }

        /// <summary>
        /// While a run is active, or before any run has finished, the old generation is used so
        /// callers see the last complete index instead of one that is only partly built. Returns
        /// null when the id has no users.
        /// </summary>
        public static List<CrossRefUser> GetCrossRefUsersFromIdEvenIfOldIndex(string id)
        {
            if (_crossRefIndex == null || CrossRefIsRunning())
            {
                return GetCrossRefUsersFromIdFromOldIndex(id);
            }
            if (_crossRefIndex.TryGetValue(id, out List<CrossRefUser> res))
                return res;
            return null;
        }




        /// <summary>
        /// Uses the same choice of generation as GetCrossRefUsersFromIdEvenIfOldIndex, but reads
        /// the registry.
        /// </summary>
        public static Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser> GetCrossRegistryFromIdEvenIfOldIndex(string id)
        {
            if (_crossRefRegistry == null || CrossRefIsRunning())
            {
                return GetCrossRegistryFromIdOldIndex(id);
            }
            if (_crossRefRegistry.TryGetValue(id, out Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser> res))
                return res;
            return null;
        }

        public static Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser> GetCrossRegistryFromIdOldIndex(string id)
        {
            if (_crossRefRegistryOld == null)
            {
                return null;
            }
            if (_crossRefRegistryOld.TryGetValue(id, out Dictionary<CrossrefUnderstoodExpressionEnum, CrossRefUser> res))
                return res;
            return null;
        }

        /// <summary>
        /// Lists style names that column expressions reference as constants but that no
        /// StyleDefinition declares. Returns null while a run is active, when there is no index, or
        /// when nothing is referenced. For example, with keys "Warn_STYLEREF" and "Bold_STYLEREF"
        /// and only a "Bold" definition, the result is ["Warn"].
        /// </summary>
        public static List<string> GetUndeclaredStyleRefsByCheckingCrossRefUsers()
        {
            lock (_crossRefIndexLock)
            {

                if (_crossRefIndex == null || CrossRefIsRunning())
                {
                    return null;
                }
                List<string> x = new List<string>();
                foreach (var item in _crossRefIndex)
                {
                    if (item.Key.EndsWith("_STYLEREF"))
                    {
                        foreach (var cru in item.Value)
                        {
                            if (cru.CrossrefUnderstoodExpression == CrossrefUnderstoodExpressionEnum.ViewModelColumn_StyleRefConstant)
                            {
                                // A key is added once for each matching user, so it can appear
                                // several times in `x`. The HashSet below removes the duplicates.
                                x.Add(item.Key);
                            }
                        }
                    }
                }
                if (x.Count > 0)
                {
                    HashSet<string> hs = new HashSet<string>();
                    var ens = GA.Singleton.GetCurrentEcoSpace().Extents.AllInstances<StyleDefinition>();
                    HashSet<string> ec = new HashSet<string>();
                    foreach (StyleDefinition sd in ens)
                    {
                        // Declared names get the same "_STYLEREF" suffix as the index keys, so the
                        // two can be compared directly.
                        ec.Add(sd.Name + "_STYLEREF");
                    }
                    foreach (var item in x)
                    {
                        if (!ec.Contains(item))
                        {
                            // The name is recovered by removing the "_STYLEREF" text. If every
                            // referenced style is declared, this yields an empty list rather than
                            // null.
                            string nameToAdd = item.Replace("_STYLEREF", "");
                            if (!hs.Contains(nameToAdd))
                                hs.Add(nameToAdd);
                        }
                    }
                    return hs.ToList();
                }
                return null;
            }
        }





        /// <summary>
        /// The id is added to `_invalidated` at the next snapshot even if the element itself did
        /// not change, so its expressions are indexed again.
        /// </summary>
        internal static void HadErrorsSoMustReEvaluateOnNextCrossRef(string id)
        {
            _invalidatedDueToErrosLastTime.Add(id);
        }

        /// <summary>
        /// Turns the changed objects into `_invalidated`, then uses the current index to find the
        /// holders whose expressions reference those ids. ReturnCrossRefIfNoChange needs both sets,
        /// so this must run before it.
        /// </summary>
        internal static void SnapshotInvalidatedInsert(HashSet<Locator> invalidated)
        {
            _invalidated = new HashSet<string>();
            _dependsOnInvalidated = new HashSet<string>();

            // The field is swapped for an empty set before the loop. Ids flagged from now on are
            // kept for the following snapshot, and the ones collected so far are merged below.
            var copyForErrorsOld = _invalidatedDueToErrosLastTime;
            _invalidatedDueToErrosLastTime = new HashSet<string>();

            foreach (var locator in invalidated)
            {
                var o = (locator as DefaultFrontsideLocator).AsObject;

                Span ownerSpanOfChangedObject;
                // This test is separate from the else-chain below, so an action both marks the
                // span it brings up and goes through the ownership checks.
                if (IsObjectSpanReferencingGetSpan(o, out ownerSpanOfChangedObject))
                {
                    _invalidated.Add(ownerSpanOfChangedObject.id);
                }
                Span spanOwner2;
                string tag;
                // A changed part of a view model invalidates its owning span. Otherwise a
                // state-machine part invalidates its state or transition, and a tagged value
                // invalidates the element it belongs to.
                if (IsObjectSpanOwnedGetSpan(o, out spanOwner2))
                {
                    _invalidated.Add(spanOwner2.id);
                }
                else
                {
                    Vertex sao;
                    Transition transitionOwner;
                    if (IsObjectSatetAttributeOwnedGetStateAndTransition(o, out sao, out transitionOwner))
                    {
                        if (sao != null)
                            _invalidated.Add(sao.id);
                        if (transitionOwner != null)
                            _invalidated.Add(transitionOwner.id);
                    }
                    else
                    {
                        if (o is TaggedValue)
                        {
                            _invalidated.Add(ModlrLogic.ResolveToIdFromModelElement((o as TaggedValue).ModelElement)); 
                        }
                    }
                }
                // The changed object's own id is recorded too, except for span variables and
                // objects with no id.
                tag = ModlrLogic.ResolveToIdFromModelElement(o);
                if (o is SpanVariable || string.IsNullOrEmpty(tag))
                {
                    ; // no need to store it as it is not likely to be used, and of not very high value either.
                }
                else
                    _invalidated.Add(tag);
            }

            foreach (var item in copyForErrorsOld)
            {
                _invalidated.Add(item);
            }

            // Without a current index `_dependsOnInvalidated` stays empty. For example, editing a
            // Column in span S puts S's id and the column's id in `_invalidated`, and every user
            // listed under either id, with its owning span and class, goes into
            // `_dependsOnInvalidated`.
            if (_crossRefIndex != null)
            {
                foreach (var id in _invalidated)
                {
                    if (_crossRefIndex.TryGetValue(id, out List<CrossRefUser> cruList))
                    {
                        foreach (CrossRefUser cru in cruList)
                        {
                            _dependsOnInvalidated.Add(cru.UsingObjectId);
                            if (!string.IsNullOrEmpty(cru.OwningSpanId))
                            {
                                _dependsOnInvalidated.Add(cru.OwningSpanId);
                            }
                            if (!string.IsNullOrEmpty(cru.OwningClassId))
                            {
                                _dependsOnInvalidated.Add(cru.OwningClassId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the users that the old index lists under this element's id, but only when the id
        /// is in neither invalidation set. Returns null when the element has no id, there is no old
        /// index, the id is absent, or it was invalidated. Null means the element must be indexed
        /// again.
        /// </summary>
        internal static List<CrossRefUser> ReturnCrossRefIfNoChange(IObjectInstance objectInstance)
        {
            var id = ModlrLogic.ResolveToIdFromModelElement(objectInstance.AsObject);
            if (string.IsNullOrEmpty(id))
                return null;
            if (_crossRefIndexOld == null)
                return null;
            if (_crossRefIndexOld.TryGetValue(id, out List<CrossRefUser> result))
            {
                if (_dependsOnInvalidated.Contains(id))
                    return null;
                if (_invalidated.Contains(id))
                    return null;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Discards the older generation first, then moves the current index and registry into the
        /// old slots. The next run therefore starts empty while readers fall back to the old slots.
        /// </summary>
        private static void ClearCrossRefIndexButKeepOld()
        {
            {
                ClearOldCrossRefIndex();
                _crossRefIndexOld = _crossRefIndex;
                _crossRefIndex = null;
                _crossRefRegistryOld = _crossRefRegistry;
                _crossRefRegistry = null;
            }
        }
        /// <summary>
        /// Sets each entry's Context to null, empties each user list and then the dictionary
        /// itself. Entries shared with another index by reference are affected there as well.
        /// </summary>
        private static void ClearCrossRefIndex(Dictionary<string, List<CrossRefUser>> crossRefIndex)
        {
            if (crossRefIndex == null)
                return; // this only occurrs when reset magic is in use....
            foreach (var item in crossRefIndex)
            {
                foreach (CrossRefUser i in item.Value)
                {
                    i.Context = null;
                }
                item.Value.Clear();
            }
            crossRefIndex.Clear();
        }

        /// <summary>
        /// Clearing happens before dropping the reference, so the entries' Context values are
        /// released and not just the dictionary.
        /// </summary>
        private static void ClearOldCrossRefIndex()
        {
            ClearCrossRefIndex(_crossRefIndexOld);
            _crossRefIndexOld = null;
        }

        /// <summary>
        /// Reads the same flag as CrossRefIsTurnedOn, so the two methods always agree.
        /// </summary>
        private static bool CrossRefIsRunning()
        {
            return _crossRefIsTurnedOn;
        }


        public static bool CrossRefIsTurnedOn()
        {
            return _crossRefIsTurnedOn;
        }


        /// <summary>
        /// The old generation is set aside before the flag is raised, so readers switch to it at
        /// once. Each new run discards the generation before it.
        /// </summary>
        public static void CrossRefStartNewIndexRun()
        {
            ClearCrossRefIndexButKeepOld();
            _crossRefIsTurnedOn = true;
        }

        /// <summary>
        /// Once the flag is lowered, the EvenIfOldIndex readers answer from the index this run
        /// built.
        /// </summary>
        internal static void CrossRefIndexRunIsDone()
        {
            {
                ClearOldCrossRefIndex();
                _crossRefIsTurnedOn = false;
            }
        }

        /// <summary>
        /// Opens the rename wizard for the object, using the target element as its anchor in the
        /// UI.
        /// </summary>
        public static void BringUpUIAndManageRename(object asObject, FrameworkElement target)
        {
            Eco.Modlr.ModelEditor.Diagrams.RenameWizard.BringUp(target, asObject);
        }

        /// <summary>
        /// Renames the element and, if asked, stores its old name as a FormerNames tagged value. It
        /// then rewrites the touched expressions that were chosen. For a Class, it also updates
        /// span-variable type names.
        /// </summary>
        internal static void ApplyRenameOperation(RenameOperation renameOperation)
        {
            if (renameOperation != null)
            {
                IObject usingObjectTarget = ModlrLogic.ResolveToModelElementFromId(renameOperation.UsingObjectId);
                if (usingObjectTarget != null && usingObjectTarget.AsObject is ModelElement)
                {
                    (usingObjectTarget.AsObject as ModelElement).Name = renameOperation.NewName;
                    if (renameOperation.SetFormerName)
                    {
                        (usingObjectTarget.AsObject as ModelElement).SetTaggedValue(EcoTaggedValues.FormerNames.Tag, renameOperation.OriginalName);
                    }

                    // refresh the backup copy of the command
                    List<CrossRefUser> cru = GetCrossRefUsersFromIdEvenIfOldIndex(renameOperation.UsingObjectId);
                    if (cru != null)
                    {
                        foreach (RenameThouchedExpression x in renameOperation.RenameThouchedExpression)
                        {
                            if (x.Apply)
                            {
                                foreach (CrossRefUser item in cru)
                                {
                                    // Matching is done on the enum's name as text, because the
                                    // touched expression stores its kind as a string.
                                    if (item.UsingObjectId == x.UsingObjectId &&
                                        item.CrossrefUnderstoodExpression.ToString() == x.ExpressionType)
                                    {
                                        var usingExpressionHolder = ModlrLogic.ResolveToModelElementFromId(x.UsingObjectId);
                                        if (usingExpressionHolder is not null && usingExpressionHolder?.AsObject is not null)
                                        {
                                            ApplyRenameOperationOneExpression(x, usingExpressionHolder.AsObject);
                                            // The cached text is updated so that a later rename
                                            // compares against the rewritten expression.
                                            item.OriginalexpressionIfAvailable = x.UpdatedExpressionDerived; // just in case the user does multi-rename...
                                        }
                                        // Stops at the first matching user, so each chosen
                                        // expression is rewritten at most once.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if ((usingObjectTarget.AsObject is Class))
                    {
                        // Span variables store their type as text, which the expression rewrite
                        // does not reach. For example, renaming Order to PurchaseOrder turns
                        // "Order" into "PurchaseOrder" and "Collection(Order)" into
                        // "Collection(PurchaseOrder)".
                        IList<SpanVariable> all = usingObjectTarget.GetOclService().Evaluate("SpanVariable.allinstances").GetAsIList<SpanVariable>();
                        string Colorg = "Collection(" + renameOperation.OriginalName + ")";
                        string Colnew = "Collection(" + renameOperation.NewName + ")";
                        foreach (var item in all)
                        {
                            if (item.TypeName == renameOperation.OriginalName)
                                item.TypeName = renameOperation.NewName;
                            if (item.TypeName == Colorg)
                                item.TypeName = Colnew;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Writes UpdatedExpressionDerived into one property chosen by the object's runtime type
        /// and by the kind parsed from ExpressionType. Kind names that do not parse are ignored.
        /// The first matching type test wins, and kinds not listed under that type do nothing. Each
        /// write happens only when the stored text equals OriginalExpression exactly, so text
        /// edited since the wizard ran is left alone.
        /// </summary>
        private static void ApplyRenameOperationOneExpression(RenameThouchedExpression x, object theobject)
        {
            CrossrefUnderstoodExpressionEnum value;
            if (Enum.TryParse<CrossrefUnderstoodExpressionEnum>(x.ExpressionType, out value))
            {


                if (theobject != null)
                {
                    // The Span-only kinds also need the object to be a Span (`s2` not null).
                    // ExpressionActAsForActions applies to any SpanNestingBase.
                    if (theobject is SpanNestingBase)
                    {
                        SpanNestingBase C = theobject as SpanNestingBase;
                        Span s2 = theobject as Span;
                        Nesting n = theobject as Nesting;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.ViewModel_ServerSidePreEAL:
                                if ((s2 != null) && (s2.CriteriaForServerSideExecute != null))
                                    if (s2.CriteriaForServerSideExecute.PreEAL == x.OriginalExpression)
                                        s2.CriteriaForServerSideExecute.PreEAL = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModel_PSOcl:
                                if ((s2 != null) && (s2.CriteriaForServerSideExecute != null))
                                    if (s2.CriteriaForServerSideExecute.PSOcl == x.OriginalExpression)
                                        s2.CriteriaForServerSideExecute.PSOcl = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModel_ExpressionForReadOnly:
                                if ((s2 != null))
                                    if (s2.ExpressionForReadOnly == x.OriginalExpression)
                                        s2.ExpressionForReadOnly = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModel_ExpressionForAccess:
                                if ((s2 != null))
                                    if (s2.ExpressionForAccess == x.OriginalExpression)
                                        s2.ExpressionForAccess = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModel_ExpressionActAsForActions:
                            case CrossrefUnderstoodExpressionEnum.Nesting_ExpressionActAsForActions:
                                if ((C != null))
                                    if (C.ExpressionActAsForActions == x.OriginalExpression)
                                        C.ExpressionActAsForActions = x.UpdatedExpressionDerived;
                                break;
                            // Every validation of the span whose expression equals the original
                            // text is rewritten, not just the first one.
                            case CrossrefUnderstoodExpressionEnum.ViewModel_ValidationRule:
                                if ((s2 != null))
                                    foreach (var item in s2.SpanValidations)
                                    {
                                        if (item.Expression == x.OriginalExpression)
                                            item.Expression = x.UpdatedExpressionDerived;
                                    }
                                break;
                        }
                    }
                    else if (theobject is Column)
                    {
                        Column c = theobject as Column;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.ViewModelColumn_Expression:
                                if (c.Expression == x.OriginalExpression)
                                    c.Expression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModelColumn_ExpressionForReadOnly:
                                if (c.ExpressionForReadOnly == x.OriginalExpression)
                                    c.ExpressionForReadOnly = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModelColumn_ExpressionForVisible:
                                if (c.ExpressionForVisible == x.OriginalExpression)
                                    c.ExpressionForVisible = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.ViewModelColumn_StyleRef:
                                if (c.StyleRef == x.OriginalExpression)
                                    c.StyleRef = x.UpdatedExpressionDerived;
                                break;
                        }
                    }
                    else if (theobject is AccessGroup)
                    {
                        AccessGroup ag = theobject as AccessGroup;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.AccesGroup_EnableExpression:
                                if (ag.EnableExpression == x.OriginalExpression)
                                    ag.EnableExpression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AccesGroup_VisibleExpression:
                                if (ag.VisibleExpression == x.OriginalExpression)
                                    ag.VisibleExpression = x.UpdatedExpressionDerived;
                                break;
                        }
                    }
                    else if (theobject is AbstractAction)
                    {
                        AbstractAction aa = theobject as AbstractAction;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_EnableExpression:
                                if (aa.EnableExpression == x.OriginalExpression)
                                    aa.EnableExpression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_ExecuteExpression:
                                if (aa.ExecuteExpression == x.OriginalExpression)
                                    aa.ExecuteExpression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelRootObjectExpression:
                                if (aa.ViewModelRootObjectExpression == x.OriginalExpression)
                                    aa.ViewModelRootObjectExpression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelExecuteExpressionAfterModalOk:
                                if (aa.ViewModelExecuteExpressionAfterModalOk == x.OriginalExpression)
                                    aa.ViewModelExecuteExpressionAfterModalOk = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelModalOkEnableExpression:
                                if (aa.ViewModelModalOkEnableExpression == x.OriginalExpression)
                                    aa.ViewModelModalOkEnableExpression = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelExecuteExpressionOnShow:
                                if (aa.ViewModelExecuteExpressionOnShow == x.OriginalExpression)
                                    aa.ViewModelExecuteExpressionOnShow = x.UpdatedExpressionDerived;
                                break;
                        }
                    }
                    else if (theobject is Class)
                    {
                        Class cls = theobject as Class;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.Class_DefaultStringRepresentation:
                                DoTVUpdate(cls, x, EcoTaggedValues.DefaultStringRepresentation.Tag);
                                break;
                            // The class's constraints are searched by body text, and a matching
                            // constraint receives a new Expression object built from the updated
                            // text.
                            case CrossrefUnderstoodExpressionEnum.Constraint_Body:
                                foreach (Constraint item in cls.Constraint)
                                {
                                    if (item.Body.Body == x.OriginalExpression)
                                        item.Body = new Expression(x.UpdatedExpressionDerived);
                                }

                                break;
                            case CrossrefUnderstoodExpressionEnum.Class_DerivationExpression:
                                // The tagged value is comma text of "key=value" derivation
                                // entries. Split with a count of 2 cuts only at the first '=', so
                                // '=' inside the value stays. For example,
                                // "Total=self.items->size" with that value as the original becomes
                                // "Total=" plus the updated text. The key is trimmed but the value
                                // is not, and entries without '=' are kept as they are.
                                string dsrStr = cls.GetTaggedValue(EcoTaggedValues.DerivationExpressions.Tag);
                                IList<string> dsrList = CommaTextSupport.CommaTextToStringCollection(dsrStr);
                                bool changedAnything = false;
                                for (int i = 0; i < dsrList.Count; i++)
                                {
                                    var derivEntry = dsrList[i];
                                    string[] kIsVString = derivEntry.Trim().Split(new char[]{'='}, 2);
                                    if (kIsVString.Length == 2)
                                    {
                                        var key = kIsVString[0].Trim();
                                        var value2 = kIsVString[1];
                                        if (value2 == x.OriginalExpression)
                                        {
                                            dsrList[i] = key + "=" + x.UpdatedExpressionDerived;
                                            changedAnything = true;
                                        }
                                    }
                                }
                                // The tagged value is written back only if an entry actually
                                // matched.
                                if (changedAnything)
                                    cls.SetTaggedValue(EcoTaggedValues.DerivationExpressions.Tag,
                                                        CommaTextSupport.StringCollectionToCommaText(dsrList));
                                break;
                        }
                    }
                    else if (theobject is Feature)
                    {
                        Feature cls = theobject as Feature;
                        switch (value)
                        {
                            // Body and body-query kinds are both stored in the Body tagged value.
                            case CrossrefUnderstoodExpressionEnum.Method_Body:
                            case CrossrefUnderstoodExpressionEnum.Method_BodyQuery:
                                DoTVUpdate(cls, x, EcoTaggedValues.Body.Tag);
                                break;
                            case CrossrefUnderstoodExpressionEnum.Attribute_DerivedSet:
                                DoTVUpdate(cls, x, EcoTaggedValues.DerivationOCLSet.Tag);
                                break;
                            case CrossrefUnderstoodExpressionEnum.Attribute_Derived:
                                DoTVUpdate(cls, x, EcoTaggedValues.DerivationOCL.Tag);
                                break;
                            case CrossrefUnderstoodExpressionEnum.Method_Precond:
                                DoTVUpdate(cls, x, EcoTaggedValues.Precondition.Tag);
                                break;
                        }
                    }
                    else if (theobject is AssociationEnd)
                    {
                        AssociationEnd cls = theobject as AssociationEnd;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.Association_Derivation:
                                DoTVUpdate(cls, x, EcoTaggedValues.DerivationOCL.Tag);
                                break;
                            case CrossrefUnderstoodExpressionEnum.Association_DerivationSet:
                                DoTVUpdate(cls, x, EcoTaggedValues.DerivationOCLSet.Tag);
                                break;
                        }
                    }
                    else if (theobject is State)
                    {
                        State cls = theobject as State;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.State_EntryBody:
                                if (cls.Entry.Body == x.OriginalExpression)
                                    cls.Entry.Body = x.UpdatedExpressionDerived;
                                break;
                            case CrossrefUnderstoodExpressionEnum.State_ExitBody:
                                if (cls.Exit.Body == x.OriginalExpression)
                                    cls.Exit.Body = x.UpdatedExpressionDerived;
                                break;
                        }
                    }
                    else if (theobject is Transition)
                    {
                        Transition cls = theobject as Transition;
                        switch (value)
                        {
                            case CrossrefUnderstoodExpressionEnum.Transition_GuardBody:
                                // The guard is replaced with a new Expression object, while the
                                // effect's body text is assigned in place.
                                if (cls.Guard.Body == x.OriginalExpression)
                                    cls.Guard = new Expression(x.UpdatedExpressionDerived);
                                break;
                            case CrossrefUnderstoodExpressionEnum.Transition_EffectBody:
                                if (cls.Effect.Body == x.OriginalExpression)
                                    cls.Effect.Body = x.UpdatedExpressionDerived;
                                break;
                        }
                    }
                    else
                    {
                        // For example: ModelRoot
                        ;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the tagged value only when its current text equals the original. An absent tag
        /// changes only if the original also compares equal.
        /// </summary>
        private static void DoTVUpdate(ModelElement typedobj, RenameThouchedExpression x, string tag)
        {
            if (typedobj.GetTaggedValue(tag) == x.OriginalExpression)
                typedobj.SetTaggedValue(tag, x.UpdatedExpressionDerived);
        }

        /// <summary>
        /// During a run, if the element was untouched since the last snapshot, its old users are
        /// copied into the new index and true is returned, so the caller can skip rebuilding them.
        /// Returns false outside a run or when the element has to be indexed again.
        /// </summary>
        internal static bool IfThisDoesNotNeedToBeUpdatedThenReAddAndReturnTrue(IObjectInstance expressionownerIObject)
        {
            if (CrossRefIsTurnedOn())
            {
                var res = ReturnCrossRefIfNoChange(expressionownerIObject);
                if (res != null)
                {
                    ModlrLogicCrossRef.CrossRefReAdd(res);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Chooses the synchronous check only when the index already holds more than 10 ids, all
        /// three sets exist, and the invalidated and dependent counts together stay below 100. For
        /// example, 12 plus 30 gives 42 and returns true, while 60 plus 50 gives 110 and returns
        /// false.
        /// </summary>
        internal static bool CheckIfItIsBestToDoAnSyncronousErrorCheckDueToFewInvalids()
        {
            if (_crossRefIndex != null && _crossRefIndex.Count>10)
                if (_invalidatedDueToErrosLastTime != null && 
                    _dependsOnInvalidated != null && 
                    _invalidated != null)
                {
                    var freq = _invalidated.Count + _dependsOnInvalidated.Count;
                    if (freq  < 100) // just totally arbitrary..
                    {
                        return true;
                    }
                }
            return false;
        }
    }
}
