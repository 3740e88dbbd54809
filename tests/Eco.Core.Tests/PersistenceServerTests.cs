/*
 * Runs the shared persistence scenarios against MariaDB, PostgreSQL and Firebird servers. It also
 * covers a schema evolution on PostgreSQL, MariaDB and SQLite, an optimistic-locking conflict, and
 * a query that repeats a parameter. Each mapper factory builds a new, unopened mapper per call,
 * because the scenarios want a fresh mapper for every space they open. Server tests drop every
 * table with EmptyDatabase and create the schema from the demo type system before running a
 * scenario.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.Core.Tests.Evolved;
using Eco.Persistence.Configuration;
using FirebirdSql.Data.FirebirdClient;
using MySql.Data.MySqlClient;
using NorviRen.Persistence;
using Npgsql;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// The round trip against MariaDB, PostgreSQL and Firebird servers (.ci/databases starts them), a schema evolution and an
  /// optimistic-locking conflict. The connection strings come from ECO_TEST_MYSQL, ECO_TEST_PG and ECO_TEST_FIREBIRD; an unreachable
  /// server fails the test. Each test empties the database first.
  /// </summary>
  public partial class PersistenceTests
  {
    /// <summary>
    /// Each connection string comes from an environment variable and falls back to a local default
    /// when the variable is unset.
    /// </summary>
    static readonly string MySqlConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_MYSQL")
      ?? "Server=127.0.0.1;Port=3306;Database=eco_test;Uid=eco;Pwd=eco;SslMode=Disabled";
    static readonly string PgConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_PG")
      ?? "Host=127.0.0.1;Port=5432;Database=eco_test;Username=eco;Password=eco";
    static readonly string FirebirdConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_FIREBIRD")
      ?? "DataSource=127.0.0.1;Port=3050;Database=eco_test;User=eco;Password=eco";

    /// <summary>
    /// Applies the MySql5Mys engine preset to SqlDatabaseConfig, then attaches a new
    /// MySqlConnection that has not been opened.
    /// </summary>
    static PersistenceMapperMySql MySqlMapper()
    {
      var mapper = new PersistenceMapperMySql();
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql5Mys, mapper.SqlDatabaseConfig);
      mapper.Connection = new MySqlConnection(MySqlConnectionString);
      return mapper;
    }

    static PersistenceMapperPostgreSQL PgMapper()
    {
      var mapper = new PersistenceMapperPostgreSQL();
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.PostgreSQL, mapper.SqlDatabaseConfig);
      mapper.Connection = new NpgsqlConnection(PgConnectionString);
      return mapper;
    }

    /// <summary>The mapper as 025's FirebirdReflector sets it up: its own InitializeSqlDatabaseConfig.</summary>
    static PersistenceMapperFirebird FirebirdMapper()
    {
      var mapper = new PersistenceMapperFirebird { ConnectionString = FirebirdConnectionString };
      // Firebird gets its settings from the mapper's own InitializeSqlDatabaseConfig instead of
      // the shared preset initializer.
      mapper.InitializeSqlDatabaseConfig();
      return mapper;
    }

    /// <summary>Drops every table of the test database.</summary>
    static void EmptyDatabase(DbConnection connection, string listTables, string dropTable)
    {
      // The using disposes the connection passed in, so each caller hands over a new one.
      using (connection)
      {
        connection.Open();
        // All table names are read first, so the reader is closed before the drop commands run on
        // the same connection.
        var tables = new List<string>();
        using (var command = connection.CreateCommand())
        {
          command.CommandText = listTables;
          using (var reader = command.ExecuteReader())
            while (reader.Read())
              tables.Add(reader.GetString(0));
        }
        foreach (string table in tables)
          using (var command = connection.CreateCommand())
          {
            // dropTable is a format string whose {0} takes the table name. MariaDB quotes it with
            // backticks; PostgreSQL uses double quotes and adds CASCADE so dependent constraints
            // go too.
            command.CommandText = string.Format(dropTable, table);
            command.ExecuteNonQuery();
          }
      }
    }

    static void EmptyMySql()
    {
      EmptyDatabase(new MySqlConnection(MySqlConnectionString), "SHOW TABLES", "DROP TABLE `{0}`");
    }

    static void EmptyPg()
    {
      EmptyDatabase(new NpgsqlConnection(PgConnectionString),
        "SELECT table_name FROM information_schema.tables WHERE table_schema = 'public'", "DROP TABLE \"{0}\" CASCADE");
    }

    [Fact]
    public void MariaDbDatabaseKeepsObjectsAcrossSpaces()
    {
      EmptyMySql();
      MySqlMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(MySqlMapper);
      ObjectsAreFetchedByExternalId(MySqlMapper);
    }

    [Fact]
    public void PostgreSqlDatabaseKeepsObjectsAcrossSpaces()
    {
      EmptyPg();
      PgMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(PgMapper);
      ObjectsAreFetchedByExternalId(PgMapper);
    }

    [Fact]
    public void FirebirdDatabaseKeepsObjectsAcrossSpaces()
    {
      // Firebird lists its non-system tables in descending relation id, so later tables are
      // dropped before earlier ones.
      EmptyDatabase(new FbConnection(FirebirdConnectionString),
        "SELECT TRIM(RDB$RELATION_NAME) FROM RDB$RELATIONS WHERE RDB$SYSTEM_FLAG = 0 ORDER BY RDB$RELATION_ID DESC", "DROP TABLE {0}");
      FirebirdMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(FirebirdMapper);
    }

    /// <summary>
    /// Works like Open but for any DefaultEcoSpace subclass; here it opens the evolved model's
    /// space.
    /// </summary>
    static T OpenSpace<T>(PersistenceMapper mapper) where T : DefaultEcoSpace, new()
    {
      var space = new T();
      space.PersistenceMapper = mapper;
      space.Active = true;
      return space;
    }

    /// <summary>
    /// A database made for the example model is evolved to a model with one more attribute: the evolutor's
    /// script adds the column, the stored objects keep their values and the new attribute is saved and read.
    /// </summary>
    [Fact]
    public void PostgreSqlDatabaseEvolvesToModelWithOneMoreAttribute()
    {
      EmptyPg();
      EvolveToModelWithOneMoreAttribute(PgMapper);
    }

    [Fact]
    public void MariaDbDatabaseEvolvesToModelWithOneMoreAttribute()
    {
      EmptyMySql();
      EvolveToModelWithOneMoreAttribute(MySqlMapper);
    }

    [Fact]
    public void SQLiteDatabaseEvolvesToModelWithOneMoreAttribute()
    {
      // A new temporary file on every run, so the schema is always created from scratch.
      string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");
      EvolveToModelWithOneMoreAttribute(() => SQLiteMapper(file));
    }

    static void EvolveToModelWithOneMoreAttribute(Func<PersistenceMapperDb> newMapper)
    {
      // The schema is built for the demo model, and one person with a car is stored before the
      // evolution.
      newMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      var space = Open(newMapper());
      new ObjectSpaceDemo.Car(space) { Plate = "AB-1", Owner = new ObjectSpaceDemo.Person(space) { Name = "Ann", FavouriteColour = Colour.Blue } };
      Save(space);
      Close(space);

      var mapper = newMapper();
      // The evolutor is obtained for the evolved model's type system and handed back in finally,
      // even if a step throws.
      var evolutor = mapper.GetEvolutor(EvolvedEcoSpace.GetTypeSystemService());
      try
      {
        // GenerateErrors and GenerateDbScript read what CalculateScript produced, and
        // ExecuteScript applies it; the script is expected to mention the new Age column.
        evolutor.CalculateScript();
        Assert.Empty(evolutor.GenerateErrors());
        string script = string.Join("\n", evolutor.GenerateDbScript());
        Assert.Contains("Age", script, StringComparison.OrdinalIgnoreCase);
        evolutor.ExecuteScript();
      }
      finally
      {
        mapper.ReturnEvolutor(evolutor);
      }

      // Reading through the evolved model shows that the old values survived the change of schema.
      var evolved = OpenSpace<EvolvedEcoSpace>(newMapper());
      var ann = evolved.GetEcoService<IExtentService>().AllInstances<Evolved.Person>().Single();
      Assert.Equal("Ann", ann.Name);
      Assert.Equal(Colour.Blue, ann.FavouriteColour);
      Assert.Equal("AB-1", ann.Cars.Single().Plate);
      ann.Age = 42;
      evolved.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(evolved.GetEcoService<IDirtyListService>().AllDirtyObjects());
      evolved.Active = false;

      // A second evolved space reads 42 back from the database rather than from memory.
      evolved = OpenSpace<EvolvedEcoSpace>(newMapper());
      Assert.Equal(42, evolved.GetEcoService<IExtentService>().AllInstances<Evolved.Person>().Single().Age);
      evolved.Active = false;
    }

    /// <summary>Two spaces with optimistic locking change the same person: the second save is refused.</summary>
    [Fact]
    public void MariaDbRefusesSaveOverAChangeMadeMeanwhile()
    {
      EmptyMySql();
      MySqlMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      var space = Open(MySqlMapper());
      new ObjectSpaceDemo.Person(space) { Name = "Ann" };
      Save(space);
      Close(space);

      // Both spaces load Ann before either one saves, so each holds the same version of her.
      var first = new DemoEcoSpace { PersistenceMapper = MySqlMapper(), OptimisticLocking = true };
      first.Active = true;
      var second = new DemoEcoSpace { PersistenceMapper = MySqlMapper(), OptimisticLocking = true };
      second.Active = true;
      var annInFirst = first.GetEcoService<IExtentService>().AllInstances<ObjectSpaceDemo.Person>().Single();
      var annInSecond = second.GetEcoService<IExtentService>().AllInstances<ObjectSpaceDemo.Person>().Single();
      annInFirst.Name = "Anna";
      Save(first);
      annInSecond.Name = "Annie";
      // first has already saved Anna, so second's save of Annie is refused, and the message counts
      // one object.
      var refused = Assert.Throws<InvalidOperationException>(() => Save(second));
      Assert.Contains("Optimistic locking failed for 1 objects", refused.Message);
      Assert.Equal(1, second.GetEcoService<IDirtyListService>().AllDirtyObjects().Count);
      // The refused change is still dirty, so the space must be allowed to deactivate with it.
      second.AllowDeactivateDirty = true;
      Close(second);
      Close(first);

      space = Open(MySqlMapper());
      // Only first's change reached the database.
      Assert.Equal("Anna", space.GetEcoService<IExtentService>().AllInstances<ObjectSpaceDemo.Person>().Single().Name);
      Close(space);
    }

    /// <summary>A statement that uses one parameter twice runs on MariaDB through the mapper's database.</summary>
    [Fact]
    public void MariaDbRunsAStatementThatUsesAParameterTwice()
    {
      var mapper = MySqlMapper();
      // A database connection is taken straight from the mapper's pool, without any eco space, and
      // is returned at the end.
      Eco.Persistence.Connection.IDatabase db = mapper.ConnectionPool.RetrieveDatabaseConnection(true);
      db.Open();
      Eco.Persistence.Connection.IQuery query = db.GetQuery();
      // The named parameter :v appears twice but is set once; with 40, the two columns are 41 and
      // 42.
      query.AssignSqlText("SELECT :v + 1, :v + 2");
      query.ParamByName("v").Value = 40;
      query.Open();
      // Convert.ToInt64 accepts whichever integer type the driver returns for the sums.
      Assert.Equal(41L, Convert.ToInt64(query[0].Value));
      Assert.Equal(42L, Convert.ToInt64(query[1].Value));
      query.Close();
      db.ReleaseQuery(query);
      mapper.ConnectionPool.ReturnDatabaseConnection(db);
    }
  }
}
