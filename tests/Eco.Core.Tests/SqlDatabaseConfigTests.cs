/*
 * Checks SqlDatabaseConfig's text helpers on a bare configuration. These helpers quote and dequote
 * identifiers, build string literals, parse the reserved-word list and fill in the drop statement
 * templates. Each test starts from NewConfig, which gives the basic default values before any
 * property is changed.
 */
using Eco.Persistence.Configuration;
using Xunit;

namespace Eco.Core.Tests
{
  public class SqlDatabaseConfigTests
  {
    static SqlDatabaseConfig NewConfig()
    {
      // No owner is passed; the helpers tested here need only the configuration's own properties.
      var config = new SqlDatabaseConfig(null);
      config.SetInitialValuesForBasicProperties();
      return config;
    }

    [Fact]
    public void NamesAreQuotedOnlyWhenNeededAndDequotedBack()
    {
      var config = NewConfig();
      // By default a plain name is returned unquoted.
      Assert.Equal("Person", config.QuoteName("Person"));
      config.SqlPreQuoteChar = "[";
      config.SqlPostQuoteChar = "]";
      // A name with a space is quoted even while QuoteSqlNames is off.
      Assert.Equal("[My Table]", config.QuoteName("My Table"));
      config.QuoteSqlNames = true;
      // With QuoteSqlNames on, every name is quoted, so Order becomes [Order].
      Assert.Equal("[Order]", config.QuoteName("Order"));
      // ForceQuoteName does not quote a name a second time when it is already bracketed.
      Assert.Equal("[Order]", config.ForceQuoteName("[Order]"));
      Assert.Equal("Order", config.DeQuoteName("[Order]"));
    }

    [Fact]
    public void StringLiteralsDoubleTheQuote()
    {
      var config = NewConfig();
      Assert.Equal("'it''s'", config.MakeStringLiteral("it's"));
      // A value that is already a literal passes through. ForcedMakeStringLiteral instead doubles
      // each quote and wraps the result again, so 'x' becomes '''x'''.
      Assert.Equal("'x'", config.MakeStringLiteral("'x'"));
      Assert.Equal("'''x'''", config.ForcedMakeStringLiteral("'x'"));
      // A null value gives the empty literal.
      Assert.Equal("''", config.MakeStringLiteral(null));
    }

    [Fact]
    public void ReservedWordsAreUpperCasedAndLookedUp()
    {
      var config = NewConfig();
      // Commas, line breaks and empty entries all separate words, so three names are stored,
      // upper-cased. The property reads them back joined by commas.
      config.ReservedWords = "select, from," + System.Environment.NewLine + "order,,";
      Assert.True(config.ReservedWordsHash.ContainsKey("SELECT"));
      Assert.True(config.ReservedWordsHash.ContainsKey("ORDER"));
      Assert.Equal(3, config.ReservedWordsHash.Count);
      Assert.Equal("SELECT,FROM,ORDER", config.ReservedWords);
      config.ClearReservedWords();
      Assert.False(config.ReservedWordsHash.ContainsKey("SELECT"));
    }

    [Fact]
    public void DropTemplatesAreFilledIn()
    {
      var config = NewConfig();
      Assert.Equal("DROP TABLE T1", config.GetDropTableQuery("T1"));
      Assert.Equal("DROP INDEX IX1", config.GetDropIndexQuery("T1", "IX1"));
      // <TableName> gets the table as passed and <TableNameNoBrackets> gets it without brackets.
      // <ColumnName> gets the column, and {0} gets table plus column with brackets and dots
      // removed: [dbo.T] and [C] give dboTC.
      config.DropColumnTemplate = "ALTER TABLE <TableName> DROP CONSTRAINT DF_{0}; ALTER TABLE <TableNameNoBrackets> DROP <ColumnName>";
      config.SqlPreQuoteChar = "[";
      config.SqlPostQuoteChar = "]";
      Assert.Equal("ALTER TABLE [dbo.T] DROP CONSTRAINT DF_dboTC; ALTER TABLE dbo.T DROP [C]",
        config.GetDropColumnQuery("[dbo.T]", "[C]"));
    }

    [Fact]
    public void WithoutAPreQuoteNamesAreQuotedWithTheQuoteChar()
    {
      var config = NewConfig();
      // Without a pre-quote character the double quote is used on both sides. A name already in
      // double quotes is kept as it is.
      Assert.Equal("\"My Table\"", config.QuoteName("My Table"));
      config.QuoteSqlNames = true;
      Assert.Equal("\"Order\"", config.QuoteName("Order"));
      Assert.Equal("\"Order\"", config.QuoteName("\"Order\""));
    }
  }
}
