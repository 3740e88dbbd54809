/*
 * Tests DbAnalysis on a schema built in memory. The constructor activates the space and makes one
 * database holding one schema. NewTable adds a table with its columns and a primary-key index over
 * the named key columns, and NewFK links one source column to one target column. Each fact builds
 * its tables, runs Analyze over the whole database, then checks the flags and foreign keys the
 * analysis left behind. The last fact checks which persistence mapper the ODBC reflector creates.
 */
using System;
using System.Linq;
using Eco.Modlr.DbReverse;
using Xunit;
using Index = Eco.Modlr.DbReverse.Index;

namespace Eco.DbReverse.Tests
{
  /// <summary>The rules the reverse engineering rests on, on objects made in a DbReverseEcoSpace without a server.</summary>
  public class RuleTests
  {
    /// <summary>
    /// xUnit makes a new instance of the class for each fact, so each fact gets its own space and
    /// no objects carry over between facts.
    /// </summary>
    readonly DbReverseEcoSpace space = new DbReverseEcoSpace();
    readonly Schema schema;

    public RuleTests()
    {
      space.Active = true;
      var db = new Database(space) { Name = "db" };
      schema = new Schema(space) { Name = "", Database = db };
    }

    Table NewTable(string name, string[] columns, params string[] keyColumns)
    {
      var table = new Table(space) { Name = name, Schema = schema };
      foreach (string c in columns)
        new Column(space) { Name = c, Table = table };
      // The key index is named after the table, so table "a" gets "a_pk". It is created even when
      // keyColumns is empty.
      var key = new Index(space) { Name = name + "_pk", PrimaryKey = true, Table = table };
      foreach (string c in keyColumns)
        key.Columns.Add(Col(table, c));
      return table;
    }

    static Column Col(Table table, string name)
    {
      // Single throws when the table has no column of that name, or more than one, so a misspelt
      // name fails the test during setup.
      return table.Columns.Single(c => c.Name == name);
    }

    ForeignKey NewFK(string name, Table from, string fromColumn, Table to, string toColumn)
    {
      // The key belongs to the source table, and each call gives it exactly one source column and
      // one target column.
      var fk = new ForeignKey(space) { Name = name, Table = from };
      fk.SourceColumns.Add(Col(from, fromColumn));
      fk.TargetColumns.Add(Col(to, toColumn));
      return fk;
    }

    [Fact]
    public void A_two_column_key_is_a_link_table_only_when_each_column_starts_one_single_column_foreign_key()
    {
      Table a = NewTable("a", new[] { "id" }, "id");
      Table b = NewTable("b", new[] { "id" }, "id");
      // link has a two-column key where each column starts its own single-column foreign key, one
      // to a and one to b.
      Table link = NewTable("a_b", new[] { "a_id", "b_id" }, "a_id", "b_id");
      NewFK("fk_link_a", link, "a_id", a, "id");
      NewFK("fk_link_b", link, "b_id", b, "id");
      // oneSided has the same key, but only a_id starts a foreign key.
      Table oneSided = NewTable("a_b2", new[] { "a_id", "b_id" }, "a_id", "b_id");
      NewFK("fk_one_a", oneSided, "a_id", a, "id");
      // In twice, b_id starts two foreign keys, one to b and one to a.
      Table twice = NewTable("a_b3", new[] { "a_id", "b_id" }, "a_id", "b_id");
      NewFK("fk_twice_a", twice, "a_id", a, "id");
      NewFK("fk_twice_b", twice, "b_id", b, "id");
      NewFK("fk_twice_b_as_a", twice, "b_id", a, "id");
      // threeKeys has three key columns, and c starts no foreign key.
      Table threeKeys = NewTable("a_b_c", new[] { "a_id", "b_id", "c" }, "a_id", "b_id", "c");
      NewFK("fk_three_a", threeKeys, "a_id", a, "id");
      NewFK("fk_three_b", threeKeys, "b_id", b, "id");

      // Analysis runs once over the whole database, after every table and key has been made.
      new DbAnalysis().Analyze(schema.Database);

      Assert.True(link.IsLinkTable);
      Assert.All(link.ForeignKeys, fk => Assert.True(fk.IsLinkTableFK));
      Assert.False(oneSided.IsLinkTable);
      Assert.False(twice.IsLinkTable);
      Assert.False(threeKeys.IsLinkTable);
      Assert.DoesNotContain(twice.ForeignKeys.Concat(threeKeys.ForeignKeys), fk => fk.IsLinkTableFK);
    }

    [Fact]
    public void Foreign_keys_are_duplicates_only_when_source_and_target_columns_are_the_same()
    {
      Table a = NewTable("a", new[] { "id", "code" }, "id");
      Table b = NewTable("b", new[] { "id", "a_id" }, "id");
      // fk3 repeats both of fk1's columns. fk2 shares fk1's source column but targets code, so
      // only fk3 counts as a duplicate.
      NewFK("fk1", b, "a_id", a, "id");
      NewFK("fk2", b, "a_id", a, "code");
      NewFK("fk3", b, "a_id", a, "id");

      new DbAnalysis().Analyze(schema.Database);

      // The names are sorted so the check does not depend on the order the analysis leaves the
      // keys in. fk3 is expected to be gone.
      Assert.Equal(new[] { "fk1", "fk2" }, b.ForeignKeys.Select(fk => fk.Name).OrderBy(n => n));
    }

    [Fact]
    public void The_ODBC_reflector_finds_the_projects_own_mapper_assembly_by_its_simple_name()
    {
      // The type is looked up by name in DbReflector's assembly. The true argument lets Activator
      // use a non-public parameterless constructor.
      var reflector = (DbReflector)Activator.CreateInstance(typeof(DbReflector).Assembly.GetType("Eco.Modlr.DbReverse.ODBCReflector"), true);

      // Null is passed as the argument, and only the full type name of the created mapper is
      // checked.
      Assert.Equal("Eco.Persistence.PersistenceMapperODBC", reflector.CreatePersistenceMapper(null).GetType().FullName);
    }
  }
}
