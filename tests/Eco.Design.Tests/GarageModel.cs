// The example's model after a change: a package with one more class (Garage), for the schema evolution.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Design.Tests
{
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
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Address"); }
    }
  }

  [EcoSpace]
  public class GarageEcoSpace : DefaultEcoSpace
  {
    protected DemoPackage IncludeEcoPackage_ObjectSpaceDemo_DemoPackage;
    protected GaragePackage IncludeEcoPackage_Eco_Design_Tests_GaragePackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return MakeTypeService(typeof(GarageEcoSpace));
    }
  }
}
