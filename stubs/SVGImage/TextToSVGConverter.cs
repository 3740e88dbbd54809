// Stand-in for SVGImage.SVG.Converter.TextToSVGConverter of the SVGImage library (served by no registry here):
// the binding converter from SVG text to an image or, with ReturnAsImageBrush, an ImageBrush. It renders no SVG:
// every value converts to nothing, so the bound image or background stays empty.
using System;
using System.Globalization;
using System.Windows.Data;

namespace SVGImage.SVG.Converter
{
    public class TextToSVGConverter : IValueConverter
    {
        /// <summary>True: the caller binds a Background and wants an ImageBrush rather than an image source.</summary>
        public bool ReturnAsImageBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
