// Stand-in for _3DTools.InteractiveVisual3D of the 3DTools library (served by no registry here): a 2-D visual shown
// on a 3-D mesh. It keeps the mesh, the visual and the back-face flag as properties the markup sets; it puts
// the visual on no surface and forwards no input.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTools
{
    public class InteractiveVisual3D : ModelVisual3D
    {
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register("Geometry", typeof(Geometry3D), typeof(InteractiveVisual3D));

        public static readonly DependencyProperty VisualProperty =
            DependencyProperty.Register("Visual", typeof(Visual), typeof(InteractiveVisual3D));

        public static readonly DependencyProperty IsBackVisibleProperty =
            DependencyProperty.Register("IsBackVisible", typeof(bool), typeof(InteractiveVisual3D));

        public Geometry3D Geometry
        {
            get { return (Geometry3D)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }

        public Visual Visual
        {
            get { return (Visual)GetValue(VisualProperty); }
            set { SetValue(VisualProperty, value); }
        }

        public bool IsBackVisible
        {
            get { return (bool)GetValue(IsBackVisibleProperty); }
            set { SetValue(IsBackVisibleProperty, value); }
        }
    }
}
