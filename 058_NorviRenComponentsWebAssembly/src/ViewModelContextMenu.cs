/*
 * Renders a context menu as a full-screen overlay, with a panel placed at the coordinates in
 * ContextMenuStartParams that lists each submenu group's actions as buttons. Clicking or
 * right-clicking the overlay, or running an action, calls Close. Close tells the injected app
 * through ContextMenuHasClosed and then clears the parameter, so the next render emits nothing.
 * Invalidate lets the view-model side request a re-render from outside the component.
 */
using System;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

public class ViewModelContextMenu : ComponentBase, IDisposable
{
  int _invalidatecursor = 0;

  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
// The menu exists only while parameters with at least one group are present, so setting
// ContextMenuStartParams to null in Close hides it on the next render.
if (ContextMenuStartParams!=null&&ContextMenuStartParams.SortedSubMenuGroups.Count>0)
{
__builder.OpenElement(0, "div");
__builder.AddAttribute(1, "class", "md-panel-outer-wrapper md-panel-is-showing");
__builder.AddAttribute(2, "style", " z-index: 80;");
__builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => ClickOutside(e)));
__builder.AddAttribute(4, "oncontextmenu", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => ClickOutside(e)));
// Suppresses the browser's own context menu, so a right-click on the overlay only closes this
// menu.
__builder.AddEventPreventDefaultAttribute(5, "oncontextmenu", true);
__builder.AddAttribute(6, "b-9th27rk3az");
__builder.OpenElement(7, "div");
__builder.AddAttribute(8, "class", "md-panel-inner-wrapper");
__builder.AddAttribute(9, "style", GetContextMenuPlacementStyle());
__builder.AddAttribute(10, "b-9th27rk3az");
__builder.OpenElement(11, "div");
__builder.AddAttribute(12, "class", "md-panel tk-context-menu _md-panel-animate-enter");
__builder.AddAttribute(13, "tabindex", "-1");
__builder.AddAttribute(14, "b-9th27rk3az");
__builder.OpenElement(15, "div");
__builder.AddAttribute(16, "class", "tk-context-menu__content");
__builder.AddAttribute(17, "b-9th27rk3az");
foreach (var s in ContextMenuStartParams.SortedSubMenuGroups)
{
// Each group is preceded by an empty span that acts as the visual group separator.
__builder.AddMarkupContent(18, "<span class=\"tk-context-menu__group\" b-9th27rk3az></span>");
        foreach (var oneaction in s.Actions())
        {
            // When the app's GlobalHideActionOnDisable is set, disabled actions are left out
            // entirely; otherwise they are rendered with the disabled attribute.
            if(!NorviRenBlazorApp.GlobalHideActionOnDisable||oneaction.Enable)
            {
__builder.OpenElement(19, "button");
__builder.AddAttribute(20, "type", "button");
__builder.AddAttribute(21, "class", "tk-context-menu__button ripple-effect  " + oneaction.GetActionDisableAndDesignedClass());
// The Ctrl key state of the click is passed to the action, and the menu closes once the action has
// run.
__builder.AddAttribute(22, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => ExecuteAction(oneaction,e.CtrlKey)));
__builder.AddAttribute(23, "disabled", !oneaction.Enable);
__builder.AddAttribute(24, "title", oneaction.Presentation);
__builder.AddAttribute(25, "b-9th27rk3az");
            if(!string.IsNullOrEmpty(oneaction.HintWhenEnabled))
            {
__builder.OpenElement(26, "md-tooltip");
__builder.AddAttribute(27, "md-direction", "right");
__builder.AddAttribute(28, "b-9th27rk3az");
__builder.AddContent(29, oneaction.HintWhenEnabled);
__builder.CloseElement();
            }
__builder.AddContent(30, oneaction.Presentation);
__builder.CloseElement();
            }
        }
    }
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
  }

  [Inject]INorviRenBlazorApp NorviRenBlazorApp { get; set; }=null;
  [Parameter] public IContextMenuStartParams ContextMenuStartParams { get; set; }

    /// <summary>
    /// A re-render is forced only when a menu is being opened; a null parameter needs nothing more,
    /// because the render tree is already empty.
    /// </summary>
    protected override void OnParametersSet()
  {
    base.OnParametersSet();
    if (ContextMenuStartParams!=null)
      this.StateHasChanged();
  }

  private string GetContextMenuPlacementStyle()
  {
    // Produces the inline position. For example, XPos 120 and YPos 40 give "z-index: 81; top:
    // 40px; left: 120px;". The z-index of 81 keeps the panel above the overlay's 80.
    return $@"z-index: 81; top: {ContextMenuStartParams.YPos}px; left: {ContextMenuStartParams.XPos}px;";
  }

  private void ClickOutside(MouseEventArgs e)
  {
    this.Close();
  }

  void Ignore()
  {
  }
  private void ExecuteAction(IVMLeftSideAction action,bool wasctrl)
  {
    action.ExecuteAction(wasctrl);
    this.Close();
  }
  /// <summary>
  /// The app is notified before the parameter is cleared, and StateHasChanged then removes the
  /// markup.
  /// </summary>
  private void Close()
  {
    NorviRenBlazorApp.ContextMenuHasClosed();
    ContextMenuStartParams = null;
    this.StateHasChanged();
  }

  public void Dispose()
  {
  }
  /// <summary>
  /// Each call bumps the counter and captures its new value. The queued callback renders only if no
  /// later call has bumped the counter by the time it runs. For example, if two calls happen before
  /// either callback runs, the counter is 2 and only the second callback renders.
  /// </summary>
  public void Invalidate()
  {
    _invalidatecursor++;
    var valueWhenThisWasCalled = _invalidatecursor;
    InvokeAsync(() =>
    {
      if (_invalidatecursor > valueWhenThisWasCalled)
        return;
      StateHasChanged();
    });
  }
}
