/*
 * Shows a panel listing the client's validation messages, grouped as errors, warnings and
 * information, while the client's ShowErrorsAndWarningsList flag is set. Each render filters the
 * client's list by type, and a click on the overlay clears the flag. After each render while the
 * panel is shown, it measures its inner wrapper through JavaScript and requests another render
 * when the size has changed. Client notifications about actions and screen size also trigger
 * renders through Invalidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
namespace NorviRen.Components.WebAssembly;

public class ViewModelValidationListPopUp : ComponentBase
{
    [CascadingParameter(Name = "ViewClient")]
    public IViewClient ViewClient { get; set; }

    [Inject] private IJSRuntime IJSRuntime { get; set; } = null;
    private double _width;
    private double _height;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (ViewClient == null || !ViewClient.ShowErrorsAndWarningsList)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "md-panel-outer-wrapper ng-scope md-panel-is-showing");
        builder.AddAttribute(2, "style", "z-index: 80;display:flex;flex-direction:column; justify-content:flex-end;align-items:flex-start;");
        // Clicks on the panel's content bubble up to this handler too, since nothing below stops
        // propagation, so any click inside the overlay closes the list.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => ClickOutside(e)));

        builder.OpenElement(4, "div");
        // Built the same way as the id passed to getBoundingClientRectNorviRen, so the two must
        // stay in step for the measurement to target this wrapper.
        builder.AddAttribute(5, "id", "TheErrorPopUpList" + this.GetHashCode());
        builder.AddAttribute(6, "class", "md-panel-inner-wrapper");
        builder.AddAttribute(7, "style", "z-index: 81;margin-bottom:10px;margin-left:220px;");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "md-panel n-tk-constraints-panel");
        builder.AddAttribute(10, "tabindex", "-1");
        builder.AddAttribute(11, "style");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "n-tk-constraints");
        builder.AddAttribute(14, "role", "dialog");
        builder.AddAttribute(15, "aria-label", "Validation errors");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "n-tk-constraints__wrapper");
        // Types appear in the fixed order from GetTheTypes, and a type with no messages is skipped
        // entirely, heading included.
        foreach (var errorType in GetTheTypes())
        {
            if (Get(errorType.Item1).Count() == 0)
                continue;

            builder.OpenElement(18, "div");
            // The type key serves both as a CSS modifier class and as the icon text, while Item2
            // is the visible heading.
            builder.AddAttribute(19, "class", "n-tk-constraints__item " + errorType.Item1);

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "n-tk-constraints__title");
            builder.OpenElement(22, "tk-icon");
            builder.AddAttribute(23, "class", "ng-isolate-scope n-tk-icon");
            builder.AddAttribute(24, "aria-hidden", "true");
            builder.AddContent(25, errorType.Item1);
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n                    ");
            builder.AddContent(27, errorType.Item2);
            builder.CloseElement();
            builder.AddMarkupContent(28, "\r\n                  ");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "n-tk-constraints__list");
            foreach (var error in Get(errorType.Item1))
            {
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "n-tk-constraints__message");
                builder.AddMarkupContent(33, "<tk-icon class=\"ng-isolate-scope n-tk-icon\" aria-hidden=\"true\">radio_button_checked</tk-icon>\r\n                        ");
                builder.AddContent(34, error.Text);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private double GetTop()
    {
        // With ScreenH 800 and a measured height of 120, the result is 800 - 130 = 670; a panel
        // taller than the screen clamps to 0. GetLeft does the same with the width.
        return Math.Round(Math.Max(0, ViewClient.ScreenH - (_height + 10)));
    }

    private double GetLeft()
    {
        return Math.Round(Math.Max(0, ViewClient.ScreenW - (_width + 10)));
    }

    /// <summary>
    /// Calls the JS function getBoundingClientRectNorviRen, which must be defined on the page. A
    /// null result becomes an empty rect with zero dimensions.
    /// </summary>
    public async Task<BoundingClientRect> GetBoundingClientRect()
    {
        var result = await IJSRuntime.InvokeAsync<BoundingClientRect>("getBoundingClientRectNorviRen", "TheErrorPopUpList" + this.GetHashCode());
        if (result == null)
            return new BoundingClientRect();

        return result;
    }

    /// <summary>
    /// If the stored size is 0 by 0 and the measurement is 300 by 120, the new size is stored and
    /// one more render is queued. On the next pass the measurement matches the stored non-zero
    /// size, so no further render is requested.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (ViewClient != null)
        {
            if (ViewClient.ShowErrorsAndWarningsList)
            {
                var bounds = await GetBoundingClientRect();
                if (!(bounds.Width == _width && bounds.Height == _height) ||
                   (_height == 0 && _width == 0))
                {
                    _width = bounds.Width;
                    _height = bounds.Height;
                    Invalidate();
                }
            }
        }
    }

    /// <summary>
    /// Item1 is the value matched against IDataError.Type and Item2 is the heading; messages with
    /// any other Type value are never listed.
    /// </summary>
    private Tuple<string, string>[] GetTheTypes()
    {
        return new[]
        {
            new Tuple<string, string>("error", "Error"),
            new Tuple<string, string>("warning", "Warning"),
            new Tuple<string, string>("info", "Information")
        };
    }

    private void ClickOutside(MouseEventArgs e)
    {
        ViewClient.ShowErrorsAndWarningsList = false;
    }
    /// <summary>
    /// Uses an exact, case-sensitive comparison; the render calls this twice per type, once to test
    /// for emptiness and once to list, each time walking the client's whole list.
    /// </summary>
    private IEnumerable<IDataError> Get(string type)
    {
        var result = new List<IDataError>();
        foreach (var error in ViewClient.GetErrorsAndWarnings())
        {
            if (error.Type == type)
                result.Add(error);
        }

        return result;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (ViewClient != null)
        {
            StateHasChanged();
            ViewClient.SubscribeToLeftSideActions("ErrorsAndWarnings" + this.GetHashCode(), () =>
            {
                Invalidate();
            });
            // Screen-size notifications call Invalidate directly, so they go through the same
            // counter-based render queue.
            ViewClient.SubscribeToScreenDimensions(Invalidate);
        }
    }

    private int _invalidatecursor = 0;

    /// <summary>
    /// Each call increments the counter and queues a render that returns early if a later call has
    /// incremented it again first.
    /// </summary>
    public void Invalidate()
    {
        _invalidatecursor++;
        var valueWhenThisWasCalled = _invalidatecursor;
        InvokeAsync(() =>
        {
            if (_invalidatecursor > valueWhenThisWasCalled) return;
            StateHasChanged();
        });
    }
}
