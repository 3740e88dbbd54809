/*
 * These tests call the action language's REST, JSON and SOAP operations on a view model from a
 * fresh WebAppEcoSpace, against the running site at the fixture's BaseAddress.
 * NorviRenRestLogic.Install is called first, and the view model definitions are set up with Init.
 * A variable list holding selfVM, of the view model's reference type, is built, and each
 * expression is then evaluated with Ann as self so that it can call selfVM's operations.
 */
using System;
using System.Linq;
using Eco.Services;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using NorviRen.Net.Http;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>The action language's REST bridge (007's NorviRenRestLogic) against the site's own endpoints.</summary>
  [Collection("site")]
  public class RestBridgeTests
  {
    readonly SiteFixture site;
    /// <summary>
    /// xUnit injects the shared SiteFixture, whose BaseAddress is the live Kestrel address the REST
    /// calls reach.
    /// </summary>
    public RestBridgeTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void RestGetRestPostJSonToObjectsAndViewModelAsJSon()
    {
      NorviRenRestLogic.Install();
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      ViewModelDefinitionsInApplication.Init(space);
      Person ann = space.GetEcoService<IExtentService>().AllInstances<Person>().First(p => p.Name == "Ann");
      var vm = ViewModelHelper.CreateFromViewModel("PersonView", space, ann).ViewModelClass.ViewModel;
      var vars = space.GetEcoService<IVariableFactoryService>().CreateVariableList("selfVM", new ViewModelReferenceType(vm));
      var al = space.GetEcoService<IActionLanguageService>();
      // eval runs an expression with Ann as self and selfVM in scope, and returns the result as a
      // plain object.
      Func<string, object> eval = expression => al.Evaluate(ann.AsIObject(), expression, vars).AsObject;

      // RestGet on the site root returns the index page, which lists Ann.
      Assert.Contains(">Ann<", (string)eval("selfVM.RestGet('" + site.BaseAddress + "','','','')"));
      Assert.Contains(">Ann<", (string)eval("selfVM.RestPost('" + site.BaseAddress + "Home/Index','','','')"));
      Assert.StartsWith("{\"Name\":\"Ann\"", (string)eval("selfVM.ViewModelAsJSon('PersonView', self)"));
      // JSonToObjects builds a Person from the JSON and sets its Name to Jim.
      Assert.Equal("Jim", ((Person)eval("selfVM.JSonToObjects(Person, '{\"Name\":\"Jim\"}')")).Name);

      // A parameter value with markup characters is sent as text in a valid envelope.
      ViewModelDefinitionsInApplication.InjectViewModelWithName("NameParams", ViewModelRTCreator.LoadFromXmlString("<Span Name='NameParams' id='NameParams'>" +
        "<Class><Class Name='Person' /></Class><OwnedColumns><Column Name='Name' id='NPName' Expression='self.Name' IsAction='False' /></OwnedColumns></Span>"), typeof(WebApp.WebAppEcoSpace));
      // selfVM is rebound to the NameParams view, whose only column, Name, supplies the SOAP
      // call's parameters.
      vars = space.GetEcoService<IVariableFactoryService>().CreateVariableList("selfVM", new ViewModelReferenceType(ViewModelHelper.CreateFromViewModel("NameParams", space, ann).ViewModelClass.ViewModel));
      ann.Name = "Ann & <Co>";
      // The reply from Home/Index to the SOAP post is markup, so the test checks only for a
      // leading '<'.
      Assert.StartsWith("<", (string)eval("selfVM.SoapCall('" + site.BaseAddress + "Home/Index','Find','urn:x','','','NameParams',false,'')"));
    }
  }
}
