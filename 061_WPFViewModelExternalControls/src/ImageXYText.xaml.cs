/*
 * Draws a table of cells in a WPF grid. Row headers come from the YAxis nesting, column headers
 * from the XAxis nesting, and each Values item is placed where its X and Y match a header value.
 * InstallYourSelf hosts the control inside a view-model column's spawned grid and checks that the
 * required columns exist. It then binds three dependency properties to the detail binding sources.
 * Any change to those properties, or a ListChanged event on their lists, calls InvalidateContent,
 * which passes ClearAndRedraw to DisplayQueueThis. Clicking a cell sets the Values nesting's
 * current OCL variable to that cell's element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Eco.Xaml;
using Eco.ObjectRepresentation;
using System.ComponentModel;
using System.Windows.Data;
using Eco.Handles;
using Eco.ViewModel.Runtime;
using System.Windows.Media;
using System.Collections;

namespace WPFViewModelExternalControls
{
    /// <summary>
    /// Interaction logic for ImageXYText.xaml
    /// </summary>
    public partial class ImageXYText : UserControl, Eco.ViewModel.Runtime.IExternalWECPOFUIComponent
    {
        /// <summary>
        /// Resolved by name in InstallYourSelf; XAxis, YAxis and Values are required, so a failed
        /// lookup throws instead of leaving these null.
        /// </summary>
        ViewModelColumn XAxisColumn;
        ViewModelColumn YAxisColumn;
        ViewModelColumn ValuesColumn;
        ViewModelColumn ValueColumnForValue;
        /// <summary>
        /// True from the moment a redraw is handed to DisplayQueueThis until ClearAndRedraw starts,
        /// so several changes in a row queue only one redraw.
        /// </summary>
        bool _invalidated;
        /// <summary>
        /// Stays null until the CellSize property changes from its default of 0.0; only positive
        /// values are used.
        /// </summary>
        double? _CellSize;
        ViewModelColumn CellSizeColumn;
        double? _HeaderSize;
        ViewModelColumn HeaderSizeColumn;

        public ImageXYText() { this.InitializeComponent(); }
        /// <summary>
        /// Adds this control to the host's "control" grid, clears that grid's background and
        /// exposes MainDrawingGrid as "stylecontrol". It then validates the view model before any
        /// binding is made, so a bad model throws before any redraw can be queued.
        /// </summary>
        public void InstallYourSelf(Eco.ViewModel.Runtime.ViewModelColumn vmc, bool isDesignTime)
        {
            ((vmc.SpawnedArtifacts["control"] as Grid)).Children.Add(this);
            (vmc.SpawnedArtifacts["control"] as Grid).SetValue(BackgroundProperty, null);
            vmc.SpawnedArtifacts.Add("stylecontrol", this.MainDrawingGrid);
            XAxisColumn = vmc.ViewModelClass.ColumnFromName("XAxis");
            YAxisColumn = vmc.ViewModelClass.ColumnFromName("YAxis");
            ValuesColumn = vmc.ViewModelClass.ColumnFromName("Values");
            if (XAxisColumn == null || YAxisColumn == null || ValuesColumn == null) throw new Exception("Must find XAxis,YAxis and Values columns");
            if (XAxisColumn.DetailAssociation == null || YAxisColumn.DetailAssociation == null || ValuesColumn.DetailAssociation == null) throw new Exception("XAxis,YAxis and Values must all have DetailAssociations set");
            // Value, X and Y are looked up only to confirm they exist; ClearAndRedraw later reads
            // X, Y and Value by name from each item.
            ValueColumnForValue = ValuesColumn.DetailAssociation.ColumnFromName("Value");
            var xc = ValuesColumn.DetailAssociation.ColumnFromName("X");
            var yc = ValuesColumn.DetailAssociation.ColumnFromName("Y");
            if (ValueColumnForValue == null || xc == null || yc == null) throw new Exception("Must have Value,X and Y columns in Values");
            CellSizeColumn = vmc.ViewModelClass.ColumnFromName("CellSize");
            // CellSize and HeaderSize are optional; when they are absent the dependency properties
            // keep 0.0 and no size limits apply.
            if (CellSizeColumn != null) SetBinding(CellSizeProperty, new Binding("CellSize") { Source = CellSizeColumn.OwningDisplayClass.BindingSource });
            HeaderSizeColumn = vmc.ViewModelClass.ColumnFromName("HeaderSize");
            if (HeaderSizeColumn != null) SetBinding(HeaderSizeProperty, new Binding("HeaderSize") { Source = HeaderSizeColumn.OwningDisplayClass.BindingSource });
            
            // A binding with no path passes the binding source object itself, so the
            // property-changed callbacks receive the list and hook its ListChanged event.
            SetBinding(BindableColumnsProperty, new Binding() { Source = XAxisColumn.DetailAssociation.BindingSource });
            SetBinding(BindableRowsProperty, new Binding() { Source = YAxisColumn.DetailAssociation.BindingSource });
            SetBinding(BindableValuesProperty, new Binding() { Source = ValuesColumn.DetailAssociation.BindingSource });
        }

        /// <summary>
        /// Returns the help text that describes the required view-model shape.
        /// </summary>
        public string TheRequirementsToShowDeveloperInDesignTime()
        {
            return
"<ViewModelClass>  \r\n  XAxis   -> nesting to <ViewModelClass> Header (byte[] or string)\r\n  YAxis   -> nesting to <ViewModelClass> Header (byte[] or string)\r\n  Values (THIS IS THE COLUMN THAT HAS UIOverride)  -> nesting to <ViewModelClass> X:string,Y:string,Value\r\n\r\n\r\nAll nestings can have an optional Background column (string), match on named resource brush\r\nAn Optional CellSize column can be set to control size inner cell height/width\r\nAn Optional HeaderSize column can be set to control size of height for column header and width och row headerFollow the pattern above to present data in ImageXY table";
        }

        private void InvalidateContent()
        {
            // If a redraw is already pending, further calls do nothing, because that redraw will
            // read the latest lists.
            if (!_invalidated)
            {
                _invalidated = true;
                new DisplayQueueThis(new Action(() =>
                {
                    ClearAndRedraw();
                }));
            }
        }
        private void ClearAndRedraw()
        {
            // Cleared first so that list changes raised while drawing can queue another redraw.
            _invalidated = false;
            // Any exception while building cells is shown as a TextBlock added to MainDrawingGrid
            // instead of being rethrown.
            try
            {
                MainDrawingGrid.Children.Clear();
                MainDrawingGrid.RowDefinitions.Clear();
                MainDrawingGrid.ColumnDefinitions.Clear();
                // Row 0 and column 0 hold the headers; the corner cell stays empty.
                MainDrawingGrid.RowDefinitions.Add(new RowDefinition());
                MainDrawingGrid.ColumnDefinitions.Add(new ColumnDefinition());
                // A positive HeaderSize fixes the header row height and header column width;
                // otherwise they keep default star sizing.
                if (_HeaderSize.HasValue && _HeaderSize.Value > 0)
                {
                    MainDrawingGrid.RowDefinitions[0].Height = new GridLength(_HeaderSize.Value);
                    MainDrawingGrid.ColumnDefinitions[0].Width = new GridLength(_HeaderSize.Value);
                }

                var yaxis = this.GetValue(BindableRowsProperty) as IList;
                var xaxis = this.GetValue(BindableColumnsProperty) as IList;
                var values = this.GetValue(BindableValuesProperty) as IList;
                List<object> QueueOfYValues = new List<object>();
                List<object> QueueOfXValues = new List<object>();
                // If any of the three lists is missing, only the empty header row and column
                // remain.
                if (yaxis != null && xaxis != null && values != null)
                {
                    int i = 0;

                    // Row header i goes in grid column 0, row i+1, and its Header value is queued
                    // so that its queue index matches its row.
                    foreach (var v in yaxis)
                    {
                        MainDrawingGrid.RowDefinitions.Add(new RowDefinition());
                        DoCell(v, "Header", 0, i + 1, QueueOfYValues);
                        i++;
                    }
                    i = 0;
                    foreach (var v in xaxis)
                    {
                        MainDrawingGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        DoCell(v, "Header", i + 1, 0, QueueOfXValues);
                        i++;
                    }
                    i = 0;
                    // Each value is placed by looking up its X and Y in the header queues with
                    // IndexOf, which uses Equals. For example, if Y equals the second row header's
                    // value (index 1) and X equals the first column header's value (index 0), the
                    // cell goes to row 2, column 1. Items with no matching header are skipped, and
                    // a repeated header value matches its first occurrence.
                    foreach (var v in values)
                    {
                        var x = (v as ICustomTypeDescriptor).GetProperties()["X"].GetValue(v);
                        var y = (v as ICustomTypeDescriptor).GetProperties()["Y"].GetValue(v);
                        var xindex = QueueOfXValues.IndexOf(x);
                        var yindex = QueueOfYValues.IndexOf(y);
                        if (xindex != -1 && yindex != -1)
                        {
                            DoCell(v, "Value", xindex + 1, yindex + 1);
                        }

                    }
                }
            }
            catch (Exception e)
            { MainDrawingGrid.Children.Add(new TextBlock() { Text = "Exception in ImageXY: " + e.Message }); }
        }

        /// <summary>
        /// Builds one bordered cell at column x, row y; x or y equal to 0 marks a header. Values
        /// that are not IElementProviders are not drawn and add nothing to listofvalues.
        /// </summary>
        private void DoCell(object value, string p, int x, int y, List<object> listofvalues = null)
        {
            if (value is IElementProvider)
            {
                var pd = (value as ICustomTypeDescriptor).GetProperties()[p];
                var val = pd.GetValue(value);
                if (listofvalues != null)
                    listofvalues.Add(val);

                var theBorder = new Border() { BorderBrush = new SolidColorBrush(Colors.Gray) };
                // Only value cells get the thin gray right and bottom border; header cells have
                // none.
                if (x > 0 && y > 0)//not header
                    theBorder.BorderThickness = new Thickness(0, 0, 0.1, 0.1);
                else
                    theBorder.BorderThickness = new Thickness(0, 0, 0, 0);
                
                var cg = new Grid();
                theBorder.Child = cg;

                Grid.SetColumn(theBorder, x);
                Grid.SetRow(theBorder, y);



                // The mouse handler reads this DataContext to find the clicked element.
                cg.DataContext = value;

                MainDrawingGrid.Children.Add(theBorder);

                cg.MouseDown += cellgrid_MouseDown;
                // Whether the cell shows an image or text is decided once, from the value's type
                // at creation. Both display bindings are OneWay and go through a converter.
                if (val is byte[])
                {
                    var bindobj = new Binding(p) { Source = value, Mode = BindingMode.OneWay, Converter = new ImageBlobConverter() };
                    var im = new System.Windows.Controls.Image();
                    RenderOptions.SetBitmapScalingMode(im, BitmapScalingMode.HighQuality);

                    im.SetBinding(System.Windows.Controls.Image.SourceProperty, bindobj);
                    Grid.SetColumn(im, x);
                    Grid.SetRow(im, y);

                    cg.Children.Add(im);
                }
                else
                {
                    var tb = new TextBlock();
                    Grid.SetRow(tb, 1);
                    cg.Children.Add(tb);
                    var bindobj = new Binding(p) { Source = value, Mode = BindingMode.OneWay, Converter = new ObjectAsStringConverter() };
                    tb.SetBinding(TextBlock.TextProperty, bindobj);
                }

                //string background
                var bindoj3 = new Binding("Background") { Source = value, Mode = BindingMode.OneWay, Converter = new StringToResourceBrushConverter(cg) };
                // The Background column's string names a brush resource, looked up from the cell
                // grid; an unknown name or a non-string value gives a transparent background.
                cg.SetBinding(Panel.BackgroundProperty, bindoj3);

                // CellSize caps only value cells, and both width and height use the same limit.
                if (_CellSize.HasValue && _CellSize.Value > 0)
                {
                    if (x > 0 && y > 0)
                    {
                        cg.MaxWidth = _CellSize.Value;
                        cg.MaxHeight = _CellSize.Value;
                    }
                }
            }
        }

        private void cellgrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var val = (sender as Grid).DataContext;
            // Only cells whose DataContext is an IElementProvider change the selection, and only
            // when the Values column has a view model.
            if (val is IElementProvider && ValuesColumn != null && ValuesColumn.ViewModel != null)
            {
                // Sets the OCL variable that tracks the current item of the Values nesting to the
                // clicked element.
                ValuesColumn.ViewModel.SetOclVariableValueFromName(ValuesColumn.DetailAssociation.NameOfCurrentVariable_Ocl(), (val as IElementProvider).Element);
            }
        }


        /// <summary>
        /// Resolves a string to a Brush with TryFindResource starting at the given cell grid, so
        /// resources on that grid and its ancestors can match.
        /// </summary>
        class StringToResourceBrushConverter : IValueConverter
        {
            Grid _cellGrid;
            public StringToResourceBrushConverter(Grid cellGrid)
            {
                _cellGrid = cellGrid;
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is string)
                {
                    // TryFindResource returns null when nothing matches, and the as-cast gives
                    // null for non-brush resources; both cases fall through to Transparent.
                    var r = _cellGrid.TryFindResource(value) as Brush;
                    if (r != null)
                        return r;
                }
                return Brushes.Transparent;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shows a null value as the text "null" and anything else by its ToString.
        /// </summary>
        class ObjectAsStringConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value == null)
                    return "null";
                return value.ToString();
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Registered as object so the binding can pass any source; the changed callbacks treat the
        /// new value as an IList.
        /// </summary>
        public static readonly DependencyProperty BindableRowsProperty = DependencyProperty.Register("BindableRows", typeof(object), typeof(ImageXYText),
           new UIPropertyMetadata(null, BindableRowsPropertyChanged));

        public static readonly DependencyProperty BindableValuesProperty = DependencyProperty.Register("BindableValues", typeof(object), typeof(ImageXYText),
           new UIPropertyMetadata(null, BindableValuesPropertyChanged));

        public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.Register("BindableColumns", typeof(object), typeof(ImageXYText),
           new UIPropertyMetadata(null, BindableColumnsPropertyChanged));

        /// <summary>
        /// The 0.0 defaults mean "not set", because both size checks require a value greater than
        /// 0.
        /// </summary>
        public static readonly DependencyProperty CellSizeProperty = DependencyProperty.Register("CellSize", typeof(double), typeof(ImageXYText),
         new UIPropertyMetadata(0.0, CellSizePropertyChanged));

        public static readonly DependencyProperty HeaderSizeProperty = DependencyProperty.Register("HeaderSize", typeof(double), typeof(ImageXYText),
           new UIPropertyMetadata(0.0, HeaderSizePropertyChanged));

        /// <summary>
        /// Queues a redraw for the new list and subscribes to its ListChanged event, so adding,
        /// removing or changing items also queues a redraw.
        /// </summary>
        static void AttachAndInvalidate(ImageXYText imageXYText, IList list)
        {
            imageXYText.InvalidateContent();
            if (list != null)
            {
                (list as IBindingList).ListChanged += (sender, e2) =>
                {
                    imageXYText.InvalidateContent();
                };
            }
        }
        private static void BindableRowsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            AttachAndInvalidate(source as ImageXYText, e.NewValue as IList);
        }
        private static void BindableValuesPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            AttachAndInvalidate(source as ImageXYText, e.NewValue as IList);
        }
        private static void BindableColumnsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            AttachAndInvalidate(source as ImageXYText, e.NewValue as IList);
        }
        /// <summary>
        /// Changing CellSize only stores the value and does not queue a redraw; the new size
        /// applies at the next ClearAndRedraw.
        /// </summary>
        private static void CellSizePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            (source as ImageXYText)._CellSize = (double)e.NewValue;
        }
        private static void HeaderSizePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            (source as ImageXYText)._HeaderSize = (double)e.NewValue;
        }
    }
}
