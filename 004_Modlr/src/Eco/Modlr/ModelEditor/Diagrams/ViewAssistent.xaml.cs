/*
 * A popup assistant that hosts six view-model panels, which all share the current Span in the OCL
 * variable vVM and the current Column in vCol. Depending on what kind of column it is given, it
 * shows some of the panels. It also intercepts named view-model actions and switches the layout to
 * an embedded creation pane. Init builds the popup and connects OnSelectSpanSuggestion to a
 * reference handle. Open places and shows the popup, then pushes the span and column into every
 * panel. A change to the main panel's vVM raises OnSelectSpanSuggestion through _subs, so Init
 * must run before Open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Eco.ModelLayer;
using TelmeVan;
using Column = TelmeVan.Column;
using System.Windows.Controls.Primitives;
using Eco.Handles;
using Eco.Modlr.ModelEditor.NoUI;
using Modlr.Logic;
using Eco.ViewModel.Runtime;
using Eco.Subscription;
using Eco.ObjectRepresentation;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    /// <summary>
    /// Interaction logic for ViewAssistent.xaml
    /// 
    /// </summary>
    public partial class ViewAssistent : UserControl
    {
        /// <summary>
        /// Receives value-change notifications for the main panel's vVM and turns each one into a
        /// SignalVMChange call.
        /// </summary>
        EventSubscriber _subs;
        /// <summary>
        /// The creation pane, which sits inside SubGrid; every Init… call in the action handlers is
        /// made on this one instance.
        /// </summary>
        ViewAssistentCreate _ViewAssistentCreate;
        /// <summary>
        /// Created in Init and dereferenced in Open, so Open must not be called before Init.
        /// </summary>
        Popup _popup;
        public ViewAssistent()
        {
            InitializeComponent();
            string resourceInfo = "";
            // Assigning Resources replaces the control's whole resource dictionary with the one
            // ModlrLogic returns.
            this.Resources = ModlrLogic.GetResourceDictionaryForMaterialDesign(ref resourceInfo, true);

            // All six panels are bound to the same current EcoSpace before any of their OCL
            // variables are read further down.
            ViewAssistentVM.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMCombo.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMGrid.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMSimple.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMAction.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMViewInView.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());

            // The width is taken from the main panel; a height of NaN means WPF sizes the height
            // to the content, and Open copies both values to the popup.
            this.Width = ViewAssistentVM.Width;
            this.Height = double.NaN;

            _subs =new EventSubscriber();
            // The signal is wrapped in DisplayQueueThis instead of being raised inside the
            // notification callback itself.
            _subs.Receive += (s, e) =>
            {
                new DisplayQueueThis(() => {
                    SignalVMChange();
                });
            };
            ((IElementProvider)ViewAssistentVM.ViewModel.GetOclVariableValueFromName("vVM")).Element.SubscribeToValue(_subs.AsISubscriber);

            if (_ViewAssistentCreate == null)
            {
                _ViewAssistentCreate = new ViewAssistentCreate();
                SubGrid.Children.Add(_ViewAssistentCreate);
                // Going back from the creation pane restores the panel layout.
                _ViewAssistentCreate.OnBack += (s, e) =>
                {
                    this.HideCreatePart();
                };
            }

            //custom actions logic
            this.ViewAssistentVM.ViewModel.OnViewModelActionExecute += (s, e) =>
            {
                // Standard handling runs by default; each RuntimeName recognised below sets the
                // flag to false so that only the custom code runs. The span is null if vVM does
                // not hold a Span.
                e.ContinueWithStandardImplementation = true;
                var span = this.ViewAssistentVM.ViewModel.GetOclVariableValueFromName("vVM").AsObject as Span;
                
                if (e.ViewModelColumn.RuntimeName == "Create_CopySeekerAutoForm")
                {
                    e.ContinueWithStandardImplementation = false;
                    
                    // The three Create_Copy… actions make the same refill call. They differ only
                    // in which one of the first three boolean arguments is true (positions 1, 2
                    // and 3 in turn), and all of them pass an empty final string.
                    ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(GA.Singleton.GetCurrentEcoSpace(), 
                        span, false, true, false, false, "");
                }
                if (e.ViewModelColumn.RuntimeName == "Create_CopyDocumentAutoForm")
                {
                    e.ContinueWithStandardImplementation = false;
                    
                    ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(GA.Singleton.GetCurrentEcoSpace(), 
                        span, true, false, false, false, "");
                }
                if (e.ViewModelColumn.RuntimeName == "Create_CopyValueStoreAutoForm")
                {
                    e.ContinueWithStandardImplementation = false;
                    ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(GA.Singleton.GetCurrentEcoSpace(),
                        span, false, false, true, false, "");
                }
                // The layout is switched first, then the creation pane is initialised with the
                // package picked by MostLikelyIntendedPackage; the combo handler and the grid
                // handler repeat this same sequence.
                if (e.ViewModelColumn.RuntimeName == "Class_CreateNewClass")
                {
                    e.ContinueWithStandardImplementation = false;
                    this.DisplayCreatePart();
                    var currentPackage = ModlrLogic.MostLikelyIntendedPackage(GA.Singleton.GetCurrentEcoSpace());
                    _ViewAssistentCreate.InitForClassCreate(currentPackage);
                }
            };
            // The grid panel and the view-in-view panel share a single handler, because they react
            // to the same action names.
            this.ViewAssistentVMGrid.ViewModel.OnViewModelActionExecute += (s, e) =>
            {
                this.HandleGridAndViewInViewActions(e);
            };
            this.ViewAssistentVMViewInView.ViewModel.OnViewModelActionExecute += (s, e) =>
            {
                this.HandleGridAndViewInViewActions(e);
            };
            this.ViewAssistentVMSimple.ViewModel.OnViewModelActionExecute += (s, e) =>
            {
                e.ContinueWithStandardImplementation = true;
                // Adding an attribute passes the column's UIFirst tagged value and the current
                // span along. The pane is initialised only when the column has a nesting base with
                // a derived class, although the layout has already been switched either way.
                if (e.ViewModelColumn.RuntimeName == "Create_AddAttribute")
                {
                    e.ContinueWithStandardImplementation = false;
                    DisplayCreatePart();
                    var column = this.ViewAssistentVMSimple.ViewModel.GetOclVariableValueFromName("vCol").AsObject as Column;
                    string taggedValueUIFirst = column.GetTaggedValue("UIFirst");
                    var span = this.ViewAssistentVMSimple.ViewModel.GetOclVariableValueFromName("vVM").AsObject as Span;

                    if (column.SpanNestingBase != null && column.SpanNestingBase.ClassDerived != null)
                        this._ViewAssistentCreate.InitForAddAttribute(column.SpanNestingBase.ClassDerived, span, taggedValueUIFirst);
                }
            };

            
            this.ViewAssistentVMCombo.ViewModel.OnViewModelActionExecute += (s, e) =>
            {
                e.ContinueWithStandardImplementation = true;
                if (e.ViewModelColumn.RuntimeName == "Class_CreateNewClass")
                {
                    e.ContinueWithStandardImplementation = false;
                    DisplayCreatePart();
                    var currentPackage = ModlrLogic.MostLikelyIntendedPackage(GA.Singleton.GetCurrentEcoSpace());
                    _ViewAssistentCreate.InitForClassCreate(currentPackage);
                }
                // Builds an association from the class picked in vClassToPick (which may be null)
                // to the column's context class; initialisation is skipped when vCol is not a
                // Column.
                if (e.ViewModelColumn.RuntimeName == "Create_NewAssociation")
                {
                    e.ContinueWithStandardImplementation = false;
                    DisplayCreatePart();
                    var column = this.ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vCol").AsObject as Column;
                    var pickedClass = this.ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vClassToPick").AsObject as Class;

                    if (column != null)
                        this._ViewAssistentCreate.InitForAssociation(pickedClass, column.GetContextClass());
                }
                // Creates a variable in the current span, typed by the picked class;
                // initialisation is skipped when vVM holds no Span.
                if (e.ViewModelColumn.RuntimeName == "Create_NewVar")
                {
                    e.ContinueWithStandardImplementation = false;
                    DisplayCreatePart();
                    var span = this.ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vVM").AsObject as Span;
                    var pickedClass = this.ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vClassToPick").AsObject as Class;
                    
                    if (span != null)
                        this._ViewAssistentCreate.InitForVariable(span, pickedClass);
                }
            };
        }

        /// <summary>
        /// Association_CreateNew reads vCol from the view model that raised the action, not from a
        /// fixed panel. It links the nesting base's derived class to the class of the referred
        /// nesting, and only when all four links are non-null.
        /// </summary>
        private void HandleGridAndViewInViewActions(OnViewModelActionExecuteEventArgs e)
        {
            e.ContinueWithStandardImplementation = true;
            if (e.ViewModelColumn.RuntimeName == "Association_CreateNew")
            {
                e.ContinueWithStandardImplementation = false;
                DisplayCreatePart();
                var column = e.ViewModelColumn.ViewModel.GetOclVariableValueFromName("vCol").AsObject as Column;
                if (column.SpanNestingBase != null && column.SpanNestingBase.ClassDerived != null && column.ReferedNesting != null && column.ReferedNesting.Class != null)
                    this._ViewAssistentCreate.InitForAssociation(column.SpanNestingBase.ClassDerived, column.ReferedNesting.Class);
            }
            else if (e.ViewModelColumn.RuntimeName == "Class_CreateNewClass")
            {
                e.ContinueWithStandardImplementation = false;
                DisplayCreatePart();
                var currentPackage = ModlrLogic.MostLikelyIntendedPackage(GA.Singleton.GetCurrentEcoSpace());
                _ViewAssistentCreate.InitForClassCreate(currentPackage);
            }
        }

        /// <summary>
        /// MainGrid has two columns: this gives column 0 a width of 0 and column 1 a width of 600
        /// device-independent units, and HideCreatePart does exactly the reverse.
        /// </summary>
        void DisplayCreatePart()
        {
            MainGrid.ColumnDefinitions[0].Width = new GridLength(0);
            MainGrid.ColumnDefinitions[1].Width = new GridLength(600);
        }

        void HideCreatePart()
        {
            MainGrid.ColumnDefinitions[0].Width = new GridLength(600);
            MainGrid.ColumnDefinitions[1].Width = new GridLength(0);
        }

        /// <summary>
        /// The listeners are those added in Init, which copy the suggested span into the reference
        /// handle.
        /// </summary>
        void SignalVMChange()
        {
            if (OnSelectSpanSuggestion != null)
                OnSelectSpanSuggestion(this, EventArgs.Empty);
        }
        internal void TearDown()
        {
            ViewAssistentVM.Teardown();
        }
        /// <summary>
        /// The same span goes into vVM on every panel, including hidden ones, so switching
        /// visibility later needs no further update; writing the main panel's vVM is the change
        /// _subs watches.
        /// </summary>
        internal void SetCurrentSpan(Span span)
        {
            ViewAssistentVM.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            this.ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            this.ViewAssistentVMGrid.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            this.ViewAssistentVMSimple.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            this.ViewAssistentVMAction.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            this.ViewAssistentVMViewInView.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
        }
        public event EventHandler<EventArgs> OnSelectSpanSuggestion;

        /// <summary>
        /// Returns null when the main panel's vVM holds nothing, or holds something other than a
        /// Span.
        /// </summary>
        public Span GetSuggestedSpan()
        {
            return ViewAssistentVM.ViewModel.GetOclVariableValueFromName("vVM").AsObject as Span;
        }

        public void SetCurrentColumn(Column column)
        {
            // Worked cases: null gives all five flags false, so only the main panel shows. A
            // picklist column without a referred nesting gives only flagCombo. A referred nesting
            // with UIFirst "ViewInView" gives flagViewInView and clears flagGrid. Flags can
            // overlap: a column with both a picklist and a referred nesting sets flagCombo
            // together with flagGrid or flagViewInView.
            bool flagSimple = column != null && column.ReferedNesting == null && column.ColumnForPickList == null && !column.IsAction;
            bool flagAction = column != null && column.ReferedNesting == null && column.ColumnForPickList == null && column.IsAction;
            bool flagCombo = column != null && column.ColumnForPickList != null;
            bool flagGrid = column != null && column.ReferedNesting != null && column.GetTaggedValue("UIFirst") != "ViewInView";
            bool flagViewInView = column != null && column.ReferedNesting != null && column.GetTaggedValue("UIFirst") == "ViewInView";
            bool flagShowMain = !flagSimple && !flagAction && !flagGrid && !flagCombo && !flagViewInView;

            // vCol is set on every panel whether it ends up visible or not.
            ViewAssistentVM.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;
            ViewAssistentVM.Visibility = flagShowMain ? Visibility.Visible : Visibility.Collapsed;

            ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;
            this.ViewAssistentVMGrid.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;
            this.ViewAssistentVMSimple.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;
            this.ViewAssistentVMAction.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;
            this.ViewAssistentVMViewInView.ViewModel.GetOclVariableValueFromName("vCol").AsObject = column;

            ViewAssistentVMCombo.Visibility = flagCombo ? Visibility.Visible : Visibility.Collapsed;
            ViewAssistentVMGrid.Visibility = flagGrid ? Visibility.Visible : Visibility.Collapsed;
            ViewAssistentVMSimple.Visibility = flagSimple ? Visibility.Visible : Visibility.Collapsed;
            ViewAssistentVMAction.Visibility = flagAction ? Visibility.Visible : Visibility.Collapsed;
            ViewAssistentVMViewInView.Visibility = flagViewInView ? Visibility.Visible : Visibility.Collapsed;

            // Only for picklist columns is vClassToPick preset, to the class of the picklist's
            // referred nesting; in every other case it keeps its earlier value.
            if (flagCombo)
            {
                if (column.ColumnForPickList != null && column.ColumnForPickList.ReferedNesting != null)
                    ViewAssistentVMCombo.ViewModel.GetOclVariableValueFromName("vClassToPick").AsObject = column.ColumnForPickList.ReferedNesting.Class;
            }
        }
        /// <summary>
        /// The popup takes this control as its child, and with StaysOpen false, WPF closes it on a
        /// click outside.
        /// </summary>
        public void Init(ReferenceHandle rhSpan)
        {
            _popup = new Popup();
            _popup.StaysOpen = false;
            _popup.Child = this;
            
            // The return values of the six lookups are discarded; only the calls themselves, made
            // against the current EcoSpace, take effect here.
            EnsureSimpleTypes(GA.Singleton.GetCurrentEcoSpace());
            
            // Each time a span suggestion is signalled, the main panel's current vVM (null if it
            // holds no Span) is written into rhSpan.
            OnSelectSpanSuggestion += (s, args) =>
            {
                var span = GetSuggestedSpan();
                rhSpan.SetElement(span);
            };
        }

        private void EnsureSimpleTypes(EcoModelLayerSpace es)
        {
            TypeDictionary.LookupDatatype("String", es);
            TypeDictionary.LookupDatatype("Boolean", es);
            TypeDictionary.LookupDatatype("Integer", es);
            TypeDictionary.LookupDatatype("Double", es);
            TypeDictionary.LookupDatatype("DateTime", es);
            TypeDictionary.LookupDatatype("Blob", es);
        }

        /// <summary>
        /// Order matters: the layout is reset to the panels before the popup opens, and the span is
        /// set before the column, whose visibility flags then decide the panels shown. Size is
        /// copied last, so the popup height is NaN (content-sized).
        /// </summary>
        internal void Open(FrameworkElement frameworkElement, Span span, Column column)
        {
            _popup.PlacementTarget = frameworkElement;
            
            this.HideCreatePart();
            _popup.IsOpen = true;
            _popup.StaysOpen = false;
            SetCurrentSpan(span);
            SetCurrentColumn(column);
            _popup.Width = this.Width;
            _popup.Height = this.Height;
            // Moving focus to the first element and closing the popup once keyboard focus leaves
            // it both run through DisplayQueueThis after the popup has been opened.
            new DisplayQueueThis(() =>
            {
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                _popup.IsKeyboardFocusWithinChanged += (s, e2)=>{
                    if(_popup!= null && !_popup.IsKeyboardFocusWithin)
                        _popup.IsOpen=false;
                };
            });
        }
    }
}
