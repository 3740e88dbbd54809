/*
 * Shows a compact card counting the cascaded client's errors and warnings, and clicking it sets
 * the client's ShowErrorsAndWarningsList flag to open the detailed list. It renders nothing when
 * there is no client or the list is empty. It re-renders through Invalidate when the client
 * signals a change.
 */
using System.Linq;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace NorviRen.Components.WebAssembly;

public class ViewModelValidationCard : ComponentBase
{
    [CascadingParameter(Name = "ViewClient")]
    public IViewClient ViewClient { get; set; }

    [Parameter]
    public bool AsFloated{ get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (ViewClient == null || ViewClient.GetErrorsAndWarnings().Count() == 0)
            return;

        builder.OpenElement(0, "tk-validation-card");
        builder.AddAttribute(1, "id", "validationMessageWrapper");
        builder.AddAttribute(2, "class", GetStyle());
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowErrorAndWarnings));
        builder.AddAttribute(4, "context", "controller.validationCardCssClass");
        builder.AddAttribute(5, "aria-hidden", "true");

        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "type", "button");
        builder.AddAttribute(8, "ng-click", "$ctrl.onClick({$event})");
        builder.AddAttribute(9, "class", "validation-card__wrapper mdc-ripple-surface mdc-ripple-upgraded error");
        builder.AddAttribute(10, "style", "--mdc-ripple-color: rgb(0, 0, 0)");
        builder.AddMarkupContent(11, "<tk-icon class=\"n-tk-icon\" aria-hidden=\"true\">warning_amber</tk-icon>\r\n    ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "validation-card__content");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "validation-card__title");
        builder.AddContent(16, GetCardTitle());
        builder.CloseElement();
        // The floated card leaves out the subtitle, and GetStyle adds the floated class in the
        // same case.
        if (!AsFloated)
        {
            builder.AddMarkupContent(17, "<div class=\"validation-card__subtitle \">click to see details</div>");
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private string GetStyle()
    {
      if (AsFloated)
        return "validation-card floated";
      return "validation-card";
    }
    /// <summary>
    /// One entry gives "One issue" and three give "3 issues"; zero never reaches here because
    /// rendering stops when the list is empty.
    /// </summary>
    private string GetCardTitle()
    {
      int c = ViewClient.GetErrorsAndWarnings().Count();
        if (c == 1)
            return "One issue";
        return $"{c} issues";
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (ViewClient != null)
        {
            StateHasChanged();
            // The key is made per instance by appending the hash code, unlike the sidebar menu's
            // fixed key.
            ViewClient.SubscribeToLeftSideActions("ErrorsAndWarnings" + this.GetHashCode(), () =>
            {
                Invalidate();
            });
        }
    }
    /// <summary>
    /// Only sets the client's flag; the popup component reads it on its next render to decide
    /// whether to show the list.
    /// </summary>
    private void ShowErrorAndWarnings()
    {
        ViewClient.ShowErrorsAndWarningsList = true;
    }
    private int _invalidatecursor = 0;

    /// <summary>
    /// Queues a render that is dropped when a newer call has incremented the counter before it
    /// runs.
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
