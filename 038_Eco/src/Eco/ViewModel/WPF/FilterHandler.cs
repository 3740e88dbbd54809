/*
 * Adds a per-column text filter and an editability marker to the headers of a WPF DataGrid whose
 * columns come from a view model column's detail association. The constructor wraps each
 * DataGridColumn header in a three-column grid that holds the original header, a clickable filter
 * button and a small signal dot. Clicking a button opens a context menu that is rebuilt on every
 * open with a text box and Filter/Clear buttons. Submitting stores the trimmed text for that
 * column and installs a predicate on the grid's expression-handle source. A row passes only if
 * every active filter text occurs, ignoring case, in that column's displayed value, and button
 * backgrounds show which columns are filtered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;

namespace Eco.ViewModel.WPF {
    public class FilterHandler {
        /// <summary>
        /// Column whose menu was opened last; the Enter, Filter and Clear handlers apply their text
        /// to this column, so it must be set by InitFilterMenu before any of them can run.
        /// </summary>
        Runtime.ViewModelColumn _colForNewFilter;
        private DataGrid _dg;
        /// <summary>
        /// Signal dots keyed by the same column objects as _filterButtons; only columns whose
        /// header could be hosted get an entry, and UpdateReadOnlySignal ignores all others.
        /// </summary>
        Dictionary<Runtime.ViewModelColumn, Rectangle> _readonlysignals = new Dictionary<Runtime.ViewModelColumn, Rectangle>();
        Dictionary<Runtime.ViewModelColumn, Grid> _filterButtons = new Dictionary<Runtime.ViewModelColumn, Grid>();

        /// <summary>
        /// Resource brushes are looked up through the owner's resource chain; any missing one falls
        /// back to red for filtered, translucent white for unfiltered, and green for hover.
        /// </summary>
        public FilterHandler(Runtime.ViewModelColumn vcol, FrameworkElement ownerForBrushFetch) {
            FilterBrush = ownerForBrushFetch.TryFindResource("FilterBrush") as Brush;
            NoFilterBrush = ownerForBrushFetch.TryFindResource("NoFilterBrush") as Brush;
            NoFilterBrushMouseOver = ownerForBrushFetch.TryFindResource("NoFilterBrushMouseOver") as Brush;
            if (FilterBrush == null)
                FilterBrush = new SolidColorBrush(Colors.Red);
            if (NoFilterBrush == null)
                NoFilterBrush = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));
            if (NoFilterBrushMouseOver == null)
                NoFilterBrushMouseOver = new SolidColorBrush(Colors.Green);
            _dg = vcol.SpawnedArtifacts["grid"] as DataGrid;
            // Only detail columns whose "control" artifact is a DataGridColumn get a filter
            // button; other columns keep their header unchanged.
            foreach (Runtime.ViewModelColumn col in vcol.DetailAssociation.Columns)
            {
                if (col.SpawnedArtifacts.ContainsKey("control") && col.SpawnedArtifacts["control"] is DataGridColumn) //Is the default "control" for collections a datagrid column?
                {
                    InjectFilterMenu(col);
                }
            }
        }
        private void InjectFilterMenu(Runtime.ViewModelColumn col) {
            DataGridColumn c = col.SpawnedArtifacts["control"] as DataGridColumn;
            object oldheader = c.Header;
            // String headers are wrapped in a TextBlock so they can be hosted inside the new
            // header grid.
            if (oldheader is string) {
                oldheader = new TextBlock() { Text = oldheader as string };
            }
            // Headers that are neither strings nor FrameworkElements are left as they are and get
            // no button or dot, though the button look is still refreshed below.
            if (oldheader is FrameworkElement) {
                Grid newheader = new GridThatHandlesHeaderWithFilterAndHilite(col.PresentationString, oldheader as FrameworkElement);
                var filterbutton = new Grid();
                filterbutton.ContextMenu = new ContextMenu();                
                filterbutton.ContextMenu.Opened += new RoutedEventHandler(ContextMenu_Opened);
                filterbutton.MouseDown += new MouseButtonEventHandler(filterbutton_MouseDown);
                // Hover shows the mouse-over brush, and leaving restores the filtered or
                // unfiltered brush through GetCorrectBrush, so the hover colour never sticks after
                // the filter state changes.
                filterbutton.MouseEnter += new MouseEventHandler((object s, MouseEventArgs e) => { filterbutton.Background = NoFilterBrushMouseOver; });
                filterbutton.MouseLeave += new MouseEventHandler((object s, MouseEventArgs e) => { filterbutton.Background = GetCorrectBrush(col); });
                // The button's Tag holds the DataGridColumn, while the menu's Tag holds the view
                // model column that ContextMenu_Opened reads back.
                filterbutton.Tag = c;
                // Dictionary.Add throws if the same column is injected twice.
                _filterButtons.Add(col, filterbutton);
                newheader.Children.Add(filterbutton);
                // Column 1 is the 10-unit-wide slot created by the header grid's constructor; the
                // dot goes in the 5-unit slot, column 2.
                Grid.SetColumn(filterbutton, 1); 
                newheader.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                c.Header = newheader;
                filterbutton.ContextMenu.Tag = col;

                //Read only signal
                Rectangle readonlysignal = new Rectangle();
                newheader.Children.Add(readonlysignal);
                // A 5 by 5 rectangle with corner radius 2.5 is drawn as a circle; it has no fill
                // until UpdateReadOnlySignal gives it one.
                readonlysignal.Width = 5;
                readonlysignal.Height = 5;
                readonlysignal.RadiusX = 2.5;
                readonlysignal.RadiusY = 2.5;
                _readonlysignals.Add(col, readonlysignal);
                Grid.SetColumn(readonlysignal, 2);
            }
            UpdateFilterButtonLook();
        }
        /// <summary>
        /// Opens the menu on a single press of any button. Marking the event handled stops the
        /// press from bubbling further up, while double presses are left alone.
        /// </summary>
        void filterbutton_MouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ClickCount == 1)
            {
                (sender as Grid).ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }
        void ContextMenu_Opened(object sender, RoutedEventArgs e) {
            InitFilterMenu(sender as ContextMenu, (sender as ContextMenu).Tag as Runtime.ViewModelColumn);
        }
        /// <summary>
        /// The menu content is rebuilt on every open, so the text box always starts from the
        /// column's current filter text.
        /// </summary>
        void InitFilterMenu(ContextMenu contextMenu, Runtime.ViewModelColumn viewModelColumn) {
            contextMenu.Items.Clear();
            StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };
            MenuItem mi = new MenuItem() { Header = sp };
            // Keeps the menu open while the user clicks into the text box to type.
            mi.StaysOpenOnClick = true;
            TextBox tb = new TextBox() { Text = GetCurrentFilter(viewModelColumn), MinWidth = 100 };
            tb.PreviewKeyDown += new KeyEventHandler(
                (object s, KeyEventArgs e) => {
                    // Return applies the text exactly like the Filter button; Clear applies an
                    // empty text, which removes the filter.
                    if (e.Key == Key.Return) {
                        contextMenu.IsOpen = false;
                        UpdateFilter(_colForNewFilter, tb.Text);                        
                    }
                }
                );
            Button clearbutton = new Button() { Content = "Clear" };
            Button filterbutton = new Button() { Content = "Filter" };
            sp.Children.Add(tb);
            sp.Children.Add(filterbutton);
            sp.Children.Add(clearbutton);
            filterbutton.Click += new RoutedEventHandler((object s, RoutedEventArgs e) => {
                contextMenu.IsOpen = false;
                UpdateFilter(_colForNewFilter, tb.Text);
            });
            clearbutton.Click += new RoutedEventHandler((object s, RoutedEventArgs e) => {
                contextMenu.IsOpen = false;
                UpdateFilter(_colForNewFilter, "");
            });            
            _colForNewFilter = viewModelColumn;
            contextMenu.Items.Add(mi);
        }
        
        Dictionary<Runtime.ViewModelColumn, string> _activeFilters = new Dictionary<Runtime.ViewModelColumn, string>();
        private static string _NoFilterConstant = "";

        /// <summary>
        /// The filter must not be null, since it is trimmed first. For example, "  abc " is stored
        /// as "abc", while "   " trims to empty and removes the column's entry, so HasFilter
        /// becomes false.
        /// </summary>
        public void UpdateFilter(Runtime.ViewModelColumn col, string filter) {
            filter = filter.Trim();
            if (!_activeFilters.ContainsKey(col))
                _activeFilters.Add(col, filter);
            else
                _activeFilters[col] = filter;
            if (string.IsNullOrEmpty(filter) || filter == _NoFilterConstant) {
                _activeFilters.Remove(col);
            }
            // Every change reinstalls the predicate and recolours all buttons.
            Refilter();
        }

        string GetCurrentFilter(Runtime.ViewModelColumn vccol) {
            if (!_activeFilters.ContainsKey(vccol))
                return _NoFilterConstant;
            else
                return _activeFilters[vccol];
        }
        bool HasFilter(Runtime.ViewModelColumn col) {
            return _activeFilters.ContainsKey(col);
        }

        /// <summary>
        /// Only an ExpressionHandle source gets the predicate; for any other source only the button
        /// colours change. FilterCheck reads _activeFilters at call time, so later filter edits
        /// take effect on the next refilter.
        /// </summary>
        void Refilter() {
            var x = CollectionViewSource.GetDefaultView(_dg.ItemsSource);
            if (x.SourceCollection is Eco.Handles.ExpressionHandle) {
                (x.SourceCollection as Eco.Handles.ExpressionHandle).FilterMode = Eco.Handles.FilterMode.ForSourceUpdateList;
                (x.SourceCollection as Eco.Handles.ExpressionHandle).FilterPredicateCallback = new Predicate<object>(FilterCheck);
            }        
            UpdateFilterButtonLook();
        }
        public Brush FilterBrush { get; set; }
        public Brush NoFilterBrush { get; set; }
        public Brush NoFilterBrushMouseOver { get; set; }
        void UpdateFilterButtonLook() {
            foreach (var kvp in _filterButtons)
                kvp.Value.Background = GetCorrectBrush(kvp.Key);
        }
        private Brush GetCorrectBrush(Runtime.ViewModelColumn col) {
            if (HasFilter(col))
                return FilterBrush;
            else
                return NoFilterBrush;
        }

        /// <summary>
        /// Defaults for the editable marker; they are static, so changing them affects the dots of
        /// every handler set afterwards.
        /// </summary>
        static FilterHandler() {
            EditableMessage = "Cells in column are editable - press F2 or click it twice";
            EditableMarkerBrush = new SolidColorBrush(Colors.LightGreen);
        }
        public static string EditableMessage { get; set; }        
        public static Brush EditableMarkerBrush { get; set; }
        
        /// <summary>
        /// The row must implement ICustomTypeDescriptor, and every filtered column must exist among
        /// its properties by runtime name.
        /// </summary>
        private bool FilterCheck(object row) {
            var properties = (row as ICustomTypeDescriptor).GetProperties();
            
            foreach (var kvp in _activeFilters) {
                // Persistent objects still in the new state pass every filter, so freshly added
                // rows stay visible while they are edited. With no active filters the loop does
                // not run and every row passes.
                if (row is Eco.Handles.RenderedTuple) { //skip new rows
                    if ((((Eco.Handles.RenderedTuple)row).Element is Eco.ObjectRepresentation.IObject)) {
                        var ro = ((Eco.Handles.RenderedTuple)row).Element as Eco.ObjectRepresentation.IObject;
                        if (Eco.Services.EcoServiceHelper.GetPersistenceService(ro).IsPersistent && Eco.Services.EcoServiceHelper.GetStateService(ro).IsNew(ro)) {
                            return true;
                        }
                    }
                }
                var col = kvp.Key;
                var colname = col.RuntimeName;
                // Pick-list columns are matched against their display property (runtime name plus
                // "_NonEditComboDisplay") rather than the underlying reference.
                if (col.ColumnForPickList != null) {
                    colname = col.RuntimeName + "_NonEditComboDisplay";
                }

                var value = properties[colname].GetValue(row);
                // Null values pass the filter. Object values are compared by their default string
                // representation, and lists by their first item's text.
                if (value != null) {
                    if (value is Eco.ObjectRepresentation.IEcoObject) {
                        value = (value as Eco.ObjectRepresentation.IEcoObject).AsIObject().DefaultStringRepresentation;
                    }
                    else if (value is Eco.Handles.RenderedList) {
                        value = (value as Eco.Handles.RenderedList).FirstItemAsString;                        
                    }
                    // Filters are combined with AND and matched as lowercase substrings: filter
                    // "ab" matches "Abc", but a row fails as soon as one column lacks its text.
                    if (!value.ToString().ToLower().Contains(kvp.Value.ToLower()))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An editable column gets a filled dot with a tooltip; a read-only one gets no fill and an
        /// empty tooltip.
        /// </summary>
        public void UpdateReadOnlySignal(bool areadonly, Runtime.ViewModelColumn vmcol) {
            if (_readonlysignals.ContainsKey(vmcol)) {
                if (areadonly) {
                    _readonlysignals[vmcol].Fill = null;
                    _readonlysignals[vmcol].ToolTip = "";
                }
                else {
                    _readonlysignals[vmcol].Fill = EditableMarkerBrush;
                    _readonlysignals[vmcol].ToolTip = EditableMessage;
                }

            }
        }
    }

    /// <summary>
    /// Header content with three columns: a star-sized column for the original header, a 10-unit
    /// column for the filter button and a 5-unit column for the signal dot.
    /// </summary>
    public class GridThatHandlesHeaderWithFilterAndHilite : Grid {
        string _thetext;
        FrameworkElement _orgheader;
        public GridThatHandlesHeaderWithFilterAndHilite() { }
        Handles.RenderedTupleProperty _currentdataboundsource;

        public GridThatHandlesHeaderWithFilterAndHilite(string thetext, FrameworkElement orgheader) {
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5) });
            this.Children.Add(orgheader);
            _orgheader = orgheader;
            _thetext = thetext;
        }
        /// <summary>
        /// Only TextBlock headers are highlighted. Switching off replaces the TextBlock with a
        /// fresh one built from the saved text instead of resetting the bold weight and yellow
        /// background, so any other styling on the original header is dropped too.
        /// </summary>
        public void TurnOnHilite(bool yes) {
            if (_orgheader is TextBlock) {
                if (yes) {
                    (_orgheader as TextBlock).FontWeight = FontWeights.ExtraBold;
                    (_orgheader as TextBlock).Background = new SolidColorBrush(Colors.Yellow);
                }
                else {
                    this.Children.Remove(_orgheader);
                    _orgheader = new TextBlock() { Text = _thetext };
                    this.Children.Add(_orgheader);
                }
            }
            else {
                //no fancy stuff on other types of controls
            }
        }
        /// <summary>
        /// Returns the column text so code that turns the header into a string sees that text and
        /// not the type name.
        /// </summary>
        public override string ToString() {
            return _thetext;
        }
        /// <summary>
        /// A null value, or a header that is not a TextBlock, leaves both the shown text and the
        /// saved text unchanged.
        /// </summary>
        public void UpdateHeader(string value) {
            if (value != null && _orgheader is TextBlock) {
                _thetext = value;
                (_orgheader as TextBlock).Text = _thetext;
            }
        }
    }
}
