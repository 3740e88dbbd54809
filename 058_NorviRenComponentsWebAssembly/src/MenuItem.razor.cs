/*
 * Renders one node of an XML menu tree as a list item with a link. Each child element is rendered
 * as another MenuItem one level deeper, with this item as its Parent. OnParametersSet sorts the
 * element into one of three kinds. A "divider" element renders nothing. An element with a
 * "glaction" attribute is an action node, and the injected app decides whether it is visible or
 * enabled and runs it. Any other element is a submenu. Open state is just a CSS class string that
 * click toggles, and CloseRecurse walks up the Parent chain to close every ancestor; only an item
 * given a MainMenuOwner tells that owner to close the other items.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorviRen.Components.WebAssembly;

public class MenuItem : ComponentBase
{
	[Parameter] 
    public XElement XElement { get; set; } = null!;
	[Parameter] 
    public int Level { get; set; } = 0;
	[Parameter] 
    public MenuItem? Parent { get; set; } = null;
	[Parameter] 
    public MainMenu? MainMenuOwner { get; set; } = null;

	[Inject]
    private INorviRenBlazorApp NorviRenBlazorApp{ get; set; } = null!;
    [Inject] 
    private NavigationManager NavigationManager { get; set; }= null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IsVisible())
        {
            if (!IsDivider)
            {
                builder.OpenElement(0, "li");
                // For example, a closed top-level submenu gets "navbar__item dropdown " because a
                // null _Open concatenates as an empty string.
                builder.AddAttribute(1, "class", _ItemType + " " + _DropDown + " " + _Open);
                builder.OpenElement(2, "a");
                builder.AddAttribute(3, "href", "#");
                // Prevents the default action so the "#" href does not change the URL; the click
                // callback below does the work.
                builder.AddEventPreventDefaultAttribute(4, "onclick", true);
                builder.AddAttribute(5, "class", _ClassOfLink + " ripple-effect");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, click));
                // Blazor leaves out the attribute entirely when the value is false.
                builder.AddAttribute(7, "disabled", IsDisabled());
                builder.AddAttribute(8, "style", "z-index:15;");
                builder.AddContent(9, Presentation);
                // Only submenus get the caret; action nodes are leaves.
                if (!IsActionNode)
                    builder.AddMarkupContent(10, "<span class=\"mi caret\">arrow_drop_down</span>");
                builder.CloseElement();
                if (!IsActionNode)
                {
                    // The nested list is always emitted for a submenu; opening only changes the
                    // li's class.
                    builder.OpenElement(11, "ul");
                    builder.AddAttribute(12, "class", "dropdown__menu " + _nested + "\r\n            ");
                    // Every child element becomes a MenuItem, including dividers, which then
                    // render nothing.
                    foreach (var childElement in XElement.Elements())
                    {
                        builder.OpenComponent<MenuItem>(13);
                        builder.AddComponentParameter(14, "XElement", childElement);
                        builder.AddComponentParameter(15, "Level", GetNextLevel());
                        builder.AddComponentParameter(16, "Parent", this);
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }
    }
    
    private bool IsDisabled()
    {
        // Items without an action are never disabled.
        if (String.IsNullOrEmpty(ActionToExecute))
            return false;
        return !NorviRenBlazorApp.GlobalActionIsEnabled(ActionToExecute);
    }

    private bool IsVisible()
    {
        // With no action name, only non-action nodes show. A "glaction" attribute with an empty
        // value therefore hides the item.
        if (String.IsNullOrEmpty(ActionToExecute))
            return !IsActionNode;
        return NorviRenBlazorApp.GlobalActionIsVisible(ActionToExecute);
    }

    private string? _DropDown => IsActionNode ? "" : "dropdown";
    /// <summary>
    /// Null or "" means closed, and "open" means open. This value is also emitted as a CSS class.
    /// </summary>
    private string? _Open { get; set; }
    private string? _nested => Level > 0 ? "dropdown--nested" : "";
	private string? _ClassOfLink => Level > 0 ? "dropdown__link" : "navbar__link";
	private string? _ItemType => Level == 0 ? "navbar__item" : "dropdown__item";
    public bool IsActionNode { get; set; }
    public bool IsDivider { get; set; }
    private string? ActionToExecute { get; set; }
    private string? Presentation { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // With no element, the fields keep their defaults and the item renders as an empty
        // submenu.
        if (XElement != null)
        {
            if (XElement.Name == "divider")
            {
                IsActionNode = false;
                IsDivider = true;
            }
            else
            {
                var presAttribute = XElement.Attribute("presentation");
                if (presAttribute != null)
                    Presentation = presAttribute.Value;

                // Resets to false before the attribute check, so an item whose new element lacks
                // "glaction" renders as a submenu.
                IsActionNode = false;
                var attribute = XElement.Attribute("glaction");
                if (attribute != null)
                {
                    IsActionNode = true;
                    ActionToExecute = attribute.Value;
                }
            }
        }
    }

    int GetNextLevel()
    {
        return Level + 1;
    }

    /// <summary>
    /// Clears this item's open class, then recurses up the Parent chain so every ancestor closes
    /// too. Each level calls StateHasChanged, so each one re-renders itself.
    /// </summary>
    public void CloseRecurse()
    {
        _Open = "";
        if (Parent != null)
            Parent.CloseRecurse();
        if (MainMenuOwner != null)
        {
            MainMenuOwner.CloseOthers(this);
            MainMenuOwner.IsExpanded = false;
        }

        StateHasChanged();
    }

    /// <summary>
    /// A click on an open item closes it and its ancestors; otherwise it opens and the owner closes
    /// siblings. Action nodes then close the whole chain before running the action, unless the app
    /// reports the action disabled.
    /// </summary>
    private async Task<bool> click(MouseEventArgs args)
    {
        if (_Open == "open")
            CloseRecurse();
        else
        {
            _Open = "open";
            if (MainMenuOwner != null)
                MainMenuOwner.CloseOthers(this);
        }
        // For an action node, the open toggle above is undone at once by CloseRecurse, so the menu
        // collapses before the action runs.
        if (IsActionNode)
        {
            CloseRecurse();
            if (!IsDisabled())
                NorviRenBlazorApp.ExecuteGLobalMenuAction(ActionToExecute, NavigationManager,args.ClientX,args.ClientY,args.CtrlKey);
        }

        return true;
    }
}
