using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Eco.Xaml
{
    /// <summary>
    /// true shows the element; false hides it, or collapses it when UseCollapseRatherThanHidden.
    /// Anything that is not a bool shows it.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public bool UseCollapseRatherThanHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && !(bool)value)
                return UseCollapseRatherThanHidden ? Visibility.Collapsed : Visibility.Hidden;
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
