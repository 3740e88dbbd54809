/*
 * Copies the open model into a separate ModelMeta store saved under the given file name. Classes,
 * attributes, methods, association ends, state machines, view models with their columns, actions
 * and access groups each become meta objects, along with PNG images of view models, state diagrams
 * and model usage. ExportModelInfo runs the passes in a fixed order, and each pass finds earlier
 * results by source id in three instance dictionaries, so moving a pass ahead of the one that
 * fills its dictionary leaves links unset or makes an indexer lookup throw. A second stage uses a
 * static id index to attach cross-reference expressions to the items they use, change, create or
 * delete. Break stops the export between items, before anything is saved.
 */
using Eco.Modlr.ModelEditor.Diagrams;
using Eco.Modlr.ModelEditor.NoUI;
using Eco.ViewModel.Runtime;
using ModelMeta;
using TelmeVan;
using Modlr.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using static ModelMeta.ExecutingAction;
using AccessGroup = ModelMeta.AccessGroup;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// Use one instance for each export: the three dictionaries are never cleared, so exporting the
    /// same model twice through one instance would call Dictionary.Add with ids already present and
    /// throw.
    /// </summary>
    public class LogicModelMeta
    {
        /// <summary>
        /// Target space for every meta object created here; a new one is created and bound to the
        /// file at the start of each export.
        /// </summary>
        private ModelMetaEcoSpace _mmes;
        /// <summary>
        /// Source model, kept so that state diagrams and spans can be rendered against it.
        /// </summary>
        private ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams _modlres;
        /// <summary>
        /// Set by Break and checked after each item from the third pass on; once it is set, the
        /// export returns without calling UpdateDatabase.
        /// </summary>
        private bool _breakEarly = false;


        /// <summary>
        /// Holds both exported view models (keyed by span id) and their columns (keyed by column
        /// id), so every lookup tests the result with is to get the right kind.
        /// </summary>
        private Dictionary<string, ViewModelItem> _ViewModelItemDict = new Dictionary<string, ViewModelItem>();
        /// <summary>
        /// Filled by HandleAction in pass 4 and read by the action usage pass and the access group
        /// pass.
        /// </summary>
        private Dictionary<string, ActionItem> _ActionlItemDict = new Dictionary<string, ActionItem>();
        /// <summary>
        /// Holds classes, attributes, state machines and methods by their source id, and
        /// association ends by the id of the end they were created from, which is the other end of
        /// the class's own end.
        /// </summary>
        private Dictionary<string, ModelItem> _ModellItemDict = new Dictionary<string, ModelItem>();

        /// <summary>
        /// Static, so it is shared by all instances; SetUpIdIndexes clears and refills it from the
        /// target space before the expression stage reads it.
        /// </summary>
        private static Dictionary<string, ItemWithExpression> _dictionaryForItemWithExpression;

        /// <summary>
        /// ExportModelInfo - from Modlr open file to the ModelMeta file given
        /// Create a model instance structure of
        ///     Class 
        ///     Attribute
        ///     Association
        /// ViewModel
        ///     ViewModelColumns ref Attr. and Assocs
        /// ViewModel Actions involved
        /// Actions
        /// StateMachines
        /// AccessGroups
        /// And internal structure of
        ///     Expression objects with connected all referencers to Model Items refered
        /// </summary>
        /// <param name="modlres"></param>
        public void ExportModelInfo(ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams modlres, string fileName, Action<string> progressFeedbackAction, OclVerbalizing verbalizing, bool htmlConvertDoc)
        {
            // The loading animation is switched on here and off in the outer finally, so it also
            // stops when a pass throws or returns early.
            global::Modlr.Logic.ModlrLogic.LoadingAnimation(true);
            try
            {
                // Each export gets a new target space, which is given the file name and activated
                // before any meta object is created in it; the inner finally deactivates it
                // whether or not saving happened.
                _mmes = new ModelMetaEcoSpace();
                _mmes.SetFilename(fileName);
                _mmes.Active = true;

                _modlres = modlres;
                try
                {
                    #region First Stage - Generate metaobjects for all stuff
                    // The count is taken before the loop so each message shows how many classes
                    // remain, counting the current one: with 10 classes the first message says 10
                    // left and the last says 1 left.
                    var nummberOfClassesLeft = modlres.Extents.AllInstances<Eco.ModelLayer.Class>().Count;
                    var countedClasses = 0;
                    foreach (var acl in modlres.Extents.AllInstances<Eco.ModelLayer.Class>())
                    {
                        HandleClass(acl);
                        progressFeedbackAction($"Pass1(8) Class {nummberOfClassesLeft-countedClasses} left {acl.Name}");
                        countedClasses++;
                    }
                    // Superclass links are set once every class exists, whatever order the extent gives.
                    foreach (var acl in modlres.Extents.AllInstances<Eco.ModelLayer.Class>())
                    {
                        ModelItem subItem, superItem;
                        // Both the subclass and its superclass must map to exported Class items;
                        // otherwise SuperClass keeps whatever HandleClass set.
                        if (acl.Superclass is Eco.ModelLayer.Class && _ModellItemDict.TryGetValue(acl.id, out subItem) && subItem is Class
                            && _ModellItemDict.TryGetValue((acl.Superclass as Eco.ModelLayer.Class).id, out superItem) && superItem is Class)
                            (subItem as Class).SuperClass = superItem as Class;
                    }
                    // Runs only after every class is handled, so both meta ends and any
                    // association class are already in the dictionary; each association is visited
                    // once from each end, which sets End2 in both directions.
                    foreach (var ae in modlres.Extents.AllInstances<Eco.ModelLayer.AssociationEnd>())
                    {
                        ConnectAllAssociationEnds(ae);
                        progressFeedbackAction("Pass2(8) AssociationEnd " + ae.EffectiveName);
                    }
                    var nummberOfViewModelLeft = modlres.Extents.AllInstances<TelmeVan.Span>().Count;
                    var countedVM = 0;
                    // Spans come after classes because HandleSpanColumns looks up the class of the
                    // span and of each nesting by id.
                    foreach (var vm in modlres.Extents.AllInstances<TelmeVan.Span>())
                    {
                        HandleSpan(vm);
                        progressFeedbackAction($"Pass3(8) Viewmodel {nummberOfViewModelLeft - countedVM} left {vm.Name}"); if (_breakEarly) return;
                        countedVM++;
                    }
                    // Actions come after spans because navigating actions and column bindings look
                    // up _ViewModelItemDict.
                    foreach (var va in modlres.Extents.AllInstances<TelmeVan.AbstractAction>())
                    {
                        HandleAction(va);
                        progressFeedbackAction("Pass4(8) Action " + va.Name); if (_breakEarly) return;
                    }
                    var numberOfViewModelToDoUsageForLeft = modlres.Extents.AllInstances<TelmeVan.Span>().Count;
                    var countedVMtodoUsage = 0;
                    // A second walk over the spans, because action usage needs the actions that
                    // pass 4 registered.
                    foreach (var vm in modlres.Extents.AllInstances<TelmeVan.Span>())
                    {
                        HandleViewModelActionUsage(vm);
                        progressFeedbackAction($"Pass5(8) Action Viewmodel usage {numberOfViewModelToDoUsageForLeft-countedVMtodoUsage} left {vm.Name}"); if (_breakEarly) return;
                        countedVMtodoUsage++;
                    }
                    // Access groups come last in the first stage since they reference both
                    // exported view models and exported actions.
                    foreach (var ag in modlres.Extents.AllInstances<TelmeVan.AccessGroup>())
                    {
                        HandleAccessGroup(ag); progressFeedbackAction("Pass6(8) Access group " + ag.Name); if (_breakEarly) return;
                    }
                    if (htmlConvertDoc)
                    {
                        // Covers every item already in the target space, whatever its kind; items
                        // with empty documentation are skipped.
                        foreach (var ie in _mmes.Extents.AllInstances<ItemWithExpression>())
                        {
                            if (!string.IsNullOrEmpty(ie.Documentation))
                            {
                                ConvertDocToHtml(ie);
                                progressFeedbackAction($"Pass7(8) Convert documentation To Html {ie.Name}");
                            }
                            if (_breakEarly) return;
                        }
                    }

                    #endregion

                    #region Second Stage - connect expressions with items referenced
                    //we do this by traversing expressions reading CrossRef.edb and filling out expression objects on all IE's
                    progressFeedbackAction($"Setting up indexes ");
                    // Built only after all meta objects exist, so that every UsingObjectId from
                    // the cross-reference data can resolve to an exported item.
                    SetUpIdIndexes();
                    var nummberOfExpressionLeft = _mmes.Extents.AllInstances<ItemWithExpression>().Count();
                    var countedExpressions = 0;
                    // For each exported item this finds the expressions that refer to it and
                    // records the item on the Expression of the item holding that expression.
                    foreach (var ie in _mmes.Extents.AllInstances<ItemWithExpression>())
                    {
                        HandleExpressionsForItemWithExpressions(ie,verbalizing);
                        progressFeedbackAction($"Pass{7}(8) Checking Expression {nummberOfExpressionLeft - countedExpressions} left {ie.Presentation}"); if (_breakEarly) return;
                        countedExpressions++;
                    }

                    #endregion

                    progressFeedbackAction($"Pass8(8) Saving");
                    // Reached only when no pass returned early, so a broken export leaves the file
                    // unsaved.
                    _mmes.UpdateDatabase();
                    progressFeedbackAction($"Done");
                }
                finally
                {
                    _mmes.Active = false;
                }
            }
            finally
            {
                global::Modlr.Logic.ModlrLogic.LoadingAnimation(false);
            }
        }

        /// <summary>
        /// Stores an HTML rendering of the XAML documentation; any exception from the conversion
        /// leaves DocumentationAsHtml as it was.
        /// </summary>
        private void ConvertDocToHtml(ItemWithExpression itemwithexp)
        {
            try
            {
                if (!string.IsNullOrEmpty(itemwithexp.Documentation))
                    itemwithexp.DocumentationAsHtml = global::Modlr.ModlrCommandLineAPI.ConvertXamlDocToHtml(itemwithexp.Documentation);
            }
            catch
            {
                //ignore issues with documentation transform
            }
        }

        /// <summary>
        /// Takes effect only at the checks made after each item in pass 3 and later, so the class
        /// and association end passes always run to the end.
        /// </summary>
        internal void Break()
        {
            _breakEarly = true;
        }

        /// <summary>
        /// Handle all metadata for a specific AcessGroup
        /// </summary>
        /// <param name="acg"></param>
        private void HandleAccessGroup(TelmeVan.AccessGroup acg)
        {
            // Creates the meta access group; view models and actions that were not exported are
            // silently left out, and the group itself goes into no dictionary.
            var a = new AccessGroup(_mmes);
            foreach (var item in acg.ViewModels)
            {
                ViewModelItem vmi;
                // The is test keeps only view models, because columns share this dictionary.
                if (_ViewModelItemDict.TryGetValue(item.id, out vmi) && vmi is ModelMeta.ViewModel)
                {
                    a.ViewModels.Add(vmi as ModelMeta.ViewModel);
                }
            }
            foreach (var item in acg.AbstractActions)
            {
                ActionItem acti;
                // Looked up by Id, the key HandleAction used when adding the action.
                if (_ActionlItemDict.TryGetValue(item.Id, out acti))
                {
                    a.ActionItems.Add(acti);
                }
            }
            a.CodeComment = acg.CodeComment;
            SetDocumentation(a, acg);
            a.Name = acg.Name;
            a.Id = acg.Id;
        }

        /// <summary>
        /// This is where we map to model entities refered into expressions
        /// the needed data is recorded and stored in _crossref.eco
        /// Here we traverse and build the object mesh needed
        /// </summary>
        /// <param name="itemWithExp"></param>
        private void HandleExpressionsForItemWithExpressions(ItemWithExpression itemWithExp, OclVerbalizing verbalizing)
        {
            // NameDeCamel is set for every item, whether or not any cross-reference points at it.
            itemWithExp.NameDeCamel = Eco.Framework.Impl.Frontside.Utils.DeCamelString(itemWithExp.Name);
            //find all items that refers to the actual item (itemWithExp) 
            var id = itemWithExp.Id;
            // Four lookups follow: the plain id lists expressions that use the item, and the
            // suffixes _CHANGER, _CREATE and _DELETE list expressions that change, create or
            // delete it; entries whose UsingObjectId was not exported are skipped.
            var crlist = ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(id);
            if (crlist != null)
            {

                foreach (var item in crlist)
                {
                    ItemWithExpression iew;
                    if (_dictionaryForItemWithExpression.TryGetValue(item.UsingObjectId, out iew))
                    {
                        //we need to find the 'using' expression and the 'used' ModlelItem in here
                        if (itemWithExp is ModelItem) //to be entirely sure
                        {
                            // Every item referenced by the same expression text and purpose ends
                            // up on one shared Expression of the using item.
                            var exp = FindOrCreateExpressionContainer(iew, item,verbalizing);

                            exp.UsingModelItems.Add(itemWithExp as ModelItem);
                        }
                    }
                }
            }
            //find all items that are changers on the actual item (itemWithExp) 
            var crlist2 = ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(id + "_CHANGER");
            if (crlist2 != null)
            {

                foreach (var item in crlist2)
                {
                    ItemWithExpression iew;
                    if (_dictionaryForItemWithExpression.TryGetValue(item.UsingObjectId, out iew))
                    {
                        //we need to find the 'using' expression and the 'changed' ModlelItem in here
                        if (itemWithExp is ModelItem) //to be entirely sure
                        {
                            var exp = FindOrCreateExpressionContainer(iew, item,verbalizing);
                            exp.ChangingModelItems.Add(itemWithExp as ModelItem);
                        }
                    }
                }
            }
            //find all items that creates  the actual item (itemWithExp) 
            var crlist3 = ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(itemWithExp.Id + "_CREATE");
            if (crlist3 != null)
            {

                foreach (var item in crlist3)
                {
                    ItemWithExpression iew;
                    if (_dictionaryForItemWithExpression.TryGetValue(item.UsingObjectId, out iew))
                    {
                        //we need to find the 'using' expression and the 'created' Class in here
                        var exp = FindOrCreateExpressionContainer(iew, item,verbalizing);
                        exp.Creates.Add(itemWithExp as Class);

                    }
                }
            }
            //find all items that deletes  the actual item (itemWithExp) 
            var crlist4 = ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(itemWithExp.Id + "_DELETE");
            if (crlist4 != null)
            {

                foreach (var item in crlist4)
                {
                    ItemWithExpression iew;
                    if (_dictionaryForItemWithExpression.TryGetValue(item.UsingObjectId, out iew))
                    {
                        //we need to find the 'using' expression and the 'deleted' Class in here
                        var exp = FindOrCreateExpressionContainer(iew, item,verbalizing);
                        exp.Deletes.Add(itemWithExp as Class);

                    }
                }
            }

        }

        /// <summary>
        /// Find existing or create new corresponding Expression object from 
        /// the itemWithExp (container) and a corresponding CrossRefUser object
        /// </summary>
        /// <param name="itemWithExp"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private global::ModelMeta.Expression FindOrCreateExpressionContainer(ItemWithExpression itemWithExp, global::Modlr.Logic.CrossRefUser item, OclVerbalizing verbalizing)
        {
            // An existing Expression is reused only when both its text and its purpose match; the
            // same text used for reading and for changing gives two Expression objects. The search
            // is a linear scan of the item's expressions.
            global::ModelMeta.Expression exp = null;
            foreach (var item2 in itemWithExp.Expressions)
            {
                if (item2.ExpressionText == item.OriginalexpressionIfAvailable
                    &&
                    item2.ExpressionPurpose == item.CrossrefUnderstoodExpression.ToString())
                {
                    exp = item2;
                    break;
                }
            }
            if (exp == null)
            {
                exp = new ModelMeta.Expression(_mmes);
                itemWithExp.Expressions.Add(exp); //bind from expression to usingObject (that contains an expression)
                exp.ExpressionPurpose = item.CrossrefUnderstoodExpression.ToString();
                exp.ExpressionText = item.OriginalexpressionIfAvailable;
                // Verbalized is worked out only when the Expression is first created; reuse does
                // not recompute it.
                exp.Verbalized = item.VerbalizeExpressionIfPossible(verbalizing);
            }

            return exp;
        }

        /// <summary>
        /// SetUpIdIndexes - This is a non-eco index
        /// </summary>
        private void SetUpIdIndexes()
        {
            // Created on first use and cleared on each later call, so entries from a previous
            // export are dropped; Add throws if two exported items share an Id.
            if (_dictionaryForItemWithExpression == null)
                _dictionaryForItemWithExpression = new Dictionary<string, ItemWithExpression>();
            _dictionaryForItemWithExpression.Clear();
            foreach (var item in _mmes.Extents.AllInstances<ItemWithExpression>())
            {
                _dictionaryForItemWithExpression.Add(item.Id, item);
            }

        }
        /// <summary>
        /// For a view model create links indicating which action is used from
        /// which viewModel Column
        /// This is done using:
        ///     sp.ViewModelColumns ...  
        /// </summary>
        /// <param name="sp"></param>
        private void HandleViewModelActionUsage(TelmeVan.Span sp)
        {
            // Spans skipped by HandleSpan have no entry here and produce no usage records.
            ViewModelItem vmi;
            if (_ViewModelItemDict.TryGetValue(sp.id, out vmi) && vmi is ModelMeta.ViewModel)
            {
                foreach (var item in sp.AllNonOptOutActionsForCompleteViewModel)
                {
                    ActionItem acti;
                    if (_ActionlItemDict.TryGetValue(item.Id, out acti))
                    {
                        // One VMActionUsage is created for each action of the span that was
                        // exported; it is tied in only through its references and is not stored in
                        // any dictionary.
                        var usage = new VMActionUsage(_mmes);
                        usage.ViewModel = vmi as ModelMeta.ViewModel;
                        usage.NameOfOwningVM = (vmi as ModelMeta.ViewModel).Name;
                        usage.ActionItem = acti;
                    }
                }

            }
        }

        /// <summary>
        /// For each action, split it into BringUpVM or ExecAction
        /// Gather down type etc.
        /// </summary>
        /// <param name="absact"></param>
        private void HandleAction(TelmeVan.AbstractAction absact)
        {
            // An action with a view model to bring up becomes a NavigatingAction, and any other
            // action becomes an ExecutingAction; the target view model is set only if that span
            // was exported.
            ActionItem actionitem;
            if (absact.BringUpViewModel != null)
            {
                var a = new NavigatingAction(_mmes);
                actionitem = a;
                ViewModelItem vmi;
                if (_ViewModelItemDict.TryGetValue(absact.BringUpViewModel.id, out vmi) && vmi is ModelMeta.ViewModel)
                {
                    a.TargetVM = vmi as ModelMeta.ViewModel;
                    a.TargetVMName = (vmi as ModelMeta.ViewModel).Name;
                }
            }
            else
            {
                var a = new ExecutingAction(_mmes);
                actionitem = a;
            }
            actionitem.CodeComment = absact.CodeComment;
            SetDocumentation(actionitem, absact);
            if (absact is TelmeVan.ClassAction)
            {
                ModelItem item;
                // The class action is linked only when its class was exported; otherwise
                // ClassActionFor stays unset.
                if (_ModellItemDict.TryGetValue((absact as TelmeVan.ClassAction).ClassToPerformActionOn.id, out item))
                {
                    actionitem.ClassActionFor = _ModellItemDict[(absact as TelmeVan.ClassAction).ClassToPerformActionOn.id] as Class;
                }
            }
            if (absact.ExecutedBy.Count > 0)
            {
                //there is binding to viewmodelcolumns, check said binding
                foreach (var item in absact.ExecutedBy)
                {
                    // Columns that were not exported as view model columns are skipped.
                    ViewModelItem colItem;
                    if (_ViewModelItemDict.TryGetValue(item.id, out colItem) && colItem is ModelMeta.ViewModelColumn)
                        actionitem.ViewModelColumns.Add(colItem as ModelMeta.ViewModelColumn);
                }
            }
            // The name joins menu group and action with a slash: group Edit and action Save give
            // Edit/Save, and an action with no group gives /Save.
            actionitem.Name = (absact.MenuGroup is not null ? absact.MenuGroup.Name : "") + "/" + absact.Name;
            actionitem.Id = absact.Id;
            // Add throws if two actions share an Id.
            _ActionlItemDict.Add(actionitem.Id, actionitem);
        }

        /// <summary>
        /// Extract the documentation value for me
        /// and put it into the item
        /// </summary>
        private void SetDocumentation(ItemWithExpression iwe, Eco.ModelLayer.ModelElement me)
        {
            // When the element has no documentation object, the item's Documentation is left
            // unchanged.
            TelmeVan.ModelDocumentation md = Eco.ModelLayer.ModelElement_ModelDocumentation_Extender.GetModelDocumentation(me);
            if (md != null)
            {
                iwe.Documentation = md.Content;
            }
        }

        /// <summary>
        /// Make all the associations and their ends usable
        /// this is done by setting .End2 on the AssociationsEnd objects
        /// this is needed because of the reverse naviagability issue
        /// </summary>
        /// <param name="ae"></param>
        private void ConnectAllAssociationEnds(Eco.ModelLayer.AssociationEnd ae)
        {
            // The meta end stored under ae.id was created by the class owning ae.OtherEnd, since
            // HandleContentOfClass stores ends under their other end's id; the indexer throws
            // KeyNotFoundException if either id is missing.
            var modlEnde1 = _ModellItemDict[ae.id] as ModelMeta.AssociationEnd;
            var modlEnd2 = _ModellItemDict[ae.OtherEnd.id] as ModelMeta.AssociationEnd;
            if (modlEnde1 != null && modlEnd2 != null)
                modlEnde1.End2 = modlEnd2;

            // if there was an AssociationClass involved, link it into both ends
            // and thus make it possible to navigate it from both sides
            if (ae.Association.Class != null)
            {
                // The association class is found by id in the dictionary filled by HandleClass,
                // and the indexer throws if it was not exported.
                var cl = _ModellItemDict[ae.Association.Class.id] as Class;
                modlEnde1.AssociationClass = cl;
                modlEnd2.AssociationClass = cl;
            }
            // IsSingle is set again for both ends, and both ends take IsDerived from the shared
            // association.
            modlEnde1.IsSingle = ae.IsSingleLink;
            modlEnd2.IsSingle = ae.OtherEnd.IsSingleLink;
            modlEnde1.IsDerived = ae.Association.IsDerived;
            modlEnd2.IsDerived = ae.Association.IsDerived;
        }

        /// <summary>
        /// Handle class and hierarchical & navigatible content (sub)
        ///     Attributes
        ///     Associations
        /// Make mesh from meta model - important for validation from crossref
        /// </summary>
        private void HandleClass(Eco.ModelLayer.Class c)
        {
            // The class is registered under its source id so that features, association ends,
            // spans and actions can find it later.
            var newc = new Class(_mmes);
            newc.Id = c.id;
            newc.Name = c.Name;
            newc.CodeComment = c.CodeComment;
            SetDocumentation(newc, c);
            _ModellItemDict.Add(newc.Id, newc);
            if (c.Superclass is Eco.ModelLayer.Class)
            {
                ModelItem modelItem;
                // The superclass is linked here only when it was handled earlier in this loop; a
                // subclass visited before its superclass is linked after all classes are handled.
                if (_ModellItemDict.TryGetValue((c.Superclass as Eco.ModelLayer.Class).id, out modelItem))
                {
                    if (modelItem is Class)
                        newc.SuperClass = modelItem as Class;
                }
            }
            // Attributes, state machines, methods and association ends of the class are created
            // after the class is registered, each with the new class as owner.
            HandleContentOfClass(newc, c);
        }

        private void HandleContentOfClass(Class newc, Eco.ModelLayer.Class c)
        {
            foreach (var item in c.Feature)
            {
                // This default id is replaced in both branches below; features that are neither
                // attributes nor methods produce nothing.
                var id = c.id + "_" + item.Name;
                //ModelMeta.Attribute ModelMeta.Method ModelMeta.AssociationEnd
                if (item is Eco.ModelLayer.Attribute)
                {
                    id = (item as Eco.ModelLayer.Attribute).id; //state machines grab a Feature id for us
                    // An attribute that serves as a state attribute is exported as a state machine
                    // rather than a plain attribute.
                    if ((item as Eco.ModelLayer.Attribute).StateAttributeFor != null)
                    {
                        var sm = new ModelMeta.StateMachine(_mmes);
                        sm.Name = item.Name;
                        sm.Id = id;
                        // save an image of the state diagram
                        // so it can be used for documentation as well

                        TelmeVan.AttributeStateDiagram asd = Eco.ModelLayer.Attribute_AttributeStateDiagram_Extender.GetAttributeStateDiagram((Eco.ModelLayer.Attribute)item);

                        // If rendering fails, ImageOfStateMachine stays unset and the rest of the
                        // state machine is still exported.
                        try
                        {
                            RenderTargetBitmap rtb = global::TelmeVan.ModlrDiagramWPF.RenderToTargetBitmap(asd, _modlres);
                            sm.ImageOfStateMachine = RenderTargetBitmapToPngByteArray(rtb);
                            rtb.Clear();
                        }
                        catch
                        {
                            //drawing or rendering failed, ignore
                        }
                        sm.Owner = newc;
                        sm.CodeComment = (item as Eco.ModelLayer.Attribute).CodeComment;
                        SetDocumentation(sm, item);
                        _ModellItemDict.Add(id, sm);
                        // States are added after the state machine is registered, using the
                        // attribute's region as the root.
                        AddStatesFor(c, sm, (item as Eco.ModelLayer.Attribute).StateAttributeFor);
                    }
                    else
                    {
                        var na = new ModelMeta.Attribute(_mmes);
                        na.Name = item.Name;
                        na.Id = id;
                        na.Owner = newc;
                        na.CodeComment = (item as Eco.ModelLayer.Attribute).CodeComment;
                        na.IsDerived = ((Eco.ModelLayer.Attribute)item).IsDerived;
                        SetDocumentation(na, item);
                        // Only the type's name is stored, and only when the attribute has a type.
                        if ((item as Eco.ModelLayer.Attribute).Type != null)
                            na.Type = (item as Eco.ModelLayer.Attribute).Type.Name; //memorize (somewhat one-way) type
                        _ModellItemDict.Add(id, na);

                    }
                }
                else if (item is Eco.ModelLayer.Method)
                {
                    id = (item as Eco.ModelLayer.Method).id;
                    var nm = new ModelMeta.Method(_mmes);
                    nm.Name = item.Name;
                    nm.Id = id;
                    nm.Owner = newc;
                    nm.CodeComment = (item as Eco.ModelLayer.Method).CodeComment;
                    SetDocumentation(nm, item);
                    _ModellItemDict.Add(id, nm);
                }
            }
            // For each end this class holds, the opposite end, the one navigated from this class,
            // is exported with this class as owner and keyed by that end's id. For class A holding
            // end a whose other end is b, the meta end has id b.id and name b.EffectiveName, and
            // pass 2 links it to the end stored under a.id.
            foreach (var ae in c.AssociationEnd)
            {
                var ae2 = ae.OtherEnd;
                // Ends without an other end are skipped.
                if (ae2 != null)
                {
                    var eot = new ModelMeta.AssociationEnd(_mmes);
                    eot.Id = ae2.id;
                    eot.Name = ae2.EffectiveName;
                    eot.Owner = newc;
                    eot.CodeComment = ae2.CodeComment;
                    if (ae2.Association != null)
                        eot.IsDerived = ae2.Association.IsDerived;
                    SetDocumentation(eot, ae2);
                    _ModellItemDict.Add(eot.Id, eot);
                    eot.IsSingle = ae2.IsSingleLink;
                }
            }
        }

        /// <summary>
        /// Find state machines embedded in an attribute 
        /// </summary>
        /// <param name="c"></param>
        /// <param name="stm"></param>
        /// <param name="region"></param>
        private void AddStatesFor(Eco.ModelLayer.Class c, global::ModelMeta.StateMachine stm, Eco.ModelLayer.Region region)
        {
            // Each vertex of the region becomes a State owned by the state machine's class. Each
            // outgoing transition with a method trigger gives the state a Trigger named after the
            // method, with the transition's id. Composite states recurse into their regions, so
            // nested states are added flat to the same state machine.
            foreach (var item in region.Vertex)
            {
                var newst = new ModelMeta.State(_mmes);
                newst.Name = item.Name;
                newst.Id = item.id;
                stm.States.Add(newst);
                newst.Owner = stm.Owner;
                foreach (var item2 in item.Outgoing)
                {
                    //MethodTrigger
                    if (item2.Trigger is Eco.ModelLayer.MethodTrigger)
                    {
                        var tr = item2.Trigger as Eco.ModelLayer.MethodTrigger;
                        if (tr.Method != null)
                        {
                            var newtr = new ModelMeta.Trigger(_mmes);
                            newtr.Name = tr.Method.Name;
                            newtr.Id = item2.id;
                            newst.Triggers.Add(newtr);
                            newtr.Owner = stm.Owner;
                        }
                    }

                }
                if (item is Eco.ModelLayer.State)
                {
                    var state = item as Eco.ModelLayer.State;
                    foreach (var item2 in state.Region)
                    {
                        AddStatesFor(c, stm, item2);
                    }
                }
            }
        }

        /// <summary>
        /// RenderFrameworkElementOnTargetBitmap - render 
        /// </summary>
        /// <param name="fe"></param>

        private void RenderFrameworkElementOnTargetBitmap(RenderTargetBitmap bmp, FrameworkElement fe)
        {
            // A white rectangle the size of the element is rendered first, so the PNG has a white
            // background rather than the bitmap's transparent one.
            var r = new Rectangle();
            r.Width = fe.ActualWidth;
            r.Height = fe.ActualHeight;
            r.Fill = new SolidColorBrush(Colors.White);
            global::Modlr.Logic.ModlrLogic.RenderNOW(System.Windows.Threading.Dispatcher.CurrentDispatcher, bmp, r);


            // The element is measured and arranged before the second render so that it is drawn
            // with its computed layout.
            fe.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            fe.Arrange(new Rect(new Point(0, 0), new Point(fe.ActualWidth, fe.ActualHeight))); //to compute real height when bret is 0 in height

            global::Modlr.Logic.ModlrLogic.RenderNOW(System.Windows.Threading.Dispatcher.CurrentDispatcher, bmp, fe);
        }
        private byte[] RenderTargetBitmapToPngByteArray(RenderTargetBitmap bmp)
        {
            // Encodes the bitmap as a single PNG frame into a memory stream and copies the stream
            // into a byte array of the stream's length.
            byte[] bt = new byte[0];
            var encoder = new PngBitmapEncoder();// select the encoder that you want to use
            var frame = BitmapFrame.Create(BitmapFrame.Create(bmp));
            encoder.Frames.Add(frame);
            using (System.IO.Stream stream = new System.IO.MemoryStream()) //save the data to memory stream
            {
                encoder.Save(stream);
                stream.Flush();
                // Rewinding is needed before reading, because saving leaves the position at the
                // end of the stream.
                stream.Position = 0;

                bt = new byte[stream.Length]; //this returns a byte[] array with the serialized image.
                stream.Read(bt, 0, (int)stream.Length);
            }
            return bt;
        }

        /// <summary>
        /// Handle a view model (Span) with its columns and nestings,
        /// render images of the view model and of its model usage
        /// and record where columns and model items are placed
        /// </summary>
        /// <param name="sp"></param>
        private void HandleSpan(TelmeVan.Span sp)
        {
            // A span without a class exports nothing, so its id and its columns are missing from
            // the dictionaries and later lookups for them are skipped.
            if (sp.Class == null)
                return;
            var newvm = new ModelMeta.ViewModel(_mmes);
            newvm.Id = sp.id;
            newvm.Name = sp.Name;
            newvm.CodeComment = sp.CodeComment;
            SetDocumentation(newvm, sp);
            _ViewModelItemDict.Add(newvm.Id, newvm);
            // Root columns are prefixed with the span name and use the span class as context;
            // nesting columns use the nesting's name and class. Span Orders with column Total
            // gives Orders.Total.
            HandleSpanColumns(newvm, sp.Class, sp.Class, sp.OwnedColumns, sp.Name);
            foreach (var nesting in sp.Nesting)
            {
                HandleSpanColumns(newvm, sp.Class, nesting.Class, nesting.OwnedColumns, nesting.Name);
            }

            var vb = new VisualBrush();
            Eco.ViewModel.Runtime.ViewModel runtimevm;
            // Draws the span into the brush and returns the runtime view model, whose spawned
            // controls give column positions when placing hints are used.
            TelmeVan.ModlrWPFDisplay.StuffToRememberForPlacedViewModel.DrawSpanInVisualBrush(_modlres, sp, vb, out runtimevm, null);
            (vb.Visual as FrameworkElement).UpdateLayout();
            global::Modlr.Logic.ModlrLogic.WPFForceRedraw();
            try
            {
                var drawn = vb.Visual as FrameworkElement;
                // The bitmap is at least 1 by 1 pixel at 96 dpi, so an element with zero size
                // still gives a valid bitmap.
                var rtb = new RenderTargetBitmap((int)System.Math.Max(drawn.ActualWidth, 1), (int)System.Math.Max(drawn.ActualHeight, 1), 96, 96, PixelFormats.Pbgra32);
                RenderFrameworkElementOnTargetBitmap(rtb, drawn);
                newvm.ImageOfViewModel = RenderTargetBitmapToPngByteArray(rtb);
                rtb.Clear();
            }
            catch
            {
                //drawing or rendering failed, ignore
            }

            // horizontal offset reached so far inside each grid, and the grid's own column
            var gridOffsets = new Dictionary<Eco.ViewModel.Runtime.ViewModelColumn, double>();
            var gridColumns = new Dictionary<Eco.ViewModel.Runtime.ViewModelColumn, ModelMeta.ViewModelColumn>();
            // With placing hints, positions come from the controls spawned for each runtime
            // column; otherwise the drawn tree is searched for editable text blocks bound to
            // columns.
            if (sp.UsePlacingHints)
            {
                foreach (var vmclass in runtimevm.AllViewModelClasses.Values)
                {
                    foreach (var col in vmclass.Columns)
                    {
                        ViewModelItem vmi;
                        if (col.Identity != null && _ViewModelItemDict.TryGetValue(col.Identity, out vmi) && vmi is ModelMeta.ViewModelColumn)
                        {
                            foreach (KeyValuePair<string, object> artifact in col.SpawnedArtifacts)
                            {
                                if (artifact.Key == "control")
                                {
                                    var fe = artifact.Value as FrameworkElement;
                                    if (fe != null)
                                    {
                                        var transform = fe.TransformToVisual(vb.Visual);
                                        var pos = transform.Transform(new Point(0, 0));
                                        var vmcol = vmi as ModelMeta.ViewModelColumn;
                                        vmcol.X1 = (int)pos.X;
                                        vmcol.Y1 = (int)pos.Y;
                                        vmcol.X2 = vmcol.X1 + (int)fe.ActualWidth;
                                        vmcol.Y2 = vmcol.Y1 + (int)fe.ActualHeight;
                                        // A grid is recorded with offset 0 so that its columns can
                                        // be laid out from its left edge.
                                        if (fe is System.Windows.Controls.DataGrid)
                                        {
                                            gridOffsets.Add(col, 0);
                                            gridColumns.Add(col, vmcol);
                                        }
                                    }
                                    else if (artifact.Value is System.Windows.Controls.DataGridColumn)
                                    {
                                        // A grid column takes its X from the grid's X1 plus the
                                        // widths of the columns before it, at the grid's top with
                                        // a fixed height of 25. For a grid at X1 100 with columns
                                        // 80 and 60 wide, the first spans 100 to 180 and the
                                        // second 180 to 240. The grid's own control must be seen
                                        // first, or these indexers throw.
                                        var offset = gridOffsets[col.OwningDisplayClass.RootColumn];
                                        var gridcol = gridColumns[col.OwningDisplayClass.RootColumn];
                                        var vmcol = vmi as ModelMeta.ViewModelColumn;
                                        vmcol.X1 = gridcol.X1 + (int)offset;
                                        offset += (artifact.Value as System.Windows.Controls.DataGridColumn).ActualWidth;
                                        gridOffsets[col.OwningDisplayClass.RootColumn] = offset;
                                        vmcol.X2 = gridcol.X1 + (int)offset;
                                        vmcol.Y1 = gridcol.Y1;
                                        vmcol.Y2 = vmcol.Y1 + 25;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                var thedrawntree = vb.Visual as FrameworkElement;
                // Each editable text block whose data context resolves to a column element gives
                // that column its rectangle relative to the drawn tree.
                EnumVisual(thedrawntree, v =>
                {
                    if (v is EditBlock.EditableTextBlock)
                    {
                        var etb = v as EditBlock.EditableTextBlock;
                        var columnId = "";
                        if (etb.DataContext is Eco.ObjectRepresentation.IElementProvider)
                        {
                            var element = (etb.DataContext as Eco.ObjectRepresentation.IElementProvider).Element;
                            if (element != null && element.AsObject is TelmeVan.Column)
                                columnId = (element.AsObject as TelmeVan.Column).id;
                        }
                        // An empty id means the block is not bound to a column, so nothing is
                        // placed.
                        if (columnId != "")
                        {
                            ViewModelItem vmitem;
                            if (_ViewModelItemDict.TryGetValue(columnId, out vmitem) && vmitem is ModelMeta.ViewModelColumn)
                            {
                                var transform = etb.TransformToVisual(thedrawntree);
                                var pos = transform.Transform(new Point(0, 0));
                                var vmcol = vmitem as ModelMeta.ViewModelColumn;
                                vmcol.X1 = (int)pos.X;
                                vmcol.Y1 = (int)pos.Y;
                                vmcol.X2 = vmcol.X1 + (int)etb.ActualWidth;
                                vmcol.Y2 = vmcol.Y1 + (int)etb.ActualHeight;
                            }
                        }
                    }
                });
            }

            var modelIsOk = true;
            // If the model check fails, the view model and its columns stay exported, but no model
            // usage image or usage records are made.
            var context = global::Modlr.Logic.ModlrLogic.CheckModelAndReturnContext(sp.Class.Name, ref modelIsOk, false);
            if (!modelIsOk)
                return;
            // The view is measured and arranged, refreshed, then measured and arranged again, so
            // that the sizes used for the bitmap and the text block positions match the refreshed
            // content.
            var acv = new AllClassesView();
            acv.ConsiderAllExpressionsOfSpan(sp, context);
            acv.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            acv.Arrange(new Rect(0, 0, acv.DesiredSize.Width, acv.DesiredSize.Height));
            acv.Refresh();
            acv.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            acv.Arrange(new Rect(0, 0, acv.DesiredSize.Width, acv.DesiredSize.Height));
            // Maps each view model column id to the ids of the model items its expressions use.
            var columnsWithModelIds = acv.ViewModelColumnsIdWithListOfModelThingsIDs;

            var dictOfModelItemsWithGraphics = new Dictionary<string, System.Windows.Controls.TextBlock>();
            // Only the first TextBlock found for a model id is kept; later ones with the same id
            // are ignored.
            EnumVisual(acv, v =>
            {
                if (v is System.Windows.Controls.TextBlock)
                {
                    var tb = v as System.Windows.Controls.TextBlock;
                    if (tb.DataContext != null)
                    {
                        var modelId = global::Modlr.Logic.ModlrLogic.ResolveToIdFromModelElement(tb.DataContext);
                        if (modelId != "")
                        {
                            if (!dictOfModelItemsWithGraphics.ContainsKey(modelId))
                                dictOfModelItemsWithGraphics.Add(modelId, tb);
                        }
                    }
                }
            });

            try
            {
                var rtb = new RenderTargetBitmap((int)System.Math.Max(acv.ActualWidth, 1), (int)System.Math.Max(acv.ActualHeight, 1), 96, 96, PixelFormats.Pbgra32);
                RenderFrameworkElementOnTargetBitmap(rtb, acv);
                newvm.ImageOfModelUsage = RenderTargetBitmapToPngByteArray(rtb);
                rtb.Clear();
            }
            catch
            {
                //drawing or rendering failed, ignore
            }

            // A VMModelUsage is created only when the column, the model item and a text block for
            // that item are all found; its rectangle is relative to the model usage view.
            foreach (var colWithIds in columnsWithModelIds)
            {
                if (_ViewModelItemDict.ContainsKey(colWithIds.Key))
                {
                    var vmcol = _ViewModelItemDict[colWithIds.Key] as ModelMeta.ViewModelColumn;
                    if (vmcol != null)
                    {
                        foreach (var modelId in colWithIds.Value)
                        {
                            if (_ModellItemDict.ContainsKey(modelId))
                            {
                                var modelItem = _ModellItemDict[modelId];
                                if (dictOfModelItemsWithGraphics.ContainsKey(modelId))
                                {
                                    var tb = dictOfModelItemsWithGraphics[modelId];
                                    var usage = new VMModelUsage(_mmes);
                                    usage.ViewModelColumn = vmcol;
                                    usage.ModelItem = modelItem;
                                    var transform = tb.TransformToVisual(acv);
                                    var pos = transform.Transform(new Point(0, 0));
                                    usage.X1 = (int)pos.X;
                                    usage.Y1 = (int)pos.Y;
                                    usage.X2 = usage.X1 + (int)tb.ActualWidth;
                                    usage.Y2 = usage.Y1 + (int)tb.ActualHeight;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call actOnVisual for the visual and all its descendants
        /// </summary>
        public void EnumVisual(Visual myVisual, Action<Visual> actOnVisual)
        {
            // Visits the visual first and then its children in order, recursively, which gives a
            // depth-first preorder walk.
            actOnVisual(myVisual);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                var childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                EnumVisual(childVisual, actOnVisual);
            }
        }

        /// <summary>
        /// Create the view model columns owned by a span or nesting
        /// </summary>
        private void HandleSpanColumns(ModelMeta.ViewModel vm, Eco.ModelLayer.Class clRoot, Eco.ModelLayer.Class cl, Eco.ObjectImplementation.IEcoList<TelmeVan.Column> ownedColumns, string nameprefix)
        {
            // A null class gives a null context; otherwise the class must have been exported, or
            // the indexer throws.
            Class context = null;
            if (cl != null)
                context = _ModellItemDict[cl.id] as Class;
            foreach (var col in ownedColumns)
            {
                var vmc = new ModelMeta.ViewModelColumn(_mmes);
                vmc.CodeComment = col.CodeComment;
                SetDocumentation(vmc, col);
                vmc.Context = context;
                vmc.Name = nameprefix + "." + col.Name;
                vmc.IsAction = col.IsAction;
                vmc.Id = col.id;
                vm.ViewModelColumns.Add(vmc);
                // Add throws if a column id was already registered.
                _ViewModelItemDict.Add(vmc.Id, vmc);
            }
        }
    }

}
