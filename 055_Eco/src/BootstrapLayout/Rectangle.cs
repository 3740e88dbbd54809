/*
 * Immutable grid rectangle made of an inclusive X range and an inclusive Y range, with value
 * equality and geometry tests. The span constructor turns a start and a cell count into inclusive
 * bounds. The static Intersect and Union work with exclusive ends (X + Width) and convert back
 * through that same constructor. Equality compares the two Range objects by value.
 */
namespace Eco.BootstrapLayout
{
    /// <summary>
    /// //All data is inclusive
    /// </summary>
    public class Rectangle
    {
        public readonly Range Xrange;
        public readonly Range Yrange;

        /// <summary>
        /// All data is inclusive. When a control is 1 x 1 it has XSpan = 1 and YSpan = 1
        /// </summary>
        //Immutable class - no syncronization
        public Rectangle(int X, int Y, int XSpan, int YSpan)
        {
            // The inclusive end is start plus span minus one: X 2 with XSpan 3 gives Xrange (2,
            // 4), Width 3 and Right 4. With XSpan 0 the end 1 falls below the start 2, and Range
            // throws.
            Xrange = new Range(X, X + XSpan - 1);
            Yrange = new Range(Y, Y + YSpan - 1);
        }
        public Rectangle(Range Xrange, Range Yrange)
        {
            this.Xrange = Xrange;
            this.Yrange = Yrange;
        }
        /// <summary>
        /// Applies the same bounds check as the constructor, so callers can avoid the
        /// InvalidOperationException.
        /// </summary>
        public static bool IsValidValues(int X, int Y, int XSpan, int YSpan)
        {
            return Range.IsValidValues(X, X + XSpan - 1) && Range.IsValidValues(Y, Y + YSpan - 1);
        }

        public int X { get { return Xrange.Start; } }
        public int Y { get { return Yrange.Start; } }
        public int Width { get { return Xrange.End - Xrange.Start + 1; } }
        public int Height { get { return Yrange.End - Yrange.Start + 1; } }
        public int Left { get { return X; } }
        public int Top { get { return Y; } }
        public int Right { get { return X + Width - 1; } }
        public int Bottom { get { return Y + Height - 1; } }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var r = obj as Rectangle;
            if ((object)r == null)
                return false;
            return Xrange == r.Xrange && Yrange == r.Yrange;
        }
        public bool Equals(Rectangle r)
        {
            if ((object)r == null)
                return false;
            return Xrange == r.Xrange && Yrange == r.Yrange;
        }
        public override int GetHashCode()
        {
            return Xrange.GetHashCode() ^ Yrange.GetHashCode();
        }
        public static bool operator ==(Rectangle a, Rectangle b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return a.Xrange == b.Xrange && a.Yrange == b.Yrange;
        }
        public static bool operator !=(Rectangle a, Rectangle b)
        {
            return !(a == b);
        }
        //Test to see if a Point is inside this Rectangle
        public bool Contains(Point aPoint)
        {
            return Xrange.Contains(aPoint.x) && Yrange.Contains(aPoint.y);
        }
        //Test to see if another Rectangle is inside this Rectangle
        public bool Contains(Rectangle rect)
        {
            // Compares exclusive ends on both sides, so a shared edge still counts as inside. For
            // example, an outer rectangle at 0 with Width 4 holds an inner one at 1 with Width 3,
            // since 1 + 3 <= 0 + 4.
            return X <= rect.X && rect.X + rect.Width <= X + Width && Y <= rect.Y && rect.Y + rect.Height <= Y + Height;
        }

        /// <summary>
        /// Checks only the other rectangle's top-left cell, so go may still reach past this
        /// rectangle's right or bottom edge.
        /// </summary>
        public bool UpperLeftInside(Rectangle go)
        {
            return Xrange.Contains(go.X) && Yrange.Contains(go.Y);
        }

        public bool Intersects(Rectangle rect)
        {
            // Tests inclusive overlap on both axes, so rectangles that share a single edge column
            // or row intersect.
            return Xrange.Start <= rect.Xrange.End && rect.Xrange.Start <= Xrange.End && Yrange.Start <= rect.Yrange.End && rect.Yrange.Start <= Yrange.End;
        }
        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            int x1 = System.Math.Max(a.X, b.X);
            int x2 = System.Math.Min(a.X + a.Width, b.X + b.Width);
            int y1 = System.Math.Max(a.Y, b.Y);
            int y2 = System.Math.Min(a.Y + a.Height, b.Y + b.Height);

            // The strict check on exclusive ends makes an empty overlap return null. For example,
            // (0,0,4,4) and (3,3,2,2) give x1 3 and x2 4, which yields the one-cell
            // Rectangle(3,3,1,1).
            if (x2 > x1 && y2 > y1)
            {
                return new Rectangle(x1, y1, x2 - x1, y2 - y1);
            }
            return null;
        }
        public Rectangle Intersect(Rectangle rect)
        {
            return Intersect(this, rect);
        }
        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            int x1 = System.Math.Min(a.X, b.X);
            int x2 = System.Math.Max(a.X + a.Width, b.X + b.Width);
            int y1 = System.Math.Min(a.Y, b.Y);
            int y2 = System.Math.Max(a.Y + a.Height, b.Y + b.Height);

            // The result covers any gap between the inputs: (0,0,2,2) and (3,3,2,2) give a 5 by 5
            // rectangle at the origin.
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }
        public Rectangle Union(Rectangle rect)
        {
            // A null argument returns this rectangle itself instead of calling the static Union.
            if (rect != null)
            {
                return Union(this, rect);
            }
            return this;
        }

        public Point UpperLeftPoint()
        {
            return new Point(X, Y);
        }
        public Point LowerRightPoint()
        {
            // Uses X + Width and Y + Height, which lie one past Right and Bottom: a rectangle at
            // (0,0) with Width 2 and Height 2 gives (2, 2).
            return new Point(X + Width, Y + Height);
        }
    }
}
