/*
 * Shows a snackbar with a message and an optional icon for about one second, then reports it
 * closed and hides it. A parameter update with non-null params starts a timer. When the timer
 * expires, the component passes the current parameters to NotificationHasClosed, clears them and
 * queues a render that draws nothing.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;
namespace NorviRen.Components.WebAssembly;

public class ViewModelNotification : ComponentBase
{
  [Parameter] public INotificationParams NotificationParams { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    if (NotificationParams == null)
      return;

    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "md-panel-outer-wrapper md-panel-is-showing");
    builder.AddAttribute(2, "style", "pointer-events: none; z-index: 80;");

    builder.OpenElement(3, "div");
    builder.AddAttribute(4, "class", "md-panel-inner-wrapper");
    builder.AddAttribute(5, "style", "z-index: 81; transform: translateX(-50%); bottom: 50px; left: 50%;");

    builder.OpenElement(6, "div");
    builder.AddAttribute(7, "class", "md-panel n-tk-snackbar n-tk-snackbar--hidden-add n-tk-snackbar--visible-remove n-tk-snackbar--hidden n-tk-snackbar--hidden-add-active n-tk-snackbar--visible-remove-active");
    builder.AddAttribute(8, "tabindex", "-1");
    builder.AddAttribute(9, "style", "pointer-events: all; transition: all 10.6s linear 0s;");

    builder.OpenElement(10, "tk-snackbar");
    // The message is also placed as an attribute on the tk-snackbar element, besides being the
    // label text below.
    builder.AddAttribute(11, "notification", NotificationParams.Message);

    builder.OpenElement(12, "div");
    builder.AddAttribute(13, "class", "n-tk-snackbar__surface");

    builder.OpenElement(14, "div");
    builder.AddAttribute(15, "class", "n-tk-snackbar__label ");
    builder.AddAttribute(16, "role", "status");
    builder.AddAttribute(17, "aria-live", "polite");
    // The icon element is left out when Icon is null or empty, leaving only the message.
    if (!string.IsNullOrEmpty(NotificationParams.Icon))
    {
      builder.OpenElement(18, "tk-icon");
      builder.AddAttribute(19, "class", "n-tk-icon");
      builder.AddAttribute(20, "aria-hidden", "true");
      builder.AddContent(21, NotificationParams.Icon);
      builder.CloseElement();
    }
    builder.AddContent(22, NotificationParams.Message);
    builder.CloseElement();

    builder.CloseElement();
    builder.CloseElement();
    builder.CloseElement();
    builder.CloseElement();
    builder.CloseElement();
  }

  protected override void OnParametersSet()
  {
    base.OnParametersSet();
    if (NotificationParams != null)
    {
      StateHasChanged();
      // Not awaited: each parameter update starts another timer, and whichever expires first
      // closes the notification that is current at that moment.
      StartTimerAsync();
    }
  }

  /// <summary>
  /// After the 1000 ms wait it rechecks NotificationParams, so a timer that expires after the
  /// notification has been cleared does nothing.
  /// </summary>
  public async void StartTimerAsync()
  {
    StateHasChanged();
    await Task.Delay(1000);
    if (NotificationParams != null)
    {
      NorviRenBlazorApp.NotificationHasClosed(NotificationParams);
      NotificationParams = null;
      Invalidate();
    }
  }

  private int _invalidatecursor = 0;

  /// <summary>
  /// Each call increments the counter and queues a render that is skipped if a later call has
  /// incremented it again before it runs.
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

  [Inject] private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;
}
