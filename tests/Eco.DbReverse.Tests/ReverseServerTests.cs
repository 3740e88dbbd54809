/*
 * Runs the database reflectors against real MariaDB, PostgreSQL and Firebird servers and checks
 * the Database model they read. RevTables runs a create script when constructed and drops the rev_
 * tables on Dispose, so a using block scopes them to one test; each test then runs ReverseDbStep1
 * with a connection string and a RecordingProgressBar, and inspects reflector.Database. Two
 * helpers hold the assertions: what MariaDB and PostgreSQL report alike, and MariaDB's index and
 * precision details. Some tests add same-named tables in a second database or schema to show the
 * reflector reads only the one its connection names. The Firebird test manages its own tables and
 * also runs DbAnalysis and ModelBuilder on what it reads.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Eco.Modlr.DbReverse;
using Eco.Services;
using Index = Eco.Modlr.DbReverse.Index;
using FirebirdSql.Data.FirebirdClient;
using MySql.Data.MySqlClient;
using Npgsql;
using Xunit;

namespace Eco.DbReverse.Tests
{
  /// <summary>
  /// Reverse engineering of tables the tests create (prefix rev_, dropped after) on MariaDB and PostgreSQL
  /// (.ci/databases starts them; ECO_TEST_MYSQL, ECO_TEST_PG and ECO_TEST_ODBC_MYSQL override the connection strings): rev_owner has an
  /// auto-increment key, rev_item a key, an index and the same foreign key to rev_owner twice, rev_owner_item is a
  /// link table (a two-column key, a foreign key from each column).
  /// </summary>
  [Collection("rev_ tables")]
  public class ReverseServerTests
  {
    /// <summary>
    /// Each connection string comes from its environment variable, with a built-in default when
    /// that variable is unset; the internal ones are also used by ModelBuilderTests.
    /// </summary>
    internal static readonly string MySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_MYSQL")
      ?? "Server=127.0.0.1;Port=3306;Database=eco_test;Uid=eco;Pwd=eco;SslMode=Disabled";
    internal static readonly string PgConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_PG")
      ?? "Host=127.0.0.1;Port=5432;Database=eco_test;Username=eco;Password=eco";
    static readonly string OdbcMySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_ODBC_MYSQL")
      ?? "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=eco_test;Uid=eco;Pwd=eco";

    /// <summary>
    /// IF EXISTS lets every create script and every Dispose start with this whether or not the
    /// tables are there; rev_other is only created in the ODBC test's second database.
    /// </summary>
    const string DropTables = "DROP TABLE IF EXISTS rev_owner_item, rev_item, rev_owner, rev_other";

    /// <summary>
    /// Several statements run as one command text; the two identical foreign keys on
    /// rev_item.owner_id are the duplicate that DbAnalysis is expected to reduce to one.
    /// </summary>
    internal const string MySqlTables = DropTables + @";
      CREATE TABLE rev_owner (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, name VARCHAR(40) NOT NULL) ENGINE=InnoDB;
      CREATE TABLE rev_item (id INT NOT NULL PRIMARY KEY, title VARCHAR(60) NULL, price DECIMAL(10,2) NULL, owner_id INT NOT NULL,
        CONSTRAINT rev_fk_item_owner FOREIGN KEY (owner_id) REFERENCES rev_owner (id),
        CONSTRAINT rev_fk_item_owner2 FOREIGN KEY (owner_id) REFERENCES rev_owner (id)) ENGINE=InnoDB;
      CREATE INDEX rev_ix_item_title ON rev_item (title);
      CREATE TABLE rev_owner_item (owner_id INT NOT NULL, item_id INT NOT NULL, PRIMARY KEY (owner_id, item_id),
        CONSTRAINT rev_fk_oi_owner FOREIGN KEY (owner_id) REFERENCES rev_owner (id),
        CONSTRAINT rev_fk_oi_item FOREIGN KEY (item_id) REFERENCES rev_item (id)) ENGINE=InnoDB";

    /// <summary>
    /// The PostgreSQL script has no price column and uses SERIAL for the key, which is why the
    /// precision check sits only in the MariaDB helper.
    /// </summary>
    const string PgTables = DropTables + @";
      CREATE TABLE rev_owner (id SERIAL PRIMARY KEY, name VARCHAR(40) NOT NULL);
      CREATE TABLE rev_item (id INT NOT NULL PRIMARY KEY, title VARCHAR(60) NULL, owner_id INT NOT NULL,
        CONSTRAINT rev_fk_item_owner FOREIGN KEY (owner_id) REFERENCES rev_owner (id),
        CONSTRAINT rev_fk_item_owner2 FOREIGN KEY (owner_id) REFERENCES rev_owner (id));
      CREATE INDEX rev_ix_item_title ON rev_item (title);
      CREATE TABLE rev_owner_item (owner_id INT NOT NULL, item_id INT NOT NULL, PRIMARY KEY (owner_id, item_id),
        CONSTRAINT rev_fk_oi_owner FOREIGN KEY (owner_id) REFERENCES rev_owner (id),
        CONSTRAINT rev_fk_oi_item FOREIGN KEY (item_id) REFERENCES rev_item (id))";

    /// <summary>Creates the rev_ tables on a server and drops them again when disposed.</summary>
    internal sealed class RevTables : IDisposable
    {
      /// <summary>
      /// A factory rather than one connection: each Execute opens and disposes its own connection,
      /// so creating and dropping do not share one.
      /// </summary>
      readonly Func<DbConnection> connect;

      internal RevTables(Func<DbConnection> connect, string createSql)
      {
        this.connect = connect;
        // The create script runs in the constructor; if it throws, the using block never gets the
        // object, so Dispose is not called.
        Execute(createSql);
      }

      void Execute(string sql)
      {
        using (DbConnection connection = connect())
        {
          connection.Open();
          using (DbCommand command = connection.CreateCommand())
          {
            command.CommandText = sql;
            command.ExecuteNonQuery();
          }
        }
      }

      public void Dispose()
      {
        // The drop uses the same connection factory, so tables made in a second database or schema
        // are dropped there.
        Execute(DropTables);
      }
    }

    /// <summary>Records the steps ReverseDbStep1 announces and the units it takes.</summary>
    internal sealed class RecordingProgressBar : IProgressBar
    {
      /// <summary>
      /// Steps collects the text of each Init call, and Units sums StepIt calls, one unit each or
      /// the given count; Init with a maximum is ignored.
      /// </summary>
      internal readonly List<string> Steps = new List<string>();
      internal int Units;
      public void Init(string stepText) { Steps.Add(stepText); }
      public void Init(int maximum) { }
      public void StepIt() { Units++; }
      public void StepIt(int units) { Units += units; }
    }

    internal static RevTables MySqlTablesCreated()
    {
      return new RevTables(() => new MySqlConnection(MySqlConnectionString), MySqlTables);
    }

    internal static Table TableNamed(Database db, string name)
    {
      // Single spans all schemas, so it throws if the name is missing or occurs in two schemas;
      // the two-schema test filters tables itself instead.
      return db.Schemas.SelectMany(s => s.Tables).Single(t => t.Name == name);
    }

    static Column ColumnNamed(Table table, string name)
    {
      return table.Columns.Single(c => c.Name == name);
    }

    static string Describe(ForeignKey fk)
    {
      // Only for single-column foreign keys, since Single throws on more columns; it yields
      // strings like rev_item.owner_id->rev_owner.id.
      return fk.Table.Name + "." + fk.SourceColumns.Single().Name + "->" + fk.TargetColumns.Single().Table.Name + "." + fk.TargetColumns.Single().Name;
    }

    /// <summary>What both servers give alike: the tables, their columns, single-column primary keys, foreign keys.</summary>
    static void AssertKeysAndForeignKeys(Database db)
    {
      Table owner = TableNamed(db, "rev_owner");
      Table item = TableNamed(db, "rev_item");
      Table link = TableNamed(db, "rev_owner_item");
      Assert.Equal(new[] { "id", "name" }, owner.Columns.Select(c => c.Name).OrderBy(n => n));
      Assert.Equal("System.Int32", ColumnNamed(owner, "id").ClrType);
      Assert.Equal(40, ColumnNamed(owner, "name").CharacterLength);
      Assert.False(ColumnNamed(owner, "name").IsNullable);
      Assert.True(ColumnNamed(item, "title").IsNullable);
      Assert.Equal(new[] { "id" }, owner.PrimaryKey.Columns.Select(c => c.Name));
      // Before Analyze, both identical constraints on rev_item are still read and describe the
      // same way; the link table's keys are sorted so their order is not relied on.
      Assert.Equal(new[] { "rev_item.owner_id->rev_owner.id", "rev_item.owner_id->rev_owner.id" }, item.ForeignKeys.Select(Describe));
      Assert.Equal(new[] { "rev_owner_item.item_id->rev_item.id", "rev_owner_item.owner_id->rev_owner.id" },
        link.ForeignKeys.Select(Describe).OrderBy(d => d));
    }

    /// <summary>MariaDB's indexes, alike through MySql.Data and ODBC: the link table's two-column key, the title index (and the price column's precision and scale).</summary>
    static void AssertMariaDbIndexes(Database db)
    {
      Column price = ColumnNamed(TableNamed(db, "rev_item"), "price");
      // DECIMAL(10,2) is read as precision 10 and scale 2.
      Assert.Equal((10, 2), (price.Precision, price.Scale));
      Assert.Equal(new[] { "item_id", "owner_id" },
        TableNamed(db, "rev_owner_item").PrimaryKey.Columns.Select(c => c.Name).OrderBy(n => n));
      Index titleIndex = TableNamed(db, "rev_item").Indexes.Single(i => i.Name == "rev_ix_item_title");
      Assert.Equal(new[] { "title" }, titleIndex.Columns.Select(c => c.Name));
      Assert.False(titleIndex.Unique);
      // The primary key reports itself unique, while the title index does not.
      Assert.True(TableNamed(db, "rev_owner").PrimaryKey.Unique);
    }

    /// <summary>Beside another database on the server whose foreign key has the same name on other columns (not read).</summary>
    [Fact]
    public void ReverseDbStep1_reads_the_tables_of_a_MariaDB_database()
    {
      // The second database holds tables with the same names and a foreign key named
      // rev_fk_item_owner on other columns; the checks on eco_test show none of it is mixed in.
      using (MySqlTablesCreated())
      using (new RevTables(() => new MySqlConnection(OtherMySqlConnectionString), DropTables + @"; CREATE TABLE rev_owner (id INT NOT NULL PRIMARY KEY) ENGINE=InnoDB;
        CREATE TABLE rev_item (id INT NOT NULL PRIMARY KEY, CONSTRAINT rev_fk_item_owner FOREIGN KEY (id) REFERENCES rev_owner (id)) ENGINE=InnoDB"))
      {
        var reflector = new MySqlReflector();
        var progress = new RecordingProgressBar();
        reflector.ReverseDbStep1(MySqlConnectionString, null, progress);

        Database db = reflector.Database;
        // The Database is the only Database instance in the reflector's own object space.
        Assert.Same(db, reflector.EcoSpace.GetEcoService<IExtentService>().AllInstances<Database>().Single());
        Assert.Equal("eco_test", db.Name);
        AssertKeysAndForeignKeys(db);
        Table owner = TableNamed(db, "rev_owner");
        // AUTO_INCREMENT shows both as the raw Extra value and as IsAutoInc, and the raw column
        // type is kept under ColumnType.
        Assert.Equal("auto_increment", ColumnNamed(owner, "id").CustomInfos.Single(i => i.Key == "Extra").Value);
        Assert.True(ColumnNamed(owner, "id").IsAutoInc);
        AssertMariaDbIndexes(db);
        Assert.Equal("varchar(40)", ColumnNamed(owner, "name").CustomInfos.Single(i => i.Key == "ColumnType").Value);
        // Four steps are announced; the unit count is only required to be positive.
        Assert.Equal(4, progress.Steps.Count);
        Assert.True(progress.Units > 0);
      }
    }

    [Fact]
    public void ReverseDbStep1_reads_the_tables_of_a_PostgreSQL_database()
    {
      using (new RevTables(() => new NpgsqlConnection(PgConnectionString), PgTables))
      {
        var reflector = new PostgresSQLReflector();
        reflector.ReverseDbStep1(PgConnectionString, null, new RecordingProgressBar());

        AssertKeysAndForeignKeys(reflector.Database);
        // With no schema named in the connection, the PostgreSQL tables are found in public.
        Assert.Equal("public", TableNamed(reflector.Database, "rev_owner").Schema.Name);
      }
    }

    /// <summary>A table named as one in public, in a second schema: each keeps its own columns, keys and indexes.</summary>
    [Fact]
    public void ReverseDbStep1_keeps_the_columns_of_same_named_tables_in_two_PostgreSQL_schemas_apart()
    {
      // The second RevTables sets its search path to rev_schema, so its create and drop act on
      // that schema, where rev_item has a different column and no foreign key.
      using (new RevTables(() => new NpgsqlConnection(PgConnectionString), PgTables))
      using (new RevTables(() => new NpgsqlConnection(PgConnectionString + ";Search Path=rev_schema"),
        "CREATE SCHEMA IF NOT EXISTS rev_schema; " + DropTables + "; CREATE TABLE rev_item (id INT NOT NULL PRIMARY KEY, note VARCHAR(10))"))
      {
        var reflector = new PostgresSQLReflector();
        reflector.ReverseDbStep1(PgConnectionString, null, new RecordingProgressBar());

        Table[] items = reflector.Database.Schemas.SelectMany(s => s.Tables).Where(t => t.Name == "rev_item").ToArray();
        Assert.Equal(2, items.Length);
        // Every index column and foreign-key source column of each rev_item must belong to that
        // same table, so columns of one schema's table never show up under the other's.
        Assert.All(items, t => Assert.All(t.Indexes.SelectMany(i => i.Columns).Concat(t.ForeignKeys.SelectMany(fk => fk.SourceColumns)),
          c => Assert.Same(t, c.Table)));
      }
    }

    /// <summary>A second database on the same server, readable by the same login (.ci/databases creates it).</summary>
    static readonly string OtherMySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_MYSQL_OTHER")
      ?? "Server=127.0.0.1;Port=3306;Database=eco_test2;Uid=eco;Pwd=eco;SslMode=Disabled";

    /// <summary>
    /// The ODBC reflector as the editor's engine choice reaches it (by name in DbReflectionDictionary), beside another
    /// database on the server that holds a table of its own (not read); that one instance reverses twice alike.
    /// </summary>
    [Fact]
    public void ReverseDbStep1_reads_the_tables_of_a_MariaDB_database_through_ODBC()
    {
      using (MySqlTablesCreated())
      using (new RevTables(() => new MySqlConnection(OtherMySqlConnectionString), DropTables + "; CREATE TABLE rev_other (id INT NOT NULL)"))
      {
        // The reflector is looked up by the key "odbc" and the same instance runs twice; if the
        // second run kept the first run's tables, TableNamed's Single would throw.
        DbReflector reflector = DbReflector.DbReflectionDictionary["odbc"];
        for (int run = 0; run < 2; run++)
        {
          reflector.ReverseDbStep1(OdbcMySqlConnectionString, null, new RecordingProgressBar());

          // rev_other exists only in the other database, so it must not appear.
          Assert.DoesNotContain(reflector.Database.Schemas.SelectMany(s => s.Tables), t => t.Name == "rev_other");
          AssertKeysAndForeignKeys(reflector.Database);
          AssertMariaDbIndexes(reflector.Database);
        }
      }
    }

    static readonly string FirebirdConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_FIREBIRD")
      ?? "DataSource=127.0.0.1;Port=3050;Database=eco_test;User=eco;Password=eco";

    static void ExecuteOnFirebird(params string[] statements)
    {
      using (var connection = new FbConnection(FirebirdConnectionString))
      {
        // Each statement runs as its own command on one open connection.
        connection.Open();
        foreach (string sql in statements)
          using (var command = new FbCommand(sql, connection))
            command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// The Firebird reflector as the editor takes it, on a Firebird database (names in upper case, as Firebird keeps
    /// them): REV_PLAYER with a string, an int, a timestamp, a boolean and a foreign key to REV_TEAM, built into a model.
    /// </summary>
    [Fact]
    public void ReverseDbStep1_reads_the_tables_of_a_Firebird_database_into_a_model()
    {
      // Firebird keeps unquoted names in upper case, so the lookups below use REV_TEAM and
      // REV_PLAYER; the tables are dropped in finally, even when an assertion fails.
      ExecuteOnFirebird("CREATE TABLE rev_team (id INTEGER NOT NULL PRIMARY KEY, name VARCHAR(40) NOT NULL)",
        "CREATE TABLE rev_player (id INTEGER NOT NULL PRIMARY KEY, name VARCHAR(60), goals INTEGER, born TIMESTAMP, active BOOLEAN, " +
        "team_id INTEGER NOT NULL, CONSTRAINT rev_fk_player_team FOREIGN KEY (team_id) REFERENCES rev_team (id))");
      try
      {
        // The reflector is looked up by the key "Firebird".
        DbReflector reflector = DbReflector.DbReflectionDictionary["Firebird"];
        reflector.ReverseDbStep1(FirebirdConnectionString, null, new RecordingProgressBar());
        Database db = reflector.Database;

        Table team = TableNamed(db, "REV_TEAM");
        Table player = TableNamed(db, "REV_PLAYER");
        Assert.Equal(new[] { "ID" }, team.PrimaryKey.Columns.Select(c => c.Name));
        Assert.Equal(new[] { "ID System.Int32", "NAME System.String" }, team.Columns.Select(c => c.Name + " " + c.ClrType).OrderBy(n => n));
        // The single foreign key is read from TEAM_ID to REV_TEAM.ID.
        Assert.Equal(new[] { "REV_PLAYER.TEAM_ID->REV_TEAM.ID" }, player.ForeignKeys.Select(Describe));

        new DbAnalysis().Analyze(db);
        var package = new Eco.ModelLayer.Package(new Eco.ModelLayer.EcoModelLayerSpace(new Eco.ModelLayer.TypeDictionary(), null) { Active = true });
        new ModelBuilder().BuildModel(db, package, reflector.PMapper.SqlDatabaseConfig, reflector, new List<Table> { team, player }, false);
        var playerClass = package.OwnedElement.OfType<Eco.ModelLayer.Class>().Single(c => c.Name == "REV_PLAYER");
        // BOOLEAN reads as System.Boolean and TIMESTAMP as System.DateTime; the foreign key column
        // TEAM_ID is not an attribute.
        Assert.Equal(new[] { "ACTIVE System.Boolean", "BORN System.DateTime", "GOALS System.Int32", "ID System.Int32", "NAME System.String" },
          playerClass.Feature.Cast<Eco.ModelLayer.Attribute>().Select(a => a.Name + " " + a.Type.Name).OrderBy(n => n));
        // The one foreign key gives the one association.
        Assert.Single(package.OwnedElement.OfType<Eco.ModelLayer.Association>());
      }
      finally
      {
        // REV_PLAYER is dropped first because its foreign key references REV_TEAM.
        ExecuteOnFirebird("DROP TABLE rev_player", "DROP TABLE rev_team");
      }
    }

    [Fact]
    public void Analyze_flags_the_link_table_and_drops_the_duplicate_foreign_key()
    {
      using (MySqlTablesCreated())
      {
        var reflector = new MySqlReflector();
        reflector.ReverseDbStep1(MySqlConnectionString, null, new RecordingProgressBar());
        Database db = reflector.Database;

        // Analyze works on the Database read by step 1.
        new DbAnalysis().Analyze(db);

        Table link = TableNamed(db, "rev_owner_item");
        // rev_owner_item, whose two-column key has a foreign key on each column, is flagged as a
        // link table, and both its foreign keys as link-table keys.
        Assert.True(link.IsLinkTable);
        Assert.All(link.ForeignKeys, fk => Assert.True(fk.IsLinkTableFK));
        Table item = TableNamed(db, "rev_item");
        Assert.False(item.IsLinkTable);
        // Of rev_item's two identical foreign keys only rev_fk_item_owner is left, and neither
        // rev_item nor rev_owner counts as a link table.
        Assert.Equal("rev_fk_item_owner", item.ForeignKeys.Single().Name);
        Assert.False(TableNamed(db, "rev_owner").IsLinkTable);
      }
    }
  }
}
