/*
 * Application layout that renders any pending overlay, then the main menu, then the page body and
 * Blazor's error banner. In OnParametersSet it hands the app callbacks for modals, alerts, context
 * menus, notifications, position requests, new tabs and clipboard work. Each overlay callback
 * stores its parameters and queues a re-render. It also links to JavaScript: it passes its own
 * sizes to the app, registers itself for viewport callbacks and starts a timer loop. JavaScript
 * then calls back into the JSInvokable methods.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace NorviRen.Components.WebAssembly;

public class NorviRenMainLayout : LayoutComponentBase, IAsyncDisposable
{
	[Inject] 
    private IJSRuntime IJSRuntime { get; set; }= null!;
	[Inject]
    private INorviRenBlazorApp NorviRenBlazorApp{ get; set; } = null!;
    
    private IModalStartParams? CurrentModalStartParams { get; set; }
    private IViewClient? InvokingViewClient { get; set; }
    private IAlertParams? CurrentAlertStartParams { get; set; }
    private IContextMenuStartParams? CurrentContextMenuStartParams { get; set; }
    private INotificationParams? NotificationParams { get; set; }
    /// <summary>
    /// Set to true after the first failed geolocation call, so later position requests do nothing
    /// until the component is created again.
    /// </summary>
    private bool _failedPosition = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each overlay renders only while its parameter object is non-null. The order in the
        // markup is modal, alert, context menu, then notification.
        if (CurrentModalStartParams != null)
        {
            builder.OpenComponent<ViewModelModalAndPopup>(0);
            builder.AddComponentParameter(1, "ModalStartParams", CurrentModalStartParams);
            // The view client was captured when the modal was requested, not at render time.
            builder.AddComponentParameter(2, "InvokingViewClient", InvokingViewClient);
            builder.CloseComponent();
        }
        if (CurrentAlertStartParams != null)
        {
            builder.OpenComponent<AlertDialog>(3);
            builder.AddComponentParameter(4, "AlertParams", CurrentAlertStartParams);
            builder.CloseComponent();
        }
        if (CurrentContextMenuStartParams != null)
        {
            builder.OpenComponent<ViewModelContextMenu>(5);
            builder.AddComponentParameter(6, "ContextMenuStartParams", CurrentContextMenuStartParams);
            builder.CloseComponent();
        }
        if (NotificationParams != null)
        {
            builder.OpenComponent<ViewModelNotification>(7);
            builder.AddComponentParameter(8, "NotificationParams", NotificationParams);
            builder.CloseComponent();
        }
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "id", "globalNavWrapper");
        builder.OpenComponent<MainMenu>(11);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "id", "globalContentWrapper");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "name", "NorviRenBlazorApp");
        builder.AddContent(17, Body);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(18, "\r\n\r\n");
        builder.AddMarkupContent(19, "<div id=\"blazor-error-ui\">\r\n  An unhandled error has occurred.\r\n  <a href class=\"reload\">Reload</a>\r\n  <a class=\"dismiss\">🗙</a></div>");
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Runs on every parameter update, not just once. RegisterResizeListener below is not
        // awaited, so this returns before the JavaScript setup has finished.
        NorviRenBlazorApp.SubscribeToOpenModal(CallbackToOpenModal);
        NorviRenBlazorApp.SubscribeToOpenAlert(CallbackToOpenAlert);
        NorviRenBlazorApp.SubscribeToBringUpContextMeny(CallbackToOpenContextMenu);
        NorviRenBlazorApp.SubscribeToNotification(CallbackToNotification);
        NorviRenBlazorApp.SubscribeToPositionRequest(FullfillPositionRequest);
        NorviRenBlazorApp.CallbackWhenClientWantsNewTab(OpenANewTabForUrl);
        NorviRenBlazorApp.InstallCallbackForClipbookAdd(AddToClipbook);
        NorviRenBlazorApp.InstallCallbackForExcelPluginActionTakeFromClip(PossibleExcelPluginActionNorviRenTakeFromClip);
        RegisterResizeListener();
    }

    private void CallbackToNotification(INotificationParams param)
    {
        NotificationParams = param;
		// The app may raise this callback outside the renderer's dispatcher, so StateHasChanged is
		// marshalled through InvokeAsync.
		InvokeAsync(()=> StateHasChanged());		
    }

    private void CallbackToOpenContextMenu(IContextMenuStartParams param)
    {
        CurrentContextMenuStartParams = param;
        InvokeAsync(()=> StateHasChanged());
    }

    private void CallbackToOpenAlert(IAlertParams param)
    {
        CurrentAlertStartParams = param;
        InvokeAsync(()=> StateHasChanged());
    }

    private void CallbackToOpenModal(IModalStartParams msp)
    {
        CurrentModalStartParams = msp;
        // Records which view opened the modal, so the modal can be given it as its invoker.
        InvokingViewClient = NorviRenBlazorApp.GetCurrentViewClient();
		InvokeAsync(()=> StateHasChanged());
    }
    
    /// <summary>
    /// async void, so the try/catch below is the only thing stopping a JavaScript error from
    /// escaping. A null view client is ignored.
    /// </summary>
    private async void FullfillPositionRequest(IViewClient viewclient)
    {
        if(viewclient !=null)
        {
            if(!_failedPosition)
            {
                try
                {
                    var res = await IJSRuntime.InvokeAsync<double[]>("window.getCurrentPositionNorviRen", null);
                    // Index 0 is stored as longitude and index 1 as latitude. A result with fewer
                    // than two values is ignored.
                    if(res.Length > 1)
                    {
                        viewclient.SetVMVariableValue("vClientLongitude", res[0]);
                        viewclient.SetVMVariableValue("vClientLatitude", res[1]);
                    }
                }
                catch(Exception e)
                {
                    Console.WriteLine("Failed to get Position (will not try until refresh):" + e.Message);
                    _failedPosition=true;
                }
            }       
        }
    }
	
    private void PossibleExcelPluginActionNorviRenTakeFromClip(IViewClient viewclient)
    {
        // Fire-and-forget: the returned task is neither awaited nor observed.
        IJSRuntime.InvokeAsync<Task>("window.PossibleExcelPluginActionNorviRenTakeFromClip", null);
    }
    
    private void OpenANewTabForUrl(string url)
    {
        
        // Calls window.open(url, "_blank") in the browser.
        IJSRuntime.InvokeVoidAsync("open", url, "_blank");
    }

    private void AddToClipbook(IViewClient viewclient)
    {
        //gets the variablevalue vClipbookData from the avm object and set the script property clipbook to the value -which will overwrite system clipbook
        string result =viewclient.GetVMVariableValue("vClipbookData");

        // An empty value does nothing. After copying, the variable is cleared, so a repeated
        // callback does not copy the same data again.
        if(!string.IsNullOrEmpty(result))
        {
            IJSRuntime.InvokeVoidAsync("window.CopyToClipbookNorviRen",result);
            NorviRenBlazorApp.BringUpNotification("Added to clipboard", "content_copy");
            viewclient.SetVMVariableValue("vClipbookData", "");
        }

    }    

    public async Task RegisterResizeListener()
    {
        // Sends the current size to the app once, before registering the callback, so the app
        // knows the dimensions before the first resize event.
        BrowserDimension dim = await IJSRuntime.InvokeAsync<BrowserDimension>("window.getDimensions", null);
		await OnResize(dim.Width,dim.Height);

		// The DotNetObjectReference lets the script call this instance's JSInvokable methods. That
		// includes OnResize, OnShortcutKey and OnTimeout.
		await IJSRuntime.InvokeVoidAsync("window.registerViewportChangeCallback", DotNetObjectReference.Create(this));
		await IJSRuntime.InvokeVoidAsync("window.SetupTimeoutTimerToCheckIn1Minute"); 
    }

    [JSInvokable]
    public async Task OnResize(int width, int height)
    {
		NorviRenBlazorApp.ScreenDimensionsUpdated(width, height); 
    }

    [JSInvokable]
    public async Task OnShortcutKey(string theShortcut)
    {
        // Calls the script with an empty string first, then passes the shortcut to the app.
        await IJSRuntime.InvokeVoidAsync("setElementFocusNorviRen", "");
		
		NorviRenBlazorApp.HandleShortcutKey(theShortcut);
    }
	
    [JSInvokable]
    public async Task OnTimeout()
    {
		NorviRenBlazorApp.OneMinuteHasPassedCheckTimeout();
		// Re-arms the JavaScript timer after each timeout, so the loop started in
		// RegisterResizeListener keeps going. The call is not awaited.
		IJSRuntime.InvokeVoidAsync("window.SetupTimeoutTimerToCheckIn1Minute"); 
    }
	
    public async ValueTask DisposeAsync()
    {
        // Any failure while unregistering is swallowed, so disposal never throws.
        try
        {
            await IJSRuntime.InvokeVoidAsync("window.unRegisterViewportChangeCallback", null);
        }
        catch
        {

        }
    }
}
