/*
 * Maps the root URL and "appl/{ViewName}/{Id}" to a model-driven view. Whenever the parameters
 * name another view or object, it fetches the view's meta description and view client from the
 * injected app and makes that client the app's current one. Until a client arrives it shows a
 * loading text; afterwards the client is cascaded as "ViewClient" to the toolbar, side menu and
 * view UI. Disposal closes the client and clears the app's current one if it is still this client.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// The model-driven page that Routes finds: "appl/{ViewName}/{Id}" shows one view of the app
/// (Index when no view is named). It fetches the view's description and its view client from the
/// app, makes it the current view and cascades it to the toolbar, side menu and layout.
/// </summary>
[Route("/")]
[Route("/appl/{ViewName}/{Id}")]
public class MD : ComponentBase, IDisposable
{
    [Parameter] public string? ViewName { get; set; }
    [Parameter] public string? Id { get; set; }

    [Inject] private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    private IViewClient? _viewClient;
    private XDocument? _metaDescription;
    private string? _shownName;
    private string? _shownId;

    protected override async Task OnParametersSetAsync()
    {
        // The "/" route sets neither parameter, so it resolves to name "Index" and id "$null$",
        // the same pair as an empty view URL.
        var name = string.IsNullOrEmpty(ViewName) ? "Index" : ViewName;
        var id = string.IsNullOrEmpty(Id) ? "$null$" : Id;
        // Blazor calls this on every parent render; an unchanged name and id keep the loaded view.
        // The pair is recorded before the awaits, so a repeat call during the fetch also returns
        // here.
        if (name == _shownName && id == _shownId)
            return;
        _shownName = name;
        _shownId = id;
        var meta = await NorviRenBlazorApp.GetMetaInfoForViewModel(name);
        var viewClient = await NorviRenBlazorApp.GetViewClientForViewModel(name, id);
        // An earlier client is closed only when the app hands back a different instance; the same
        // instance stays open.
        if (_viewClient != null && _viewClient != viewClient)
            _viewClient.Closed();
        _metaDescription = meta;
        _viewClient = viewClient;
        NorviRenBlazorApp.SetCurrentViewClient(viewClient, NavigationManager);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Null until the first fetch completes.
        if (_viewClient == null)
        {
            builder.OpenElement(0, "div");
            builder.AddContent(1, "Loading...");
            builder.CloseElement();
            return;
        }
        builder.OpenComponent<CascadingValue<IViewClient>>(2);
        builder.AddComponentParameter(3, "Name", "ViewClient");
        builder.AddComponentParameter(4, "Value", _viewClient);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<ViewModelToolbar>(6);
            content.CloseComponent();
            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "tk-view");
            content.OpenComponent<ViewModelLeftSideMenu>(9);
            content.CloseComponent();
            content.OpenElement(10, "div");
            content.AddAttribute(11, "id", "vmSection");
            content.AddAttribute(12, "class", "tk-view__content");
            content.OpenComponent<ViewModelRazorUI>(13);
            content.AddComponentParameter(14, "MetaDescription", _metaDescription);
            content.AddComponentParameter(15, "RenderPaus", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    public void Dispose()
    {
        if (_viewClient != null)
        {
            _viewClient.Closed();
            // Cleared only while still current, so a client that another view has since made
            // current stays set.
            if (NorviRenBlazorApp.GetCurrentViewClient() == _viewClient)
                NorviRenBlazorApp.SetCurrentViewClient(null, null);
        }
    }
}
