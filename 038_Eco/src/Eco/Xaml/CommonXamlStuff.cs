/*
 * Builds WPF presentation pieces from Eco view-model metadata. ConsiderSplitters inserts
 * GridSplitters into an already laid-out Grid at the column and row indices the view model lists,
 * then adjusts the margins of elements that end there. HandleDifferentColumnTypes turns one
 * ViewModelColumn into a DataGridColumn, testing in fixed order for a picklist, an image,
 * XAML-symbol or SVG blob, a bool, and otherwise a text column. For picklists it also extends the
 * owning ExpressionHandle with the nested columns the combo box binds to. String formatting and
 * validation come from caller-supplied delegates, and DeduceModeFromType decides whether bindings
 * write back.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using Eco.ViewModel.Runtime;
using System.Windows;
using System.Windows.Data;
using static Eco.UmlRt.EcoTaggedValues;
using Eco.UmlRt;
using Eco.Handles;





namespace Eco.Xaml
{
    public class CommonXamlStuff
    {

        /// <summary>
        /// Expects the grid's rows, columns and children to exist already, because splitter spans
        /// and margin checks are computed from them. Calling it twice adds a second set of
        /// splitters.
        /// </summary>
        public static void ConsiderSplitters(Eco.ViewModel.Runtime.ViewModel vm, bool DesignMode, Brush SplitterBackgroundDesignMode, double SplitterSize, Grid g)
        {

            foreach (int i in vm.SplitterPosColumns)
            {
                // Indices outside the grid's column range are skipped silently; with 3 columns,
                // for example, positions 3 and -1 add nothing.
                if (i >= 0 && i < g.ColumnDefinitions.Count)
                {
                    GridSplitter gridSplitter = new GridSplitter();
                    if (DesignMode)
                        gridSplitter.Background = SplitterBackgroundDesignMode;
                    gridSplitter.Width = SplitterSize;
                    gridSplitter.Focusable = false;
                    Grid.SetColumn(gridSplitter, i);
                    // Spanning all rows makes the splitter cover the full height of its column.
                    Grid.SetRowSpan(gridSplitter, g.RowDefinitions.Count);
                    // Inserting at index 0 puts the splitter before the existing children, so with
                    // equal ZIndex it is drawn beneath them.
                    g.Children.Insert(0, gridSplitter);
                }
            }

            foreach (int i in vm.SplitterPosRows)
            {
                if (i >= 0 && i < g.RowDefinitions.Count)
                {
                    GridSplitter gridSplitter = new GridSplitter();
                    if (DesignMode)
                        gridSplitter.Background = SplitterBackgroundDesignMode;
                    gridSplitter.Height = SplitterSize;
                    gridSplitter.Focusable = false;

                    // Bottom alignment with horizontal stretch turns it into a bar along the lower
                    // edge of row i, spanning every column.
                    gridSplitter.VerticalAlignment = VerticalAlignment.Bottom;
                    gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;

                    Grid.SetRow(gridSplitter, i);
                    Grid.SetColumnSpan(gridSplitter, g.ColumnDefinitions.Count);
                    g.Children.Insert(0, gridSplitter);
                }
            }

            // Runs after the splitters are inserted, so they are skipped by type; only
            // FrameworkElements get margin changes.
            foreach (UIElement uie in (g.Children))
            {
                if (!(uie is GridSplitter) && uie is FrameworkElement)
                {
                    var fe = uie as FrameworkElement;
                    // Computes the last column the element occupies: column 1 with span 2 gives 1
                    // + 2 - 1 = 2. Math.Max treats a span below 1 as 1.
                    var rcollum = Grid.GetColumn(fe) + Math.Max(1, Grid.GetColumnSpan(fe)) - 1;
                    var rrow = Grid.GetRow(fe) + Math.Max(1, Grid.GetRowSpan(fe)) - 1;
                    if (vm.SplitterPosColumns.Contains(rcollum))
                    {
                        // An element ending in a splitter column gets a right margin of 5 and
                        // keeps its other margins. Elements ending in a splitter row likewise get
                        // a bottom margin of 5, and an element ending at both gets both.
                        fe.Margin = new Thickness(fe.Margin.Left, fe.Margin.Top, 5, fe.Margin.Bottom);
                    }
                    if (vm.SplitterPosRows.Contains(rrow))
                    {
                        fe.Margin = new Thickness(fe.Margin.Left, fe.Margin.Top, fe.Margin.Right, 5);
                    }
                }
            }

        }



        /// <summary>
        /// Immutable expression results cannot be written back, so they bind one-way; everything
        /// else binds two-way.
        /// </summary>
        public static BindingMode DeduceModeFromType(ViewModelColumn vcol)
        {

            if (vcol.ExpressionResultIsImmutable) return BindingMode.OneWay;
            return BindingMode.TwoWay;
        }


        /// <summary>
        /// Every branch assigns res, and the header set at the end applies to whichever column type
        /// was chosen. The order of tests matters: a picklist wins over the blob and type checks,
        /// and the XAML and SVG tests look only at tagged values, not at the result type.
        /// </summary>
        public static DataGridColumn HandleDifferentColumnTypes(ViewModelColumn vc,
            DataGrid dgv, System.Windows.Data.UpdateSourceTrigger updst,
                Action<Binding, ViewModelColumn> AddStringFormat, Action<BindingBase, ViewModelColumn> AddValidations,
                Style gridNumberCellElementStyle, Style gridNumberCellHeaderStyle)
        {
            DataGridColumn res;

            if (vc.ColumnForPickList != null)
            {
                DataGridTemplateColumn dgtc = new DataGridTemplateColumn();
                res = dgtc;

                // Name of the extra nested column that carries the picklist row for the current
                // value; the non-editing cell and sorting use it.
                string DisplayClassPicklist = vc.RuntimeName + "_NonEditComboDisplay";

                ViewModelColumn viewModelColumnPicklist = vc.ColumnForPickList;
                // The picklist column's owning display class must have an ExpressionHandle;
                // otherwise expr is null and the next access throws.
                var expr = viewModelColumnPicklist.OwningDisplayClass.Handle as Eco.Handles.ExpressionHandle;

                //Add a nested object to the handle
                ColumnCollection cc = expr.Columns;
                // Adds the picklist itself to the handle as a nested column, so each row exposes
                // the candidate objects under the picklist column's runtime name.
                Eco.Handles.OclColumn AggregateColumn = new Eco.Handles.OclColumn();
                AggregateColumn.Name = viewModelColumnPicklist.RuntimeName;
                AggregateColumn.Nested = true;
                AggregateColumn.Expression = viewModelColumnPicklist.Expression;
                // The nesting name joins the class and column runtime names, e.g. "OrderView" and
                // "Customer" give "OrderView_Customer". This column, the Nesting and the display
                // column below must all use the same name.
                AggregateColumn.NestingName = viewModelColumnPicklist.ViewModelClass.RuntimeName + "_" + viewModelColumnPicklist.RuntimeName;
                cc.Add(AggregateColumn);
                Eco.Handles.Nesting ne = new Eco.Handles.Nesting();
                ne.Name = viewModelColumnPicklist.ViewModelClass.RuntimeName + "_" + viewModelColumnPicklist.RuntimeName;
                ne.NullRowMode = vc.NullRowMode;
                // Default nestings and properties are turned off, so rows of this nesting carry
                // only the self and Value columns added here.
                ne.AddDefaultNestings = false;
                ne.AddDefaultProperties = false;
                expr.Nestings.Add(ne);
                ColumnCollection cc2 = ne.Columns;
                Eco.Handles.OclColumn AggregateColumn2a = new Eco.Handles.OclColumn();
                AggregateColumn2a.Name = "self";
                AggregateColumn2a.Expression = "self";
                cc2.Add(AggregateColumn2a);
                // find and add column used on picklist
                string foundCol = "self.AsString";
                // Value shows the object's AsString unless the picklist's detail association
                // defines columns, in which case the first column's expression is used.
                if (viewModelColumnPicklist.DetailAssociation != null &&
                    viewModelColumnPicklist.DetailAssociation.Columns.Count > 0)
                    foundCol = viewModelColumnPicklist.DetailAssociation.Columns[0].Expression;
                Eco.Handles.OclColumn AggregateColumn2 = new Eco.Handles.OclColumn();
                AggregateColumn2.Name = "Value";
                AggregateColumn2.Expression = foundCol;
                cc2.Add(AggregateColumn2);
                //add the actual column to the handle
                ColumnCollection cc3 = expr.Columns;
                // A second nested column over the edited column's own expression, in the same
                // nesting, so the cell can show the current value's Value text outside edit mode.
                Eco.Handles.OclColumn AggregateColumn3 = new Eco.Handles.OclColumn();
                AggregateColumn3.Name = DisplayClassPicklist;
                AggregateColumn3.Nested = true;
                AggregateColumn3.Expression = vc.Expression;
                AggregateColumn3.NestingName = viewModelColumnPicklist.ViewModelClass.RuntimeName + "_" + viewModelColumnPicklist.RuntimeName;
                cc3.Add(AggregateColumn3);

                //Create the binding to the combobox - the 2-way editing template
                DataTemplate dt = new DataTemplate();
                FrameworkElementFactory combo = new FrameworkElementFactory(typeof(ComboBox));
                combo.Name = "myComboFactory";
                combo.SetBinding(ComboBox.ItemsSourceProperty,
                    new Binding(viewModelColumnPicklist.RuntimeName));
                // The combo stores the picked object itself through the self column and displays
                // its Value column.
                combo.SetValue(ComboBox.SelectedValuePathProperty, "self");
                combo.SetValue(ComboBox.DisplayMemberPathProperty, "Value");

                Binding bindingFordgtc = new Binding(vc.RuntimeName) { Mode = DeduceModeFromType(vc), UpdateSourceTrigger = updst }; //we just didn't find a system that liked 2wayexplicit
                AddStringFormat(bindingFordgtc, vc);
                AddValidations(bindingFordgtc, vc);

                // The selected value writes back through vc's binding, so picking an item assigns
                // that object to the edited column when the mode is two-way.
                combo.SetBinding(ComboBox.SelectedValueProperty, bindingFordgtc);
                dt.VisualTree = combo;
                dgtc.CellEditingTemplate = dt;

                //Create the binding to the textblock - the non-editing template
                DataTemplate dt2 = new DataTemplate();
                FrameworkElementFactory existing = new FrameworkElementFactory(typeof(TextBlock));
                existing.Name = "myTextBlockFactory";

                // The slash path reads Value from the current item of the collection bound under
                // DisplayClassPicklist.
                Binding bindingFordtc2 = new Binding(DisplayClassPicklist + "/Value");
                AddStringFormat(bindingFordtc2, vc);
                AddValidations(bindingFordtc2, vc);
                existing.SetBinding(TextBlock.TextProperty, bindingFordtc2);
                // The resource reference resolves the style key at runtime, so a missing resource
                // leaves the default TextBlock style.
                existing.SetResourceReference(FrameworkElement.StyleProperty, ".ElementStyle.DataGridTemplateColumnComboBox");

                dt2.VisualTree = existing;
                dgtc.CellTemplate = dt2;
                //inject stuff for sorting and grouping to work
                dgtc.ClipboardContentBinding = new Binding(DisplayClassPicklist + "/Value");
                // A template column has no binding of its own, so clipboard copy and sorting are
                // pointed explicitly at the display column.
                dgtc.SortMemberPath = DisplayClassPicklist;

            }
            else if (vc.GetNonNullableResultType() == typeof(byte[]) && (BlobType.GetValue(vc.TaggedValues) == BlobTypeEnum.Image || ((vc.ModelInfo != null) && BlobType.GetValue(vc.ModelInfo.TaggedValues) == BlobTypeEnum.Image)))
            {

                // This branch requires a byte[] result and an Image blob type on either the
                // column's or the model's tagged values.
                var width = vc.TaggedValues.GetItemByTag("Eco.ImageWidth");
                var height = vc.TaggedValues.GetItemByTag("Eco.ImageHeight");
                // Size defaults to 20 by 20 when the height or width tag is absent. A present
                // tag's value is parsed by the TryParse call itself, which is why the block bodies
                // are empty.
                double h = 20;
                double w = 20;
                if (height != null && height.Tag != null && double.TryParse(height.Value, out h))
                {
                }
                if (width != null && width.Tag != null && double.TryParse(width.Value, out w))
                {
                }
                //Non-editable
                var bindingForBlobImage = new Binding(vc.RuntimeName)
                {
                    Mode = BindingMode.OneWay,
                    Converter = new ImageBlobConverter()
                };
                // The binding is one-way with a converter that produces the image source, and the
                // column gets a cell template but no editing template.
                DataGridTemplateColumn dtgcBlobImage = new DataGridTemplateColumn();
                res = dtgcBlobImage;

                DataTemplate dtBlobImage = new DataTemplate();
                FrameworkElementFactory blobimage = new FrameworkElementFactory(typeof(System.Windows.Controls.Image));
                blobimage.Name = "myImageBlockFactory";

                Binding bindingFordtgcBlobImage = new Binding(vc.RuntimeName + "/Value");

                blobimage.SetBinding(Image.SourceProperty, bindingForBlobImage);
                blobimage.SetValue(Image.WidthProperty, w);
                blobimage.SetValue(Image.HeightProperty, h);
                dtBlobImage.VisualTree = blobimage;

                dtgcBlobImage.CellTemplate = dtBlobImage;

            }
            else if (BlobType.GetValue(vc.TaggedValues) == BlobTypeEnum.XamlSymbol || ((vc.ModelInfo != null) && BlobType.GetValue(vc.ModelInfo.TaggedValues) == BlobTypeEnum.XamlSymbol))
            {

                // Uses the same size handling as the image branch, but any result type qualifies
                // as long as the blob tagged value is XamlSymbol.
                var width = vc.TaggedValues.GetItemByTag("Eco.ImageWidth");
                var height = vc.TaggedValues.GetItemByTag("Eco.ImageHeight");

                double h = 20;
                double w = 20;
                if (height != null && height.Tag != null && double.TryParse(height.Value, out h))
                {
                }
                if (width != null && width.Tag != null && double.TryParse(width.Value, out w))
                {
                }

                var bindingForBlobXaml = new Binding(vc.RuntimeName)
                {
                    Mode = BindingMode.OneWay,
                    Converter = new XamlSymbolFromTextConverterNew()
                };
                DataGridTemplateColumn dtgcBlobXaml = new DataGridTemplateColumn();
                res = dtgcBlobXaml;

                DataTemplate dtBlobXaml = new DataTemplate();
                FrameworkElementFactory blobxaml = new FrameworkElementFactory(typeof(Grid));
                blobxaml.Name = "myXamlBlockFactory";

                // The converted symbol is painted as the Grid's Background. Image.WidthProperty
                // and HeightProperty are the shared FrameworkElement properties, so they size the
                // Grid.
                blobxaml.SetBinding(Panel.BackgroundProperty, bindingForBlobXaml);
                blobxaml.SetValue(Image.WidthProperty, w);
                blobxaml.SetValue(Image.HeightProperty, h);
                dtBlobXaml.VisualTree = blobxaml;

                dtgcBlobXaml.CellTemplate = dtBlobXaml;

            }
            else if (BlobType.GetValue(vc.TaggedValues) == BlobTypeEnum.SVG || ((vc.ModelInfo != null) && BlobType.GetValue(vc.ModelInfo.TaggedValues) == BlobTypeEnum.SVG))
            {

                // Same size handling again; here the SVG blob tag is what selects the branch.
                var width = vc.TaggedValues.GetItemByTag("Eco.ImageWidth");
                var height = vc.TaggedValues.GetItemByTag("Eco.ImageHeight");

                double h = 20;
                double w = 20;
                if (height != null && height.Tag != null && double.TryParse(height.Value, out h))
                {
                }
                if (width != null && width.Tag != null && double.TryParse(width.Value, out w))
                {
                }


                SVGImage.SVG.Converter.TextToSVGConverter svgconvert = new SVGImage.SVG.Converter.TextToSVGConverter();
                // Asking for an ImageBrush lets the converted SVG serve as a panel Background
                // brush, as in the XAML branch.
                svgconvert.ReturnAsImageBrush = true;

                var bindingForBlobSVG = new Binding(vc.RuntimeName)
                {
                    Mode = BindingMode.OneWay,
                    Converter = svgconvert
                };
                DataGridTemplateColumn dtgcBlobSVG = new DataGridTemplateColumn();
                res = dtgcBlobSVG;

                DataTemplate dtBlobSVG = new DataTemplate();
                FrameworkElementFactory blobsvg = new FrameworkElementFactory(typeof(Grid));
                blobsvg.Name = "mySVGBlockFactory";


                blobsvg.SetBinding(Panel.BackgroundProperty, bindingForBlobSVG);
                blobsvg.SetValue(Image.WidthProperty, w);
                blobsvg.SetValue(Image.HeightProperty, h);
                dtBlobSVG.VisualTree = blobsvg;

                dtgcBlobSVG.CellTemplate = dtBlobSVG;

            }
            else if (vc.GetNonNullableResultType() == typeof(bool))
            {
                // Check boxes use PropertyChanged instead of the caller's trigger, so a click
                // writes back at once.
                var binding = new Binding(WrapBindingNameCollectionItem(vc.RuntimeName)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = DeduceModeFromType(vc) };//2-way editable by default- there are setters that change this

                res = new DataGridCheckBoxColumn() { Binding = binding };
                if (vc.GetRendersAction() != null)
                {// ActionRendering gets one way and only visible through the Package.IsAllowed
                    // It also bypasses the readonly flag since the same column might also be used for displaying the numbers of other action yypes!

                    (res as DataGridBoundColumn).IsReadOnly = true;

                }
                else if (binding.Mode == BindingMode.OneWay)
                {
                    (res as DataGridBoundColumn).IsReadOnly = true;
                }
                else
                {
                    (res as DataGridBoundColumn).IsReadOnly = true;
                }

                AddStringFormat(binding, vc);
                // Validation attaches to the binding held by the column, which is the same object
                // as binding.
                AddValidations((res as DataGridCheckBoxColumn).Binding, vc);
            }
            else
            {//This also works for byte[] non-image  etc ... but not so well for TimeSpan (here ND binds as text!)

                // WrapBindingNameCollectionItem returns the name unchanged, so the path is the
                // column's runtime name.
                var binding = new Binding(WrapBindingNameCollectionItem(vc.RuntimeName)) { UpdateSourceTrigger = updst, Mode = DeduceModeFromType(vc) };//both editable by default- there are setters that change this 
                AddStringFormat(binding, vc);


                // The column is read-only exactly when the binding mode is OneWay at this point.
                res = new DataGridTextColumn() { Binding = binding };
                (res as DataGridTextColumn).IsReadOnly = binding.Mode == BindingMode.OneWay;
                AddValidations((res as DataGridTextColumn).Binding, vc);

                var typeOfViewModelColumn = vc.GetNonNullableResultType();

                bool isDateTime = typeOfViewModelColumn == typeof(DateTime);
                // A "week" format is moved into ConverterParameter for DateConverter. The emptied
                // StringFormat is then reset to "d" by the next block, which also installs a fresh
                // DateConverter and keeps the parameter.
                if (binding.StringFormat == "week" && isDateTime)
                {
                    binding.ConverterParameter = binding.StringFormat;
                    binding.StringFormat = ""; //converter will make sure of this anway 
                    binding.Converter = new DateConverter();
                }
                if (isDateTime)
                {
                    if (string.IsNullOrEmpty(binding.StringFormat))
                    {
                        binding.StringFormat = "d"; //short format
                    }
                    binding.Converter = new DateConverter();
                }

                if (vc.ModelInfo != null && vc.ModelInfo.TaggedValues != null)
                {
                    // A positive Length tagged value on the model caps input in the editing
                    // TextBox; e.g. "40" gives MaxLength 40, while "0", negatives or non-numbers
                    // change nothing.
                    var minLength = vc.ModelInfo.TaggedValues.GetItemByTag(EcoTaggedValues.Length.Tag);
                    if (minLength != null && minLength.Value != null)
                    {
                        int minLengthNumber;
                        if (int.TryParse(minLength.Value, out minLengthNumber))
                        {
                            if (minLengthNumber > 0)
                            {
                                // The new style is based on the column's existing editing style,
                                // so earlier setters are kept, and it is sealed after assignment.
                                Style s = new Style(typeof(TextBox), (res as DataGridTextColumn).EditingElementStyle);
                                s.Setters.Add(new Setter(TextBox.MaxLengthProperty, minLengthNumber));
                                (res as DataGridTextColumn).EditingElementStyle = s;
                                s.Seal();
                            }
                        }
                    }
                }

                // Number alignment is applied only when the column names no style of its own.
                if (string.IsNullOrEmpty(vc.StyleRef))
                {
                    if (typeOfViewModelColumn == typeof(decimal) ||
                        typeOfViewModelColumn == typeof(decimal?) ||
                        typeOfViewModelColumn == typeof(Double) ||
                        typeOfViewModelColumn == typeof(Double?) ||
                        typeOfViewModelColumn == typeof(float) ||
                        typeOfViewModelColumn == typeof(float?) ||
                        typeOfViewModelColumn == typeof(int) ||
                        typeOfViewModelColumn == typeof(int?)
                        )
                    {

                        if (res is DataGridTextColumn)
                        {
                            Style s = new Style();
                            // A caller-supplied number style replaces the default right-aligned
                            // TextBlock style entirely.
                            if (gridNumberCellElementStyle != null)
                                s = gridNumberCellElementStyle;
                            else
                            {
                                s.TargetType = typeof(TextBlock);
                                Setter setter = new Setter();
                                setter.Property = FrameworkElement.HorizontalAlignmentProperty;
                                setter.Value = HorizontalAlignment.Right;
                                s.Setters.Add(setter);
                            }
                            (res as DataGridTextColumn).ElementStyle = s;

                            Style headerstyle = new Style();
                            // The supplied header style likewise wins. The default stretches the
                            // header and right-aligns its content, matching the numbers below.
                            if (gridNumberCellHeaderStyle != null)
                                headerstyle = gridNumberCellHeaderStyle;
                            else
                            {
                                Setter setter = new Setter();
                                setter.Property = FrameworkElement.HorizontalAlignmentProperty;
                                setter.Value = HorizontalAlignment.Stretch;
                                headerstyle.Setters.Add(setter);
                                setter = new Setter();
                                setter.Property = Control.HorizontalContentAlignmentProperty;
                                setter.Value = HorizontalAlignment.Right;
                                headerstyle.Setters.Add(setter);
                            }
                            res.HeaderStyle = headerstyle;

                        }
                    }
                }
            }
            // Every column type gets a wrapping TextBlock header that shows the column's
            // presentation string.
            res.Header = new TextBlock()
            {
                Text = vc.PresentationString,
                TextWrapping = TextWrapping.WrapWithOverflow
            };

            return res;
        }

        /// <summary>
        /// Returns its argument unchanged; both the bool and text bindings pass their path through
        /// it.
        /// </summary>
        private static string WrapBindingNameCollectionItem(string p)
        {
            return p;
        }


    }

}
