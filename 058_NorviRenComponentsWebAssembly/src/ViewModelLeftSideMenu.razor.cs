/*
 * Builds the side panel for the cascaded view client: optional state-action buttons, then grouped
 * and sub-grouped action buttons, and a docked validation card. When the sidebar is closed or
 * hidden, the card is rendered floating instead, and the validation popup is appended on every
 * render. Buttons forward clicks to their action together with whether Ctrl was held. The
 * component re-renders through Invalidate when the view client signals a change to the left-side
 * actions.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace NorviRen.Components.WebAssembly;

public class ViewModelLeftSideMenu: ComponentBase
{
    [CascadingParameter(Name = "ViewClient")]
    public IViewClient ViewClient { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sidebar needs a client with at least one action and a sidebar that is visible and
        // not hidden; if it is visible and unhidden but ActionsNotEmpty is false, neither the
        // docked nor the floating card is rendered.
        if (ViewClient != null && ViewClient.ActionsNotEmpty)
        {
            if (ViewClient.IsSidebarVisible && !ViewClient.HideSidebar)
            {
                builder.OpenElement(0, "aside");
                builder.AddAttribute(1, "id", "sidebar");
                builder.AddAttribute(2, "class", "tk-sidebar onscreen ");

                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "tk-sidebar__header");
                builder.OpenElement(5, "Button");
                builder.AddAttribute(6, "class", "tk-sidebar__close ripple-effect");
                builder.AddAttribute(7, "type", "button");
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SideBarCloseClick));
                builder.AddMarkupContent(9, "<i class=\"mi\">close</i>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(10, "\r\n      ");

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "tk-sidebar__content");
                // State actions are listed here only when the view does not use the toolbar.
                if (ViewClient != null && !ViewClient.GetUsesTheToolbar())
                {
                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "tk-sidebar__state-actions ");
                    foreach (var stateAction in ViewClient.StateActions())
                    {
                        // Each closure captures its own action, so every button runs the action it
                        // was built for.
                        var action = stateAction;
                        builder.OpenElement(15, "Button");
                        builder.AddAttribute(16, "type", "button");
                        builder.AddAttribute(17, "class", "tk-state-action ripple-effect  " + action.Class);
                        builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => action.ExecuteAction(e.CtrlKey)));
                        builder.AddAttribute(19, "disabled", IsDisabled(action));
                        builder.AddContent(20, action.Presentation);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                if (ViewClient != null)
                {
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "tk-sidebar__list");
                    foreach (var group in ViewClient.GetSortedActionGroups())
                    {
                        // A group header is drawn only for a group with a caption and content, but
                        // the group's container div with its GroupId is written for every group,
                        // so untitled or empty groups still leave an empty wrapper.
                        if (!string.IsNullOrEmpty(group.GroupPresentation) && group.NotEmpty)
                        {
                            builder.OpenElement(23, "button");
                            builder.AddAttribute(24, "type", "button");
                            builder.AddAttribute(25, "class", "tk-sidebar__group-header");
                            builder.AddAttribute(26, "title", group.GroupPresentation);
                            builder.OpenElement(27, "span");
                            builder.AddAttribute(28, "class", "tk-sidebar__group-name");
                            builder.AddContent(29, group.GroupPresentation);
                            builder.CloseElement();
                            builder.AddMarkupContent(30, "\r\n                  ");
                            builder.AddMarkupContent(31, "<span class=\"mi\">arrow_drop_down</span>");
                            builder.CloseElement();
                        }

                        builder.OpenElement(32, "div");
                        builder.AddAttribute(33, "id", group.GroupId);
                        builder.AddAttribute(34, "class", "tk-sidebar__group");
                        foreach (var subGroup in group.GetSortedSubMenuGroups())
                        {
                            // Same rule one level down: a sub-group header needs a caption and
                            // content, while its container div is always written.
                            if (!string.IsNullOrEmpty(subGroup.GroupPresentation) && subGroup.NotEmpty)
                            {
                                builder.OpenElement(35, "button");
                                builder.AddAttribute(36, "type", "button");
                                builder.AddAttribute(37, "class", "tk-sidebar__subgroup-header");
                                builder.OpenElement(38, "span");
                                builder.AddContent(39, subGroup.GroupPresentation);
                                builder.CloseElement();
                                builder.CloseElement();
                            }

                            builder.OpenElement(40, "div");
                            builder.AddAttribute(41, "id", subGroup.GroupId);
                            builder.AddAttribute(42, "class", "tk-sidebar__subgroup");
                            foreach (var subAction in subGroup.Actions())
                            {
                                var action = subAction;
                                builder.OpenElement(43, "button");
                                builder.AddAttribute(44, "type", "button");
                                // The CSS classes come from the action itself, and disabled
                                // mirrors Enable through IsDisabled, so the browser raises no
                                // click for a disabled action.
                                builder.AddAttribute(45, "class", "tk-sidebar__item ripple-effect " + action.GetActionDisableAndDesignedClass());
                                builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => action.ExecuteAction(e.CtrlKey)));
                                builder.AddAttribute(47, "disabled", IsDisabled(action));
                                builder.AddAttribute(48, "title", action.Presentation);
                                // The tooltip depends only on the hint text being present and is
                                // not tied to Enable.
                                if (!string.IsNullOrEmpty(action.HintWhenEnabled))
                                {
                                    builder.OpenElement(49, "md-tooltip");
                                    builder.AddAttribute(50, "md-direction", "right");
                                    builder.AddContent(51, action.HintWhenEnabled);
                                    builder.CloseElement();
                                }
                                builder.AddContent(52, action.Presentation);
                                builder.CloseElement();
                            }
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(53, "\r\n\r\n      ");

                builder.OpenComponent<ViewModelValidationCard>(54);
                builder.AddComponentParameter(55, "AsFloated", false);
                builder.CloseComponent();

                builder.CloseElement();
            }
        }

        // This check does not look at ActionsNotEmpty, so a client with no actions still gets the
        // floating card while its sidebar is off.
        if (ViewClient != null && (!ViewClient.IsSidebarVisible || ViewClient.HideSidebar))
        {
            builder.OpenComponent<ViewModelValidationCard>(56);
            builder.AddComponentParameter(57, "AsFloated", true);
            builder.CloseComponent();
        }

        // The popup decides for itself whether to draw, based on the client's
        // ShowErrorsAndWarningsList flag.
        builder.OpenComponent<ViewModelValidationListPopUp>(58);
        builder.CloseComponent();
    }

    /// <summary>
    /// Runs on every parameter update: it forces a render and registers, under a fixed key, a
    /// callback that calls Invalidate when the client signals a change.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (ViewClient != null)
        {
            StateHasChanged();
            ViewClient.SubscribeToLeftSideActions("LeftSideStateActions", () =>
            {
                Invalidate();
            });
        }
    }

    /// <summary>
    /// Only clears the flag; the callback is bound with this component as receiver, so Blazor
    /// re-renders it after the handler, and that render takes the floating-card branch.
    /// </summary>
    private void SideBarCloseClick()
    {
        ViewClient.IsSidebarVisible = false;
    }

    private int _invalidatecursor = 0;

    /// <summary>
    /// Each call increments the counter and queues a render on the renderer's dispatcher. If
    /// another call has incremented the counter before the queued work runs, that work returns
    /// without rendering. For example, calls 1, 2 and 3 made before any of them runs leave only the
    /// third to render.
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

    /// <summary>
    /// Returns the inverse of action.Enable, which becomes the button's disabled attribute.
    /// </summary>
    private bool IsDisabled(IVMLeftSideAction action)
    {
        if (action.Enable)
        {
            return false;
        }

        return true;
    }
}
