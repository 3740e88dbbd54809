/*
 * Checks the OracleClient persistence settings without a database server: the engine's attribute
 * mapper table and identifier limits, how the VARCHAR2 mapper stores empty strings, and how the
 * BLOB, CLOB and NCLOB mappers fill OracleParameter objects. OracleClientConfig registers the
 * mappers and then fills a new SqlDatabaseConfig for the OracleClient engine.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.OracleClient;
using Xunit;

namespace Eco.Net48.Tests
{
  // 045's Oracle mapper without a server: its engine settings and the OracleClient attribute mappers
  public class OracleTests
  {
    static SqlDatabaseConfig OracleClientConfig()
    {
      // Registration comes first because the engine initializer builds the config's mapper list
      // from the registered attribute mappers.
      PersistenceMapperOracle.RegisterAttributeMappers();
      var config = new SqlDatabaseConfig(null);
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.OracleClient, config);
      return config;
    }

    [Fact]
    public void OracleClientEngineTakesTheOracleClientMappersAndOracleNameLimits()
    {
      var config = OracleClientConfig();
      // Each lookup by type or mapper name checks that the OracleClient engine uses the
      // Oracle-specific mapper class for that entry.
      Assert.Equal(typeof(StringAsVarChar2), config.PersistenceMappers.FindByName("System.String").Mapper);
      Assert.Equal(typeof(ByteArrayAsBlob), config.PersistenceMappers.FindByName("System.Byte[]").Mapper);
      Assert.Equal(typeof(StringAsClob), config.PersistenceMappers.FindByName("StringAsText").Mapper);
      Assert.Equal(typeof(StringAsNClob), config.PersistenceMappers.FindByName("StringAsUnicodeText").Mapper);
      // 062's Oracle numeric mappers stay for the OracleClient engine
      Assert.Equal(typeof(Eco.Persistence.Oracle.Int32AsNumber), config.PersistenceMappers.FindByName("System.Int32").Mapper);
      // Both limits are 30 characters.
      Assert.Equal(30, config.MaxIndexNameLength);
      Assert.Equal(30, config.MaxDbIdentifierLength);
      // ExpandName on "<Name>" with "ROWNUM" is expected to give "ROWNUM_", with the "_" passed as
      // its suffix argument appended.
      Assert.Equal("ROWNUM_", Common.ExpandName("<Name>", "ROWNUM", config.MaxDbIdentifierLength, config, "_", false));
      // registering again adds nothing twice
      int count = DatabaseEngineInitializer.AttributeMapperList.Count;
      PersistenceMapperOracle.RegisterAttributeMappers();
      Assert.Equal(count, DatabaseEngineInitializer.AttributeMapperList.Count);
    }

    [Fact]
    public void VarChar2KeepsAnEmptyStringApartFromNullInANotNullColumn()
    {
      var mapper = new StringAsVarChar2();
      Assert.Equal("VARCHAR2(255)", mapper.ColumnType(255));
      var parameter = new OracleParameter { IsNullable = false };
      // For a NOT NULL parameter, an empty string is written as EmptyStringMarker, and reading
      // that marker back gives "", so the empty string stays distinct from null.
      mapper.ValueToParameter("", parameter);
      Assert.Equal(StringAsVarChar2.EmptyStringMarker, parameter.Value);
      Assert.Equal("", mapper.ColumnToValue(parameter.Value));
      // Null is written as DBNull.Value and read back as null.
      mapper.ValueToParameter(null, parameter);
      Assert.Equal(DBNull.Value, parameter.Value);
      Assert.Null(mapper.ColumnToValue(DBNull.Value));
      var nullable = new OracleParameter { IsNullable = true };
      // On a nullable parameter the empty string is passed through unchanged.
      mapper.ValueToParameter("", nullable);
      Assert.Equal("", nullable.Value);
      Assert.Throws<ArgumentNullException>(() => mapper.ValueToParameter("x", null));
    }

    [Fact]
    public void LobMappersSetTheOracleLobTypes()
    {
      var blob = new ByteArrayAsBlob();
      Assert.Equal("BLOB", blob.ColumnType(0));
      var parameter = new OracleParameter();
      blob.ValueToParameter(new byte[] { 1, 2 }, parameter);
      Assert.Equal(OracleType.Blob, parameter.OracleType);
      Assert.Equal(new byte[] { 1, 2 }, (byte[])parameter.Value);
      blob.ValueToParameter(null, parameter);
      // A null byte array becomes OracleLob.Null, the very instance, not DBNull.
      Assert.Same(OracleLob.Null, parameter.Value);
      Assert.True(blob.IsEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
      // IsEqual counts null and DBNull.Value as equal values.
      Assert.True(blob.IsEqual(null, DBNull.Value));
      // A BLOB has no string form, so StringToParameter throws.
      Assert.Throws<InvalidOperationException>(() => blob.StringToParameter("x", parameter));

      var clob = new StringAsClob();
      Assert.Equal("CLOB", clob.ColumnType(0));
      clob.ValueToParameter("abc", parameter);
      Assert.Equal(OracleType.Clob, parameter.OracleType);
      // The CLOB mapper passes the string as a char array: "abc" becomes { 'a', 'b', 'c' }.
      Assert.Equal(new[] { 'a', 'b', 'c' }, (char[])parameter.Value);
      var nclob = new StringAsNClob();
      nclob.ValueToParameter("abc", parameter);
      Assert.Equal(OracleType.NClob, parameter.OracleType);
    }
  }
}
