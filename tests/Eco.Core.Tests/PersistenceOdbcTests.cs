using System;
using System.Data.Odbc;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// PersistenceMapperODBC against MariaDB and PostgreSQL through unixODBC and Debian's odbc-mariadb and
  /// odbc-postgresql drivers (.ci/databases installs them). The connection strings come from ECO_TEST_ODBC_MYSQL
  /// and ECO_TEST_ODBC_PG. ODBC only carries the statements: the SQL dialect is the server's engine preset, with
  /// the attribute mappers the server's own mapper registers for it (MapperRegistration).
  /// </summary>
  public partial class PersistenceTests
  {
    static readonly string OdbcMySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_ODBC_MYSQL")
      ?? "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=eco_test;Uid=eco;Pwd=eco";
    static readonly string OdbcPgConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_ODBC_PG")
      ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=eco_test;Uid=eco;Pwd=eco";

    static PersistenceMapperODBC OdbcMapper(string connectionString, DataBaseEngine engine)
    {
      var mapper = new PersistenceMapperODBC { ConnectionString = connectionString };
      DatabaseEngineInitializer.InitializeDbEngineSettings(engine, mapper.SqlDatabaseConfig);
      return mapper;
    }

    /// <summary>A second database on the same server, readable by the same login (.ci/databases creates it).</summary>
    static readonly string OtherMySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_MYSQL_OTHER")
      ?? "Server=127.0.0.1;Port=3306;Database=eco_test2;Uid=eco;Pwd=eco;SslMode=Disabled";

    /// <summary>The ODBC mapper creates its schema beside another database that holds ECO tables.</summary>
    [Fact]
    public void MariaDbThroughOdbcKeepsObjectsAcrossSpaces()
    {
      EmptyMySql();
      var other = new PersistenceMapperMySql();
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql5Mys, other.SqlDatabaseConfig);
      other.Connection = new global::MySql.Data.MySqlClient.MySqlConnection(OtherMySqlConnectionString);
      other.CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      Func<PersistenceMapper> mapper = () => OdbcMapper(OdbcMySqlConnectionString, DataBaseEngine.MySql5Mys);
      ((PersistenceMapperODBC)mapper()).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(mapper);
      ObjectsAreFetchedByExternalId(mapper);
    }

    [Fact]
    public void PostgreSqlThroughOdbcKeepsObjectsAcrossSpaces()
    {
      EmptyPg();
      Func<PersistenceMapper> mapper = () => OdbcMapper(OdbcPgConnectionString, DataBaseEngine.PostgreSQL);
      ((PersistenceMapperODBC)mapper()).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(mapper);
      ObjectsAreFetchedByExternalId(mapper);
    }

    /// <summary>The ODBC engine's own mappers: TEXT typed on an ODBC parameter, and on a SQL Server one.</summary>
    [Fact]
    public void OdbcTextMapperTypesOdbcAndSqlClientParameters()
    {
      var mappers = TestModel.Config(DataBaseEngine.ODBC).PersistenceMappers.GetMapperDictionary();
      Assert.IsType<Eco.Persistence.ODBC.ByteArrayAsImage>(mappers.FindSingleColumnMappingByName("System.Byte[]"));
      var text = mappers.FindSingleColumnMappingByName("StringAsText");
      var odbc = new OdbcParameter();
      text.ValueToParameter("abc", odbc);
      Assert.Equal(OdbcType.Text, odbc.OdbcType);
      var sql = new Microsoft.Data.SqlClient.SqlParameter();
      text.ValueToParameter(null, sql);
      Assert.Equal(System.Data.SqlDbType.Text, sql.SqlDbType);
      Assert.Equal(DBNull.Value, sql.Value);
    }
  }
}
