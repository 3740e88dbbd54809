/*
 * Plain settable data holder for an element's rectangle in doubles: its position, its size and all
 * four edge coordinates. Nothing is computed between them.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public class BoundingClientRect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
    }
}
