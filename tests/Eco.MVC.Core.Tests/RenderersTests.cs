/*
 * Renders the PersonView view model, rooted at the seeded person Ann, through the CSS grid UI
 * creator with different control renderers, and looks for fragments in the HTML they write. A
 * second test asks the streaming Blazor singleton for a view component and checks the grid
 * controls it saw, in order, and the CSS grid styles it holds.
 */
using System.Linq;
using System.Text;
using Eco.CSSGridLayout;
using Eco.MVC;
using Eco.Services;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>055's other renderers over PersonView, through the CSS grid UI creator, as plain code.</summary>
  [Collection("site")]
  public class RenderersTests
  {
    readonly SiteFixture site;
    public RenderersTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Activates a new space, registers the application's view model definitions on it and builds
    /// PersonView for Ann. The space goes back through out so the test can deactivate it.
    /// </summary>
    static Eco.ViewModel.Runtime.ViewModel PersonView(out WebApp.WebAppEcoSpace space)
    {
      space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      ViewModelDefinitionsInApplication.Init(space);
      Person ann = space.GetEcoService<IExtentService>().AllInstances<Person>().First(p => p.Name == "Ann");
      return ViewModelHelper.CreateFromViewModel("PersonView", space, ann).ViewModelClass.ViewModel;
    }

    /// <summary>
    /// The renderer writes into the shared StringBuilder as CreateDataAndUI walks the view model,
    /// so the builder's text is the whole rendering.
    /// </summary>
    static string Render(WebControlRenderer renderer, Eco.ViewModel.Runtime.ViewModel vm)
    {
      var html = new StringBuilder();
      ViewModelRTCreator.CreateDataAndUI(null, new CSSGridViewUICreator(renderer, html, null), vm);
      return html.ToString();
    }

    [Fact]
    public void AngularAndBlazorClientMetaRenderTheColumns()
    {
      var vm = PersonView(out var space);
      string angular = Render(new AngularControlRenderer(), vm);
      Assert.Contains("ng-show=\"ViewModelRoot.VM_Status.PersonView_Name_Visible\"", angular);
      string meta = Render(new BlazorClientMetaRenderer(), vm);
      Assert.Contains("<tk-textfield BindInfoColumn=\"Name\" BindInfoNesting=\"PersonView\"", meta);
      Assert.Contains("class=\"mg_PersonView CSSGridRendering\"", meta); // no empty ModalSize class
      space.Active = false;
    }

    [Fact]
    public void BlazorScreenHoldsTheGridControlsAndStylesAndModelCssIsMadeForTheSpace()
    {
      var vm = PersonView(out var space);
      var screen = StreamingApp.StreamingAppBlazorSingleton.GetViewComponent(vm.RootViewModelClass.RuntimeName, ViewModelHelper.CreateFromViewModel("PersonView", space, vm.RootObject));
      // A seen grid control refers to a column, to a nested class (its root column is used) or to
      // an action (its column). The null-coalescing chain turns each of these into a runtime name.
      Assert.Equal(new[] { "Name", "CarCount", "Cars", "AddCar" }, screen.ListOfSeenGridControls.Select(g => (g.RenderingReference as ViewModelColumn ?? (g.RenderingReference as ViewModelClass)?.RootColumn ?? (g.RenderingReference as Eco.BootstrapLayout.ActionRenderInfo)?.column).RuntimeName));
      Assert.Contains(".PersonView_Cars{", screen.CSSGridStyles);
      Assert.NotNull(StylesInModelCssGenerator.GetForEs(space));
      space.Active = false;
    }
  }
}
