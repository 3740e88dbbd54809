/*
 * Round-trips Person data through the PersonView view model. The tests export to JSON and apply
 * the result to another object, import tab-separated rows as new objects, export to XML and write
 * an edited copy back, and deep-clone what the view shows. Each test starts from a fresh active
 * DemoEcoSpace with its view model definitions initialised.
 */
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
      // Replace gives every key–value pair a space after the colon, so the check passes whether
      // the JSON is compact or spaced.
      Assert.Contains("\"Name\": \"Ann\"", json.Replace("\":\"", "\": \""));
      Assert.Contains("ABC 123", json);
      Assert.DoesNotContain("VM_Status", json);

      var bob = new Person(es) { Name = "Bob" };
      // Ann's exported JSON, with the name changed to Anna, is applied to bob, and only bob's Name
      // is checked afterwards.
      JsonHierarchyImportExport.ApplyOneObjectRecurse(json.Replace("\"Ann\"", "\"Anna\""), bob.AsIObject(), "PersonView", true);
      Assert.Equal("Anna", bob.Name);
    }

    [Fact]
    public void TabSeparatedRowsBecomeObjects()
    {
      var es = NewSpace();
      // The first line is the header Name, and each of the two rows after it becomes a new Person.
      var data = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("Name\nZoe\nYan\n"));
      ImportTabSeperated.ImportTabSep(data, "PersonView", false, null, null, es, false);
      var names = System.Linq.Enumerable.Select(es.GetEcoService<Eco.Services.IExtentService>().AllInstances<Person>(), p => p.Name);
      // The names are sorted because the order of the extent is not asserted.
      Assert.Equal(new[] { "Yan", "Zoe" }, System.Linq.Enumerable.OrderBy(names, n => n));
    }

    [Fact]
    public void XmlOutAndBackIn()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      Dictionary<string, string> labels;
      XDocument xml = ViewModelXMLUtils.GetDataAsXml(es, ann, null, "PersonView", out labels);
      // Cars appears twice in the path: the outer element holds the list and the inner element
      // holds one car's row.
      Assert.Equal("ABC 123", xml.Root.Element("Cars").Element("Cars").Element("Plate").Value);
      Assert.Equal("Ann", xml.Root.Element("Name").Value);
      xml.Root.Element("Name").Value = "Annika";
      // The edited Name element is written back through the view model onto ann itself.
      ViewModelXMLUtils.UpdateViewModelFromDataAsXml(es, ann, null, "PersonView", xml);
      Assert.Equal("Annika", ann.Name);
    }

    [Fact]
    public void CloneCopiesWhatTheViewModelShows()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      // The clone is built from what PersonView shows; the checks cover Name and the plate of the
      // first car.
      var clone = (Person)ViewModelAidedObjectDeepClone.Clone(es, ann, "PersonView").AsIObject().AsObject;
      Assert.NotSame(ann, clone);
      Assert.Equal("Ann", clone.Name);
      Assert.Equal("ABC 123", clone.Cars[0].Plate);
    }
  }
}
