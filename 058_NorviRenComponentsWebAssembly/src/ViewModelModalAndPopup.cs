/*
 * Shows a view model as either a modal dialog or a popup. When ModalStartParams names a view or
 * object id different from the last one loaded, OnParametersSet fetches that view's metadata and
 * view client from the app. It then renders ViewModelRazorUI inside the dialog and cascades the
 * view client under the name "ViewClient". Modals get a header with close and optional
 * open-in-new-tab buttons, plus OK and Cancel buttons. Popups have none of these and close on a
 * click outside the dialog surface. Each way of closing reports to ModalHasClosed whether it
 * counts as OK, and Dispose closes the loaded view client.
 */
using System;
using System.Linq.Expressions;
using System.Text.Json;
using System.Xml.Linq;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace NorviRen.Components.WebAssembly;

public class ViewModelModalAndPopup : ComponentBase, IDisposable
{
  int _invalidatecursor = 0;

  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
// The view client is cascaded by name, so nested components that bind to "ViewClient", such as the
// toolbar, receive this modal's client.
__builder.OpenComponent<CascadingValue<IViewClient>>(0);
__builder.AddComponentParameter(1, "Name", "ViewClient");
__builder.AddComponentParameter(2, "Value", ViewClient);
__builder.AddComponentParameter(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
 // ViewClient is assigned only after awaits in OnParametersSet, so early renders produce an empty
 // cascade until loading finishes.
 if (ViewClient!=null &&ModalStartParams!=null ) { 
__builder2.OpenElement(4, "div");
__builder2.AddAttribute(5, "class", "md-dialog-container ");
__builder2.AddAttribute(6, "tabindex", "-1");
__builder2.AddAttribute(7, "style", "top: 0px; height: 100vh;");
// The backdrop handles ClickOutside, while the surface below it handles ClickInside. A click on
// the surface fires ClickInside first and then bubbles to the backdrop, where the fresh timestamp
// makes ClickOutside ignore it.
__builder2.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClickOutside));
__builder2.AddAttribute(9, "b-dqvgpg68n6");
__builder2.OpenElement(10, "md-dialog");
__builder2.AddAttribute(11, "md-theme", "default");
__builder2.AddAttribute(12, "aria-label", "Dialog");
__builder2.AddAttribute(13, "class", "_md md-default-theme md-transition-in");
__builder2.AddAttribute(14, "tabindex", "-1");
__builder2.AddAttribute(15, "style", GetStyleAndPosition());
__builder2.AddAttribute(16, "b-dqvgpg68n6");
__builder2.OpenElement(17, "div");
__builder2.AddAttribute(18, "class", "tk-modal__surface lg");
__builder2.AddAttribute(19, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClickInside));
__builder2.AddAttribute(20, "b-dqvgpg68n6");
    if (!ModalStartParams.IsPopUp)
    {
__builder2.OpenElement(21, "div");
__builder2.AddAttribute(22, "class", "tk-modal__header");
__builder2.AddAttribute(23, "b-dqvgpg68n6");
      // The open-in-new-tab button appears only when the app enables
      // GlobalModalOfferOpenStandalone.
      if (NorviRenBlazorApp.GlobalModalOfferOpenStandalone)
      {
__builder2.OpenElement(24, "button");
__builder2.AddAttribute(25, "class", "tk-button__native flat fab ripple-effect");
__builder2.AddAttribute(26, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ModalOpenStandAlone));
__builder2.AddAttribute(27, "b-dqvgpg68n6");
__builder2.AddMarkupContent(28, "<i class=\"mi\" b-dqvgpg68n6>open_in_new</i>");
__builder2.CloseElement();
      }
__builder2.OpenElement(29, "button");
__builder2.AddAttribute(30, "type", "button");
__builder2.AddAttribute(31, "class", "tk-button__native flat fab ripple-effect");
__builder2.AddAttribute(32, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CancelModal));
__builder2.AddAttribute(33, "b-dqvgpg68n6");
__builder2.AddMarkupContent(34, "<i class=\"mi\" b-dqvgpg68n6>close</i>");
__builder2.CloseElement();
__builder2.CloseElement();
    }
__builder2.OpenElement(35, "md-dialog-content");
__builder2.AddAttribute(36, "class", "md-dialog-content");
__builder2.AddAttribute(37, "role", "document");
__builder2.AddAttribute(38, "tabindex", "-1");
__builder2.AddAttribute(39, "b-dqvgpg68n6");
__builder2.OpenElement(40, "div");
__builder2.AddAttribute(41, "id", "contentWrapper");
__builder2.AddAttribute(42, "class", "tk-modal__content modal");
__builder2.AddAttribute(43, "b-dqvgpg68n6");
__builder2.OpenElement(44, "div");
__builder2.AddAttribute(45, "id", "viewmodelWrapper");
__builder2.AddAttribute(46, "class", "tk-modal__content modal");
__builder2.AddAttribute(47, "b-dqvgpg68n6");
__builder2.OpenComponent<ViewModelRazorUI>(48);
__builder2.AddComponentParameter(49, "MetaDescription", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Xml.Linq.XDocument>(MetaDescription));
__builder2.CloseComponent();
__builder2.CloseElement();
__builder2.CloseElement();
__builder2.CloseElement();
      if (!ModalStartParams.IsPopUp)
      {
__builder2.OpenElement(50, "div");
__builder2.AddAttribute(51, "class", "tk-modal__buttons");
__builder2.AddAttribute(52, "b-dqvgpg68n6");
__builder2.OpenElement(53, "div");
__builder2.AddAttribute(54, "class", "tk-modal__actions");
__builder2.AddAttribute(55, "b-dqvgpg68n6");
          // Cancel is shown only while the view is dirty. Its disabled state also comes from
          // GetIsDirty, so whenever it is shown it is enabled.
          if (ViewClient.GetIsDirty())
          {
__builder2.OpenElement(56, "button");
__builder2.AddAttribute(57, "class", "tk-button__native narrow outlined danger ripple-effect ");
__builder2.AddAttribute(58, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CancelModal));
__builder2.AddAttribute(59, "disabled", !GetIsModalCancelEnabled());
__builder2.AddAttribute(60, "aria-hidden", "true");
__builder2.AddAttribute(61, "b-dqvgpg68n6");
__builder2.AddContent(62, "Cancel");
__builder2.CloseElement();
          }
__builder2.OpenElement(63, "button");
__builder2.AddAttribute(64, "class", "tk-button__native narrow outlined success ripple-effect");
__builder2.AddAttribute(65, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OkModal));
// GetIsModalOkEnabled also registers the subscriptions that re-render this dialog when OK
// availability changes.
__builder2.AddAttribute(66, "disabled", !GetIsModalOkEnabled());
__builder2.AddAttribute(67, "b-dqvgpg68n6");
__builder2.AddContent(68, "OK");
__builder2.CloseElement();
__builder2.CloseElement();
__builder2.CloseElement();
      }
__builder2.CloseElement();
__builder2.CloseElement();
__builder2.CloseElement();
    }
}
));
__builder.CloseComponent();
  }

  [Inject]INorviRenBlazorApp NorviRenBlazorApp { get; set; }=null;
  [Parameter] public IViewClient InvokingViewClient { get; set; }
  [Inject]IJSRuntime IJSRuntime { get; set; }=null;
  [Inject]NavigationManager NavigationManager { get; set; }=null;
  /// <summary>
  /// This is received as a cascading parameter, but OnParametersSet overwrites it with the client
  /// loaded for the modal, and that client is what gets cascaded downward.
  /// </summary>
  [CascadingParameter] public IViewClient ViewClient { get; set; }
  
  /// <summary>
  /// name and id hold the last loaded view and object id, so that repeated parameter sets for the
  /// same target skip reloading.
  /// </summary>
  public string name { get; set; }
  public string id { get; set; }
  [Parameter] public XDocument MetaDescription { get; set;  } 

  #region modal handling
  [Parameter] public IModalStartParams ModalStartParams { get; set; }

  private bool GetIsModalOkEnabled()
  {
// Subscribes Invalidate to the VM_Status column and to its nested ModalOk_Enable column, so a
// status change re-renders the dialog. The view client's own GetIsModalOkEnabled gives the result.
var valueholder = ViewClient.Root().Column("VM_Status");
valueholder.SubscribeTo(()=>this.Invalidate());
var VM_StatusValue = valueholder.GetValue<IVMClassObject>();
var VM_StatusValue_ModalOk_Enableholder = VM_StatusValue.Column("ModalOk_Enable");
VM_StatusValue_ModalOk_Enableholder.SubscribeTo(()=>this.Invalidate());
// Also re-renders when the view client's "Modal" actions change.
ViewClient.SubscribeToLeftSideActions("Modal",Invalidate);
    return ViewClient.GetIsModalOkEnabled();
  }
    private bool GetIsModalCancelEnabled()
    {
      return ViewClient.GetIsDirty();
    }
    /// <summary>
    /// Cancel reports a non-OK close; the app decides what happens to the modal.
    /// </summary>
    private void CancelModal()
    {
      NorviRenBlazorApp.ModalHasClosed(false, ModalStartParams);
      this.StateHasChanged();
    }
    /// <summary>
    /// Holds the time of the last click on the dialog surface; it starts at DateTime's default, far
    /// in the past.
    /// </summary>
    private DateTime _clickinside;
    
    void ClickInside(MouseEventArgs e)
    {
      _clickinside = DateTime.Now;
    }

    private void ClickOutside(MouseEventArgs e)
    {
      // Skips clicks that bubbled up from the surface. For example, a surface click at t followed
      // by the backdrop handler at t+0.001 s returns here. A backdrop-only click at least 0.2 s
      // after the last surface click proceeds.
      if (DateTime.Now.Subtract(_clickinside).TotalSeconds<0.2)
        return;
      // Only popups close on an outside click, and they report it as OK; modals ignore backdrop
      // clicks.
      if (ModalStartParams.IsPopUp)
      {
        NorviRenBlazorApp.ModalHasClosed(true, ModalStartParams);
        this.StateHasChanged();
      }
    }

  private void OkModal()
  {
    NorviRenBlazorApp.ModalHasClosed(true, ModalStartParams);
    this.StateHasChanged();
  }

  private void ModalOpenStandAlone()
  {
    // Opens the view's full URL in a new browser tab through the JavaScript window.open function.
    var estofink = ViewClient.GetFullUrlToThis();
    
    IJSRuntime.InvokeVoidAsync("open", estofink, "_blank");
  }
  /// <summary>
  /// Because this is async void, the framework resumes rendering before the awaits finish. The
  /// explicit StateHasChanged after loading is therefore what shows the loaded view.
  /// </summary>
  protected override async void OnParametersSet()
  {
    base.OnParametersSet();
    if (ModalStartParams != null)
    {
      if (name == ModalStartParams.StartingAction.BringsUpView && id == ModalStartParams.ModalVMObjectId)
      {
        Console.WriteLine($"{nameof(ViewModelModalAndPopup)}.{nameof(OnParametersSet)} :{name},{id} skipped due to no change");
        return;
      }

      name = ModalStartParams.StartingAction.BringsUpView;
      id = ModalStartParams.ModalVMObjectId;

      MetaDescription = await NorviRenBlazorApp.GetMetaInfoForViewModel(name);
      ViewClient = await NorviRenBlazorApp.GetViewClientForViewModel(name, id); 
      // Stores the loaded client's VMId on the shared start-parameters object, where the app can
      // read it back.
      ModalStartParams.ModalVMId = ViewClient.VMId;

      StateHasChanged();
      Console.WriteLine($"{nameof(ViewModelModalAndPopup)}.{nameof(OnParametersSet)} :{name},{id} done");
    }
    else
      Console.WriteLine($"{nameof(ViewModelModalAndPopup)}.{nameof(OnParametersSet)} :{name},{id} skipped due to no change");
  }

    /// <summary>
    /// Replaces the parameters and re-renders. StateHasChanged alone does not run OnParametersSet,
    /// so this does not load a view by itself.
    /// </summary>
    private void CallbackToOpenModal(IModalStartParams msp)
    {
      ModalStartParams = msp;
      this.StateHasChanged();
    }

  #endregion
  /// <summary>
  /// Closes the loaded view client, and clears the app's current view client if it still points at
  /// this one.
  /// </summary>
  public void Dispose()
  {
    if (ViewClient != null)
    {
      Console.WriteLine(ViewClient.VMClassId+" closing due to Modal/Popup Dispose ");
      ViewClient.Closed();
      if (NorviRenBlazorApp.GetCurrentViewClient() == ViewClient)
        NorviRenBlazorApp.SetCurrentViewClient(null,null);
    }
  }
  
  /// <summary>
  /// Same pattern as the other components: a queued render is dropped when a later call has
  /// advanced the counter before it runs.
  /// </summary>
  public void Invalidate()
  {
    _invalidatecursor++;
    var valueWhenThisWasCalled = _invalidatecursor;
    InvokeAsync(() =>
    {
      if (_invalidatecursor > valueWhenThisWasCalled)
      {
        return;
      }
      StateHasChanged();
    });
  }

  private string GetStyleAndPosition()
  {
    // Explicit coordinates apply only to popups when GlobalCenteredPopUp is off. For example, XPos
    // 300 and YPos 150 give "position: absolute;left: 300px;top: 150px;transform:none;". Otherwise
    // an empty string leaves positioning to the stylesheet.
    if (ModalStartParams != null && ModalStartParams.IsPopUp&&!NorviRenBlazorApp.GlobalCenteredPopUp)
    {
      return $@"position: absolute;left: {ModalStartParams.XPos}px;top: {ModalStartParams.YPos}px;transform:none;";
    }
    return "";
  }
}
