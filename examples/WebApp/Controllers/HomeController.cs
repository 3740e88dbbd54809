/*
 * Serves the site's model-driven pages through the base controller. Index alone builds its own
 * page: an HTML list with one link per Person in the request's EcoSpace.
 */
using System.Linq;
using Eco.MVC;
using Eco.Services;
using ObjectSpaceDemo;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;

namespace WebApp.Controllers
{
  /// <summary>Model-driven pages: Home/Display/{view}/{id}, Home/WAct, Home/Submit, Home/StylesInModelCss.</summary>
  public class HomeController : ModelDrivenControllerBase<WebAppEcoSpace>
  {
    public HomeController(IMemoryCache memoryCache) : base(memoryCache) { }

    /// <summary>Links to the PersonView page of each person.</summary>
    public IActionResult Index()
    {
      // Each link ends in the person's external id from ExternalIds, in the id slot of the default
      // route after the view name. An empty extent gives a body with no links.
      var links = EcoSpace.GetEcoService<IExtentService>().AllInstances<Person>()
        .Select(p => "<a href=\"/Home/Display/PersonView/" + EcoSpace.ExternalIds.IdForObject(p) + "\">" + p.Name + "</a>");
      return Content("<html><body>" + string.Join("<br/>", links) + "</body></html>", "text/html");
    }
  }
}
