using System.Collections.Generic;
using System.Xml.Linq;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class ImportExportTests
  {
    private static DemoEcoSpace NewSpace()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      return es;
    }

    [Fact]
    public void JsonOutAndBackIn()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      string json = JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject("PersonView", ann, es, false);
      Assert.Contains("\"Name\": \"Ann\"", json.Replace("\":\"", "\": \""));
      Assert.Contains("ABC 123", json);

      var bob = new Person(es) { Name = "Bob" };
      JsonHierarchyImportExport.ApplyOneObjectRecurse(json.Replace("\"Ann\"", "\"Anna\""), bob.AsIObject(), "PersonView", true);
      Assert.Equal("Anna", bob.Name);
    }

    [Fact]
    public void XmlOutAndBackIn()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      Dictionary<string, string> labels;
      XDocument xml = ViewModelXMLUtils.GetDataAsXml(es, ann, null, "PersonView", out labels);
      Assert.Equal("Ann", xml.Root.Element("Name").Value);
      xml.Root.Element("Name").Value = "Annika";
      ViewModelXMLUtils.UpdateViewModelFromDataAsXml(es, ann, null, "PersonView", xml);
      Assert.Equal("Annika", ann.Name);
    }

    [Fact]
    public void CloneCopiesWhatTheViewModelShows()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      var clone = (Person)ViewModelAidedObjectDeepClone.Clone(es, ann, "PersonView").AsIObject().AsObject;
      Assert.NotSame(ann, clone);
      Assert.Equal("Ann", clone.Name);
      Assert.Equal("ABC 123", clone.Cars[0].Plate);
    }
  }
}
