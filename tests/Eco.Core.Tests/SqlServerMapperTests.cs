/*
 * Checks, without a server, how each SQL Server engine preset configures a SqlDatabaseConfig. It
 * covers which mapper class answers a mapping name, how names are quoted, what schema script a
 * mapper writes, and how the binary and string attribute mappers fill parameters and convert
 * column values. Mapper looks a name up in the dictionary of a configuration built fresh by
 * TestModel.Config. The schema tests set up a PersistenceMapperSqlServer's configuration for SQL
 * Server 2008 and read the generated script instead of running it.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.SqlServer.SqlClient;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// The SQL Server mapper (016) without a server: which attribute mappers each SQL Server engine gets, and how
  /// they type parameters and read columns back.
  /// </summary>
  public class SqlServerMapperTests
  {
    /// <summary>
    /// Every call builds a new configuration, so no test shares mapper state with another.
    /// </summary>
    static ISingleColumnAttributemapping Mapper(DataBaseEngine engine, string name)
    {
      return TestModel.Config(engine).PersistenceMappers.GetMapperDictionary().FindSingleColumnMappingByName(name);
    }

    /// <summary>
    /// One name can map to different classes per engine. For example, StringAsText gives
    /// StringAsText under SqlClient but StringAsNText under SQL Server 2008.
    /// </summary>
    [Theory]
    [InlineData(DataBaseEngine.SqlServerSqlClient, "System.Byte[]", typeof(ByteArrayAsImage))]
    [InlineData(DataBaseEngine.SqlServerSqlClient, "StringAsText", typeof(StringAsText))]
    [InlineData(DataBaseEngine.SqlServer2005, "StringAsNVarCharMax", typeof(StringAsNVarCharMax))]
    [InlineData(DataBaseEngine.SqlServer2008, "StringAsNVarCharMax", typeof(StringAsNVarCharMax))]
    [InlineData(DataBaseEngine.SqlServer2008, "StringAsText", typeof(StringAsNText))]
    [InlineData(DataBaseEngine.SqlServer2012, "StringAsNVarCharMax", typeof(StringAsNVarCharMax))]
    [InlineData(DataBaseEngine.SqlServer2012, "System.String", typeof(StringAsNVarChar510))]
    public void EachSqlServerVersionGetsItsRegisteredMapper(DataBaseEngine engine, string name, Type expected)
    {
      Assert.IsType(expected, Mapper(engine, name));
    }

    [Fact]
    public void SqlServerPresetQuotesWithBracketsAndKeepsTheGenericMappers()
    {
      // SqlClient is also TestModel.Config's default engine.
      var config = TestModel.Config(DataBaseEngine.SqlServerSqlClient);
      Assert.Equal("[Order]", config.QuoteName("Order"));
      Assert.NotNull(config.PersistenceMappers.GetMapperDictionary().FindSingleColumnMappingByName("System.Int32"));
    }

    /// <summary>SQL Server 2008 takes the SqlClient preset under its own mappers: the script quotes and types its columns.</summary>
    [Fact]
    public void SqlServer2008SchemaScriptQuotesNamesAndTypesColumns()
    {
      // The connection string only lets the mapper be built; the script is generated, never
      // executed.
      var mapper = new PersistenceMapperSqlServer { ConnectionString = "Server=127.0.0.1;Database=eco_test" };
      // The engine settings are applied to the mapper's own configuration before the script is
      // built, so the script uses 2008's mappers and quoting.
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServer2008, mapper.SqlDatabaseConfig);
      // The script is a sequence of statements, joined here so that fragments can be searched
      // across all of them.
      string script = string.Join("\n", mapper.CreateSchemaScript(Typed.TypedEcoSpace.GetTypeSystemService()));
      Assert.Contains("CREATE TABLE [Match] ([ECO_ID] INT NOT NULL", script);
      Assert.Contains("[Goals] INT", script);
      Assert.Contains("[Played] DATETIME", script);
      // The bool attribute gets a BIT column.
      Assert.Contains("[Won] BIT", script);
    }

    /// <summary>The schema script also creates the index of a link column, as creating the database directly does.</summary>
    [Fact]
    public void SchemaScriptCreatesTheIndexOfALinkColumn()
    {
      var mapper = new PersistenceMapperSqlServer { ConnectionString = "Server=127.0.0.1;Database=eco_test" };
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServer2008, mapper.SqlDatabaseConfig);
      var script = mapper.CreateSchemaScript(ObjectSpaceDemo.DemoEcoSpace.GetTypeSystemService());
      // The statements are not joined here, so Contains needs one statement equal to this text in
      // full.
      Assert.Contains("CREATE INDEX [IX_Car_Owner] ON [Car] ([Owner])", script);
    }

    [Fact]
    public void BinaryMappersTypeTheParameterAndCompareContents()
    {
      var image = Mapper(DataBaseEngine.SqlServerSqlClient, "System.Byte[]");
      Assert.Equal("IMAGE", image.ColumnType(0));
      var parameter = new SqlParameter();
      // With a SqlParameter the mapper sets SqlDbType as well as the value. A null value becomes
      // DBNull, and DBNull reads back as null.
      image.ValueToParameter(new byte[] { 1, 2 }, parameter);
      Assert.Equal(SqlDbType.Image, parameter.SqlDbType);
      Assert.Equal(new byte[] { 1, 2 }, parameter.Value);
      image.ValueToParameter(null, parameter);
      Assert.Equal(DBNull.Value, parameter.Value);
      Assert.Null(image.ColumnToValue(DBNull.Value));
      // IsEqual compares array contents, not references.
      Assert.True(image.IsEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
      Assert.False(image.IsEqual(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
      // The binary mapper refuses to take a value from a string.
      Assert.Throws<InvalidOperationException>(() => image.StringToParameter("01", parameter));

      // a parameter of another provider gets the binary DbType only
      var odbc = new OdbcParameter();
      // An OdbcParameter has no SqlDbType, so only the generic DbType is set.
      new ByteArrayAsVarbinaryMax().ValueToParameter(new byte[] { 1 }, odbc);
      Assert.Equal(DbType.Binary, odbc.DbType);
    }

    [Fact]
    public void StringMappersTypeTheParameterAndRefuseOtherValues()
    {
      var text = Mapper(DataBaseEngine.SqlServerSqlClient, "StringAsText");
      var parameter = new SqlParameter();
      text.StringToParameter("long text", parameter);
      Assert.Equal(SqlDbType.Text, parameter.SqlDbType);
      Assert.Equal("long text", parameter.Value);
      // SQL Server cannot sort TEXT columns, so ordering goes through a cast to NVARCHAR(4000).
      Assert.Equal("CAST(Name as NVARCHAR(4000))", ((ICustomOrderByMapping)text).GetOrderableColumn("Name"));
      Assert.Equal("long text", text.ColumnToValue("long text"));
      Assert.Null(text.ColumnToValue(DBNull.Value));
      // A non-string value is refused. The exception type is not pinned, hence ThrowsAny.
      Assert.ThrowsAny<Exception>(() => text.ValueToParameter(5, parameter));

      new StringAsNText().ValueToParameter("x", parameter);
      Assert.Equal(SqlDbType.NText, parameter.SqlDbType);
      // The length argument does not change these types: both ignore the 20 passed.
      Assert.Equal("NVARCHAR(510)", new StringAsNVarChar510().ColumnType(20));
      Assert.Equal("NVARCHAR(MAX)", new StringAsNVarCharMax().ColumnType(20));
    }
  }
}
