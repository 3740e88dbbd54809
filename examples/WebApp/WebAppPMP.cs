using System.Data.SQLite;
using System.IO;
using Eco.Persistence;

namespace WebApp
{
  /// <summary>
  /// The one SQLite mapper of the site, shared by its EcoSpaces and by the persistence
  /// controller (with sync, so a client sees the others' saves); Program sets the file before the first request and makes the schema.
  /// </summary>
  public class WebAppPMP : PersistenceMapperProvider
  {
    public static string DatabaseFile;

    public WebAppPMP()
    {
      EcoSpaceType = typeof(WebAppEcoSpace);
      // the SyncHandler keeps the saves' history that the clients' RetrieveChanges fetch (GetChangesSince)
      PersistenceMapper = new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + DatabaseFile), SyncHandler = new SyncHandler() };
    }

    public static void EnsureDatabase(string file)
    {
      DatabaseFile = file;
      if (File.Exists(file))
        return;
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + file) }.CreateDatabaseSchema(WebAppEcoSpace.GetTypeSystemService());
      // a first person to show
      var space = new WebAppEcoSpace();
      space.Active = true;
      var ann = new ObjectSpaceDemo.Person(space) { Name = "Ann" };
      new ObjectSpaceDemo.Car(space) { Plate = "AB-123", Owner = ann };
      space.GetEcoService<Eco.Services.IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
      space.Active = false;
    }
  }
}
