/*
 * Exercises LINQ queries over a DemoEcoSpace: MemQuery works on the objects already in memory, and
 * PSQuery queries a SQLite file. Ocl casts either query back to EcoQuery to read the OCL text it
 * produced. Each test builds its own space, activates it before creating objects, and checks the
 * generated expression, the names returned, or both. The SQLite test also counts loaded instances,
 * showing that only matching rows are fetched. The remaining tests pin down which operator shapes
 * are refused.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Eco.Linq;
using Eco.Persistence;
using Eco.Services;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  /// <summary>
  /// LINQ to OCL: EcoLinqExtender's MemQuery and PSQuery translate the query to OCL and run it in
  /// memory or, through OCL-PS, in the database.
  /// </summary>
  public class LinqTests
  {
    /// <summary>
    /// Works only on queries started from MemQuery or PSQuery; any other IQueryable fails the cast
    /// with InvalidCastException.
    /// </summary>
    private static string Ocl<T>(IQueryable<T> query)
    {
      return ((EcoQuery<T>)query).GetResultingOclExpression();
    }

    private static string[] Names(IEnumerable<Person> people)
    {
      // Enumerating here runs the query, so the OCL is evaluated at this call. Callers compare the
      // array in order, so the result depends on whether the query sorted.
      return people.Select(p => p.Name).ToArray();
    }

    [Fact]
    public void MemQueryBuildsOclAndReturnsTheObjects()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "A1", Owner = ann };
      new Person(es) { Name = "Bob" };
      new Person(es) { Name = "Cid" };
      string who = "Bob";

      IQueryable<Person> query = es.MemQuery<Person>().Where(p => p.Name == who || p.Cars.Count > 0).OrderBy(p => p.Name);
      // The captured local who appears as an OCL variable named who1 rather than as its value. The
      // lambda parameters get generated names: OrderBy gets _gensym1 and the filter gets _gensym2.
      Assert.Equal("Person.allInstances->select(_gensym2 | ((_gensym2.Name = who1) or (_gensym2.Cars->size > 0)))->orderby(_gensym1 | _gensym1.Name)", Ocl(query));
      // Ann matches through her car and Bob through the name; Cid matches neither.
      Assert.Equal(new[] { "Ann", "Bob" }, Names(query));
      // CarCount == 0 leaves Bob and Cid. Descending order gives Cid, Bob, and Skip(1).Take(1)
      // leaves Bob.
      Assert.Equal(new[] { "Bob" }, Names(es.MemQuery<Person>().Where(p => p.CarCount == 0).OrderByDescending(p => p.Name).Skip(1).Take(1)));
      Assert.Same(ann, es.MemQuery<Person>().Where(p => p.Name == "Ann").Single());
      // A Select projecting to a member value is accepted, unlike the anonymous-type projection
      // refused below. Navigation through Owner inside the filter is translated as well.
      Assert.Equal(new[] { "A1" }, es.MemQuery<Car>().Where(c => c.Owner.Name == "Ann").Select(c => c.Plate).ToList().ToArray());
    }

    [Fact]
    public void PSQueryLoadsOnlyTheMatchingObjectsFromSQLite()
    {
      string directory = Path.Combine(Path.GetTempPath(), "vmlinq-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(directory);
      string file = Path.Combine(directory, "linq.db");
      // Each space gets its own mapper and connection on the same file. The reading space
      // therefore sees only what the writer saved, not the writer's in-memory objects.
      PersistenceMapperSQLite Mapper() => new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + file) };
      try
      {
        Mapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
        var writer = new DemoEcoSpace { PersistenceMapper = Mapper() };
        writer.Active = true;
        new Car(writer) { Plate = "A1", Owner = new Person(writer) { Name = "Ann" } };
        new Person(writer) { Name = "Bob" };
        new Person(writer) { Name = "Cid" };
        // Saves every dirty object; without this the second space would find no rows.
        writer.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(writer.GetEcoService<IDirtyListService>().AllDirtyObjects());
        writer.Active = false;

        var es = new DemoEcoSpace { PersistenceMapper = Mapper() };
        es.Active = true;
        var extent = es.GetEcoService<IExtentService>();
        string who = "Bob";
        Assert.Equal(new[] { "Bob" }, Names(es.PSQuery<Person>().Where(p => p.Name == who)));
        // Filtering in the database loaded only Bob, so the extent holds exactly one Person.
        Assert.Single(extent.AllLoadedInstances<Person>());
        // the derived CarCount goes to the database as its derivation
        IQueryable<Person> owners = es.PSQuery<Person>().Where(p => p.CarCount > 0);
        Assert.Equal("Person.allInstances->select(_gensym1 | ((_gensym1.Cars->size) > 0))", Ocl(owners));
        Assert.Equal(new[] { "Ann" }, Names(owners));
        Assert.Equal(new[] { "Cid" }, Names(es.PSQuery<Person>().Where(p => p.Name.SqlLike("C%")).OrderBy(p => p.Name).Take(1)));
        // Bob was loaded by the first query and Ann and Cid by the later ones, giving three. The
        // count relies on the queries running in this order.
        Assert.Equal(3, extent.AllLoadedInstances<Person>().Count());
        es.Active = false;
      }
      finally
      {
        // Pooled connections can keep the file open, so the pools are cleared before the directory
        // is deleted.
        SQLiteConnection.ClearAllPools();
        Directory.Delete(directory, true);
      }
    }

    [Fact]
    public void OperatorsWithoutOclFormAreRefused()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      new Person(es) { Name = "Ann" };
      // GroupBy is refused with ProviderException, whereas an anonymous-type projection surfaces
      // as InvalidOperationException.
      Assert.Throws<ProviderException>(() => es.MemQuery<Person>().GroupBy(p => p.Name).ToList());
      Assert.Throws<InvalidOperationException>(() => es.MemQuery<Person>().Select(p => new { p.Name }).ToList());
    }

    [Fact]
    public void SkipBeforeAFilterIsRefusedRatherThanAppliedAfterIt()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      new Person(es) { Name = "Ann" };
      new Person(es) { Name = "Bob" };
      new Person(es) { Name = "Cid" };
      // Applying the filter after Skip would drop a different row: Ann, Bob, Cid with one skipped
      // is Bob, Cid. ThrowsAny accepts any exception type, so the test only requires that no rows
      // come back.
      Assert.ThrowsAny<Exception>(() => Names(es.MemQuery<Person>().OrderBy(p => p.Name).Skip(1).Where(p => p.Name != "Ann")));
    }

    [Fact]
    public void NullLocalComparedTwiceInOneQuery()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      new Person(es) { Name = "Ann" };
      string none = null;
      // The same null local is referenced twice, so both references must translate. No Person here
      // has a null name, so the result must be empty.
      Assert.Empty(Names(es.MemQuery<Person>().Where(p => p.Name == none || p.Name == none)));
    }
  }
}
