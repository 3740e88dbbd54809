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
      string connectionString = "Data Source=" + Path.Combine(directory, "objects.vdb");
      new PersistenceMapperVistaDB { ConnectionString = connectionString }.CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(() => new PersistenceMapperVistaDB { ConnectionString = connectionString });
      ObjectsAreFetchedByExternalId(() => new PersistenceMapperVistaDB { ConnectionString = connectionString });
    }

    [Fact]
    public void VistaDBPresetTakesItsOwnTextAndBinaryMappers()
    {
      var mappers = new PersistenceMapperVistaDB().SqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
      Assert.IsType<NorviRen.Persistence.VistaDB.ByteArrayAsImage>(mappers.FindSingleColumnMappingByName("System.Byte[]"));
      Assert.Equal("NTEXT", mappers.FindSingleColumnMappingByName("EcoOrMapping").ColumnType(0));
      var text = mappers.FindSingleColumnMappingByName("StringAsText");
      Assert.Equal("CAST([Name] as NVARCHAR(4000))", ((ICustomOrderByMapping)text).GetOrderableColumn("[Name]"));
      var parameter = new System.Data.SQLite.SQLiteParameter();
      text.ValueToParameter(null, parameter);
      Assert.Equal(System.Data.DbType.String, parameter.DbType);
      Assert.Equal(System.DBNull.Value, parameter.Value);
    }
  }
}
