/*
 * Round-trips the same objects through two stores. Each SaveAndReadBack writes a person and two
 * cars through one mapper, closes that space, and prints what a second space reads through a new
 * mapper on the same file. Everything happens in a uniquely named temp folder that is removed
 * afterward.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Eco.Persistence;
using Eco.Services;

namespace ObjectSpaceDemo
{
  /// <summary>
  /// Saves objects through a persistence mapper, to an XML file and to an SQLite database, and
  /// reads them back into a new EcoSpace.
  /// </summary>
  public static class PersistenceDemo
  {
    public static void Run()
    {
      string directory = Path.Combine(Path.GetTempPath(), "ObjectSpaceDemo-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(directory);
      try
      {
        string xmlFile = Path.Combine(directory, "demo.xml");
        SaveAndReadBack("XML file", () => new PersistenceMapperXml { FileName = xmlFile });

        string dbFile = Path.Combine(directory, "demo.db");
        // The schema is created once, from the shared type system, before any space opens the
        // database.
        SQLite(dbFile).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
        SaveAndReadBack("SQLite database", () => SQLite(dbFile));
      }
      finally
      {
        // Pooled connections are cleared first so they don't keep the database file open while the
        // folder is deleted.
        SQLiteConnection.ClearAllPools();
        Directory.Delete(directory, true);
      }
    }

    static PersistenceMapperSQLite SQLite(string file)
    {
      return new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + file) };
    }

    static void SaveAndReadBack(string store, Func<PersistenceMapper> mapper)
    {
      // The factory gives each space its own mapper on the same file.
      var space = new DemoEcoSpace { PersistenceMapper = mapper() };
      space.Active = true;
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      new Car(space) { Plate = "AB-123", Owner = ann };
      new Car(space) { Plate = "CD-456", Owner = ann };
      // Writes the three new dirty objects before the space is deactivated and the copy reads them
      // back.
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      space.Active = false;

      var copy = new DemoEcoSpace { PersistenceMapper = mapper() };
      copy.Active = true;
      Console.WriteLine("== read back from the " + store);
      foreach (Person p in copy.GetEcoService<IExtentService>().AllInstances<Person>())
        Console.WriteLine("  Person {0} ({1}) owns [{2}]", p.Name, p.FavouriteColour,
          string.Join(", ", p.Cars.Select(c => c.Plate).OrderBy(s => s)));
      copy.Active = false;
    }
  }
}
