/*
 * Checks what Ecoify makes of TestModel's model. It covers resolved classes, attribute types and
 * association ends, and the implicit link class of a many-to-many association. It also covers
 * conformance of nullable simple types, and a checksum that follows the model's content rather
 * than the instance.
 */
using Eco.UmlRt;
using Xunit;

namespace Eco.Core.Tests
{
  public class TypeSystemTests
  {
    [Fact]
    public void EcoifiedModelResolvesClassesFeaturesAndEnds()
    {
      var ts = TestModel.Build();
      // If the model is not runnable, the reason is shown as the failure message.
      Assert.True(ts.IsRunnable, ts.NonRunnableReason);
      var person = (IClass)ts.GetClassifierByName("Person");
      var car = (IClass)ts.GetClassifierByName("Car");
      // Classes without a superclass get the root named after the type system, M.
      Assert.Equal("MRoot", person.SuperClass.Name);
      // The string attribute resolves to System.String and the int attribute to Int32, so the two
      // simple types are named differently.
      Assert.Same(ts.GetClassifierByName("System.String"), ((IAttribute)person.Features.GetItemByName("Name")).Type_);
      Assert.Same(ts.GetClassifierByName("Int32"), ((IAttribute)car.AllStructuralFeatures.GetItemByName("Plate")).Type_);
      var vehicle = (IAssociationEnd)person.AllStructuralFeatures.GetItemByName("Vehicle");
      Assert.Same(car, vehicle.Type_);
      Assert.Equal("Drivers", vehicle.OppositeEnd.Name);
      Assert.Same(person, vehicle.OppositeEnd.Type_);
      // The single-valued Vehicle end is stored in the object; the many-valued Drivers end is not.
      Assert.True(vehicle.EcoAssociationEnd.IsStoredInObject);
      Assert.False(vehicle.OppositeEnd.EcoAssociationEnd.IsStoredInObject);
      Assert.Null(vehicle.Association.AssociationClass);
    }

    [Fact]
    public void ManyToManyAssociationGetsAnImplicitLinkClass()
    {
      // With both ends many-valued, a link class named after the association holds both ends.
      var ts = TestModel.Build(vehicleMultiplicity: "0..*");
      var link = (IClass)ts.GetClassifierByName("Driving");
      Assert.True(link.IsLinkClass);
      Assert.Same(link, ts.Associations.GetItemByName("Driving").AssociationClass);
      Assert.NotNull(link.AllStructuralFeatures.GetItemByName("Vehicle"));
      Assert.NotNull(link.AllStructuralFeatures.GetItemByName("Drivers"));
    }

    /// <summary>Each request for int? gives a new type; values of one conform to the other (OCL union of int? lists).</summary>
    [Fact]
    public void NullableTypesOfOneClrTypeConformToEachOther()
    {
      var ts = TestModel.Build();
      var a = ts.GetEnsuredSimpleType(typeof(int?));
      var b = ts.GetEnsuredSimpleType(typeof(int?));
      // The two requests give distinct objects, yet they conform to each other, and
      // LeastCommonType answers the first.
      Assert.True(a.IsA(b));
      Assert.Same(a, a.LeastCommonType(b));
      Assert.False(a.IsA(ts.GetEnsuredSimpleType(typeof(long?))));
    }

    [Fact]
    public void CheckSumFollowsTheModelNotTheInstance()
    {
      // Two separate builds of one model give equal checksums. Renaming Plate to Registration
      // changes the checksum.
      Assert.Equal(TestModel.Build().CheckSum, TestModel.Build().CheckSum);
      Assert.NotEqual(TestModel.Build().CheckSum, TestModel.Build("Registration").CheckSum);
    }
  }
}
