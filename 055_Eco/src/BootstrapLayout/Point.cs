/*
 * Immutable integer grid point with value equality, used by Rectangle for containment tests and
 * corner points.
 */
namespace Eco.BootstrapLayout
{
    public class Point
    {
        public readonly int x;
        public readonly int y;

        //Immutable class - no syncronization
        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var p = obj as Point;
            // The cast to object makes this a reference null check instead of a call to the
            // overloaded == operator.
            if ((object)p == null)
                return false;
            return x == p.x && y == p.y;
        }
        public bool Equals(Point p)
        {
            if ((object)p == null)
                return false;
            return x == p.x && y == p.y;
        }
        public override int GetHashCode()
        {
            // Equal points always produce equal hashes, because Equals compares exactly x and y.
            return x ^ y;
        }
        public static bool operator ==(Point a, Point b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;
            // Casting to object avoids re-entering this operator, which would otherwise recurse
            // without end.
            if ((object)a == null || (object)b == null)
                return false;
            return a.x == b.x && a.y == b.y;
        }
        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }
    }
}
