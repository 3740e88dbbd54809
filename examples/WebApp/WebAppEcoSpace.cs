using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace WebApp
{
  /// <summary>
  /// The site's EcoSpace: the demo model (Person, Car) and the site's identity package (IdentityModel.cs: SysUser
  /// and its classes, SysCert, SysSingleton) that the account pages keep their users in; saved in SQLite.
  /// </summary>
  [EcoSpace]
  public class WebAppEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected ObjectSpaceDemo.DemoPackage IncludeEcoPackage_ObjectSpaceDemo_DemoPackage;
    protected IdentityPackage IncludeEcoPackage_WebApp_IdentityPackage;
    protected TurnkeyPackage IncludeEcoPackage_WebApp_TurnkeyPackage;

    public WebAppEcoSpace()
    {
      PersistenceMapper = PersistenceMapperProvider.GetInstance<WebAppPMP>().PersistenceMapper;
    }

    public static ITypeSystemService GetTypeSystemService()
    {
      if (typeSystemProvider == null)
        lock (typeof(WebAppEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(WebAppEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
