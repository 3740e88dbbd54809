using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace WebApp
{
  /// <summary>
  /// The site's EcoSpace: the demo model (Person, Car), the generated ASPNETIdentity model
  /// (SysUser and its classes) that the account pages keep their users in, and the site's SysCert; saved in SQLite.
  /// </summary>
  [EcoSpace]
  public class WebAppEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected ObjectSpaceDemo.DemoPackage IncludeEcoPackage_ObjectSpaceDemo_DemoPackage;
    protected ASPNETIdentity.ASPNETIdentityPackage IncludeEcoPackage_ASPNETIdentity_ASPNETIdentityPackage;
    protected SiteKeysPackage IncludeEcoPackage_WebApp_SiteKeysPackage;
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
