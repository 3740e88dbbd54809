/*
 * Renders Blazor components in bUnit against the shared site's data. ViewModelBlaap is driven
 * directly over a VMClass for Ann, and edits and clicks are checked on the object itself. The
 * site's BlaApp page is rendered for persons created through the site, and its save button is
 * checked through the site's own pages. GenericBlaappLoc's render count is compared across
 * navigations.
 */
using System.Linq;
using Bunit;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ObjectSpaceDemo;
using StreaminAppCoreWebApp.Views.BlaApp;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>040's ViewModelBlaap over a VMClass and 021's GenericBlaappLoc, rendered in bUnit.</summary>
  [Collection("site")]
  public class ServerSideBlazorTests : BunitContext
  {
    readonly SiteFixture site;
    public ServerSideBlazorTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void ViewModelBlaapRendersAnEditorPerColumnInTheViewsCssGrid()
    {
      SetRendererInfo(new RendererInfo("Static", false)); // the editors get their WebAssembly render mode
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      ViewModelDefinitionsInApplication.Init(space);
      Person ann = space.GetEcoService<IExtentService>().AllInstances<Person>().First(p => p.Name == "Ann");
      VMClass vmc = ViewModelHelper.CreateFromViewModel("PersonView", space, ann);

      // The built VMClass is passed in as the component's VMClass parameter.
      var cut = Render<ViewModelBlaap>(p => p.Add(x => x.VMClass, vmc));
      Assert.Contains(".PersonView_Name{", cut.Markup); // the view's CSS grid styles
      Assert.Equal("Ann", cut.Find(".PersonView_Name input").GetAttribute("value"));
      Assert.Single(cut.FindAll(".PersonView_Cars")); // the Cars nesting, as a grid

      // Change fires the input's change event; the binding writes the value to ann at once, with
      // no save step.
      cut.Find(".PersonView_Name input").Change("Annika");
      Assert.Equal("Annika", ann.Name); // written back to the object
      cut.Find(".PersonView_AddCar button").Click();
      // Clicking the AddCar action's button adds a car to ann's Cars collection.
      Assert.Equal(2, ann.Cars.Count);
    }

    [Fact]
    public void TheSitesBlaAppPageSavesAnEditMadeInViewModelBlaap()
    {
      SetRendererInfo(new RendererInfo("Server", true)); // the site's circuit: the editors render in it
      // Two new persons are created, so the two pages show objects no other test uses.
      string id = site.NewPerson("Fay"), other = site.NewPerson("Gus");
      var page = Render<WebApp.Components.BlaApp>(p => p.Add(x => x.View, "PersonView").Add(x => x.Id, id));
      var second = Render<WebApp.Components.BlaApp>(p => p.Add(x => x.View, "PersonView").Add(x => x.Id, other));
      Assert.Equal("Gus", second.Find(".PersonView_Name input").GetAttribute("value")); // each page shows its own objects

      page.Find(".PersonView_Name input").Change("Fiona");
      page.Find("button.save").Click();
      // PersonId reads the site's index page through a new browser, so the saved name is confirmed
      // outside the component.
      Assert.Equal(id, site.PersonId(site.Browser(), "Fiona")); // saved
    }

    [Fact]
    public void TheSitesBlaAppPageShowsTheCarsAndSavesAPlateEditedThere()
    {
      SetRendererInfo(new RendererInfo("Server", true));
      string id = site.NewPerson("Hal");
      // Two AddCar actions run through the site's WAct endpoint, each as its own blocking request,
      // so Hal has two cars before the page is rendered.
      for (int i = 0; i < 2; i++)
        site.Browser().GetAsync("/Home/WAct?id=" + id + "&actionref=b.AddCar&rootid=" + id + "&viewname=PersonView").Wait();
      var page = Render<WebApp.Components.BlaApp>(p => p.Add(x => x.View, "PersonView").Add(x => x.Id, id));
      Assert.Equal(2, page.FindAll(".PersonView_Cars td input").Count); // a row per car, the Plate cell an editor

      // Index 1 is the Plate editor of the second car's row.
      page.FindAll(".PersonView_Cars td input")[1].Change("HL-2");
      page.Find("button.save").Click();
      Assert.Contains("<div modeltype=\"String\">HL-2</div>", site.Browser().GetStringAsync("/Home/Display/PersonView/" + id).Result); // saved
    }

    [Fact]
    public void GenericBlaappLocRedrawsOnlyForABlaappUrl()
    {
      var cut = Render<GenericBlaappLoc>();
      var navigation = Services.GetRequiredService<NavigationManager>();
      // The count before navigating is the baseline: a URL outside BlaApp leaves it unchanged,
      // while a BlaApp URL adds exactly one render.
      int before = cut.RenderCount;
      navigation.NavigateTo("other/page");
      Assert.Equal(before, cut.RenderCount);
      navigation.NavigateTo("BlaApp/ViewOneThing/9!5");
      Assert.Equal(before + 1, cut.RenderCount);
    }
  }
}
