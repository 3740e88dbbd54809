/*
 * Picks the WPF template for a report column, returning the static-content template when the
 * column's IsStaticContent flag is set and the column-based template otherwise.
 */
using TelmeVan;
using System.Windows;
using System.Windows.Controls;
namespace Eco.Modlr.ModelEditor
{
    public class MyTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StaticContentTemplate { get; set; }
        public DataTemplate ColumnBasedTemplate { get; set; }

        public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ((item as ReportColumn).IsStaticContent)
                return StaticContentTemplate;
            else
                return ColumnBasedTemplate;
        }
    }

}
