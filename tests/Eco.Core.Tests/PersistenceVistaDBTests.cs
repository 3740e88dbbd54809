/*
 * Stores objects through the VistaDB persistence mapper and reads them back in a fresh EcoSpace.
 * Each database test first builds a mapper from a connection string naming a file under directory,
 * then creates the schema from a model's type system. Only after that does it open spaces over the
 * same file. The preset test needs no database: it only inspects the mappers that the VistaDB
 * configuration registers.
 */
using System.IO;
using Eco.Persistence;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// PersistenceMapperVistaDB (028) with its VistaDB preset and mappers, over the VistaDB stand-in
  /// (stubs/VistaDB), which keeps the database in an SQLite file.
  /// </summary>
  public partial class PersistenceTests
  {
    [Fact]
    public void VistaDBDatabaseKeepsObjectsAcrossSpaces()
    {
      // Each test uses its own file, so schemas of different models never share one database.
      string connectionString = "Data Source=" + Path.Combine(directory, "objects.vdb");
      // The schema must exist before any space opens the file. The helpers then get a factory
      // rather than a mapper, so every space they open gets its own mapper over the same file.
      new PersistenceMapperVistaDB { ConnectionString = connectionString }.CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(() => new PersistenceMapperVistaDB { ConnectionString = connectionString });
      ObjectsAreFetchedByExternalId(() => new PersistenceMapperVistaDB { ConnectionString = connectionString });
    }

    /// <summary>An int, a bool (BooleanAsInteger, an INTEGER column) and a DateTime read back as VistaDB types them.</summary>
    [Fact]
    public void VistaDBReadsBackIntBoolAndDateTime()
    {
      string connectionString = "Data Source=" + Path.Combine(directory, "typed.vdb");
      // This schema comes from the Typed model, whose Match class holds the int, bool and DateTime
      // columns.
      new PersistenceMapperVistaDB { ConnectionString = connectionString }.CreateDatabaseSchema(Typed.TypedEcoSpace.GetTypeSystemService());
      var played = new System.DateTime(2026, 5, 17, 15, 30, 0);
      var space = new Typed.TypedEcoSpace { PersistenceMapper = new PersistenceMapperVistaDB { ConnectionString = connectionString } };
      space.Active = true;
      new Typed.Match(space) { Goals = 3, Won = true, Played = played };
      // Saving the dirty list writes the new Match. Deactivating the space then ends it, so the
      // values below can only come from the file.
      space.GetEcoService<Eco.Services.IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
      space.Active = false;

      // A new space with a new mapper has no objects in memory, so Match is loaded from the
      // database.
      space = new Typed.TypedEcoSpace { PersistenceMapper = new PersistenceMapperVistaDB { ConnectionString = connectionString } };
      space.Active = true;
      // Single also fails if the save stored anything other than exactly one Match.
      var match = System.Linq.Enumerable.Single(space.GetEcoService<Eco.Services.IExtentService>().AllInstances<Typed.Match>());
      Assert.Equal(3, match.Goals);
      Assert.True(match.Won);
      Assert.Equal(played, match.Played);
      space.Active = false;
    }

    [Fact]
    public void VistaDBPresetTakesItsOwnTextAndBinaryMappers()
    {
      // No connection string is needed here, because the mapper dictionary is read from the preset
      // configuration alone.
      var mappers = new PersistenceMapperVistaDB().SqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
      Assert.IsType<NorviRen.Persistence.VistaDB.ByteArrayAsImage>(mappers.FindSingleColumnMappingByName("System.Byte[]"));
      Assert.Equal("NTEXT", mappers.FindSingleColumnMappingByName("EcoOrMapping").ColumnType(0));
      var text = mappers.FindSingleColumnMappingByName("StringAsText");
      // Ordering casts the text column to NVARCHAR(4000), keeping the column name exactly as it is
      // passed in.
      Assert.Equal("CAST([Name] as NVARCHAR(4000))", ((ICustomOrderByMapping)text).GetOrderableColumn("[Name]"));
      // An SQLiteParameter is enough because the mapper sets the generic DbType. A null value is
      // written as DBNull.
      var parameter = new System.Data.SQLite.SQLiteParameter();
      text.ValueToParameter(null, parameter);
      Assert.Equal(System.Data.DbType.String, parameter.DbType);
      Assert.Equal(System.DBNull.Value, parameter.Value);
    }
  }
}
