/*
 * Generates view-model forms (Span objects with columns, nestings, span variables and actions)
 * from the classes of an Eco model, and can later strip the generated markers so a form is kept by
 * hand. CreateAutoFormsAndActions drives a full rebuild: it deletes everything tagged AutoForm,
 * builds seeker spans for qualifying classes, then document or value-store spans, and finally runs
 * the deferred actions queued in a shared ParamsForAutoForms. That shared object carries the menu
 * group, the category and the lookups from class or association end to generated span, so later
 * steps can wire buttons to forms built earlier. ClearAndRefillSpecificFormWithAutoFormLogic
 * rebuilds one existing span in a single mode, and AdoptViewModelAndDeAutoFormIt removes the
 * AutoForm tag and name prefix from a span and its actions.
 */
using System;
using System.Collections.Generic;

using System.Linq;


using Eco.ModelLayer;

using System.Globalization;

using Eco.ObjectRepresentation;

using Eco.ObjectImplementation;



using Eco.UmlRt;

using TelmeVan;

namespace Eco.Modlr.ModelEditor.NoUI
{
    /// <summary>
    /// Static entry points and helpers. Every generated object is created in the passed
    /// EcoModelLayerSpace and tagged or named with AutoForm, so a later run can find and delete it.
    /// </summary>
    public class ViewModelBasedAutoForms
    {
        /// <summary>
        /// State passed through one generation run. The dictionaries map model elements to the
        /// spans built for them, so later steps can point actions at those spans. DoLaterList holds
        /// wiring that can only run once the dictionaries are complete.
        /// </summary>
        public class ParamsForAutoForms
        {
            public EcoModelLayerSpace ems;
            /// <summary>
            /// Category given to each generated span. It stays null when a single span is refilled,
            /// so DoAutoForm then sets the span's category to null.
            /// </summary>
            public Category Category { get; internal set; }
            /// <summary>
            /// Menu group assigned to generated actions. It is null when
            /// ClearAndRefillSpecificFormWithAutoFormLogic is used.
            /// </summary>
            public MenuGroup MenuGroup;
            /// <summary>
            /// Filled by DoSeeker. It is read by DoAutoForm and DoGridAndButtonsForMultilink, which
            /// add Set and FindAndAdd buttons only when the target class already has a seeker here.
            /// Registration uses Add, so registering a class twice in one run throws.
            /// </summary>
            public Dictionary<Class, Span> SeekerForClassDict = new Dictionary<Class, Span>();
            /// <summary>
            /// Cache of separate multi-link forms keyed by association end, so CreateMultiLinkForm
            /// builds at most one form per end. Inner-link forms use the next dictionary, so the
            /// two kinds of form for the same end are kept apart.
            /// </summary>
            public Dictionary<AssociationEnd, Span> MultiLinkSpanClassDict = new Dictionary<AssociationEnd, Span>();
            public Dictionary<AssociationEnd, Span> MultiLinkSpanClassDictForInnerLink = new Dictionary<AssociationEnd, Span>();
            /// <summary>
            /// Filled by DoAutoForm. It is read inside deferred actions to add Show, AddNew and
            /// New&lt;Class&gt; actions that open a class's document form.
            /// </summary>
            public Dictionary<Class, Span> AutoFormForClass = new Dictionary<Class, Span>();
            /// <summary>
            /// Run once at the end of CreateAutoFormsAndActions, after every document form has been
            /// registered.
            /// </summary>
            public List<Action> DoLaterList = new List<Action>();
        }
        /// <summary>
        /// Rebuilds one existing span in place. All nestings, owned columns, span variables and
        /// context actions are deleted first. Show-by actions are deleted only when tagged
        /// AutoForm, or when tagged AutoFormTemplate and autoFormNotJustTemplate is false. The mode
        /// flags are checked in the order document, seeker, value store, so only the first true
        /// flag is applied; if none is true, the span is left emptied.
        /// </summary>
        public static void ClearAndRefillSpecificFormWithAutoFormLogic(EcoModelLayerSpace ems, TelmeVan.Span span, bool doAsDoc, bool doAsSeeker, bool doAsValueStore, bool autoFormNotJustTemplate, string NameOfInheritedClassToIgnore = "")
        {
            // A fresh parameter object with no category, menu group or registered forms, so the
            // dictionary lookups only see what this call registers itself.
            var p = new ParamsForAutoForms();
            p.ems = ems;
            p.MenuGroup = null;
            // ToArray takes a copy first, so the loop does not walk a collection that the
            // deletions may change.
            foreach (var n in span.Nesting.ToArray())
                n.AsIObject().Delete();
            foreach (var c in span.OwnedColumns.ToArray())
                c.AsIObject().Delete();
            foreach (var vv in span.SpanVariables.ToArray())
                vv.AsIObject().Delete();
            foreach (var ca in span.ContextActions.ToArray())
                ca.AsIObject().Delete();
            foreach (var sba in span.ShowByActions.ToArray())
            {
                if (sba.GetTaggedValueBool("AutoForm"))
                    sba.AsIObject().Delete();
                else if (!autoFormNotJustTemplate && sba.GetTaggedValueBool("AutoFormTemplate"))
                    sba.AsIObject().Delete();
            }
            if (doAsDoc)
            {
                // Document mode passes forceEmbed as true, so single links become combo boxes and
                // multi links become embedded grids instead of buttons to other forms.
                DoAutoForm(ems, span.Class, p, span, true, autoFormNotJustTemplate, NameOfInheritedClassToIgnore);
            }
            else if (doAsSeeker)
            {
                DoSeeker(ems, span.Class, p, span, autoFormNotJustTemplate, NameOfInheritedClassToIgnore);
            }
            else if (doAsValueStore)
            {
                DoAutoFormValueStorePattern(ems, span.Class, p, span, autoFormNotJustTemplate, NameOfInheritedClassToIgnore);
            }

        }
        /// <summary>
        /// This function will create Forms for all your Classes according to the AutoForms tagged value.  Values: [DocumentOnly,DocumentAndSeeker,SeekerOnly,ValueStorePattern]
        /// It deletes the forms and actions used before for autoforms, then creates new ones.
        /// </summary>
        public static void CreateAutoFormsAndActions(EcoModelLayerSpace ems)
        {
            var p = new ParamsForAutoForms();
            p.ems = ems;
            // The menu group and the category named AutoForms are reused when they exist, so
            // repeated runs don't add duplicates. A newly created menu group gets SortKey 99999.
            p.MenuGroup = ems.AllInstances<TelmeVan.MenuGroup>().Where(n => n.Name == "AutoForms").FirstOrDefault();
            if (p.MenuGroup == null)
            {
                p.MenuGroup = new MenuGroup(ems);
                p.MenuGroup.Name = "AutoForms";
                p.MenuGroup.SortKey = "99999";
            }

            p.Category = ems.AllInstances<TelmeVan.Category>().Where(n => n.Name == "AutoForms").FirstOrDefault();
            if (p.Category == null)
            {
                p.Category = new Category(ems);
                p.Category.Name = "AutoForms";
            }
            // Standard global actions are created on the model's singleton, which is fetched by
            // OCL, before the old auto forms are removed.
            TelmeVan.GlobalAction.CreateStandardActions(ems.Ocl.Evaluate("ModlrSingleton.oclSingleton").GetValue<TelmeVan.ModlrSingleton>());

            // Removal happens before any new span is created, so the new spans, which carry the
            // same AutoForm tag, are not caught by it.
            CleanAwayExistingAutoForms(ems);
            // Classes are processed in runtime-name order. This order fixes the order in which
            // objects are generated and decides which class the index page is rooted on.
            var AllClassesForAutoFormMetoo = ems.Ocl.Evaluate("Class.allinstances->orderby(runtimename)").GetAsIList<Eco.ModelLayer.Class>();
            // The first pass builds seekers for classes whose AutoForms tag is empty,
            // DocumentAndSeeker or SeekerOnly. It must finish before the document pass, because
            // the Set and FindAndAdd buttons are only added when SeekerForClassDict already holds
            // the target class.
            foreach (var c in AllClassesForAutoFormMetoo)
            {
                var value = c.GetTaggedValue(AutoFormsTVClass.Singleton.Tag);
                if (string.IsNullOrEmpty(value) || value == "DocumentAndSeeker" || value == "SeekerOnly")
                {
                    var seekersControl = new TelmeVan.Span(ems);
                    seekersControl.ColCount = 10; seekersControl.RowCount = 5;
                    seekersControl.SetTaggedValue("AutoForm", "true");
                    // A class with transient persistence is marked MemorySeeker on its seeker
                    // span.
                    if (c.GetTaggedValue("persistence") == "transient")
                    {
                        seekersControl.SetTaggedValue("MemorySeeker", "true");
                    }
                    // For example, a class with runtime name Person gives a span named
                    // AutoFormPersonSeeker.
                    seekersControl.Name = "AutoForm" + c.RuntimeName + "Seeker";
                    seekersControl.Class = c;
                    seekersControl.Category = p.Category;
                    // Seekers built in this pass always pass autoFormNotJustTemplate as true.
                    DoSeeker(ems, c, p, seekersControl, true);
                }
            }
            // An Index span is added only when at least one class exists and no span is named
            // index in any letter case. It is rooted on the first class in runtime-name order and
            // shows one static text column.
            if (AllClassesForAutoFormMetoo.Count > 0 && ems.Ocl.Evaluate("Span.allinstances->select(x|x.name.tolower='index')").GetAsIList<TelmeVan.Span>().Count == 0)
            {
                var indexandhome = new TelmeVan.Span(ems);
                indexandhome.ColCount = 12; indexandhome.RowCount = 10;
                indexandhome.Name = "Index";
                indexandhome.Class = AllClassesForAutoFormMetoo[0];
                indexandhome.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Col", Expression = "'This is index page'", IsStatic = true });
            }
            // The second pass builds a document form for an empty, DocumentAndSeeker or
            // DocumentOnly tag, and a value-store form for ValueStorePattern. Any other tag value
            // gets no form in this pass.
            foreach (var c in AllClassesForAutoFormMetoo)
            {
                var value = c.GetTaggedValue(AutoFormsTVClass.Singleton.Tag);
                if (string.IsNullOrEmpty(value) || value == "DocumentAndSeeker" || value == "DocumentOnly")
                {

                    var autoform = new TelmeVan.Span(ems);
                    autoform.SetTaggedValue("AutoForm", "true");
                    autoform.Name = "AutoForm" + c.RuntimeName;
                    // forceEmbed is false here, so the tagged values on the association ends
                    // decide between embedded grids, combo boxes and buttons.
                    DoAutoForm(ems, c, p, autoform, false, true);
                }
                else if (value == "ValueStorePattern")
                {
                    var autoform = new TelmeVan.Span(ems);
                    autoform.ColCount = 10; autoform.RowCount = 5;
                    autoform.SetTaggedValue("AutoForm", "true");
                    autoform.Name = "AutoForm" + c.RuntimeName + "ValueStore";
                    autoform.Class = c;
                    autoform.Category = p.Category;
                    DoAutoFormValueStorePattern(ems, c, p, autoform, true);
                }
            }



            // Deferred wiring runs only at this point, when AutoFormForClass holds every document
            // form. A link to a class that is processed later in the loop therefore still gets its
            // Show or AddNew action.
            p.DoLaterList.ForEach(action => action());



            // The lookups are cleared once the deferred actions have used them.
            p.SeekerForClassDict.Clear();
            p.MultiLinkSpanClassDict.Clear();
            p.MultiLinkSpanClassDictForInnerLink.Clear();
            p.AutoFormForClass.Clear();
        }

        /// <summary>
        /// Deletes every abstract action and every span that has a tagged value with tag AutoForm,
        /// whatever its value. Actions are deleted first, then spans; objects whose IsDeletable is
        /// false are left in place.
        /// </summary>
        public static void CleanAwayExistingAutoForms(EcoModelLayerSpace ems)
        {
            // Both lists are fetched before anything is deleted.
            var allAA = ems.Ocl.Evaluate("AbstractAction.allinstances->select(x|x.TaggedValue->exists(y|y.Tag='AutoForm'))").GetAsIList<TelmeVan.AbstractAction>();
            var allSpans = ems.Ocl.Evaluate("Span.allinstances->select(x|x.TaggedValue->exists(y|y.Tag='AutoForm'))").GetAsIList<TelmeVan.Span>();

            foreach (var a in allAA)
                if (a.AsIObject().IsDeletable)
                    a.AsIObject().Delete();

            foreach (var s in allSpans)
                if (s.AsIObject().IsDeletable) // It may be locked if it is a span that is used while editing a model!
                    s.AsIObject().Delete();
        }

        /// <summary>
        /// Turns viewModel into a document form for one root object of class c. The form has an
        /// attribute column per inherited attribute, a row per single-valued association,
        /// inner-link rows for an association class, then grids or buttons for multi-valued
        /// associations. row counts the layout rows as they are used and ends up in RowCount.
        /// Registration in AutoFormForClass comes first and throws if c already has a document form
        /// in this run.
        /// </summary>
        static void DoAutoForm(EcoModelLayerSpace ems, Class c, ParamsForAutoForms p, TelmeVan.Span viewModel, bool forceEmbed, bool autoFormNotJustTemplate, string NameOfInheritedClassToIgnore = "")
        {
            p.AutoFormForClass.Add(c, viewModel);
            viewModel.Class = c;
            viewModel.Category = p.Category;
            viewModel.RequiresRootObject = true;
            viewModel.ColCount = 10; viewModel.RowCount = 5;
            var name = c.RuntimeName;
            // When the span already has a name, underscores are dropped for the action name:
            // AutoForm_Person gives ShowAutoFormPerson. Otherwise the class's runtime name is
            // used.
            if (!string.IsNullOrEmpty(viewModel.Name))
                name = viewModel.Name.Replace("_", "");
            // A class action on c opens this form with the object it is run on as root. The action
            // is also put in this span's OptOutActionInSpan list.
            var showEditor = new TelmeVan.ClassAction(ems) { ClassToPerformActionOn = c, Name = "Show" + name, BringUpViewModel = viewModel, ViewModelRootObjectExpression = "self" };
            showEditor.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            showEditor.MenuGroup = p.MenuGroup;
            viewModel.OptOutActionInSpan.Add(new TelmeVan.OptOutActionInSpan(ems) { AbstractAction = showEditor });

            // The delete action is bound to this span through ViewModelContext and OnlyInThis. It
            // deletes the root object through the span's vCurrent_<span name> variable.
            var deleteThis = new TelmeVan.ContextAction(ems) { Name = "DeleteThis", ViewModelContext = viewModel, OnlyInThis = viewModel, ExecuteExpression = "vCurrent_" + viewModel.Name + ".Delete" };
            deleteThis.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            deleteThis.MenuGroup = p.MenuGroup;

            int row = 0;

            // Attributes are laid out alphabetically by runtime name, starting at column 2. Each
            // one normally takes one row; text, blob and image attributes take three.
            var sortedFeatures = c.AllInheritedFeatures.Sort((a, b) => a.RuntimeName.CompareTo(b.RuntimeName));

            foreach (var feat in sortedFeatures)
            {
                if (feat is Eco.ModelLayer.Attribute && feat.GetOwner().Name != NameOfInheritedClassToIgnore)
                {
                    AddAttributeToVMOrNesting(ems, viewModel, 2, ref row, feat as Eco.ModelLayer.Attribute);
                }

            }

            // Only features declared on c itself are checked for methods, not inherited ones. A
            // method with at least one trigger becomes a class action named like
            // Person_Trigger_Approve, which executes self.<method> and is enabled by
            // self.<method>?.
            foreach (var f in c.Feature)
            {
                if (f is Eco.ModelLayer.Method)
                {
                    var m = f as Eco.ModelLayer.Method;
                    if (m.Trigger != null && m.Trigger.Count > 0)
                    {
                        var a = new TelmeVan.ClassAction(ems) { ClassToPerformActionOn = c, Name = m.RuntimeName, ExecuteExpression = "self." + m.RuntimeName, EnableExpression = "self." + m.RuntimeName + "?" };
                        a.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
                        a.Name = c.RuntimeName + "_Trigger_" + m.RuntimeName;
                        a.MenuGroup = p.MenuGroup;
                    }

                }
            }

            // OCL collects the far ends of every association of c and its superclasses, ordered by
            // effective name. Each of these is an end that c can navigate to.
            var sortedAssociationName = ems.Ocl.Evaluate(c.AsIObject(), "allSuperClassesAndSelf.AssociationEnd.otherend->orderby(effectiveName)").GetAsIList<Eco.ModelLayer.AssociationEnd>();

            foreach (var ae in sortedAssociationName)
            {
                // Each single-valued navigable end that is not skipped takes exactly one row. An
                // end tagged Skip bypasses the row increment as well.
                if (ae.IsNavigable && Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(ae.Multiplicity).IsSingle)
                {
                    var set = ae.GetTaggedValue(AutoFormsTVSingleAssociation.Singleton.Tag);
                    if (set == "Skip") continue;

                    // A combo box is used when the end's tag asks for one or forceEmbed is set,
                    // but never on a derived association, which takes the read-only path instead.
                    if ((set == "ComboBox" || forceEmbed) && !ae.Association.IsDerived)
                    {

                        //a picklist with all loaded that is used when user wants to change an association with one from picklist
                        var column = new TelmeVan.Column(ems) { Name = ae.EffectiveName, XPos = 2, PresentationStringColSpan = 2, YPos = row, Expression = "self." + ae.RuntimeName, ColSpan = 3, };
                        // The pick list offers all instances of the target class, ordered by their
                        // string form, and the nesting supplies each entry's Pres display column.
                        // NullRowAllowed lets the user clear the link, which is shown as <not
                        // set>.
                        var picklistColumn = new TelmeVan.Column(ems) { Name = ae.EffectiveName + "PickList", Expression = ae.Participant.RuntimeName + ".allinstances->orderby(x|x.asstring)" };
                        viewModel.OwnedColumns.Add(column);
                        viewModel.OwnedColumns.Add(picklistColumn);
                        column.ColumnForPickList = picklistColumn;
                        column.NullRowMode = TelmeVan.SpanColNullRowModeEnum.NullRowAllowed;
                        column.NullRowRepresentation = "<not set>";
                        var pickvaluesNesting = new TelmeVan.Nesting(p.ems);
                        viewModel.Nesting.Add(pickvaluesNesting);
                        pickvaluesNesting.Class = ae.Participant;
                        picklistColumn.ReferedNesting = pickvaluesNesting;
                        pickvaluesNesting.Name = ae.EffectiveName + "PickValues";
                        pickvaluesNesting.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Pres", Expression = "self.asstring" });

                    }
                    else
                    {

                        // On the read-only path the link is shown as text. Its buttons sit on the
                        // same row, Set at x 5 and the open button at x 6.
                        viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = ae.EffectiveName, XPos = 2, PresentationStringColSpan = 2, YPos = row, Expression = "self." + ae.RuntimeName + ".asstring", ColSpan = 3, ExpressionForReadOnly = "true" });


                        if (!ae.Association.IsDerived)
                        {
                            //Add button "Set..." of all-loaded but where there is a Form for that Class
                            if (p.SeekerForClassDict.ContainsKey(ae.Participant))
                            {
                                var pickColumn = new TelmeVan.Column(ems) { Name = ae.EffectiveName + "_pick", PresentationString = "Set", XPos = 5, YPos = row, IsAction = true, ColSpan = 1 };
                                var a = new TelmeVan.ContextAction(ems) { Name = "SingleLinkSwitch" + ae.EffectiveName, ViewModelContext = viewModel, OnlyInThis = viewModel };
                                a.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
                                a.EnableExpression = "true";
                                a.BringUpViewModel = p.SeekerForClassDict[ae.Participant];
                                a.ViewModelIsModal = true;
                                a.ViewModelModalOkEnableExpression = "true";
                                // For example, document span AutoFormOrder with end Customer to
                                // class Customer gives vCurrent_AutoFormOrder.Customer:=
                                // vModalResult_vCurrent_Customer.
                                a.ViewModelExecuteExpressionAfterModalOk = "vCurrent_" + viewModel.Name + "." + ae.EffectiveName + ":= vModalResult_vCurrent_" + ae.Participant.Name;
                                a.MenuGroup = p.MenuGroup;
                                pickColumn.ActionToExecute = a;
                                viewModel.OwnedColumns.Add(pickColumn);

                            }



                            // The open button is queued. It only appears if the target class gets
                            // a document form.
                            AddOpenSingleAssociationButton(ems, p, viewModel, row, ae, ae.RuntimeName, autoFormNotJustTemplate);

                        }
                    }
                    row++;
                }
            }


            // An association class with exactly two ends gets two read-only rows, one per end,
            // each named by GetInnerLinkNameFromAE and each with a deferred open button.
            if (c.Association != null && c.Association.AssociationEnd.Count == 2)
            {
                //Inner Link
                var ae1 = c.Association.AssociationEnd[0];
                var ae2 = c.Association.AssociationEnd[1];
                viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = ModlrLogicNoUI.GetInnerLinkNameFromAE(ae1), XPos = 2, PresentationStringColSpan = 2, YPos = row, Expression = "self." + ModlrLogicNoUI.GetInnerLinkNameFromAE(ae1) + ".asstring", ColSpan = 3, ExpressionForReadOnly = "true" });

                AddOpenSingleAssociationButton(ems, p, viewModel, row, ae1, ModlrLogicNoUI.GetInnerLinkNameFromAE(ae1), autoFormNotJustTemplate);
                row++;
                viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = ModlrLogicNoUI.GetInnerLinkNameFromAE(ae2), XPos = 2, PresentationStringColSpan = 2, YPos = row, Expression = "self." + ModlrLogicNoUI.GetInnerLinkNameFromAE(ae2) + ".asstring", ColSpan = 3, ExpressionForReadOnly = "true" });
                AddOpenSingleAssociationButton(ems, p, viewModel, row, ae2, ModlrLogicNoUI.GetInnerLinkNameFromAE(ae2), autoFormNotJustTemplate);
                row++;
            }

            // Multi-valued ends are laid out after all single ones, so the grids always sit below
            // the single-link rows.
            foreach (var ae in sortedAssociationName)
            {

                if (ae.IsNavigable && !Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(ae.Multiplicity).IsSingle)
                {
                    var set = ae.GetTaggedValue(AutoFormsTVMultiAssociation.Singleton.Tag);
                    if (set == "Skip") continue;

                    // An embedded grid takes 6 rows: a header row at row and a 5-row grid below
                    // it. Otherwise a single button row opens a separate multi-link form.
                    if (set == "EmbedInDocument" || forceEmbed)
                    {
                        DoGridAndButtonsForMultilink(ems, ae, viewModel, row, 5, p, false, ae.RuntimeName, forceEmbed, autoFormNotJustTemplate);
                        row = row + 6;
                    }
                    else
                    {
                        HandleButtonForMultilinkNav(ems, c, p, viewModel, row, ae, false, autoFormNotJustTemplate);
                        row++;
                    }

                    // When the association has an association class, a second button opens a form
                    // that lists the link objects. This button is not added when embedding is
                    // forced.
                    if (ae.Association != null && ae.Association.Class != null)
                    {
                        if (!forceEmbed)
                        {
                            HandleButtonForMultilinkNav(ems, c, p, viewModel, row, ae, true, autoFormNotJustTemplate);
                            row++;
                        }
                    }
                }
            }







            // For example, 3 plain attributes, one single link and one embedded multi link bring
            // row to 3, then 4, then 10, so RowCount is 11.
            viewModel.RowCount = row + 1;





        }

        /// <summary>
        /// Adds one attribute column at column x and layout row row to a span or nesting, then
        /// advances row by the number of rows the column uses. An enumeration also gets a pick-list
        /// column over all literals, a nesting that shows each literal's string form, and null
        /// allowed when AllowNULL is tagged on the attribute.
        /// </summary>
        private static void AddAttributeToVMOrNesting(EcoModelLayerSpace ems, TelmeVan.SpanNestingBase spanOrNesting, int x, ref int row, Eco.ModelLayer.Attribute feat)
        {
            TelmeVan.Column c = null, thePickList = null;
            if (feat.Type is Eco.ModelLayer.Enumeration)
            {
                c = new TelmeVan.Column(ems) { Name = feat.RuntimeName, XPos = x, PresentationStringColSpan = 2, YPos = row, Expression = "self." + feat.RuntimeName, ColSpan = 3, };
                thePickList = new TelmeVan.Column(ems) { Name = feat.RuntimeName + "_picklist", XPos = x, PresentationStringColSpan = 2, YPos = row, Expression = feat.Type.RuntimeName + ".allinstances", ColSpan = 3 };
                c.ColumnForPickList = thePickList;
                if (feat.GetTaggedValueBool(Eco.UmlRt.EcoTaggedValues.AllowNULL.Tag))
                {
                    c.NullRowMode = TelmeVan.SpanColNullRowModeEnum.NullRowAllowed;
                    c.NullRowRepresentation = "<empty>";
                }
                // The pick-list nesting is attached to the owning span even when the column goes
                // into a nesting. It is linked to the pick-list column through ReferedByColumn.
                var nti = new TelmeVan.Nesting(ems) { Name = feat.RuntimeName + feat.Type.RuntimeName, Span = spanOrNesting.OwningSpan, ReferedByColumn = thePickList };
                nti.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "asstring", Expression = "self.asstring" });
            }
            else
            {
                c = new TelmeVan.Column(ems) { Name = feat.RuntimeName, XPos = x, PresentationStringColSpan = 2, YPos = row, Expression = "self." + feat.RuntimeName, ColSpan = 3, };
            }
            // For any other SpanNestingBase subtype no column is added, although row still
            // advances.
            if (spanOrNesting is TelmeVan.Span)
            {
                (spanOrNesting as TelmeVan.Span).OwnedColumns.Add(c);
                if (thePickList != null)
                    (spanOrNesting as TelmeVan.Span).OwnedColumns.Add(thePickList);
            }
            else if (spanOrNesting is TelmeVan.Nesting)
            {
                (spanOrNesting as TelmeVan.Nesting).OwnedColumns.Add(c);
                if (thePickList != null)
                    (spanOrNesting as TelmeVan.Nesting).OwnedColumns.Add(thePickList);
            }
            // The type is compared in lower case. For example, an attribute of type Text gets
            // RowSpan 3 and moves row from 4 to 7, while any other type moves row from 4 to 5.
            var s = feat.AttributeType.ToLower();
            if (s == "text" || s == "blob" || s == "image")
            {
                c.RowSpan = 3;
                row += 2;
            }
            row++;
        }

        /// <summary>
        /// Adds a button at x 2 on row that opens the separate multi-link form for ae, which
        /// CreateMultiLinkForm builds or reuses, with the current object as root. With
        /// thisIsForInnerLink set, the name comes from GetLinkRoleNameFromAE and the form lists
        /// association-class objects.
        /// </summary>
        private static void HandleButtonForMultilinkNav(EcoModelLayerSpace ems, Class c, ParamsForAutoForms p, TelmeVan.Span viewModel, int row, Eco.ModelLayer.AssociationEnd ae, bool thisIsForInnerLink, bool autoFormNotJustTemplate)
        {
            string name = ae.EffectiveName;
            if (thisIsForInnerLink)
                name = ModlrLogicNoUI.GetLinkRoleNameFromAE(ae);

            var showall = new TelmeVan.ContextAction(ems) { Name = "MultiLink" + name };
            showall.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            showall.ViewModelContext = viewModel;
            // The opened form's root is the document's current object, read from vCurrent_<span
            // name>.
            showall.ViewModelRootObjectExpression = "vCurrent_" + viewModel.Name;
            showall.BringUpViewModel = CreateMultiLinkForm(ems, c, ae, p, thisIsForInnerLink, name, autoFormNotJustTemplate);
            showall.MenuGroup = p.MenuGroup;
            viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "ShowMultiLink_" + name, PresentationString = "<Name>...", XPos = 2, YPos = row, IsAction = true, ColSpan = 3, ActionToExecute = showall });
            viewModel.OptOutActionInSpan.Add(new TelmeVan.OptOutActionInSpan(ems) { AbstractAction = showall });
        }



        /// <summary>
        /// Queues a button at x 6 instead of adding it now; the button opens the target class's
        /// document form on the linked object. The queue runs after all document forms exist, and
        /// if the target class has none, nothing is added. The button is enabled only while the
        /// link is not empty.
        /// </summary>
        static void AddOpenSingleAssociationButton(EcoModelLayerSpace ems, ParamsForAutoForms p, TelmeVan.Span viewModel, int row, AssociationEnd ae, string associationNameToAlsoHandleInnerLink, bool autoFormNotJustTemplate)
        {
            p.DoLaterList.Add((System.Action)delegate
            {
                // ae, viewModel and row are captured by the delegate, so each queued entry keeps
                // the values passed in this call.
                if (p.AutoFormForClass.ContainsKey(ae.Participant))
                {
                    var showAction = new TelmeVan.ContextAction(ems) { Name = "Show_" + associationNameToAlsoHandleInnerLink };
                    showAction.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
                    showAction.ViewModelContext = viewModel;
                    showAction.EnableExpression = "vCurrent_" + viewModel.Name + "." + associationNameToAlsoHandleInnerLink + "->notempty";
                    showAction.ViewModelRootObjectExpression = "vCurrent_" + viewModel.Name + "." + associationNameToAlsoHandleInnerLink;
                    showAction.BringUpViewModel = p.AutoFormForClass[ae.Participant];
                    showAction.MenuGroup = p.MenuGroup;
                    viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = associationNameToAlsoHandleInnerLink + "_Show", PresentationString = "...", XPos = 6, YPos = row, IsAction = true, ColSpan = 1, ActionToExecute = showAction });
                    viewModel.OptOutActionInSpan.Add(new TelmeVan.OptOutActionInSpan(ems) { AbstractAction = showAction });
                }
            });

        }

        /// <summary>
        /// Returns the multi-link form for ae, building it on the first request. The form is rooted
        /// on the class at the other end of ae, the side the link is navigated from.
        /// DoGridAndButtonsForMultilink fills it with a 10-row grid starting at row 0.
        /// </summary>
        static TelmeVan.Span CreateMultiLinkForm(EcoModelLayerSpace ems, Class c, AssociationEnd ae, ParamsForAutoForms p, bool thisIsForInnerLink, string linkname, bool autoFormNotJustTemplate)
        {
            if (thisIsForInnerLink)
            {
                if (p.MultiLinkSpanClassDictForInnerLink.ContainsKey(ae))
                    return p.MultiLinkSpanClassDictForInnerLink[ae];
            }
            else
            {
                if (p.MultiLinkSpanClassDict.ContainsKey(ae))
                    return p.MultiLinkSpanClassDict[ae];
            }
            var mlForm = new TelmeVan.Span(ems);
            mlForm.Class = ae.OtherEnd.Participant;
            // For example, end Lines from class Order with linkname Lines gives
            // AutoFormOrderLinesMultiLink.
            string name = "AutoForm" + ae.OtherEnd.Participant.RuntimeName + linkname + "MultiLink";
            mlForm.SetTaggedValue("AutoForm", "true");
            mlForm.Category = p.Category;

            // The form is registered before its grid is built, and inner links are keyed
            // separately, so a repeated request for the same end reuses this form.
            if (thisIsForInnerLink)
                p.MultiLinkSpanClassDictForInnerLink.Add(ae, mlForm);
            else
                p.MultiLinkSpanClassDict.Add(ae, mlForm);
            mlForm.ColCount = 10; mlForm.RowCount = 5;
            mlForm.Name = name;
            mlForm.RequiresRootObject = true;

            DoGridAndButtonsForMultilink(ems, ae, mlForm, 0, 10, p, thisIsForInnerLink, linkname, false, autoFormNotJustTemplate);


            return mlForm;
        }

        /// <summary>
        /// Adds to span a multi-select grid for the links at ae, placed from row yoffset+1 with
        /// height rowspan, plus a header row at yoffset. The nesting lists the target class, or the
        /// association class for an inner link. It has a read-only string column and one read-only
        /// column per attribute.
        /// </summary>
        static void DoGridAndButtonsForMultilink(EcoModelLayerSpace ems, AssociationEnd ae, TelmeVan.Span span, int yoffset, int rowspan, ParamsForAutoForms p, bool thisIsForInnerLink, string linkname, bool forceEmbed, bool autoFormNotJustTemplate)
        {
            var nti = new TelmeVan.Nesting(ems);
            span.Nesting.Add(nti);
            nti.SetTaggedValue(EcoTaggedValues.AlwaysShowActions.Tag, "true");
            nti.SetTaggedValue("MultiSelect", "true");
            nti.Class = ae.Participant;
            nti.Name = ae.RuntimeName;
            if (thisIsForInnerLink)
            {
                nti.Class = ae.Association.Class;
                nti.Name = linkname;
            }

            int numExtraCols = 0;
            nti.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "AsString", Expression = "self.asString", ColSpanWhenInGrid = 2, ExpressionForReadOnly = "true" });


            // Each attribute widens the grid by one column, so a target with 3 attributes gives a
            // ColSpan of 13.
            var sortedFeatures = nti.Class.AllInheritedFeatures.Sort((a, b) => a.RuntimeName.CompareTo(b.RuntimeName));

            foreach (var f in sortedFeatures)
            {
                if (f is Eco.ModelLayer.Attribute)
                {
                    nti.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = f.RuntimeName, Expression = "self." + f.RuntimeName, ColSpanWhenInGrid = 2, ExpressionForReadOnly = "true" });
                    numExtraCols++;
                }
            }


            span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = linkname, PresentationString = "", Expression = "self." + linkname, ReferedNesting = nti, XPos = 0, YPos = 1 + yoffset, ColSpan = 10 + numExtraCols, RowSpan = rowspan });

            // Derived associations and inner-link grids get no header row and no edit buttons;
            // only the grid is shown.
            if (!ae.Association.IsDerived && !thisIsForInnerLink)
            {
                // When embedded in a document, the header has a title, a button that creates a new
                // target object and adds it to the link, and a delete button that is read-only
                // while no row is current.
                if (forceEmbed)
                {
                    //Create and Add
                    span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Pres" + ae.RuntimeName, PresentationString = "", Expression = "'" + ae.EffectiveName + "'", XPos = 0, YPos = yoffset, IsStatic = true, ColSpan = 2, PresentationStringColSpan = 0, StyleRef = "h3" });
                    span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "CreateAndAdd" + ae.RuntimeName, PresentationString = "<Name>", XPos = 4, YPos = yoffset, IsAction = true, ColSpan = 2, Expression = "self." + ae.RuntimeName + ".add(" + ae.Participant.RuntimeName + ".Create)" });
                    span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Delete" + ae.RuntimeName, XPos = 7, YPos = yoffset, IsAction = true, ColSpan = 2, Expression = "vCurrent_" + nti.Name + ".Delete", ExpressionForReadOnly = "vCurrent_" + nti.Name + "->isnull" });
                }
                else
                {
                    // In a separate form, the header has a title, FindAndAdd through the seeker
                    // when one exists, a deferred AddNew that opens the new object's document
                    // form, and Unlink.
                    TelmeVan.ContextAction findSingle = null;
                    if (p.SeekerForClassDict.ContainsKey(ae.Participant))
                    {
                        findSingle = new TelmeVan.ContextAction(ems) { Name = "FindAndAdd" + ae.Participant.Name, ViewModelContext = span, OnlyInThis = span, MenuGroup = p.MenuGroup };
                        findSingle.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);

                        findSingle.BringUpViewModel = p.SeekerForClassDict[ae.Participant];
                        findSingle.ViewModelIsModal = true;
                        // OK is enabled once at least one row is selected in the seeker. After OK,
                        // each selected object is added to the current object's link.
                        findSingle.ViewModelModalOkEnableExpression = "vSelected_" + ae.Participant.Name + "->size>0";
                        findSingle.ViewModelExecuteExpressionAfterModalOk = "vModalResult_vSelected_" + ae.Participant.Name + "->collect(x|vCurrent_" + span.Name + "." + ae.EffectiveName + ".add(x))";
                    }


                    // Queued so that it can check AutoFormForClass after every document form
                    // exists. The new object is created and added to the link before its form
                    // opens on it.
                    p.DoLaterList.Add((System.Action)delegate
                        {
                            if (p.AutoFormForClass.ContainsKey(ae.Participant))
                            {
                                var addnew = new TelmeVan.ContextAction(ems) { Name = "CreateAndAdd" + ae.Participant.Name, ViewModelContext = span, OnlyInThis = span, MenuGroup = p.MenuGroup };
                                addnew.ViewModelRootObjectExpression = "let x=" + ae.Participant.Name + ".Create in( vCurrent_" + span.Name + "." + ae.EffectiveName + ".add(x);x)";

                                addnew.BringUpViewModel = p.AutoFormForClass[ae.Participant];
                                addnew.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
                                span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "AddNew" + ae.RuntimeName, XPos = 4, YPos = yoffset, IsAction = true, ColSpan = 2, ActionToExecute = addnew, PresentationString = "<Name>..." });
                                // Last() is the AddNew column just added, so its action is the one
                                // put in the opt-out list.
                                span.OptOutActionInSpan.Add(new TelmeVan.OptOutActionInSpan(ems) { AbstractAction = span.OwnedColumns.Last().ActionToExecute });
                            }
                        });


                    // Unlink removes every selected grid row from the link collection. It is
                    // enabled only while a row is current.
                    var unlink = new TelmeVan.ContextAction(ems) { ViewModelContext = span, OnlyInThis = span, Name = "unlink" + ae.Participant.Name, ExecuteExpression = "vSelected_" + nti.Name + "->collect(x|vCurrent_" + span.Name + "." + ae.EffectiveName + ".remove(x))", EnableExpression = "vCurrent_" + nti.Name + "->notnull", MenuGroup = p.MenuGroup };
                    unlink.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);

                    var presCol = new TelmeVan.Column(ems) { Name = "Pres" + ae.RuntimeName, PresentationString = "", Expression = "'" + ae.EffectiveName + "'", XPos = 0, YPos = yoffset, IsStatic = true, ColSpan = 2, PresentationStringColSpan = 0, StyleRef = "h3" };

                    // The FindAndAdd button is added only when a seeker exists. It sits at x 2,
                    // between the title at x 0 and AddNew at x 4.
                    if (findSingle != null)
                    {
                        span.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "FindAndAdd" + ae.RuntimeName, PresentationString = "<Name>...", XPos = 2, YPos = yoffset, IsAction = true, ColSpan = 2, ActionToExecute = findSingle });
                    }

                    var deleteCol = new TelmeVan.Column(ems) { Name = "Unlink" + ae.RuntimeName, XPos = 7, YPos = yoffset, IsAction = true, ColSpan = 2, ActionToExecute = unlink };

                    span.OwnedColumns.Add(presCol);
                    span.OwnedColumns.Add(deleteCol);

                    span.OptOutActionInSpan.Add(new TelmeVan.OptOutActionInSpan(ems) { AbstractAction = unlink });
                }


            }
        }

        /// <summary>
        /// Builds a master-detail form for a class used as a list of values. A grid of all
        /// instances sits on the left, the selected instance's attributes sit to the right at
        /// column 6, and there are New and Delete actions. A global action opens the form from the
        /// menu.
        /// </summary>
        static void DoAutoFormValueStorePattern(EcoModelLayerSpace ems, Class c, ParamsForAutoForms p, TelmeVan.Span viewModel, bool autoFormNotJustTemplate, string NameOfInheritedClassToIgnore = "")
        {




            var show = new TelmeVan.GlobalAction(ems);
            show.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            // Underscores are dropped from the span name to form the action name.
            show.Name = viewModel.Name.Replace("_", "");
            show.BringUpViewModel = viewModel;
            show.MenuGroup = p.MenuGroup;


            // Nesting n is the list grid. Details is the nesting that the Selected column points
            // at, so the attribute columns follow the grid's current row.
            var n = new TelmeVan.Nesting(ems) { Class = c, Name = c.RuntimeName };
            n.SetTaggedValue(EcoTaggedValues.AlwaysShowActions.Tag, "true");
            viewModel.Nesting.Add(n);
            var selected = new TelmeVan.Nesting(ems) { Class = c, Name = "Details" };
            viewModel.Nesting.Add(selected);
            n.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = c.RuntimeName, Expression = "self.asString", ColSpanWhenInGrid = 4, ExpressionForReadOnly = "true", });

            // The list covers columns 0 to 3 and rows 0 to 9 and is filled with every instance of
            // c.
            viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "All" + c.RuntimeName, Expression = c.Name + ".allinstances", XPos = 0, YPos = 0, ColSpan = 4, RowSpan = 10, ReferedNesting = n });
            n.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Selected", Expression = "self", ReferedNesting = selected });

            // Attributes are sorted by Name here rather than RuntimeName, and they are laid out
            // from row 1.
            var sortedFeatures = c.AllInheritedFeatures.Sort((a, b) => a.Name.CompareTo(b.Name));



            int row = 1;
            foreach (var feat in sortedFeatures)
            {
                if (feat is Eco.ModelLayer.Attribute)
                {
                    if (feat is Eco.ModelLayer.Attribute)
                    {
                        if (feat.GetOwner().Name != NameOfInheritedClassToIgnore)
                            AddAttributeToVMOrNesting(ems, selected, 6, ref row, feat as Eco.ModelLayer.Attribute);
                    }
                }
            }

            // New executes <class>.Create with the form as OnlyInThis. Delete has the list nesting
            // as OnlyInThis and deletes the current row through vCurrent_<class name>.
            var createAction = new TelmeVan.ContextAction(ems) { ViewModelContext = viewModel, OnlyInThis = viewModel, Name = "New" + c.RuntimeName };
            createAction.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            createAction.MenuGroup = p.MenuGroup;
            createAction.ExecuteExpression = c.Name + ".Create";
            var deleteAction = new TelmeVan.ContextAction(ems) { ViewModelContext = viewModel, OnlyInThis = n, Name = "Delete" + c.RuntimeName };
            deleteAction.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            deleteAction.MenuGroup = p.MenuGroup;
            deleteAction.ExecuteExpression = "vCurrent_" + c.Name + ".Delete";
        }

        /// <summary>
        /// This method will Add a Span with the Seeker functionality. Also Add "Search" button. Adds the nestings "seekcrit" and "seek<propertyname>" which have UsedForSeekerColumns=true. Also adds a "new<classname>" action for classes that have no Association.
        /// </summary>
        static void DoSeeker(EcoModelLayerSpace ems, Class c, ParamsForAutoForms p, TelmeVan.Span viewModel, bool autoFormNotJustTemplate, string NameOfInheritedClassToIgnore = "")
        {
            // Builds a search form: a filter box and a Search button on row 0, a multi-select
            // result grid from row 2, and hidden nestings whose Crit1 expressions supply the
            // candidate rows. Registration throws if c already has a seeker in this run.
            p.SeekerForClassDict.Add(c, viewModel);

            var seek = new TelmeVan.GlobalAction(ems);
            seek.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
            // The global action uses the span's runtime name without underscores, for example
            // AutoFormPersonSeeker.
            seek.Name = viewModel.RuntimeName.Replace("_", "");
            seek.BringUpViewModel = viewModel;
            seek.MenuGroup = p.MenuGroup;
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekParam", TypeName = "String" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerResult", TypeName = "Collection(" + c.RuntimeName + ")" });

            viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Filter", Expression = "vSeekParam", XPos = 1, YPos = 0, ColSpan = 3 });

            // Search wraps the typed text in % wildcards before running, so ann becomes %ann%.
            viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Search", IsAction = true, Expression = "vSeekParamWildcard:='%'+vSeekParam+'%';selfVM.Search", XPos = 4, YPos = 0 });

            // Paging, ordering and result-count variables. The page length starts at 100.
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerPage", TypeName = "Integer" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerPageCount", TypeName = "Integer" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerPageLength", TypeName = "Integer", InitialValue = "100" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerResultCount", TypeName = "Int64" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerOrderColumnName", TypeName = "String" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekerOrderReverseState", TypeName = "Boolean" });
            viewModel.SpanVariables.Add(new SpanVariable(ems) { Name = "vSeekParamWildcard", TypeName = "String" });



            // The result grid nesting is multi-select and tagged as the seeker result grid. It has
            // a string column, one read-only column per attribute and one column per single-valued
            // link.
            var n = new TelmeVan.Nesting(ems) { Class = c, Name = c.RuntimeName };
            viewModel.Nesting.Add(n);
            n.SetTaggedValue("MultiSelect", "true");
            n.SetTaggedValue("IsSeekerResultGrid", "true");

            int numExtraCol = 0;
            n.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "AsString", Expression = "self.asString", ColSpanWhenInGrid = 2, ExpressionForReadOnly = "true" });

            var sortedFeatures = c.AllInheritedFeatures.Sort((a, b) => a.RuntimeName.CompareTo(b.RuntimeName));

            foreach (var feat in sortedFeatures)
            {
                if (feat is Eco.ModelLayer.Attribute && feat.GetOwner().Name != NameOfInheritedClassToIgnore)
                {
                    string filter = "self." + feat.RuntimeName;
                    if ((feat as Eco.ModelLayer.Attribute).Type is Eco.ModelLayer.Enumeration)
                    {
                        filter = filter + ".asstring";
                    }
                    n.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = feat.RuntimeName, Expression = filter, ColSpanWhenInGrid = 2, ExpressionForReadOnly = "true" });
                    // Only stored string attributes that are neither derived nor transient get a
                    // seek nesting. Enum attributes are shown through .asstring but cannot be
                    // searched.
                    if ((feat as Eco.ModelLayer.Attribute).AttributeType.ToLower() == "string" && !(feat as Eco.ModelLayer.Attribute).IsDerived && !(feat as Eco.ModelLayer.Attribute).IsTransient)
                    {
                        //One Nesting and one actual Column for each seekable column, these act as filterprocess generators acting on the text in the filter control and the controls are used in the belowstring below for seeking
                        var nn = new TelmeVan.Nesting(ems);
                        viewModel.Nesting.Add(nn);
                        nn.Name = "seek" + feat.RuntimeName;
                        nn.UsedForSeekerColumns = true;
                        nn.Class = c;
                        // Crit1 matches the attribute case-insensitively against the wildcard
                        // pattern, or exactly against the raw text, and orders the result by that
                        // attribute. It is visible only while the filter is not empty.
                        nn.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Crit1", Expression = c.Name + ".allinstances->select(a|a." + feat.RuntimeName + ".sqllikecaseinsensitive(vSeekParamWildcard) or (a." + feat.RuntimeName + "=vSeekParam))->orderby(a|a." + feat.RuntimeName + ")", ExpressionForVisible = "not vSeekParam->isnullorempty" });
                        nn.SetTaggedValue(EcoTaggedValues.HiliteGridColumn.Tag, c.RuntimeName + "." + feat.RuntimeName);
                        // numExtraCol counts only searchable attributes, so the result grid widens
                        // by one column per seek nesting.
                        numExtraCol += 1;
                    }
                }
            }

            {
                //A default nesting called "seekcrit", used if the criteria is empty is added, producing a grid with all data loaded if crit is empty
                var nn = new TelmeVan.Nesting(ems);
                // seekcrit lists all instances and is visible only while the filter is empty.
                // Either seekcrit or the seek nestings apply at a time, never both.
                viewModel.Nesting.Add(nn);
                nn.Name = "seekcrit";
                nn.UsedForSeekerColumns = true;
                nn.Class = c;
                nn.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Crit1", Expression = c.Name + ".allinstances", ExpressionForVisible = "vSeekParam->isnullorempty" });
                nn.SetTaggedValue(EcoTaggedValues.HiliteGridColumn.Tag, "");
            }
            //Add a grid with the seeked datat
            viewModel.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = "Results", Expression = "vSeekerResult", XPos = 0, YPos = 2, ColSpan = 10 + numExtraCol, RowSpan = 10, ReferedNesting = n });




            var sortedAssociationName = ems.Ocl.Evaluate(c.AsIObject(), "allSuperClassesAndSelf.AssociationEnd.otherend->orderby(effectiveName)").GetAsIList<Eco.ModelLayer.AssociationEnd>();

            foreach (var ae in sortedAssociationName)
            {
                // Each single-valued link not tagged Skip adds a grid column that shows the linked
                // object's string form. These columns do not add to numExtraCol.
                if (ae.IsNavigable && Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(ae.Multiplicity).IsSingle)
                {
                    var set = ae.GetTaggedValue(AutoFormsTVSingleAssociation.Singleton.Tag);
                    if (set == "Skip") continue;
                    //add the association to the grid
                    n.OwnedColumns.Add(new TelmeVan.Column(ems) { Name = ae.EffectiveName, ColSpanWhenInGrid = 2, Expression = "self." + ae.EffectiveName + ".asstring" });

                }
            }

            // New<Class> is offered only for non-abstract classes that are not association
            // classes. It is queued until AutoFormForClass is complete, and it opens the class's
            // document form on a newly created object.
            if (c.Association == null && !c.IsAbstract)
            {
                //only if (no innerlinks or multinav) maybe add a [New<Class's name>]

                p.DoLaterList.Add((System.Action)delegate
                    {
                        if (p.AutoFormForClass.ContainsKey(c))
                        {
                            var createClassAs = new TelmeVan.ContextAction(ems) { ViewModelContext = viewModel, OnlyInThis = viewModel, Name = "New" + c.RuntimeName };
                            createClassAs.SetAutoFormTagIfAutoFormAndNotjustTemplate(autoFormNotJustTemplate);
                            createClassAs.MenuGroup = p.MenuGroup;
                            createClassAs.BringUpViewModel = p.AutoFormForClass[c];
                            createClassAs.ViewModelRootObjectExpression = c.Name + ".Create";
                        }
                    });

            }


        }

        /// <summary>
        /// Turns a generated span into a hand-kept one. The span's AutoForm tag, category and
        /// AutoForm name prefix are removed. Its actions tagged AutoForm lose the tag, the prefix
        /// and the menu group, so CleanAwayExistingAutoForms no longer deletes them.
        /// </summary>
        public static void AdoptViewModelAndDeAutoFormIt(EcoModelLayerSpace ecoModelLayerSpace, TelmeVan.Span span)
        {
            span.RemoveTaggedValue("AutoForm");
            // The old and new current-object variable names are kept so that context action
            // expressions can be renamed, for example vCurrent_AutoFormPerson to vCurrent_Person.
            var oldCurrentVariable = "vCurrent_" + span.Name;
            span.Name = span.Name.Replace("AutoForm", "");
            var newCurrentVariable = "vCurrent_" + span.Name;
            span.Category = null;
            foreach (var ca in span.ContextActions)
            {
                if (ca.GetTaggedValueBool("AutoForm"))
                {
                    // All four expressions of the action are rewritten, so references to the
                    // span's current object follow the rename.
                    ca.ExecuteExpression = ca.ExecuteExpression.Replace(oldCurrentVariable, newCurrentVariable);
                    ca.EnableExpression = ca.EnableExpression.Replace(oldCurrentVariable, newCurrentVariable);
                    ca.ViewModelRootObjectExpression = ca.ViewModelRootObjectExpression.Replace(oldCurrentVariable, newCurrentVariable);
                    ca.ViewModelExecuteExpressionAfterModalOk = ca.ViewModelExecuteExpressionAfterModalOk.Replace(oldCurrentVariable, newCurrentVariable);
                    ca.RemoveTaggedValue("AutoForm");
                    ca.Name = ca.RuntimeName.Replace("AutoForm", "");
                    ca.MenuGroup = null;
                }
            }
            // Among the show-by actions, only global actions are adopted here; class actions are
            // handled through the span's class below.
            foreach (var sba in span.ShowByActions)
            {
                if (sba is TelmeVan.GlobalAction && sba.GetTaggedValueBool("AutoForm"))
                {
                    sba.RemoveTaggedValue("AutoForm");
                    sba.Name = sba.RuntimeName.Replace("AutoForm", "");
                    sba.MenuGroup = null;
                }
            }
            if (span.Class != null)
            {
                // Class actions of the span's class that are tagged AutoForm, such as the Show and
                // trigger actions made by DoAutoForm, lose their tag, prefix and menu group in the
                // same way.
                foreach (var classAction in Eco.ModelLayer.Class_ClassActions_Extender.ClassActions(span.Class))
                {
                    if (classAction.GetTaggedValueBool("AutoForm"))
                    {
                        classAction.RemoveTaggedValue("AutoForm");
                        classAction.Name = classAction.RuntimeName.Replace("AutoForm", "");
                        classAction.MenuGroup = null;
                    }
                }
            }
        }

    }
}
