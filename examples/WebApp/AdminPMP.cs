using System.Data.SQLite;
using System.IO;
using AppCompleteGeneric;
using Eco.Persistence;

namespace WebApp
{
  /// <summary>
  /// The server side of 022's admin EcoSpace (AppCompleteAdminEcoSpace, whose PMPForAdmin talks to
  /// api/admin_WebApi): its objects in a SQLite file beside the site's, made on first use.
  /// </summary>
  public class AdminPMP : PersistenceMapperProvider
  {
    public AdminPMP()
    {
      EcoSpaceType = typeof(AppCompleteAdminEcoSpace);
      string file = Path.ChangeExtension(WebAppPMP.DatabaseFile, ".admin.db");
      PersistenceMapper = new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + file) };
      if (!File.Exists(file))
        ((PersistenceMapperSQLite)PersistenceMapper).CreateDatabaseSchema(AppCompleteAdminEcoSpace.GetTypeSystemService());
    }
  }
}
