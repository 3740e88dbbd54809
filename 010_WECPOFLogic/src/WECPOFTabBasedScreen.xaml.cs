/*
 * Hosts a view-model user control (viewModelUC) as one screen of a tab-based window environment.
 * The constructor swaps the control's content for a zoomable layout: a ScrollViewer holds
 * ContentGrid, and a slider-driven ScaleTransform scales it. Mouse, wheel and touch handlers share
 * anchor fields to pan and zoom. SetEcoSpaceAndVmName must run before most behaviour works,
 * because it attaches the environment and creates the shared screen-logic object. Save, search, OK
 * enabling, header updates and teardown are delegated to that object. Modal OK and Cancel go
 * through the WECPOFTabBased environment's view-stack logic, and the OK action runs before the
 * view is closed on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Eco.ViewModel.WPF;
using Eco.Services;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ViewModel;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;

namespace WECPOFLogic
{
    public partial class WECPOFTabBasedScreen : UserControl, IWECPOFWin
    {
        /// <summary>
        /// Set only by EnterModalState, and IsModalOkEnabled requires it, so OK is never enabled on
        /// a screen that was not entered as modal.
        /// </summary>
        private bool _isModalState=false;
        /// <summary>
        /// Set by SetIsClosing and cleared by WakeUpFromSleep. While it is true, SetRoot skips
        /// version-following of variables and delete supervision.
        /// </summary>
        private bool _isClosing = false;
        /// <summary>
        /// Assigned in SetEcoSpaceAndVmName and null until then. The modal methods return early
        /// unless it is a WECPOFTabBased.
        /// </summary>
        private IWECPOFWindowEnvironment _winEnv;
        /// <summary>
        /// Collected through OnDataGridAddedInPlacingContainer. When the view model control loads
        /// in placing-container mode, the inner ScrollViewer of each virtualized grid in this list
        /// has content scrolling turned off.
        /// </summary>
        private List<DataGrid> _ListOfDataGridsWeNeedToManuallyResize=new List<DataGrid>();

        
        /// <summary>
        /// InitializeComponent must run first, because SetUpForScrollerWithZoom moves ContentGrid
        /// into the zoom layout. The new Guid keys a dirty-list context here, and the same Guid is
        /// later stamped onto the view model's InstanceIdentity for saving.
        /// </summary>
        public WECPOFTabBasedScreen(EcoSpace es)
        {
            this.InitializeComponent();
            this.Identity = Guid.NewGuid();
            EcoServiceHelper.GetDirtyListForContextService(es).EnterContext(Identity);
            SetUpForScrollerWithZoom();
        }

        public bool IsPopUpShow
        {
            get;
            set;
        }

        #region ZoomAndScroll

        private ScrollViewer _scrollviewer;
        private Slider _zoomSlider;
        private Button _ButtonAutoFit;

        /// <summary>
        /// The two screen-size variables are looked up once, on the first size change that sees a
        /// view model. If the width variable is missing, later size changes skip the update
        /// entirely.
        /// </summary>
        private bool _vClientScreenVarsChecked=false;
        private IElement _vClientScreenHeight = null;
        private IElement _vClientScreenWidth = null;

        /// <summary>
        /// Pointer position and outer scroll offsets captured at press time. Every drag computes
        /// its new offset relative to these values, not relative to the previous move.
        /// </summary>
        private Point _downPos;
        private double _scrollviewerHorizontalOffsetAtClick;
        private double _scrollviewerVerticalOffsetAtClick;
        /// <summary>
        /// True only inside DoZoom. It makes SetZoomInternal scroll so that the point under the
        /// zoom center stays in place.
        /// </summary>
        private bool _ZoomOnGoing;
        private Point _zoomcenter;
        private TextBlock _tb;
        private ScaleTransform _scaletrans;
        private Viewbox _Viewbox;
        /// <summary>
        /// Only written by YouAreMountedInOverlayOfThis.
        /// </summary>
        private WECPOFTabBasedScreen _YouAreMountedInOverlayOfThis;

        /// <summary>
        /// Named parts are found with the local recursive FindName below. The slider's ValueChanged
        /// handler is attached before Value is set to 100, so that assignment goes through
        /// Slider_ValueChanged whenever it changes the value.
        /// </summary>
        private void SetUpForScrollerWithZoom()
        {
            this.Content = this.FindResource("GridForZoomApproach") as Grid;
            _scrollviewer = FindName(this.Content as Grid, "ScrollViewer") as ScrollViewer;
            _scrollviewer.SizeChanged += new SizeChangedEventHandler(scrollviewer_SizeChanged);
            _scrollviewer.Focusable = false;
            Border b = FindName(this.Content as Grid, "Border") as Border;
            _tb = FindName(this.Content as Grid, "TextBlock") as TextBlock;
            _zoomSlider = FindName(this.Content as Grid, "Slider") as Slider;
            _zoomSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
            _ButtonAutoFit = FindName(this.Content as Grid, "ButtonAutoFit") as Button;
            _ButtonAutoFit.Click += new RoutedEventHandler((_s, _e) => 
            {
              this.ManageAutoFit();            
            });

            WECPOFZoomStackPanel = FindName(this.Content as Grid, "WECPOFZoomStackPanel") as StackPanel;

           

            // Moving ContentGrid into the Border inside the ScrollViewer lets the LayoutTransform
            // scale it while the ScrollViewer still measures the scaled size.
            b.Child = ContentGrid;
            _zoomSlider.Value = 100;

            // Records where the press happened and the scroll offsets at that moment, as the
            // baseline for the drag in PreviewMouseMove.
            ContentGrid.PreviewMouseDown += new MouseButtonEventHandler((_s, _e) =>
            {
                this._downPos = _e.GetPosition(this);
                this._scrollviewerHorizontalOffsetAtClick = _scrollviewer.HorizontalOffset;
                this._scrollviewerVerticalOffsetAtClick = _scrollviewer.VerticalOffset;
            });

            // Releases the capture taken during a drag, so controls receive the mouse again.
            ContentGrid.PreviewMouseUp += new MouseButtonEventHandler((_s, _e) =>
            {
                ContentGrid.ReleaseMouseCapture();
            });

            // Panning starts only when the press lands directly on a Grid (background) or Ctrl is
            // held, so presses on ordinary controls are left alone. Example: at horizontal offset
            // 100, dragging 30 px to the right scrolls to 100 - 30 = 70.
            ContentGrid.PreviewMouseMove += new MouseEventHandler((_s, _e) =>
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed && (_e.OriginalSource is Grid || Keyboard.Modifiers == ModifierKeys.Control))
                {
                    Point pos = _e.GetPosition(this);

                    Point diff = new Point(pos.X - this._downPos.X, pos.Y - _downPos.Y);
                    // A press with no movement returns here, so a plain click does not capture the
                    // mouse.
                    if (diff.X == 0 && diff.Y == 0) return;

                    ContentGrid.CaptureMouse();

                    InnerContentToNewPosition(this._scrollviewerHorizontalOffsetAtClick - diff.X, this._scrollviewerVerticalOffsetAtClick - diff.Y);
                }
            });


            #region SupportForTouch
            // Touch state captured by the three touch handlers. lastlenbetweenfingers of -1 means
            // there is no previous pinch distance to compare against.
            HashSet<int> fingers = new HashSet<int>();
            Dictionary<int, Point> fingerpos = new Dictionary<int, Point>();
            double lastlenbetweenfingers = -1.0;
            this.PreviewTouchDown += new EventHandler<TouchEventArgs>((s, e) =>
            {
                // Each new finger resets the pan anchor and the pinch baseline, so the first
                // two-finger move only records a distance and does not zoom.
                this._downPos = e.GetTouchPoint(this).Position;
                this._scrollviewerHorizontalOffsetAtClick = _scrollviewer.HorizontalOffset;
                this._scrollviewerVerticalOffsetAtClick = _scrollviewer.VerticalOffset;
                fingers.Add(e.TouchDevice.Id);
                lastlenbetweenfingers = -1.0;
            });

            this.PreviewTouchMove += new EventHandler<TouchEventArgs>((s, e) =>
            {
                var tp = e.GetTouchPoint(this);

                if (fingerpos.ContainsKey(e.TouchDevice.Id))
                    fingerpos[e.TouchDevice.Id] = tp.Position;
                else
                    fingerpos.Add(e.TouchDevice.Id, tp.Position);

                //zoom
                if (fingers.Count == 2 && fingerpos.Count == 2)
                {
                    this.CaptureTouch(e.TouchDevice);

                    // With exactly two entries, First and Last are the two distinct fingers.
                    Point a = fingerpos.Values.First();
                    Point b = fingerpos.Values.Last();
                    double xlen = a.X - b.X;
                    double ylen = a.Y - b.Y;
                    double lenbetweenfingers = Math.Sqrt(Math.Pow(xlen, 2) + Math.Pow(ylen, 2));
                    if (lastlenbetweenfingers > -1)
                    {
                        if (lastlenbetweenfingers - lenbetweenfingers > 1) this.DoZoom(-5, this._downPos);
                        if (lastlenbetweenfingers - lenbetweenfingers < -1) this.DoZoom(5, this._downPos);//scale up
                    }
                    lastlenbetweenfingers = lenbetweenfingers;
                    e.Handled = true;
                }
                //move
                if (fingers.Count == 1 && fingerpos.Count == 1)
                {
                    Point pos = tp.Position;
                    Point diff = new Point(pos.X - this._downPos.X, pos.Y - _downPos.Y);
                    if (diff.X == 0 && diff.Y == 0) return;

                    this.CaptureTouch(e.TouchDevice);

                    InnerContentToNewPosition(this._scrollviewerHorizontalOffsetAtClick - diff.X, this._scrollviewerVerticalOffsetAtClick - diff.Y);
                    e.Handled = true;
                }
            });

            // Clearing every stored position means the remaining finger is re-added on its next
            // move before any pan or pinch check runs.
            this.PreviewTouchUp += new EventHandler<TouchEventArgs>((s, e) =>
            {
                this.CaptureTouch(e.TouchDevice);
                fingers.Remove(e.TouchDevice.Id);
                fingerpos.Clear();
            });
            #endregion


            // Pushes the view model control's actual size, truncated to int, into the OCL
            // variables if they exist. After the first check, updates continue only if the width
            // variable was found, so a view that defines only the height variable is updated once.
            this.SizeChanged += new SizeChangedEventHandler((s, e) =>
            {
                if (ViewModelUC != null && ViewModelUC.ViewModel!=null && (_vClientScreenWidth != null || !_vClientScreenVarsChecked))
                {
                    //check for vClientScreenVars once
                    if (!_vClientScreenVarsChecked)
                    {
                        _vClientScreenHeight = ViewModelUC.ViewModel.GetOclVariableValueFromName("vClientScreenHeight");
                        _vClientScreenWidth = ViewModelUC.ViewModel.GetOclVariableValueFromName("vClientScreenWidth");
                        _vClientScreenVarsChecked = true;
                    }
                    if (_vClientScreenWidth != null)
                        _vClientScreenWidth.SetValue<int>((int)ViewModelUC.ActualWidth);
                    if (_vClientScreenHeight != null)
                        _vClientScreenHeight.SetValue<int>((int)ViewModelUC.ActualHeight);
                }
            });
            
        }

        /// <summary>
        /// When true, auto-fit uses the smaller of the width and height ratios so that both
        /// dimensions fit. Otherwise it fits the width only.
        /// </summary>
        public bool FitWillZoomToMatchXandY
        {
            get; set;
        }

        /// <summary>
        /// Compares the available viewport with the control's unstretched size. A ratio above 1
        /// resets to 100%; otherwise zoom is ratio*96. Example: 800 / 1000 = 0.8 gives
        /// SetZoom(76.8).
        /// </summary>
        public void ManageAutoFit()
        {
            double wratio = _scrollviewer.ActualWidth / ViewModelUC.OrgUnStrechedWidth;
            double hratio = _scrollviewer.ActualHeight / ViewModelUC.OrgUnStrechedHeight;
            double ratio = wratio;
            if (this.FitWillZoomToMatchXandY)
            {
                if (wratio > hratio)
                    ratio = hratio;
            }

            if (ratio > 1)
                SetZoom(100);
            else
                SetZoom((ratio * 96));
        }

        /// <summary>
        /// Negative offsets are clamped to 0. This happens when a drag pulls past the top or left
        /// edge.
        /// </summary>
        private void InnerContentToNewPosition(double x, double y)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;
            this._scrollviewer.ScrollToHorizontalOffset(x);
            this._scrollviewer.ScrollToVerticalOffset(y);
        }

        /// <summary>
        /// Ctrl+wheel zooms by 10 at the mouse position and consumes the event. A plain wheel is
        /// re-raised on the outer ScrollViewer only when the nearest inner ScrollViewer cannot
        /// scroll further in the wheel direction, or when no inner ScrollViewer exists.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                int delta = -10;
                if (e.Delta > 0) delta = 10;
                this.DoZoom(delta, Mouse.GetPosition(this.ContentGrid));
                e.Handled = true;
            }
            else
            {
                //if ScrollViewer is in normal scroll mode then we need to make sure that the user can scroll to the bottom of the content
                //and that the user can scroll to the top of the content
                //to do this we check here and if needed disable the scroll event here
                //and instead create a new event and raise that on the scroll viewer

                bool doWeNeedToRouteDueToScreenLimits = true; 

                // Walks up the visual tree from the element under the mouse. The walk stops at
                // this control, at the view model control or at the outer ScrollViewer, so only an
                // inner ScrollViewer is found.
                for (DependencyObject d = this.InputHitTest(e.GetPosition(this)) as DependencyObject; d != this && d != this.viewModelUC && d != this._scrollviewer && d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
                {
                    if (d is ScrollViewer)
                    {
                        double offs = ((d as ScrollViewer).VerticalOffset);
                        double offsMax = ((d as ScrollViewer).ScrollableHeight);
                        // A negative Delta means scrolling down. The inner viewer keeps the wheel
                        // while it is not at ScrollableHeight going down, or not at 0 going up.
                        if ((offs != offsMax) && e.Delta < 0)
                        {
                            //all up to the viewmodelusercontrol can scroll mov down.
                            doWeNeedToRouteDueToScreenLimits = false;
                        }
                        else if (offs != 0 && e.Delta > 0)
                        {
                            //all up to the viewmodelusercontrol can scroll  mov up.
                            doWeNeedToRouteDueToScreenLimits = false;
                        }
                        break;//we have found the ScrollViewer using in the View for the ViewModelUserControl - bail out
                    }
                }

                if (doWeNeedToRouteDueToScreenLimits)
                {
                    // No re-routing while a combo box is reported open, so the wheel keeps acting
                    // on its dropdown.
                    if (!UserControl.AnyOpenComboBox)
                    {
                        MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                        eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                        _scrollviewer.RaiseEvent(eventArg);
                    }
                }
            }
            base.OnPreviewMouseWheel(e);
        }

        /// <summary>
        /// The zoom center comes from the current mouse position over ContentGrid, not from the
        /// zoomcenter argument. A step is applied only if the result stays strictly inside the
        /// slider's range. Example: with Maximum 200, 195 + 10 = 205 is rejected and the zoom stays
        /// at 195.
        /// </summary>
        private void DoZoom(int delta, Point zoomcenter)
        {
            this._zoomcenter = Mouse.GetPosition(this.ContentGrid);
            this._ZoomOnGoing = true;
            try
            {
                if (delta != 0)
                {
                    // Setting Value raises Slider_ValueChanged synchronously while _ZoomOnGoing is
                    // still true, which lets SetZoomInternal keep the zoom center fixed.
                    if ((this._zoomSlider.Value + delta < _zoomSlider.Maximum) && (this._zoomSlider.Value + delta > _zoomSlider.Minimum))
                        this._zoomSlider.Value = this._zoomSlider.Value + delta;
                }
            }
            finally
            {
                this._ZoomOnGoing = false;
            }
        }

        /// <summary>
        /// Reports the viewport in unscaled content units. Example: an 800 px viewport at 200% zoom
        /// is reported as 800 / 2 = 400.
        /// </summary>
        void scrollviewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double zoomScale = (this._zoomSlider.Value / 100);
            viewModelUC.ParentViewportSizeInformation(this._scrollviewer.ViewportWidth / zoomScale, this._scrollviewer.ViewportHeight / zoomScale);
        }

        /// <summary>
        /// Applies the new scale and, in the tab environment, stores the rounded percentage under
        /// this view model's name.
        /// </summary>
        void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.SetZoomInternal(e.NewValue);
            if (WinEnv is WECPOFTabBased)
                (WinEnv as WECPOFTabBased).ZoomForWindowChangedValue(this.ViewModelUC.ViewModelName, (int)Math.Round(e.NewValue));
        }

        /// <summary>
        /// Calling SetZoomInternal directly means the transform is applied even when the slider
        /// already holds this value and raises no ValueChanged.
        /// </summary>
        public void SetZoom(double zoom)
        {
            this._zoomSlider.Value = zoom;
            this.SetZoomInternal(zoom);
        }

        /// <summary>
        /// Builds a fresh uniform ScaleTransform. During DoZoom, if the center lies inside the
        /// control, it scrolls by the center's displacement. Example: center (100,50) at scale 1.5
        /// maps to (150,75), so the offset becomes (50,25).
        /// </summary>
        private void SetZoomInternal(double zoom)
        {
            double zoomScale = zoom / 100;
            this._scaletrans = new ScaleTransform() { ScaleX = zoomScale, ScaleY = zoomScale };
            if (this._ZoomOnGoing)
            {
                Point transformedCenter = this._scaletrans.Transform(this._zoomcenter);
                if (this._zoomcenter.X > 0 && this._zoomcenter.Y > 0 && this._zoomcenter.X < this.ActualWidth && this._zoomcenter.Y < this.ActualHeight)
                {
                    Point newPosition = new Point(transformedCenter.X - this._zoomcenter.X, transformedCenter.Y - this._zoomcenter.Y);
                    InnerContentToNewPosition(newPosition.X, newPosition.Y);
                }
            }
            ContentGrid.LayoutTransform = this._scaletrans;
            // The label shows the rounded percentage, for example 76.8 becomes 77%.
            this._tb.Text = Math.Round(zoomScale * 100).ToString() + "%";
            viewModelUC.ParentViewportSizeInformation(this._scrollviewer.ViewportWidth / zoomScale, this._scrollviewer.ViewportHeight / zoomScale);
        }

        /// <summary>
        /// Depth-first search that returns the first element with the given name. A
        /// ContentControl's Content is checked before its visual children, so content that is not
        /// yet in the visual tree is still found.
        /// </summary>
        private FrameworkElement FindName(FrameworkElement fe, string name)
        {
            if (fe == null)
                return null;
            ContentControl contentControl = fe as ContentControl;
            if (contentControl != null && contentControl.Content is FrameworkElement && (contentControl.Content as FrameworkElement).Name == name)
                return contentControl.Content as FrameworkElement;
            int childCount = VisualTreeHelper.GetChildrenCount(fe);
            for (int i = 0; i < childCount; i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(fe, i) as FrameworkElement;
                if (child.Name == name)
                    return child;
                FrameworkElement found = FindName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// An alternative to the zoom layout: ContentGrid is placed in a top-left Viewbox, and
        /// vb_LayoutUpdated resizes the view model control to match the screen's aspect ratio.
        /// </summary>
        public void SetUpForViewbox()
        {
            _Viewbox = new Viewbox() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, Name = "TheViewBox" };
            this.Content = _Viewbox;
            _Viewbox.Child = ContentGrid;
            _Viewbox.LayoutUpdated += new EventHandler(vb_LayoutUpdated);
        }

        /// <summary>
        /// Reads the scale the Viewbox applied from its child visual, counting it only when above
        /// 1. It returns early when the Viewbox fills the control within 20 px in both directions
        /// and the scale is at most 1.1.
        /// </summary>
        void vb_LayoutUpdated(object sender, EventArgs e)
        {
            if (viewModelUC.ViewModel != null && _Viewbox != null)
            {
                double currentScale = 1;
                ContainerVisual containerVisual = VisualTreeHelper.GetChild(_Viewbox, 0) as ContainerVisual;
                if (containerVisual != null)
                {
                    ScaleTransform scaleTransform = containerVisual.Transform as ScaleTransform;
                    if (scaleTransform != null && scaleTransform.ScaleX > 1)
                        currentScale = scaleTransform.ScaleX;
                }
                if (this.ActualWidth - _Viewbox.ActualWidth < 20 && this.ActualHeight - _Viewbox.ActualHeight < 20 && currentScale <= 1.1)
                    return;

                // Content size is the grid's rows and columns plus 2 each, times the row height
                // and column width.
                double contentHeight = (viewModelUC.ViewModel.RowCount + 2) * viewModelUC.ViewModel.RowHeight;
                double contentWidth = (viewModelUC.ViewModel.ColCount + 2) * viewModelUC.ViewModel.ColWidth;
                double screenRatio = this.ActualWidth / this.ActualHeight;
                double contentRatio = contentWidth / contentHeight;
                double newWidth;
                double newHeight;
                // Expands the content to the screen's aspect ratio. Example: content 1000x500
                // (ratio 2) on a 1200x800 screen (ratio 1.5) keeps width 1000 and sets height 1000
                // / 1.5 = 666.67.
                if (contentRatio > screenRatio)
                {
                    newWidth = contentWidth;
                    newHeight = contentWidth / screenRatio;
                }
                else
                {
                    newWidth = screenRatio * contentHeight;
                    newHeight = contentHeight;
                }
                // When the Viewbox is enlarging, the control's current size scaled up by that
                // factor is used instead, so the Viewbox no longer has to enlarge.
                if (currentScale > 1)
                {
                    newHeight = viewModelUC.ActualHeight * currentScale;
                    newWidth = viewModelUC.ActualWidth * currentScale;
                }
                // Sizes are rounded to two decimals and assigned only when they differ from the
                // current size, because each assignment triggers another LayoutUpdated pass. A
                // zero ActualHeight makes screenRatio infinite, and the IsInfinity checks keep the
                // resulting infinite width from being assigned.
                newWidth = Math.Round(newWidth * 100) / 100;
                newHeight = Math.Round(newHeight * 100) / 100;
                if (newWidth != Math.Round(viewModelUC.ActualWidth * 100) / 100 && !double.IsInfinity(newWidth))
                    viewModelUC.Width = newWidth;
                if (newHeight != Math.Round(viewModelUC.ActualHeight * 100) / 100 && !double.IsInfinity(newHeight))
                    viewModelUC.Height = newHeight;
            }
        }

        private void YouAreMountedInOverlayOfThis(WECPOFTabBasedScreen wECPOFTabBasedScreen)
        {
            this._YouAreMountedInOverlayOfThis = wECPOFTabBasedScreen;
        }

        void ScrollViewer_LayoutUpdated(object sender, EventArgs e)
        {
        }


        void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        void ScrollViewer_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
        }



        #endregion

        #region SaveContext
        /// <summary>
        /// Saves only when the screen logic exists and confirms that the save is acceptable. The
        /// view model is stamped with this screen's Identity before
        /// SaveContextBasedOnInstanceIdentity runs, matching the dirty-list context entered in the
        /// constructor.
        /// </summary>
        public void SaveContext()
        {
            if(this._WECPOFCommonTabBasedScreenLogic!=null)
            if (_WECPOFCommonTabBasedScreenLogic.CheckIfSaveReallyIsOkDueToPotentialErrors())
            {
                _winEnv.WorkTrailInfo_Save(this.ViewModelUC.ViewModelName);
                this.ViewModelUC.ViewModel.InstanceIdentity = this.Identity;
                this.ViewModelUC.ViewModel.SaveContextBasedOnInstanceIdentity(false);
            }
        }
        #endregion
      
        #region IWECPOFWin Members

        
        /// <summary>
        /// Returns the same control as the UserControl property.
        /// </summary>
        public Eco.ViewModel.WPF.ViewModelWPFUserControl  ViewModelUC
        {
            get { return this.viewModelUC; }
        }
        

        public Guid Identity
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an empty string when no view model is attached.
        /// </summary>
        public string ViewModelIdentity
        {
            get
            {
                if (this.viewModelUC.ViewModel!=null)
                    return this.viewModelUC.ViewModel.RootViewModelClass.Identity;
                return "";
            }
        }
        public ActionInfoToUseOnOk ActionExecuteOnOk
        {
            get;
            private set;
        }

        public ViewModelWPFUserControl UserControl
        {
            get { return this.viewModelUC; }
        }

        /// <summary>
        /// Stores the OK action and its enable expression. If a dialog window is set, it gets the
        /// action's translated presentation as its title, and this is dispatched to the main
        /// thread.
        /// </summary>
        void IWECPOFWin.EnterModalState(ActionInfoToUseOnOk actionExecuteOnOk, string expressionForModelOkEnable)
        {
            this.ActionExecuteOnOk = actionExecuteOnOk;
            this.ExpressionForModelOkEnable = expressionForModelOkEnable;
            this._isModalState = true;
            if (this.ModalDialogToShow != null && actionExecuteOnOk!=null && actionExecuteOnOk.AbstractAction!=null && GetEcoSpace() != null)
            {
                var ecospace = this.GetEcoSpace();
                EcoServiceHelper.GetAsyncSupportService(ecospace).DispatchTaskToMainThread(
                    () => 
                    {//Say in WPF you always invoke to dispatcher as you cannot do it from other thread
                        this.ModalDialogToShow.Title=actionExecuteOnOk.AbstractAction.GetPresentationWithTranslation(this.GetEcoSpace());                    
                });            
            }
        }
        

        public bool IsModalState
        {
            get { return this._isModalState; }
        }

        /// <summary>
        /// Returns false outside modal state or before the screen logic exists or after teardown.
        /// </summary>
        public bool IsModalOkEnabled()
        {
            return this.IsModalState && (this._WECPOFCommonTabBasedScreenLogic!=null ? this._WECPOFCommonTabBasedScreenLogic.IsOkEnabled : false);
        }

        /// <summary>
        /// Order matters: the OK action runs before the view closes, so an exception it throws
        /// synchronously is shown in the message box and the view stays open. Without an OK action
        /// the view simply closes with the OK result.
        /// </summary>
        public void DoModalOk()
        {
            if (!(_winEnv is WECPOFTabBased))
                return;

            if (!IsModalOkEnabled())
                return;
            
            if (this._winEnv != null && this.ActionExecuteOnOk!=null)
            {
                // Other views opened from this modal window must close first. If any refuse, the
                // OK is abandoned.
                if (!(this._winEnv as WECPOFTabBased).EnsureAllOtherViewsInModalWinIsClosed())
                    return;

                this._winEnv.WorkTrailInfo_ModalOk(this.viewModelUC.ViewModelName);
                try
                {
                    TabItem tabitem;
                    EcoSpace es = this.GetEcoSpace();
                    (this._winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.HandOverDirtyObjectsFromAndSwitchContextToOpeningViewOfModal(this, out tabitem);

                    //do the on ok before we close - if some error, we may want to cancel
                    EcoServiceHelper.GetAsyncSupportService(es).PerformTaskNowIfInAsyncThread(() => 
                       {
                           this._winEnv.MenuHandling.ExecuteModalOkAction(this, this.ActionExecuteOnOk);
                           //close on main - repaint over in previous context on other thread may get dirt on screen
                           EcoServiceHelper.GetAsyncSupportService(es).DispatchTaskToMainThread(() => 
                              {
                                  // This screen is put back as the tab item's content before Close
                                  // runs, on the main thread.
                                  tabitem.Content = this;
                                  (this._winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(this, true);
                              }
                           );
                       }
                    );
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Problem with ExecuteModalOkAction " + ex.Message);
                }
            }
            else
                (this._winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(this, true);
        }

        /// <summary>
        /// Same closure check as OK. A popup-mode screen is closed as a popup, with no Cancel entry
        /// in the work trail. Otherwise the work trail records the cancel and the view closes with
        /// the non-OK result.
        /// </summary>
        public void DoModalCancel()
        {
            if (!(_winEnv is WECPOFTabBased))
                return;

            if (!(this._winEnv as WECPOFTabBased).EnsureAllOtherViewsInModalWinIsClosed())
                return;
            
            if (this.IsInPopUpMode)
                (this._winEnv as WECPOFTabBased).ClosePopUp();
            else
            {
                this._winEnv.WorkTrailInfo_ModalCancel(this.viewModelUC.ViewModelName);
                (this._winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(this, false);
            }
        }

        private void Button_Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DoModalOk();
        }
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DoModalCancel();
        }

        #region WinManagerSupport
        string IWECPOFWin.ViewModelName
        {
            get
            {
                return this.viewModelUC.ViewModelName;
            }
            set
            {
                this.viewModelUC.ViewModelName = value;
            }
        }

        void IWECPOFWin.BringToFront(IWECPOFWindowEnvironment env)
        {
        }


        void IWECPOFWin.RemoveFromWinEnvironment(IWECPOFWindowEnvironment wECPOFWindowEnvironment)
        {
        }

        IEcoObject IWECPOFWin.GetRoot()
        {
            return this.viewModelUC.RootObject;
        }
        

        /// <summary>
        /// Reverses SetIsClosing and reactivates the view model control, so a screen can be shown
        /// again.
        /// </summary>
        public void WakeUpFromSleep()
        {
            this._isClosing = false;
            ViewModelUC.Active = true;
        }

        /// <summary>
        /// Called to tidy up before making window unavailable for reuse. Unregistre eventhandlers etc
        /// </summary>
        void IWECPOFWin.TearDown()
        {
            this.viewModelUC.RootObject = null; //force normalization - we do this WHILE THE EcoSpace IS ACTIVE even if we run Teardown to force datamodel changes to occur anyway
            // With an active EcoSpace, the screen is flagged as scheduled and the control and
            // logic teardown is dispatched to the main thread. Otherwise both run immediately. In
            // both paths the logic field is set to null, after which the delegating methods below
            // become no-ops.
            if (GetEcoSpace() != null && GetEcoSpace().Active)
            {
                var asy = EcoServiceHelper.GetAsyncSupportService(GetEcoSpace()); //do on main if async thread
                asy.PerformTaskNowIfInAsyncThread(() =>
                {
                    this.IsScheduledForTearDown = true;
                    asy.DispatchTaskToMainThread(() => //but some views are left open and needs teardown on main also, so need to dispatch
                        {
                            this.viewModelUC.Teardown();
                            if (_WECPOFCommonTabBasedScreenLogic != null)
                            {
                                _WECPOFCommonTabBasedScreenLogic.TearDown();
                            }
                            _WECPOFCommonTabBasedScreenLogic = null;
                        }
                    );
                });
            }
            else
            {
                this.viewModelUC.Teardown();
                if (_WECPOFCommonTabBasedScreenLogic != null)
                {
                    _WECPOFCommonTabBasedScreenLogic.TearDown();
                }
                _WECPOFCommonTabBasedScreenLogic = null;
            }
        }

        /// <summary>
        /// Set only in the active-EcoSpace path of TearDown.
        /// </summary>
        public bool IsScheduledForTearDown
        {
            get;
            private set;
        }

        public bool IsClosing()
        {
            return this._isClosing;
        }

        internal void SetIsClosing()
        {
            this._isClosing = true;
        }

        EcoSpace IWECPOFWin.GetEcoSpace()
        {
            return this.viewModelUC.EcoSpace;
        }

        /// <summary>
        /// Returns null when there is no control or no view model.
        /// </summary>
        IExternalVariableList IWECPOFWin.GetVariables()
        {
            return this.viewModelUC?.ViewModel?.GetIExternalVariableList();
        }

        /// <summary>
        /// The environment may inspect and replace the root through the ref argument before it is
        /// assigned. When the screen is not closing, the method needs the screen logic to exist for
        /// delete supervision.
        /// </summary>
        void IWECPOFWin.SetRoot(IEcoObject viewmodelroot)
        {
            if (this.WinEnv != null)
                this.WinEnv.NewRootObjectInspect(this, ref viewmodelroot);

            viewModelUC.RootObject = viewmodelroot;

            if (!_isClosing)
            {
                this.UpdateVMVariablesToFollowHistoryOfRoot(viewmodelroot);
                this._WECPOFCommonTabBasedScreenLogic.SuperwiseForDeleteAndCloseWindowIfDelete(viewmodelroot);
            }
        }

        /// <summary>
        /// Runs only for a live, non-deleted root of a versioned class. Each external variable
        /// holding a versioned object at a different version is replaced by that object's version
        /// at the root's version. Example: root at 7 and variable at 9 gives GetVersion(7, io).
        /// </summary>
        private void UpdateVMVariablesToFollowHistoryOfRoot(IEcoObject root)
        {
            if (root != null && !root.IsNull() && !root.AsIObject().Deleted && root.AsIObject().AsObject != null)
            {
                if (root.AsIObject().UmlClass.Versioned)
                {
                    var vserv = EcoServiceHelper.GetVersionService(root.AsIObject());
                    int snap = vserv.ElementVersion(root.AsIObject());
                    foreach (var xv in viewModelUC.ViewModel.GetIExternalVariableList())
                    {
                        if (xv.StaticUmlType is IClass && (xv.StaticUmlType as IClass).Versioned)
                        {
                            var io = xv.Element as IObject;
                            if (io != null && io.AsObject != null)
                            {
                                if (snap!=vserv.ElementVersion(io))
                                {
                                    IElement o=vserv.GetVersion(snap, io);
                                    viewModelUC.ViewModel.SetOclVariableValueFromName(xv.Name, o); 
                                }
                            }
                        }
                    }
                }                
            }
        }

        public IWECPOFWindowEnvironment WinEnv
        {
            get { return _winEnv; }
        }

        /// <summary>
        /// The first call creates the screen logic and wires handlers. Later calls only
        /// re-initialize it through ReInitForNewShow, so the Loaded, span-fetch and focus handlers
        /// are not attached twice. Removing before adding keeps the search-limit handler subscribed
        /// exactly once.
        /// </summary>
        internal void SetEcoSpaceAndVmName(EcoSpace es, string viewModelName,WECPOFTabBased wECPOFTabBased)
        {
            this._winEnv = wECPOFTabBased;
            if (this._WECPOFCommonTabBasedScreenLogic == null)
            {
                viewModelUC.OnDataGridAddedInPlacingContainer = (uc, dg) => 
                {
                    //We have changed MaxHeight so we have to take one for the team and manually resize datagrids
                    _ListOfDataGridsWeNeedToManuallyResize.Add(dg);
                };

                this._WECPOFCommonTabBasedScreenLogic = new WECPOFCommonTabBasedScreenLogic(this._winEnv, es, viewModelName, this.viewModelUC,this);
                _WECPOFCommonTabBasedScreenLogic.NotifyAboutSearchLimit -= _WECPOFCommonTabBasedScreenLogic_NotifyAboutSearchLimit;
                _WECPOFCommonTabBasedScreenLogic.NotifyAboutSearchLimit += _WECPOFCommonTabBasedScreenLogic_NotifyAboutSearchLimit;
                this.viewModelUC.LayoutGrid.SetResourceReference(Panel.BackgroundProperty, "WECPOFWinContentBackgroundBrush");
                
                if (ViewModelUC.ViewModel != null)
                {
                    ViewModelUC.ViewModel.InstanceIdentity = this.Identity;
                    this.ViewModelUC.ViewModel.OnEnsureSpanFetchStartOrStop+=(s,e)=>
                    {
                        this.ScreenLoadingOverlayAnimationStartOrStop((s as Eco.ViewModel.Runtime.ViewModel).IsEnsureSpanFetchOnGoing);
                    };
                    ViewModelUC.Loaded += new RoutedEventHandler((s, e) =>
                        {
                            ViewModelLoaded();
                            // In placing-container mode the outer horizontal scroll is disabled,
                            // and vertical scroll is disabled only when the control reports an
                            // overflow-hide setting.
                            if (this.viewModelUC.PlacingContainerRenderingMode)
                            {
                                _scrollviewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                                if (this.ViewModelUC.IsThereAnyVerticalPCOverflowHideSetThatWouldIndicateThatWeShouldDisableTheScreenVertScroll)
                                    _scrollviewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                                else
                                    _scrollviewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                                if(_ListOfDataGridsWeNeedToManuallyResize.Count>0)
                                {
                                    foreach (var dg in _ListOfDataGridsWeNeedToManuallyResize)
                                    {
                                        // The grid's template root is expected to be a Border
                                        // wrapping a ScrollViewer. Setting CanContentScroll to
                                        // false makes these grids scroll by pixels instead of by
                                        // item.
                                        if (dg.EnableRowVirtualization && VisualTreeHelper.GetChildrenCount(dg) > 0)
                                        {
                                            Border br=VisualTreeHelper.GetChild(dg, 0) as Border;
                                            if (br != null && br.Child is ScrollViewer)
                                            {
                                                ScrollViewer sv = br.Child as ScrollViewer;
                                                sv.CanContentScroll = false;
                                            }
                                        }
                                    }
                                }
                            }
                        } 
                    );
                }

                // Queued so that focus moves to the first focusable element of the layout grid
                // after the screen is displayed.
                new DisplayQueueThis(() =>
                    {
                        this.viewModelUC.LayoutGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        var fe1 = FocusManager.GetFocusedElement(this.viewModelUC.LayoutGrid);
                        var fe2 = Keyboard.FocusedElement;
                    }
                );
            }
            else
            {
                _WECPOFCommonTabBasedScreenLogic.ReInitForNewShow(this._winEnv, es, viewModelName, this.viewModelUC,this);
            }
        }

        /// <summary>
        /// Notifies the tab environment. The navigate handler is removed before it is added, so
        /// repeated loads subscribe it only once.
        /// </summary>
        private void ViewModelLoaded()
        {
            if (_winEnv is WECPOFTabBased)
            {
                (this._winEnv as WECPOFTabBased).ViewModelLoaded(this);
                if (this.ViewModelUC.ViewModel != null)
                {
                    this.ViewModelUC.ViewModel.OnNavigateUrl -= ViewModel_OnNavigateUrl;
                    this.ViewModelUC.ViewModel.OnNavigateUrl += ViewModel_OnNavigateUrl;
                }
            }
        }

        /// <summary>
        /// open link as external site
        /// </summary>
        private void ViewModel_OnNavigateUrl(object sender, OnNavigateUrlEventArgs e)
        {
            // Null or empty targets are ignored. UseShellExecute opens the target with the
            // system's default handler.
            if (!string.IsNullOrEmpty(e.TargetUrl))
            {
                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(e.TargetUrl);
                sInfo.UseShellExecute = true;
                System.Diagnostics.Process.Start(sInfo);
            }
        }

        /// <summary>
        /// Only the tab environment has a loading overlay, so other environments ignore the fetch
        /// state.
        /// </summary>
        void ScreenLoadingOverlayAnimationStartOrStop(bool isEnsureSpanFetchOnGoing)
        {
            if (_winEnv is WECPOFTabBased)
            {
                (this._winEnv as WECPOFTabBased).ScreenLoadingOverlay(isEnsureSpanFetchOnGoing);
            }
        }

        /// <summary>
        /// Builds a centered popup that closes on an outside click and shows the current row limit
        /// with an "Extend search" button. Each notification adds a new popup to ContentGrid.
        /// </summary>
        void _WECPOFCommonTabBasedScreenLogic_NotifyAboutSearchLimit(object sender, NotifyAboutSearchLimitArgs e)
        {
            System.Windows.Controls.Primitives.Popup pop = new System.Windows.Controls.Primitives.Popup();
            pop.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            pop.Margin = new Thickness(8);
            pop.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Fade;
            pop.StaysOpen = false;
            Border border=new Border();
            border.BorderThickness = new System.Windows.Thickness(3);
            border.BorderBrush = new SolidColorBrush(Colors.Gray);
            StackPanel stk = new StackPanel();
            stk.Background = new SolidColorBrush(Colors.WhiteSmoke);
            border.Child=stk;
            pop.Child = border;

            this.ContentGrid.Children.Add(pop);
            pop.IsOpen = true;
            pop.IsEnabled = true;
            
            TextBlock txt=new TextBlock();
            txt.Foreground = new SolidColorBrush(Colors.Black);
            txt.Text =string.Format("The Search returned more than {0} rows\r\nDo you want to see more rows?",e.CurrentLimit);
            txt.Margin = new Thickness(8);
            stk.Children.Add(txt);

            Button btn = new Button();
            TextBlock b1txt = new TextBlock();
            b1txt.Text = "Extend search";
            btn.Content = b1txt;
            btn.Margin = new Thickness(8);
            
            btn.Click += this.b1_Click;
            stk.Children.Add(btn);

            btn.Tag = pop; //keep ref used in click
            
        }

        /// <summary>
        /// Closes the popup stored in the button's Tag, changes the limit, then re-runs the search
        /// so the new limit applies.
        /// </summary>
        void b1_Click(object sender, RoutedEventArgs e)
        {
            (((sender as Button).Tag as System.Windows.Controls.Primitives.Popup).IsOpen) = false;
            _WECPOFCommonTabBasedScreenLogic.DoubleSearchLimit();
            _WECPOFCommonTabBasedScreenLogic.ExecuteSearch();
        }

        //ugly method supplying the Ecospace by knowing details about ViewModelUserControl, but it is ok
        public EcoSpace GetEcoSpace()
        {
            return this.viewModelUC.EcoSpace;
        }

        #endregion

        #endregion

        #region Exposed methods for internal logic

        /// <summary>
        /// Does nothing when the screen logic is absent.
        /// </summary>
        internal void UpdateHeaderText(bool force)
        {
            if(_WECPOFCommonTabBasedScreenLogic!=null)
                _WECPOFCommonTabBasedScreenLogic.UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(force);
        }

        /// <summary>
        /// Created in SetEcoSpaceAndVmName and set to null in TearDown. Most members that use it
        /// check for null first.
        /// </summary>
        WECPOFCommonTabBasedScreenLogic _WECPOFCommonTabBasedScreenLogic;

        /// <summary>
        /// Ensures that screen can deal with partnercontent being null to avoid triggering creation of new instances due to isseker
        /// </summary>
        /// <returns></returns>
        internal bool IsSeeker()
        {
            // Returns false before setup or after teardown.
            if (_WECPOFCommonTabBasedScreenLogic == null)
                return false;
            return _WECPOFCommonTabBasedScreenLogic.IsSeeker;
        }

        internal bool HasExecuteOnInitialShow()
        {
            // Returns false before setup or after teardown.
            if (_WECPOFCommonTabBasedScreenLogic == null)
                return false;
            return _WECPOFCommonTabBasedScreenLogic.HasExecuteOnInitialShow;
        }

        internal void ExecuteSearch()
        {
            // Ignored before setup or after teardown.
            if (_WECPOFCommonTabBasedScreenLogic == null)
                return;
            _WECPOFCommonTabBasedScreenLogic.ExecuteSearch();
        }

        public void HandleButtonAction(object sender, OnViewModelActionExecuteEventArgs args)
        {
            // Ignored before setup or after teardown.
            if (_WECPOFCommonTabBasedScreenLogic == null)
                return;
            _WECPOFCommonTabBasedScreenLogic.HandleButtonAction(sender, args);
        }

        public void KeyboardFocusFirstTime()
        {
        }


        private FrameworkElement _oldkeyfocus = null;
        
        /// <summary>
        /// Stores the focused element only when focus is inside this screen. Otherwise it clears
        /// the stored element, so a later restore does nothing.
        /// </summary>
        internal void RememberKeyFocus()
        {
            _oldkeyfocus = null;
            if (this.IsKeyboardFocusWithin)
                _oldkeyfocus = Keyboard.FocusedElement as FrameworkElement;
        }

        /// <summary>
        /// Waits 100 ms on a pool thread, then focuses on the UI thread. It skips the focus if the
        /// dispatcher is shutting down, and the stored element is cleared after one use.
        /// </summary>
        internal void RestoreKeyboardFocus()
        {
            if (_oldkeyfocus != null)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(//hack since often does not work when no delay
                (o) =>
                {
                    System.Threading.Thread.Sleep(100);
                    if (this.Dispatcher.HasShutdownStarted)
                        return;
                this.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        if (_oldkeyfocus != null)
                            _oldkeyfocus.Focus();
                        _oldkeyfocus = null;
                    })
                );
                }
                );
            }
        }
        #endregion

        public string InfoOnHowThisWinWasInvoked
        {
            get;
            set;
        }


        internal void CheckRequireRootIsValid()
        {
            var vmuc = this.ViewModelUC.RootObject;
            // A view that requires a root but got none or a null one shows a message naming how it
            // was invoked. On OK it records a forced close and closes without the OK result.
            if (this.ViewModelUC.ViewModel != null && this.ViewModelUC.ViewModel.RequiresRootObject && (vmuc == null || vmuc.IsNull()))
            {
                if (MessageBox.Show("This view was not opened with valid data - will close\r\nDesign issue in " + this.InfoOnHowThisWinWasInvoked) == MessageBoxResult.OK)
                {
                    (this._winEnv as WECPOFTabBased).WorkTrailInfo_Close("==ForcedClosedDueToNullRoot");
                    (this._winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(this, false);
                }
            }
        }

        public string ExpressionForModelOkEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Lets the view model control recompute its layout whenever the scroll viewer is resized.
        /// </summary>
        private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewModelUC.ReconsiderLayoutSize();
        }

        internal void ModalBlockingThisWasClosed()
        {
            //needed to enable batchview to handle modal blocking
            //of other views
            this.viewModelUC.ViewModel.SysDocBatchViewClosing();
        }

        public bool WillbeShownAsModal
        {
            get;
            set;
        }

        /// <summary>
        /// The window whose title EnterModalState sets from the OK action.
        /// </summary>
        public Window ModalDialogToShow
        {
            get;
            internal set;
        }

        public bool IsCloseButtonPressedAndShouldBehaveAsCancel
        {
            get;
            internal set;
        }

        public bool IsCloseButtonPressedAndShouldBehaveAsCancel_CloseWasCancelled
        {
            get;
            internal set;
        }

        /// <summary>
        /// Located by name in the zoom layout during SetUpForScrollerWithZoom.
        /// </summary>
        public StackPanel WECPOFZoomStackPanel
        {
            get;
            private set;
        }

        /// <summary>
        /// When true, DoModalCancel closes the environment's popup instead of the view-stack entry.
        /// </summary>
        public bool IsInPopUpMode
        {
            get;
            internal set;
        }
    }
}
