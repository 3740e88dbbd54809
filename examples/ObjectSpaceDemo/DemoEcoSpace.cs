/*
 * Supplies DemoEcoSpace with a type system made by MakeTypeService from the space type, which
 * names DemoPackage in a field. It is built once per process under a double-checked lock and then
 * shared by every instance and by callers such as schema creation that have no space.
 */
using Eco.Handles;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace ObjectSpaceDemo
{
  [EcoSpace]
  public class DemoEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected DemoPackage IncludeEcoPackage_ObjectSpaceDemo_DemoPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      if (typeSystemProvider == null)
        lock (typeof(DemoEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(DemoEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
