using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Eco.ViewModel.WPF
{
    /// <summary>
    /// The value of a placing container's style expression names a style in model: the border of
    /// the container takes it ("name.placingcontainer.stylesinmodel", as the design style does);
    /// an empty name takes the style away.
    /// </summary>
    public class StringToStyleForPlacingContainer : IValueConverter
    {
        private readonly Border _border;

        public StringToStyleForPlacingContainer(Border border)
        {
            _border = border;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string && !string.IsNullOrEmpty((string)value))
                _border.SetResourceReference(FrameworkElement.StyleProperty, (string)value + ".placingcontainer.stylesinmodel");
            else
                _border.ClearValue(FrameworkElement.StyleProperty);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
