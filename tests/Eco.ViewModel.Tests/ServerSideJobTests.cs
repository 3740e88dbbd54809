/*
 * Runs server-side jobs against a SQLite file, which the constructor creates and seeds with Ann
 * and Bob and Dispose removes. Job registers a Person view model whose action columns are the
 * job's steps. CommonServerSideJob_Run selects root objects with an OCL query, runs the actions on
 * each, saves, and reports counts and log lines. Each check opens a fresh space on the file, so it
 * sees only what was saved.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Eco.Persistence;
using Eco.Services;
using Eco.ViewModel.Runtime;
using NorviRen.NorviRenServer;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  /// <summary>
  /// Server-side jobs: a PS query picks the root objects in SQLite, each runs the view model's
  /// actions in a transaction, and the changes are saved.
  /// </summary>
  public class ServerSideJobTests : IDisposable
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own directory and
    /// database.
    /// </summary>
    private readonly string directory = Path.Combine(Path.GetTempPath(), "vmjobs-" + Guid.NewGuid().ToString("N"));
    private readonly string file;

    public ServerSideJobTests()
    {
      Directory.CreateDirectory(directory);
      file = Path.Combine(directory, "jobs.db");
      // The schema is built from the type system before any space is opened on the file.
      Mapper().CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      var space = Open();
      new Person(space) { Name = "Ann" };
      new Person(space) { Name = "Bob" };
      Save(space);
      // Deactivating the seeding space leaves the tests to start from the saved rows alone.
      space.Active = false;
    }

    public void Dispose()
    {
      // Clearing the pools releases the file before the directory is deleted.
      SQLiteConnection.ClearAllPools();
      Directory.Delete(directory, true);
    }

    private PersistenceMapperSQLite Mapper()
    {
      return new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + file) };
    }

    private DemoEcoSpace Open()
    {
      var space = new DemoEcoSpace { PersistenceMapper = Mapper() };
      space.Active = true;
      return space;
    }

    private static void Save(DemoEcoSpace space)
    {
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
    }

    private static void Job(string name, string actions)
    {
      // name also prefixes the column ids, so each registered job gets its own ids. actions is raw
      // Column XML spliced in unchanged after the Name column.
      string xml = "<Span Name='" + name + "' id='" + name + "'><Class><Class Name='Person' /></Class><OwnedColumns>" +
        "<Column Name='Name' id='" + name + "N' Expression='self.Name' IsAction='False' />" + actions + "</OwnedColumns></Span>";
      ViewModelDefinitionsInApplication.InjectViewModelWithName(name, ViewModelRTCreator.LoadFromXmlString(xml), typeof(DemoEcoSpace));
    }

    private static int CarsOf(DemoEcoSpace space, string name)
    {
      // AllInstances reads from the database, and Single requires exactly one Person with that
      // name.
      return space.GetEcoService<IExtentService>().AllInstances<Person>().Single(p => p.Name == name).Cars.Count;
    }

    [Fact]
    public void JobRunsTheViewModelActionsOnTheQueriedObjectsAndSaves()
    {
      var runner = Open();
      ViewModelDefinitionsInApplication.Init(runner);
      Job("AddCarJob", "<Column Name='AddCar' id='AddCarJobA' Expression='self.Cars.add(Car.Create)' IsAction='True' />");
      var jobs = new CommonServerSideJobActions("[test] ");
      var log = new List<string>();
      jobs.OnLog += (s, e) => log.Add(e.Log);
      int touched = 0;
      var running = new List<string>();

      // touched receives the number of saved objects. running lists jobs that are already in
      // progress and is checked before the job starts.
      int count = jobs.CommonServerSideJob_Run(ref touched, null, runner, "Person.allInstances->select(p | p.Name = 'Ann')", 10,
        "AddCarJob", DatabaseIdentity.A0, new List<string>(), running);

      // Only Ann matches the selecting OCL, so one root object is processed.
      Assert.Equal(1, count);
      Assert.Equal(1, touched);   // her new car (the link is stored in it)
      Assert.Contains(log, l => l.EndsWith("AddCarJob loop 1/1"));
      // No entry for the job is left in running after it completes.
      Assert.Empty(running);
      runner.Active = false;
      var check = Open();
      Assert.Equal(1, CarsOf(check, "Ann"));
      Assert.Equal(0, CarsOf(check, "Bob"));
      check.Active = false;

      // the same view model already running elsewhere: refused
      running.Add("AddCarJob");
      // -1 signals refusal, which is distinct from a count of zero processed objects.
      Assert.Equal(-1, jobs.CommonServerSideJob_Run(ref touched, null, Open(), "Person.allInstances", 10,
        "AddCarJob", DatabaseIdentity.A0, new List<string>(), running));
    }

    [Fact]
    public void FailingActionRollsBackTheEarlierActionsAndIsLogged()
    {
      var runner = Open();
      ViewModelDefinitionsInApplication.Init(runner);
      Job("FailingJob", "<Column Name='AddCar' id='FailingJobA' Expression='self.Cars.add(Car.Create)' IsAction='True' />" +
        "<Column Name='Break' id='FailingJobB' Expression='self.NoSuchMember := 1' IsAction='True' />");
      var jobs = new CommonServerSideJobActions("[test] ");
      var log = new List<LogArgs>();
      jobs.OnLog += (s, e) => log.Add(e);
      int touched = 0;

      // Both Ann and Bob are processed, giving 2, even though the second action fails on each.
      Assert.Equal(2, jobs.CommonServerSideJob_Run(ref touched, null, runner, "Person.allInstances", 10,
        "FailingJob", DatabaseIdentity.A0, new List<string>(), new List<string>()));

      // touched stays 0 because the AddCar changes were rolled back, so nothing was saved.
      Assert.Equal(0, touched);
      Assert.Contains(log, l => l.Log != null && l.Log.StartsWith("[test] Rolling back"));
      Assert.Contains(log, l => l.Exception != null);
      // The rollback leaves no dirty objects in the running space either.
      Assert.Empty(runner.GetEcoService<IDirtyListService>().AllDirtyObjects());
      runner.Active = false;
      var check = Open();
      Assert.Equal(0, CarsOf(check, "Ann"));
      check.Active = false;
    }
  }
}
