/*
 * Renders a grid of view-model rows on QuickGrid from an XML column description, and coordinates
 * row selection and clipboard actions for the cells inside it. OnParametersSetAsync parses the
 * column elements into ColumnMeta entries and installs a row provider. That provider applies the
 * user's header sort, stores the whole sorted list in _knownitemlist and hands QuickGrid one
 * virtualized window of it. Cells report mouse events back through IListGroupCoordinator, and the
 * handlers write each row's "vSelected" and "vCurrent" columns. Clipboard commands work in two
 * steps: a static JS-invokable method records a pending operation, and the next matching Ctrl+key
 * in HandleKeyDown carries it out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.QuickGrid;

namespace NorviRen.Components.WebAssembly
{
  /// <summary>
  /// Grid component that is also passed to every cell as its OptionalIListGroupCoordinator, so
  /// selection logic over all rows lives here rather than in the cells.
  /// </summary>
  public class MDCompDataGrid: MDCompBase, IListGroupCoordinator
  {
    [Inject] private IJSRuntime IJSRuntime { get; set; } = null!;
    [Inject] private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null!;

    /// <summary>
    /// Rebuilt from the XML on every parameter set. It still contains helper columns, which
    /// VisibleColumns filters out when the list is read.
    /// </summary>
    private List<ColumnMeta> _columnMetaList = new();
    
    /// <summary>
    /// One entry per column element. Most fields come from the column's first child element. Cols
    /// is the relative width share and defaults to 1. Ascending is toggled by SortColumn, and
    /// VolatileColumnIndex is reassigned on every VisibleColumns read.
    /// </summary>
    public class ColumnMeta
    {
        internal string StaticStyle { get; set; }
        internal string StaticHeader { get; set; }
        internal string BindInfoNesting { get; set; }
        internal string BindInfoColumn { get; set; }
        internal XElement XElement { get; set; }
        internal string ModelType { get; set; }
        internal string DynamicHeader { get; set; }
        internal bool Ascending { get; set; }
        internal int VolatileColumnIndex { get; set; }
        internal int Cols { get; set; } = 1;
    }
    
    private QuickGrid<IVMClassObject> _TheGrid;
    private ElementReference _TheDivOutsideGrid;
    private ElementReference _quickGridRef;
    private bool _IsGridEditableChecked;
    private bool _IsGridEditable;
    private GridItemsProvider<IVMClassObject> _theRowsInTheGridProvider;
    /// <summary>
    /// Static, so it is shared by every grid instance. The JS callbacks set it and HandleKeyDown
    /// consumes it on the next matching Ctrl+key.
    /// </summary>
    private static PendingClipOp _pendingClipOp;
    private static string _dataToClip;
    /// <summary>
    /// Set in OnParametersSetAsync so the static ExcelPluginDataSend can reach the application
    /// without an instance.
    /// </summary>
    private static INorviRenBlazorApp? _NorviRenBlazorAppStaticRef;
    /// <summary>
    /// Row where a shift-click range starts. It is set by plain clicks and by Ctrl-clicks that
    /// select a row.
    /// </summary>
    private IVMClassObject _shiftMouseDownAnchor;
    private Tuple<IVMClassObject, ColumnMeta> _mouseDownCell;
    private bool _mouseIsDown;
    private IList<IVMClassObject> _knownitemlistThatWeEnsuredRowIndexFor;
    
    /// <summary>
    /// Renders nothing while the data holder is not visible. Otherwise it renders an outer div, a
    /// style block with per-column widths, the label, a content div wrapping QuickGrid and, for
    /// seeker result grids only, the paging buttons.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if(DataHolder.Visibility)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", GetStyleAndThis(GetClassFromParentDiv()));
            builder.AddAttribute(2, "style", GetFlexStylingAndThis(""));

            // The style rules use BindInfoColumn plus this instance's hash code as class names,
            // and GetHeaderClass appends the same token, so widths apply only to this grid's
            // columns.
            builder.OpenElement(3, "style");
            builder.AddContent(4, GetLocalColumnCSS());
            builder.CloseElement();

            builder.OpenComponent<LabelHelper>(5);
            builder.AddComponentParameter(6, "MDCompBase", this);
            builder.AddComponentParameter(7, "The__LabelClass", "tk-data-table__label");
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", GetStyleAndThis("tk-data-table__content tk-data-table__content--advanced editable") + GetMinHeightClassIfFlexboxView() + " ");
            builder.AddElementReferenceCapture(10, value => _TheDivOutsideGrid = value);

            // The provider comes from OnParametersSetAsync. With virtualization and a 28-pixel row
            // size, QuickGrid asks the provider only for the rows that are currently in view.
            builder.OpenComponent<QuickGrid<IVMClassObject>>(11);
            builder.AddComponentParameter(12, "ItemsProvider", _theRowsInTheGridProvider);
            builder.AddComponentParameter(13, "Class", GetStyleAndThis("tk-data-table__native"));
            builder.AddComponentParameter(14, "Virtualize", true);
            builder.AddComponentParameter(15, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
            builder.AddComponentParameter(16, "ItemSize", 28f);
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // Adds a leading checkbox column bound to each row's "vSelected" through a
                // synthesized element, but only when the MultiSelect tagged value is true.
                if (GetMultiselectCheckboxPresent())
                {
                    gridBuilder.OpenComponent<TemplateColumn<IVMClassObject>>(18);
                    gridBuilder.AddComponentParameter(19, "Class", "multiselectcol tk-quickgrid-cell ");
                    gridBuilder.AddComponentParameter(20, "HeaderTemplate", (RenderFragment<ColumnBase<IVMClassObject>>)(column => headerBuilder =>
                    {
                        headerBuilder.OpenElement(21, "div");
                        headerBuilder.AddAttribute(22, "class", "tk-data-table__header-cell order-enabled");
                        headerBuilder.OpenComponent<InputCheckbox>(23);
                        headerBuilder.AddComponentParameter(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectAllClick));
                        headerBuilder.AddComponentParameter(25, "style", "vertical-align: middle;");
                        headerBuilder.AddComponentParameter(26, "Value", SelecteAll);
                        headerBuilder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Action<bool>(value => SelecteAll = value)));
                        headerBuilder.AddComponentParameter(28, "ValueExpression", (Expression<Func<bool>>)(() => SelecteAll));
                        headerBuilder.CloseComponent();
                        headerBuilder.CloseElement();
                    }));
                    gridBuilder.AddComponentParameter(29, "ChildContent", (RenderFragment<IVMClassObject>)(context => cellBuilder =>
                    {
                        cellBuilder.OpenComponent<MDCompHolder>(30);
                        cellBuilder.AddComponentParameter(31, "IsGridCell", true);
                        cellBuilder.AddComponentParameter(32, "IsLastGridCell", false);
                        cellBuilder.AddComponentParameter(33, "XElement", GetSelectCheckboxXmlElem());
                        cellBuilder.AddComponentParameter(34, "ContextIVMClassObject", context);
                        cellBuilder.AddComponentParameter(35, "OptionalIListGroupCoordinator", this);
                        cellBuilder.AddComponentParameter(36, "IsGridEditable", true);
                        cellBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }
                // Each read of VisibleColumns recomputes the list and resets _lastVisibleColumn,
                // which the cell template below compares against.
                foreach (var colmeta in VisibleColumns)
                {
                    gridBuilder.OpenComponent<TemplateColumn<IVMClassObject>>(37);
                    gridBuilder.AddComponentParameter(38, "Sortable", (bool?)true);
                    gridBuilder.AddComponentParameter(39, "Title", GetHeader(colmeta));
                    gridBuilder.AddComponentParameter(40, "SortBy", SortByFunction(colmeta));
                    gridBuilder.AddComponentParameter(41, "Class", GetHeaderClass(colmeta));
                    gridBuilder.AddComponentParameter(42, "HeaderTemplate", (RenderFragment<ColumnBase<IVMClassObject>>)(column => headerBuilder =>
                    {
                        headerBuilder.OpenElement(43, "div");
                        headerBuilder.AddAttribute(44, "class", "tk-data-table__header-cell order-enabled " + GetCurrentSortClass(colmeta));
                        // Header clicks go to SortColumn, which drives the custom ordering inside
                        // the row provider.
                        headerBuilder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SortColumn(colmeta); }));
                        headerBuilder.OpenElement(46, "span");
                        headerBuilder.AddContent(47, GetHeader(colmeta));
                        headerBuilder.CloseElement();
                        headerBuilder.CloseElement();
                    }));
                    gridBuilder.AddComponentParameter(48, "ChildContent", (RenderFragment<IVMClassObject>)(context => cellBuilder =>
                    {
                        cellBuilder.OpenComponent<MDCompHolder>(49);
                        cellBuilder.AddComponentParameter(50, "IsGridCell", true);
                        cellBuilder.AddComponentParameter(51, "ColumnMetaForCellSelect", colmeta);
                        // Compared by reference to the column that VisibleColumns recorded last,
                        // so only cells of the final visible column receive true.
                        cellBuilder.AddComponentParameter(52, "IsLastGridCell", colmeta == _lastVisibleColumn);
                        cellBuilder.AddComponentParameter(53, "XElement", colmeta.XElement);
                        cellBuilder.AddComponentParameter(54, "ContextIVMClassObject", context);
                        cellBuilder.AddComponentParameter(55, "OptionalIListGroupCoordinator", this);
                        cellBuilder.AddComponentParameter(56, "IsGridCellExtraDivClass", GetCellCssClass(context, colmeta));
                        cellBuilder.AddComponentParameter(57, "IsGridEditable", IsGridEditableCheck());
                        cellBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }
            }));
            // The captured grid reference is needed by SortColumn and
            // InternalActualStateHasChangedCall to call RefreshDataAsync.
            builder.AddComponentReferenceCapture(58, value => _TheGrid = (QuickGrid<IVMClassObject>)value);
            builder.CloseComponent();
            builder.CloseElement();

            if (TaggedValuePresent("IsSeekerResultGrid"))
            {
                builder.OpenComponent<MDCompDataGridPagingButtons>(59);
                builder.AddComponentParameter(60, "PageCount", GetPageCount());
                builder.AddComponentParameter(61, "Page", GetCurrentPage());
                builder.AddComponentParameter(62, "TotalCount", GetTotalCount());
                builder.AddComponentParameter(63, "OwningDataGrid", this);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }

/// <summary>
/// In flexbox render mode, adds a class so the content area keeps a minimum height.
/// </summary>
private string GetMinHeightClassIfFlexboxView()
{
    if (ViewClient != null && (ViewClient.RenderModeIsFlexbox))
        return " tk-data-table__content--min-height";
    return "";
}   

/// <summary>
/// Acts only when the pending operation matches the key. Ctrl+C copies either the prepared cell
/// text or the selected rows, and Ctrl+A sets SelecteAll. For the paste case, Ctrl+V only clears
/// the pending operation, because ExcelPluginDataSend already forwarded the data. Any other key
/// leaves the pending operation in place.
/// </summary>
private async Task HandleKeyDown(KeyboardEventArgs e)
{
    if (e.CtrlKey)
    {
        if (e.Key == "c")
        {
            if (_pendingClipOp == PendingClipOp.cellselect)
            {
                CellsToClipBook();
                _pendingClipOp = PendingClipOp.none;
            }
            else if (_pendingClipOp == PendingClipOp.rowselect)
            {
                SelectedRowsToClipBook();
                _pendingClipOp = PendingClipOp.none;
            }

        }
        else if (e.Key == "a")
        {
            if (_pendingClipOp == PendingClipOp.selectall)
            {
                SelecteAll = true;
                _pendingClipOp = PendingClipOp.none;
            }
        }
        else if (e.Key == "v")
        {
            if (_pendingClipOp == PendingClipOp.pastetoexcel)
            {

                _pendingClipOp = PendingClipOp.none;
            }
        }
    }
}

/// <summary>
/// Builds tab-separated text with a header line, then one CRLF-prefixed line per row whose
/// vSelected is true. For example, headers Name and Qty with one selected row Bob, 3 give
/// "Name\tQty\r\nBob\t3". Rows come from the full sorted _knownitemlist, not just the rows on
/// screen.
/// </summary>
private void SelectedRowsToClipBook()
{
    var sb = new StringBuilder();
    bool first = true;
    foreach (var colmeta in VisibleColumns)
    {
        if (!first)
            sb.Append("\t");
        sb.Append(GetHeader(colmeta));
        first = false;
    }

    foreach (var item in _knownitemlist)
    {
        if (item.Column("vSelected").ValueAsBool)
        {
            sb.Append("\r\n");
            first = true;
            foreach (var colmeta in VisibleColumns)
            {
                if (!first)
                    sb.Append("\t");
                sb.Append(item.Column(colmeta.BindInfoColumn).ValueAsString);
                first = false;
            }
        }
    }

    NorviRenBlazorApp.AddToClipbook(sb.ToString());
}

/// <summary>
/// Only records that a select-all is pending. No rows change until the next Ctrl+A reaches
/// HandleKeyDown.
/// </summary>
[JSInvokable("SelectAll")]
public static Task SelectAll(string id)
{
    _pendingClipOp = PendingClipOp.selectall;
    return Task.CompletedTask;
}

[JSInvokable("RowsToClip")]
public static Task RowsToClip(string id)
{
    _pendingClipOp = PendingClipOp.rowselect;
    return Task.CompletedTask;
}

/// <summary>
/// Stores text the script has already prepared from the selected cells. Ctrl+C copies it later.
/// </summary>
[JSInvokable("CellsToClip")]
public static Task CellsToClip(string id, string dataToClip)
{
    _dataToClip = dataToClip;
    _pendingClipOp = PendingClipOp.cellselect;
    return Task.CompletedTask;
}

/// <summary>
/// Forwards the data to the application right away if an instance has stored the static reference,
/// and also records it as the pending paste operation.
/// </summary>
[JSInvokable("ExcelPluginDataSend")]
public static Task ExcelPluginDataSend(string dataToFromExcel)
{
    _dataToClip = dataToFromExcel;
    _pendingClipOp = PendingClipOp.pastetoexcel;
    if(_NorviRenBlazorAppStaticRef!=null)
       _NorviRenBlazorAppStaticRef.DataFromExcel(dataToFromExcel);
    return Task.CompletedTask;
}
/// <summary>
/// Does nothing when no text is stored. Clearing the text after copying means a second Ctrl+C
/// copies nothing until the script sends new text.
/// </summary>
private void CellsToClipBook()
{
    if (string.IsNullOrEmpty(_dataToClip))
        return;
    
    NorviRenBlazorApp.AddToClipbook(_dataToClip);
    _dataToClip = "";
    _pendingClipOp = PendingClipOp.none;
}
public enum PendingClipOp
{
    none,
    cellselect,
    rowselect,
    pastetoexcel,
    selectall
}

/// <summary>
/// The single column whose order the row provider applies. While it is null, rows keep the nesting
/// list order, apart from QuickGrid's own sorting.
/// </summary>
private ColumnMeta _userSortMeta;

/// <summary>
/// Clicking the same header again flips the direction, and a different header always starts
/// ascending. For example, clicking A, then A, then B gives A ascending, then A descending, then B
/// ascending. Errors from clearing the script-side cell selection are swallowed so the sort still
/// proceeds. RefreshDataAsync then reruns the provider with the new order.
/// </summary>
private async void SortColumn(ColumnMeta meta)
{
    if (_userSortMeta == meta)
        meta.Ascending = !meta.Ascending;
    else
        meta.Ascending = true;

    _userSortMeta = meta;
    
    try 
    {
        await IJSRuntime.InvokeVoidAsync("NorviRenCellSelectClear", _TheDivOutsideGrid);
        
    }
    catch{}
    
    await _TheGrid.RefreshDataAsync();

}

/// <summary>
/// Only the column in _userSortMeta gets a direction class, so the header arrow moves to whichever
/// column was clicked last.
/// </summary>
private string GetCurrentSortClass(ColumnMeta meta)
{
    if (_userSortMeta == meta)
    {
        return meta.Ascending ? "ascending" : "descending";
    }else
     return "";
}

/// <summary>
/// Copies the class attribute of the parent XML element onto the outer div, or returns an empty
/// string when there is no parent or no attribute.
/// </summary>
private string GetClassFromParentDiv()
{

    if (XElement != null && XElement.Parent!=null)
    {
        var attr = XElement.Parent.Attribute("class");
        if (attr != null && attr.Value != null)
            return attr.Value;
    }
    return "";
}

/// <summary>
/// The loop stops one short of the count, so every visible column except the last gets a width
/// rule. GetColWidthStyle uses the total that the most recent VisibleColumns read computed.
/// </summary>
private string GetLocalColumnCSS()
{
    var sb = new StringBuilder();
    if (VisibleColumns != null)
    {
        for (int index = 0; index < VisibleColumns.Count - 1; index++)
        {
            var columnMeta = VisibleColumns[index];
            sb.AppendLine("." + columnMeta.BindInfoColumn + this.GetHashCode() + "{" + GetColWidthStyle(columnMeta) + "}");
        }
    }

    return sb.ToString();
}

bool _lastSelecteAll = false;
bool _IsMultiselectCheckboxPresent;
bool _IsMultiselectCheckboxPresentChecked = false;

/// <summary>
/// The setter writes every known row's vSelected and signals the UI, but only once
/// GetMultiselectCheckboxPresent has found the MultiSelect flag during rendering. Without the flag,
/// only the stored value changes.
/// </summary>
private bool SelecteAll
{
    get
    {
        return _lastSelecteAll;
    }
    set
    {
        _lastSelecteAll = value;
        if (_knownitemlist != null)
        {
            if (_IsMultiselectCheckboxPresent)
            {
                foreach (var item in _knownitemlist)
                {
                    var dh = item.Column("vSelected");
                    dh.ValueAsBool = _lastSelecteAll;
                    dh.SignalInvalidateFromUI();
                }
            }
        }
    }
}
/// <summary>
/// Reads a view-model variable and passes Invalidate so a change rerenders the grid. A missing or
/// non-numeric value gives 0. The two methods below work the same way for the current page and the
/// total count.
/// </summary>
private int GetPageCount()
{
    var val = ViewClient.GetVMVariableValue("vSeekerPageCount", Invalidate);
    int res;
    if (int.TryParse(val, out res))
    {
        return res;
    }
    return 0;
}
private int GetCurrentPage()
{
    var val = ViewClient.GetVMVariableValue("vSeekerPage", Invalidate);
    int res;
    if (int.TryParse(val, out res))
    {
        return res;
    }
    return 0;
}
private int GetTotalCount()
{
    var val = ViewClient.GetVMVariableValue("vSeekerResultCount", Invalidate);
    int res;
    if (int.TryParse(val, out res))
    {
        return res;
    }
    return 0;
}
public void SelectAllClick()
{
    if (_lastSelecteAll)
        _lastSelecteAll = true;
    else
        _lastSelecteAll = false;

}

/// <summary>
/// Evaluated once per instance. Only "true" in any letter case enables the checkbox column, and a
/// later change to the tagged value is not seen.
/// </summary>
private bool GetMultiselectCheckboxPresent()
{
    if (!_IsMultiselectCheckboxPresentChecked)
    {
        _IsMultiselectCheckboxPresentChecked = true;
        var val = this.TaggedValue("MultiSelect", "");
        if (val.ToLower() == "true")
            _IsMultiselectCheckboxPresent = true;
    }
    return _IsMultiselectCheckboxPresent;
}
/// <summary>
/// A fresh element is built on each call. It binds a checkbox to "vSelected" under the grid's own
/// nesting, and the SpecialRowSelectCheckbox flag marks it for the cell holder.
/// </summary>
private XElement? GetSelectCheckboxXmlElem()
{
    var el = new XElement("tk-checkbox");
    el.Add(new XAttribute("BindInfoColumn","vSelected"));
    el.Add(new XAttribute("BindInfoNesting", BindInfoNesting));
    el.Add(new XAttribute("SpecialRowSelectCheckbox", "true"));

    return el;
}

/// <summary>
/// Gives the column's share of all visible Cols as a rounded percentage. For example, Cols of 1, 2
/// and 1 give a total of 4, so the middle column gets width:50%.
/// </summary>
private string GetColWidthStyle(ColumnMeta cm)
{
    return "width:" + ((int) Math.Round(100.0 * cm.Cols / _totalcoluse)) + "%;";
}

/// <summary>
/// Recomputed on every read, with side effects: it resets _totalcoluse, sets _lastVisibleColumn and
/// renumbers VolatileColumnIndex. It skips helper columns ending in _Style, _ReadOnly or
/// _Placeholder. It also skips columns whose Visible status is "false" in any letter case and
/// columns with Cols of zero or less.
/// </summary>
private List<ColumnMeta> VisibleColumns
{
    get
    {
        _totalcoluse = 0;
        int columnindex = 0;
        var res = new List<ColumnMeta>();
        if (ViewClient != null && _columnMetaList != null)
        {
            foreach (var columnMeta in _columnMetaList)
            {
                if(columnMeta.BindInfoColumn.EndsWith("_Style") || columnMeta.BindInfoColumn.EndsWith("_ReadOnly") || columnMeta.BindInfoColumn.EndsWith("_Placeholder")) // Extra columns with internal meaning, not displayed
                    continue;
                // Registers Invalidate2, so a change to a column's Visible status rerenders the
                // grid.
                var visible = ViewClient.GetVMStatusValue(columnMeta.BindInfoNesting,
                    columnMeta.BindInfoColumn, "Visible", Invalidate2);
                if (visible.ToLower() != "false" && columnMeta.Cols > 0)
                {
                    res.Add(columnMeta);
                    _totalcoluse += columnMeta.Cols;
                    _lastVisibleColumn = columnMeta;
                    columnMeta.VolatileColumnIndex = columnindex;
                    columnindex++;
                }
            }
        }

        // The minimum of 1 keeps GetColWidthStyle from dividing by zero when no column is visible.
        if (_totalcoluse == 0)
            _totalcoluse = 1;
            
        return res;
    }
}

private void Invalidate2()
{
    Invalidate();
}
ColumnMeta _lastVisibleColumn;
int _totalcoluse;

/// <summary>
/// The last token, BindInfoColumn plus the hash code, matches the selector that GetLocalColumnCSS
/// writes for this column.
/// </summary>
private string GetHeaderClass(ColumnMeta cm)
{
    string res = "tk-quickgrid-cell tk-data-table__cell " + cm.StaticStyle + " " + cm.ModelType + " "+cm.BindInfoColumn + this.GetHashCode();
    return res;
}

/// <summary>
/// A dynamic header reads the named column of the grid's owner object and subscribes to it, so the
/// header text follows that value. If no dynamic header is set or the column is not found, the
/// static label is used.
/// </summary>
private string GetHeader(ColumnMeta cm)
{
    if (!String.IsNullOrEmpty(cm.DynamicHeader))
    {
        var holder = DataHolder.Owner.Column(cm.DynamicHeader);
        if (holder != null)
        {
            holder.SubscribeTo(Invalidate);
            return holder.ValueAsString;
        }
    }

    return cm.StaticHeader;

}
/// <summary>
/// Reads the Editable attribute once and caches it. Only "true" in any letter case makes the cells
/// editable.
/// </summary>
private bool IsGridEditableCheck()
{
    if (!_IsGridEditableChecked)
    {
        _IsGridEditableChecked = true;
        var attr = XElement.Attribute("Editable");
        if (attr != null && attr.Value != null)
            if (attr.Value.ToLower() == "true")
                _IsGridEditable = true;
    }

    return _IsGridEditable;
}

/// <summary>
/// For example, a row that is both current and selected in a numeric column gives "current selected
/// isgridrowdiv numeric". A null row gets no classes.
/// </summary>
private string GetCellCssClass(IVMClassObject? context, ColumnMeta colmeta)
{
    if (context == null)
        return "";
    var holderVCurrent = context.Column("vCurrent");
    var holderVSelected = context.Column("vSelected");

    string res = "";
    if (holderVCurrent.ValueAsBool)
        res += "current ";
    if (holderVSelected.ValueAsBool)
        res += "selected";
    res = res + " isgridrowdiv "+colmeta.ModelType;
    return res;
}

/// <summary>
/// Replaced by the row provider on every fetch with the full sorted list, not only the window on
/// screen. The selection handlers and the row copy work over this list.
/// </summary>
private IList<IVMClassObject> _knownitemlist = new List<IVMClassObject>();

/// <summary>
/// On a shift-click, an anchor that is no longer selected is dropped first, which turns the click
/// into a plain click. With the checkbox column present there are three modes: shift selects a
/// range, Ctrl toggles one row, and a plain click selects only the clicked row. After that, the
/// current row always moves to the clicked row, and the grid rerenders only if a flag changed.
/// </summary>
void IListGroupCoordinator.HandleCellMouseDown(MouseEventArgs e, MDCompHolder compholder)
{
        if (_knownitemlist == null) return;
        _mouseIsDown = true;
        var contextiVMClassObject = compholder.ContextIVMClassObject;
        _mouseDownCell = new(contextiVMClassObject, compholder.ColumnMetaForCellSelect);
        bool wechangeddata = false;
        if (e.ShiftKey && _shiftMouseDownAnchor != null)
        {
            if (!_shiftMouseDownAnchor.Column("vSelected").ValueAsBool)
            {
                _shiftMouseDownAnchor = null;
            }
        }
        if (_IsMultiselectCheckboxPresent)
        {
            // Shift-click selects the contiguous run between the anchor and the clicked row in
            // list order, whichever comes first, and clears every row outside it. If anchor and
            // clicked row are the same, no run is opened and only that row stays selected.
            if (e.ShiftKey && _shiftMouseDownAnchor != null)
            {
                // For example, with rows A, B, C and D, anchor B and a click on D, the flag turns
                // on at B and off at D. A is cleared and B, C and D are selected.
                bool isinside = false;
                foreach (var item in _knownitemlist)
                {
                    if (!isinside)
                    {
                        if ((item == _shiftMouseDownAnchor || item == contextiVMClassObject) && _shiftMouseDownAnchor != contextiVMClassObject)
                            isinside = true;
                    }
                    else
                    {
                        if (item == _shiftMouseDownAnchor || item == contextiVMClassObject)
                            isinside = false;
                    }
                    var holderiSel = item.Column("vSelected");
                    if (isinside || item == _shiftMouseDownAnchor || item == contextiVMClassObject)
                    {
                        if (!holderiSel.ValueAsBool)
                        {
                            holderiSel.ValueAsBool = true;
                            wechangeddata = true;
                        }
                    }
                    else
                    {
                        if (holderiSel.ValueAsBool)
                        {
                            holderiSel.ValueAsBool = false;
                            wechangeddata = true;
                        }
                    }
                }
            }
            else if (e.CtrlKey)
            {
                // Ctrl-click toggles only the clicked row. Only a row that becomes selected
                // becomes the new anchor, so a deselect leaves the old anchor in place.
                var holderiSel = contextiVMClassObject.Column("vSelected");
                if (holderiSel.ValueAsBool)
                {
                    holderiSel.ValueAsBool = false;
                }
                else
                {
                    holderiSel.ValueAsBool = true;
                    _shiftMouseDownAnchor = contextiVMClassObject;
                }

                wechangeddata = true;
            }
            else
            {
                // A plain click leaves exactly the clicked row selected and makes it the anchor
                // for a later shift-click.
                foreach (var item in _knownitemlist)
                {
                    var iSel = item.Column("vSelected");
                    if (item == contextiVMClassObject)
                    {
                        if (!iSel.ValueAsBool)
                        {
                            iSel.Value = true;
                            wechangeddata = true;
                        }
                    }
                    else
                    {
                        if (iSel.ValueAsBool)
                        {
                            iSel.Value = false;
                            wechangeddata = true;
                        }
                    }
                }

                _shiftMouseDownAnchor = contextiVMClassObject;
            }
        }

        // Moves the current-row flag to the clicked row. Without the checkbox column, selection
        // follows the current row: vSelected changes only on rows whose vCurrent flips.
        var holderiCurSel = contextiVMClassObject.Column("vCurrent");
        foreach (var item in _knownitemlist)
        {
            var iCur = item.Column("vCurrent");
            var iSel = item.Column("vSelected");
            if (item == contextiVMClassObject)
            {
                if (!iCur.ValueAsBool)
                {
                    iCur.ValueAsBool = true;
                    wechangeddata = true;
                    if (!_IsMultiselectCheckboxPresent && iSel != null)
                        iSel.ValueAsBool = true;
                }
            }
            else
            {
                if (iCur.ValueAsBool)
                {
                    iCur.ValueAsBool = false;
                    wechangeddata = true;
                    if (!_IsMultiselectCheckboxPresent && iSel != null)
                        iSel.ValueAsBool = false;
                }
            }
        }

        if (wechangeddata)
            Invalidate();
}

void IListGroupCoordinator.HandleCellMouseUp(MouseEventArgs e, MDCompHolder compholder)
{
    // Ends the press that HandleCellMouseDown started.
    _mouseIsDown = false;
}
void IListGroupCoordinator.HandleCellMouseMove(MouseEventArgs e, MDCompHolder compholder)
{
    if (_mouseIsDown)
    {
        if (_mouseDownCell != null && _mouseDownCell.Item2 != null && compholder.ColumnMetaForCellSelect!=null)
        {
        }
    }
}
/// <summary>
/// Opens the context menu for the row under the pointer at the page coordinates of the event.
/// </summary>
void IListGroupCoordinator.HandleContextMenu(MouseEventArgs e, MDCompHolder compholder)
{
    var contextiVMClassObject = compholder.ContextIVMClassObject;
    NorviRenBlazorApp.BringUpContextMenu(contextiVMClassObject, e.PageX, e.PageY, MenuType.Context);
}

/// <summary>
/// Passes the clicked row and the Ctrl state to the application's double-click handling.
/// </summary>
void  IListGroupCoordinator.HandleDoubleClick(MouseEventArgs e, MDCompHolder compholder)
{
    var contextiVMClassObject = compholder.ContextIVMClassObject;
    NorviRenBlazorApp.HandleDoubleClick(contextiVMClassObject, e.PageX,e.PageY, e.CtrlKey);
}

/// <summary>
/// Rebuilds the column list from the "column" children of each "columns" element. Columns marked
/// NotVisible="true" are dropped here and never reach VisibleColumns. An unparsable
/// ColSpanWhenInGrid keeps the default width share of 1.
/// </summary>
protected override async Task OnParametersSetAsync()
{
    await base.OnParametersSetAsync();

    if (XElement != null)
    {
        _columnMetaList.Clear();
        foreach (var subouterelem in XElement.Elements())
        {
            if (subouterelem.Name.LocalName == "columns")
            {
                foreach (var subelem in subouterelem.Elements())
                {
                    if (subelem.Name.LocalName == "column")
                    {
                        var notvis = subelem.Attribute("NotVisible")?.Value;
                        if (notvis == "true")
                        {
                            continue;
                        }

                        var meta = new ColumnMeta();
                        var cols = subelem.Attribute("ColSpanWhenInGrid")?.Value;
                        if (!string.IsNullOrEmpty(cols))
                        {
                            int colsint;
                            if (int.TryParse(cols, out colsint))
                            {
                                meta.Cols = colsint;
                            }
                        }

                        var dynamicheader = subelem.Attribute("DynamicColumnHeader")?.Value;
                        if (!string.IsNullOrEmpty(dynamicheader))
                            meta.DynamicHeader = dynamicheader;

                        // Only the first child element is read. It must carry StaticStyle,
                        // StaticLabel, BindInfoNesting and BindInfoColumn, because a missing
                        // attribute throws on .Value. The modeltype attribute is optional.
                        foreach (var celldetails in subelem.Elements())
                        {
                            meta.StaticStyle = celldetails.Attribute("StaticStyle").Value;

                            meta.StaticHeader = celldetails.Attribute("StaticLabel").Value;
                            meta.BindInfoNesting = celldetails.Attribute("BindInfoNesting").Value;
                            meta.BindInfoColumn = celldetails.Attribute("BindInfoColumn").Value;
                            var attr = celldetails.Attribute("modeltype");
                            if (attr != null)
                                meta.ModelType = attr.Value;
                            meta.XElement = celldetails;
                            break;
                        }

                        _columnMetaList.Add(meta);
                    }
                }
            }
        }

        // Orders by the clicked column, as doubles when its model type is "numeric" and as strings
        // otherwise, so "10" sorts after "9" only in numeric columns. QuickGrid's own sorting is
        // applied after that. The whole result is materialized into _knownitemlist, and then the
        // requested window is sliced from it. The total count lets virtualization size the scroll
        // area, and a null Count returns no rows.
        _theRowsInTheGridProvider = async req =>
        {
            var nl = DataHolder?.NestingListAsQueryable;
            if(nl!=null)
            {
               if (_userSortMeta != null)
               {
                  bool isnumeric = false;
                  if(_userSortMeta.ModelType == "numeric")
                      isnumeric = true;
                  if (_userSortMeta.Ascending)
                  {
                      if(isnumeric)
                        nl = nl.OrderBy(x => x.Column(_userSortMeta.BindInfoColumn).ValueAsDouble);
                      else
                        nl = nl.OrderBy(x => x.Column(_userSortMeta.BindInfoColumn).ValueAsString);
                  }
                  else
                  {
                      if(isnumeric)
                          nl = nl.OrderByDescending(x => x.Column(_userSortMeta.BindInfoColumn).ValueAsDouble);
                      else
                        nl = nl.OrderByDescending(x => x.Column(_userSortMeta.BindInfoColumn).ValueAsString);
                  }

               }
                nl = req.ApplySorting(nl);
                _knownitemlist = nl.ToList();
            }
            else
            {
                _knownitemlist = new List<IVMClassObject>();
            }

            return GridItemsProviderResult.From(
                _knownitemlist.Skip(req.StartIndex).Take(req.Count??0).ToList(),
                _knownitemlist.Count);
            
        };
        // Lets the static Excel callback reach the application held by this instance.
        _NorviRenBlazorAppStaticRef = NorviRenBlazorApp;


        Invalidate();
    }


}

/// <summary>
/// Runs on the renderer's dispatcher. It starts a data refresh so the provider re-reads the rows,
/// then requests a rerender.
/// </summary>
protected override void InternalActualStateHasChangedCall()
{
    InvokeAsync(()=>
    {
    if(_TheGrid!=null)
        _TheGrid.RefreshDataAsync();
    StateHasChanged();
    });
}


 
 
/// <summary>
/// Gives QuickGrid a string-based ascending order on the column's value.
/// </summary>
private GridSort<IVMClassObject> SortByFunction(ColumnMeta colmeta)
{
    return GridSort<IVMClassObject>.ByAscending(x => x.Column(colmeta.BindInfoColumn).ValueAsString);
}
private string GetRowStyle(IVMClassObject item)
{
 return "vmCurrentRow";
}

/// <summary>
/// Adds the visible column names and, for seeker result grids, the page count, current page and
/// total count. A change to any of these changes the checksum.
/// </summary>
public override string GetComponentLocalChecksum()
{
    string localChecksum = base.GetComponentLocalChecksum();
    var sb = new StringBuilder();
    sb.Append(localChecksum);
    foreach (var item in VisibleColumns)
    {
        sb.Append(item.BindInfoColumn);
    }
    if (TaggedValuePresent("IsSeekerResultGrid"))
    {
        sb.Append(GetPageCount());
        sb.Append(GetCurrentPage());
        sb.Append(GetTotalCount());
    }
    return sb.ToString();
}
}
}
