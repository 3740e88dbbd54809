/*
 * Plain data for one tetrahedron: a position in 3D space, a fill color, and an object reference
 * that is handed back when it is clicked.
 */
using System.Windows.Media;

namespace NorviRen.WPF.Media3D
{
    public class TetrahedronWidget
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public Color Color { get; set; }
        public object Reference { get; set; }
        public ObjectHolderAndPossibleRelationInstances RepresentsObjectHolderAndPossibleRelationInstances { get; set; }
    }
}
