/*
 * Renders XAML text into a grid as a side effect of data binding: each conversion clears the grid
 * given at construction, parses the text and adds the resulting element, or a message if the text
 * is empty or cannot be read. The returned value does not depend on the input.
 */
using System;

using System.Globalization;
using System.Xaml;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Data;
using System.Windows.Controls;

namespace Eco.Xaml
{
    public class XamlSymbolFromTextConverter : IValueConverter
    {
        /// <summary>
        /// Every Convert call replaces this grid's children, so its contents reflect only the
        /// latest value.
        /// </summary>
        private Grid _gridToDrawSymbolIn;

        public XamlSymbolFromTextConverter(Grid grid)
        {
            _gridToDrawSymbolIn = grid;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                _gridToDrawSymbolIn.Children.Clear();
                try
                {
                    if (string.IsNullOrEmpty(value as string))
                        _gridToDrawSymbolIn.Children.Add(new TextBlock() { Text = "Enter valid xaml with namespace" });
                    else
                    {
                        object returned = System.Windows.Markup.XamlReader.Parse(value as string);
                        // Parsed objects that are not UIElements are not shown, leaving the grid
                        // empty.
                        if (returned is UIElement)
                        {
                            _gridToDrawSymbolIn.Children.Add(returned as UIElement);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parse failures appear in the grid as text instead of escaping to the
                    // binding.
                    _gridToDrawSymbolIn.Children.Add(new TextBlock() { Text = "Could not read xaml:\r\n" + ex.Message });
                }
            }
            else // Not string
            {
                _gridToDrawSymbolIn.Children.Clear();
            }
            // The same value is returned for every input.
            return 1000;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion runs one way only.
            throw new NotSupportedException();
        }

    }
}
