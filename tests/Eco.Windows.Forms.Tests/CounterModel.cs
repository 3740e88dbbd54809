// The test's own model with a method, as attributed classes like the example's DemoModel.cs:
// Counter (Count) with Add(step), and its EcoSpace.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Windows.Forms.Tests
{
  /// <summary>
  /// The package lists Counter as an owned element, and CounterEcoSpace pulls the package in
  /// through its IncludeEcoPackage field, so the Counter class ends up in that space's type system.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Counter))]
  public abstract class CounterPackage
  {
  }

  [UmlElement]
  public class Counter : DemoObject
  {
    public Counter(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Counter(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public int Count
    {
      // Count is kept in content member slot 0, the same number as its UmlElement Index, and the
      // getter unboxes that slot to int.
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Count"); }
    }

    [UmlElement]
    public void Add(int step)
    {
      // Add reads and writes Count through member slot 0, so Add(5) on a counter holding 3 leaves
      // it holding 8.
      Count += step;
    }
  }

  [EcoSpace]
  public class CounterEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected CounterPackage IncludeEcoPackage_Eco_Windows_Forms_Tests_CounterPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      // The type service is built once and then shared by every CounterEcoSpace. The lock stops
      // two spaces that activate at the same moment from both building it.
      lock (typeof(CounterEcoSpace))
        if (typeSystemProvider == null)
          typeSystemProvider = MakeTypeService(typeof(CounterEcoSpace));
      return typeSystemProvider;
    }
  }
}
