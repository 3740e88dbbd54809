/*
 * Code-behind for a WPF property panel that shows and edits the selected element of a view-model
 * definition: the span root, a nesting, a column or a placing container. Init must run first. It
 * builds ECO reference and expression handles, most of them rooted at the shared handle
 * _rhSelected. UpdateView is the central dispatcher: it unwraps the selected object, shows the
 * panel for that element kind, binds data contexts and combo sources, and re-roots _rhSelected at
 * the span or nesting that owns a selected column. Button handlers find the model object behind
 * the clicked control, open an OCL editor through EditExpression and store the result. TearDown
 * clears every binding and disposes every handle that Init created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Eco.Handles;
using TelmeVan;
using Column = TelmeVan.Column;
using Nesting = TelmeVan.Nesting;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using Eco.Support;
using Eco.WPF;
using Eco.ObjectRepresentation;
using Eco.ModelLayer;
using Eco.Modlr.ModelEditor.Logic;

namespace Eco.Modlr.ModelEditor.Diagrams
{
	/// <summary>
	/// Interaction logic for SpanEditorControls.xaml
	/// </summary>
	public partial class SpanEditorControls : UserControl
	{
		/// <summary>
		/// Owning spans window; used only to request a redraw after the label-on-top setting
		/// changes.
		/// </summary>
		global::Modlr.ModelEditor.Spans _ownerSpanWin;
		/// <summary>
		/// Spans tree; context-menu openings on this control are forwarded to it when it is set.
		/// </summary>
		global::Modlr.ModelEditor.SpansTree _spanstree;

		public SpanEditorControls()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Points at the span being edited. CurrentSpan reads through it, and the span panel and
		/// the group-box list are rooted on it.
		/// </summary>
		ReferenceHandle _rhSpan;
        /// <summary>
        /// Element currently shown in the panels. UpdateView sets it on every call, and the
        /// tagged-value, style-picking and create-nesting buttons read it.
        /// </summary>
        ReferenceHandle _rhCurrentSelectedNode;

        /// <summary>
        /// Class list shared by the span class combo and the duck-type combo.
        /// </summary>
        ExpressionHandle _classeseh;
        /// <summary>
        /// Class list for the nesting class combo. Its null row carries the text shown when the
        /// nesting's type is derived from the referring column.
        /// </summary>
        ExpressionHandle _classesehNesting;
		ExpressionHandle _nestingeh;
		ExpressionHandle _columnsForThisNestingOrSpan;
		ExpressionHandle _columnsThatAreActionsOnThisNestingOrSpan;
		/// <summary>
		/// Context root for most of the expression handles. It holds either the span or the nesting
		/// that owns the selected column, and StaticValueTypeName is kept in step so that OCL is
		/// typed against "Span" or "Nesting".
		/// </summary>
		ReferenceHandle _rhSelected;
		ExpressionHandle _nullrowmodehandle;
		ExpressionHandle _taborderhandle;
		ExpressionHandle _datetypesh;
		ExpressionHandle _abstractactionshandle;
		ExpressionHandle _allGroupBoxes;
		ExpressionHandle _placingContainerType;
		ExpressionHandle _placingContainerJustifyContent;
		ExpressionHandle _placingContainerAlignItem;
		ExpressionHandle _placingContainerAlignContent;
        ExpressionHandle _PossibleVMsToMounthandle;
        /// <summary>
        /// Last object passed to CurrentlyDragged, kept so that repeated calls with the same object
        /// cause no refresh.
        /// </summary>
        object _currentlyDragged;


        /// <summary>
        /// Handles rooted at _rhSelected that get no expression here (nestings, columns, action
        /// columns, mountable view models) receive their expressions in UpdateView when a column is
        /// selected. Until then they have no query.
        /// </summary>
        internal void Init(EcoSpace ecoSpace, ReferenceHandle rhSpan, global::Modlr.ModelEditor.Spans ownerSpanWin, global::Modlr.ModelEditor.SpansTree spanstree)
		{
			EcoSpace = ecoSpace;
			_rhSpan = rhSpan;

            _rhCurrentSelectedNode = new ReferenceHandle();
            _rhCurrentSelectedNode.EcoSpace = rhSpan.EcoSpace;
            
            _spanstree = spanstree;
			_ownerSpanWin = ownerSpanWin;

			// Any stored value other than the exact string "False" checks the box, so the option
			// is on unless it was turned off for this model.
			this.CBLabelOnTop.IsChecked = global::Modlr.Logic.ModlrSettings.GetSettingModelSpecific("LabelOnTop") != "False";
			this.CBLabelOnTop.Click += (s, e) =>
			{
				// IsChecked is a nullable bool, so an indeterminate state is stored as "False".
				if (this.CBLabelOnTop.IsChecked ?? false)
					global::Modlr.Logic.ModlrSettings.SetSettingModelSpecific("LabelOnTop", "True");
				else
					global::Modlr.Logic.ModlrSettings.SetSettingModelSpecific("LabelOnTop", "False");

				// Redraws the owning view so the new label placement shows at once.
				if (_ownerSpanWin != null)
					_ownerSpanWin.InvalidateView();
			};

            _classeseh = new ExpressionHandle();
            _classeseh.AddDefaultNestings = true;
            _classeseh.AddSelfColumn = true;
            _classeseh.NullRowMode = NullRowMode.NullPlusNonzeroCount;
            // Classes ordered by RuntimeName, rooted on the span handle so they are evaluated in
            // that span's ECO space.
            _classeseh.Expression = "Class.allinstances->orderby(x|x.RuntimeName)";
            _classeseh.RefName = "ClassesFromSpan";
            _classeseh.RootHandle = rhSpan;

            _classesehNesting = new ExpressionHandle();
            _classesehNesting.AddSelfColumn = true;
            _classesehNesting.NullRowMode = NullRowMode.NullPlusNonzeroCount;
            _classesehNesting.AddDefaultProperties = false;
            // A single display column. Its NullElementRepresentation is the text shown for the
            // empty entry, which stands for a nesting with no explicit class.
            _classesehNesting.Columns.Add(new OclColumn() { Name = "RuntimeName", Expression="self.RuntimeName",NullElementRepresentation="Derive type from referring column" });
            _classesehNesting.Expression = "Class.allinstances->orderby(x|x.RuntimeName)";
            _classesehNesting.RefName = "ClassesFromNesting";
            _classesehNesting.RootHandle = rhSpan;


            // Data types ordered by Name. Created and disposed here, but not bound in UpdateView.
            _datetypesh = new ExpressionHandle();
			_datetypesh.RootHandle = rhSpan;
			_datetypesh.Expression = "Datatype.allinstances->orderby(x|x.Name)";

			// Starts at the span itself. UpdateView later moves it to a nesting, or back to a
			// span, when a column from another context is selected.
			_rhSelected = new ReferenceHandle();
			_rhSelected.EcoSpace = rhSpan.EcoSpace;
			_rhSelected.SetElement(rhSpan.Element);
			_rhSelected.StaticValueTypeName = "Span";


			// Lists selectable nestings for the column panel. Its expression is set in UpdateView
			// because it differs between a span context and a nesting context.
			_nestingeh = new ExpressionHandle();
			_nestingeh.RootHandle = _rhSelected;
			_nestingeh.AddSelfColumn = true;
			_nestingeh.NullRowMode = NullRowMode.NullRow;

            // View models a column can mount. The NullRow entry shows the prompt text, so the user
            // can choose no mounted view model.
            _PossibleVMsToMounthandle = new ExpressionHandle();
            _PossibleVMsToMounthandle.RootHandle = _rhSelected;
            _PossibleVMsToMounthandle.AddSelfColumn = true;
            _PossibleVMsToMounthandle.NullRowMode = NullRowMode.NullRow;
            _PossibleVMsToMounthandle.Columns.Add(new OclColumn() { Name = "Name",
                Expression = "self.presentationName",
                NullElementRepresentation="<Mount other ViewModel>" });

            // All columns of the current span or nesting; it feeds both the column combo and the
            // rendered-by combo.
            _columnsForThisNestingOrSpan = new ExpressionHandle();
			_columnsForThisNestingOrSpan.RootHandle = _rhSelected;
			_columnsForThisNestingOrSpan.AddSelfColumn = true;
			_columnsForThisNestingOrSpan.NullRowMode = NullRowMode.NullRow;

			// Same context as the handle above, but filtered to action columns for the
			// renders-action combo.
			_columnsThatAreActionsOnThisNestingOrSpan = new ExpressionHandle();
			_columnsThatAreActionsOnThisNestingOrSpan.RootHandle = _rhSelected;
			_columnsThatAreActionsOnThisNestingOrSpan.AddSelfColumn = true;
			_columnsThatAreActionsOnThisNestingOrSpan.NullRowMode = NullRowMode.NullRow;

			// Enum-style list of null-row modes. The Name column is "self", so each value shows as
			// itself, and NullRowMode.None means no blank entry is offered.
			_nullrowmodehandle = new ExpressionHandle();
			_nullrowmodehandle.RootHandle = _rhSelected;
			_nullrowmodehandle.AddSelfColumn = true;
			_nullrowmodehandle.Expression = "SpanColNullRowModeEnum.Allinstances";
			_nullrowmodehandle.NullRowMode = NullRowMode.None;
			_nullrowmodehandle.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });


			// Tab-order enum values, bound to the span panel's tab-order combo.
			_taborderhandle = new ExpressionHandle();
			_taborderhandle.RootHandle = _rhSelected;
			_taborderhandle.AddSelfColumn = true;
			_taborderhandle.Expression = "SpanTabOrderEnum.Allinstances";
			_taborderhandle.NullRowMode = NullRowMode.None;
			_taborderhandle.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });

			_abstractactionshandle = new ExpressionHandle();
			_abstractactionshandle.RootHandle = _rhSelected;
			_abstractactionshandle.AddSelfColumn = true;
			_abstractactionshandle.NullRowMode = NullRowMode.NullRow;
			// The display name is the action's ListPresentation; safecast yields null for anything
			// that is not an AbstractAction.
			_abstractactionshandle.Columns.Add(new OclColumn() { Name = "Name", Expression = "self->safecast(AbstractAction).ListPresentation" });

			_rhSpan = rhSpan;
			// Rooted on the span handle, not _rhSelected, so the group-box list covers the span's
			// own columns and its nestings' columns whatever column context is selected.
			_allGroupBoxes = new ExpressionHandle();
			_allGroupBoxes.RootHandle = _rhSpan;
			_allGroupBoxes.AddSelfColumn = true;
			_allGroupBoxes.NullRowMode = NullRowMode.NullRow;
			_allGroupBoxes.Expression = "self.OwnedColumns->select(isGroupBox)->union(self.Nesting.OwnedColumns->select(isGroupBox))->orderby(name)";
			_allGroupBoxes.Columns.Add(new OclColumn() { Name = "Name", Expression = "self.Name" });


			// Four enum lists for placing-container layout options, all built the same way: every
			// instance, shown as itself, no blank row.
			_placingContainerType = new ExpressionHandle();
			_placingContainerType.RootHandle = _rhSelected;
			_placingContainerType.AddSelfColumn = true;
			_placingContainerType.Expression = "PlacingContainerType.Allinstances";
			_placingContainerType.NullRowMode = NullRowMode.None;
			_placingContainerType.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });

			_placingContainerJustifyContent = new ExpressionHandle();
			_placingContainerJustifyContent.RootHandle = _rhSelected;
			_placingContainerJustifyContent.AddSelfColumn = true;
			_placingContainerJustifyContent.Expression = "JustifyContentType.Allinstances";
			_placingContainerJustifyContent.NullRowMode = NullRowMode.None;
			_placingContainerJustifyContent.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });

			_placingContainerAlignItem = new ExpressionHandle();
			_placingContainerAlignItem.RootHandle = _rhSelected;
			_placingContainerAlignItem.AddSelfColumn = true;
			_placingContainerAlignItem.Expression = "AlignItemType.Allinstances";
			_placingContainerAlignItem.NullRowMode = NullRowMode.None;
			_placingContainerAlignItem.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });

			_placingContainerAlignContent = new ExpressionHandle();
			_placingContainerAlignContent.RootHandle = _rhSelected;
			_placingContainerAlignContent.AddSelfColumn = true;
			_placingContainerAlignContent.Expression = "AlignContentType.Allinstances";
			_placingContainerAlignContent.NullRowMode = NullRowMode.None;
			_placingContainerAlignContent.Columns.Add(new OclColumn() { Name = "Name", Expression = "self" });


		}
		/// <summary>
		/// ECO space used for services, creating nestings and opening editors.
		/// </summary>
		public EcoSpace EcoSpace { get; set; }

		/// <summary>
		/// Returns null when the span handle is empty or when its element is not a Span.
		/// </summary>
		public Span CurrentSpan
		{
			get
			{
				if (_rhSpan.Element == null)
					return null;
				else
					return _rhSpan.Element.AsObject as Span;
			}
		}
        /// <summary>
        /// Forwards everything to the IModlrUIEvents service, passing CurrentSpan as the span
        /// context. Callers pass the current text by ref and an onOkAction that stores the edited
        /// text. Each caller also writes the ref value back to the property after the call returns.
        /// </summary>
        internal void EditExpression(string header, string aClassName,List<string> expressionToGetContext, OclEditorKind oclEditorKind, ref string currentExpression, bool boolexpected, bool stringexpected, bool singleModelObjectExpected,bool isSpanExpressionWithNoRoot, Action<string> onOkAction)
        {
            EcoSpace.GetEcoService<IModlrUIEvents>().BringUpMultiPurpViewModelEditExpression(CurrentSpan, header, aClassName, expressionToGetContext, oclEditorKind, ref currentExpression, boolexpected, stringexpected, singleModelObjectExpected, isSpanExpressionWithNoRoot, onOkAction);
        }

        /// <summary>
        /// For the properties expander, the DataContext of the clicked element is replaced with the
        /// current selected node before the tree's handler runs, so the shared menu logic acts on
        /// the node being edited and not on the expander's own context.
        /// </summary>
        private void Spans_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			if (sender is Expander && (sender as Expander).Name== "expForProps")
			{
				(e.OriginalSource as FrameworkElement).DataContext = _rhCurrentSelectedNode.Element;
			}
		
			if (_spanstree!=null)
				_spanstree.Spans_ContextMenuOpening(sender,e);
		}

        /// <summary>
        /// Edits the span-level read-only expression against the span's class. Nothing happens when
        /// there is no span or the span has no class.
        /// </summary>
        private void Button_Click_CompleteViewModelReadOnly(object sender, RoutedEventArgs e)
        {
            if (CurrentSpan != null)
            {
                Span sp = CurrentSpan;
                Class c = sp.Class;
                if (c != null)
                {
                    string currentExpression = sp.ExpressionForReadOnly;
                    // This local flag fills the isSpanExpressionWithNoRoot parameter;
                    // singleModelObjectExpected itself is passed as false. boolexpected is true
                    // because a read-only condition must give a boolean.
                    bool singleModelObjectExpected =sp != null && !sp.RequiresRootObject;
                    this.EditExpression(c.RuntimeName + " readonly expression", c.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, true, false, false, singleModelObjectExpected,
                       res => sp.ExpressionForReadOnly = res);
                    sp.ExpressionForReadOnly = currentExpression;
                }
            }
        }
        /// <summary>
        /// The rule to edit comes from the clicked button's DataContext, and the editing context is
        /// the current span's class.
        /// </summary>
        private void Button_SetExpressionOnValidationRule(object sender, RoutedEventArgs e)
        {
            Span sp = CurrentSpan;
            if (sp != null)
            {
                if ((e.OriginalSource as Button).DataContext is IElementProvider && sp.Class != null)
                {
                    SpanValidationRule svr = ((e.OriginalSource as Button).DataContext as IElementProvider).Element.AsObject as SpanValidationRule;
                    string currentExpression = svr.Expression;
                    bool singleModelObjectExpected = sp != null && !sp.RequiresRootObject;
                    this.EditExpression("Validation rule", sp.Class.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, true,false, false,singleModelObjectExpected,
                       res => svr.Expression = res);
                    svr.Expression = currentExpression;
                }
            }
        }


        /// <summary>
        /// Same flow as the read-only button, but for the span's access expression, which is also
        /// boolean.
        /// </summary>
        private void Button_Click_CompleteViewModelAccess(object sender, RoutedEventArgs e)
        {
            if (CurrentSpan != null)
            {
                Span sp = CurrentSpan;
                Class c = sp.Class;
                if (c != null)
                {
                    string currentExpression = sp.ExpressionForAccess;
                    bool singleModelObjectExpected = sp != null && !sp.RequiresRootObject;
                    this.EditExpression(c.RuntimeName + " Access expression", c.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, true, false, false, singleModelObjectExpected,
                        res => sp.ExpressionForAccess = res);
                    sp.ExpressionForAccess = currentExpression;
                }
            }
        }
        /// <summary>
        /// Finds the class behind the clicked span or nesting, including one derived by name for an
        /// untyped nesting, and opens an automatic class diagram for it.
        /// </summary>
        private void Button_Click_ShowClass(object sender, RoutedEventArgs e)
        {
            SpanNestingBase sn;
            Class cl;
            List<string> expressionsToGetContext;
            ClassFromSenderSpanOrNesting(sender, out sn,out cl,out expressionsToGetContext);

            if (cl != null)
            {
                global::Modlr.Logic.ModlrLogic.ShowAutoClassDiagram(EcoSpace as EcoModelLayerSpace, cl,null,"");
            }
        }
        /// <summary>
        /// Acts only when the DataContext is an EcoObjectDataProvider wrapping a span whose
        /// DuckTypesTo class is set, and shows that class in a diagram.
        /// </summary>
        private void Button_Click_ShowDuckType(object sender, RoutedEventArgs e)
        {
            IElement ie = null;
            if ((sender as FrameworkElement).DataContext is EcoObjectDataProvider)
                ie = (((sender as FrameworkElement).DataContext as EcoObjectDataProvider).Data as IElementProvider).Element;

            if (ie is IObject && (ie as IObject).AsObject is Span)
            {
                Span sp = (ie as IObject).AsObject as Span;
                if(sp.DuckTypesTo!=null)
                global::Modlr.Logic.ModlrLogic.ShowAutoClassDiagram(EcoSpace as EcoModelLayerSpace, sp.DuckTypesTo, null, "");
            }
        }
        /// <summary>
        /// Stops without a message when there is no span, when the span has no class, or when the
        /// model check clears ok. The context returned by the check is passed on to the analyzer
        /// with all expressions of the span.
        /// </summary>
        private void ButtonAnalyzeExpressions(object sender, RoutedEventArgs e)
        {
            if (CurrentSpan == null)
                return;
            if (CurrentSpan.Class == null)
                return;

            bool ok = true;
            global::Modlr.ModelEditor.Wrappers.StaticContextProviderForClass sm =
                global::Modlr.Logic.ModlrLogic.CheckModelAndReturnContext(CurrentSpan.Class.Name, ref ok, true);
            if (!ok)
                return;
            if (CurrentSpan != null)
            {
                Diagrams.ExpressionAnalyzeForm eaf = Diagrams.ExpressionAnalyzeForm.ShowWithPossibleUpdate(null);
                eaf.AllClassesView.ConsiderAllExpressionsOfSpan(CurrentSpan, sm);
            }
        }

        /// <summary>
        /// Style expressions are string-valued (stringexpected true, boolexpected false). An empty
        /// runtime name means no type could be found for the container's owner, so no editor opens.
        /// </summary>
        private void Button_Click_PCStyleExp(object sender, RoutedEventArgs e)
        {
            string classruntimename;
            List<string> expressionsToGetContext;
            PlacingContainer pc = GetThePlacingCOntainer(sender, out classruntimename, out expressionsToGetContext);
            if(classruntimename!="")
            {
                string currentExpression = pc.StyleExpression;
                // True only when the container belongs to a Span that needs no root object; for a
                // nesting owner it is always false.
                bool singleModelObjectExpected = pc.SpanNestingBase is Span && !(pc.SpanNestingBase as Span).RequiresRootObject;
                this.EditExpression("Style expression on PlacingContainer", classruntimename, expressionsToGetContext, OclEditorKind.ocl,ref currentExpression, false, true, false,singleModelObjectExpected,
                   res => pc.StyleExpression = res);
                pc.StyleExpression = currentExpression;
            }
        }
        /// <summary>
        /// Same resolution as the style button, but the visible expression is edited as a boolean.
        /// </summary>
        private void Button_Click_PCVisibleExp(object sender, RoutedEventArgs e)
        {
            string classruntimename;
            List<string> expressionsToGetContext;
            PlacingContainer pc = GetThePlacingCOntainer(sender, out classruntimename, out expressionsToGetContext);
            if (classruntimename != "")
            {
                string currentExpression = pc.VisibleExpression;
                bool singleModelObjectExpected = pc.SpanNestingBase is Span && !(pc.SpanNestingBase as Span).RequiresRootObject;
                this.EditExpression("Visible expression on PlacingContainer", classruntimename, expressionsToGetContext, OclEditorKind.ocl,ref currentExpression, true, false, false, singleModelObjectExpected,
                   res => pc.VisibleExpression = res);
                pc.VisibleExpression = currentExpression;
            }
        }

        private void Button_PickMaterialDesignIcon(object sender, RoutedEventArgs e)
        {
            // The lookup uses the icon button's own DataContext, not the sender, so the column is
            // the one the button is bound to.
            Column c = EcoObjectFromSender(PickMaterialDesignIconButton.DataContext).AsIObject().AsObject as Column;
            if (c != null)
                global::Modlr.Logic.ModlrLogic.BringUpPickMaterialDesignIcon(PickMaterialDesignIconButton, c);
        }


        /// <summary>
        /// The editing context is always the current span's class, unlike Button_Click, which uses
        /// the column's own context class and the derived nesting type.
        /// </summary>
        private void Button_ExpressionForReadOnly(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if (c == null)
                return;
            Span s = CurrentSpan;
            Class cl = s.Class;
            if (cl != null)
            {
                string currentExpression = c.ExpressionForReadOnly;
                bool singleModelObjectExpected = s != null && !s.RequiresRootObject;
                this.EditExpression(c.Name + " view model column - read only expression", cl.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, true, false, false, singleModelObjectExpected,
                   res => c.ExpressionForReadOnly = res);
                c.ExpressionForReadOnly = currentExpression;
            }
        }

        /// <summary>
        /// Only the root of a placing-container tree links to a SpanNestingBase, so the loop climbs
        /// Parent to the root. The clicked container is returned, not the root. Example: clicking C
        /// inside B inside A walks C to B to A, takes the class from A's owner and returns C. If
        /// the container or its owner is missing, it returns null and classruntimename stays "".
        /// </summary>
        private PlacingContainer GetThePlacingCOntainer(object sender, out string classruntimename, out List<string> expressionsToGetContext)
        {
            classruntimename = "";
            expressionsToGetContext = null;
            PlacingContainer pc = EcoObjectFromSender(sender) as PlacingContainer;
            PlacingContainer pc2 = pc;
            while (pc2 != null && pc2.Parent != null)
                pc2 = pc2.Parent;
            if (pc2 == null)
                return null;
            if (pc2.SpanNestingBase == null)
                return null;
            Class c = pc2.SpanNestingBase.ClassDerived;
            if (c != null)
                classruntimename = c.RuntimeName;
            // For an untyped nesting, the type name and the context expressions come from the
            // expression that refers to the nesting.
            if (c == null && pc2.SpanNestingBase is Nesting)
                (pc2.SpanNestingBase as Nesting).GetExpressionThatDerivesType(out classruntimename, out expressionsToGetContext);

            return pc;
        }

        internal Column ColumnFromSender(object sender)
        {
            return EcoObjectFromSender(sender) as Column;
        }

        /// <summary>
        /// Tries the sender itself, then the sender as an element provider, then, for a
        /// FrameworkElement, its DataContext as an object, as an element provider, or as an
        /// EcoObjectDataProvider wrapper. Returns null when none of these matches.
        /// </summary>
        internal IEcoObject EcoObjectFromSender(object sender)
        {
            if (sender is IEcoObject)
                return sender as IEcoObject;
            else if (sender is IElementProvider)
                return (sender as IElementProvider).Element as IEcoObject;
            else
            {
                if (sender is FrameworkElement)
                {
                    FrameworkElement fe = sender as FrameworkElement;
                    if (fe.DataContext is IEcoObject)
                    {
                        return fe.DataContext as IEcoObject;
                    }
                    else if (fe.DataContext is IElementProvider)
                    {
                        // If the provider's object is not an IEcoObject, control falls through to
                        // the EcoObjectDataProvider check below.
                        if ((fe.DataContext as IElementProvider).Element.AsObject is IEcoObject)
                        {
                            return (fe.DataContext as IElementProvider).Element.AsObject as IEcoObject;
                        }
                    }
                    if (fe.DataContext is EcoObjectDataProvider)
                    {
                        IElement ie = (((fe.DataContext as EcoObjectDataProvider).Data as IElementProvider).Element);
                        if (ie != null)
                            return ie.AsObject as IEcoObject;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Edits a column's main expression. The action editor is used for action columns and the
        /// OCL editor for the others.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if (c == null)
                return;
            Class cl = c.GetContextClass();
            string classruntimename = "";
            List<string> expressionsToGetContext = null;
            if (cl != null)
                classruntimename = cl.RuntimeName;
            // When the owning nesting has no class, the derived type name and context expressions
            // replace whatever GetContextClass gave.
            if (c.OwningNesting != null && c.OwningNesting.Class==null)
                c.OwningNesting.GetExpressionThatDerivesType(out classruntimename, out expressionsToGetContext);

            if (classruntimename != "")
            {
                string currentExpression = c.Expression;
                OclEditorKind oclEditorKind=OclEditorKind.ocl;
                if (c.IsAction)
                    oclEditorKind = OclEditorKind.action;
                else if (c.OwningNesting!=null && c.OwningNesting.UsedForSeekerColumns && !c.OwningNesting.Span.IsMemorySeeker())
                    oclEditorKind = OclEditorKind.ocl;
                else if (c.IsPSExpression())
                {
                    oclEditorKind = OclEditorKind.ocl;
                }
                // Uses the column's own Span. This is null for nesting columns, so the flag is
                // false for them.
                bool singleModelObjectExpected = c.Span!=null && !c.Span.RequiresRootObject;

                this.EditExpression(c.Name + " view model column", classruntimename, expressionsToGetContext, oclEditorKind, ref currentExpression, false, false, false, singleModelObjectExpected,
                    res => c.Expression = res);
                c.Expression = currentExpression;
            }
        }

        /// <summary>
        /// The sender must be a FrameworkElement. For a span the class is Span.Class. For a nesting
        /// it is Nesting.Class, or, when that is null, the class found by the derived type name in
        /// the current ECO space; the context expressions are returned only when such a name
        /// exists.
        /// </summary>
        internal void ClassFromSenderSpanOrNesting(object sender, out SpanNestingBase sn, out Class cl, out List<string> expressionsToGetContext)
        {
            expressionsToGetContext = null;
            cl = null;
            sn = null;
            IElement ie;

            if ((sender as FrameworkElement).DataContext is EcoObjectDataProvider)
                ie = (((sender as FrameworkElement).DataContext as EcoObjectDataProvider).Data as IElementProvider).Element;
            else
                ie = ((sender as FrameworkElement).DataContext as IElementProvider)?.Element;
            if (ie != null && ie.AsObject is SpanNestingBase)
            {
                sn = ie.AsObject as SpanNestingBase;
                if (sn is Span)
                    cl = (sn as Span).Class;
                else
                {
                    // Any SpanNestingBase that is not a Span is treated here as a Nesting.
                    cl = (sn as Nesting).Class;
                    if(cl==null)
                    {
                        string runtimename;
                        List<string> lst;
                        (sn as Nesting).GetExpressionThatDerivesType(out runtimename, out lst);
                        if (!string.IsNullOrEmpty(runtimename))
                        {
                            cl=global::Modlr.Logic.ModlrLogic.FindClassFromName(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(),runtimename);
                            expressionsToGetContext = lst;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Opens the editor for the view model this column mounts.
        /// </summary>
        private void NavToView_Click(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if(c!=null)
            {
                if (c.MountedViewModel != null)
                {
                    // An exact match, so only Ctrl alone opens a duplicate editor; other modifier
                    // combinations open the normal editor.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                        global::Modlr.Logic.ModlrLogic.ShowViewModelEditorDuplicate(c.MountedViewModel);
                    else
                        global::Modlr.Logic.ModlrLogic.ShowViewModelEditor(c.MountedViewModel, "");
                }
            }
        }

        /// <summary>
        /// Opting out adds the constraint to the span's OptOutConstraints, and opting in removes
        /// it. Both need a constraint from the button and a current span.
        /// </summary>
        private void Button_ConstraintOptOut(object sender, RoutedEventArgs e)
        {
            Constraint c = GetConstraintFromSenderButton(sender);
            if (c != null && CurrentSpan != null)
            {
                CurrentSpan.OptOutConstraints.Add(c);
            }
        }

        private void Button_ConstraintOptin(object sender, RoutedEventArgs e)
        {
            Constraint c = GetConstraintFromSenderButton(sender);
            if (c != null && CurrentSpan != null)
            {
                CurrentSpan.OptOutConstraints.Remove(c);
            }
        }

        /// <summary>
        /// The sender is treated as a Button. Returns null when its DataContext is not an element
        /// provider or its object is not a Constraint.
        /// </summary>
        private Constraint GetConstraintFromSenderButton(object sender)
        {
            object o = (sender as Button).DataContext;
            if (o is IElementProvider)
            {
                return (o as IElementProvider).Element.AsObject as Constraint;
            }
            else
                return null;
        }

        /// <summary>
        /// Opens the tagged-value editor for the selected node, but only when it is a ModelElement.
        /// </summary>
        private void ButtonTaggedValues_Click(object sender, RoutedEventArgs e)
		{
			var el = _rhCurrentSelectedNode.Element;
			if (el != null && el.AsObject is ModelElement)
			{
				global::Modlr.Logic.ModlrLogic.ShowTaggedValueEditor(el.AsObject as ModelElement);
			}
		}

		/// <summary>
		/// Checking the box relabels the read-only field, since the same expression then acts as a
		/// disabled condition.
		/// </summary>
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			lblReadOnlyExpression.Text = "Disabled Expression";
		}

		private void cbAction_Unchecked(object sender, RoutedEventArgs e)
		{
			lblReadOnlyExpression.Text = "Readonly Expression";
		}

		/// <summary>
		/// A null IsChecked (indeterminate) leaves the tagged value unchanged.
		/// </summary>
		private void CheckBoxAlwaysShowActions_Click(object sender, RoutedEventArgs e)
		{
			if ((sender as CheckBox).IsChecked != null)
			{
				SetAlwaysShowActionsOnViewModelClass((sender as CheckBox).DataContext, (sender as CheckBox).IsChecked.Value);
			}
		}

		/// <summary>
		/// Accepts either an element provider wrapping a Nesting or a Nesting itself. The bool is
		/// stored through ToString as "True" or "False".
		/// </summary>
		private void SetAlwaysShowActionsOnViewModelClass(object target, bool value)
		{
			Nesting n = null;

			if (target is IElementProvider && (target as IElementProvider).Element != null && (target as IElementProvider).Element.AsObject is Nesting)
			{
				n = (target as IElementProvider).Element.AsObject as Nesting;
			}

			if (target is Nesting)
				n = target as Nesting;

			if (n != null)
				n.SetTaggedValue(Eco.UmlRt.EcoTaggedValues.AlwaysShowActions.Tag, value.ToString());
		}

		/// <summary>
		/// Puts the current span on the shared context object, then runs the access-groups view
		/// model as a modal dialog inside a transaction.
		/// </summary>
		private void Button_Click_ShowAccessGroups(object sender, RoutedEventArgs e)
		{
            if (CurrentSpan != null)
            {
                var ctx = global::Modlr.Logic.ModlrLogic.GetTheNorviRenStartSingleton(this.EcoSpace);
                ctx.ViewModelToWorkOn = CurrentSpan;
                GenericModalViewModel gmvw = new GenericModalViewModel(this.EcoSpace,
                    "NorviRenStart_AccessGroupsOnView", ctx);
                gmvw.DoModalDialogWithTransaction();
            }
        }

        /// <summary>
        /// Boolean visible expression for a column, checked against the current span's class.
        /// </summary>
        private void Button_ExpressionForVisible(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if (c == null)
                return;
            Span s = CurrentSpan;
            Class cl = s.Class;
            if (cl != null)
            {
                string currentExpression = c.ExpressionForVisible;
                bool singleModelObjectExpected = s != null && !s.RequiresRootObject;
                this.EditExpression(c.Name + " view model column expression for Visible", cl.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, true, false, false, singleModelObjectExpected,
                   res => c.ExpressionForVisible = res);
                c.ExpressionForVisible = currentExpression;
            }

        }

        private void Button_StylesInModel(object sender, RoutedEventArgs e)
        {
            global::Modlr.Logic.ModlrLogic.ShowStylesInModel(EcoSpace);
        }

        /// <summary>
        /// Edits the column's StyleRef as a string-valued expression.
        /// </summary>
        private void Button_ExpressionForStyle(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if (c == null)
                return;
            Span s = CurrentSpan;
            Class cl = s.Class;
            if (cl != null)
            {
                string currentExpression = c.StyleRef;
                bool singleModelObjectExpected = s != null && !s.RequiresRootObject;
                this.EditExpression(c.Name + " view model column style expression", cl.RuntimeName, null, OclEditorKind.ocl, ref currentExpression, false,true, false, singleModelObjectExpected,
                   res => c.StyleRef = res);
                c.StyleRef = currentExpression;
            }
        }



        /// <summary>
        /// Works for both spans and nestings through the resolved class. The call sets
        /// singleModelObjectExpected true and isSpanExpressionWithNoRoot false.
        /// </summary>
        private void ExpressionActAs_Click(object sender, RoutedEventArgs e)
        {
            SpanNestingBase sn;
            Class cl;
            List<string> expressionsToGetContext;
            ClassFromSenderSpanOrNesting(sender, out sn, out cl, out expressionsToGetContext);

            if (cl != null)
            {
                string currentExpression = sn.ExpressionActAsForActions;
                this.EditExpression(sn.Name+" ActAs Expression", cl.RuntimeName, expressionsToGetContext, OclEditorKind.ocl, ref currentExpression, false,false,true, false,
                   res => sn.ExpressionActAsForActions = res);
                sn.ExpressionActAsForActions = currentExpression;
            }
        }

        /// <summary>
        /// Marks the click handled, so it goes no further once the action editor opens.
        /// </summary>
        private void ShowAction_Click(object sender, RoutedEventArgs e)
        {
            Column c = ColumnFromSender(sender);
            if (c != null && c.ActionToExecute != null)
            {
                global::Modlr.Logic.ModlrLogic.ShowActionEditorForAction(EcoSpace, c.ActionToExecute);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Builds a WinForms preview. It writes the span to XML, builds a type system from the
        /// model, and, only if that is runnable, loads a runtime view model from the XML into a
        /// preview user control in its own dialog. Any exception is shown as a message.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (CurrentSpan != null)
            {
                try
                {
                    Span sp = CurrentSpan;
                    if (sp == null)
                        return;
                    global::Modlr.Logic.SpanXmlWriter sxw = new global::Modlr.Logic.SpanXmlWriter();
                    StringWriter sw = new StringWriter();
                    sxw.WriteSpan(sp,
                    sw);

                    var vmasd=global::Modlr.Logic.ModlrLogic.ModelToTypeSystem(out Eco.Services.ITypeSystemService tss);
                    if (vmasd.IsRunnable)
                    {
                        Eco.ViewModel.Runtime.ViewModelRTCreator vmrtc = Eco.ViewModel.Runtime.ViewModelRTCreator.LoadFromXmlString(
                            sw.ToString());
                      Eco.ViewModel.WinForms.ViewModelImplementorWinForms vpf = 
                            new Eco.ViewModel.WinForms.ViewModelImplementorWinForms(vmrtc);

                        Eco.ViewModel.WinForms.ViewModelUserControl vp = new Eco.ViewModel.WinForms.ViewModelUserControl();
                        vp.Preview = true;
                        vpf.PopulateUserControl(vp, "", null, ModlrRunStuff.WrapTypeSystemServiceInSP(tss));
                        System.Windows.Forms.Form twf = new System.Windows.Forms.Form();
                        twf.Text = "Winform preview: " + sp.Name;
                        twf.Controls.Add(vp);
                        vp.Dock = System.Windows.Forms.DockStyle.Fill;
                        // The form adds 30 and 45 pixels to the control's desired size for borders
                        // and caption. For example, 400 by 300 gives a 430 by 345 form.
                        twf.Size = new System.Drawing.Size(vp.DesiredSize.Width + 30, vp.DesiredSize.Height + 45);
                        twf.ShowDialog();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("There are errors in the class model, can't show viewmodel preview");
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Failed to create winform preview");
                }

            }
        }

        /// <summary>
        /// Clears data contexts and item sources before disposing, so no bound control still reads
        /// from a disposed handle. It then disposes every handle Init created.
        /// </summary>
        internal void TearDown()
		{
			NestingPanel.DataContext = null;
			SpanPanel.DataContext = null;
			PlacingHintsPanel.DataContext = null;
			ColumnPanel.DataContext = null;
			ComboWithClassesForSpan.ItemsSource = null;
            ComboWithClassesForDuckType.ItemsSource = null;
            ComboWithClassesForNesting.ItemsSource = null;
			ComboWithColumns.ItemsSource = null;
			ComboAllGroupBoxes.ItemsSource = null;
			cbRenderedByColum.ItemsSource = null;
			cbRendersAction.ItemsSource = null;
			ComboWithNullRowMode.ItemsSource = null;
			ComboWithActions.ItemsSource = null;

			_classeseh.Dispose();
            _classesehNesting.Dispose();
            _PossibleVMsToMounthandle.Dispose();
			_nestingeh.Dispose();
			_columnsForThisNestingOrSpan.Dispose();
			_columnsThatAreActionsOnThisNestingOrSpan.Dispose();
			_rhSelected.Dispose();
			_nullrowmodehandle.Dispose();
			_taborderhandle.Dispose();
			_datetypesh.Dispose();
			_abstractactionshandle.Dispose();
			_allGroupBoxes.Dispose();
			_placingContainerType.Dispose();
			_placingContainerJustifyContent.Dispose();
			_placingContainerAlignItem.Dispose();
			_placingContainerAlignContent.Dispose();
            _rhCurrentSelectedNode.Dispose();
        }

        /// <summary>
        /// Drops the column panel's binding when the root content changes.
        /// </summary>
        internal void ContentChangedRoot()
        {
            ColumnPanel.DataContext = null;
        }

        /// <summary>
        /// Compares case-insensitively after ToLower, so the "True" stored by
        /// SetAlwaysShowActionsOnViewModelClass reads back as true.
        /// </summary>
        private bool GetAlwaysShowActionsOnViewModelClass(Nesting n)
        {
            if (n != null)
                return n.GetTaggedValue(Eco.UmlRt.EcoTaggedValues.AlwaysShowActions.Tag).ToLower() == "true";
            else
                return false;
        }

        /// <summary>
        /// True when _rhSelected points at a different element; this reference check skips
        /// re-rooting when the new column shares the current context.
        /// </summary>
        private bool ContextSwitch(IEcoObject x)
        {
            if (_rhSelected.Element != x)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both ref arguments may be rewritten. A tuple that is also the object is unwrapped to its
        /// model object. A TransientSubCol is replaced by its used or owning column, and a
        /// RenderedTuple by the first entry of the matching property list, or by null.
        /// </summary>
        internal void UpdateView(ref object possiblyARenderedTuple, ref object o)
		{
            if (possiblyARenderedTuple is IElementProvider && possiblyARenderedTuple == o)
                o = (possiblyARenderedTuple as IElementProvider).Element.AsObject;
            if (o is TransientSubCol)
            {
                if ((o as TransientSubCol).UsedColumn != null)
                    o = (o as TransientSubCol).UsedColumn;
                else
                    o = (o as TransientSubCol).OwningColumn;
                if (possiblyARenderedTuple is RenderedTuple)
                {
                    System.Collections.IList l=(possiblyARenderedTuple as RenderedTuple).GetProperty("UsedColumn").GetValue() as System.Collections.IList;
                    if(l!=null && l.Count>0)
                        possiblyARenderedTuple = l[0];
                    else
                    {
                        l = (possiblyARenderedTuple as RenderedTuple).GetProperty("OwningColumn").GetValue() as System.Collections.IList;
                        if (l != null && l.Count > 0)
                            possiblyARenderedTuple = l[0];
                        else
                            possiblyARenderedTuple = null;
                    }
                }
            }
			// Root level: shows the span panel bound to the span handle. The placing-hints panel
			// shares the same context.
			if (o is Span)
			{
				this.PropertyInfo.Text = "The Root level of the ViewModel";
				this.PropertyInfo.Background = new SolidColorBrush(Colors.LightGreen);

				SpanPanel.Visibility = Visibility.Visible;
				SpanPanel.DataContext = new EcoObjectDataProvider(_rhSpan);
				PlacingHintsPanel.DataContext = SpanPanel.DataContext;
				ComboWithClassesForSpan.ItemsSource = _classeseh;
                ComboWithClassesForDuckType.ItemsSource = _classeseh;
                ComboWithTabOrder.ItemsSource = _taborderhandle;
			}
			else
				SpanPanel.Visibility = Visibility.Collapsed;

			// Nesting level. Seeker nestings, which hold search expressions, get a different
			// caption and colour.
			if (o is Nesting)
			{
				this.PropertyInfo.Text = "A Nesting level of the ViewModel ";
				this.PropertyInfo.Background = new SolidColorBrush(Colors.LightBlue); 
				if((o as Nesting).UsedForSeekerColumns)
				{
					this.PropertyInfo.Text = "Search Expressions - used to effectivly search the db";
					this.PropertyInfo.Background = new SolidColorBrush(Colors.LightSalmon); 
				}

				NestingPanel.Visibility = Visibility.Visible;
				NestingPanel.DataContext = possiblyARenderedTuple;
                ComboWithClassesForNesting.ItemsSource = _classesehNesting;
                CheckBoxAlwaysShowActions.IsChecked = GetAlwaysShowActionsOnViewModelClass(o as Nesting);
			}
			else
				NestingPanel.Visibility = Visibility.Collapsed;

			if (o is Column)
			{
				Column c = o as Column;
                // Seeker columns use their own panel. The other panel is hidden and unbound, so
                // only one column panel stays bound at a time.
                if (c.OwningNesting != null && c.OwningNesting.UsedForSeekerColumns)
                {
                    this.PropertyInfo.Text = "Search Expression Criteria - active criterias are intersected";
                    this.PropertyInfo.Background = new SolidColorBrush(Colors.LightSalmon);

                    SeekerColumnPanel.Visibility = Visibility.Visible;
                    ColumnPanel.Visibility = Visibility.Collapsed;
                    SeekerColumnPanel.DataContext = possiblyARenderedTuple;
                    ColumnPanel.DataContext = null;
                    this.PropertyInfo.Background = new SolidColorBrush(Colors.LightSalmon);
                }
                else
                {
                    this.PropertyInfo.Text = "ViewModel Column in Nested ViewModel class - self refers to result of Expression";
                    this.PropertyInfo.Background = new SolidColorBrush(Colors.LightBlue);
                    ColumnPanel.Visibility = Visibility.Visible;
                    SeekerColumnPanel.Visibility = Visibility.Collapsed;
                    ColumnPanel.DataContext = possiblyARenderedTuple;
                    SeekerColumnPanel.DataContext = null;
                }
				if(c.OwningNesting != null)
                {
                    if (ContextSwitch(c.OwningNesting))
					{
                        // Both handles are disabled while the root element, type name and
                        // expressions change together. The finally block re-enables them even if a
                        // step throws, and EnsureBindingList then rebuilds their lists.
                        _rhSelected.Enabled = false;
						_abstractactionshandle.Enabled = false;

						try
                        {
                            _rhSelected.StaticValueTypeName = "Nesting";
                            _rhSelected.SetElement(c.OwningNesting);
                            // From a nesting, self.Span reaches the owning span. Seeker nestings
                            // are left out, and the owning span is excluded from the mountable
                            // view models.
                            _nestingeh.Expression = "self.Span.Nesting->select(x|not x.UsedForSeekerColumns)->orderby(name)";
							_abstractactionshandle.Expression = "self.ActionsAvailableForActionButton->orderby(x|x.EffectiveSortOrder)";
                            _PossibleVMsToMounthandle.Expression = "Span.allinstances->reject(x|self.Span=x)->orderby(presentationName)";
						}
						finally
						{
							_rhSelected.RefreshTypeInfo();
							_rhSelected.Enabled = true;
							_abstractactionshandle.Enabled = true;
							int i=_rhSelected.List.Count;
						}
						_rhSelected.EnsureBindingList();
						_abstractactionshandle.EnsureBindingList();
                     }
				}
				// Runs after the nesting branch, so if both OwningNesting and Span are set, the
				// span context and caption are the ones that remain.
				if (c.Span != null)
				{
					this.PropertyInfo.Text = "ViewModel Column in Root ViewModel class - self refers to root object";
					this.PropertyInfo.Background = new SolidColorBrush(Colors.LightGreen);
					if (ContextSwitch(c.Span))
					{
						_rhSelected.Enabled = false;
						_abstractactionshandle.Enabled = false;

						try
						{
							_rhSelected.StaticValueTypeName = "Span";
							_rhSelected.SetElement(c.Span);
                            _nestingeh.Expression = "self.Nesting->select(x|not x.UsedForSeekerColumns)->orderby(name)";
                            _abstractactionshandle.Expression = "self.ActionsAvailableForActionButton->orderby(x|x.EffectiveSortOrder)";
                            _PossibleVMsToMounthandle.Expression = "Span.allinstances->reject(x|x=self)->orderby(presentationName)";
                        }
						finally
						{
							_rhSelected.RefreshTypeInfo();
							_rhSelected.Enabled = true;
							_abstractactionshandle.Enabled = true;
							int i=_rhSelected.List.Count;
						}
						_rhSelected.EnsureBindingList();
						_abstractactionshandle.EnsureBindingList();
					}
				}
                // The same expressions serve both contexts, because spans and nestings both have
                // OwnedColumns; they are evaluated against whatever _rhSelected now holds.
                _columnsForThisNestingOrSpan.Expression = "self.OwnedColumns->orderby(name)";
                _columnsThatAreActionsOnThisNestingOrSpan.Expression = "self.OwnedColumns->select(isAction)->orderby(name)";



                ComboWithNestings.ItemsSource = _nestingeh;
				ComboWithColumns.ItemsSource = _columnsForThisNestingOrSpan;
				cbRenderedByColum.ItemsSource = _columnsForThisNestingOrSpan;
				cbRendersAction.ItemsSource = _columnsThatAreActionsOnThisNestingOrSpan;

				// The combo stays disabled until the queued callback assigns its source and
				// enables it again.
				ComboWithMountableViewModels.IsEnabled = false;
                new DisplayQueueThis(() =>
                {
                    ComboWithMountableViewModels.ItemsSource = _PossibleVMsToMounthandle;
                    ComboWithMountableViewModels.IsEnabled = true;
                });
                

        
                ComboWithNullRowMode.ItemsSource = _nullrowmodehandle;

				ComboWithActions.ItemsSource = _abstractactionshandle;
				// SelectedValue binds to properties of the panel's DataContext, and updates on
				// every change instead of on focus loss.
				ComboWithActions.SetBinding(Selector.SelectedValueProperty, new Binding("ColumnForActionValue") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

				ComboAllGroupBoxes.ItemsSource = _allGroupBoxes;
				ComboAllGroupBoxes.SetBinding(Selector.SelectedValueProperty, new Binding("GroupBox") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

				if (c.PlacingContainer != null)
				{
					PlacingContainerPanelExtrasForColumn.DataContext = possiblyARenderedTuple;
					PlacingContainerPanelExtrasForColumn.Visibility = Visibility.Visible;
					SelfAlignItemCB.ItemsSource = _placingContainerAlignItem;
				}
				else
					PlacingContainerPanelExtrasForColumn.Visibility = Visibility.Collapsed;

				// Creating a nesting is offered only when the column refers to none and the last
				// error check recorded a result type to base it on.
				if (c.ReferedNesting == null && c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck != null)
                {
                    CreateNesting.IsEnabled = true;
                }
				else
				{
                    CreateNesting.IsEnabled = false;
                }

            }
			else
			{
				ColumnPanel.Visibility = Visibility.Collapsed;
                SeekerColumnPanel.Visibility = Visibility.Collapsed;
                PlacingContainerPanelExtrasForColumn.Visibility = Visibility.Collapsed;
            }

            if (o is PlacingContainer)
			{
				PlacingContainerPanel.Visibility = Visibility.Visible;
				PlacingContainerPanel.DataContext = possiblyARenderedTuple;
				PlacingContainerTypeCB.ItemsSource = _placingContainerType;
				PlacingContainerJustifyContentCB.ItemsSource = _placingContainerJustifyContent;
				PlacingContainerAlignItemCB.ItemsSource = _placingContainerAlignItem;
				PlacingContainerSelfAlignItemOnPCCB.ItemsSource = _placingContainerAlignItem;
				PlacingContainerAlignContentCB.ItemsSource = _placingContainerAlignContent;
			}
			else
			{
				PlacingContainerPanel.Visibility = Visibility.Collapsed;
				PlacingContainerPanel.DataContext = null;
			}
            // Non-ECO objects clear the selected node, which turns the buttons that read it into
            // no-ops.
            if (o is IEcoObject)
                _rhCurrentSelectedNode.SetElement((o as IEcoObject).AsIObject());
            else
            {
                _rhCurrentSelectedNode.SetElement(null);
            }
		}

		internal void ActionsDisplayOutdated()
		{
		}

		/// <summary>
		/// Refreshes only when the dragged object changes and is an element provider. The same
		/// object goes in as both arguments, so UpdateView unwraps it to its model object.
		/// </summary>
		internal void CurrentlyDragged(object currentlydragged, FrameworkElement frameworkElement)
		{
			var old = _currentlyDragged;
			_currentlyDragged = currentlydragged;
			if (old != _currentlyDragged && _currentlyDragged is IElementProvider)
			{
				var obj = _currentlyDragged;
				var oo = _currentlyDragged;
				this.UpdateView(ref obj, ref oo);
			}            
		}



        /// <summary>
        /// Opens the style picker for the selected node when it is a column.
        /// </summary>
        private void btnPickStyle_Click(object sender, RoutedEventArgs e)
        {
            var el = _rhCurrentSelectedNode.Element;
            if (el != null && el.AsObject is Column)
            {
                global::Modlr.Logic.ModlrLogic.ShowPickStyle(el.AsObject as Column);
            }
        }

        /// <summary>
        /// Creates a nesting from the column's last checked result type, adds it to the current
        /// span and links it to the column. Nothing happens if the column already refers to a
        /// nesting.
        /// </summary>
        private void CreateNesting_Click(object sender, RoutedEventArgs e)
        {
            var el = _rhCurrentSelectedNode.Element;
            if (el != null && el.AsObject is Column && CurrentSpan!=null)
            {
                Column c = el.AsObject as Column;
                if (c.ReferedNesting == null )
                {
                    if(c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck != null)
                    {
                        UmlRt.IClass ecoClass = c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck as UmlRt.IClass;
                        // For a collection result the element type is used, so a column returning
                        // many objects of a class gets a nesting of that class. If that type is
                        // not a class, the nesting is left without one.
                        if (c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is UmlRt.ICollectionType )
                        {
                            ecoClass = (c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck as UmlRt.ICollectionType).ElementType as UmlRt.IClass;
                        }
                        Nesting n = new Nesting(this.EcoSpace);
                        CurrentSpan.Nesting.Add(n);
                        if(ecoClass!=null)
                            n.Class = global::Modlr.Logic.ModlrLogic.FindClassFromName(this.EcoSpace as EcoModelLayerSpace, ecoClass.Name);
                        c.ReferedNesting = n;
                        // UniqifyName gets the base "Nesting", the column name and an extra
                        // condition built from the current span's id.
                        n.Name = global::Modlr.Logic.ModlrLogic.UniqifyName(this.EcoSpace, "Nesting", c.Name, " and (a.Span.id='" + CurrentSpan.id + "')");
                    }
                }
            }
        }
    }
}
