/*
 * Renders the paging bar under a data grid. It holds a more-actions button that opens a context
 * menu at the click point, a page-size selector, first, back, forward and last buttons, and a
 * range text. Page size and page count are read from the view-model variables "vSeekerPageLength"
 * and "vSeekerPageCount" through ViewClient, with Invalidate passed as the callback that
 * re-renders this component. Picking a page size writes that size back to the same variable. The
 * navigation buttons never change Page locally; they call server actions, so Page moves only when
 * the parent supplies a new parameter value. Page is zero-based.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorviRen.Components.WebAssembly;

public class MDCompDataGridPagingButtons : ComponentBase
{
    [Inject]
    private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;

    [Inject]
    IJSRuntime IJSRuntime { get; set; } = null;

    [Parameter]
    public int PageCount { get; set; }

    [Parameter]
    public int Page
    {
        get
        {
            return _Page;
        }
        set
        {
            // Only a different value re-renders; assigning the current page again does nothing.
            if (_Page != value)
            {
                _Page = value;
                StateHasChanged();
            }
        }
    }
    private int _Page;

    [Parameter]
    public int TotalCount { get; set; }

    [Parameter]
    public MDCompDataGrid OwningDataGrid { get; set; }

    [CascadingParameter(Name = "ViewClient")]
    public IViewClient ViewClient { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tk-data-table__seekmore");
        builder.AddAttribute(2, "aria-hidden", "false");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "display:flex;");
        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "role", "button");
        builder.AddAttribute(7, "class", "tk-button__native fab flat icon-button ripple-effect context-actions");
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnMoreMenu));
        builder.AddMarkupContent(9, "<span class=\"mi\">more_vert</span>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "tk-data-table__seekmore");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "style", "display:flex;");
        builder.AddMarkupContent(14, "<div class=\"tk-static-text\">Page Size: </div>");
        // The select is bound to the PageSize property, so both reading and writing go through the
        // view-model variable rather than a local field. ValueExpression is supplied because
        // InputBase-derived inputs require it.
        builder.OpenComponent<InputSelect<int>>(15);
        builder.AddComponentParameter(16, "Value", PageSize);
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<int>(this, new Action<int>(value => PageSize = value)));
        builder.AddComponentParameter(18, "ValueExpression", (Expression<Func<int>>)(() => PageSize));
        builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            // The option list always contains the current page size, so the select can show it
            // even when it is not a preset.
            foreach (var size in GetOptionPageSizes())
            {
                optionsBuilder.OpenElement(0, "option");
                optionsBuilder.AddAttribute(1, "value", size);
                optionsBuilder.AddContent(2, size);
                optionsBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "style", "display:flex;");

        // RenderPagingButton numbers its frames from 0 on every call, so each call sits in its own
        // region to keep sequence numbers unique for diffing.
        builder.OpenRegion(22);
        // First and back are disabled on page 0, since Page < 1 there.
        RenderPagingButton(builder, FullBack, true, DisableWhenSeekerPageLessThan1(), "first_page");
        builder.CloseRegion();

        builder.OpenRegion(23);
        RenderPagingButton(builder, Back, true, DisableWhenSeekerPageLessThan1(), "chevron_left");
        builder.CloseRegion();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "tk-static-text");
        builder.AddAttribute(26, "style", "justify-content:center;white-space: nowrap; overflow: hidden;text-overflow: ellipsis;");
        builder.AddContent(27, PageInfoText());
        builder.CloseElement();

        builder.OpenRegion(28);
        // Next and last are disabled once Page reaches the view model's vSeekerPageCount - 1; with
        // a page count of 0 or 1 they are always disabled.
        RenderPagingButton(builder, Forward, false, DisableWhenSeekerPageAtEnd(), "chevron_right", "ViewModelRoot.VM_Variables.vSeekerPage>=ViewModelRoot.VM_Variables.vSeekerPageCount-1");
        builder.CloseRegion();

        builder.OpenRegion(29);
        RenderPagingButton(builder, FullForward, false, DisableWhenSeekerPageAtEnd(), "last_page");
        builder.CloseRegion();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds a tk-fab wrapper around a native button, and the real disabled state goes on the
    /// inner button. Blazor omits a boolean attribute whose value is false, so an enabled button
    /// carries no disabled attribute. ng-disabled is written only when a string is passed.
    /// </summary>
    void RenderPagingButton(RenderTreeBuilder builder, Action onClick, bool ariaDisabled, bool disabled, string icon, string ngDisabled = null)
    {
        builder.OpenElement(0, "tk-fab");
        builder.AddAttribute(1, "size", "small");
        builder.AddAttribute(2, "variant", "text");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        if (ngDisabled != null)
            builder.AddAttribute(4, "ng-disabled", ngDisabled);
        builder.AddAttribute(5, "class", "ng-isolate-scope n-tk-fab");
        builder.AddAttribute(6, "aria-hidden", "false");
        builder.AddAttribute(7, "aria-disabled", ariaDisabled ? "true" : "false");
        builder.AddAttribute(8, "style", "--mdc-ripple-color: rgb(0, 0, 0)");
        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "type", "button");
        builder.AddAttribute(11, "class", "n-tk-fab__button mdc-ripple-surface n-tk-fab__button--text n-tk-fab__button--extrasmall mdc-ripple-upgraded");
        builder.AddAttribute(12, "disabled", disabled);
        builder.AddAttribute(13, "aria-label");
        builder.AddMarkupContent(14, $"<tk-icon class=\"n-tk-icon\" aria-hidden=\"true\">{icon}</tk-icon>");
        builder.CloseElement();
        builder.CloseElement();
    }

    async Task ClickOnMoreMenu(MouseEventArgs e)
    {
        // The menu is raised for the owner of the grid's data holder, 50 pixels above the pointer.
        var theclicked = OwningDataGrid.DataHolder.Owner;
        NorviRenBlazorApp.BringUpContextMenu(theclicked, e.PageX, e.PageY - 50, MenuType.MoreMenu);
    }

    private string PageInfoText()
    {
        // PageSize 50, Page 2 and TotalCount 120 give start 50*2+1=101 and end min(150,120)=120,
        // so the text is "101-120 of 120". A positive total with a zero page size or a negative
        // page yields an empty string.
        if (TotalCount > 0 && PageSize > 0 && Page >= 0)
        {
            var page_index_start = PageSize * (Page) + 1;
            var page_index_end = Math.Min(page_index_start + PageSize - 1, TotalCount);
            return $"{page_index_start}-{page_index_end} of {TotalCount}";
        }
        else if (TotalCount == 0)
        {
            return "No results";
        }
        return "";
    }

    private int GetPageCount()
    {
        // An unreadable or non-numeric count becomes 0. DisableWhenSeekerPageAtEnd then tests Page
        // >= -1, which disables forward and last.
        var vPageCount = ViewClient.GetVMVariableValue("vSeekerPageCount", Invalidate);
        var converted = int.TryParse(vPageCount, out var page_count_value);
        if (converted)
        {
            return page_count_value;
        }
        return 0;
    }

    int PageSize
    {
        get
        {
            // Returns 0 when the variable cannot be parsed, which makes PageInfoText fall through
            // and keeps the current size out of the option list.
            var vPageSize = ViewClient.GetVMVariableValue("vSeekerPageLength", Invalidate);
            var converted = int.TryParse(vPageSize, out var page_size_value);
            if (converted)
            {
                return page_size_value;
            }
            return 0;
        }
        set
        {
            ViewClient.SetVMVariableValue("vSeekerPageLength", value);
        }
    }

    private void Invalidate()
    {
        // The variable callback may arrive outside the renderer's context, so the render is
        // dispatched through InvokeAsync.
        InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }

    List<int> GetOptionPageSizes()
    {
        var listPageSize = new List<int>();
        // PageSize is read once here, because each read queries the view model again.
        var pageSize = PageSize;
        listPageSize.Add(50);
        listPageSize.Add(100);
        listPageSize.Add(200);
        listPageSize.Add(500);
        // A size of 75 is not a preset, so it is added and the list is sorted to 50, 75, 100, 200,
        // 500.
        if (pageSize > 0 && listPageSize.Contains(pageSize) == false)
        {
            listPageSize.Add(pageSize);
            listPageSize.Sort();
        }
        return listPageSize;
    }

    bool DisableWhenSeekerPageLessThan1() => Page < 1;
    /// <summary>
    /// With a page count of 5 the pages run 0 to 4, so page 4 gives 4 &gt;= 4 and disables forward
    /// and last.
    /// </summary>
    bool DisableWhenSeekerPageAtEnd() => Page >= GetPageCount() - 1;

    /// <summary>
    /// Each move is delegated to a named global server action; the new page comes back as a
    /// parameter.
    /// </summary>
    void Forward()
        => ViewClient.CallServerAction("GLOBAL", "__SM_FORWARD", false);
    void FullForward()
        => ViewClient.CallServerAction("GLOBAL", "__SM_FULLFORWARD", false);

    void FullBack()
        => ViewClient.CallServerAction("GLOBAL", "__SM_FULLBACK", false);

    void Back()
        => ViewClient.CallServerAction("GLOBAL", "__SM_BACK", false);

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        StateHasChanged();
    }
}
