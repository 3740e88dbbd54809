// The example model (examples/ObjectSpaceDemo/DemoModel.cs) one step later: Person has one more attribute, Age.
// Used to evolve a database made for the first model.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Core.Tests.Evolved
{
  /// <summary>
  /// The package names both classes as its owned elements; the empty nested class only stands for
  /// the association, which Person.Cars and Car.Owner refer to by type.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Person))]
  [UmlMetaAttribute("ownedElement", typeof(Car))]
  public abstract class DemoPackage
  {
    [UmlElement("Association")]
    public class PersonOwnerCarCars
    {
    }
  }

  /// <summary>
  /// Each property reads and writes the slot of eco_Content whose number matches its UmlElement
  /// Index, so the two numbers must agree; Age takes slot 3, after the association end Cars at 2.
  /// </summary>
  [UmlElement]
  public class Person : DemoObject
  {
    public Person(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Person(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    [UmlElement(Index = 1)]
    public Colour FavouriteColour
    {
      get { return (Colour)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(Colour)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "FavouriteColour"); }
    }

    /// <summary>
    /// Cars is the many end (0..*) and end 1 of the association; it has no setter and is only read
    /// as a list.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(DemoPackage.PersonOwnerCarCars), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Car> Cars
    {
      get { return (IEcoList<Car>)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(IEcoList<Car>)); }
    }

    /// <summary>
    /// Age exists only in the evolved model; nothing else about Person changes.
    /// </summary>
    [UmlElement(Index = 3)]
    public int Age
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Age"); }
    }
  }

  [UmlElement]
  public class Car : DemoObject
  {
    public Car(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Car(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Plate
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Plate"); }
    }

    /// <summary>
    /// Owner is the 0..1 end and end 0 of the same association that Person.Cars names as end 1.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(DemoPackage.PersonOwnerCarCars), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Person Owner
    {
      get { return (Person)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(Person)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Owner"); }
    }
  }

  [EcoSpace]
  public class EvolvedEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Built from EvolvedEcoSpace's attributes on first request, then shared by every instance of
    /// the space.
    /// </summary>
    private static ITypeSystemService typeSystemProvider;

    protected DemoPackage IncludeEcoPackage_Eco_Core_Tests_Evolved_DemoPackage;

    /// <summary>
    /// The first null check skips the lock once the service is built; the second, inside the lock,
    /// stops a thread that waited on the lock from building it a second time.
    /// </summary>
    public static ITypeSystemService GetTypeSystemService()
    {
      if (typeSystemProvider == null)
        lock (typeof(EvolvedEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(EvolvedEcoSpace));
      return typeSystemProvider;
    }

    /// <summary>
    /// Every instance hands out the one shared type system.
    /// </summary>
    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
