/*
 * Defines a minimal model and the EcoSpace that runs it: a package holding the single class
 * Gadget, whose Name attribute carries one constraint. GadgetEcoSpace builds its type system
 * service on first request and reuses it afterwards. GeneratedViewModelTests uses it to check the
 * Constraints grid of an auto form.
 */
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.ViewModel.Tests
{
  /// <summary>A one-class model with a constraint, for the generated forms' Constraints grid.</summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Gadget))]
  public abstract class GadgetPackage
  {
  }

  /// <summary>
  /// The tests read this constraint back with the name NameGiven and the description 'A gadget
  /// needs a name', and they find it broken while Name is empty.
  /// </summary>
  [UmlElement]
  [UmlMetaAttribute("constraint", "NameGiven=self.Name <> ''@Error@A gadget needs a name@False@g1@")]
  public class Gadget : DemoObject
  {
    public Gadget(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Gadget(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      // Index 0 matches the UmlElement index on this property, and the setter passes the member
      // name along with the value.
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }
  }

  [EcoSpace]
  public class GadgetEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected GadgetPackage IncludeEcoPackage_GadgetPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      // The lock on the type makes concurrent first calls build the type service only once; every
      // later call returns the cached instance.
      lock (typeof(GadgetEcoSpace))
        return typeSystemProvider ?? (typeSystemProvider = MakeTypeService(typeof(GadgetEcoSpace)));
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
