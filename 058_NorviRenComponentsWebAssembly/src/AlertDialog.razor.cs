/*
 * Renders a modal confirmation dialog from the supplied alert parameters and reports the user's
 * choice to the injected application service. Nothing is drawn while AlertParams is null, so a
 * parent shows the dialog by setting it. Either button handler passes the choice and the same
 * parameters object to AlertHasClosed. It then clears AlertParams and re-renders, so the next
 * render returns early and the dialog disappears.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components.Web;
namespace NorviRen.Components.WebAssembly;

public class AlertDialog : ComponentBase, IDisposable
{   
    [Inject] NavigationManager NavigationManager { get; set; } = null;
    [Inject] private INorviRenBlazorApp NorviRenBlazorApp { get; set; }=null;
    [Parameter] public IAlertParams AlertParams { get; set; }

    /// <summary>
    /// Added as a value-less attribute to each element built in code, and the same literal is
    /// written inside the raw markup strings, so a change has to be made in all of them together or
    /// the elements will carry different attributes.
    /// </summary>
    private const string ScopeAttribute = "b-hsxyrhk673";

    /// <summary>
    /// Sequence numbers are tied to source positions and rise in order so the renderer can diff
    /// successive renders; gaps left by the conditional cancel block are fine, but reusing or
    /// reordering numbers is not.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      if (AlertParams == null)
        return;

      builder.AddMarkupContent(0, "<div class=\"md-scroll-mask\" aria-hidden=\"true\" b-hsxyrhk673><div class=\"md-scroll-mask-bar\" b-hsxyrhk673></div></div>\r\n  ");

      builder.OpenElement(1, "div");
      builder.AddAttribute(2, "class", "md-dialog-container ");
      builder.AddAttribute(3, "tabindex", "-1");
      builder.AddAttribute(4, "style", "top: 0px; height: 551px;");
      builder.AddAttribute(5, ScopeAttribute);
      builder.AddMarkupContent(6, "<div class=\"md-dialog-focus-trap\" tabindex=\"0\" b-hsxyrhk673></div>\r\n    ");

      builder.OpenElement(7, "md-dialog");
      builder.AddAttribute(8, "md-theme", "default");
      builder.AddAttribute(9, "aria-label", AlertParams.AreYouSureQuestion);
      builder.AddAttribute(10, "class", "_md md-default-theme md-transition-in");
      builder.AddAttribute(11, "role", "alertdialog");
      builder.AddAttribute(12, "tabindex", "-1");
      // Must equal the id given to md-dialog-content below, which is what links the dialog to its
      // describing text.
      builder.AddAttribute(13, "aria-describedby", "dialogContent_76");
      builder.AddAttribute(14, "style");
      builder.AddAttribute(15, ScopeAttribute);

      builder.OpenElement(16, "md-dialog-content");
      builder.AddAttribute(17, "class", "md-dialog-content");
      builder.AddAttribute(18, "role", "document");
      builder.AddAttribute(19, "tabindex", "-1");
      builder.AddAttribute(20, "id", "dialogContent_76");
      builder.AddAttribute(21, ScopeAttribute);
      builder.OpenElement(22, "p");
      builder.AddAttribute(23, ScopeAttribute);
      builder.AddContent(24, AlertParams.AreYouSureQuestion);
      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(25, "\r\n      ");

      builder.OpenElement(26, "md-dialog-actions");
      builder.AddAttribute(27, ScopeAttribute);
      builder.OpenElement(28, "div");
      builder.AddAttribute(29, "class", "tk-modal__actions");
      builder.AddAttribute(30, ScopeAttribute);
      // With ThereIsNoCancel set, only the confirm button is emitted, so the user can only
      // acknowledge and the service can only ever receive true.
      if (!AlertParams.ThereIsNoCancel)
      {
        builder.OpenElement(31, "button");
        builder.AddAttribute(32, "class", "tk-button__native narrow outlined md-primary md-cancel-button md-button md-default-theme md-ink-ripple");
        builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAlert));
        builder.AddAttribute(34, "aria-hidden", "true");
        builder.AddAttribute(35, ScopeAttribute);
        builder.AddContent(36, AlertParams.AreYouSureCancelVerb);
        builder.CloseElement();
      }
      builder.OpenElement(37, "button");
      builder.AddAttribute(38, "class", "tk-button__native narrow outlined success md-primary md-confirm-button md-button md-ink-ripple md-default-theme");
      builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OkAlert));
      builder.AddAttribute(40, ScopeAttribute);
      builder.AddContent(41, AlertParams.AreYouSureExecuteVerb);
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();

      builder.CloseElement();
      builder.AddMarkupContent(42, "\r\n    <div class=\"md-dialog-focus-trap\" tabindex=\"0\" b-hsxyrhk673></div>");
      builder.CloseElement();
    }
    
    protected override async void OnParametersSet()
    {
      base.OnParametersSet();
      if (AlertParams!=null)
      {
        StateHasChanged();
      }
    }

    
    /// <summary>
    /// Reports false before clearing AlertParams, because the service must receive the parameters
    /// object the dialog is about to drop; the re-render that follows then draws nothing.
    /// </summary>
    private void CancelAlert()
    {
      NorviRenBlazorApp.AlertHasClosed(false, AlertParams);
      AlertParams = null;
      StateHasChanged();
    }

    /// <summary>
    /// Same sequence as CancelAlert, but reports true for a confirmation.
    /// </summary>
    private void OkAlert()
    {
      NorviRenBlazorApp.AlertHasClosed(true, AlertParams);
      AlertParams = null;
      StateHasChanged();
    }

    #region IDisposable Support

    public void Dispose()
    {
    }

    #endregion
}
