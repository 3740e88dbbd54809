// Stand-in for _3DTools.ScreenSpaceLines3D of the 3DTools library (served by no registry here): a visual holding
// line segments of a colour and thickness in screen space. It keeps the points, colour and thickness and draws nothing.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTools
{
    public class ScreenSpaceLines3D : ModelVisual3D
    {
        public Point3DCollection Points { get; set; } = new Point3DCollection();

        public Color Color { get; set; }

        public double Thickness { get; set; }
    }
}
