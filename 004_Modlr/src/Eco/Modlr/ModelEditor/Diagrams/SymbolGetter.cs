/*
 * Replaces a view model column's default UI with a grid that shows the XAML of the bound object's
 * symbol. The static method builds the grid, places it in the holder grid using the column's
 * position and spans, and binds the grid's Visibility to "DrawnSymbol" through a SymbolGetter that
 * holds that same grid. Each time the bound value changes, Convert rebuilds the grid's children as
 * a side effect and returns Visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using Eco.Handles;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.WPF;
using System.Windows.Forms.Integration;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    public class SymbolGetter : IValueConverter
    {
        private Grid _spToDrawSymbolIn;

        public static void ManageDrawingOfSymbolFromColumnUIOverride(OnColumnUIOverrideArgs e, Grid holderOfSymbol)
        {
            // Setting this to false stops the default column UI, so only the grid built here shows
            // the column.
            e.ContinueWithDefault = false; // always draw in this.
            var myPanel = new Grid();
            
            // The grid is recorded on the column under the "stackpanel" key.
            e.ViewModelColumn.SpawnedArtifacts.Add("stackpanel", myPanel);
            Grid.SetColumn(myPanel, e.ViewModelColumn.XPos);
            Grid.SetRow(myPanel, e.ViewModelColumn.YPos);
            Grid.SetColumnSpan(myPanel, e.ViewModelColumn.ColSpan);
            Grid.SetRowSpan(myPanel, e.ViewModelColumn.RowSpan);

            holderOfSymbol.Children.Add(myPanel);
            // Visibility is bound only so that Convert runs on every change of DrawnSymbol. OneWay
            // is required because ConvertBack throws.
            var symbolBinding = new Binding("DrawnSymbol")
            {
                Source = new EcoObjectDataProvider(e.ViewModelColumn.ViewModelClass.Handle),
                Converter = new SymbolGetter(myPanel),
                Mode = BindingMode.OneWay
            };
            myPanel.SetBinding(UIElement.VisibilityProperty, symbolBinding);
        }

        public SymbolGetter(Grid thePanelToDrawIn)
        {
            this._spToDrawSymbolIn = thePanelToDrawIn;
        }

        /// <summary>
        /// Draws the xaml definition of the symbol into the panel.
        /// </summary>
        /// <param name="value">The symbol to draw</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Visibility of the panel</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or any other type goes to the else branch, which leaves the grid empty.
            if (value is TelmeVan.Symbol)
            {
                // Clearing first keeps a single drawn symbol when the value changes.
                _spToDrawSymbolIn.Children.Clear();
                try
                {
                    var symbolLayoutFromManager = value as TelmeVan.Symbol;
                    
                    if (string.IsNullOrEmpty(symbolLayoutFromManager.XamlDefinition))
                        _spToDrawSymbolIn.Children.Add(new TextBlock() { Text = "Enter valid xaml with namespace" });
                    else
                    {
                        // Malformed XAML makes Parse throw, which is caught below. A parsed object
                        // that is not a UIElement leaves the grid empty.
                        var symbolLayoutAsObject = System.Windows.Markup.XamlReader.Parse(symbolLayoutFromManager.XamlDefinition);
                        if (symbolLayoutAsObject is UIElement)
                        {
                            // The Viewbox scales the parsed element to fit the grid's cell.
                            var viewBox = new Viewbox();
                            viewBox.Child = (symbolLayoutAsObject as UIElement);
                            _spToDrawSymbolIn.Children.Add(viewBox);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The parse error text appears where the symbol would be drawn.
                    _spToDrawSymbolIn.Children.Add(new TextBlock() { Text = "Could not read xaml:\r\n" + ex.Message });
                }
            }
            else
            {
                // value is not defined for this symbol - clear it.
                _spToDrawSymbolIn.Children.Clear();
            }
            // visibility logic.
            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
