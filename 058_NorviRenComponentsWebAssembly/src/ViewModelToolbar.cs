/*
 * Renders the toolbar for the cascaded view client when the client reports that it uses one. The
 * toolbar holds a dropdown per named submenu group, the top-level action buttons, and a separate
 * list of state actions. At most one dropdown is open at a time: it is tracked in _theExpanded and
 * toggled by clicking the group's link. OnParametersSet subscribes Invalidate to the client's
 * "Toolbar" actions, so action changes re-render the toolbar, and Invalidate drops renders that a
 * later call has superseded.
 */
using System;
using System.Linq.Expressions;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

public class ViewModelToolbar : ComponentBase, IDisposable
{
  int _invalidatecursor = 0;

  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
// Nothing is rendered without a view client, or when the client does not use the toolbar.
if (ViewClient!=null &&ViewClient.GetUsesTheToolbar())
{
__builder.OpenElement(0, "div");
__builder.AddAttribute(1, "id", "contentToolbar");
__builder.AddAttribute(2, "b-i7x74hufru");
__builder.OpenElement(3, "div");
__builder.AddAttribute(4, "class", "toolbar__container");
__builder.AddAttribute(5, "b-i7x74hufru");
__builder.OpenElement(6, "ul");
__builder.AddAttribute(7, "class", "toolbar__list");
__builder.AddAttribute(8, "b-i7x74hufru");
          foreach (var submenugroup in ViewClient.ActionSubMenuGroupsToolbar())
          {
            // Groups with an empty presentation or with no actions get no dropdown.
            if(submenugroup.GroupPresentation!="" && submenugroup.Actions().Count>0)
            {
__builder.OpenElement(9, "li");
// GetIsOpen appends " open" only for the currently expanded group, which is how the dropdown is
// shown.
__builder.AddAttribute(10, "class", "toolbar__item " + GetIsOpen(submenugroup));
__builder.AddAttribute(11, "b-i7x74hufru");
__builder.OpenElement(12, "a");
__builder.AddAttribute(13, "data-toggle", "dropdown");
__builder.AddAttribute(14, "class", "toolbar__link ripple-effect");
__builder.AddAttribute(15, "aria-expanded", "false");
// Clicking the group link toggles its dropdown through Toggle, which re-renders via Invalidate.
__builder.AddAttribute(16, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => this.Toggle(e,submenugroup)));
__builder.AddAttribute(17, "b-i7x74hufru");
__builder.OpenElement(18, "span");
__builder.AddAttribute(19, "class", "tk-sidebar__group-name");
__builder.AddAttribute(20, "b-i7x74hufru");
__builder.AddContent(21, submenugroup.GroupPresentation);
__builder.CloseElement();
__builder.AddMarkupContent(22, "\r\n                ");
__builder.AddMarkupContent(23, "<span class=\"mi\" b-i7x74hufru>arrow_drop_down</span>");
__builder.CloseElement();
__builder.AddMarkupContent(24, "\r\n              ");
__builder.OpenElement(25, "ul");
__builder.AddAttribute(26, "class", "dropdown__menu toolbar");
__builder.AddAttribute(27, "b-i7x74hufru");
                  foreach (var oneaction in submenugroup.Actions())
                  {
__builder.OpenElement(28, "li");
__builder.AddAttribute(29, "class", "dropdown__item");
// The ng-repeat and ng-if attributes are emitted as literal DOM attributes. Button order is simply
// the order Actions() returns.
__builder.AddAttribute(30, "ng-repeat", "oneaction in submenugroup.ActionList.Actions | orderBy: 'ActionSortKey'");
__builder.AddAttribute(31, "b-i7x74hufru");
__builder.OpenElement(32, "button");
__builder.AddAttribute(33, "type", "button");
__builder.AddAttribute(34, "class", "toolbar-drop__button ripple-effect " + oneaction.GetActionDisableAndDesignedClass());
// Each button runs its action directly, passing whether Ctrl was held; the dropdown stays as it
// is.
__builder.AddAttribute(35, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => oneaction.ExecuteAction(e.CtrlKey)));
// Unlike the context menu, disabled actions are always rendered here, only with the disabled
// attribute.
__builder.AddAttribute(36, "disabled", !oneaction.Enable);
__builder.AddAttribute(37, "title", oneaction.Presentation);
__builder.AddAttribute(38, "b-i7x74hufru");
                    if(!string.IsNullOrEmpty(oneaction.HintWhenEnabled))
                    {
__builder.OpenElement(39, "md-tooltip");
__builder.AddAttribute(40, "ng-if", "oneaction.HintWhenEnabled");
__builder.AddAttribute(41, "md-direction", "right");
__builder.AddAttribute(42, "b-i7x74hufru");
__builder.AddContent(43, oneaction.HintWhenEnabled);
__builder.CloseElement();
                    }
__builder.AddContent(44, oneaction.Presentation);
__builder.CloseElement();
__builder.CloseElement();
                  }
__builder.CloseElement();
__builder.CloseElement();
            }
          }

          // Top-level actions become plain toolbar buttons inside the same list as the dropdowns,
          // placed after them.
          foreach (var oneaction in ViewClient.ActionListTopLevelToolbar())
          {
__builder.OpenElement(45, "li");
__builder.AddAttribute(46, "class", "toolbar__item");
__builder.AddAttribute(47, "ng-repeat", "oneaction in ViewData.ActionListTopLevelToolbar() | orderBy: 'ActionSortKey'");
__builder.AddAttribute(48, "b-i7x74hufru");
__builder.OpenElement(49, "button");
__builder.AddAttribute(50, "type", "button");
__builder.AddAttribute(51, "class", "tk-toolbar__button ripple-effect " + oneaction.GetActionDisableAndDesignedClass());
__builder.AddAttribute(52, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => oneaction.ExecuteAction(e.CtrlKey)));
__builder.AddAttribute(53, "disabled", !oneaction.Enable);
__builder.AddAttribute(54, "title", oneaction.Presentation);
__builder.AddAttribute(55, "b-i7x74hufru");
            if(!string.IsNullOrEmpty(oneaction.HintWhenEnabled))
            {
__builder.OpenElement(56, "md-tooltip");
__builder.AddAttribute(57, "ng-if", "oneaction.HintWhenEnabled");
__builder.AddAttribute(58, "md-direction", "right");
__builder.AddAttribute(59, "b-i7x74hufru");
__builder.AddContent(60, oneaction.HintWhenEnabled);
__builder.CloseElement();
            }
__builder.AddContent(61, oneaction.Presentation);
__builder.CloseElement();
__builder.CloseElement();
          }
__builder.CloseElement();
__builder.AddMarkupContent(62, "\r\n\r\n      ");
__builder.OpenElement(63, "ul");
__builder.AddAttribute(64, "class", "vmactions__list");
__builder.AddAttribute(65, "b-i7x74hufru");
          // State actions form their own list. They take their CSS class from oneaction.Class and
          // render no title or tooltip.
          foreach (var oneaction in ViewClient.StateActions())
          {
__builder.OpenElement(66, "li");
__builder.AddAttribute(67, "class", "vmactions__item");
__builder.AddAttribute(68, "b-i7x74hufru");
__builder.OpenElement(69, "button");
__builder.AddAttribute(70, "type", "button");
__builder.AddAttribute(71, "class", "tk-state-action ripple-effect " + oneaction.Class);
__builder.AddAttribute(72, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, e => oneaction.ExecuteAction(e.CtrlKey)));
__builder.AddAttribute(73, "disabled", !oneaction.Enable);
__builder.AddAttribute(74, "b-i7x74hufru");
__builder.AddContent(75, oneaction.Presentation);
__builder.CloseElement();
__builder.CloseElement();
          }
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
}
  }

  [Inject]INorviRenBlazorApp NorviRenBlazorApp { get; set; }=null;
  [CascadingParameter(Name="ViewClient")] public IViewClient ViewClient { get; set; }


  /// <summary>
  /// _theExpanded is compared by reference, and null means no dropdown is open.
  /// </summary>
  IVMLeftSideActionGroup _theExpanded;
  void Toggle(object args, IVMLeftSideActionGroup submenugroup)
  {
    // For example, clicking group A opens A. Clicking B then opens B and closes A, because only
    // one reference is kept. Clicking B again closes everything.
    if(_theExpanded==submenugroup)
    {
      _theExpanded=null;
    }
    else
      _theExpanded=submenugroup;
    Invalidate();
  }
  string GetIsOpen(IVMLeftSideActionGroup submenugroup)
  {
    if(submenugroup==_theExpanded )
      return " open";
    else
      return "";
  }

  protected override void OnParametersSet()
  {
    base.OnParametersSet();
    if (ViewClient != null)
    {
      // Registers Invalidate under "Toolbar" each time parameters are set with a client, so
      // changes to the toolbar actions re-render this component.
      ViewClient.SubscribeToLeftSideActions("Toolbar",Invalidate);
    }
  }

  public void Dispose()
  {
  }
  /// <summary>
  /// Each call bumps the counter, and the queued render runs only if no later call has advanced the
  /// counter before it executes.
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
