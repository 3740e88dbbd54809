/*
 * Holds a width and a height as whole numbers, with no checks or conversions.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public class BrowserDimension
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
