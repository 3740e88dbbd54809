// The example's model after a change: a package with one more class (Garage), for the schema evolution.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Design.Tests
{
  /// <summary>
  /// Lists Garage as an owned element so that a type service built over this package knows the
  /// class.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Garage))]
  public abstract class GaragePackage
  {
  }

  [UmlElement]
  public class Garage : DemoObject
  {
    public Garage(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Garage(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Address
    {
      // The index 0 here and in the setter must match UmlElement(Index = 0); the name passed to
      // the setter is the member's name.
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Address"); }
    }
  }

  [EcoSpace]
  public class GarageEcoSpace : DefaultEcoSpace
  {
    protected DemoPackage IncludeEcoPackage_ObjectSpaceDemo_DemoPackage;
    /// <summary>
    /// Both packages are included, so this model is the demo model plus Garage, and evolving from
    /// the demo model's tables should only add a garage table.
    /// </summary>
    protected GaragePackage IncludeEcoPackage_Eco_Design_Tests_GaragePackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      // The type service is made from this EcoSpace type, so it must name GarageEcoSpace.
      return MakeTypeService(typeof(GarageEcoSpace));
    }
  }
}

namespace Eco.Design.Tests
{
  /// <summary>A model with a mistake for the model validators: an integer derived from a string.</summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Shed))]
  public abstract class BrokenPackage
  {
  }

  [UmlElement]
  public class Shed : DemoObject
  {
    public Shed(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Shed(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    /// <summary>
    /// Derived: there is no setter, and the value comes from the Eco.DerivationOCL tagged value.
    /// </summary>
    [UmlElement(Index = 1)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Name")]
    public int Size
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int)); }
    }
  }

  [EcoSpace]
  public class BrokenEcoSpace : DefaultEcoSpace
  {
    protected BrokenPackage IncludeEcoPackage_Eco_Design_Tests_BrokenPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      // Built from BrokenEcoSpace, so only BrokenPackage's classes are in this model.
      return MakeTypeService(typeof(BrokenEcoSpace));
    }
  }
}
