/*
 * Shows three nested view model lists as a pivot grid: XAxis items become columns, YAxis items
 * become rows, and each Values item goes into the row whose key matches its Y, under the column
 * key that matches its X. InstallYourSelf must run first. It checks that the required columns
 * exist, binds the three list properties, and wires the DataGrid events. Every change to a list
 * raises _invalcount and queues ConsiderUpdateCells on the dispatcher, which rebuilds _pivotCells
 * once per batch of changes and then restores the previous current cell. Committed edits and
 * Ctrl+V pastes are written back through OneRow.UpdateValue, and per-cell styles from an optional
 * Style column are queued and applied on LayoutUpdated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.ViewModel.Runtime;
using Eco.WPF;

namespace WPFViewModelExternalControls
{
    public partial class PivotDataGrid : UserControl, IExternalWECPOFUIComponent
    {

        public PivotDataGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Columns of the host view model class, found by name in InstallYourSelf. Their detail
        /// association binding sources feed the three bindable lists, and their current-variable
        /// names receive the elements of the current cell.
        /// </summary>
        ViewModelColumn _XAxis;
        ViewModelColumn _YAxis;
        ViewModelColumn _Values;

        /// <summary>
        /// The "Value" column inside Values. Its StyleRef selects the cell styles, format and
        /// width, and its effective read-only expression decides whether a cell may be edited.
        /// </summary>
        ViewModelColumn _viewModelColumnForValue;
        /// <summary>
        /// Optional AcceptsReturn column of Values; null when the column is absent, and then
        /// pasting never keeps line breaks.
        /// </summary>
        ViewModelColumn _viewModelColumnForAcceptsReturn;
        /// <summary>
        /// Optional Style column of Values; when it is found, per-cell styling is switched on by
        /// CellStylingInit.
        /// </summary>
        ViewModelColumn _cellstyle;

        /// <summary>
        /// The DataGrid items, one OneRow per distinct row key. ConsiderUpdateCells clears and
        /// refills this same instance, so the ItemsSource binding set once in InstallYourSelf keeps
        /// pointing at the live rows.
        /// </summary>
        private ObservableCollection<OneRow> _pivotCells = new ObservableCollection<OneRow>();

        /// <summary>
        /// Message of the last failed commit. PivotGridValidationRule reports it as an error until
        /// a later successful commit resets it to empty.
        /// </summary>
        private string _errorMailbox = "";

        /// <summary>
        /// Each loaded row queues one styling action per key it holds, placeholders included. The
        /// actions run later from LayoutUpdated through ApplyAnyDeferedStyles, not during
        /// LoadingRow.
        /// </summary>
        void CellStylingInit()
        {
            DataGrid.LoadingRow += delegate (object s, DataGridRowEventArgs e)
            {
                // Rows loaded while the queue is being run are skipped, because adding to
                // _deferedStyles while ApplyAnyDeferedStyles enumerates it would make the foreach
                // throw.
                if (_deferedStylesApplyInProgress)
                    return;
                OneRow row = e.Row.DataContext as OneRow;
                if (row != null)
                    foreach (KeyValuePair<string, object> col in row)
                        _deferedStyles.Add(delegate
                        {
                            // For placeholder keys StyleName returns an empty string, so
                            // StyleOneCell leaves those cells alone.
                            StyleOneCell(row, col.Key);
                        });
            };
        }

        /// <summary>
        /// True only while ApplyAnyDeferedStyles runs the queue, which blocks LoadingRow from
        /// adding to it.
        /// </summary>
        bool _deferedStylesApplyInProgress;
        /// <summary>
        /// Styling actions waiting for the next layout pass; each is run at most once and then
        /// cleared.
        /// </summary>
        List<Action> _deferedStyles = new List<Action>();

        /// <summary>
        /// Reads the style name from the Values item behind this row and key, finds the column by
        /// key, and sets a resource reference so the named style applies to that cell's content.
        /// Nothing happens when the name is empty, the key has no column, or the cell content has
        /// not been generated yet (GetCellContent returns null).
        /// </summary>
        void StyleOneCell(OneRow row, string colKey)
        {
            string styleName = row.StyleName(colKey);
            if (!string.IsNullOrEmpty(styleName))
            {
                DataGridColumn col;
                if (_keyColDict.TryGetValue(colKey, out col))
                {
                    FrameworkElement c = col.GetCellContent(row);
                    c?.SetResourceReference(StyleProperty, styleName);
                }
            }
        }

        /// <summary>
        /// Places this control inside the host's "control" Grid and validates the view model shape,
        /// throwing if XAxis, YAxis or Values, their detail associations, or the X, Y and Value
        /// columns are missing. It then binds the lists and event handlers.
        /// </summary>
        public void InstallYourSelf(ViewModelColumn vmc, bool isDesignTime)
        {
            ((Grid)vmc.SpawnedArtifacts["control"]).Children.Add(this);
            ((Grid)vmc.SpawnedArtifacts["control"]).Background = null;
            vmc.SpawnedArtifacts.Add("stylecontrol", DataGrid);

            _XAxis = vmc.ViewModelClass.ColumnFromName("XAxis");
            _YAxis = vmc.ViewModelClass.ColumnFromName("YAxis");
            _Values = vmc.ViewModelClass.ColumnFromName("Values");

            if (_XAxis == null || _YAxis == null || _Values == null)
                throw new Exception("Must find XAxis,YAxis and Values columns");

            if ((_XAxis.DetailAssociation == null || _YAxis.DetailAssociation == null || _Values.DetailAssociation == null))
                throw new Exception("XAxis,YAxis and Values must all have DetailAssociations set");

            // Each binding's Source is an association's binding source, so the bindable property
            // receives that list, and its change callback builds columns or schedules a rebuild.
            SetBinding(BindableColumnsProperty, new Binding { Source = _XAxis.DetailAssociation.BindingSource });
            SetBinding(BindableRowsProperty, new Binding { Source = _YAxis.DetailAssociation.BindingSource });
            SetBinding(BindableValuesProperty, new Binding { Source = _Values.DetailAssociation.BindingSource });

            _viewModelColumnForValue = _Values.DetailAssociation.ColumnFromName("Value");

            // X and Y are only checked here; ConsiderUpdateCells reads them by name from each
            // Values item.
            ViewModelColumn xcol = _Values.DetailAssociation.ColumnFromName("X");
            ViewModelColumn ycol = _Values.DetailAssociation.ColumnFromName("Y");

            if (_viewModelColumnForValue == null || xcol == null || ycol == null)
                throw new Exception("Must have Value,X and Y columns in Values");

            _viewModelColumnForAcceptsReturn = _Values.DetailAssociation.ColumnFromName("AcceptsReturn");
            _cellstyle = _Values.DetailAssociation.ColumnFromName("Style");
            if (_cellstyle != null)
                CellStylingInit();

            // StyleRef names a resource, and the editing style uses the same name plus "_Edit";
            // for example, StyleRef "Money" gives "Money" and "Money_Edit". Resource references
            // follow later resource changes, which then reach every text column through
            // CellStyleChanged and CellStyleEditingChanged.
            if (!string.IsNullOrEmpty(_viewModelColumnForValue.StyleRef))
            {
                SetResourceReference(ElementCellStyleProperty, _viewModelColumnForValue.StyleRef);
                SetResourceReference(EditingElementStyleProperty, _viewModelColumnForValue.StyleRef + "_Edit");
            }

            Binding b = new Binding { Source = _pivotCells };
            DataGrid.SetBinding(ItemsControl.ItemsSourceProperty, b);

            // Rows and columns come only from the view model lists, so the grid neither adds blank
            // rows nor generates columns from OneRow.
            DataGrid.CanUserAddRows = false;
            DataGrid.AutoGenerateColumns = false;

            DataGrid.CellEditEnding += DataGrid_CellEditEnding;
            DataGrid.BeginningEdit += DataGrid_BeginningEdit;
            DataGrid.SelectedCellsChanged += DataGrid_SelectedCellsChanged;
            // Selection works per cell, because each cell stands for its own Values item and the
            // current cell drives the OCL variables.
            DataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            DataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
            // Runs the queued cell styles after layout, when cell content can exist.
            DataGrid.LayoutUpdated += (s, e) =>
            {
                ApplyAnyDeferedStyles();
            };

            vmc.ViewModel.HandleApplyStyle(vmc, ViewModelUIComponentType.DataGrid);

            // In design time, the tooltip shows the view model shape this control requires.
            if (isDesignTime)
                ToolTip = new ToolTip
                {
                    Content = new TextBlock 
                    { 
                        Text = TheRequirementsToShowDeveloperInDesignTime() 
                    }
                };

        }

        /// <summary>
        /// Runs and then empties the styling queue. Any exception ends the pass, and the queue is
        /// cleared either way, so each queued action is attempted at most once.
        /// </summary>
        private void ApplyAnyDeferedStyles()
        {
            _deferedStylesApplyInProgress = true;
            try
            {
                foreach (Action action in _deferedStyles)
                    action();
            }
            catch
            {
            }
            _deferedStyles.Clear();
            _deferedStylesApplyInProgress = false;
        }

        /// <summary>
        /// Handles Ctrl+V as a grid paste starting at the current cell. While a cell is being
        /// edited, it returns without handling the key, so the editing TextBox pastes as usual.
        /// </summary>
        void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                if (DataGrid.Items != null && ((IEditableCollectionView)DataGrid.Items).IsEditingItem)
                    return;
                string str = Clipboard.GetData(DataFormats.Text) as string;
                // Marking the key handled stops any default paste once the grid paste takes over.
                e.Handled = true;
                DataGridCellInfo cellInfo = DataGrid.CurrentCell;
                if (cellInfo.IsValid && str != null)
                {
                    // curCol is a display position, so the paste follows the on-screen column
                    // order; DoPasteCell maps each position back to a Columns index.
                    int curCol = cellInfo.Column.DisplayIndex;
                    int curRow = DataGrid.Items.IndexOf(cellInfo.Item);

                    // AcceptsReturn is read from the current cell only, and that one answer
                    // decides how the whole clipboard text is split.
                    bool acceptReturn = false;
                    if (_viewModelColumnForAcceptsReturn != null)
                    {
                        acceptReturn = _pivotCells[curRow].AcceptsReturn(GetColumnHeaderKeyFromIndex(DataGrid.Columns.IndexOf(cellInfo.Column)));
                    }

                    // One trailing CRLF, as spreadsheets add after the last row, is dropped. Rows
                    // are then split on CR, and the LF that follows each CR is removed below. For
                    // example, "1\t2\r\n3\t4\r\n" pastes 1 and 2 into the current row, then 3
                    // and 4 into the next row.
                    string[] rowStrings = (str.EndsWith("\r\n") ? str.Substring(0, str.Length - 2) : str).Split('\r');

                    // When the current cell accepts returns, all trailing CRLFs are removed and
                    // the text is kept as one row, so its line breaks stay in the value. Tabs
                    // still split it across columns; for example, "a\r\nb\r\n" becomes the single
                    // value "a\r\nb".
                    if (acceptReturn)
                    {
                        while (str.EndsWith("\r\n"))
                            str = str.Substring(0, str.Length - 2);
                        rowStrings = new string[] { str };
                    }

                    foreach (string rowString in rowStrings)
                    {
                        // Offset from curCol, restarted for each pasted row so every row begins
                        // under the current cell.
                        int startCol = 0;

                        string rowString2 = rowString;
                        if (!acceptReturn)
                        {
                            // Removes the LF that remains at the start of each piece after
                            // splitting on CR.
                            rowString2 = rowString.Replace("\n", "");
                        }
                        string[] rowVariables = rowString2.Split('\t');

                        foreach (string rowVariable in rowVariables)
                        {
                            DoPasteCell(startCol + curCol, curRow, rowVariable);
                            startCol++;
                        }
                        // Moves to the next grid row; rows past the last one are ignored by
                        // DoPasteCell.
                        curRow++;
                    }
                }
            }
        }

        /// <summary>
        /// x is a display position, turned here into the index of its column in Columns. Cells
        /// outside the grid are ignored: rows past the end are skipped here, and columns past the
        /// end make ColumnFromDisplayIndex throw, which skips the cell. Read-only cells are
        /// skipped, and a failed conversion leaves that one cell unchanged so the rest of the
        /// paste still applies.
        /// </summary>
        private void DoPasteCell(int x, int y, string cellvalue)
        {
            if (y < _pivotCells.Count)
            {
                try
                {
                    x = DataGrid.Columns.IndexOf(DataGrid.ColumnFromDisplayIndex(x));
                    if (!IsCellReadOnly(_pivotCells[y], x))
                        _pivotCells[y].UpdateValue(GetColumnHeaderKeyFromIndex(x), cellvalue);
                }
                catch (Exception)
                {
                }
            }
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Each change of selection publishes the new current cell to the view model variables.
            UpdateVCurrentVarsOfGrid();
        }

        /// <summary>
        /// Sets three OCL variables, named by each association's current variable: the column's
        /// XAxis element, the row's YAxis element, and the Values element at their crossing. It
        /// also remembers the cell position for ConsiderReselectCell.
        /// </summary>
        private void UpdateVCurrentVarsOfGrid()
        {
            DataGridCellInfo ci = DataGrid.CurrentCell;

            IElement pX, pY, pValue;
            // Without a current column, all three variables are set to null.
            if (DataGrid.CurrentCell.Column == null)
            {
                pX = null;
                pY = null;
                pValue = null;
            }
            else
            {
                int reselectY = DataGrid.Items.IndexOf(DataGrid.CurrentCell.Item);
                // IndexOf returns -1 when the item is no longer in Items, and the last known
                // position is kept in that case.
                if (reselectY != -1)
                {
                    _reselectY = reselectY;
                    _reselectX = DataGrid.Columns.IndexOf(DataGrid.CurrentCell.Column);
                }
                pX = _colDict[DataGrid.CurrentCell.Column];
                pY = (DataGrid.CurrentCell.Item as OneRow).Element;
                pValue = null;
                ICustomTypeDescriptor vv;
                // Placeholder cells have no type descriptor, so the Values variable stays null for
                // them.
                if ((DataGrid.CurrentCell.Item as OneRow).TryGetTypeDesc(_colKeyDict[DataGrid.CurrentCell.Column], out vv))
                {
                    pValue = ((IElementProvider)vv).Element;
                }
            }

            _XAxis.ViewModel.SetOclVariableValueFromName(_XAxis.DetailAssociation.NameOfCurrentVariable_Ocl(), pX);
            _YAxis.ViewModel.SetOclVariableValueFromName(_YAxis.DetailAssociation.NameOfCurrentVariable_Ocl(), pY);
            _Values.ViewModel.SetOclVariableValueFromName(_Values.DetailAssociation.NameOfCurrentVariable_Ocl(), pValue);
        }

        /// <summary>
        /// Edits start cancelled and are allowed only when IsCellReadOnly says the cell is
        /// writable. The current variables are refreshed first, before the read-only expression is
        /// evaluated with the view model's variables.
        /// </summary>
        void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            e.Cancel = true;
            UpdateVCurrentVarsOfGrid();
            if (!IsCellReadOnly(e.Row.Item as OneRow, DataGrid.Columns.IndexOf(DataGrid.CurrentCell.Column)))
            {
                e.Cancel = false;
                // A per-cell style name sets EditingElementStyle to that name plus "_Edit".
                // Through CellStyleEditingChanged this goes to every text column, not only to the
                // one being edited.
                string styleName = (e.Row.Item as OneRow).StyleName(_colKeyDict[DataGrid.CurrentCell.Column]);
                if (!string.IsNullOrEmpty(styleName))
                {
                    FrameworkElement cell = DataGrid.CurrentCell.Column.GetCellContent(e.Row);
                    if (cell != null)
                    {
                        this.SetResourceReference(EditingElementStyleProperty, styleName + "_Edit");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the column's Header text, which paste and AcceptsReturn use as the OneRow key.
        /// An index past the end gives an empty string.
        /// </summary>
        internal string GetColumnHeaderKeyFromIndex(int x)
        {
            return DataGrid.Columns.Count > x ? DataGrid.Columns[x].Header.ToString() : "";
        }

        /// <summary>
        /// A cell counts as read-only by default. It becomes writable only when it has a Values
        /// item with an element, the Value column has an effective read-only expression, and that
        /// expression evaluates to false with the Values view model's element and external
        /// variables. With no expression, or for a placeholder cell, it stays read-only.
        /// </summary>
        private bool IsCellReadOnly(OneRow r, int colindex)
        {
            if (r != null && r.Element != null)
            {
                IElement element = null;
                ICustomTypeDescriptor vv;
                if (r.TryGetTypeDesc(_colKeyDict[DataGrid.Columns[colindex]], out vv))
                {
                    element = ((IElementProvider)vv).Element;

                    string expression = _Values.ViewModel.GetEffectiveReadOnlyExpression(_viewModelColumnForValue);
                    if (element != null && !string.IsNullOrEmpty(expression))
                    {
                        IElement ev = EcoServiceHelper.GetOclService(element).Evaluate(_Values.ViewModel.GetElement(),
                            expression,
                            _Values.ViewModel.GetIExternalVariableList());

                        if (ev != null)
                            if (!(bool)ev.AsObject)
                            {
                                return false;
                            }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// On commit, this takes the TextBox text, builds ApplyValueArgs, and lets an OnApplyValue
        /// handler act first. The handler can set GoOnWithDefault to false to stop the default
        /// write through OneRow.UpdateValue. Any exception stores its message for the validation
        /// rule, cancels the commit and reopens the edit, so the cell stays in edit mode.
        /// </summary>
        void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                object newValue = (e.EditingElement as TextBox).Text;
                try
                {
                    IElement element = null;
                    ICustomTypeDescriptor vv;
                    // X in the arguments is the element of the Values item behind this cell; it
                    // stays null for a placeholder cell.
                    if (e.Column != null && (e.Row.Item as OneRow).TryGetTypeDesc(_colKeyDict[e.Column], out vv))
                    {
                        element = ((IElementProvider)vv).Element;
                    }

                    ApplyValueArgs args = new ApplyValueArgs
                    {
                        Y = (e.Row.Item as OneRow).Element,
                        X = element,
                        GoOnWithDefault = true,
                        Value = newValue,
                    };

                    if (OnApplyValue != null)
                    {
                        OnApplyValue.Invoke(this, args);
                    }

                    if (args.GoOnWithDefault)
                    {
                        (e.Row.Item as OneRow).UpdateValue(_colKeyDict[e.Column], newValue);
                    }
                    // The new value may change the Style column, so the cell is styled again after
                    // the next layout pass, provided the row still holds a OneRow.
                    _deferedStyles.Add(delegate
                    {
                        if (e.Row.Item is OneRow)
                            StyleOneCell(e.Row.Item as OneRow, _colKeyDict[e.Column]);
                    });
                    // A successful commit clears the error, so the validation rule passes again.
                    _errorMailbox = "";
                }
                catch (Exception ex)
                {
                    _errorMailbox = ex.Message;
                    e.Cancel = true;
                    DataGrid.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Raised for every committed edit before the default write; handlers see the row element,
        /// the cell's Values element and the raw text.
        /// </summary>
        public event EventHandler<ApplyValueArgs> OnApplyValue;

        public string TheRequirementsToShowDeveloperInDesignTime()
        {
            return @"<ViewModelClass>  
  XAxis   -> nesting to <ViewModelClass> Header
  YAxis   -> nesting to <ViewModelClass> Header
  Values (THIS IS THE COLUMN THAT HAS UIOverride)  -> nesting to <ViewModelClass>(Cell) X:string,Y:string,Value

Follow the pattern above to present data in pivot table
Optional Cell column AcceptsReturn - return boolean - this will effect paste to cells";
        }

        /// <summary>
        /// Arguments for OnApplyValue: Y is the row element, X is the cell's Values element (null
        /// for an empty cell), and Value is the entered text. GoOnWithDefault starts true, and a
        /// handler can clear it to skip the default write.
        /// </summary>
        public class ApplyValueArgs : EventArgs
        {
            public IElement X;
            public IElement Y;
            public object Value;
            public bool GoOnWithDefault;
        }

        /// <summary>
        /// One grid row: a dictionary from column key to shown value, which the "[key]" indexer
        /// bindings of the text columns read. For each key it also keeps the Values item as a type
        /// descriptor, so edits can be written back. Raising PropertyChanged with an empty name
        /// tells bindings that every property may have changed.
        /// </summary>
        public class OneRow : Dictionary<string, object>, INotifyPropertyChanged
        {
            public OneRow()
                : base()
            { }

            /// <summary>
            /// Keys that hold only a null placeholder, not a real Values item.
            /// </summary>
            List<string> _dummyvaluesAdded = new List<string>();

            /// <summary>
            /// Adds a null entry for each column key the row lacks, because the "[key]" bindings
            /// read the dictionary indexer, which throws for a missing key. Null keys are skipped
            /// because Dictionary rejects them.
            /// </summary>
            internal void InitForColumnsToAvoidBindingBreakOfMissingValue(HashSet<string> uniqcols)
            {
                foreach (string key in uniqcols)
                {
                    if (key != null && !ContainsKey(key))
                    {
                        Add(key, null);
                        _dummyvaluesAdded.Add(key);
                    }
                }
            }

            /// <summary>
            /// The Values item behind each real (non-placeholder) key, used to read and write its
            /// Value, AcceptsReturn and Style properties.
            /// </summary>
            Dictionary<string, ICustomTypeDescriptor> _typedescPerCol = new Dictionary<string, ICustomTypeDescriptor>();

            public IElement Element { get; set; }

            public string RowLabel { get; set; }

            public string RowKey { get; set; }

            /// <summary>
            /// A null key returns false at once, because Dictionary.TryGetValue throws on a null
            /// key.
            /// </summary>
            public bool TryGetTypeDesc(string colkey, out ICustomTypeDescriptor value)
            {
                if (colkey != null)
                    return _typedescPerCol.TryGetValue(colkey, out value);
                else
                {
                    value = null;
                    return false;
                }
            }

            /// <summary>
            /// Turns a placeholder into a real entry, or adds or overwrites the key. When two
            /// Values items share the same X and Y, the one processed last is kept.
            /// </summary>
            public void SetShowValue(string colkey, object value, ICustomTypeDescriptor typedesc)
            {
                if (_dummyvaluesAdded.Contains(colkey))
                {
                    _dummyvaluesAdded.Remove(colkey);
                    Remove(colkey);
                }
                if (!ContainsKey(colkey))
                {
                    Add(colkey, value);
                    _typedescPerCol.Add(colkey, typedesc);
                }
                else
                {
                    this[colkey] = value;
                    _typedescPerCol[colkey] = typedesc;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Writes a value into the Values item only for real keys. The value is converted to
            /// the Value property's type with Nullable removed, using the current culture first and
            /// the invariant culture if that throws. For example, in a culture that uses a comma as
            /// the decimal separator, "1,5" becomes 1.5 in the first try. An exception from the
            /// second try reaches the caller, where the commit and paste handlers catch it.
            /// </summary>
            internal void UpdateValue(string colkey, object value)
            {

                if (ContainsKey(colkey) && !_dummyvaluesAdded.Contains(colkey))
                {
                    Type t = _typedescPerCol[colkey].GetProperties()["Value"].PropertyType;
                    try
                    {
                        t = TypeSupport.StripNullable(t);
                        value = Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
                        _typedescPerCol[colkey].GetProperties()["Value"].SetValue(_typedescPerCol[colkey], value);
                    }
                    catch
                    {
                        value = Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
                        _typedescPerCol[colkey].GetProperties()["Value"].SetValue(_typedescPerCol[colkey], value);
                    }
                }
            }

            /// <summary>
            /// Reads the cell's AcceptsReturn property as a bool; placeholder or unknown keys give
            /// false.
            /// </summary>
            internal bool AcceptsReturn(string colkey)
            {
                if (ContainsKey(colkey) && !_dummyvaluesAdded.Contains(colkey))
                {
                    return (bool)_typedescPerCol[colkey].GetProperties()["AcceptsReturn"].GetValue(_typedescPerCol[colkey]);
                }
                else
                    return false;
            }

            /// <summary>
            /// Returns the cell's Style property, or null when the Values item has no such
            /// property, and an empty string for placeholder or unknown keys.
            /// </summary>
            internal string StyleName(string colkey)
            {
                if (ContainsKey(colkey) && !_dummyvaluesAdded.Contains(colkey))
                {
                    return (string)_typedescPerCol[colkey].GetProperties()["Style"]?.GetValue(_typedescPerCol[colkey]);
                }
                else
                    return "";
            }

            internal bool IsReadOnly(string colkey)
            {
                bool result = true;
                if (ContainsKey(colkey) && !_dummyvaluesAdded.Contains(colkey))
                {
                    PropertyDescriptor pd = _typedescPerCol[colkey].GetProperties()["Value"];
                    if (pd != null)
                    {
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Shows _errorMailbox as a binding validation error. It validates the raw proposed value
        /// and also runs when the source updates the target, so a stored error shows even while the
        /// edit is reopened.
        /// </summary>
        public class PivotGridValidationRule : ValidationRule
        {
            private string _column;
            private PivotDataGrid _pdg;

            public PivotGridValidationRule(string column, PivotDataGrid pdg)
            {
                _column = column;
                _pdg = pdg;
                ValidationStep = ValidationStep.RawProposedValue;
                ValidatesOnTargetUpdated = true;
            }
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                if (!string.IsNullOrEmpty(_pdg._errorMailbox))
                    return new ValidationResult(false, _pdg._errorMailbox);
                else
                    return new ValidationResult(true, "");
            }
        }

        /// <summary>
        /// Row position and Columns index of the last current cell, kept by
        /// UpdateVCurrentVarsOfGrid and used by ConsiderReselectCell after each rebuild.
        /// </summary>
        int _reselectY;
        int _reselectX;

        /// <summary>
        /// Converter attached to each cell binding; it returns values unchanged in both directions.
        /// </summary>
        public class CellValueConverter : IValueConverter
        {
            private PivotDataGrid _pvd;
            private string _header;

            public CellValueConverter(PivotDataGrid pvd, string header)
            {
                _pvd = pvd;
                _header = header;
            }
            #region IValueConverter Members

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }

            #endregion
        }

        /// <summary>
        /// These counters merge rebuilds. Each list change increases _invalcount and queues
        /// ConsiderUpdateCells, and the first queued call to run sets _updatecount equal to it and
        /// rebuilds, while later ones return. For example, a column change and a value change give
        /// _invalcount 2, the first queued call rebuilds once, and the second finds 2 &gt;= 2 and
        /// returns.
        /// </summary>
        int _invalcount;
        int _updatecount;
        /// <summary>
        /// Row key to OneRow, rebuilt with the rows and used to place each Values item by its Y.
        /// </summary>
        private Dictionary<string, OneRow> _rowdict;
        private Dictionary<DataGridColumn, IElement> _colDict; // give me the IElement for the specified column

        /// <summary>
        /// key=the key used for binding = HeaderKey
        /// </summary>
        private Dictionary<DataGridColumn, string> _colKeyDict;   // give me the headerKey for the Column

        /// <summary>
        /// key=the key used for binding = HeaderKey
        /// </summary>
        private Dictionary<string, DataGridColumn> _keyColDict;   // give me the Column for the header key

        /// <summary>
        /// Column keys created by DoColumns; later duplicates are dropped, and each new row gets a
        /// placeholder for every key.
        /// </summary>
        private HashSet<string> _uniqcols;

        #region BindableColumns
        public IList BindableColumns
        {
            get { return GetValue(BindableColumnsProperty) as IList; }
            set { SetValue(BindableColumnsProperty, value); }
        }
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.Register("BindableColumns", typeof(object), typeof(PivotDataGrid), new UIPropertyMetadata(null, BindableColumnsPropertyChanged));

        /// <summary>
        /// Clears the columns on every change of the list. Only lists that implement IBindingList
        /// are processed, and each such list gets a ListChanged handler that rebuilds the columns
        /// again.
        /// </summary>
        private static void BindableColumnsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            DataGrid d = (source as PivotDataGrid).DataGrid;
            IList l = e.NewValue as IList;
            d.Columns.Clear();
            if (l == null)
                return;
            if (l as IBindingList == null)
                return;
            (source as PivotDataGrid).DoColumns(l);

            (l as IBindingList).ListChanged += delegate (object sender, ListChangedEventArgs e2)
            {
                (source as PivotDataGrid).DoColumns(l);
            };
        }

        /// <summary>
        /// Rebuilds all columns and key maps from the XAxis list. Each distinct HeaderKey (or
        /// Header when the item has no HeaderKey property) gets one two-way text column showing
        /// Header; for repeated keys, the first item wins.
        /// </summary>
        private void DoColumns(IList l)
        {
            DataGrid.Columns.Clear();
            _uniqcols = new HashSet<string>();
            _colDict = new Dictionary<DataGridColumn, IElement>();
            _colKeyDict = new Dictionary<DataGridColumn, string>();
            _keyColDict = new Dictionary<string, DataGridColumn>();
            foreach (object o in l)
            {
                ICustomTypeDescriptor vv = (ICustomTypeDescriptor)o;
                string header = (vv.GetProperties()["Header"].GetValue(o)) as string;
                string headerKey = header;
                if (vv.GetProperties()["HeaderKey"] != null)
                    headerKey = (vv.GetProperties()["HeaderKey"].GetValue(o)) as string;
                if (!_uniqcols.Contains(headerKey))
                {
                    DataGridTextColumn dgtc = new DataGridTextColumn();
                    dgtc.Header = header;
                    // The path indexes the OneRow dictionary; for example, key "Q1" gives the path
                    // "[Q1]".
                    dgtc.Binding = new Binding("[" + headerKey + "]")
                    {
                        Mode = BindingMode.TwoWay,
                        Converter = new CellValueConverter(this, header),
                        ValidatesOnExceptions = true
                    };
                    if (_viewModelColumnForValue != null && !string.IsNullOrEmpty(_viewModelColumnForValue.StyleRef))
                    {
                        // format option
                        string format = DataGrid.TryFindResource(_viewModelColumnForValue.StyleRef + ".StringFormat") as string;
                        // The format is looked up as a resource named StyleRef plus
                        // ".StringFormat", for example "Money.StringFormat".
                        if (!string.IsNullOrEmpty(format))
                            dgtc.Binding.StringFormat = format;

                        dgtc.ElementStyle = ElementCellStyle;
                        dgtc.EditingElementStyle = EditingElementStyle;

                        // The width is the column span times the view model's ColWidth times 0.9;
                        // for example, span 2 with ColWidth 100 gives 180.
                        dgtc.MinWidth = _viewModelColumnForValue.ColSpanWhenInGrid * _viewModelColumnForValue.ViewModelClass.ViewModel.ColWidth*0.9;
                        dgtc.Width = dgtc.MinWidth;
                    }
                    (dgtc.Binding as Binding).ValidationRules.Add(new PivotGridValidationRule(header, this));
                    // Keeps the XAxis element per column for the current X variable.
                    _colDict.Add(dgtc, (o as IElementProvider).Element);
                    DataGrid.Columns.Add(dgtc);
                    _uniqcols.Add(headerKey);
                    _colKeyDict.Add(dgtc, headerKey);
                    _keyColDict.Add(headerKey, dgtc);
                }
            }
            // Rows depend on the column keys for their placeholders, so a column change also
            // schedules a full cell rebuild.
            _invalcount++;
            Dispatcher.BeginInvoke((Action)delegate { ConsiderUpdateCells(); });
        }
        #endregion
        #region BindableRows
        public IList BindableRows
        {
            get { return GetValue(BindableRowsProperty) as IList; }
            set { SetValue(BindableRowsProperty, value); }
        }
        public static readonly DependencyProperty BindableRowsProperty =
            DependencyProperty.Register("BindableRows", typeof(object), typeof(PivotDataGrid), new UIPropertyMetadata(null, BindableRowsPropertyChanged));

        /// <summary>
        /// Same as the column callback: only lists that implement IBindingList are used, and each
        /// gets a ListChanged handler that schedules a rebuild.
        /// </summary>
        private static void BindableRowsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            DataGrid d = (source as PivotDataGrid).DataGrid;
            IList l = e.NewValue as IList;
            if (l == null)
                return;
            if (l as IBindingList == null)
                return;
            (source as PivotDataGrid).DoRows(l);
            (l as IBindingList).ListChanged += delegate (object sender, ListChangedEventArgs e2)
            {
                (source as PivotDataGrid).DoRows(l);
            };
        }

        /// <summary>
        /// The list itself is not used here, because ConsiderUpdateCells reads BindableRows when it
        /// runs.
        /// </summary>
        private void DoRows(IList l)
        {
            _invalcount++;
            Dispatcher.BeginInvoke((Action)delegate { ConsiderUpdateCells(); });
        }

        #endregion
        #region BindableValues
        public IList BindableValues
        {
            get { return GetValue(BindableValuesProperty) as IList; }
            set { SetValue(BindableValuesProperty, value); }
        }
        public static readonly DependencyProperty BindableValuesProperty =
            DependencyProperty.Register("BindableValues", typeof(object), typeof(PivotDataGrid), new UIPropertyMetadata(null, BindableValuesPropertyChanged));

        private static void BindableValuesPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            DataGrid d = (source as PivotDataGrid).DataGrid;
            IList l = e.NewValue as IList;
            if (l == null)
                return;
            if (l as IBindingList == null)
                return;
            (source as PivotDataGrid).DoValues(l);
            (l as IBindingList).ListChanged += delegate (object sender, ListChangedEventArgs e2)
            {
                (source as PivotDataGrid).DoValues(l);
            };
        }

        /// <summary>
        /// The list is read later from BindableValues in ConsiderUpdateCells; this only marks the
        /// cells as stale.
        /// </summary>
        private void DoValues(IList l)
        {
            _invalcount++;
            Dispatcher.BeginInvoke((Action)delegate { ConsiderUpdateCells(); });
        }

        /// <summary>
        /// Rebuilds the cells when changes are pending and all three lists are present. The
        /// counters catch up even when a list is still missing, so the rebuild waits for the next
        /// change. Rows come first, one per distinct key with placeholders for every column key.
        /// Then each Values item goes into the row matching its Y, under its X as the key.
        /// </summary>
        private void ConsiderUpdateCells()
        {
            if (_updatecount >= _invalcount)
                return;
            _updatecount = _invalcount;
            if (BindableColumns != null && BindableRows != null && BindableValues != null)
            {
                _pivotCells.Clear();

                _rowdict = new Dictionary<string, OneRow>();
                foreach (object o in BindableRows)
                {
                    // Only items that provide an element become rows, since the row element feeds
                    // the Y variable and ApplyValueArgs.
                    if (o is IElementProvider)
                    {
                        string label = ((o as ICustomTypeDescriptor)).GetProperties()["Header"].GetValue(o).ToString();
                        string key = label;
                        if (((o as ICustomTypeDescriptor)).GetProperties()["HeaderKey"] != null)
                            key = ((o as ICustomTypeDescriptor)).GetProperties()["HeaderKey"].GetValue(o).ToString();
                        // A repeated row key keeps the first row and skips the rest.
                        if (!_rowdict.ContainsKey(key))
                        {
                            OneRow r = new OneRow();
                            r.Element = (o as IElementProvider).Element;
                            r.RowLabel = label;
                            r.RowKey = key;
                            _pivotCells.Add(r);
                            _rowdict.Add(r.RowKey, r);
                            r.InitForColumnsToAvoidBindingBreakOfMissingValue(_uniqcols);
                        }
                    }
                }

                foreach (object o in BindableValues)
                {
                    // X and Y are compared as strings with the column keys and row keys.
                    string xx = ((o as ICustomTypeDescriptor)).GetProperties()["X"].GetValue(o).ToString();
                    string yy = ((o as ICustomTypeDescriptor)).GetProperties()["Y"].GetValue(o).ToString();
                    object value = ((o as ICustomTypeDescriptor)).GetProperties()["Value"].GetValue(o);

                    OneRow r;
                    // Values whose Y matches no row key are dropped. An X with no matching column
                    // is stored in the row, but no column shows it.
                    if (_rowdict.TryGetValue(yy, out r))
                    {
                        r.SetShowValue(xx, value, (o as ICustomTypeDescriptor));
                    }
                }
                // Reselection is queued behind the rebuild so that it runs after the grid has
                // taken the new rows.
                Dispatcher.BeginInvoke((Action)delegate { ConsiderReselectCell(); });
            }
        }

        /// <summary>
        /// Restores the previously current cell after a rebuild, by its row position and its
        /// column's index in Columns. The positions start at 0, so before anything has been
        /// selected this selects the first row's first column. The binding is async so that it
        /// applies after the new items have been generated.
        /// </summary>
        private void ConsiderReselectCell()
        {
            if (_reselectX != -1 && _reselectY != -1)
            {
                // The stored position may be past the end after the lists shrink, and then nothing
                // is reselected.
                if (DataGrid.Columns.Count > _reselectX && DataGrid.Items.Count > _reselectY)
                {
                    DataGridCellInfo c = new DataGridCellInfo(DataGrid.Items[_reselectY], DataGrid.Columns[_reselectX]);
                    Binding b = new Binding
                    {
                        Source = c,
                        Mode = BindingMode.OneWay,
                        BindsDirectlyToSource = true,
                        IsAsync = true,
                    };
                    DataGrid.SetBinding(DataGrid.CurrentCellProperty, b);
                }
            }
        }
        #endregion

        #region ElementCellStyle
        /// <summary>
        /// Text display style for every column. It is set by resource reference in InstallYourSelf,
        /// given to new columns in DoColumns, and pushed to the existing columns by
        /// CellStyleChanged.
        /// </summary>
        public Style ElementCellStyle
        {
            get { return (Style)GetValue(ElementCellStyleProperty); }
            set { SetValue(ElementCellStyleProperty, value); }
        }
        public static readonly DependencyProperty ElementCellStyleProperty =
            DependencyProperty.Register("ElementCellStyle", typeof(Style), typeof(PivotDataGrid), new UIPropertyMetadata(null, CellStyleChanged));

        private static void CellStyleChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            DataGrid d = (source as PivotDataGrid).DataGrid;
            foreach (DataGridColumn dgc in d.Columns)
            {
                if (dgc is DataGridTextColumn)
                {
                    (dgc as DataGridTextColumn).ElementStyle = e.NewValue as Style;
                }
            }
        }

        #endregion
        #region EditingElementStyle
        /// <summary>
        /// Editing style for every text column. It is set from StyleRef plus "_Edit" in
        /// InstallYourSelf, and again per cell in DataGrid_BeginningEdit, and pushed to the
        /// existing columns by CellStyleEditingChanged.
        /// </summary>
        public Style EditingElementStyle
        {
            get { return (Style)GetValue(EditingElementStyleProperty); }
            set { SetValue(EditingElementStyleProperty, value); }
        }
        public static readonly DependencyProperty EditingElementStyleProperty =
            DependencyProperty.Register("EditingElementStyle", typeof(Style), typeof(PivotDataGrid), new UIPropertyMetadata(null, CellStyleEditingChanged));

        private static void CellStyleEditingChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            DataGrid d = (source as PivotDataGrid).DataGrid;
            foreach (DataGridColumn dgc in d.Columns)
            {
                if (dgc is DataGridTextColumn)
                {
                    (dgc as DataGridTextColumn).EditingElementStyle = e.NewValue as Style;
                }
            }
        }

        #endregion
    }
}
