/*
 * Tests how an SqlDatabaseConfig is set up for each database engine, using TestModel.Config and
 * DatabaseEngineInitializer.InitializeDbEngineSettings. The tests check name quoting, the renaming
 * of reserved words, the drop-index and top/limit texts, and the list of key mappers. ColumnFor
 * runs a name through Common.ExpandName with the config, so a word the engine reserves comes back
 * with "_" appended. The theory checks four engines row by row, one fact sets up every engine, and
 * another sets a SQL Server config up again for MySQL and checks that nothing of SQL Server
 * remains.
 */
using System.Linq;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Xunit;

namespace Eco.Core.Tests
{
  public class DatabaseEngineInitializerTests
  {
    /// <summary>
    /// Expands the "&lt;Name&gt;" template for one name, within the config's maximum identifier
    /// length and with "_" as separator; a reserved word comes back suffixed, so "Order" gives
    /// "Order_" for all four engines of the theory.
    /// </summary>
    static string ColumnFor(SqlDatabaseConfig config, string name)
    {
      return Common.ExpandName("<Name>", name, config.MaxDbIdentifierLength, config, "_", false);
    }

    /// <summary>
    /// Joins the key mapper names in the config's own order, so one string compare checks both the
    /// set and its order.
    /// </summary>
    static string KeyMapperNames(SqlDatabaseConfig config)
    {
      return string.Join(",", config.KeyMappers.Cast<KeyMapperDefinition>().Select(k => k.Name));
    }

    /// <summary>
    /// Each row holds the engine, its quoting of "Order", a word it reserves and one it leaves
    /// alone, its drop-index text for table T and index IX, its top keyword and suffix, and any key
    /// mappers beyond the six shared ones. SQL Server reserves "Top" and leaves "Limit"; MySQL does
    /// the reverse, and only SQL Server adds AutoGuid.
    /// </summary>
    [Theory]
    [InlineData(DataBaseEngine.SqlServerSqlClient, "[Order]", "Top", "Limit", "DROP INDEX T.IX", "TOP", "", ",AutoGuid")]
    [InlineData(DataBaseEngine.MySql5Mys, "Order", "Limit", "Top", "DROP INDEX IX", "", "limit {0}", "")]
    [InlineData(DataBaseEngine.PostgreSQL, "Order", "Cascaded", "Top", "DROP INDEX IX", "", "limit {0}", "")]
    [InlineData(DataBaseEngine.DB2, "Order", "Nodename", "Top", "DROP INDEX IX", "", "FETCH FIRST {0} ROWS ONLY OPTIMIZE FOR {0} ROWS", "")]
    public void EachEngineGetsItsQuotingWordsTemplatesAndKeyMappers(DataBaseEngine engine, string quotedOrder,
      string reservedWord, string freeWord, string dropIndex, string top, string topSuffix, string moreKeyMappers)
    {
      var config = TestModel.Config(engine);
      Assert.Equal(quotedOrder, config.QuoteName("Order"));
      Assert.Equal("Order_", ColumnFor(config, "Order"));
      // For example, DB2 turns "Nodename" into "Nodename_" and PostgreSQL turns "Cascaded" into
      // "Cascaded_".
      Assert.Equal(reservedWord + "_", ColumnFor(config, reservedWord));
      Assert.Equal(freeWord, ColumnFor(config, freeWord));
      // Only the SQL Server row puts the table name in the drop text ("T.IX"); the other engines
      // name the index alone.
      Assert.Equal(dropIndex, config.GetDropIndexQuery("T", "IX"));
      Assert.Equal(top, config.SqlTopKeyword);
      Assert.Equal(topSuffix, config.SqlTopQuerySuffix);
      Assert.Equal("DefaultEcoIdMapper,Int64,Attribute,AutoInc,AutoInc16,Guid" + moreKeyMappers, KeyMapperNames(config));
    }

    [Fact]
    public void PresetsOfAllEnginesLoadTheirWordLists()
    {
      // Every engine's preset must load without throwing; after that, one word each is checked
      // from the Oracle and Interbase lists.
      foreach (DataBaseEngine engine in System.Enum.GetValues(typeof(DataBaseEngine)))
        TestModel.Config(engine);
      Assert.Equal("ROWNUM_", ColumnFor(TestModel.Config(DataBaseEngine.OracleClient), "ROWNUM"));
      Assert.Equal("Generator_", ColumnFor(TestModel.Config(DataBaseEngine.InterbaseSqlDialect3), "Generator"));
    }

    [Fact]
    public void ReinitializingForAnotherEngineKeepsNothingOfTheFirst()
    {
      var config = TestModel.Config(DataBaseEngine.SqlServerSqlClient);
      // The config was first set for SQL Server, so these asserts show that a second set-up
      // replaces the earlier reserved words, key mappers and quoting instead of adding to them.
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql5Mys, config);
      Assert.Equal("Top", ColumnFor(config, "Top"));
      Assert.Null(config.KeyMappers.FindByName("AutoGuid"));
      Assert.Equal("Order", config.QuoteName("Order"));
    }
  }
}
