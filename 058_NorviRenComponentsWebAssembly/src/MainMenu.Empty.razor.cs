/*
 * Renders the top navigation bar from a menu XML document and login markup, both fetched
 * asynchronously from the app service. Until the document loads, the bar shows the last load error
 * instead, which is empty before any failure. OnParametersSet subscribes to session start, global
 * actions and screen size. Session start triggers the single load in EnsureMainMenuXml, and the
 * _inEnsure counter keeps a second load from starting while one is running. Top-level entries
 * become MenuItem components that report back through CloseOthers, so only one item stays open and
 * a transparent overlay closes it on an outside click. Screen width decides desktop mode, and a
 * hidden menubar sets the CSS variable --navbar-height to zero and later restores it.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using System.Xml.Linq;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly
{

    public class MainMenu : ComponentBase, IDisposable
    {
        [Parameter]
        public string Attribute { get; set; }

        [Parameter]
        public int ReRenderInt { get; set; }

        private XDocument MainMenuXml { get; set; }

        private MarkupString LoginMarkup { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This state covers both "not loaded yet" and "load failed", so a failed load keeps
            // showing its message until a later session start reloads successfully.
            if (MainMenuXml == null)
            {
                builder.OpenElement(38, "p");
                builder.AddContent(39, _lastSeenException);
                builder.CloseElement();
                return;
            }

            if (NorviRenBlazorApp.GetCurrentViewClient()?.HideMenubar ?? false)
                return;

            // The overlay exists only while the collapsed menu is expanded or a submenu is open;
            // clicking it runs ClickOutside.
            if (IsExpanded || HasExpandedMenu)
            {
                // Transparent layer that closes open menus when clicked
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOutside));
                builder.AddAttribute(2, "style", "position:absolute;z-index:10;top:0px;width:0px;height:95%;width:95%;");
                builder.CloseElement();
            }

            builder.OpenElement(3, "nav");
            builder.AddAttribute(4, "class", "navbar " + GetStyleToSignalDesktop());
            builder.AddAttribute(5, "role", "navigation");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "navbar__header");
            builder.AddAttribute(8, "style", "height: 50px;");
            // The sidebar toggle is left out when the current view client hides the sidebar.
            if (!(NorviRenBlazorApp.GetCurrentViewClient()?.HideSidebar ?? false))
            {
                builder.OpenElement(9, "button");
                builder.AddAttribute(10, "type", "button");
                builder.AddAttribute(11, "id", "LeftMenuButton");
                builder.AddAttribute(12, "class", "navbar__toggle navbar__toggle--sidebar ripple-effect active");
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleLeftSide));
                builder.AddMarkupContent(14, "<span class=\"icon-bar\"></span>\r\n            <span class=\"icon-bar\"></span>\r\n            <span class=\"icon-bar\"></span>\r\n            ");
                builder.AddMarkupContent(15, "<span class=\"sr-only\">Toggle sidebar</span>");
                builder.CloseElement();
            }
            builder.OpenElement(16, "a");
            builder.AddAttribute(17, "class", "navbar__brand");
            builder.AddAttribute(18, "href", "appl/Index/$null$");
            builder.AddContent(19, NorviRenBlazorApp.GetApplicationName());
            builder.CloseElement();
            builder.AddMarkupContent(20, "\r\n        ");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "class", "navbar__toggle navbar__toggle--default ripple-effect");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToogleCollapse));
            builder.AddMarkupContent(25, "<span class=\"mi\">more_vert</span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(26, "\r\n\r\n      ");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "id", "MainMenuVariableHeight");
            // "in" expands the collapsed wrapper, and only on non-desktop widths.
            builder.AddAttribute(29, "class", "navbar__wrapper collapse " + GetStyleToSignalExpandWhenNotDesktop());
            builder.OpenElement(30, "ul");
            builder.AddAttribute(31, "class", "navbar__list");
            // Each root child becomes a level-0 MenuItem that holds this component as owner, so it
            // can call CloseOthers.
            foreach (XElement menuElement in MainMenuXml.Root.Elements())
            {
                builder.OpenComponent<MenuItem>(32);
                builder.AddComponentParameter(33, "XElement", menuElement);
                builder.AddComponentParameter(34, "Level", 0);
                builder.AddComponentParameter(35, "MainMenuOwner", this);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(36, "\r\n        ");
            builder.AddContent(37, LoginMarkup);
            builder.CloseElement();

            builder.CloseElement();
        }

        private async Task<MarkupString> GetLoginMarkup()
        {
            string retStr = await NorviRenBlazorApp.GetLoginMarkup();
            return (MarkupString)retStr;
        }

        private string _lastSeenException;
        private int _inEnsure = 0;
        private bool _isExpanded = false;

        /// <summary>
        /// The setter re-renders only on an actual change, so assigning the same value costs
        /// nothing.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    StateHasChanged();
                }
            }
        }

        private bool HasExpandedMenu { get; set; } = false;

        private bool IsDesktop { get; set; } = false;


        private string GetStyleToSignalExpandWhenNotDesktop()
        {
            if (IsExpanded && !IsDesktop)
            {
                return "in";
            }

            return "";
        }

        private string GetStyleToSignalDesktop()
        {
            if (IsDesktop)
            {
                return "navbar--desktop";
            }

            return "";
        }

        private void ClickOutside(MouseEventArgs e)
        {
            IsExpanded = false;
            CloseOthers(null);
        }

        private void ToogleCollapse()
        {
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// Loads only while MainMenuXml is null. LoginMarkup is assigned before the document, and a
        /// failure leaves the document null so the next session start retries. _inEnsure is
        /// decremented in finally, so it returns to zero even when a load throws.
        /// </summary>
        private async Task EnsureMainMenuXml()
        {
            if (MainMenuXml == null)
            {
                _inEnsure++;
                try
                {
                    XDocument menuXml = await NorviRenBlazorApp.GetMainMenuXml();
                    string retStr = await NorviRenBlazorApp.GetLoginMarkup();
                    LoginMarkup = (MarkupString)retStr;
                    MainMenuXml = menuXml;
                }
                catch (Exception ex)
                {
                    // The message takes the form "X inner:Y" when there is an inner exception, or
                    // "X noinner" when there is none.
                    _lastSeenException = ex.Message;
                    if (ex.InnerException != null)
                        _lastSeenException = _lastSeenException + " inner:" + ex.InnerException.Message;
                    else
                        _lastSeenException += " noinner";
                    Console.WriteLine("EnsureMainMenuXml Exception " + _lastSeenException);
                }
                finally
                {
                    _inEnsure--;
                }
            }
        }

        private MenuItem _currentlySingleOpenedMenuItem;

        /// <summary>
        /// Example: with A open, CloseOthers(B) runs A.CloseRecurse and makes B current, and a
        /// repeated call from B closes nothing. ClickOutside passes null, which closes the current
        /// item. An action node also collapses the mobile menu.
        /// </summary>
        public void CloseOthers(MenuItem wantsyoutocloseothers)
        {
            if (_currentlySingleOpenedMenuItem != wantsyoutocloseothers) // another opened
                if (_currentlySingleOpenedMenuItem != null)
                    _currentlySingleOpenedMenuItem.CloseRecurse();

            _currentlySingleOpenedMenuItem = wantsyoutocloseothers;

            if (IsExpanded && _currentlySingleOpenedMenuItem != null && _currentlySingleOpenedMenuItem.IsActionNode)
            {
                IsExpanded = false;
            }

            // an action node has closed again when it ran (MenuItem.CloseRecurse): no layer is left to take the next click
            HasExpandedMenu = _currentlySingleOpenedMenuItem != null && !_currentlySingleOpenedMenuItem.IsActionNode;

            StateHasChanged();
        }

        [Inject]
        private IJSRuntime IJSRuntime { get; set; } = null;

        [Inject]
        private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null;

        protected override async Task OnInitializedAsync()
        {
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            Console.WriteLine("MainMenu OnParametersSet " + _inEnsure.ToString());
            // While a load is in flight, this skips resubscribing and reloading.
            if (_inEnsure == 0)
            {
                // Removing the handler before adding it keeps a single session-start subscription
                // across repeated parameter sets.
                NorviRenBlazorApp.OnSessionStart -= OnSessionStartCallback;
                NorviRenBlazorApp.OnSessionStart += OnSessionStartCallback;
                OnSessionStartCallback(null, null); // we are here if active changed in a click - we need another EnsureViewClient because we got here
                NorviRenBlazorApp.GlobalActionsSubscribe(() =>
                {
                    // InvokeAsync runs the re-render on the renderer's synchronization context.
                    InvokeAsync(StateHasChanged);
                });
                NorviRenBlazorApp.MainMenuSubscribeToScreenSize(ScreenSizeCallback);
            }
        }

        private bool _yesWeDidSetNavbarHeightToZero = false;
        private string _orgnavbarheightsaved;
        /// <summary>
        /// The threshold is 768: a width of 1024 while not in desktop mode switches to desktop, and
        /// 600 while in desktop mode switches back. A width of exactly 768 counts as mobile, and
        /// the mode changes only when the threshold is crossed.
        /// </summary>
        private async void ScreenSizeCallback()
        {
            double screenH = NorviRenBlazorApp.ScreenH;
            double screenW = NorviRenBlazorApp.ScreenW;
            if (screenW > 768 && IsDesktop != true)
            {
                SetDesktopMode(true);
            }
            else if (screenW <= 768 && IsDesktop == true)
            {
                SetDesktopMode(false);
            }

            if (NorviRenBlazorApp.GetCurrentViewClient() != null && NorviRenBlazorApp.GetCurrentViewClient().HideMenubar)
            {
                // Saves the theme height once, before the first zeroing, so the restore does not
                // read back "0px"; the flag stays set, so later hides reuse that first saved
                // value.
                if (!_yesWeDidSetNavbarHeightToZero)
                {
                    _yesWeDidSetNavbarHeightToZero = true;
                    _orgnavbarheightsaved = await IJSRuntime.InvokeAsync<string>("getCssVarNorviRen", "--navbar-height");
                }
                await IJSRuntime.InvokeVoidAsync("setCssVarNorviRen", "--navbar-height", "0px");
            }
            else
            {
                if (_yesWeDidSetNavbarHeightToZero)
                {
                    await IJSRuntime.InvokeVoidAsync("setCssVarNorviRen", "--navbar-height", _orgnavbarheightsaved);
                }
            }
        }

        /// <summary>
        /// Both modes collapse the expanded menu; the IsExpanded setter may already re-render
        /// before the explicit StateHasChanged.
        /// </summary>
        private void SetDesktopMode(bool yes)
        {
            if (yes)
            {
                IsDesktop = true;
                IsExpanded = false;
            }
            else
            {
                IsDesktop = false;
                IsExpanded = false;
            }
            StateHasChanged();
        }

        private async void OnSessionStartCallback(object s, EventArgs e)
        {
            if (_inEnsure == 0)
            {
                XDocument currentMainMenu = MainMenuXml;
                Console.WriteLine("OnSessionStartCallback before await");
                await EnsureMainMenuXml();
                Console.WriteLine("OnSessionStartCallback after await");
                // Reference comparison re-renders only when a new document was assigned; a failed
                // load leaves null on both sides and no re-render happens.
                if (currentMainMenu != MainMenuXml)
                {
                    // We have a new model...
                    StateHasChanged();
                }
            }
        }

        private void ToggleLeftSide()
        {
            // Does nothing when no view client is current.
            IViewClient vc = NorviRenBlazorApp.GetCurrentViewClient();
            if (vc != null)
                vc.IsSidebarVisible = !vc.IsSidebarVisible;
        }

        public void Dispose()
        {
            // Only the session-start handler is detached here.
            NorviRenBlazorApp.OnSessionStart -= OnSessionStartCallback;
        }
    }
}
