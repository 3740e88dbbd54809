using System;
using System.IO;
using System.Linq;
using Eco.FrameworkImpl.Ocl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// OCL-PS: OCL queries translated to SQL and run in SQLite, MariaDB and PostgreSQL over saved objects, in a new
  /// space that has loaded nothing. (A part of PersistenceTests, so the server tests do not run in parallel.)
  /// </summary>
  public partial class PersistenceTests
  {
    static string[] Names(IObjectList list)
    {
      return list.Cast<IObject>().Select(o => ((Person)o.AsObject).Name).ToArray();
    }

    static void OclQueriesRunInTheDatabase(Func<PersistenceMapper> mapper)
    {
      var space = Open(mapper());
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      var bob = new Person(space) { Name = "Bob", FavouriteColour = Colour.Blue };
      new Person(space) { Name = "Cid", FavouriteColour = Colour.Red };
      new Car(space) { Plate = "AB-1", Owner = ann };
      new Car(space) { Plate = "CD-2", Owner = bob };
      Save(space);
      Close(space);

      space = Open(mapper());
      var ps = space.GetEcoService<IOclPsService>();
      var extent = space.GetEcoService<IExtentService>();
      IObjectList found = ps.Execute("Person.allInstances->select(p | p.Name = 'Ann')");
      Assert.Equal(new[] { "Ann" }, Names(found));
      Assert.Single(extent.AllLoadedInstances<Person>());   // only the answer came into the space
      string sql = ps.ReturnPlatformQuery(null, null, "Person.allInstances->select(p | p.Name = 'Ann')");
      Assert.Contains("WHERE", sql);

      // the handle runs its expression through the same service
      var handle = new OclPSHandle
      {
        RootHandle = new ReferenceHandle { EcoSpaceType = typeof(DemoEcoSpace), EcoSpace = space },
        Expression = "Person.allInstances->select(p | p.Name <> 'Ann')->orderBy(p | p.Name)"
      };
      handle.Execute();
      Assert.Equal(new[] { "Bob", "Cid" }, Names((IObjectList)handle.Element));

      Assert.Equal(new[] { "Bob", "Cid" },
        Names(ps.Execute("Person.allInstances->select(p | p.Name > 'Ann' and not (p.Name = 'Dan'))->orderBy(p | p.Name)")));
      Assert.Equal(new[] { "Cid", "Ann" },
        Names(ps.Execute("Person.allInstances->select(p | p.Name = 'Cid' or p.Name = 'Ann')->orderDescending(p | p.Name)")));
      IObjectList cars = ps.Execute("Car.allInstances->select(c | c.Owner.Name = 'Bob')");
      Assert.Equal(new[] { "CD-2" }, cars.Cast<IObject>().Select(o => ((Car)o.AsObject).Plate).ToArray());
      Assert.Equal(new[] { "Bob" }, Names(ps.Execute("Person.allInstances->select(p | p.Cars->size = 1)->reject(p | p.Name = 'Ann')")));
      // self goes into the SQL as the id of the saved object
      var annObject = found[0];
      Assert.Equal(new[] { "AB-1" }, ps.Execute(annObject, "Car.allInstances->select(c | c.Owner = self)")
        .Cast<IObject>().Select(o => ((Car)o.AsObject).Plate).ToArray());
      Assert.Equal(2, ps.GetValue(null, null, "Person.allInstances->select(p | p.Name <> 'Ann')->size", -1, 0).AsObject);

      // external variables: a string and an object
      var factory = space.GetEcoService<IVariableFactoryService>();
      Assert.Equal(new[] { "Cid" }, Names(ps.Execute(null, factory.CreateVariableList("who", "Cid"),
        "Person.allInstances->select(p | p.Name = who)", -1, 0)));
      Assert.Equal(new[] { "AB-1" }, ps.Execute(null, factory.CreateVariableList("owner", annObject),
        "Car.allInstances->select(c | c.Owner = owner)", -1, 0).Cast<IObject>().Select(o => ((Car)o.AsObject).Plate).ToArray());
      Close(space);
    }

    [Fact]
    public void SQLiteRunsOclQueries()
    {
      string file = Path.Combine(directory, "oclps.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      OclQueriesRunInTheDatabase(() => SQLiteMapper(file));
    }

    [Fact]
    public void MariaDbRunsOclQueries()
    {
      EmptyMySql();
      MySqlMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      OclQueriesRunInTheDatabase(MySqlMapper);
    }

    [Fact]
    public void PostgreSqlRunsOclQueries()
    {
      EmptyPg();
      PgMapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      OclQueriesRunInTheDatabase(PgMapper);
    }

    /// <summary>An operation without a SQL translation is reported, with its position, before any query runs.</summary>
    [Fact]
    public void OclPsReportsWhatTheDatabaseCanNotRun()
    {
      string file = Path.Combine(directory, "oclps-rule.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      var space = Open(SQLiteMapper(file));
      var error = Assert.Throws<EBoldOCLAbort>(() =>
        space.GetEcoService<IOclPsService>().Execute("Person.allInstances->select(p | p.Name.substring(1, 1) = 'A')"));
      Assert.Contains("substring", error.Message);
      Assert.StartsWith("39:", error.Message);
      Close(space);
    }
  }
}
