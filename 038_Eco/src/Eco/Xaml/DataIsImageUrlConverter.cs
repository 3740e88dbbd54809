using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Eco.Xaml
{
    /// <summary>
    /// A text that is the url or file path of an image, as an image source; an empty or
    /// unusable text gives no image.
    /// </summary>
    public class DataIsImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Uri uri;
            if (!(value is string) || !Uri.TryCreate((string)value, UriKind.RelativeOrAbsolute, out uri))
                return null;
            try
            {
                return new BitmapImage(uri.IsAbsoluteUri ? uri : new Uri(System.IO.Path.GetFullPath((string)value)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
