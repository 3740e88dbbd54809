/*
 * Layout that renders the routed page and re-renders itself when navigation reaches a URL whose
 * third-from-last path segment is "blaapp".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace StreaminAppCoreWebApp.Views.BlaApp
{
	public class GenericBlaappLoc : LayoutComponentBase
	{
		private NavigationManager _NavigationManager = default!;

		[Inject]
		protected NavigationManager NavigationManager
		{
			set
			{
				_NavigationManager = value;
				// Removing before adding keeps just one handler attached if the setter runs more
				// than once.
				_NavigationManager.LocationChanged -=
					NavigationManager_LocationChanged;
				_NavigationManager.LocationChanged +=
					NavigationManager_LocationChanged;
			}
			get => _NavigationManager;
		}

		[Parameter]
		public string? BlazorEntryPointId { get; set; }

		// the markup of the layout (its .razor half is in no file): the page
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.AddContent(0, Body);
		}

		private void NavigationManager_LocationChanged(
			object? sender,
			Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs
				e)
		{
			var aa = e.Location.Split('/');
			if (aa.Length > 2
				&& aa[aa.Length - 3].ToLower() == "blaapp")
			{
				// InvokeAsync dispatches the re-render onto the renderer's context.
				InvokeAsync(() => StateHasChanged());
			}
		}
	}
}
