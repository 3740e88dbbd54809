using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using System;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NorviRen.Components.WebAssembly;

public class Routes : ComponentBase
{
    [Inject] 
    private INorviRenBlazorApp NorviRenBlazorApp { get; set; }=null!;
    [Inject] 
    private NavigationManager NavigationManager { get; set; }= null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddComponentParameter(1, "AppAssembly", typeof(MD).Assembly);
        // The handler takes no NavigationContext and has an empty body, so navigation continues
        // unchanged.
        builder.AddComponentParameter(2, "OnNavigateAsync", EventCallback.Factory.Create<NavigationContext>(this, OnBeforeNav));
        builder.AddAttribute(3, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
        {
            foundBuilder.OpenComponent<RouteView>(4);
            foundBuilder.AddComponentParameter(5, "RouteData", routeData);
            foundBuilder.AddComponentParameter(6, "DefaultLayout", typeof(NorviRenMainLayout));
            foundBuilder.CloseComponent();
        }));
        builder.AddAttribute(7, "NotFound", (RenderFragment)(notFoundBuilder =>
        {
            notFoundBuilder.OpenComponent<LayoutView>(8);
            notFoundBuilder.AddComponentParameter(9, "Layout", typeof(NorviRenMainLayout));
            notFoundBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(11, "p");
                contentBuilder.AddContent(12, " NOT FOUND!!!!!++ ");
                contentBuilder.AddContent(13, NavigationManager.BaseUri);
                contentBuilder.AddContent(14, " OS: ");
                contentBuilder.AddContent(15, RuntimeInformation.OSDescription);
                contentBuilder.AddContent(16, " , ");
                contentBuilder.AddContent(17, NavigationManager.Uri);
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(18, "\r\n      ");
                // The cast to MarkupString inserts the text as raw HTML rather than escaping it,
                // which is why GetSalvageNav encodes the URI itself.
                contentBuilder.AddContent(19, (MarkupString)GetSalvageNav(NavigationManager.Uri));
            }));
            notFoundBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
    
    public async void OnBeforeNav()
	{
	}
	
	private string GetSalvageNav(string uri)
    {
        // This is a case-insensitive match, so ".../Account/Login" also triggers it. The
        // navigation happens during rendering, and the method then goes on to build its message
        // text.
        if (uri.ToLower().Contains("account/login"))
        {
            Console.WriteLine("2. Nav to appl/AccountLogin/$null$");
            NavigationManager.NavigateTo("appl/AccountLogin/$null$", false, false);
        }

        if (uri.Contains("https://0.0.0.0"))
        {
            var newuri = WebUtility.HtmlEncode(uri.Replace("https://0.0.0.0", NorviRenBlazorApp.GetServerUrl()));
            return $"<a href='{newuri}'>YOur base is 0.0.0.0 so I helped you a bit to get to {newuri}</a>";
        }
        else
            return "Not sure what this is " + WebUtility.HtmlEncode(uri);
    }

    /// <summary>
    /// Joins each route value as "key=value, ", keeping the trailing separator. For example, {id=5}
    /// gives "id=5, ", and no values give "".
    /// </summary>
    private string GetRouteDataAsString(RouteData routedat)
    {
        string cs = "";
        foreach (var cv in routedat.RouteValues)
        {
            cs = cs + cv.Key + "=" + cv.Value.ToString() + ", ";
        }

        return cs;
    }
}
