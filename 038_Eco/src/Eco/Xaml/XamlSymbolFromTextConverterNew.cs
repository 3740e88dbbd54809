using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Eco.Xaml
{
    /// <summary>
    /// XAML text (a symbol) as a brush to paint a panel with: a brush as it is, a visual as a
    /// visual brush; empty or unreadable XAML paints nothing. Unlike XamlSymbolFromTextConverter it
    /// holds no grid, so it can be shared by the cells of a grid column.
    /// </summary>
    public class XamlSymbolFromTextConverterNew : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string) || string.IsNullOrEmpty((string)value))
                return null;
            try
            {
                object parsed = System.Windows.Markup.XamlReader.Parse((string)value);
                if (parsed is Brush)
                    return parsed;
                if (parsed is Visual)
                    return new VisualBrush((Visual)parsed) { Stretch = Stretch.Uniform };
            }
            catch (Exception)
            {
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
