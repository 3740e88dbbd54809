/*
 * Base for anything placed on the layout grid: it holds a Rectangle and exposes its position and
 * size as read-only shortcuts. Subclasses supply the debug text and the HTML rendering.
 */
namespace Eco.BootstrapLayout
{
    public abstract class GridObject
    {
        private Rectangle _rectangle;

        /// <summary>
        /// Public layout numbers that this class neither computes nor reads; GridControl prints the
        /// Bs values in its debug text.
        /// </summary>
        public int BsWidth;
        public int BsHeight;
        public int BsOffset;

        public int GridBoxWidth;

        public abstract void CreateDebugText(System.Text.StringBuilder _sb, int IndentationLevel);

        public abstract HtmlTags.HtmlTag RenderHtml(HtmlTags.HtmlTag parentTag);

        /// <summary>
        /// Leaves the rectangle unset, so it must be assigned before X, Width or any other
        /// coordinate property is read.
        /// </summary>
        public GridObject()
        {
        }
        public GridObject(int X, int Y, int XSpan, int YSpan)
        {
            rectangle = new Rectangle(X, Y, XSpan, YSpan);
        }
        public GridObject(Rectangle rect)
        {
            rectangle = rect;
        }

        /// <summary>
        /// The property is virtual and the constructors assign through it, so an overriding setter
        /// runs during base construction.
        /// </summary>
        public virtual Rectangle rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        public int X { get { return rectangle.X; } }
        public int Y { get { return rectangle.Y; } }
        public int Width { get { return rectangle.Width; } }
        public int Height { get { return rectangle.Height; } }
        public int Left { get { return rectangle.Left; } }
        public int Top { get { return rectangle.Top; } }
        public int Right { get { return rectangle.Right; } }
        public int Bottom { get { return rectangle.Bottom; } }
    }
}
