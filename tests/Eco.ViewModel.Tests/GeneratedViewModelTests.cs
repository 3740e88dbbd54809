using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class GeneratedViewModelTests
  {
    [Fact]
    public void AutoFormDefinitionForAClassIsRegistered()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      // Car: Person's enum attribute gets a picker over Colour.allInstances, which the OCL
      // engine does not evaluate on enumerations; the form's Constraints grid needs the OCL
      // operation Constraints, which it lacks too, so the form is only registered here
      var abc = new Car(es) { Plate = "ABC 1" };
      new Car(es) { Plate = "XYZ 2" };
      IClass car = es.TypeSystem.GetClassifierByName("Car") as IClass;

      string name = new ViewModelXmlSimplifiedBasedOnType().CreateAndReturnName(car, es, null);
      Assert.Equal("SimpleAutoForm_Car", name);
      Assert.True(ViewModelDefinitionsInApplication.HasViewModel(name, typeof(DemoEcoSpace)));

    }
  }
}
