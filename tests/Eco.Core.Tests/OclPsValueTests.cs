/*
 * Checks that one OCL-PS count over a select with a nested size gives the same result three ways:
 * LINQ over the stored objects, GetValue through IOclPsService, and the SQL from
 * ReturnPlatformQueryValue run directly on a plain ADO.NET connection. ValueWithAnInnerSize does
 * the work for any mapper and connection factory. The two facts first create the schema on a
 * SQLite file or an emptied MariaDB, because the helper only writes objects.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using Eco.Persistence;
using Eco.Services;
using MySql.Data.MySqlClient;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// OCL-PS values: a size over a select whose condition holds a size of its own, fetched with GetValue, and the
  /// SQL ReturnPlatformQueryValue gives for it, both checked against the objects in the store.
  /// </summary>
  public partial class PersistenceTests
  {
    /// <summary>
    /// Counts the people who own at least two cars.
    /// </summary>
    const string OwnersOfTwoCars = "Person.allInstances->select(p | p.Cars->size >= 2)->size";

    static void ValueWithAnInnerSize(Func<PersistenceMapper> mapper, Func<DbConnection> connection)
    {
      var space = Open(mapper());
      var ann = new Person(space) { Name = "Ann" };
      var bob = new Person(space) { Name = "Bob" };
      var cid = new Person(space) { Name = "Cid" };
      // Ann is listed twice, Bob three times and Cid once, so only Ann and Bob pass the inner size
      // >= 2 and the expected count is 2.
      foreach (var owner in new[] { ann, ann, bob, bob, bob, cid })
        new Car(space) { Owner = owner };
      Save(space);
      Close(space);

      space = Open(mapper());
      // A fresh space reads the count back, so the expected value comes from persisted data and
      // not from objects still held in memory.
      int inStore = space.GetEcoService<IExtentService>().AllInstances<Person>().Count(p => p.Cars.Count >= 2);
      Close(space);
      Assert.Equal(2, inStore);

      space = Open(mapper());
      var ps = space.GetEcoService<IOclPsService>();
      Assert.Equal(inStore, ps.GetValue(null, null, OwnersOfTwoCars, -1, 0).AsObject);
      // The SQL is fetched while the space is open and then run on a separate connection after the
      // space is closed.
      string sql = ps.ReturnPlatformQueryValue(null, null, OwnersOfTwoCars);
      Close(space);
      using (DbConnection db = connection())
      {
        db.Open();
        using (DbCommand command = db.CreateCommand())
        {
          command.CommandText = sql;
          Assert.Equal(inStore, Convert.ToInt32(command.ExecuteScalar()));
        }
      }
    }

    [Fact]
    public void SQLiteGetsAValueWithAnInnerSize()
    {
      string file = Path.Combine(directory, "oclps-value.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      ValueWithAnInnerSize(() => SQLiteMapper(file), () => new System.Data.SQLite.SQLiteConnection("Data Source=" + file));
    }

    [Fact]
    public void MariaDbGetsAValueWithAnInnerSize()
    {
      EmptyMySql();
      MySqlMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      ValueWithAnInnerSize(MySqlMapper, () => new MySqlConnection(MySqlConnectionString));
    }
  }
}
