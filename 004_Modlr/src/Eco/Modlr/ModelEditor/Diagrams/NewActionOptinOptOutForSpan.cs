/*
 * Builds and rebuilds the WPF actions area for a Span: the actions that lead to the span, plus,
 * for the span and for each nesting that ShouldNestingShowActions accepts, the matching actions
 * laid out in two grid columns. Column 0 lists the actions that are in effect, grouped under
 * menu-group headers. Column 1 holds an expander per group that gathers the opted-out actions.
 * Before UpdateActionsArea builds anything, it hands the span to ActionOptOutLogic through
 * SetCurrentSpan, because the selection, opt-out lookup and conversion calls all run through that
 * helper. The buttons and links in the area keep only weak references to their model objects,
 * which the click handlers read back when they create actions, toggle opt-outs or open editors.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TelmeVan;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Modlr.ModelEditor.Logic;
using Modlr.Logic;
using static Modlr.Logic.GA;
using Modlr.ModelEditor;
using Eco.Modlr.ModelEditor.Properties;
using ModelElement = Eco.ModelLayer.ModelElement;

namespace Eco.Modlr.ModelEditor.Diagrams
{
        public class NewActionOptinOptOutForSpan
        {
                private Eco.Handles.EcoSpace _es;

                /// <summary>
                /// When true, the "actions leading here" section of each rebuild also gets the
                /// actions triangle drawn by NewActionHandling.
                /// </summary>
                private bool _addActionsTriangle;

                /// <summary>
                /// One context menu shared by every action link in the grid (assigned to
                /// tbact1.ContextMenu in DoActionGridRow), so the handler below reads the action
                /// from the element that opened it instead of fixing it at construction.
                /// </summary>
                private ContextMenu _theCopyContextMenu;

                /// <summary>
                /// Holds the current span and does the selecting, sorting, opt-out lookup and
                /// conversion; UpdateActionsArea must set its current span before any section is
                /// built.
                /// </summary>
                ActionOptOutLogic _actionOptOutLogic;  

                public NewActionOptinOptOutForSpan( Eco.Handles.EcoSpace es, bool addActionsTriangle ){
                        _es = es;
                        _addActionsTriangle = addActionsTriangle;

                        _actionOptOutLogic = new ActionOptOutLogic(es);                        

                        // Build add action context menu
                        _theCopyContextMenu = new ContextMenu();
                        // The menu is refilled on every open, because the action it targets
                        // depends on which link it was opened from.
                        _theCopyContextMenu.Opened += new RoutedEventHandler((s, e) =>
                        {                        
                                // DoActionGridRow sets each link's DataContext to its action,
                                // which is the value checked here; when no action is found the
                                // menu is left as it is.
                                FrameworkElement element = e.OriginalSource as FrameworkElement;
                                if (element != null && element.DataContext is AbstractAction)
                                {
                                        // Defaults to the helper's current span, which is the span
                                        // of the latest UpdateActionsArea; a ContextAction limited
                                        // with OnlyInThis uses that span or nesting instead.
                                        object onlyin = _actionOptOutLogic.CurrentSpan;
                                        AbstractAction action = (element.DataContext) as AbstractAction;
                                        if ((action) is ContextAction && ((action) as ContextAction).OnlyInThis != null) {
                                                onlyin = ((action) as ContextAction).OnlyInThis;
                                        }
                                        // The menu, the action as an IObject, the chosen scope
                                        // object, the model-layer space and the "ACTIONS" string
                                        // are passed to PopulateContextMenu on GA.Singleton.
                                        global::Modlr.Logic.GA.Singleton.PopulateContextMenu(_theCopyContextMenu, action.AsIObject(), 0, 0, onlyin, true, _es as Eco.ModelLayer.EcoModelLayerSpace, "ACTIONS", null, null);       
                                }
                        });
                }


		/// <summary>
		/// Passes the conversion to the helper, which acts on the span last given to
		/// SetCurrentSpan, not on a span passed in here.
		/// </summary>
		public void ConvertSpanAsOptInOrOptOut() 
                {
                        _actionOptOutLogic.ConvertSpanAsOptInOrOptOut();
                }
                

		/// <summary>
		/// Hands teardown to the helper created in the constructor; the field itself is not cleared
		/// here.
		/// </summary>
		public void TearDown() 
                {
                      _actionOptOutLogic.FreeAndNil();
                }

                /// <summary>
                /// True only while UpdateActionsArea runs; the finally block resets it even when
                /// building throws, so other code can tell a rebuild is in progress.
                /// </summary>
                public bool InsideUpdateActionsArea {get; private set;} = false;
                /// <summary>
                /// Works either on one grid (ActionsAreaGrid non-null, which takes priority) or on
                /// a dictionary of per-level grids keyed by Span or Nesting; with doTheWork false
                /// it only clears the children and updates the helper's current span, and the old
                /// RowDefinitions stay because PrepareGrid is not reached.
                /// </summary>
                public void UpdateActionsArea(Grid ActionsAreaGrid, Span CurrentSpan, bool doTheWork, Dictionary<object, ActionsPerLevel> ActionsPerLevel)
                {
                      InsideUpdateActionsArea = true;
                      try {


                        // Find relevant actions

                        // Either on grid single, or in each actionsperlevel
                        if (ActionsAreaGrid != null) {
                                // Single-grid mode: everything for the span and its nestings is
                                // rebuilt into this grid, so all old children go.
                                ActionsAreaGrid.Children.Clear();
                        }
                        else if (ActionsPerLevel != null){
                                // Per-level mode: each grid is emptied first, and then the entries
                                // that belong to another span are dropped from the dictionary
                                // itself.
                                foreach (var x in ActionsPerLevel.Values)
                                        x.Children.Clear();


                                // ToArray takes a snapshot, because removing from the Dictionary
                                // while enumerating it directly would throw; keys that are neither
                                // a Span nor a Nesting are kept.
                                foreach (var y in ActionsPerLevel.ToArray())
                                {
                                        // A Span key survives only when it is the current span,
                                        // and a Nesting key only when its OwningSpan is the
                                        // current span.
                                        if (y.Key is Span && y.Key != CurrentSpan){
                                                ActionsPerLevel.Remove(y.Key);
                                        }
                                        else if (y.Key is Nesting && !(((y.Key as Nesting)).OwningSpan == CurrentSpan)){
                                                ActionsPerLevel.Remove(y.Key);
                                        }
                                }
                        }                
                        // Must come before the sections are built; the helper's selection and the
                        // default opt-out checkbox's conversion both act on this span.
                        _actionOptOutLogic.SetCurrentSpan(CurrentSpan);

                        if (doTheWork) {
                                Span span = CurrentSpan;
                                if (span != null)
                                {
                                        // All ClassAction and ContextAction instances are fetched
                                        // once and reused for every section, instead of being
                                        // queried per span or nesting.
                                        var allclassactions = _es.GetExtentService().AllInstances<TelmeVan.ClassAction>();
                                        var allcontextactions = _es.GetExtentService().AllInstances<TelmeVan.ContextAction>();
                                        
                                        // Both row counters start at 1 because row 0 is taken by
                                        // the "actions leading here" section; DoActionSectionFor
                                        // advances them through ref.
                                        int col1_rowindex = 1;
                                        int col2_rowindex = 1;

                                        if (ActionsAreaGrid != null)
                                        {       
                                                // Resets rows and columns first;
                                                // DoActionsLeadingHereSection then adds row 0 and
                                                // the sections append rows after it.
                                                PrepareGrid(ActionsAreaGrid);
                                                DoActionsLeadingHereSection(span, ActionsAreaGrid);

                                                // The span and every accepted nesting share the one
                                                // grid and the running row counters, so each section
                                                // lands below the previous one with its own header
                                                // (skipHeader false).
                                                DoActionSectionFor(span, allclassactions, allcontextactions, ref col1_rowindex, ref col2_rowindex, ActionsAreaGrid, false);
                                                
                                                foreach (Nesting n in span.Nesting)
                                                {	
                                                        if (ActionOptOutLogic.ShouldNestingShowActions(n)) 
                                                                DoActionSectionFor(n, allclassactions, allcontextactions, ref col1_rowindex, ref col2_rowindex, ActionsAreaGrid, false);
                                                }
                                        }                        
                                        else if (ActionsPerLevel != null)
                                        {
                                                ActionsPerLevel aplspan;
                                                // A span with no grid in the dictionary gets no
                                                // section, but its nestings are still handled below.
                                                if (ActionsPerLevel.TryGetValue(span, out aplspan))
                                                {
                                                        PrepareGrid(aplspan);
                                                        DoActionsLeadingHereSection(span, aplspan);
                                                        // Reset to 1 for the span's own grid, with row 0
                                                        // holding the leading-here section; the header is
                                                        // skipped because each level has its own grid.
                                                        col1_rowindex =1;
                                                        col2_rowindex =1;
                                                        DoActionSectionFor(span, allclassactions, allcontextactions, ref col1_rowindex, ref col2_rowindex, aplspan, true);
                                                }

                                                // A nesting is drawn only when it has its own grid
                                                // in the dictionary and the helper says it should
                                                // show actions; any other nesting grid stays empty
                                                // after the clearing above.
                                                foreach (Nesting n in span.Nesting)
                                                {	
                                                        if (ActionsPerLevel.TryGetValue(n, out aplspan))
                                                        {       
                                                                if (ActionOptOutLogic.ShouldNestingShowActions(n))
                                                                {
                                                                        // Nesting grids have no leading-here section, so
                                                                        // their counters start at 0.
                                                                        col1_rowindex = 0;
                                                                        col2_rowindex = 0;
                                                                        PrepareGrid(aplspan);
                                                                        DoActionSectionFor(n, allclassactions, allcontextactions, ref col1_rowindex, ref col2_rowindex, aplspan, true);
                                                                }
                                                        }
                                                }		
                                        }		
                                }
                        }
                      }
                      finally {
                      InsideUpdateActionsArea = false; 
                      }
                }


                                




                /// <summary>
                /// Builds row 0 of the grid, which spans both columns: a title with the default
                /// opt-out checkbox, three buttons that create show actions for this span, and then
                /// one link per action in span.ShowByActions.
                /// </summary>
                private void DoActionsLeadingHereSection(Span span, Grid ActionsAreaGrid) 
                {
                        StackPanel sp =  new StackPanel();
                        StackPanel sp0 =  new StackPanel() { Orientation = Orientation.Horizontal};
                        sp0.Children.Add(new TextBlock() { Text="Actions leading here", FontWeight = FontWeights.Bold });

                        CheckBox cb1 = new CheckBox() {Content="Default Opt-out", VerticalAlignment=VerticalAlignment.Center, VerticalContentAlignment=VerticalAlignment.Center, Margin = new Thickness(10, 0, 0,0) };
			// OneWay binding: checked means span.ActionsAreOptInNotOptOut is true, so actions must
			// be opted in, which is what the checkbox label calls default opt-out. A click only
			// flips the visual state, so the handler restores it from the model.
			cb1.SetBinding(ToggleButton.IsCheckedProperty, new Binding(@"ActionsAreOptInNotOptOut") { Mode = BindingMode.OneWay });
                        cb1.DataContext = span;
                        // Wired to Click rather than Checked, so the confirmation appears only on
                        // user clicks and not when the binding sets the value.
                        cb1.Click += new RoutedEventHandler(CbDefaultOptOut_Checked);
                        sp0.Children.Add(cb1);        
                        
                        sp.Children.Add(sp0);


                        StackPanel sp1 =  new StackPanel() { Orientation = Orientation.Horizontal};
                        sp.Children.Add(sp1);

                        // Each button carries the span as its DataContext; the TextBlock used as
                        // content inherits it, so a click on the text still resolves the span in
                        // the handler.
                        Button bCreateNewClassActionForShow = new Button() { FontSize=9, Content=new TextBlock() { Text="Class Action for show" }};
                        bCreateNewClassActionForShow.Click += new RoutedEventHandler(CreateAction_ClassActionForShow);
                        bCreateNewClassActionForShow.DataContext = span;

                        Button bCreateNewGlobalActionForShow = new Button() { FontSize=9, Content=new TextBlock() { Text="Global Action for show" }};
                        bCreateNewGlobalActionForShow.Click += new RoutedEventHandler(CreateAction_GlobalActionForShow);
                        bCreateNewGlobalActionForShow.DataContext = span;

                        Button bCreateNewGlobalActionCreate = new Button() { FontSize=9, Content=new TextBlock() { Text="Global Action + Create" }};
                        bCreateNewGlobalActionCreate.Click += new RoutedEventHandler(CreateAction_GlobalActionCreate);
                        bCreateNewGlobalActionCreate.DataContext = span;

                        sp1.Children.Add(bCreateNewClassActionForShow);
                        sp1.Children.Add(bCreateNewGlobalActionForShow);
                        sp1.Children.Add(bCreateNewGlobalActionCreate);

                        sp.Margin = new Thickness(0, 0, 0, 10);

                        ActionsAreaGrid.Children.Add(sp);
                        // PrepareGrid has just cleared the rows, so this auto-height row becomes
                        // row 0.
                        ActionsAreaGrid.RowDefinitions.Add(new RowDefinition () { Height = new GridLength(0, GridUnitType.Auto) });
                        System.Windows.Controls.Grid.SetRow(sp, 0);
                        System.Windows.Controls.Grid.SetColumnSpan(sp, 2);


                        // Actions-showing-up-here
                        foreach (AbstractAction act in span.ShowByActions)            
                        {
                                // These links go into the stack panel, so they all stay within row
                                // 0 and take no grid rows of their own.
                                DoOneActionLeadingHereRow(act, sp);
                        }

                        // The triangle is added to the same grid; the 12.0 argument is passed
                        // through unchanged.
                        if (_addActionsTriangle) 
				NewActionHandling.SetUpActionsTriangle(ActionsAreaGrid, span, 12.0);
                                
                }

                void CbDefaultOptOut_Checked(object sender, RoutedEventArgs e)
                {
                        e.Handled = true; // and ignore it, it is just multiplexed onto the grid above us

                        // The conversion runs only on OK; on Cancel nothing changes in the model,
                        // and the refresh below puts the checkbox back to the model value.
                        if (MessageBox.Show("When default Opt-out is TRUE new class-actions will be opted out until explicitly opted-in in this ViewModel (aka Stable, good for keeping status quo) \r\n\r\nWhen default Opt-out is FALSE matching class-actions will be available until explicitly opted-out (aka Dynamic, good to maximize action access). ", "Info", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                                _actionOptOutLogic.ConvertSpanAsOptInOrOptOut();
                        }

                        // Make sure UI is refreshed correctly
                        if (sender is CheckBox)
                                ((sender as CheckBox)).GetBindingExpression(ToggleButton.IsCheckedProperty)?.UpdateTarget();
                }      



                /// <summary>
                /// Two star columns of equal width: column 0 for actions in effect, column 1 for
                /// the opt-out expanders. Rows are rebuilt from nothing by the caller.
                /// </summary>
                private static void PrepareGrid(Grid ActionsAreaGrid)
                {
                        ActionsAreaGrid.RowDefinitions.Clear();
                        ActionsAreaGrid.ColumnDefinitions.Clear();
                        ActionsAreaGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        ActionsAreaGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }


                /// <summary>
                /// Creates a ClassAction on the span's class that opens this span, with root "self"
                /// and enabled when self is not null. For a span named "Customer" the name becomes
                /// "ShowCustomer". Nothing is redrawn here.
                /// </summary>
                private void CreateAction_ClassActionForShow(object sender, RoutedEventArgs e){
                        var span = (e.OriginalSource as FrameworkElement).DataContext as Span;
                        if (span != null){
                                // New actions are created in the space returned by
                                // GA.Singleton.GetCurrentEcoSpace, not in _es.
                                var ca = new ClassAction(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                ca.ClassToPerformActionOn = span.Class;
                                ca.BringUpViewModel = span;
                                ca.Name = "Show" + span.Name;
                                ca.ViewModelRootObjectExpression = @"self";
                                ca.EnableExpression = @"not self.isnull";
                        }
                }
          
                /// <summary>
                /// Creates a GlobalAction that opens this span, named "Show" plus the span name; no
                /// root expression is set.
                /// </summary>
                private void CreateAction_GlobalActionForShow(object sender, RoutedEventArgs e){
                        var span = (e.OriginalSource as FrameworkElement).DataContext as Span;
                        if (span != null){
                                var ga = new GlobalAction(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                ga.BringUpViewModel = span;
                                ga.Name = "Show" + span.Name;
                        }
                }
                /// <summary>
                /// For a span on class "Order" this creates "CreateOrderAndShow", whose root
                /// expression "Order.Create" makes a new object for the span to show.
                /// </summary>
                private void CreateAction_GlobalActionCreate(object sender, RoutedEventArgs e){
                        var span = (e.OriginalSource as FrameworkElement).DataContext as Span;
                        if (span != null){
                                var ga = new GlobalAction(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                ga.BringUpViewModel = span;
                                ga.Name = "Create"+span.Class.Name + "AndShow";
                                ga.ViewModelRootObjectExpression = span.Class.Name + @".Create";
                        }
                }


                /// <summary>
                /// The button's DataContext is the span or nesting its section was built for; the
                /// new ContextAction belongs to the owning span and is limited to that element
                /// through OnlyInThis.
                /// </summary>
                private void CreateAction_ViewModelActionHere(object sender, RoutedEventArgs e){
                        var span = (e.OriginalSource as FrameworkElement).DataContext as SpanNestingBase;
                        if (span != null){     
                                var viewmodelspan = span.OwningSpan;
                                var ca = new ContextAction(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                ca.ViewModelContext = viewmodelspan;
                                ca.OnlyInThis = span;
                                ca.Name = "<New ViewModel Action>";
                                var act = ca;

                                // Without this step, a new action in an opt-in span would land
                                // straight in the opted-out list.
                                CheckInvertedOptInOptOut(act, span);
                        }
                }
                
                /// <summary>
                /// Targets ClassDerived of the span or nesting, so an action added under a nesting
                /// is on that nesting's class.
                /// </summary>
                private void CreateAction_ClassActionHere(object sender, RoutedEventArgs e){
                        var span = (e.OriginalSource as FrameworkElement).DataContext as SpanNestingBase;
                        if (span != null){     
                                var ca = new ClassAction(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                ca.ClassToPerformActionOn = span.ClassDerived;
                                ca.Name = "<New ClassAction>";
                                var act = ca;

                                CheckInvertedOptInOptOut(act, span);
                        }
                }
                

                /// <summary>
                /// In a span with ActionsAreOptInNotOptOut, DoActionSectionFor treats an action as
                /// in effect only when an opt-out record exists for it. Creating the record here
                /// therefore makes the new action appear opted in. In opt-out mode nothing is
                /// created, so the action is in effect by default.
                /// </summary>
                private void CheckInvertedOptInOptOut(AbstractAction ca, SpanNestingBase spb)
                {
                        // Nothing happens when there is no owning span, or when the owning span is
                        // in default opt-in mode.
                        if (spb.OwningSpan != null && spb.OwningSpan.ActionsAreOptInNotOptOut){
                                if (spb is Nesting)
                                {
                                        var oa = new OptOutActionInNesting(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                        oa.Nesting = spb as Nesting;
                                        oa.AbstractAction = ca;
                                }       
                                else 
                                if (spb is Span){
                                        var oa = new OptOutActionInSpan(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
                                        oa.Span = spb as Span;
                                        oa.AbstractAction = ca;
                                }
                        }
                }

                /// <summary>
                /// Adds one link for an action that brings up this span, as scope prefix, menu
                /// group, "/", name and display mode.
                /// </summary>
                private void DoOneActionLeadingHereRow(AbstractAction act, StackPanel actionsLeadingHereSP)
                {
                        TextBlock tbact = new TextBlock();
                        string on = "";
                        // "VM:" marks a ContextAction's view model and "CL:" a ClassAction's
                        // class; the ClassAction check runs second, so its prefix wins if both
                        // apply.
                        if (act is ContextAction && ((act as ContextAction).ViewModelContext != null))
                                on = "VM:" + (act as ContextAction).ViewModelContext.Name + " ";
                        if (act is ClassAction && (act as ClassAction).ClassToPerformActionOn != null) 
                                on = "CL:" + (act as ClassAction).ClassToPerformActionOn.Name + " ";
                        

                        string viewModelIsPopUpOrModal = "";
                        // Modal is checked last, so an action that is both popup and modal shows "
                        // (as modal)".
                        if (act.ViewModelIsPopUp)
                                viewModelIsPopUpOrModal = " (as popup)";
                        if (act.ViewModelIsModal)
                                viewModelIsPopUpOrModal = " (as modal)";

                        // For a ClassAction on Customer in group "Edit" named "ShowCustomer" that
                        // is modal, this gives "CL:Customer Edit/ShowCustomer (as modal)"; with no
                        // menu group it gives "CL:Customer /ShowCustomer".
                        tbact.Text = on + (act.MenuGroup != null ? act.MenuGroup.Name : "") + "/" + act.Name + viewModelIsPopUpOrModal;

                        // A WeakReference keeps the link from holding the action alive; the click
                        // handler reads Target and may get null.
                        tbact.Tag = new WeakReference(act);
                        tbact.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(tb1_MouseLeftButtonDown);                         
                        tbact.Foreground = new SolidColorBrush(Colors.Blue);
                        tbact.TextDecorations.Add(TextDecorations.Underline);
                        actionsLeadingHereSP.Children.Add(tbact);
                }


                /// <summary>
                /// Raised with the clicked AbstractAction as sender (null if it has been collected)
                /// and empty args.
                /// </summary>
                public event EventHandler<EventArgs> OnActionSelected;

                /// <summary> When one action has been single-clicked set current item as the target of the actioneditor. </summary>
                private void tb1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
                {
                        // Runs on every left press, including the first press of a double click,
                        // because this is the Preview event.
                        if (OnActionSelected != null){
                                OnActionSelected(((sender as TextBlock).Tag as WeakReference).Target as AbstractAction, EventArgs.Empty);
                        }

                        // A second press also opens the action editor, and marking it handled
                        // stops that press from going further.
                        if (e.ClickCount == 2){
                                e.Handled = true;
				ModlrLogic.ShowActionEditorForAction(_es,
					((sender as TextBlock).Tag as WeakReference).Target as AbstractAction);
                        }
                }



                // Create action section
                private void DoActionSectionFor(SpanNestingBase spanOrNesting, IList<ClassAction> classactions, IList<ContextAction> contextactions,
                        ref int col1rowindex, ref int col2rowindex, Grid ActionsAreaGrid, bool skipHeader)
                {
                        // Selection and sorting come first. The grouping loop below starts a new
                        // menu-group header each time the group name changes, so the order left by
                        // SortSelectedActions decides how groups split.
                        var actionstoShow = _actionOptOutLogic.SelectActionsForOneViewModelClass(spanOrNesting, classactions, contextactions);                        
                        _actionOptOutLogic.SortSelectedActions(actionstoShow);
                        // In opt-out mode a key in this dictionary means the action is opted out;
                        // in opt-in mode it means the action is opted in (see the inversion
                        // below).
                        var dictionaryOfOptOuts = _actionOptOutLogic.GetOptOutDictionaryForActions(spanOrNesting, actionstoShow);

                        // The header is the Presentation tagged value, or the element's name when
                        // that is empty; it stays "" when skipHeader is set.
                        var tbhead1 = "";
                        if (!skipHeader){
                                if (spanOrNesting is Span){
                                        tbhead1 = (spanOrNesting as Span).GetTaggedValue(EcoTaggedValues.Presentation.Tag);
                                        if (string.IsNullOrEmpty(tbhead1)) tbhead1 = (spanOrNesting as Span).Name;
                                }
                                else{
                                        tbhead1 = (spanOrNesting as Nesting).GetTaggedValue(EcoTaggedValues.Presentation.Tag);
                                        if (string.IsNullOrEmpty(tbhead1)) tbhead1 = (spanOrNesting as Nesting).Name;
                                }
                        }

                        // Reserves a row in column 0 for the "Class Action" and "ViewModel Action"
                        // buttons, which carry spanOrNesting as DataContext for the Here handlers.
                        ++col1rowindex;
                        AddRowInActionGrid(col1rowindex, col2rowindex, ActionsAreaGrid);
                        
                        StackPanel sp1 =  new StackPanel() { Orientation = Orientation.Horizontal};
                        ActionsAreaGrid.Children.Add(sp1);
                        System.Windows.Controls.Grid.SetRow(sp1, col1rowindex);

                        Button bCreateNewClassAction = new Button() { FontSize=9, Content=new TextBlock() { Text="Class Action" }};
                        bCreateNewClassAction.Click += new RoutedEventHandler(CreateAction_ClassActionHere);
                        bCreateNewClassAction.DataContext = spanOrNesting;

                        Button bCreateNewViewmodelAction = new Button() { FontSize=9, Content=new TextBlock() { Text="ViewModel Action" }};
                        bCreateNewViewmodelAction.Click += new RoutedEventHandler(CreateAction_ViewModelActionHere);
                        bCreateNewViewmodelAction.DataContext = spanOrNesting;
                    
                        sp1.Children.Add(bCreateNewClassAction);
                        sp1.Children.Add(bCreateNewViewmodelAction);


                        // With a header, one more row is skipped before the header row that
                        // DoActionGridRow adds next.
                        if (!skipHeader){
                                col1rowindex++;
                                AddRowInActionGrid(col1rowindex, col2rowindex, ActionsAreaGrid);
                        }

                        // This first expander collects opt-outs for actions with no menu group:
                        // lastmenugroup starts as "", so those actions start no header of their
                        // own.
                        var expander = new Expander() { Content = new StackPanel() { } };

			// Empty menugroup
                        DoActionGridRow(
                                null, true, 1, tbhead1, "",
                                ref col1rowindex, ref col2rowindex, null,
                                expander, ActionsAreaGrid);

                        // Also called with tbhead1 "" under skipHeader; DoActionGridRow then adds
                        // no text but still advances both columns and places the expander.
                        string lastmenugroup = "";
			foreach (AbstractAction action in actionstoShow){
				string actionmenugroup = "";
				if (action.MenuGroup != null)
					actionmenugroup = action.MenuGroup.Name;

                                // A change of group name gives a level-2 header with a new
                                // expander, and later opt-outs go there. If the same group comes
                                // back after another one, it gets a second header and expander.
                                if (actionmenugroup != lastmenugroup){
                                        expander = new Expander() { Content = new StackPanel() { } };
                                        DoActionGridRow(
                                                null, true, 2, actionmenugroup, "",
                                                ref col1rowindex, ref col2rowindex, null,
                                                expander, ActionsAreaGrid);
                                        lastmenugroup = actionmenugroup;
                                }

                                // Opt-out mode: listed in the dictionary means opted out. Opt-in
                                // mode (next branch): not listed means opted out.
                                bool isoptout = dictionaryOfOptOuts.ContainsKey(action);
                                if (spanOrNesting.OwningSpan != null && spanOrNesting.OwningSpan.ActionsAreOptInNotOptOut){
                                        isoptout = !dictionaryOfOptOuts.ContainsKey(action);
                                }


                                // Opted-out actions go through col2 into the current group's
                                // expander in column 1; the others are placed as links in column
                                // 0.
                                if (isoptout) 
                                {
                                        DoActionGridRow(
                                                spanOrNesting, false, 0, "", action.Name,
                                                ref col1rowindex, ref col2rowindex, action,
                                                expander, ActionsAreaGrid);
                                }
                                else 
                                {
                                        DoActionGridRow(
                                                spanOrNesting, false, 0, action.Name, "",
                                                ref col1rowindex, ref col2rowindex, action,
                                                expander, ActionsAreaGrid);
                                }
			}
                }

                /// <summary>
                /// Adds at most one row per call, capped at 23 high, and only when either column's
                /// index has reached past the last row. Callers therefore advance each index by at
                /// most one between calls.
                /// </summary>
                private static void AddRowInActionGrid(int col1rowindex, int col2rowindex, Grid ActionsAreaGrid)
                {
                        if (col1rowindex >= ActionsAreaGrid.RowDefinitions.Count ||
                                col2rowindex >= ActionsAreaGrid.RowDefinitions.Count)
                        {
                                ActionsAreaGrid.RowDefinitions.Add(new RowDefinition() { MaxHeight = 23 });
                        }
                }

                /// <summary>
                /// Places one header or action row. col1 text goes into grid column 0; col2 text,
                /// for non-header action rows only, goes into the expander in column 1. Each column
                /// keeps its own row index, so the two lists grow independently and are realigned
                /// at each header.
                /// </summary>
                void DoActionGridRow(object spanOrNesting, bool isHeader, int headerlevel, string col1, string col2,
                        ref int col1rowindex, ref int col2rowindex, AbstractAction act, Expander collectOptOutExpander, Grid ActionsAreaGrid)
                {
                        // The icon brush is loaded once and kept in the field.
                        // AddTargetVMNavButton is only called further down in this method, so the
                        // brush always exists when that button is built.
                        if (_viewModelImageBrush == null)
                        {
                                BitmapImage src = new BitmapImage();
                                src.BeginInit();
                                src.UriSource = new Uri(@"pack://application:,,,/Eco.Modlr.ModelEditor;component/Diagrams/NewImages/viewmodel.ico");  //BEWARE of pack path verbatim
                                src.EndInit();
                                _viewModelImageBrush = new ImageBrush(src);
                        }

                        // A column's index advances only when something is put in that column; a
                        // header advances both.
                        if (isHeader || !string.IsNullOrEmpty(col1)) 
                                ++ col1rowindex;
                        if (isHeader || !string.IsNullOrEmpty(col2))  
                                ++ col2rowindex;

                        AddRowInActionGrid(col1rowindex, col2rowindex, ActionsAreaGrid);               
                        // The row that was added, or the existing last row, becomes the header's
                        // row.
                        int rowindex = ActionsAreaGrid.RowDefinitions.Count-1;

                        // Headers snap both indices to the last row. For example, col1 at 5 and
                        // col2 at 2 become 6 and 3, a row is added if needed, and both are set to
                        // its index, so the next group starts level in both columns.
                        if (isHeader){
                                col1rowindex = rowindex;
                                col2rowindex = rowindex;
                        }

                        if (col1 != "")
                        {
                                var sp1 =  new StackPanel() { Orientation = Orientation.Horizontal};
                                var tbact1 = new TextBlock() {Text=col1};

                                // Header levels 0, 1 and 2 indent by 0, 3 and 6; action rows
                                // indent by 9, so an action sits under its group header.
                                if (isHeader)       
                                {
                                        switch (headerlevel){
                                                case 0: sp1.Margin = new Thickness(0,3,0,0); break;
                                                case 1: sp1.Margin = new Thickness(3,3,0,0); break;
                                                case 2: sp1.Margin = new Thickness(6,0,0,0); break;
                                        }
                                        
                                        tbact1.Foreground = new SolidColorBrush(Colors.Black);
                                        tbact1.FontWeight = FontWeights.Bold;
                                }
                                else
                                        sp1.Margin = new Thickness(9,0,0,0);

                                ActionsAreaGrid.Children.Add(sp1);
                                System.Windows.Controls.Grid.SetRow(sp1, col1rowindex);


                                // Action rows become links; a non-action row with col1 text is
                                // added as plain text.
                                if (act != null)
                                {
                                        sp1.MaxHeight = 23;

                                        tbact1.Tag = new WeakReference(act);
                                        tbact1.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(tb1_MouseLeftButtonDown);                         
                                        tbact1.Foreground = new SolidColorBrush(Colors.Blue);
                                                tbact1.TextDecorations.Add(TextDecorations.Underline);
                                        sp1.Children.Add( tbact1);

                                        // The shared menu reads this DataContext in its Opened
                                        // handler to find the action.
                                        tbact1.ContextMenu = _theCopyContextMenu;
                                        tbact1.DataContext = act;

                                        AddTargetVMNavButton(act, sp1);

                                        // Only ClassActions with a class get an opt-out button
                                        // here, while every entry in the opt-out list gets an
                                        // opt-in button below. Both kinds of row append the class
                                        // name, for example " (Customer)".
                                        if (act is ClassAction && (act as ClassAction).ClassToPerformActionOn != null)
                                        {
                                                Button bOptOut = new Button() { Content = new TextBlock() { Text = "opt-out" } };
                                                bOptOut.Tag = new NewActionOptinOptOutForSpan.OptButtonArgs() {Action = new WeakReference(act), SpanOrNesting = new WeakReference(spanOrNesting)};
                                                bOptOut.Click += new RoutedEventHandler(b_optOutAction_Click);
                                                sp1.Children.Add(bOptOut);

                                                TextBlock tb = new TextBlock();
                                                tb.Text = tb.Text + " (" + (act as ClassAction).ClassToPerformActionOn.Name+")";
                                                sp1.Children.Add(tb);
                                        }
                                }
                                else
                                        sp1.Children.Add(tbact1);
                        }

                        // The entry is added only to the expander's stack panel, never to the grid
                        // directly, so opt-outs take their vertical space from the expander's row
                        // span.
                        if (col2 != "" && !isHeader && act != null && collectOptOutExpander != null)
                        {
                                var sp1 =  new StackPanel() { Orientation = Orientation.Horizontal};
                                var tbact1 = new TextBlock() {Text=col2};
                                sp1.Margin = new Thickness(12,0,0,0);

                                if (act != null && collectOptOutExpander != null)
                                {
                                        sp1.MaxHeight = 23;

                                        // The button's args hold weak references to the action and
                                        // to the span or nesting, which the click handler later
                                        // turns back into Span or Nesting.
                                        Button bOptIn = new Button() { Content = new TextBlock() { Text = "opt-in" } };
                                        bOptIn.Tag = new NewActionOptinOptOutForSpan.OptButtonArgs() {Action = new WeakReference(act), SpanOrNesting = new WeakReference(spanOrNesting)};
                                        bOptIn.Click += new RoutedEventHandler(b_optInAction_Click);

                                        sp1.Children.Add(bOptIn);

                                        tbact1.Tag = new WeakReference(act);
                                        tbact1.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(tb1_MouseLeftButtonDown);                         
                                        tbact1.Foreground = new SolidColorBrush(Colors.Blue);
                                        tbact1.TextDecorations.Add(TextDecorations.Underline);
                                       
                                        sp1.Children.Add( tbact1);

                                        AddTargetVMNavButton(act, sp1);

                                        if (act is ClassAction && (act as ClassAction).ClassToPerformActionOn != null)
                                        {
                                                TextBlock tb = new TextBlock();
                                                tb.Text = tb.Text + " (" + (act as ClassAction).ClassToPerformActionOn.Name+")";
                                                sp1.Children.Add(tb);
                                        }

                                        // Added to expander and to grid
                                        (collectOptOutExpander.Content as StackPanel).Children.Add(sp1);    
                                        // Stretches the expander from its own row down to the
                                        // current opt-out row. An expander at row 3 with
                                        // col2rowindex 5 gets a row span of 3.
                                        System.Windows.Controls.Grid.SetRowSpan(collectOptOutExpander, 1 + col2rowindex - System.Windows.Controls.Grid.GetRow(collectOptOutExpander));

                                        // The expander was hidden when its header placed it; the
                                        // first opt-out shows it, and the header counts the
                                        // entries, for example "2 optouts".
                                        collectOptOutExpander.Visibility = Visibility.Visible;
                                        collectOptOutExpander.Header = (collectOptOutExpander.Content as StackPanel).Children.Count.ToString() + @" optouts";
                                }
                        }
                        else if (isHeader){
                                // Header branch: places a new, hidden expander in column 1 on the
                                // header's row. This is the only place an expander enters the
                                // grid.
                                if (collectOptOutExpander == null) return;

                                collectOptOutExpander.Header = col2;
                                // It stays hidden while it is empty; DoActionGridRow shows it when
                                // the first opt-out is added.
                                collectOptOutExpander.Visibility = Visibility.Hidden;

                                ActionsAreaGrid.Children.Add(collectOptOutExpander);    
                                System.Windows.Controls.Grid.SetColumn(collectOptOutExpander, 1);
                                System.Windows.Controls.Grid.SetRow(collectOptOutExpander, col2rowindex);
                        }
                }


                /// <summary>
                /// Created lazily by the first DoActionGridRow call and shared by every navigation
                /// button this instance makes.
                /// </summary>
                System.Windows.Media.ImageBrush _viewModelImageBrush;
                /// <summary>
                /// Adds a small icon button only for actions that bring up a view model; its args
                /// carry only the action, and SpanOrNesting stays null.
                /// </summary>
                private void AddTargetVMNavButton(AbstractAction act, StackPanel sp1)
                {
                        if (act.BringUpViewModel != null){
                                
                                // Uses _viewModelImageBrush, which is already set because this
                                // method is only called after the lazy load in DoActionGridRow.
                                Button bShowTargetViewmodel = new Button() {Content = new Grid() { Width = 10, Height=10, Background = _viewModelImageBrush} };
                                bShowTargetViewmodel.Tag = new NewActionOptinOptOutForSpan.OptButtonArgs() {Action = new WeakReference(act)};
                                bShowTargetViewmodel.Click += new RoutedEventHandler(b_ShowTargetViewModel_Click);
                                sp1.Children.Add(bShowTargetViewmodel); 
                        }               
                }

                /// <summary>
                /// Reads BringUpViewModel again at click time, so a change made after the grid was
                /// built is honoured; nothing happens if the action has been collected or no longer
                /// brings up a view model.
                /// </summary>
                private void b_ShowTargetViewModel_Click(object sender, RoutedEventArgs e)
                {
                        var args = (sender as Button).Tag as NewActionOptinOptOutForSpan.OptButtonArgs;
                        if (args.Action.Target != null)
                        {
                                var vm = ((args.Action.Target as AbstractAction).BringUpViewModel);
                                if (vm != null)
                                {
                                        // With either Ctrl key held, ShowViewModelEditorDuplicate
                                        // is used; otherwise ShowViewModelEditor is called with an
                                        // empty string.
                                        if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                                        {
                                                ModlrLogic.ShowViewModelEditorDuplicate(vm);
                                                e.Handled = true;
                                        }
                                        else {
                                                ModlrLogic.ShowViewModelEditor(vm, "");                        
                                                e.Handled = true;
                                        }
                                }
		        }
                }

                /// <summary>
                /// Tag payload for the opt-in, opt-out and navigation buttons; both fields are
                /// weak, so the buttons do not keep model objects alive.
                /// </summary>
                internal class OptButtonArgs
                {
                        internal WeakReference SpanOrNesting;
                        internal WeakReference Action;
                }
                

                /// <summary>
                /// Passes the target both as Span and as Nesting, so whichever cast applies is
                /// non-null; true marks opting out. The grid is not redrawn in this handler.
                /// </summary>
                private void b_optOutAction_Click(object sender, RoutedEventArgs e)
                {
                        var args = (sender as Button).Tag as NewActionOptinOptOutForSpan.OptButtonArgs;
                        _actionOptOutLogic.ActOnOptOutAction(
                                args.SpanOrNesting.Target as Span, 
                                args.SpanOrNesting.Target as Nesting, 
                                args.Action.Target as AbstractAction, true, null);
	        }

                /// <summary>
                /// Same call as the opt-out handler, with false for opting the action back in.
                /// </summary>
                private void b_optInAction_Click(object sender, RoutedEventArgs e)
                {
                        var args = (sender as Button).Tag as NewActionOptinOptOutForSpan.OptButtonArgs;
                        _actionOptOutLogic.ActOnOptOutAction(
                                args.SpanOrNesting.Target as Span, 
                                args.SpanOrNesting.Target as Nesting, 
                                args.Action.Target as AbstractAction, false, null);
	        }


        }
}
