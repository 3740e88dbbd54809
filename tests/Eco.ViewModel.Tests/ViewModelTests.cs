/*
 * Builds the "PersonView" view model over Person and Car objects and checks its columns both ways:
 * writes reach the object and object changes show in the column. It also checks that the Cars
 * association follows added cars, that a named action changes the model, and how validation and a
 * read-only column behave. NewSpace activates the space first and then registers the application's
 * view model definitions, which CreateFromViewModel finds by name.
 */
using System;
using System.ComponentModel;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class ViewModelTests
  {
    private static DemoEcoSpace NewSpace()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      // Init runs after Active = true, and every test goes through this helper so the definitions
      // are present.
      ViewModelDefinitionsInApplication.Init(es);
      return es;
    }

    [Fact]
    public void ViewModelFromEmbeddedDefinitionFollowsAndWritesTheObjects()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      VMClass vmc = ViewModelHelper.CreateFromViewModel("PersonView", es, ann, false);

      Assert.Equal("Ann", vmc.Value("Name"));
      // CarCount reads 1 because the car's Owner was set to ann, so the person side of the
      // association already sees it.
      Assert.Equal(1, vmc.Value("CarCount"));
      VMManyAssociation cars = vmc.GetManyAssociation("Cars");
      Assert.Equal(1, cars.Count);
      Assert.Equal("ABC 123", cars[0].Value("Plate"));

      vmc.GetAttribute("Name").Value = "Anna";
      Assert.Equal("Anna", ann.Name);
      // The name is set on the object directly, not through the view model, and the column still
      // shows it.
      ann.Name = "Annie";
      Assert.Equal("Annie", vmc.Value("Name"));
      new Car(es) { Plate = "XYZ 9" }.Owner = ann;
      // Fetching the association again after a second car is linked gives 2.
      Assert.Equal(2, vmc.GetManyAssociation("Cars").Count);
    }

    [Fact]
    public void ActionColumnRunsItsExpressionThroughTheViewModel()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      VMClass vmc = ViewModelHelper.CreateFromViewModel("PersonView", es, ann, false);
      vmc.ExecuteNamedAction("AddCar");
      Assert.Single(ann.Cars);
      Assert.Equal(1, vmc.GetManyAssociation("Cars").Count);
    }

    [Fact]
    public void ValidationAndReadOnlyColumn()
    {
      var es = NewSpace();
      var p = new Person(es) { Name = "" };
      VMClass vmc = ViewModelHelper.CreateFromViewModel("PersonView", es, p, false);
      // The per-column indexer returns the rule's message while Name is empty; once Name has a
      // value, the overall Error is an empty string.
      Assert.Equal("A person needs a name", ((IDataErrorInfo)vmc)["Name"]);
      p.Name = "Bo";
      Assert.Equal("", ((IDataErrorInfo)vmc).Error);
      // Writing to CarCount throws InvalidOperationException, which is how the read-only column
      // shows.
      Assert.Throws<InvalidOperationException>(() => vmc.GetAttribute("CarCount").Value = 5);
    }
  }
}
