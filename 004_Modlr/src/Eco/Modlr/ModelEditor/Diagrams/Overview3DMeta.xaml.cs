/*
 * Displays one view model from a loaded model file as textured quads in a 3D viewport. The four
 * hosted visuals, Visual1 to Visual4, show the view model's screenshot, its model-usage image, an
 * info panel and an actions panel. Button_Click loads the model and fills ViewModelsCB; selection
 * changes call Invalidate, which builds the borders once and then rebuilds images, geometry and
 * transforms whenever the selected view model changes. Clicking a column on the screenshot draws
 * blue lines to its usage regions on the second image, and clicking a usage region fills the info
 * panel through data binding. Buttons and mouse entry on the panels animate the camera's rotation
 * to preset orientations.
 */
using Eco.Handles;
using ModelMeta;
using System;
using System.Collections.Generic;
using Eco.Support;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using _3DTools;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    using ViewModel = ModelMeta.ViewModel;
    /// <summary>
    /// Interaction logic for Overview3DMeta.xaml
    /// </summary>
    public partial class Overview3DMeta : UserControl
    {
        /// <summary>
        /// Camera transform snapshots taken by the buttons; Button_Click_3 animates back to the
        /// rotation stored in _transSaved1.
        /// </summary>
        Transform3D _transSaved1;
        Transform3D _transSaved2;
        /// <summary>
        /// Null until Button_Click runs; until then Invalidate only builds the borders and shows no
        /// content.
        /// </summary>
        ModelMetaEcoSpace _ModelMetaEcoSpace;

        /// <summary>
        /// Created together on the first Invalidate call, so a null _b1 means none of them exist
        /// yet; _b3 comes from the "Visual3" resource rather than GetBorder.
        /// </summary>
        private Border _b1;
        private Border _b2;
        private Border _b3;
        private Border _b4;
        private Border _b5;

        /// <summary>
        /// Half-extents of the Visual1 and Visual2 quads written by GetGeometry; GetMiddle needs
        /// them to turn image pixels into quad coordinates.
        /// </summary>
        double _vis1ratiox;
        double _vis1ratioy;
        double _vis2ratiox;
        double _vis2ratioy;

        public Overview3DMeta()
        {
            InitializeComponent();
            this.Loaded += Overview3D_Loaded;
        }

        private void Overview3D_Loaded(object sender, RoutedEventArgs e)
        {
            Trackball.PreviewMouseWheel += new MouseWheelEventHandler(Trackball_PreviewMouseWheel);
            Trackball.PreviewMouseMove += new MouseEventHandler(Trackball_PreviewMouseMove);
        }

        private void Trackball_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Clone keeps a snapshot, so later trackball changes to the live transform do not
            // alter the saved copy.
            _transSaved1 = Camera.Transform.Clone();
        }
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            _transSaved2 = Camera.Transform.Clone();
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Preset camera orientations as axis and angle in degrees; the panel MouseEnter
            // handlers reuse the same pairs.
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.44, 0.77, 0.46), 102));
        }
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.043, 1, 0.04), 92));
        }
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.08, 1, 0.031), 39));
        }
        private void Button_Click_7(object sender, RoutedEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.01, 1, 0.024), 123));
        }
        private void Button_Click_8(object sender, RoutedEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(0.27, 0.93, -0.26), 99));
        }

        private void AnimateToHere(Rotation3D rotation)
        {
            // Works only when the camera transform is a group whose second child is a
            // RotateTransform3D; any other shape leaves the camera unchanged.
            if (Camera.Transform is Transform3DGroup t && t.Children.Count > 1)
            {
                if (t.Children[1] is RotateTransform3D r)
                {
                    Rotation3DAnimation a = new Rotation3DAnimation(r.Rotation,
                        rotation,
                        new Duration(TimeSpan.FromSeconds(0.2)));
                    // Animates from the current rotation to the target over 0.2 s; starting a new
                    // animation on the property replaces one still running.
                    r.BeginAnimation(RotateTransform3D.RotationProperty, a);
                }
            }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // If nothing was saved, _transSaved1 is null, the pattern match fails and the click
            // does nothing.
            if (Camera.Transform is Transform3DGroup t3 &&
                _transSaved1 is Transform3DGroup t2 && 
                t3.Children.Count > 1 &&
                t2.Children.Count > 1)
            {
                if (t3.Children[1] is RotateTransform3D r1 &&
                    t2.Children[1] is RotateTransform3D r2)
                {
                    Rotation3DAnimation a1 = new Rotation3DAnimation(r1.Rotation,
                        r2.Rotation,
                        new Duration(TimeSpan.FromSeconds(2)));
                    r1.BeginAnimation(RotateTransform3D.RotationProperty, a1);
                }
            }
        }

        void Trackball_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);
            // Moves the camera along Z by a fixed 0.1 per event, whatever the size of Delta; for
            // example Z = 0.15 with a negative Delta gives 0.05, which is raised back to the floor
            // of 0.1.
            double theposition = Camera.Position.Z;
            theposition += e.Delta > 0 ? 0.1:-0.1;
            if (theposition < 0.1) theposition = 0.1;
            // The new position always has X and Y at 0.
            Camera.Position = new Point3D(0, 0, theposition);
        }

        /// <summary>
        /// Lines currently added to TheViewport by DoLinesToUsage, kept so ClearLines can find
        /// them.
        /// </summary>
        List<ScreenSpaceLines3D> _lines = new List<ScreenSpaceLines3D>();

        /// <summary>
        /// Builds one blue segment, 5 units thick, between two world-space points.
        /// </summary>
        private ScreenSpaceLines3D GetScreenSpaceLines3D(Point3D point3D1, Point3D point3D2)
        {
            var lines = new ScreenSpaceLines3D();
            lines.Thickness = 5;
            Color aColor = Colors.Blue; ;
            lines.Color = aColor;
            lines.Points.Add(point3D1);
            lines.Points.Add(point3D2);

            return lines;
        }




        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _ModelMetaEcoSpace = new ModelMetaEcoSpace();
            _ModelMetaEcoSpace.SetFilename("C:\\temp\\xxx\\test2.mif");
            _ModelMetaEcoSpace.Active = true;

            // Binds the combo box to every ViewModel instance in the loaded space; choosing one
            // triggers Invalidate.
            ViewModelsCB.ItemsSource = _ModelMetaEcoSpace.Extents.AllInstances<ViewModel>();
            ViewModelsCB.SelectionChanged += (s2, e2) =>
            {
                Invalidate("");
            };

        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a Canvas sender reacts: its contents are replaced by a single 5x5 red marker at
            // the click point and its background turns yellow.
            Point p = e.GetPosition(sender as IInputElement);
            if (sender is Canvas)
            {
                Rectangle rkrul = new Rectangle()
                {
                    Width = 5,
                    Height = 5,
                    Fill = new SolidColorBrush(Colors.Red)
                };
                Canvas.SetTop(rkrul, p.Y);
                Canvas.SetLeft(rkrul, p.X);
                (sender as Canvas).Children.Clear();
                (sender as Canvas).Children.Add(rkrul);
                (sender as Canvas).Background = new SolidColorBrush(Colors.Yellow);
            }
        }
        internal void CleanForFree()
        {
            // Checking _b1 is enough because Invalidate creates all the borders together; this
            // detaches the children Invalidate placed in _b1, _b2 and _b4.
            if (_b1 != null)
            {
                _b1.Child = null;
                _b2.Child = null;
                _b4.Child = null;
            }
        }

        void UpdateViewFor(ViewModel viewModel)
        {
            // When the selection actually changes, the SelectionChanged handler also calls
            // Invalidate; the second call finds _currVM already equal and does nothing.
            ViewModelsCB.SelectedItem = viewModel;
            Invalidate("");
        }

        private void _b1_MouseMove(object sender, MouseEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.043, 1, 0.04), 92));
        }
        private void _b2_MouseMove(object sender, MouseEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.44, 0.77, 0.46), 102));
        }

        private void _b3_MouseMove(object sender, MouseEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.08, 1, 0.031), 39));
        }

        private void _b4_MouseMove(object sender, MouseEventArgs e)
        {
            AnimateToHere(new AxisAngleRotation3D(new Vector3D(-0.01, 1, 0.024), 123));
        }

        /// <summary>
        /// _b5 has no handler wired in Invalidate.
        /// </summary>
        private void _b5_MouseMove(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// The view model currently on display; Invalidate rebuilds content only when the selection
        /// differs from it.
        /// </summary>
        ViewModel _currVM;
        Image _imageVM;
        Image _imageUsage;

        internal void Invalidate(string v)
        {
            if (_b1 == null)
            {
                _b1 = GetBorder();
                _b2 = GetBorder();
                _b4 = GetBorder();
                _b5 = GetBorder();

                Visual1.Visual = _b1;
                Visual2.Visual = _b2;
                _b3 = this.Resources["Visual3"] as Border;
                Visual3.Visual = _b3;
                Visual4.Visual = _b4;

                _b1.MouseEnter += _b1_MouseMove;
                _b2.MouseEnter += _b2_MouseMove;
                _b3.MouseEnter += _b3_MouseMove;
                // _b4 uses MouseMove, unlike MouseEnter on the others, so the animation restarts
                // on every move over the actions panel.
                _b4.MouseMove += _b4_MouseMove;
            }
            if (_ModelMetaEcoSpace != null && _ModelMetaEcoSpace.Active)
            {
                var viewModel = ViewModelsCB.SelectedItem as ViewModel;
                // A null selection or the same view model skips the rebuild, so repeated calls are
                // cheap.
                if (viewModel != null && _currVM != viewModel)
                {
                    _currVM = viewModel;

                    // The stored image bytes are decoded from a memory stream; Position 0 makes
                    // decoding start at the first byte.
                    var msVMImage = new System.IO.MemoryStream(viewModel.ImageOfViewModel);
                    msVMImage.Position = 0;
                    BitmapImage imgVM = new BitmapImage();
                    imgVM.BeginInit();
                    imgVM.StreamSource = msVMImage;
                    imgVM.EndInit();
                    Image imgVMX = new Image() { Source = imgVM };
                    _b1.Child = imgVMX;
                    imgVMX.Stretch = Stretch.Uniform;
                    imgVMX.MouseDown += Border_MouseDown_Visual1;

                    // The quad takes the image's aspect ratio, and the half-extents are kept for
                    // mapping clicks to 3D.
                    Visual1.Geometry = GetGeometry(imgVM.PixelWidth, imgVM.PixelHeight, out _vis1ratiox, out _vis1ratioy);
                    _imageVM = imgVMX;


                    var msVMUsage = new System.IO.MemoryStream(viewModel.ImageOfModelUsage);
                    msVMUsage.Position = 0;
                    BitmapImage imgU = new BitmapImage();
                    imgU.BeginInit();
                    imgU.StreamSource = msVMUsage;
                    imgU.EndInit();
                    Image imgUX = new Image() { Source = imgU };
                    _b2.Child = imgUX;
                    imgUX.MouseDown += Border_MouseDown_Visual2;

                    Visual2.Geometry = GetGeometry(imgU.PixelWidth, imgU.PixelHeight, out _vis2ratiox, out _vis2ratioy);
                    // Places the usage image rotated and below the screenshot; see GetTheV2Trans.
                    Visual2.Transform = GetTheV2Trans();
                    _imageUsage = imgUX;

                    Visual3.Transform = GetTheV3Trans(true);
                    // Fixed sizes: 900x900 gives a square quad spanning -1..1, and 300x200 gives X
                    // -1..1 and Y -0.667..0.667; the ratios are discarded.
                    Visual3.Geometry = GetGeometry(900, 900, out double z1, out double z2);
                    Visual4.Transform = GetTheV3Trans(false);
                    Visual4.Geometry = GetGeometry(300, 200, out double z1a, out double z1b);

                    _b4.Child = GetTheActionsPanel(viewModel);



                    _b5.Visibility = Visibility.Collapsed;

                    // Old lines connect regions of the previous images, so they are cleared with
                    // each new view model.
                    ClearLines();

                    // The redraw requests are queued on the dispatcher, so they run after this
                    // handler has finished replacing children and geometry.
                    this.Dispatcher.InvokeAsync((Action)delegate
                    {
                        _b1.InvalidateVisual();
                        _b2.InvalidateVisual();
                        _b3.InvalidateVisual();
                        _b4.InvalidateVisual();
                    });
                }
            }
        }

        private System.Windows.FrameworkElement GetTheActionsPanelActionRow(ActionItem actionitem)
        {
            // Navigating actions get a Show button that switches the display to their TargetVM
            // through UpdateViewFor; other actions are plain text.
            if (actionitem is NavigatingAction)
            {
                var aPanel = new StackPanel() { Orientation = Orientation.Horizontal };
                aPanel.Children.Add(new TextBlock() { Text = actionitem.Presentation });
                var aButton = new Button() { Content = "Show" };
                aButton.Click += (s, e) =>
                 {
                     UpdateViewFor((actionitem as NavigatingAction).TargetVM);
                 };
                aPanel.Children.Add(aButton);
                return aPanel;
            }
            return new TextBlock() { Text = actionitem.Presentation };
        }

        public System.Windows.UIElement GetTheActionsPanel(ViewModel selvm)
        {
            // One panel is created and reused; each call with a view model clears and refills it,
            // and a null view model returns it unchanged.
            if (_actionsGrid == null)
            {
                _actionsGrid = new StackPanel() { };
                _actionsGrid.MinWidth = 800;
                _actionsGrid.MinHeight = 600;
            }

            if (selvm != null)
            {
                _actionsGrid.Children.Clear();
                _actionsGrid.Children.Add(new TextBlock() { Text = "Actions navigating here", FontWeight = System.Windows.FontWeights.Bold });
                // First section lists the actions that navigate to this view model (ShownBy); the
                // second lists usages here, skipping those with no ActionItem.
                foreach (var atviewHere in selvm.ShownBy)
                {
                    _actionsGrid.Children.Add(GetTheActionsPanelActionRow(atviewHere));
                }
                _actionsGrid.Children.Add(new TextBlock() { Text = "Actions available here", FontWeight = System.Windows.FontWeights.Bold });
                foreach (var actionUsage in selvm.VMActionUsages)
                {
                    if (actionUsage.ActionItem != null)
                    {
                        _actionsGrid.Children.Add(GetTheActionsPanelActionRow(actionUsage.ActionItem));
                    }
                }
            }

            return _actionsGrid;
        }
        StackPanel _actionsGrid;


        /// <summary>
        /// Children of a Transform3DGroup apply in order: 90° about Y, then -45° (left) or +45°
        /// (right) about Y, giving 45° or 135° in total, then a shift of -0.3 in X and -1.75 or
        /// +1.75 in Z, so the two panels sit on opposite sides.
        /// </summary>
        private Transform3D GetTheV3Trans(bool leftside)
        {

            RotateTransform3D rotTrans2 = new RotateTransform3D();
            rotTrans2.Rotation = new AxisAngleRotation3D()
            {
                Angle = 90,
                Axis = new Vector3D(0, 1, 0)
            };


            RotateTransform3D rotTrans3 = new RotateTransform3D();
            if (leftside)
                rotTrans3.Rotation = new AxisAngleRotation3D()
                {
                    Angle = -45,
                    Axis = new Vector3D(0, 1, 0)
                };
            else
                rotTrans3.Rotation = new AxisAngleRotation3D()
                {
                    Angle = 45,
                    Axis = new Vector3D(0, 1, 0)
                };


            TranslateTransform3D tt3 = new TranslateTransform3D();
            tt3.OffsetX = -0.3;
            tt3.OffsetY = 0;
            if (leftside)
                tt3.OffsetZ = -1.75;
            else
                tt3.OffsetZ = 1.75;

            Transform3DGroup tg = new Transform3DGroup();
            tg.Children.Add(rotTrans2);

            tg.Children.Add(rotTrans3);
            tg.Children.Add(tt3);
            return tg;
        }

        /// <summary>
        /// Turns the quad 90° about Y, then 75° about Z, then moves it 0.3 left and 1.3 down.
        /// </summary>
        private Transform3D GetTheV2Trans()
        {
            RotateTransform3D rotTrans2 = new RotateTransform3D();
            rotTrans2.Rotation = new AxisAngleRotation3D()
            {
                Angle = 90,
                Axis = new Vector3D(0, 1, 0)
            };


            RotateTransform3D rotTrans3 = new RotateTransform3D();
            rotTrans3.Rotation = new AxisAngleRotation3D()
            {
                Angle = 75,
                Axis = new Vector3D(0, 0, 1)
            };
            TranslateTransform3D tt3 = new TranslateTransform3D();
            tt3.OffsetX = -.3;
            tt3.OffsetY = -1.3;

            Transform3DGroup tg = new Transform3DGroup();
            tg.Children.Add(rotTrans2);
            tg.Children.Add(rotTrans3);
            tg.Children.Add(tt3);
            return tg;
        }

        /// <summary>
        /// Normalizes the quad so its longer side spans -1..1: 1200x800 gives ratio X 1 and ratio Y
        /// 0.667, while 600x900 gives X 0.667 and Y 1.
        /// </summary>
        private MeshGeometry3D GetGeometry(int pixelWidth, int pixelHeight, out double theratiox, out double theratioy)
        {
            theratiox = pixelWidth / (double)pixelHeight;
            theratioy = 1;
            if (theratiox > 1)
            {
                theratiox = 1;
                theratioy = pixelHeight / (double)pixelWidth;
            }

            MeshGeometry3D mg = new MeshGeometry3D();
            mg.Positions.Add(new Point3D(-theratiox, theratioy, 0));
            mg.Positions.Add(new Point3D(-theratiox, -theratioy, 0));
            mg.Positions.Add(new Point3D(theratiox, -theratioy, 0));
            mg.Positions.Add(new Point3D(theratiox, theratioy, 0));

            // Vertex 0 is the top-left corner and maps to texture (0,0), because texture V grows
            // downward while 3D Y grows upward.
            mg.TextureCoordinates.Add(new Point(0, 0));
            mg.TextureCoordinates.Add(new Point(0, 1));
            mg.TextureCoordinates.Add(new Point(1, 1));
            mg.TextureCoordinates.Add(new Point(1, 0));

            // Both triangles (0,1,2 and 0,2,3) wind counterclockwise when seen from +Z, which
            // makes that side the front face.
            mg.TriangleIndices.Add(0);
            mg.TriangleIndices.Add(1);
            mg.TriangleIndices.Add(2);

            mg.TriangleIndices.Add(0);
            mg.TriangleIndices.Add(2);
            mg.TriangleIndices.Add(3);

            return mg;
        }

        private Border GetBorder()
        {
            Border b = new Border();
            b.BorderThickness = new Thickness(1);
            b.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            b.Background = new SolidColorBrush(Colors.White);
            return b;
        }

        private void Border_MouseDown_Visual1(object sender, MouseButtonEventArgs e)
        {
            // Only the first matching column clears earlier lines; later matches, from overlapping
            // rectangles, add their lines to the same set.
            bool clearOnFirst = true;
            var viewModel = ViewModelsCB.SelectedItem as ViewModel;
            if (viewModel == null)
                return;


            Point p = e.GetPosition(sender as Image);
            foreach (var vmCol in viewModel.ViewModelColumns)
            {
                // Strict comparisons, so a click exactly on a rectangle edge does not match.
                if (p.X > vmCol.X1 && p.X < vmCol.X2 && p.Y > vmCol.Y1 && p.Y < vmCol.Y2)
                {
                    DoLinesToUsage(vmCol, clearOnFirst);
                    clearOnFirst = false;
                }
            }
        }

        /// <summary>
        /// Draws one line from the column's midpoint on Visual1 to the midpoint of each of its
        /// usage regions on Visual2.
        /// </summary>
        private void DoLinesToUsage(ViewModelColumn vcol, bool clearOnFirst)
        {
            if (clearOnFirst)
            {
                ClearLines();
            }
            // _imageVM is null until Invalidate has shown a view model, and then no lines are
            // drawn.
            if (_imageVM != null)
            {
                var m1 = GetMiddle(Visual1, _imageVM, _vis1ratiox, _vis1ratioy, vcol.X1, vcol.X2, vcol.Y1, vcol.Y2);
                foreach (var vmcolusage in vcol.VMModelUsages)
                {
                    var m2 = GetMiddle(Visual2, _imageUsage, _vis2ratiox, _vis2ratioy, vmcolusage.X1, vmcolusage.X2, vmcolusage.Y1, vmcolusage.Y2);
                    ScreenSpaceLines3D ssl3d = GetScreenSpaceLines3D(m1, m2);
                    _lines.Add(ssl3d);
                    TheViewport.Children.Add(ssl3d);
                }
            }
        }

        /// <summary>
        /// Blanks each tracked line in place so it draws nothing, then forgets it; the line objects
        /// stay in TheViewport.Children.
        /// </summary>
        private void ClearLines()
        {
            foreach (var oldLine in _lines)
            {
                oldLine.Points.Clear();
                oldLine.Content = null;
                oldLine.Transform = null;
                oldLine.Thickness = 0;
                oldLine.Children.Clear();
            }
            _lines.Clear();
        }

        private Point3D GetMiddle(Visual3D vis3d, Image img, double visratiox, double visratioy, int x1, int x2, int y1, int y2)
        {
            // Integer midpoint of the pixel rectangle; division truncates, so X1 = 10 and X2 = 15
            // give 12.
            Point p = new Point(((x2 - x1) / 2 + x1), ((y2 - y1) / 2 + y1));
            Transform3D tr3d = vis3d.Transform;

            // Divides by the rendered size of the image element to get a 0..1 fraction of its
            // width and height.
            double pr_y = p.Y / img.ActualHeight;
            double pr_x = p.X / img.ActualWidth;

            // Maps fractions to -ratio..+ratio, flips Y because image Y grows downward, then
            // applies the visual's transform to reach world space; with ratios 1 and 0.667,
            // fractions 0.75 and 0.25 give local (0.5, 0.333, 0).
            return tr3d.Transform(new Point3D(-visratiox + (2 * visratiox * pr_x), -(-visratioy + (2 * visratioy * pr_y)), 0));
        }

        private void Border_MouseDown_Visual2(object sender, MouseButtonEventArgs e)
        {
            var viewModel = ViewModelsCB.SelectedItem as ViewModel;
            if (viewModel == null)
                return;
            Point p = e.GetPosition(sender as Image);
            // Searches every column's usage regions and stops at the first rectangle containing
            // the click.
            foreach (var vmCol in viewModel.ViewModelColumns)
            {
                foreach (var vmModelUsage in vmCol.VMModelUsages)
                {
                    if (p.X > vmModelUsage.X1 && p.X < vmModelUsage.X2 && p.Y > vmModelUsage.Y1 && p.Y < vmModelUsage.Y2)
                    {
                        UpdateModelItemViewInVis3(vmModelUsage.ModelItem);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Exposed for the Visual3 border, which receives this control as its DataContext in
        /// UpdateModelItemViewInVis3.
        /// </summary>
        public string SelectedModelInfoPres { get; set; }
        public string SelectedModelInfoCodeComment { get; set; }
        public List<OneVMInVis3> SelectedModelInfoVMList { get; set; }

        private void UpdateModelItemViewInVis3(ModelItem modelItem)
        {
            var br = Visual3.Visual as Border;

            SelectedModelInfoPres = modelItem.Name;
            SelectedModelInfoCodeComment = modelItem.CodeComment;
            // Items with an owner are shown as "Owner.Name" plus the item name, such as a
            // class-qualified member.
            if (modelItem is ClassOwned && (modelItem as ClassOwned).Owner != null)
            {
                SelectedModelInfoPres = (modelItem as ClassOwned).Owner.Name + "." + modelItem.Name;
            }

            // Collects each distinct view model that uses the item through one of its columns;
            // usages with no column or view model are skipped.
            HashSet<ModelMeta.ViewModel> vmset = new HashSet<ModelMeta.ViewModel>();
            foreach (var vmUsage in modelItem.VMModelUsages)
            {
                if (vmUsage.ViewModelColumn != null && vmUsage.ViewModelColumn.ViewModel != null && !vmset.Contains(vmUsage.ViewModelColumn.ViewModel))
                {
                    vmset.Add(vmUsage.ViewModelColumn.ViewModel);
                }
            }
            var newvmlist = new List<OneVMInVis3>();
            // Entries follow the order given by comparing view model names, each with its
            // screenshot decoded for display.
            foreach (var v in vmset.OrderBy((a, b) => a.Name.CompareTo(b.Name)))
            {
                var msVMImage = new System.IO.MemoryStream(v.ImageOfViewModel);
                BitmapImage imgVM = new BitmapImage();
                imgVM.BeginInit();
                imgVM.StreamSource = msVMImage;
                imgVM.EndInit();
                newvmlist.Add(new OneVMInVis3() { Name = v.Name, Image = imgVM, ViewModel = v });
            }
            SelectedModelInfoVMList = newvmlist;
            // The properties raise no change notifications, and assigning the same object again
            // would not refresh bindings, so clearing DataContext first forces them to re-read.
            br.DataContext = null;
            br.DataContext = this;
        }

        private void ListViewViewModels_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource may be an inner element; it inherits the list entry's DataContext, so
            // a OneVMInVis3 still identifies the clicked view model.
            var vision = (e.OriginalSource as FrameworkElement).DataContext;
            if (vision is OneVMInVis3)
            {
                UpdateViewFor((vision as OneVMInVis3).ViewModel);
            }
        }
    }
}
