/*
 * Draws registered lists of tetrahedron widgets into a 3D viewport and turns clicks on them back
 * into the widgets they came from. Callers register their lists, then call RenderTetrahedronLists,
 * which rebuilds the whole scene. It adds lights and axes first, then one translated visual per
 * widget, each using a cached frozen model for its color. Every visual is recorded against its
 * widget, so a double-click or right-click hit test can look the widget up and raise the matching
 * event. The lists stay owned by the caller, and rendering locks each one while reading it; static
 * helpers turn color strings and packed integers into colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Globalization;
using _3DTools;

namespace NorviRen.WPF.Media3D
{
    /// <summary>
    /// Interaction logic for Tetrahedrons3DUC.xaml
    /// </summary>
    public partial class Tetrahedrons3DUC : UserControl
    {
        // Members
        private Trackball _trackball;
        /// <summary>
        /// Caller-owned widget lists, held by reference; RenderTetrahedronLists reads them all but
        /// never changes them.
        /// </summary>
        private readonly List<List<TetrahedronWidget>> _listoflists = new List<List<TetrahedronWidget>>();
        private MeshGeometry3D _tetramesh;
		/// <summary>
		/// Rebuilt on every render; its keys are the per-widget visuals, so axis and light visuals
		/// never match.
		/// </summary>
		readonly Dictionary<ModelVisual3D, TetrahedronWidget> _clickrefDictionary = new Dictionary<ModelVisual3D, TetrahedronWidget>(); // dictionary of eventtargets for the click on visual
        private Point _downpos;
        private ModelVisual3D _visualhit;
        /// <summary>
        /// One frozen model per distinct color, kept for the control's lifetime and never cleared,
        /// so repeated renders reuse them.
        /// </summary>
        private readonly Dictionary<Color, GeometryModel3D> _GeometricModels = new Dictionary<Color, GeometryModel3D>();

        /// <summary>
        /// The trackball is attached to this control and drives mainViewport; the tetrahedron mesh
        /// comes from the control's resources and is shared by every cached model.
        /// </summary>
        public Tetrahedrons3DUC()
        {
            InitializeComponent();
            _trackball = new Trackball();
            _trackball.Attach(this);
            _trackball.Slaves.Add(this.mainViewport);
            _trackball.Enabled = true;
            _tetramesh = Resources["Tetrahedron"] as MeshGeometry3D;
        }

        /// <summary>
        /// Empties the viewport completely, including earlier lights and tetrahedrons, then adds
        /// two opposite directional lights and three DarkGray boxes, one per axis, as markers.
        /// </summary>
        private void RenderClearAllAndAddAxis()
        {
            CubeBuilder cb = new CubeBuilder(Colors.DarkGray);
            mainViewport.Children.Clear();
            var lightColor = new DirectionalLight()
            {
                Color = Colors.Transparent,
                Direction = new Vector3D(-3, -4, -5)
            };
            var lightVisualColor = new ModelVisual3D() { Content = lightColor };
            mainViewport.Children.Add(lightVisualColor);
            var lightColor2 = new DirectionalLight()
            {
                Color = Colors.Transparent,
                Direction = new Vector3D(3, 4, 5)
            };
            var lightVisualColor2 = new ModelVisual3D() { Content = lightColor2 };
            mainViewport.Children.Add(lightVisualColor2);

            // X
            mainViewport.Children.Add(cb.Create(-5, 0, 0, 135, 0.1, 0.1, Colors.DarkGray));

            // Y
            mainViewport.Children.Add(cb.Create(0, -5, 0, 0.1, 135, 0.1, Colors.DarkGray));
            
            // Z
            mainViewport.Children.Add(cb.Create(0, 0, -5, 0.1, 0.1, 135, Colors.DarkGray));
        }

        /// <summary>
        /// Registration only: nothing is drawn until RenderTetrahedronLists runs. Contains compares
        /// list references, so the same instance is kept once, while a copy with equal contents is
        /// added again.
        /// </summary>
        public void AddTetrahedronList(List<TetrahedronWidget> list)
        {
            if (!_listoflists.Contains(list))
                _listoflists.Add(list);
        }

        public void ClearTetrahedronList()
        {
            _listoflists.Clear();
        }

        /// <summary>
        /// Removing an unregistered list does nothing; like adding, it takes effect on the next
        /// render.
        /// </summary>
        public void RemoveTetrahedronList(List<TetrahedronWidget> list)
        {
            if (_listoflists.Contains(list))
                _listoflists.Remove(list);
        }

        /// <summary>
        /// Changes viewport children, so it must run on the UI thread. The click map is cleared
        /// together with the scene so that it never points at visuals that were removed.
        /// </summary>
        public void RenderTetrahedronLists()
        {
            RenderClearAllAndAddAxis();
            _clickrefDictionary.Clear();
            foreach (List<TetrahedronWidget> list in _listoflists)
            {
                // Takes the same lock that the window's background draw task holds while it clears
                // and refills a list, so enumeration never sees a list halfway through a rebuild.
                lock (list)
                {
                    foreach (TetrahedronWidget tp in list)
                    {
                        GeometryModel3D gm = GetFrozeGeoModel(tp.Color);
                        ModelVisual3D mv = new ModelVisual3D();
                        mv.Content = gm;
                        // The shared model sits at the mesh's own origin; only this per-visual
                        // translation places it at the widget's X, Y, Z.
                        mv.Transform = new TranslateTransform3D(new Vector3D(tp.X, tp.Y, tp.Z));
                        mainViewport.Children.Add(mv);
                        // Each visual is new, so Add cannot hit a duplicate key even if one widget
                        // appears in two lists.
                        _clickrefDictionary.Add(mv, tp);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the model for a color on first request and returns the cached instance
        /// afterwards. Freezing makes it read-only, which lets one model be the content of many
        /// visuals.
        /// </summary>
        private GeometryModel3D GetFrozeGeoModel(Color color)
        {
            if (!_GeometricModels.ContainsKey(color))
            {
                Material m = new DiffuseMaterial(new SolidColorBrush(color));
                var gm = new GeometryModel3D(_tetramesh, m);
                gm.Freeze();
                _GeometricModels.Add(color, gm);
            }
            return _GeometricModels[color];
        }
        private void mainViewport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool dbClick = e.ClickCount == 2;
            bool rightClick = e.RightButton == MouseButtonState.Pressed;
            // Only double-clicks and right-button presses are handled; a single left click does
            // nothing here.
            if (dbClick || rightClick)
            {

                _downpos = e.GetPosition(mainViewport);

                Point mousePos = e.GetPosition(this.mainViewport);

                var screenPoint = e.GetPosition(this.mainViewport);

                // Station and direction of the ray that touches the clicked spot on the screen
                Point3D station = new Point3D(mCamera.Position.X, mCamera.Position.Y, mCamera.Position.Z);
                Vector3D direction = new Vector3D(screenPoint.X, screenPoint.Y, 0);
                PointHitTestParameters hitParams = new PointHitTestParameters(screenPoint);
                // Define a RayHitTestParameters object that represents the ray
                RayHitTestParameters rayParams = new RayHitTestParameters(station, direction);
                // Reset before each test so that a miss cannot reuse the visual from an earlier
                // click.
                _visualhit = null;
                // HTResult stores the first mesh visual reported and stops the test; a click on
                // empty space leaves _visualhit null.
                VisualTreeHelper.HitTest(this.mainViewport, null, HTResult, hitParams);
                if (_visualhit != null)
                {
                    // Axis boxes can be hit too, but they are not in the map, so clicks on them
                    // are ignored.
                    if (_clickrefDictionary.ContainsKey(_visualhit))
                    {
                        TetrahedronWidget tet = _clickrefDictionary[_visualhit];
                        // The two checks are independent, so a double-click made with the right
                        // button raises both events for the same widget.
                        if (dbClick)
                        {
                            // Capture is released only when a handler is attached.
                            if (OnDoubleClickTetrahedron != null)
                            {
                                OnDoubleClickTetrahedron(this, new TetrahedronEventArgs() {TetrahedronWidget = tet});
                                this.ReleaseMouseCapture();
                            }
                        }
                        if (rightClick)
                        {
                            if (OnRightClickTetrahedron != null)
                            {
                                OnRightClickTetrahedron(this, new TetrahedronEventArgs() { TetrahedronWidget = tet });
                                this.ReleaseMouseCapture();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raised from mainViewport_MouseDown with the widget whose visual was hit.
        /// </summary>
        public event EventHandler<TetrahedronEventArgs> OnDoubleClickTetrahedron;
        public event EventHandler<TetrahedronEventArgs> OnRightClickTetrahedron;

        private void mainViewport_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Records the visual of a mesh hit. Other result kinds are ignored. The test stops at the
        /// nearest mesh hit.
        /// </summary>
        public HitTestResultBehavior HTResult(HitTestResult rawresult)
        {
            RayHitTestResult rayResult = rawresult as RayHitTestResult;
            if (rayResult != null)
            {
                RayMeshGeometry3DHitTestResult rayMeshResult =
                rayResult as RayMeshGeometry3DHitTestResult;

                if (rayMeshResult != null)
                {
                    GeometryModel3D gmodel = rayMeshResult.ModelHit as GeometryModel3D;
                    // VisualHit is the per-widget ModelVisual3D created during rendering, which is
                    // the key used in _clickrefDictionary.
                    _visualhit = rayMeshResult.VisualHit as ModelVisual3D;
                    return HitTestResultBehavior.Stop;
                }
            }
            return HitTestResultBehavior.Continue;
        }
        
        private void mainViewport_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Moves the camera along Z only. One wheel notch with a Delta of 120 shifts it by 24,
            // decreasing Z for a positive Delta and increasing it for a negative one.
            mCamera.Position = new Point3D(mCamera.Position.X, mCamera.Position.Y, mCamera.Position.Z - e.Delta / 5.0 );
        }

        /// <summary>
        /// Tries decimal first, then hexadecimal, then a case-insensitive System.Drawing
        /// known-color name, and falls back to Gray. Because decimal wins, "255" gives blue
        /// (0,0,255), while "FF0000" fails as decimal and parses as hex 16711680, giving red. A hex
        /// string made only of digits, such as "10", is read as decimal.
        /// </summary>
        public static Color StringToColor(string stringcolor)
        {
            int c;
            if (int.TryParse(stringcolor, out c))
            {
                return IntToColor(c);
            }
            else if (int.TryParse(stringcolor, NumberStyles.HexNumber, null, out c))
            {
                return IntToColor(c);
            }else
            {
                foreach (var knownColor in Enum.GetValues(typeof(System.Drawing.KnownColor)))
                {
                    if (knownColor.ToString().ToLower() == stringcolor.ToLower())
                    {
                        var x = System.Drawing.Color.FromKnownColor((System.Drawing.KnownColor)knownColor);
                        // Only R, G and B are copied, so the result is always opaque.
                        return System.Windows.Media.Color.FromRgb(x.R,x.G,x.B);
                    }
                }
            }
            return Colors.Gray;
        }

        /// <summary>
        /// Unpacks the low three bytes as R, G and B and ignores the top byte. For 0x12345678 that
        /// gives R 0x34, G 0x56, B 0x78 and alpha 255.
        /// </summary>
        public static System.Windows.Media.Color IntToColor(int intcolor)
        {
            return System.Windows.Media.Color.FromRgb(
                (byte)(((intcolor & 0xFF0000) >> 16)),
                (byte)(((intcolor & 0x00FF00) >> 8)),
                (byte)(intcolor & 0x0000FF));
        }
    }
}
