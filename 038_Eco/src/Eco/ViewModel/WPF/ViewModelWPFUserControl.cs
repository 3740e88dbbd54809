/*
 * Hosts a runtime view model inside a WPF user control: once a view model name and an eco space
 * are known, a definition is looked up and an implementor fills the layout grid with controls, and
 * the RootObject dependency property is pushed into that view model as its root element. Content
 * is built lazily from MeasureOverride through EnsureViewModel and CreateContent, and reading the
 * ViewModel property has the same side effect. Controls spawned per column are styled from named
 * XAML resources, with events that let outside code override styling, content, navigation and grid
 * actions. LayoutUpdated records the grid's unstretched column and row sizes and stretches the
 * last column and row to fill the control; it also runs queued work such as deferred cell styles.
 * Other parts handle paging buttons for searches, popups kept open during actions, and a
 * process-wide registry keyed by post box instance id that Teardown cleans up.
 */
#define TRACE

#region "Using declarations"
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Resources;
using System.Windows.Media;
using System.Windows.Ink;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.UmlRt;
using System.ComponentModel;
using System.Text;
using Eco.Services;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Eco.ViewModel.Runtime;
#endregion

namespace Eco.ViewModel.WPF
{
    public partial class ViewModelWPFUserControl : UserControl, IDisposable
    {
        /// <summary>
        /// Hooks the three element events that CleanForFree detaches again; removal with a new
        /// delegate works because delegate equality compares target and method.
        /// </summary>
        public ViewModelWPFUserControl()
        {
            InitializeComponent();

            System.Diagnostics.Debug.WriteLine("ViewModelWPFUserControl created");
            LayoutUpdated += new EventHandler(ViewModelWPFUserControl_LayoutUpdated);
            Unloaded += new RoutedEventHandler(ViewModelWPFUserControl_Unloaded);
            Loaded += new RoutedEventHandler(ViewModelWPFUserControl_Loaded);
        }


        /// <summary>
        /// Set once CleanForFree has run.
        /// </summary>
        bool _isCleanedForFree;

        /// <summary>
        /// Detaches the layout and load handlers, drops the eco space and lets the implementor
        /// release its own state before the reference is dropped. With m_ecoSpace null,
        /// EnsureViewModel no longer builds content until SetEcoSpace is called again.
        /// </summary>
        public void CleanForFree()
        {
            LayoutUpdated -= new EventHandler(ViewModelWPFUserControl_LayoutUpdated);
            Unloaded -= new RoutedEventHandler(ViewModelWPFUserControl_Unloaded);
            Loaded -= new RoutedEventHandler(ViewModelWPFUserControl_Loaded);

            m_ecoSpace = null;
            if (_ViewModelImplementorWPF != null)
                _ViewModelImplementorWPF.CleanForFree();
            _ViewModelImplementorWPF = null;
            _isCleanedForFree = true;
        }

        /// <summary>
        /// Static, so it applies to every instance in the process.
        /// </summary>
        public static string IconFontFamilyResourceName { get; set; }
        /// <summary>
        /// Kept internal so other code in the assembly can map an icon name to an icon font
        /// resource.
        /// </summary>
        internal static Func<string, string> _iconNameToIconFontResolver;

        /// <summary>
        /// Installs the process-wide resolver; a later call replaces an earlier one.
        /// </summary>
        public static void IconFontIconNameResolverInstall(Func<string, string> iconNameToIconFontResolver)
        {
            _iconNameToIconFontResolver = iconNameToIconFontResolver;
        }

        #region "Filtering of DataGrids"

        /// <summary>
        /// For every column that was given a FilterHandler (created in vm_OnColumnUIApplyStyle for
        /// detail associations shown in a DataGrid), passes an empty filter text for each detail
        /// column. Reading ViewModel first runs EnsureViewModel, so this can build content as a
        /// side effect.
        /// </summary>
        public void ClearAllDataGridFilters()
        {
            if (ViewModel != null)
            {
                foreach (ViewModelClass c in ViewModel.AllViewModelClasses.Values)
                {
                    foreach (ViewModelColumn col in c.Columns)
                    {
                        if (col.SpawnedArtifacts.ContainsKey("filterhandler"))
                        {
                            FilterHandler fh = col.SpawnedArtifacts["filterhandler"] as FilterHandler;
                            if (fh != null)
                            {
                                if (col.DetailAssociation != null)
                                {
                                    foreach (ViewModelColumn detailcol in col.DetailAssociation.Columns)
                                    {
                                        fh.UpdateFilter(detailcol, "");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Switches the grid to per-cell selection and makes clipboard copies leave out the header
        /// row.
        /// </summary>
        public static void ForceCellSelectOnGrid(DataGrid dg)
        {
            dg.SelectionUnit = DataGridSelectionUnit.Cell;
            dg.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
        }

        /// <summary>
        /// Alternates between two modes: full-row selection copies with headers, and cell selection
        /// copies without. Any unit other than FullRow, such as CellOrRowHeader, is switched to
        /// FullRow.
        /// </summary>
        public static void ToggleCellSelectOnGrid(DataGrid dg)
        {
            if (dg.SelectionUnit == DataGridSelectionUnit.FullRow)
            {
                ForceCellSelectOnGrid(dg);
            }
            else
            {
                dg.SelectionUnit = DataGridSelectionUnit.FullRow;
                dg.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            }
        }


        /// <summary>
        /// Runs once per application domain before first use: registers the dependency properties,
        /// sets splitter defaults, creates the shared post box registry and installs two
        /// process-wide hooks.
        /// </summary>
        static ViewModelWPFUserControl()
        {
            // Every change of RootObject goes through RootObjectChanged and on to
            // InternalUpdateRootOnVM.
            RootObjectProperty = DependencyProperty.Register("RootObject", typeof(Eco.ObjectRepresentation.IEcoObject), typeof(ViewModelWPFUserControl), new PropertyMetadata(null, new PropertyChangedCallback(ViewModelWPFUserControl.RootObjectChanged)));

            // The change callback copies the new string into _ViewModelName, which is what the
            // ViewModelName getter returns.
            ViewModelNameProperty = DependencyProperty.Register("ViewModelName", typeof(string), typeof(ViewModelWPFUserControl), new PropertyMetadata(null, new PropertyChangedCallback(ViewModelWPFUserControl.ViewModelNameChanged)));
            // Registered without metadata, so both style properties default to null.
            GridNumberCellElementStyleProperty = DependencyProperty.Register("GridNumberCellElementStyle", typeof(System.Windows.Style), typeof(ViewModelWPFUserControl), null);
            GridNumberCellHeaderStyleProperty = DependencyProperty.Register("GridNumberCellHeaderStyle", typeof(System.Windows.Style), typeof(ViewModelWPFUserControl), null);

            // Splitter defaults shared by all instances; the brush is handed to ConsiderSplitters
            // as the design mode background.
            _splitterSize = 3;
            _SplitterBackground = new SolidColorBrush(System.Windows.Media.Colors.DarkGreen);

            // The metadata gives no default value, so the default is false; the callback does
            // nothing, and the value is read when label styles are looked up.
            LabelOnTopProperty = DependencyProperty.Register("LabelOnTop", typeof(bool), typeof(ViewModelWPFUserControl),
             new PropertyMetadata(new PropertyChangedCallback(LabelOnTopChangedCallback)));

            MenuButtonOnGridAndGroupProperty = DependencyProperty.Register("MenuButtonOnGridAndGroup", typeof(bool), typeof(ViewModelWPFUserControl),
             new PropertyMetadata(false));
            // One dictionary for the whole process; each instance also keeps its own list of the
            // keys it added so Teardown can remove them.
            _ViewModelClassPostBoxInstanceIdDictGlobalStatic = new Dictionary<string, ImplementorPlusViewModelClassForListboxRow>();
            // Static subscription: any ImageInfo that raises this hook gets its size filled in by
            // HookToGetImageWidthAndHeightFromBase64.
            ImageInfo.HookToGetImageWidthAndHeightFromBase64 += HookToGetImageWidthAndHeightFromBase64;
            Eco.WPF.DispatcherTimerAdaptor.InstallInViewModelDefinitionsInApplication();
        }

        /// <summary>
        /// Decodes the image data with ImageBlobConverter and copies the decoded size and
        /// horizontal DPI back onto the ImageInfo. BitmapImage reports Width and Height in
        /// device-independent units of 1/96 inch, so a 192 pixel wide image stored at 192 dpi gives
        /// Width 96. A sender that is not an ImageInfo, or data that does not convert, leaves the
        /// values untouched.
        /// </summary>
        private static void HookToGetImageWidthAndHeightFromBase64(object sender, EventArgs e)
        {
            ImageInfo ii = sender as ImageInfo;
            if (ii != null)
            {
                BitmapImage bitmap = new Eco.Xaml.ImageBlobConverter().Convert(ii.ImageData, typeof(BitmapImage), null, null) as BitmapImage;
                if (bitmap != null)
                {
                    ii.Width = bitmap.Width;
                    ii.Height = bitmap.Height;
                    ii.Dpi = bitmap.DpiX;
                }
            }
        }


        private bool _AllowDragFromGrid = true;
        /// <summary>
        /// Defaults to LostFocus; other code can read the setting through the UpdateSourceTrigger
        /// property.
        /// </summary>
        private UpdateSourceTrigger _updateSourceTrigger = UpdateSourceTrigger.LostFocus;

        /// <summary>
        /// Columns whose periodic action is currently running; a column in this list is skipped by
        /// later periodic triggers until its removal is scheduled.
        /// </summary>
        List<ViewModelColumn> _actionReEntryProtection = new List<ViewModelColumn>();

        /// <summary>
        /// Reads the field rather than the ViewModel property, so loading never creates content;
        /// periodic actions only start if the view model already exists.
        /// </summary>
        void ViewModelWPFUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //we only handle PeriodicActions if loaded as a UserControl directly
            if (_ViewModel != null)
            {
                _ViewModel.InitPeriodicActions();
            }
        }

        /// <summary>
        /// Pairs with the Loaded handler; both can run several times as the control enters and
        /// leaves the visual tree.
        /// </summary>
        void ViewModelWPFUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //we only handle PeriodicActions if loaded as a UserControl directly
            if (_ViewModel != null)
            {
                _ViewModel.ShutdownPeriodicActions();
            }
        }

        private bool _isAccessDenied = false;

        /// <summary>
        /// Becomes true in EnterAccessDeniedMode.
        /// </summary>
        public bool IsAccessDenied
        {
            get { return _isAccessDenied; }
        }


        /// <summary>
        /// Setting RootObject to null goes through RootObjectChanged, then Clear empties the grid.
        /// If the eco space type has a view model named "AccessDenied", the name change drops the
        /// current view model in ViewModelNameChanged, and InternalUpdateRootOnVM(null) reads
        /// ViewModel, which rebuilds the content from that definition.
        /// </summary>
        public void EnterAccessDeniedMode()
        {
            RootObject = null;
            Clear();
            _isAccessDenied = true;
            if (EcoSpace != null)
                if (ViewModelDefinitionsInApplication.HasViewModel("AccessDenied", EcoSpace.GetType()))
                {
                    ViewModelName = "AccessDenied";
                    InternalUpdateRootOnVM(null);
                }
        }

        /// <summary>
        /// True until EnsureViewModel has pushed RootObject into the view model; SetEcoSpace and
        /// ViewModelNameChanged set it again so the root is pushed once more.
        /// </summary>
        private bool _needsRootObject = true;
        /// <summary>
        /// Passed to the implementor constructor when content is created, so a change only takes
        /// effect when the view model is rebuilt.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Content is built at measure time, so ViewModelName and the eco space can be set in
        /// either order. Design mode builds a preview once from the design time definition; at
        /// runtime EnsureViewModel creates content and pushes the root object.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (DesignMode)
                UpdateDesignTimeView();
            else
                EnsureViewModel();

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Stays true once a design time view has been built, even if the designer check itself
        /// would give false.
        /// </summary>
        public bool DesignMode
        {
            get { return System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) || _designTimeInitiated; }
        }


        public bool AllowDragFromGrid
        {
            get { return _AllowDragFromGrid; }
            set { _AllowDragFromGrid = value; }
        }

        private bool _ShowGrid = false;

        /// <summary>
        /// The comparison skips redundant writes to layoutGrid.ShowGridLines.
        /// </summary>
        public bool ShowGrid
        {
            get { return _ShowGrid; }
            set
            {
                if (_ShowGrid != value)
                {
                    _ShowGrid = value;
                    layoutGrid.ShowGridLines = _ShowGrid;
                }
            }
        }

        public Grid LayoutGrid
        {
            get { return layoutGrid; }
        }

        // Private member variables
        private bool _designTimeInitiated = false;

        /// <summary>
        /// Created by CreateContent or UpdateDesignTimeView; set to null when the name or eco space
        /// type changes so it is rebuilt.
        /// </summary>
        internal Eco.ViewModel.Runtime.ViewModel _ViewModel;
        /// <summary>
        /// Only CreateContent sets it; the design time path does not keep its implementor.
        /// </summary>
        private ViewModelImplementorWPF _ViewModelImplementorWPF;

        /// <summary>
        /// When true, style lookup falls back to StyleDesign and content override types are loaded
        /// from the design time path.
        /// </summary>
        public bool Preview { get; set; }

        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get { return _updateSourceTrigger; }
            set { _updateSourceTrigger = value; }
        }

        /// <summary>
        /// Runs at most once until ViewModelNameChanged or the EcoSpaceType setter clears
        /// _designTimeInitiated. The flag is set before building, so a failing build is not retried
        /// on each measure. With no design time definition for the name, the grid is simply
        /// cleared.
        /// </summary>
        private void UpdateDesignTimeView()
        {
            if (!_designTimeInitiated && _ViewModelName != null && _EcoSpaceType != null && _ViewModel == null)
            {
                _designTimeInitiated = true;

                ViewModelRTCreator vmc = ViewModelDefinitionsInApplication.ViewModelInDesignTime(ViewModelName, _EcoSpaceType);
                if (vmc != null)
                    ViewModel = this.CreateViewModelWPF(vmc).PopulateUserControl(this, _EcoSpaceType, m_ecoSpace);
                else
                    Clear();
            }
        }

        /// <summary>
        /// Also drops queued cell style actions, since they refer to cells of the content being
        /// removed.
        /// </summary>
        public void Clear()
        {
            layoutGrid.Children.Clear();
            layoutGrid.ColumnDefinitions.Clear();
            layoutGrid.RowDefinitions.Clear();
            _DeferedDataGridCellStyle.Clear();
        }

        /// <summary>
        /// The getter has a side effect: EnsureViewModel may create content and push the root
        /// object before the field is returned.
        /// </summary>
        public Eco.ViewModel.Runtime.ViewModel ViewModel
        {
            get
            {
                EnsureViewModel();
                return _ViewModel;
            }
            internal set
            {
                _ViewModel = value;
            }
        }


        /// <summary>
        /// Content is created only when there is no view model yet and both a name and an eco space
        /// are set; if the name matches no definition, _ViewModel stays null and the attempt
        /// repeats on each call. The root object is then pushed once. The flag is cleared before
        /// InternalSetElement because that method reads ViewModel, which calls back into this
        /// method; clearing it first stops the recursion.
        /// </summary>
        private void EnsureViewModel()
        {
            if (_ViewModel == null && _ViewModelName != null && m_ecoSpace != null)
                CreateContent();

            if (_needsRootObject)
            {
                _needsRootObject = false;

                InternalSetElement(RootObject);
            }
        }

        /// <summary>
        /// Changes the live tree: tags and bindings are removed from every FrameworkElement before
        /// XamlWriter.Save, so the shown controls keep no bindings afterwards. The result is the
        /// XAML of the layout grid alone.
        /// </summary>
        public string NullOutAllTagValuesAndSerializeXaml()
        {
            IterateXamlNullOutTag(LayoutGrid);
            string s = XamlWriter.Save(LayoutGrid);
            return s;
        }

        /// <summary>
        /// Recurses depth first through the visual tree; a child that is not a FrameworkElement is
        /// skipped together with its whole subtree.
        /// </summary>
        private void IterateXamlNullOutTag(FrameworkElement fe)
        {
            if (fe.Tag != null)
                fe.Tag = null;
            if (fe != null)
            {
                BindingOperations.ClearAllBindings(fe);
            }
            int count = VisualTreeHelper.GetChildrenCount(fe);
            for (int t = 0; t < count; t++)
            {
                FrameworkElement te = VisualTreeHelper.GetChild(fe, t) as FrameworkElement;
                if (te != null)
                    IterateXamlNullOutTag(te);
            }
        }

        /// <summary>
        /// Virtual so a derived control can supply its own implementor; CreateContent and
        /// UpdateDesignTimeView both create through it.
        /// </summary>
        protected virtual ViewModelImplementorWPF CreateViewModelWPF(ViewModelRTCreator vmc)
        {
            return new ViewModelImplementorWPF(vmc, ReadOnly);
        }

        /// <summary>
        /// Does nothing until the definitions for the eco space type are initiated, or when the
        /// name matches no definition. On success the implementor populates this control and
        /// returns the runtime view model, and two view model events are subscribed.
        /// </summary>
        private void CreateContent()
        {
            //The ViewModelWPF extension is instanitated here
            if (ViewModelDefinitionsInApplication.IsInitiated(GetEcoSpaceType()))
            {
                //we pass along name, we let the definition clone as needed instead of creating separate objects by external code using the automatic api
                ViewModelRTCreator view = ViewModelDefinitionsInApplication.ViewModelFromName(ViewModelName, EcoSpaceType);
                if (view != null)
                {
                    _ViewModelImplementorWPF = CreateViewModelWPF(view);
                    this.ViewModel = _ViewModelImplementorWPF.PopulateUserControl(this, EcoSpaceType, m_ecoSpace);

                    // Subscribed only on the view model built here, not on the design time one.
                    _ViewModel.OnPeriodicActionPotentialExecute += new EventHandler<OnPeriodicActionPotentialExecuteArgs>(_ViewModel_OnPeriodicActionPotentialExecute);
                    _ViewModel.OnValidationsOutOfDate += new EventHandler<EventArgs>(_ViewModel_OnValidationsOutOfDate);
                }
            }
        }

        /// <summary>
        /// Forces every control rendering a column that uses a validation to push its current value
        /// back through its binding, so the bound source and validations are evaluated again. Each
        /// supported control type uses the property its binding is on, for example Text for a
        /// TextBox and SelectedDate for a DatePicker; other control types are left alone. Nothing
        /// is done after the view model has been cleaned for free.
        /// </summary>
        void _ViewModel_OnValidationsOutOfDate(object sender, EventArgs e)
        {
            if (_ViewModel != null && !_ViewModel.IsCleanedForFree)
            {
                foreach (ViewModelValidation vv in _ViewModel.ViewModelValidations.Values)
                {
                    foreach (ViewModelColumn vc in vv.ColumnsThatUseThisValidation.Values)
                    {
                        object spw;
                        if (vc.SpawnedArtifacts.TryGetValue("control", out spw))
                        {
                            if (spw is TextBox)
                                (spw as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                            else if (spw is Button)
                                (spw as Button).GetBindingExpression(Button.IsEnabledProperty).UpdateSource();
                            else if (spw is DatePicker)
                                (spw as DatePicker).GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();
                            else if (spw is CheckBox)
                                (spw as CheckBox).GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
                            else if (spw is TextBlock)
                                (spw as TextBlock).GetBindingExpression(TextBlock.TextProperty).UpdateSource();
                            else if (spw is ComboBox)
                                (spw as ComboBox).GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateSource();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A periodic trigger runs the column's action only if its control is a Button that is
        /// enabled and visible, CheckIfActionIsEnbled agrees, and the column is not already in the
        /// re-entry list. The column is added before ExecuteAction and removed through the async
        /// support service, so a second trigger that arrives while the first run is in progress
        /// finds the column in the list and is skipped.
        /// </summary>
        void _ViewModel_OnPeriodicActionPotentialExecute(object sender, OnPeriodicActionPotentialExecuteArgs e)
        {
            if (e.Column.SpawnedArtifacts.ContainsKey("control"))
            {
                Button but = e.Column.SpawnedArtifacts["control"] as Button;
                if (but != null && but.IsEnabled && but.IsVisible)
                {
                    ViewModelColumn vmcol = e.Column;
                    if (ViewModel != null && vmcol != null)
                    {
                        bool ok = CheckIfActionIsEnbled(vmcol);

                        if (ok)
                        {
                            if (_actionReEntryProtection.IndexOf(vmcol) == -1)
                            {
                                _actionReEntryProtection.Add(vmcol);
                                ViewModel.ExecuteAction(vmcol.ViewModelClass.RuntimeName, vmcol.RuntimeName);
                                EcoServiceHelper.GetAsyncSupportService(EcoSpace).PerformTaskNowIfInAsyncThread(() =>
                                {
                                    _actionReEntryProtection.Remove(vmcol);
                                });
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the action may run. A column that renders another action defers to
        /// that action's column, recursively. A column without an abstract action reads its
        /// read-only column from the first row of the root handle, with null read as true, and
        /// returns the negation: a stored false gives true, and an empty root list gives false. A
        /// column with an abstract action leaves ok false and so returns true.
        /// </summary>
        internal bool CheckIfActionIsEnbled(ViewModelColumn vmcol)
        {
            if (vmcol.GetRendersAction() != null)
                return CheckIfActionIsEnbled(vmcol.GetRendersAction());

            bool ok = false;
            if (vmcol.GetAbstractAction() == null)
            {
                if (vmcol.ViewModelClass.ViewModel.RootHandle.List.Count > 0)
                    ok = (bool)vmcol.ViewModelClass.ViewModel.RootHandle.GetRenderedValueDefaultOnNull(0, vmcol.NameOfReadOnlyColumnInRootHandle(), true);
                else
                    ok = true;
            }
            return !ok;
        }


        /// <summary>
        /// Gives the type used to check that definitions are initiated in CreateContent.
        /// </summary>
        private System.Type GetEcoSpaceType()
        {
            if (EcoSpaceType != null)
                return EcoSpaceType;
            else if (m_ecoSpace != null)
                return m_ecoSpace.GetType();
            else
                return null;
        }

        /// <summary>
        /// The setter goes through the dependency property, so code and XAML take the same route
        /// through ViewModelNameChanged, which updates the field this getter reads.
        /// </summary>
        public string ViewModelName
        {
            get { return _ViewModelName; }
            set
            {
                SetValue(ViewModelNameProperty, value);
            }
        }

        /// <summary>
        /// Acts only on a string that differs from the current name; a null new value is not a
        /// string and leaves everything as it was. A change drops the view model so it is rebuilt
        /// from the new definition, re-enables the design time preview, and marks an existing root
        /// object to be pushed again.
        /// </summary>
        private static void ViewModelNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ViewModelWPFUserControl &&
                e.NewValue is string)
            {
                ViewModelWPFUserControl uc = d as ViewModelWPFUserControl;
                string s = e.NewValue as string;
                if (uc._ViewModelName != s)
                {
                    uc._ViewModelName = s;
                    uc._ViewModel = null;
                    uc._designTimeInitiated = false;

                    // Ends with _needsRootObject true whenever a root object is set.
                    if (uc.RootObject != null && !uc._needsRootObject)
                        uc._needsRootObject = true;

                    uc.InvalidateVisual();
                }
            }
        }

        private string _ViewModelName;
        private System.Type _EcoSpaceType;
        private Eco.Handles.EcoSpace m_ecoSpace;

        /// <summary>
        /// Assigned in the static constructor.
        /// </summary>
        public static DependencyProperty RootObjectProperty;
        public static DependencyProperty ViewModelNameProperty;
        public static DependencyProperty GridNumberCellElementStyleProperty;
        public static DependencyProperty GridNumberCellHeaderStyleProperty;

        /// <summary>
        /// A live eco space always wins over the stored type. The setter only affects the stored
        /// type used for design time previews, and a change drops the view model so it is rebuilt.
        /// </summary>
        public System.Type EcoSpaceType
        {
            get
            {
                if (EcoSpace != null)
                    return EcoSpace.GetType();
                return _EcoSpaceType;
            }
            set
            {
                if (_EcoSpaceType != value)
                {
                    _EcoSpaceType = value;
                    _ViewModel = null;
                    _designTimeInitiated = false;
                    this.InvalidateVisual();
                }
            }
        }

        public EcoSpace EcoSpace
        {
            get
            {
                return m_ecoSpace;
            }
        }

        /// <summary>
        /// Does not rebuild an existing view model; it only marks the root object to be pushed
        /// again at the next EnsureViewModel.
        /// </summary>
        public void SetEcoSpace(EcoSpace ecoSpace)
        {
            m_ecoSpace = ecoSpace;
            _needsRootObject = true;
        }

        /// <summary>
        /// Backed by a dependency property, so binding or setting it runs RootObjectChanged.
        /// </summary>
        public IEcoObject RootObject
        {
            get
            {
                return (IEcoObject)GetValue(RootObjectProperty);
            }

            set
            {
                SetValue(RootObjectProperty, value);
            }
        }

        /// <summary>
        /// Incremented on every change from inactive to active.
        /// </summary>
        public int ActivatedCountId { get; internal set; }

        private bool _isActive = true;

        /// <summary>
        /// Activation re-enables the root handle, the element handles of OCL variables and every
        /// spawned data component that is an ElementHandle. Deactivation disables the same handles
        /// and replaces RootObject with a typed null reference, or plain null when the eco space is
        /// missing or inactive, through RootObjectChanged. Activation does not restore the previous
        /// root, so the caller sets RootObject again. Reading ViewModel here can create content
        /// first.
        /// </summary>
        public bool Active
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (value && !_isActive)
                {
                    ActivatedCountId++;
                    ViewModel.RootHandle.Enabled = true;
                    foreach (OclVariable ocv in ViewModel.OclVariables(false).OclVariableCollection)
                    {
                        if (ocv.ElementHandle != null)
                            ocv.ElementHandle.Enabled = true;
                    }

                    foreach (object spw in ViewModel.SpawnedDataComponents.Values)
                    {
                        if (spw is ElementHandle)
                            (spw as ElementHandle).Enabled = true;
                    }


                    _isActive = true;
                }
                else
                    if (!value && _isActive)
                {
                    ViewModel.RootHandle.Enabled = false;
                    foreach (object spw in ViewModel.SpawnedDataComponents.Values)
                    {
                        if (spw is ElementHandle)
                            (spw as ElementHandle).Enabled = false;
                    }
                    foreach (OclVariable ocv in ViewModel.OclVariables(false).OclVariableCollection)
                    {
                        if (ocv.ElementHandle != null)
                            ocv.ElementHandle.Enabled = false;
                    }

                    //Hack
                    if (ViewModel.EcoSpace != null && ViewModel.EcoSpace.Active)
                        RootObject = EcoServiceHelper.GetVariableFactoryService(ViewModel.EcoServiceProvider).CreateTypedNullReference(ViewModel.RootViewModelClass.IClass as IClass);
                    else
                        RootObject = null;
                    _isActive = false;
                }
            }
        }

        /// <summary>
        /// A value that is not an IEcoObject arrives as null.
        /// </summary>
        private static void RootObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ViewModelWPFUserControl uc = d as ViewModelWPFUserControl;
            IEcoObject eo = e.NewValue as IEcoObject;

            uc.InternalUpdateRootOnVM(eo);
        }

        /// <summary>
        /// Without an eco space, one is taken from the new object's eco space service when that
        /// service is an EcoSpace. The element is set only when the eco space is active; otherwise
        /// nothing happens at runtime, and the value stays in RootObject for a later
        /// EnsureViewModel. Exceptions are rethrown in a truly async context and at runtime; in
        /// design mode they are only traced so the designer keeps working.
        /// </summary>
        private void InternalUpdateRootOnVM(IEcoObject valuetoset)
        {
            if (EcoSpace == null)
            {
                if (valuetoset != null)
                {
                    var ecoSpaceService = EcoServiceHelper.GetEcoSpaceService(valuetoset);
                    if (ecoSpaceService is EcoSpace)
                        SetEcoSpace(ecoSpaceService as EcoSpace);
                }
            }

            if (EcoSpace != null && EcoSpace.Active)
            {
                // Captured before the call so the catch block queries the eco space that was in
                // use when the call started.
                EcoSpace es = EcoSpace;
                try
                {
                    InternalSetElement(valuetoset);
                }
                catch (Exception e)
                {
                    if (EcoServiceHelper.GetAsyncSupportService(es).CurrentContextIsTrulyAsync)
                        throw;
                    if (DesignMode)
                        Trace.WriteLine("ViewModelWPFUserControl " + Name + " " + e.Message);
                    else
                        throw;
                }
            }
            else
            {
                if (this.DesignMode)
                    Trace.WriteLine("ViewModelWPFUserControl " + Name + " must have an EcoSpace set");
            }
        }

        public Style GridNumberCellElementStyle
        {
            get { return (Style)GetValue(GridNumberCellElementStyleProperty); }
            set { SetValue(GridNumberCellElementStyleProperty, value); }
        }

        public Style GridNumberCellHeaderStyle
        {
            get { return (Style)GetValue(GridNumberCellHeaderStyleProperty); }
            set { SetValue(GridNumberCellHeaderStyleProperty, value); }
        }

        /// <summary>
        /// Cleans the view model, empties the grid, drops queued cell styles and removes this
        /// instance's ids from the shared registry. Reading ViewModel first may build content
        /// through EnsureViewModel.
        /// </summary>
        public void Teardown()
        {
            if (ViewModel != null)
            {
                ViewModel.CleanForFree();
            }
            if (LayoutGrid != null)
            {
                LayoutGrid.Children.Clear();
            }

            _DeferedDataGridCellStyle.Clear();
            ViewModelClassPostBoxInstanceIdDictTearDown();
        }

        /// <summary>
        /// A null value becomes a typed null reference of the root class, so the view model
        /// receives an element of its root type rather than null. Any pending deferred assignment
        /// is cancelled because a newer value has now been set.
        /// </summary>
        private void InternalSetElement(IEcoObject valuetoset)
        {

            if (valuetoset == null)
            {
                if (ViewModel != null && ViewModel.RootViewModelClass != null)
                    valuetoset = EcoServiceHelper.GetVariableFactoryService(EcoSpace).CreateTypedNullReference(ViewModel.RootViewModelClass.IClass as IClass);
            }

            if (ViewModel != null)
            {
                ViewModel.SetElement(valuetoset);
                _deferedElementAssignUntilDesiredSizesKnown = null;
            }
        }

        /// <summary>
        /// For a WPF currency handle the result depends on the root column: with no root column, or
        /// one whose result type is not primitive, the root handle's element is returned; otherwise
        /// the currently selected element is returned. Other classes return the element of their
        /// plain handle, or null without one.
        /// </summary>
        public IElement Current(ViewModelClass vc)
        {
            if (vc != null && vc.CurrencyHandle as CurrencyManagerHandleWPF != null)
            {
                if (vc.RootColumn == null
                    || (vc.RootColumn.ExpressionResultType != null && vc.RootColumn.ExpressionResultType.ClassifierType != ClassifierType.Primitive))
                    return (vc.CurrencyHandle as CurrencyManagerHandleWPF).RootHandle.Element;
                else
                    return (vc.CurrencyHandle as CurrencyManagerHandleWPF).CurrentElement();
            }
            else if (vc.Handle != null)
            {
                return vc.Handle.Element;
            }
            return null;
        }

        /// <summary>
        /// Ignores a null element and an object that is deleted or has no underlying object. When a
        /// double click handler exists and a class is given, the handler alone decides and its
        /// Handled value is copied back. Otherwise an IObject opens an AutoForm and counts as
        /// handled; other elements leave handled as it was.
        /// </summary>
        public void Navigate(IElement element, ViewModelClass vc, ref bool handled)
        {
            if (element == null ||
                element is IObject && (((element as IObject).AsObject) == null || (element as IObject).Deleted))
                return;

            if (OnDoubleClickInGrids != null && vc != null)
            {
                OnDoubleClickInGridsArgs oa = new OnDoubleClickInGridsArgs()
                {
                    ViewModel = this.ViewModel,
                    Element=element,
                    ViewModelClass=vc,
                    Handled=false
                };
                OnDoubleClickInGrids(this, oa);
                handled = oa.Handled;
                return;
            }

            if (element is IObject)
            {
                AutoFormWPF.FactoryShow(element as IObject);
                handled = true;
            }
        }

        /// <summary>
        /// Raised from HookViewModelEvents with the view model, after the control has subscribed
        /// its own handlers.
        /// </summary>
        public event EventHandler<EventArgsForOnBeforeUseOfExternalExpressionForReadOnly> OnBeforeUseOfExternalExpressionForReadOnly;
        /// <summary>
        /// Subscribes style and context menu forwarding on the given view model, then lets
        /// subscribers of OnBeforeUseOfExternalExpressionForReadOnly act on it.
        /// </summary>
        internal void HookViewModelEvents(Eco.ViewModel.Runtime.ViewModel vm)
        {
            vm.OnColumnUIApplyStyle += new EventHandler<OnColumnUIApplyStyleArgs>(vm_OnColumnUIApplyStyle);
            vm.OnSignalUpdateContextMenuInExternalWECPOFUIComponent += new EventHandler<Runtime.ViewModel.OnSignalUpdateContextMenuInExternalWECPOFUIComponentEventArgs>(vm_OnSignalUpdateContextMenuInExternalWECPOFUIComponent);
            if (OnBeforeUseOfExternalExpressionForReadOnly != null)
                OnBeforeUseOfExternalExpressionForReadOnly(this, new EventArgsForOnBeforeUseOfExternalExpressionForReadOnly() { VM = vm });
        }

        /// <summary>
        /// Forwards the event with this control as sender.
        /// </summary>
        void vm_OnSignalUpdateContextMenuInExternalWECPOFUIComponent(object sender, Runtime.ViewModel.OnSignalUpdateContextMenuInExternalWECPOFUIComponentEventArgs e)
        {
            if (OnSignalUpdateContextMenuInExternalWECPOFUIComponent != null)
                OnSignalUpdateContextMenuInExternalWECPOFUIComponent(this, e);
        }


        /// <summary>
        /// A column with ContentOverride set and a ContentOverrideType tag is queued for
        /// DeferedColumnOverridesDo instead of going to OnColumnUIOverride subscribers. The queue
        /// is created on first use.
        /// </summary>
        internal void vm_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
        {
            string overrideType;
            if (e.ViewModelColumn.ContentOverride && Eco.UmlRt.EcoTaggedValues.ContentOverrideType.TryGetValue(e.ViewModelColumn.TaggedValues, out overrideType))
            {
                if (_deferedColumnOverrides == null)
                    _deferedColumnOverrides = new List<OnColumnUIOverrideArgs>();
                _deferedColumnOverrides.Add(e);
            }
            else
            {
                if (OnColumnUIOverride != null)
                    OnColumnUIOverride(this, e);
            }
        }

        /// <summary>
        /// Each queued tag value must split on ';' into exactly two parts, assembly and type, as in
        /// "Lib;Lib.Widget"; any other count creates nothing. In Preview the type is loaded from
        /// the design time path. Otherwise Activator.CreateInstance is tried first, where an empty
        /// assembly part becomes null so the executing assembly is searched, and the design time
        /// path is the fallback. The original exception is rethrown only when the fallback also
        /// gives null.
        /// </summary>
        internal void DeferedColumnOverridesDo()
        {
            if (_deferedColumnOverrides != null)
            {
                foreach (OnColumnUIOverrideArgs e in _deferedColumnOverrides)
                {
                    try
                    {
                        string overrideType;
                        if (e.ViewModelColumn.ContentOverride && Eco.UmlRt.EcoTaggedValues.ContentOverrideType.TryGetValue(e.ViewModelColumn.TaggedValues, out overrideType))
                        {
                            string[] parts = overrideType.Split(';');
                            object o = null;
                            if (parts.Length == 2)
                            {

                                if (Preview)
                                {
                                    o = InstansiateViaPath(e, parts);
                                }
                                else
                                {
                                    try
                                    {
                                        string assemblyname = parts[0];
                                        if (string.IsNullOrEmpty(assemblyname))
                                            assemblyname = null;
                                        System.Runtime.Remoting.ObjectHandle oh = Activator.CreateInstance(assemblyname, parts[1]);
                                        o = oh.Unwrap();
                                    }
                                    catch (Exception ex)
                                    {
                                        o = InstansiateViaPath(e, parts);
                                        if (o == null)
                                            throw ex;
                                    }
                                }

                                // Only an IExternalWECPOFUIComponent is used, and any other object
                                // is ignored. The component installs itself on the column, default
                                // rendering is cancelled through ContinueWithDefault, and the
                                // content style is applied. Outside Preview,
                                // OnExternalWECPOFUIComponentAdded is raised so the host can wire
                                // it up.
                                if (o is IExternalWECPOFUIComponent)
                                {
                                    e.ContinueWithDefault = false;
                                    (o as IExternalWECPOFUIComponent).InstallYourSelf(e.ViewModelColumn, DesignMode);
                                    e.ViewModelColumn.ViewModel.HandleApplyStyle(e.ViewModelColumn, ViewModelUIComponentType.Content);
                                    if (Preview)
                                    {
                                        string s = (o as IExternalWECPOFUIComponent).TheRequirementsToShowDeveloperInDesignTime();
                                    }
                                    else
                                    {
                                        if (OnExternalWECPOFUIComponentAdded != null)
                                            OnExternalWECPOFUIComponentAdded(this, new ExternalWECPOFUIComponentAddedEventArgs() { Component = o as IExternalWECPOFUIComponent, ViewModelColumn = e.ViewModelColumn });
                                    }

                                }

                            }



                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure is shown inside the column's control as wrapping text with the
                        // message and stack trace, instead of being thrown to the caller.
                        TextBlock tb = new TextBlock();
                        tb.TextWrapping = TextWrapping.Wrap;
                        tb.Text = "ContentOverrideType must be of form 'assembly;type' ; problem for " + e.ViewModelColumn.RuntimeName + " in viewmodel " + e.ViewModel.RootViewModelClass.RuntimeName + "\r\n" + exc.Message + "\r\n" + exc.StackTrace;
                        (e.ViewModelColumn.SpawnedArtifacts["control"] as Grid).Children.Add(tb);
                    }
                }
            }
        }

        /// <summary>
        /// Event attaches to columns with Content stereotype as a way to Instanciate the prefabbed stuff
        /// arg0: null - we are not interested in sender in this one
        /// arg1: "OnExternalWECPOFUIComponentAdded" - the event to attach to
        /// </summary>
        public event EventHandler<ExternalWECPOFUIComponentAddedEventArgs> OnExternalWECPOFUIComponentAdded;




        /// <summary>
        /// Needs a ContentOverrideTypeDesignTimePath tag and returns null without one. The file
        /// name is the path plus a backslash, the assembly part and ".dll", so path "bin" with
        /// assembly "Lib" loads "bin\Lib.dll". CreateInstance gives null when the type is not found
        /// there.
        /// </summary>
        private static object InstansiateViaPath(OnColumnUIOverrideArgs e, string[] parts)
        {
            object o = null;
            string path;
            if (Eco.UmlRt.EcoTaggedValues.ContentOverrideTypeDesignTimePath.TryGetValue(e.ViewModelColumn.TaggedValues, out path))
            {
                Assembly a = Assembly.LoadFrom(path + "\\" + parts[0] + ".dll");
                o = a.CreateInstance(parts[1]);
            }
            return o;
        }

        /// <summary>
        /// First gives a detail association shown in a DataGrid a FilterHandler, at most once per
        /// column. The style name is StyleRef, or StyleDesign in Preview when StyleRef is empty; a
        /// null name stops here, while an empty one goes on. When ApplyStyleFromName finds no
        /// common style, OnColumnUIApplyStyle subscribers take over. Without subscribers, and only
        /// if no resource matched at all, the built-in heading styles are applied by their
        /// lower-cased name.
        /// </summary>
        void vm_OnColumnUIApplyStyle(object sender, OnColumnUIApplyStyleArgs e)
        {
            if (e.ViewModelColumn.DetailAssociation != null)
            {
                if (e.ViewModelColumn.SpawnedArtifacts.ContainsKey("grid") && e.ViewModelColumn.SpawnedArtifacts["grid"] is DataGrid)
                {
                    if (!e.ViewModelColumn.SpawnedArtifacts.ContainsKey("filterhandler"))
                    {
                        FilterHandler fh = new FilterHandler(e.ViewModelColumn, this);
                        e.ViewModelColumn.SpawnedArtifacts.Add("filterhandler", fh);
                    }
                }
            }
            // Set by any lookup below that finds a resource; it decides whether the built-in
            // heading styles may be used.
            bool anyResourceFoundAtAll = false;

            string style = e.ViewModelColumn.StyleRef;
            if (Preview)
            {
                if (string.IsNullOrEmpty(style) && !string.IsNullOrEmpty(e.ViewModelColumn.StyleDesign))
                    style = e.ViewModelColumn.StyleDesign;
            }

            if (style == null)
                return;

            style = style.Trim();

            bool result = false;

            FrameworkElement label, control;
            result = ApplyStyleFromName(e.ViewModelColumn, ref anyResourceFoundAtAll, style, out label, out control);

            if (result)
                return;


            if (OnColumnUIApplyStyle != null)
                OnColumnUIApplyStyle(this, e);
            else
                if (!anyResourceFoundAtAll)
                {
                    if (style != null)
                    {
                        style = style.ToLower();
                        if (label is TextBlock)
                        {
                            StyleLabel(e, style, label as TextBlock);
                        }
                        // A static column shows its value in a TextBlock, so that TextBlock gets
                        // the heading style too.
                        if (e.ViewModelColumn.IsStatic && control is TextBlock)
                        {
                            StyleLabel(e, style, control as TextBlock);
                        }
                    }
                }
        }


        /// <summary>
        /// Applies styles in three steps: keys built from the style name and the target's type,
        /// then data grid column keys, then the bare style name as a Style with a TargetType.
        /// Returns true only when that last step finds a style. Each step sets a target to null
        /// once it has been styled, so a later, more general style does not replace a more specific
        /// one; the label and control passed out may therefore be null.
        /// </summary>
        public bool ApplyStyleFromName(ViewModelColumn vcol, ref bool anyResourceFoundAtAll, string style, out FrameworkElement label, out FrameworkElement control)
        {
            DataGridColumn dcol;
            Image image;
            Button imagebutton;
            Grid labelcontrolcollectinggrid;
            Border labelcontrolcollectingborder;
            Control actualcontrol;


            GetStyleTargets(vcol, vcol.SpawnedArtifacts, out control, out dcol, out label, out image, out imagebutton, out labelcontrolcollectinggrid, out labelcontrolcollectingborder, out actualcontrol);

            bool styled = StyleAnyControlFromStyleName(vcol, ref anyResourceFoundAtAll, style, label, control, image, imagebutton, labelcontrolcollectinggrid, labelcontrolcollectingborder, actualcontrol);
            if (styled)
            {
                label = null;
                control = null;
            }

            StyleDataGridColumnFromStyleName(ref anyResourceFoundAtAll, style, ref dcol, vcol);

            // TryFindResource searches up the element tree and then the application resources, and
            // returns null when the key is missing.
            Style StyleObjectCommon = TryFindResource(style) as Style;
            if (StyleObjectCommon != null && StyleObjectCommon.TargetType != null)
            {
                    anyResourceFoundAtAll = true;
                    StyleBasedOnStyleNameAlone(label, control, dcol, StyleObjectCommon);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each target gets the common style only when its type fits the style's TargetType; a
        /// style for TextBlock goes to a TextBlock label but not to a TextBox. A style targeting
        /// DataGridColumnHeader becomes the column's header style and one targeting DataGridCell
        /// its cell style.
        /// </summary>
        private static void StyleBasedOnStyleNameAlone(FrameworkElement label, FrameworkElement control, DataGridColumn dcol, Style StyleObjectCommon)
        {
            if (label != null && StyleObjectCommon.TargetType.IsAssignableFrom(label.GetType()))
                label.Style = StyleObjectCommon;
            if (control != null && StyleObjectCommon.TargetType.IsAssignableFrom(control.GetType()))
                control.Style = StyleObjectCommon;

            if (dcol != null && typeof(DataGridColumnHeader).IsAssignableFrom(StyleObjectCommon.TargetType))
            {
                dcol.HeaderStyle = StyleObjectCommon;
            }

            if (dcol != null && typeof(DataGridCell).IsAssignableFrom(StyleObjectCommon.TargetType))
            {
                dcol.CellStyle = StyleObjectCommon;
            }
        }

        //apply the resource styles that matches the runtimetype suffixed on the stylename

        private void StyleDataGridColumnFromStyleName(ref bool anyResourceFoundAtAll, string style, ref DataGridColumn dcol, ViewModelColumn vc)
        {
            // Keys are the style name, an optional part and the column type name, as in
            // "price.DataGridTextColumn" or "price.HeaderStyle.DataGridTextColumn". For a
            // non-empty name, missing element, cell and header styles fall back to keys such as
            // "price.gridcell.stylesinmodel".
            if (dcol != null)
            {
                Style StyleObjectElementSpecific = TryFindResource(style + "." + dcol.GetType().Name) as Style;
                Style StyleObjectElementSpecificOld = TryFindResource(style + ".ElementStyle." + dcol.GetType().Name) as Style;
                Style StyleObjectEditElementSpecific = TryFindResource(style + ".EditingElementStyle." + dcol.GetType().Name) as Style;
                Style StyleObjectCellSpecific = TryFindResource(style + ".CellStyle." + dcol.GetType().Name) as Style;
                Style StyleObjectHeaderSpecific = TryFindResource(style + ".HeaderStyle." + dcol.GetType().Name) as Style;

                if (!string.IsNullOrEmpty(style))
                {
                    if (StyleObjectElementSpecificOld == null)
                        StyleObjectElementSpecificOld = TryFindResource(style + ".gridelement.stylesinmodel") as Style;
                    if (StyleObjectCellSpecific == null)
                        StyleObjectCellSpecific = TryFindResource(style + ".gridcell.stylesinmodel") as Style;
                    if (StyleObjectHeaderSpecific == null)
                        StyleObjectHeaderSpecific = TryFindResource(style + ".gridheader.stylesinmodel") as Style;
                }

                if (StyleObjectHeaderSpecific != null)
                {
                    anyResourceFoundAtAll = true;
                    dcol.HeaderStyle = StyleObjectHeaderSpecific;
                }

                // The element style goes to ElementStyle on a bound column and to CellStyle on a
                // template column.
                if (dcol is DataGridBoundColumn && StyleObjectElementSpecificOld != null)
                {
                    anyResourceFoundAtAll = true;
                    (dcol as DataGridBoundColumn).ElementStyle = StyleObjectElementSpecificOld;
                }
                if (dcol is DataGridTemplateColumn && StyleObjectElementSpecificOld != null)
                {
                    anyResourceFoundAtAll = true;
                    (dcol as DataGridTemplateColumn).CellStyle = StyleObjectElementSpecificOld;
                }

                if (dcol is DataGridBoundColumn && StyleObjectEditElementSpecific != null)
                {
                    anyResourceFoundAtAll = true;
                    (dcol as DataGridBoundColumn).EditingElementStyle = StyleObjectEditElementSpecific;

                    // With a positive Length tag on a text column, the editing style is replaced
                    // by a TextBox style based on the found one that adds MaxLength. For a tag
                    // value of "40", MaxLength becomes 40; zero, a negative number or text that
                    // does not parse leaves the found style in place. Sealing freezes the new
                    // style against later changes.
                    if (vc.ModelInfo != null && vc.ModelInfo.TaggedValues != null && dcol is DataGridTextColumn)
                    {
                        ITaggedValue tvmaxlength = vc.ModelInfo.TaggedValues.GetItemByTag(Eco.UmlRt.EcoTaggedValues.Length.Tag);
                        int maxlength;
                        if (tvmaxlength != null && tvmaxlength.Value != null && int.TryParse(tvmaxlength.Value, out maxlength))
                        {
                            if (maxlength > 0)
                            {
                                Style MaxSizedStyle = new Style(typeof(TextBox), StyleObjectEditElementSpecific);
                                MaxSizedStyle.Setters.Add(new Setter(TextBox.MaxLengthProperty, maxlength));
                                (dcol as DataGridTextColumn).EditingElementStyle = MaxSizedStyle;
                                MaxSizedStyle.Seal(); //prevents it from being modified
                            }
                        }
                    }
                }

                if (StyleObjectCellSpecific != null)
                {
                    anyResourceFoundAtAll = true;
                    dcol.CellStyle = StyleObjectCellSpecific;
                }
                // The general style is used as cell or header style only where no more specific
                // style was found and its TargetType fits.
                if (StyleObjectElementSpecific != null)
                {
                    anyResourceFoundAtAll = true;
                    if (StyleObjectCellSpecific == null && typeof(DataGridCell).IsAssignableFrom(StyleObjectElementSpecific.TargetType))
                    {
                        dcol.CellStyle = StyleObjectElementSpecific;
                    }
                    if (StyleObjectHeaderSpecific == null && typeof(DataGridColumnHeader).IsAssignableFrom(StyleObjectElementSpecific.TargetType))
                        dcol.HeaderStyle = StyleObjectElementSpecific;
                }
                // Clearing the reference stops StyleBasedOnStyleNameAlone from replacing a column
                // style that is set here or was already set.
                if (StyleObjectElementSpecific != null || dcol.CellStyle != null || dcol.HeaderStyle != null)
                    dcol = null;
            }
        }

        /// <summary>
        /// Returns true when a label or control style was applied. SetResourceReference keeps a
        /// live reference to the key, so a resource that is replaced later updates the control, and
        /// a missing key leaves the style unset.
        /// </summary>
        internal bool StyleAnyControlFromStyleName(ViewModelColumn vcol, ref bool anyResourceFoundAtAll, string style, FrameworkElement label, FrameworkElement control, Image image, Button imagebutton, Grid labelcontrolcollectinggrid, Border labelcontrolcollectingborder, Control actualcontrol)
        {
            bool styled = false;

            FrameworkElement value_text_for_labelgrid = null;
            // A label placed with a DataGrid is text shown above the grid, so it is kept aside and
            // styled with the AboveGrid key instead of the label keys.
            if (control is DataGrid && label != null) //Same as OnTop, offset to create a Grid above DG
            {
                value_text_for_labelgrid = label;
                label = null;
            }

            //Label
            if (label != null) //Label here
            {
                // With style "name" and a TextBlock label, "name.above.TextBlock" is tried when
                // labels are on top, then "name.TextBlock".
                Style labelstyle = null;
                string stylename = "";
                if (LabelOnTop)
                {
                    stylename = style + ".above." + label.GetType().Name;
                    labelstyle = TryFindResource(stylename) as Style;
                }
                if (labelstyle == null)
                {
                    stylename = style + "." + label.GetType().Name;   //lookup classname
                    labelstyle = TryFindResource(stylename) as Style;
                }
                if (labelstyle != null)
                {
                    this.ApplyStyleToLabelAndCheckForIconUseThatHasAnExtraStackpanel(label, stylename);
                    styled = true;
                    anyResourceFoundAtAll = true;
                }

                // Applied after the type-specific style, so the model style wins when both exist.
                Style labelstyle2 = TryFindResource(style + ".componentlabel.stylesinmodel") as Style;
                if (labelstyle2 != null)
                {
                    this.ApplyStyleToLabelAndCheckForIconUseThatHasAnExtraStackpanel(label, style + ".componentlabel.stylesinmodel");
                    styled = true;
                    anyResourceFoundAtAll = true;
                }
            }

            //Control - could be a TextBlock in readonly mode
            if (control != null)
            {
                if (control is DataGrid && value_text_for_labelgrid != null && value_text_for_labelgrid is TextBlock) //Same as OnTop, offset to create a Grid above DG
                {
                    Style aboveGridStyle = TryFindResource(style + ".AboveGrid.TextBlock") as Style;
                    if (aboveGridStyle != null)
                        value_text_for_labelgrid.SetResourceReference(FrameworkElement.StyleProperty, style + ".AboveGrid.TextBlock");
                }
                else
                    if (control is CheckBox && (control as CheckBox).Content is TextBlock)
                    {
                        Style cbStyle = TryFindResource(style + ".CheckBox.TextBlock") as Style;
                        if (cbStyle != null)
                            ((control as CheckBox).Content as TextBlock).SetResourceReference(FrameworkElement.StyleProperty, style + ".CheckBox.TextBlock");
                    }

                // Static columns look for keys with a ".static" suffix, such as
                // "name.Image.static".
                string suffixforstatic = "";

                if (vcol.IsStatic)
                    suffixforstatic = ".static";

                if (image != null)
                {
                    image.SetResourceReference(FrameworkElement.StyleProperty, style + ".Image" + suffixforstatic);
                    //.group and .static should also be supported on button? We keep the image suffixes here for compatibility
                    if (imagebutton != null)
                        imagebutton.SetResourceReference(FrameworkElement.StyleProperty, style + ".ImageButton" + suffixforstatic);
                }

                if (labelcontrolcollectinggrid != null)
                {
                    labelcontrolcollectinggrid.SetResourceReference(FrameworkElement.StyleProperty, style + ".labelcontrolcollectinggrid" + suffixforstatic);
                }

                // Uses the style-specific key when it exists and otherwise a bare key that starts
                // with ".", so a shared default can style every border. A component style from the
                // model is applied last and so wins.
                if (labelcontrolcollectingborder != null)
                {
                    string style_path = ".labelcontrolcollectingborder" + suffixforstatic;

                    if (TryFindResource(style + style_path) as Style != null)
                        labelcontrolcollectingborder.SetResourceReference(FrameworkElement.StyleProperty, style + style_path);
                    else
                        labelcontrolcollectingborder.SetResourceReference(FrameworkElement.StyleProperty, style_path);

                    Style borderStyleFromModel = TryFindResource(style + ".component.stylesinmodel") as Style;
                    if (borderStyleFromModel != null)//when we have one there, always use it, even if styles in xaml also exist for this
                        labelcontrolcollectingborder.SetResourceReference(FrameworkElement.StyleProperty, style + ".component.stylesinmodel");
                }

                //general rule - if there is a specific style, then use it
                Style StyleObjectControlSpecific = TryFindResource(style + "." + control.GetType().Name) as Style;
                // Style for the control's exact type, such as "name.TextBox". For a DataGrid the
                // column header, row header, row and cell styles are also bound, with keys built
                // from the column's StyleRef.
                if (StyleObjectControlSpecific != null)
                {
                    anyResourceFoundAtAll = true;
                    control.SetResourceReference(FrameworkElement.StyleProperty, style + "." + control.GetType().Name);

                    if (control is DataGrid)
                    {
                        (control as DataGrid).SetResourceReference(DataGrid.ColumnHeaderStyleProperty, vcol.StyleRef + ".ColumnHeaderStyle." + control.GetType().Name);
                        (control as DataGrid).SetResourceReference(DataGrid.RowHeaderStyleProperty, vcol.StyleRef + ".RowHeaderStyle." + control.GetType().Name);
                        (control as DataGrid).SetResourceReference(DataGrid.RowStyleProperty, vcol.StyleRef + ".RowStyle." + control.GetType().Name);
                        (control as DataGrid).SetResourceReference(DataGrid.CellStyleProperty, vcol.StyleRef + ".CellStyle." + control.GetType().Name);
                    }

                    styled = true;
                    anyResourceFoundAtAll = true;
                }


                // A Grid control stands for a wrapper, so its GroupBox or ListView held as the
                // actual control gets the component content style; other controls and TextBlocks
                // get a key with their type name, such as
                // "name.TextBox.componentcontent.stylesinmodel".
                if (!string.IsNullOrEmpty(style))
                {
                    if (control is Grid) //if we have a group box around, also look for it
                    {
                        if (actualcontrol != null)
                        {
                            if (actualcontrol is GroupBox)
                            {
                                GroupBox gb = actualcontrol as GroupBox;
                                Style ccss = TryFindResource(style + ".GroupBox.componentcontent.stylesinmodel") as Style;
                                if (ccss != null)
                                {
                                    gb.SetResourceReference(FrameworkElement.StyleProperty, style + ".GroupBox.componentcontent.stylesinmodel");
                                    styled = true;
                                }
                            }
                            else if (actualcontrol is ListView)
                            {
                                ListView lv = actualcontrol as ListView;
                                Style ccss = TryFindResource(style + ".ListView.componentcontent.stylesinmodel") as Style;
                                if (ccss != null)
                                {
                                    lv.SetResourceReference(FrameworkElement.StyleProperty, style + ".ListView.componentcontent.stylesinmodel");
                                    styled = true;
                                }
                            }
                        }
                    }
                    else
                        if (control is Control || control is TextBlock)
                        {
                            string ccsname = style + "." + control.GetType().Name + ".componentcontent.stylesinmodel";
                            Style ccss = TryFindResource(ccsname) as Style;
                            if (ccss != null)
                            {
                                control.SetResourceReference(FrameworkElement.StyleProperty, ccsname);
                                styled = true;
                            }
                        }
                }
            }
            return styled;
        }

        /// <summary>
        /// Reads the targets from the column's spawned artifacts dictionary, and each one not
        /// present stays null. The "control" entry is either a FrameworkElement or a
        /// DataGridColumn; for a content override a "stylecontrol" entry replaces it, so styles
        /// land on the component inside the override. An "image" entry is read together with the
        /// "imagebutton" entry.
        /// </summary>
        internal void GetStyleTargets(ViewModelColumn vcol,Dictionary<string, object> spawnedArtifacts, out FrameworkElement control, out DataGridColumn dcol, out FrameworkElement label,
            out Image image, out Button imagebutton, out Grid labelcontrolcollectinggrid, out Border labelcontrolcollectingborder, out Control actualcontrol)
        {
            control = null;
            dcol = null;
            image = null;
            imagebutton = null;
            labelcontrolcollectinggrid = null;
            labelcontrolcollectingborder = null;
            actualcontrol = null;

            if (spawnedArtifacts.ContainsKey("control"))
            {
                control = spawnedArtifacts["control"] as FrameworkElement;
                if (control == null)
                    dcol = spawnedArtifacts["control"] as DataGridColumn;
                if (vcol.ContentOverride && spawnedArtifacts.ContainsKey("stylecontrol"))
                {
                    Object o = spawnedArtifacts["stylecontrol"];
                    if (o is DataGridColumn)
                        dcol = o as DataGridColumn;
                    else
                        control = o as FrameworkElement;
                }
            }

            label = null;
            if (spawnedArtifacts.ContainsKey("label"))
                label = spawnedArtifacts["label"] as FrameworkElement;
            if (spawnedArtifacts.ContainsKey("image"))
            {
                image = spawnedArtifacts["image"] as Image;
                imagebutton = spawnedArtifacts["imagebutton"] as Button;
            }
            if (spawnedArtifacts.ContainsKey("labelcontrolcollectinggrid"))
            {
                labelcontrolcollectinggrid = spawnedArtifacts["labelcontrolcollectinggrid"] as Grid;
            }
            Object tmp;
            if (spawnedArtifacts.TryGetValue("labelcontrolcollectingborder", out tmp) && tmp is Border)
                labelcontrolcollectingborder = tmp as Border;
            if (spawnedArtifacts.ContainsKey("actualcontrol"))
                actualcontrol = spawnedArtifacts["actualcontrol"] as Control;
        }

        /// <summary>
        /// A label whose parent StackPanel holds exactly two TextBlocks, such as an icon and its
        /// text, gets the same style on both children.
        /// </summary>
        private void ApplyStyleToLabelAndCheckForIconUseThatHasAnExtraStackpanel(FrameworkElement label, string stylename)
        {
            label.SetResourceReference(FrameworkElement.StyleProperty, stylename);
            if (label.Parent is StackPanel)
            {
                StackPanel sp = label.Parent as StackPanel;
                if (sp.Children.Count == 2
                    && sp.Children[0] is TextBlock
                    && sp.Children[1] is TextBlock)
                {
                    (sp.Children[0] as TextBlock).SetResourceReference(TextBlock.StyleProperty, stylename);
                    (sp.Children[1] as TextBlock).SetResourceReference(TextBlock.StyleProperty, stylename);
                }
            }
        }


        /// <summary>
        /// Expects a lower-case name. h1 is 14 point bold with no margin, h2 is 12 point bold
        /// indented 5, h3 is 10 point italic indented 10, and any other name only gets a margin of
        /// 10 left and 3 top.
        /// </summary>
        private void StyleLabel(OnColumnUIApplyStyleArgs e, string style, TextBlock label)
        {
            if (style == "h1")
            {
                label.Margin = new Thickness(0);
                label.FontSize = 14;
                label.FontWeight = FontWeights.Bold;
            }
            else if (style == "h2")
            {
                label.Margin = new Thickness(5, 0, 0, 0);
                label.FontSize = 12;
                label.FontWeight = FontWeights.Bold;
            }
            else if (style == "h3")
            {
                label.Margin = new Thickness(10, 0, 0, 0);
                label.FontSize = 10;
                label.FontStyle = FontStyles.Italic;
            }
            else
            {
                label.Margin = new Thickness(10, 3, 0, 0);
            }
        }
        /// <summary>
        /// Set by ResetViewSizeToOriginal; LayoutUpdated keeps using the unstretched size until the
        /// control reports that size, then clears it.
        /// </summary>
        bool _postboxResetViewSizeToOriginal = false;

        /// <summary>
        /// Sizes seen at the last layout pass; -1 makes the next pass treat the size as changed.
        /// </summary>
        private double _lastknownActualHeight;
        private double _lastknownActualWidth;

        /// <summary>
        /// Acts only when the parent viewport has shrunk below the last known size but is still
        /// larger than the unstretched size. With an unstretched width of 400 and a last width of
        /// 700, a new width of 500 resets the stretch, while 350 does not.
        /// </summary>
        public void ParentViewportSizeInformation(double w, double h)
        {
            if (
                    (w < _lastknownActualWidth && w > _orgUnStrechedWidth)
                ||
                    (h < _lastknownActualHeight && h > _orgUnStrechedHeight)
                )
            {
                ReconsiderLayoutSize();
            }
        }




        //Resize issues

        public void ReconsiderLayoutSize()
        {
            // Nothing was captured yet, so there is no original size to go back to.
            if (_orgColWidths.Count == 0 || _orgRowHeights.Count == 0)
                return;

            // Forces the next LayoutUpdated to see a size change and stretch the last column and
            // row again.
            _lastknownActualHeight = -1;
            _lastknownActualWidth = -1;

            Grid layoutGrid = this.Content as Grid;
            // Only the last column and row are reset, since only they are ever stretched; this is
            // skipped if the column or row count changed since capture.
            if (layoutGrid.ColumnDefinitions.Count == _orgColWidths.Count && layoutGrid.RowDefinitions.Count == _orgRowHeights.Count)
            {
                layoutGrid.ColumnDefinitions[layoutGrid.ColumnDefinitions.Count - 1].Width = new GridLength(_orgColWidths[layoutGrid.ColumnDefinitions.Count - 1]);
                layoutGrid.RowDefinitions[layoutGrid.RowDefinitions.Count - 1].Height = new GridLength(_orgRowHeights[layoutGrid.RowDefinitions.Count - 1]);
            }

        }

        /// <summary>
        /// Only sets a request and invalidates; the next LayoutUpdated carries it out.
        /// </summary>
        public void ResetViewSizeToOriginal()
        {
            _postboxResetViewSizeToOriginal = true;
            InvalidateVisual();
            
        }

        /// <summary>
        /// Sums of the captured column widths and row heights.
        /// </summary>
        private double _orgUnStrechedWidth = 0;
        private double _orgUnStrechedHeight = 0;

        /// <summary>
        /// Column widths and row heights as first laid out, captured in LayoutUpdated.
        /// </summary>
        private List<double> _orgColWidths = new List<double>();
        private List<double> _orgRowHeights = new List<double>();
        /// <summary>
        /// Forces the next size change to capture the column and row sizes again; set again when a
        /// splitter drag completes.
        /// </summary>
        private bool _resetDesiredGridSize = true;

        /// <summary>
        /// Called for each DataGrid whose hard size is released in placing container mode.
        /// </summary>
        public Action<ViewModelWPFUserControl, DataGrid> OnDataGridAddedInPlacingContainer;

        internal FlexPanelLayout.Flexpanel _theMainFlexPanel;

        public Dictionary<ViewModelClass, List<Button>> MenuButtonDictionary = new Dictionary<ViewModelClass, List<Button>>();

        public double OrgUnStrechedWidth
        {
            get { return _orgUnStrechedWidth; }
        }

        public double OrgUnStrechedHeight
        {
            get { return _orgUnStrechedHeight; }
        }

        /// <summary>
        /// Skipped in design mode and during a splitter drag. In normal rendering mode a size
        /// change first captures the unstretched sizes when needed, then widens only the last
        /// column and row to fill the control. With columns of 100, 150 and 200 and a width of 600,
        /// the last column gets max(200, 600 - 250) = 350; at a width of 400 it stays 200, so
        /// columns never shrink below their first size. Both modes then release hard control sizes,
        /// apply a deferred root element and run queued cell styles.
        /// </summary>
        void ViewModelWPFUserControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (DesignMode)
                return; //Skip this and leave the rendered view as is if in designmode

            if (_insideSplitterResize)
                return; //Skip this and leave the rendered view as is if in splitter has an open move..

            Grid layoutGrid = this.Content as Grid;
            double uuacw = this.ActualWidth;
            double uuach = this.ActualHeight;

            // While a reset is pending the unstretched size is used instead of the actual one,
            // until the actual size matches it.
            if(_postboxResetViewSizeToOriginal)
            {
                if (uuacw == OrgUnStrechedWidth
                    && uuach == OrgUnStrechedHeight)
                {
                    _postboxResetViewSizeToOriginal = false;
                }
                uuacw = OrgUnStrechedWidth;
                uuach = OrgUnStrechedHeight;
            }


            if (!PlacingContainerRenderingMode)
            {
                if (uuacw != _lastknownActualWidth 
                    || uuach != _lastknownActualHeight
                    )
                {
                    // Sizes are captured again when asked to or when the grid now has a different
                    // number of columns or rows.
                    if (
                        _resetDesiredGridSize || _orgColWidths.Count != layoutGrid.ColumnDefinitions.Count
                        || _orgRowHeights.Count != layoutGrid.RowDefinitions.Count)
                    {
                        _resetDesiredGridSize = false;
                        _orgColWidths.Clear();
                        _orgRowHeights.Clear();
                        _orgUnStrechedWidth = 0;
                        _orgUnStrechedHeight = 0;
                        for (int i = 0; i < layoutGrid.ColumnDefinitions.Count; i++)
                        {
                            double h = layoutGrid.ColumnDefinitions[i].ActualWidth;
                            // Fixes each column at its current actual width as an absolute length,
                            // so later stretching starts from these pixel values.
                            layoutGrid.ColumnDefinitions[i].Width = new GridLength(h);
                            _orgColWidths.Add(h);
                            _orgUnStrechedWidth += h;
                        }
                        for (int i = 0; i < layoutGrid.RowDefinitions.Count; i++)
                        {
                            double h = layoutGrid.RowDefinitions[i].ActualHeight;
                            layoutGrid.RowDefinitions[i].Height = new GridLength(h);
                            _orgRowHeights.Add(h);
                            _orgUnStrechedHeight += h;
                        }
                    }

                    if (ViewModel != null
                        && layoutGrid.ColumnDefinitions.Count > 0
                        && layoutGrid.RowDefinitions.Count > 0)
                    {
                        double accw = 0;


                        for (int i = 0; i < layoutGrid.ColumnDefinitions.Count - 1; i++)
                        {
                            accw += _orgColWidths[i];
                        }
                        int cldeflst = layoutGrid.ColumnDefinitions.Count - 1;
                        double newwidth = Math.Max(_orgColWidths[cldeflst], uuacw - accw);
                        double curwidth = layoutGrid.ColumnDefinitions[cldeflst].Width.Value;
                        // Comparing rounded values skips assignments for differences that round to
                        // the same whole pixel, each of which would start another layout pass.
                        if (Math.Round(newwidth) != Math.Round(curwidth))
                            layoutGrid.ColumnDefinitions[cldeflst].Width = new GridLength(newwidth);

                        accw = 0;
                        for (int i = 0; i < layoutGrid.RowDefinitions.Count - 1; i++)
                        {
                            accw += _orgRowHeights[i];
                        }
                        int rldeflst = layoutGrid.RowDefinitions.Count - 1;
                        newwidth = Math.Max(_orgRowHeights[rldeflst], uuach - accw);
                        curwidth = layoutGrid.RowDefinitions[rldeflst].Height.Value;
                        if (Math.Round(newwidth) != Math.Round(curwidth))
                            layoutGrid.RowDefinitions[rldeflst].Height = new GridLength(newwidth);
                    }
                }
            }

            // Recorded after any stretching, so the next pass only works again when the size
            // changes.
            _lastknownActualWidth = uuacw;
            _lastknownActualHeight = uuach;

            // Controls registered in this list get automatic width and height after the first
            // layout, so their explicit size only guided the first measure. In placing container
            // mode a DataGrid also gets a minimum height of 60 and is handed to
            // OnDataGridAddedInPlacingContainer. The list is cleared, so each control is handled
            // once.
            foreach (System.Windows.Controls.Control control in _controlToNullOutHardWidthAndHeightOnAfterLayoutGridIsMessured)
            {
                if (PlacingContainerRenderingMode)
                {
                    control.Width = double.NaN;
                    control.Height = double.NaN;
                    if (control is System.Windows.Controls.DataGrid)
                    {
                        (control as System.Windows.Controls.DataGrid).MinHeight = 60;
                        if (OnDataGridAddedInPlacingContainer != null)
                            OnDataGridAddedInPlacingContainer(this, control as System.Windows.Controls.DataGrid);
                    }
                }
                else
                {
                    control.Width = double.NaN;
                    control.Height = double.NaN;
                }
            }
            _controlToNullOutHardWidthAndHeightOnAfterLayoutGridIsMessured.Clear();
            if (ViewModel != null)
            {
                if (_deferedElementAssignUntilDesiredSizesKnown != null)
                {
                    // Assigned only when it differs from the current element; the pending value is
                    // cleared only after an assignment.
                    if (ViewModel.GetElement() != _deferedElementAssignUntilDesiredSizesKnown)
                    {
                        ViewModel.SetElement(_deferedElementAssignUntilDesiredSizesKnown);
                        _deferedElementAssignUntilDesiredSizesKnown = null;
                    }
                }
                // Runs each queued cell style action once and empties the queue. While they run,
                // DeferedDataGridCellStyleAdd ignores new entries, so styling a cell cannot queue
                // more work for this pass; the finally block resets the flag even when an action
                // throws.
                if (_DeferedDataGridCellStyle.Count() != 0)
                {
                    _IsCurrentlyInCellStyleApplyWithinLayout = true;
                    try
                    {
                        foreach (Action updateCellStyle in _DeferedDataGridCellStyle.Values)
                            updateCellStyle();
                        _DeferedDataGridCellStyle.Clear();
                    }
                    finally
                    {
                        _IsCurrentlyInCellStyleApplyWithinLayout = false;
                    }
                }
            }
        }

        /// <summary>
        /// Filled by vm_OnColumnUIOverride and processed by DeferedColumnOverridesDo.
        /// </summary>
        private List<OnColumnUIOverrideArgs> _deferedColumnOverrides;

        private IEcoObject _deferedElementAssignUntilDesiredSizesKnown;

        /// <summary>
        /// Event fires as default styles are applied to the controls. Handling here will suppress default styling for the specific control/-s, i.e. no appropriate MDD Xaml Styles will be automatically applied by the basic framework
        /// arguments
        /// sender: The viewmodel column asking for being rendered
        /// OnColumnUIApplyStyleArgs .Control - The control that will usually get a style
        /// OnColumnUIApplyStyleArgs .Label - The label that will usually get a style
        /// 
        /// Used to implement for example Tooltips (but should also be used for 'Personality' to the UI to satisfy a DataSource requirement.    
        /// </summary>
        public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;
        /// <summary>
        /// To set which DataGrid Columns to present in a DataGrid, this event is fired just before presenting the DataGrid Columns to the View
        /// arguments
        /// sender: The viewmodel column asking for being rendered
        /// OnColumnUIOverrideArgs .ListToBindTo - List of columns
        /// OnColumnUIOverrideArgs .DataGrid  - The DataGrid about to be bound to the Columns
        /// OnColumnUIOverrideArgs .UseDefaultSorts  - Whether to use defaults when evaluating what column to show, or treat the list as 'fixed'.
        /// OnColumnUIOverrideArgs .AcceptColumn  -  Event fired for each candidate for presentation. Boolean to decide wheteher to actually include in the Grid being presented
        /// OnColumnUIOverrideArgs .CreateMenu  -  Event fired - create a popup Menu-structure that replaces the header row
        /// </summary>
        public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;
        /// <summary>
        /// When subscribed, it replaces the default AutoForm navigation in Navigate.
        /// </summary>
        public event EventHandler<OnDoubleClickInGridsArgs> OnDoubleClickInGrids;

        public event EventHandler<Runtime.ViewModel.OnSignalUpdateContextMenuInExternalWECPOFUIComponentEventArgs> OnSignalUpdateContextMenuInExternalWECPOFUIComponent;

        internal void HandleContentOverride(ViewModelColumn vc, Grid g)
        {
        }

        /// <summary>
        /// Static, so every instance uses the same splitter size and design mode brush.
        /// </summary>
        private static double _splitterSize;
        private static System.Windows.Media.Brush _SplitterBackground;
        public static readonly DependencyProperty LabelOnTopProperty;
        public static readonly DependencyProperty MenuButtonOnGridAndGroupProperty;

        public static double SplitterSize
        {
            get { return _splitterSize; }
            set { _splitterSize = value; }
        }

        public static System.Windows.Media.Brush SplitterBackgroundDesignMode
        {
            get { return _SplitterBackground; }
            set { _SplitterBackground = value; }
        }

        public bool LabelOnTop
        {
            get { return (bool)GetValue(LabelOnTopProperty); }
            set { SetValue(LabelOnTopProperty, value); }
        }


        public static void LabelOnTopChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public bool MenuButtonOnGridAndGroup
        {
            get { return (bool)GetValue(MenuButtonOnGridAndGroupProperty); }
            set { SetValue(MenuButtonOnGridAndGroupProperty, value); }
        }


        /// <summary>
        /// Splitter placement is delegated to CommonXamlStuff, then every GridSplitter in the grid
        /// is hooked. A drag that starts stops LayoutUpdated from changing sizes, and a completed
        /// drag makes the next pass capture the new sizes as the unstretched ones.
        /// </summary>
        internal void ConsiderSplitters(Eco.ViewModel.Runtime.ViewModel vm)
        {
            Eco.Xaml.CommonXamlStuff.ConsiderSplitters(vm, this.DesignMode, SplitterBackgroundDesignMode, SplitterSize, this.Content as Grid);
            foreach (FrameworkElement fe in (this.Content as Grid).Children)
            {
                if (fe is GridSplitter)
                {
                    (fe as GridSplitter).DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(ViewModelWPFUserControl_DragStarted);
                    (fe as GridSplitter).DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(ViewModelWPFUserControl_DragCompleted);
                }
            }
        }

        void ViewModelWPFUserControl_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            _resetDesiredGridSize = true;
            _insideSplitterResize = false;
        }

        void ViewModelWPFUserControl_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _insideSplitterResize = true;
        }

        /// <summary>
        /// Raised before a grid's last row action runs; the handler can cancel the standard action
        /// through ContinueWithStandardImp.
        /// </summary>
        public event EventHandler<OnGridLastRowActionArgs> OnGridLastRowAction;
        /// <summary>
        /// The argument text is stored in the OCL variable "vGridActionArgument" before any handler
        /// runs, so both the handler and the action can read it. The action runs by class and
        /// column runtime name unless a handler sets ContinueWithStandardImp to false.
        /// </summary>
        internal void ExecuteGridLastRowAction(Runtime.ViewModelClass viewModelClass, ViewModelColumn actioncolumn, string argtext)
        {
            if (this.ViewModel != null)
                this.ViewModel.SetOclVariableValueFromName("vGridActionArgument", argtext);
            try
            {
                bool callactionnomatterwhat = true;
                if (OnGridLastRowAction != null)
                {
                    OnGridLastRowActionArgs oa = new OnGridLastRowActionArgs()
                    {
                        ViewModelClass = viewModelClass,
                        ActionColumn=actioncolumn,
                        ArgumentText=argtext,
                        ContinueWithStandardImp = callactionnomatterwhat
                    };
                    
                    OnGridLastRowAction(this, oa);
                    callactionnomatterwhat= oa.ContinueWithStandardImp;
                }


                if (callactionnomatterwhat)
                {
                    if (this.ViewModel != null && viewModelClass != null && actioncolumn != null)
                    {
                        this.ViewModel.ExecuteAction(viewModelClass.RuntimeName, actioncolumn.RuntimeName);
                    }
                }
            }
            finally
            {
            }


        }

        /// <summary>
        /// Same as Teardown.
        /// </summary>
        public void Dispose()
        {
            Teardown();
        }

        private System.Windows.Controls.Grid _commonPagerControlToolTip;
        private System.Windows.Controls.Grid _SeekerGrid;

        /// <summary>
        /// Creates the hidden pager container on the first call only and records the grid it will
        /// be attached to; HasPaging is true from then on.
        /// </summary>
        internal Grid SetThePagingControlOnThis(Grid thegridcontrol)
        {

            if (_commonPagerControlToolTip == null)
            {
                _commonPagerControlToolTip = new Grid();
                _commonPagerControlToolTip.Visibility = Visibility.Hidden;
            }
            _SeekerGrid = thegridcontrol;
            return _commonPagerControlToolTip;
        }

        public bool HasPaging()
        {
            return _commonPagerControlToolTip != null;
        }

        /// <summary>
        /// Needs SetThePagingControlOnThis first. The first call places the pager bottom right in
        /// row 2 of the grid, above other children, with one click handler for all its buttons.
        /// Each call rebuilds the buttons from the OCL variables vSeekerPageCount, vSeekerPage,
        /// which is zero based, and vSeekerPageLength; if any is missing or not an int, the old
        /// buttons are removed and no new ones are added.
        /// </summary>
        public void UpdatePageControlAfterSearch()
        {
            if (_commonPagerControlToolTip != null && _SeekerGrid != null)
            {
                if (_commonPagerControlToolTip.Children.Count == 0)
                {
                    _commonPagerControlToolTip.VerticalAlignment = VerticalAlignment.Bottom;
                    _commonPagerControlToolTip.HorizontalAlignment = HorizontalAlignment.Right;
                    _commonPagerControlToolTip.Margin = new Thickness(0, 0, 20, 0);
                    StackPanel rowspanels = new StackPanel() { Orientation = Orientation.Horizontal };
                    _commonPagerControlToolTip.Children.Add(rowspanels);
                    rowspanels.HorizontalAlignment = HorizontalAlignment.Left;
                    Panel.SetZIndex(_commonPagerControlToolTip, 10000);
                    Grid.SetRow(_commonPagerControlToolTip, 2);
                    _SeekerGrid.Children.Add(_commonPagerControlToolTip);

                    // A single routed handler serves every button through its Tag: "prev" and
                    // "next" move one page within bounds, and a number tag selects that page, so
                    // tag "12" sets vSeekerPage to 11. Each change reruns the search.
                    rowspanels.AddHandler(Button.ClickEvent, new RoutedEventHandler((object s, RoutedEventArgs e) =>
                        {
                            e.Handled = true;
                            string tag = (e.OriginalSource as Button).Tag as string;
                            if (tag == "prev")
                            {
                                int page = (int)ViewModel.GetOclVariableValueFromName("vSeekerPage").AsObject;
                                if (page > 0)
                                {
                                    ViewModel.SetOclVariableValueFromName("vSeekerPage", page - 1);
                                    ViewModel.ExecuteSearchAction(false);
                                }
                            }
                            else if (tag == "next")
                            {
                                int page = (int)ViewModel.GetOclVariableValueFromName("vSeekerPage").AsObject;
                                int pagecount = (int)ViewModel.GetOclVariableValueFromName("vSeekerPageCount").AsObject;
                                if (page + 1 < pagecount)
                                {
                                    ViewModel.SetOclVariableValueFromName("vSeekerPage", page + 1);
                                    ViewModel.ExecuteSearchAction(false);
                                }
                            }
                            else
                            {
                                ViewModel.SetOclVariableValueFromName("vSeekerPage", int.Parse(tag) - 1);
                                ViewModel.ExecuteSearchAction(false);
                            }
                        }
                        ));
                }
                StackPanel rowspanel = _commonPagerControlToolTip.Children[0] as StackPanel;
                rowspanel.Children.Clear();



                var vSeekerPageCount = ViewModel.GetOclVariableValueFromName("vSeekerPageCount");
                var vSeekerPage = ViewModel.GetOclVariableValueFromName("vSeekerPage");
                var vSeekerPageLength = ViewModel.GetOclVariableValueFromName("vSeekerPageLength");

                if (vSeekerPageCount != null && vSeekerPage != null && vSeekerPageCount.AsObject is int && vSeekerPage.AsObject is int && vSeekerPageLength != null && vSeekerPageLength.AsObject is int)
                {
                    int pagecount = (int)vSeekerPageCount.AsObject;
                    int curpage = (int)vSeekerPage.AsObject;
                    int pagelength = (int)vSeekerPageLength.AsObject;

                    // The pager is shown only when there is more than one page. With 10 pages and
                    // vSeekerPage 2 the buttons are <<, 1, 2, a bold 3, 4, ...10 and >>. With four
                    // pages or fewer only the page numbers appear.
                    if (pagecount > 1)
                    {

                        _commonPagerControlToolTip.Visibility = Visibility.Visible;
                        Style buttonstart = TryFindResource("PagingButton_start") as Style;
                        Style buttonmiddle = TryFindResource("PagingButton_middle") as Style;
                        Style buttonend = TryFindResource("PagingButton_end") as Style;
                        Style buttonpagesize = TryFindResource("PagingButton_pagesize") as Style;

                        if (pagecount > 4)
                            rowspanel.Children.Add(new Button() { Content = "<<", Tag = "prev", Style = buttonstart });
                        for (int pageNumber = 1; pageNumber <= Math.Min(4, pagecount); pageNumber++)
                        {
                            TextBlock tb = new TextBlock();
                            if (pageNumber == curpage + 1)
                                tb.Inlines.Add(new Bold(new Run(pageNumber.ToString())));
                            else
                                tb.Inlines.Add(pageNumber.ToString());

                            rowspanel.Children.Add(new Button() { Content = tb, Tag = pageNumber.ToString(), Style = buttonmiddle });
                        }
                        if (pagecount > 4)
                        {
                            TextBlock tb = new TextBlock();
                            tb.Text = "..." + pagecount;
                            rowspanel.Children.Add(new Button() { Content = tb, Tag = pagecount.ToString(), Style = buttonmiddle });
                            rowspanel.Children.Add(new Button() { Content = ">>", Tag = "next", Style = buttonend });
                        }
                        // Only a positive whole number is written to vSeekerPageLength; the search
                        // is not rerun here.
                        TextBox pagelengthtext = new TextBox() { Text = pagelength.ToString(), Tag = "pagelength", Style = buttonpagesize, MinWidth = 20 };
                        pagelengthtext.TextChanged += new TextChangedEventHandler((object s, TextChangedEventArgs e) =>
                        {
                            int newlength;
                            if (int.TryParse((s as TextBox).Text, out newlength) && newlength > 0)
                            {
                                ViewModel.SetOclVariableValueFromName("vSeekerPageLength", newlength);
                            }
                        }
                        );
                        rowspanel.Children.Add(new TextBlock() { Text = " ⌀" });
                        rowspanel.Children.Add(pagelengthtext);

                        // Forces a layout pass so DesiredSize reflects the new buttons before it
                        // is used as the fixed height.
                        rowspanel.UpdateLayout();
                        _commonPagerControlToolTip.Height = _commonPagerControlToolTip.DesiredSize.Height;
                    }
                    else
                    {
                        _commonPagerControlToolTip.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        public event EventHandler<OnPopulateMenuButtonArgs> OnPopulateMenuButton;

        /// <summary>
        /// Lets subscribers fill the context menu of a menu button for the given class.
        /// </summary>
        internal void PopulateMenuButton(ContextMenu contextMenu, Runtime.ViewModelClass owningDisplayClass)
        {
            if (OnPopulateMenuButton != null)
            {
                OnPopulateMenuButton(this, new OnPopulateMenuButtonArgs() { ContextMenu = contextMenu, ViewModelClass = owningDisplayClass });
            }
        }

        public bool IsThereAnyVerticalPCOverflowHideSetThatWouldIndicateThatWeShouldDisableTheScreenVertScroll { get; internal set; }

        public object LastClickedSenderByRendersAction { get; internal set; }

        #region "combobox alerts"

        /// <summary>
        /// The value is added to a running count; AnyOpenComboBox is true while the count is above
        /// zero.
        /// </summary>
        internal void DropDownOpenClose(int v)
        {
            _comboedits += v;
        }

        public bool AnyOpenComboBox
        {
            get
            {
                return _comboedits > 0;
            }
        }

        private int _comboedits = 0;

        #endregion

        private bool _IsCurrentlyInCellStyleApplyWithinLayout = false;

        /// <summary>
        /// When true, LayoutUpdated does not stretch the grid and treats DataGrids specially when
        /// releasing sizes.
        /// </summary>
        public bool PlacingContainerRenderingMode { get; internal set; }

        private List<Grid> _PreviewGrids = new List<Grid>();

        public List<Grid> PreviewGrids
        {
            get { return _PreviewGrids; }
        }


        #region GenerateLayoutTree

        



        public static string RootFolderForStaticImages { get; set; }
        
        private bool _insideSplitterResize = false;
        /// <summary>
        /// Controls given a hard size for the first measure; LayoutUpdated sets them back to
        /// automatic size and empties the list.
        /// </summary>
        internal List<Control> _controlToNullOutHardWidthAndHeightOnAfterLayoutGridIsMessured = new List<Control>();
        #endregion

        /// <summary>
        /// At most one pending action per cell; for a cell already queued, later actions are
        /// ignored until the queue is run.
        /// </summary>
        Dictionary<RenderedTupleProperty, Action> _DeferedDataGridCellStyle = new Dictionary<RenderedTupleProperty, Action>();

        /// <summary>
        /// Ignored while queued actions are running inside LayoutUpdated.
        /// </summary>
        internal void DeferedDataGridCellStyleAdd(RenderedTupleProperty cell, Action updateCellStyle)
        {
            if (!_IsCurrentlyInCellStyleApplyWithinLayout)
                if (!_DeferedDataGridCellStyle.ContainsKey(cell))
                    _DeferedDataGridCellStyle.Add(cell, updateCellStyle);
        }

        /// <summary>
        /// Only borders whose MaxWidth is exactly the column span times the view model's column
        /// width are changed. Inside a placing container of a Row type the limit becomes PCMaxSize,
        /// otherwise PCMaxSizeSecondary, or no limit when that value is not positive; without a
        /// placing container it becomes four times the old limit. With a span of 2 and a column
        /// width of 100, a border capped at 200 becomes 800 without a container.
        /// </summary>
        public void RemoveTheImposedMaxWidth(Eco.ViewModel.Runtime.ViewModel vm)
        {
            if (vm!=null)
            {
                foreach (var vmc in vm.AllViewModelClasses)
                {
                    foreach (var vmcol in vmc.Value.Columns)
                    {
                        Object labelcontrolcollectingborder;
                        if (vmcol.SpawnedArtifacts.TryGetValue("labelcontrolcollectingborder",out labelcontrolcollectingborder))
                        {
                            if (labelcontrolcollectingborder is FrameworkElement)
                            {
                                int columnspan = Grid.GetColumnSpan(labelcontrolcollectingborder as FrameworkElement);
                                if ((labelcontrolcollectingborder as FrameworkElement).MaxWidth == columnspan * vm.ColWidth)
                                {
                                    if (vmcol.PlacingContainer!=null)
                                    {
                                        if (vmcol.PlacingContainer.Type.StartsWith("Row"))
                                        {
                                            if (vmcol.PCMaxSize > 0)
                                                (labelcontrolcollectingborder as FrameworkElement).MaxWidth = vmcol.PCMaxSize;
                                            else
                                                (labelcontrolcollectingborder as FrameworkElement).MaxWidth = double.PositiveInfinity;
                                        }
                                        else
                                        {
                                            if (vmcol.PCMaxSizeSecondary > 0)
                                                (labelcontrolcollectingborder as FrameworkElement).MaxWidth = vmcol.PCMaxSizeSecondary;
                                            else
                                                (labelcontrolcollectingborder as FrameworkElement).MaxWidth = double.PositiveInfinity;
                                        }
                                    }
                                    else
                                        (labelcontrolcollectingborder as FrameworkElement).MaxWidth = columnspan * vm.ColWidth * 4;
                                }
                                
                            }
                        }
                    }
                }
            }

        }

        public event EventHandler<ViewModelColumnPlacementDoneArgs> OnViewModelColumnPlacementDone;

        /// <summary>
        /// Raised once a column's control has been placed, so subscribers can adjust it.
        /// </summary>
        internal void SignalPlacementDone(ViewModelColumn vcol, UIElement ctrl)
        {
            if (OnViewModelColumnPlacementDone != null)
                OnViewModelColumnPlacementDone(this, new ViewModelColumnPlacementDoneArgs() { Vcol = vcol, Ctrl = ctrl });
        }


        /// <summary>
        /// Keys this instance added, so Teardown removes only its own entries from the shared
        /// dictionary.
        /// </summary>
        Dictionary<string, ImplementorPlusViewModelClassForListboxRow> _ViewModelClassPostBoxInstanceIdDict = new Dictionary<string, ImplementorPlusViewModelClassForListboxRow>();
        static Dictionary<string, ImplementorPlusViewModelClassForListboxRow> _ViewModelClassPostBoxInstanceIdDictGlobalStatic;

        /// <summary>
        /// An id already registered by this instance is ignored. Ids must also be unique across all
        /// live instances, since Add on the shared dictionary throws on a duplicate key.
        /// </summary>
        internal void RegisterViewModelClassPostBoxInstanceId(string theViewModelClassPostBoxInstanceId, ViewModelClass vclass, ViewModelImplementorWPF viewModelImplementorWPF)
        {
            if (!_ViewModelClassPostBoxInstanceIdDict.ContainsKey(theViewModelClassPostBoxInstanceId))
            {
                var entry = new ImplementorPlusViewModelClassForListboxRow()
                {
                    ViewModelClass = vclass,
                    ViewModelImplementorWPF = viewModelImplementorWPF
                };
                _ViewModelClassPostBoxInstanceIdDict.Add(theViewModelClassPostBoxInstanceId, entry);
                _ViewModelClassPostBoxInstanceIdDictGlobalStatic.Add(theViewModelClassPostBoxInstanceId, entry);
            }
        }

        /// <summary>
        /// Removes this instance's ids from the shared dictionary and forgets them locally.
        /// </summary>
        internal void ViewModelClassPostBoxInstanceIdDictTearDown()
        {
            foreach (string key in _ViewModelClassPostBoxInstanceIdDict.Keys)
            {
                _ViewModelClassPostBoxInstanceIdDictGlobalStatic.Remove(key);
            }
            _ViewModelClassPostBoxInstanceIdDict.Clear();
        }

        /// <summary>
        /// Looks in the shared dictionary, so an entry registered by any live instance is found; an
        /// unknown id gives null.
        /// </summary>
        internal static ImplementorPlusViewModelClassForListboxRow FindViewModelClassFromPostBoxInstanceId(string id)
        {
            ImplementorPlusViewModelClassForListboxRow ret;
            if (_ViewModelClassPostBoxInstanceIdDictGlobalStatic.TryGetValue(id, out ret))
            {
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Value of StaysOpen saved when action execution starts, restored when it ends.
        /// </summary>
        bool _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecutionReturnValue = false;
        Popup _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution;

        /// <summary>
        /// Does nothing unless a popup was recorded. Calls come in pairs: true saves StaysOpen and
        /// forces it on, false restores the saved value. Two start calls in a row would save the
        /// forced value.
        /// </summary>
        public void MakeSurePossiblePopUPStaysOpenWhileWeExecuteAction(bool start)
        {
            if (_youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution != null)
            {
                if (start)
                {
                    _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecutionReturnValue = _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution.StaysOpen;
                    _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution.StaysOpen = true;
                }
                else
                {
                    _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution.StaysOpen = _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecutionReturnValue;
                }
            }
        }

        /// <summary>
        /// Records the popup hosting this control so
        /// MakeSurePossiblePopUPStaysOpenWhileWeExecuteAction can act on it; null forgets it.
        /// </summary>
        public void MakeSureYouKnowYouAreInAPopUP(Popup value)
        {
            _youAreInAPopUpAndAsSuchYouWantToChangeStayOpenDuringActionExecution = value;
        }
    }
}
