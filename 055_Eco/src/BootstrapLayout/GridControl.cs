/*
 * Places one piece of content on a rectangle of grid cells, either as a fixed HTML string or
 * through a rendering delegate. Each constructor stores the column and builds or accepts a
 * Rectangle through GridObject. The delegate forms also keep a reference object, which can be read
 * back through RenderingReference. RenderHtml picks the path when it is called: a set delegate
 * wins, and otherwise the HTML text is appended to the parent tag.
 */
namespace Eco.BootstrapLayout
{
    public class GridControl : GridObject
    {
        /// <summary>
        /// Raw HTML that RenderHtml appends to the parent tag; it stays null when a delegate
        /// constructor is used.
        /// </summary>
        public string _htmltext;
        /// <summary>
        /// When this is non-null, RenderHtml hands rendering to this delegate and ignores
        /// _htmltext.
        /// </summary>
        internal DelegateRendering _renderer;
        internal object _renderingReference;

        public Eco.ViewModel.Runtime.ViewModelColumn ViewModelColumn { get; private set; }

        /// <summary>
        /// Spans count cells, so XSpan 1 gives a control one cell wide; a span below 1 makes Range
        /// throw InvalidOperationException.
        /// </summary>
        public GridControl(string htmltext, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, int X, int Y, int XSpan, int YSpan) : base(X, Y, XSpan, YSpan)
        {
            _htmltext = htmltext;
            ViewModelColumn = viewModelColumn;
        }
        public GridControl(string htmltext, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, int X, int Y, int XSpan, int YSpan, bool useRectangleWidth) : this(htmltext, viewModelColumn, X, Y, XSpan, YSpan)
        {
            UseRectangleWidth = useRectangleWidth;
        }
        public GridControl(string htmltext, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, Rectangle rect) : base(rect)
        {
            _htmltext = htmltext;
            ViewModelColumn = viewModelColumn;
        }
        public GridControl(string htmltext, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, Rectangle rect, bool useRectangleWidth) : this(htmltext, viewModelColumn, rect)
        {
            UseRectangleWidth = useRectangleWidth;
        }
        public GridControl(string htmltext, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, object RenderingReference, Rectangle rect, bool useRectangleWidth) : this(htmltext, viewModelColumn, rect)
        {
            _renderingReference = RenderingReference;
            UseRectangleWidth = useRectangleWidth;
        }

        public GridControl(DelegateRendering renderer, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, object RenderingReference, Rectangle rect) : base(rect)
        {
            _renderer = renderer;
            _renderingReference = RenderingReference;
            ViewModelColumn = viewModelColumn;
        }
        public GridControl(DelegateRendering renderer, Eco.ViewModel.Runtime.ViewModelColumn viewModelColumn, object RenderingReference, Rectangle rect, bool useRectangleWidth) : this(renderer, viewModelColumn, RenderingReference, rect)
        {
            UseRectangleWidth = useRectangleWidth;
        }
        
        public object RenderingReference { get { return _renderingReference; } }
        /// <summary>
        /// Only stored here; the constructors that take useRectangleWidth set it, and otherwise it
        /// keeps the default false.
        /// </summary>
        public bool UseRectangleWidth { get; internal set; }

        public override void CreateDebugText(System.Text.StringBuilder _sb, int IndentationLevel)
        {
            _sb.AppendFormat("Control: GRID: Left {1}, Top {2}, Right {3}, Bottom {4}  (Width {5}, Height {6}). BS: Offset {7}, Width {8}, Height {9}", IndentationLevel, Left, Top, Right, Bottom, Width, Height, BsOffset, BsWidth, BsHeight);
        }
        /// <summary>
        /// The delegate path returns null rather than a tag, so callers must handle a null result.
        /// The text path appends the HTML to parentTag, marks that tag with the vmcOverride class
        /// and returns the same tag.
        /// </summary>
        public override HtmlTags.HtmlTag RenderHtml(HtmlTags.HtmlTag parentTag)
        {
            if (_renderer != null)
            {
                _renderer(this, parentTag);
                return null;
            }
            else
            {
                parentTag.AppendHtml(_htmltext);
                parentTag.AddClass("vmcOverride");
                return parentTag;
            }
        }
    }
}
