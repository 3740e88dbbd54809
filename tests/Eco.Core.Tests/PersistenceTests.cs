/*
 * Holds the shared helpers and scenarios of the persistence tests and runs them on XML and SQLite
 * files in a temporary directory that belongs to each test instance. Open, Save and Close build a
 * space over a mapper, write its dirty list, and deactivate it. RoundTrip and
 * ObjectsAreFetchedByExternalId open each space with a new mapper from a factory, so every check
 * reads what the store holds. Further tests cover a failed SQLite save, a space finalized over a
 * disposed connection, a failed XML update, and a sharer whose provider type cannot be found.
 */
using System;
using System.IO;
using System.Linq;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  public partial class PersistenceTests : IDisposable
  {
    /// <summary>
    /// A unique directory per test instance, so tests that share file names such as objects.db do
    /// not collide.
    /// </summary>
    readonly string directory = Path.Combine(Path.GetTempPath(), "eco-persistence-" + Guid.NewGuid().ToString("N"));

    public PersistenceTests() { Directory.CreateDirectory(directory); }

    public void Dispose()
    {
      // An IOException while deleting is ignored, so cleanup does not fail the test.
      try { Directory.Delete(directory, true); } catch (IOException) { }
    }

    static DemoEcoSpace Open(PersistenceMapper mapper)
    {
      var space = new DemoEcoSpace();
      space.PersistenceMapper = mapper;
      space.Active = true;
      return space;
    }

    static void Save(DemoEcoSpace space)
    {
      // Only the objects on the dirty list are written; after a successful save the list is empty,
      // as RoundTrip checks.
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
    }

    static void Close(DemoEcoSpace space)
    {
      space.Active = false;
    }

    /// <summary>Save, reopen in a new space, read back, change, delete, reopen again.</summary>
    static void RoundTrip(Func<PersistenceMapper> mapper)
    {
      var space = Open(mapper());
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      var bob = new Person(space) { Name = "Bob", FavouriteColour = Colour.Blue };
      new Car(space) { Plate = "AB-1", Owner = ann };
      new Car(space) { Plate = "CD-2", Owner = ann };
      // EF-3 gets no owner, to check that a null single link is stored and read back as null.
      new Car(space) { Plate = "EF-3" };
      Save(space);
      Assert.Equal(0, space.GetEcoService<IDirtyListService>().AllDirtyObjects().Count);
      Close(space);

      space = Open(mapper());
      // Sorted by name, so Ann is at index 0 and Bob at index 1 whatever order the store returns.
      var people = space.GetEcoService<IExtentService>().AllInstances<Person>().OrderBy(p => p.Name).ToArray();
      Assert.Equal(new[] { "Ann", "Bob" }, people.Select(p => p.Name).ToArray());
      Assert.Equal(Colour.Green, people[0].FavouriteColour);
      Assert.Equal(new[] { "AB-1", "CD-2" }, people[0].Cars.Select(c => c.Plate).OrderBy(p => p).ToArray());
      Assert.Empty(people[1].Cars);
      var cars = space.GetEcoService<IExtentService>().AllInstances<Car>().OrderBy(c => c.Plate).ToArray();
      Assert.Equal(3, cars.Length);
      // Same, not just equal: the owner reached through the car is the very object found in the
      // extent.
      Assert.Same(people[0], cars[0].Owner);
      Assert.Null(cars[2].Owner);

      // change: rename, move a car, delete a person and a car
      people[1].Name = "Robert";
      cars[1].Owner = people[1];
      // After these changes Ann keeps AB-1, Robert gets CD-2, and EF-3 is gone.
      cars[2].AsIObject().Delete();
      Save(space);
      Close(space);

      space = Open(mapper());
      people = space.GetEcoService<IExtentService>().AllInstances<Person>().OrderBy(p => p.Name).ToArray();
      Assert.Equal(new[] { "Ann", "Robert" }, people.Select(p => p.Name).ToArray());
      Assert.Equal(Colour.Blue, people[1].FavouriteColour);
      Assert.Equal(new[] { "AB-1" }, people[0].Cars.Select(c => c.Plate).ToArray());
      Assert.Equal(new[] { "CD-2" }, people[1].Cars.Select(c => c.Plate).ToArray());
      Assert.Equal(2, space.GetEcoService<IExtentService>().AllInstances<Car>().Count());

      // Deleting Ann leaves her car AB-1 stored without an owner, as the checks after the reopen
      // show.
      people[0].AsIObject().Delete();
      Save(space);
      Close(space);

      space = Open(mapper());
      Assert.Equal(new[] { "Robert" }, space.GetEcoService<IExtentService>().AllInstances<Person>().Select(p => p.Name).ToArray());
      var left = space.GetEcoService<IExtentService>().AllInstances<Car>().OrderBy(c => c.Plate).ToArray();
      Assert.Equal(new[] { "AB-1", "CD-2" }, left.Select(c => c.Plate).ToArray());
      Assert.Null(left[0].Owner);
      Assert.Equal("Robert", left[1].Owner.Name);
      Close(space);
    }

    [Fact]
    public void XmlFileKeepsObjectsAcrossSpaces()
    {
      string file = Path.Combine(directory, "objects.xml");
      RoundTrip(() => new PersistenceMapperXml { FileName = file });
      // The XML store is text, so the rename can be found in the file.
      Assert.Contains("Robert", File.ReadAllText(file));
    }

    static PersistenceMapperSQLite SQLiteMapper(string file)
    {
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      return mapper;
    }

    [Fact]
    public void SQLiteDatabaseKeepsObjectsAcrossSpaces()
    {
      string file = Path.Combine(directory, "objects.db");
      // The SQLite tables are created before the first space opens, while the XML mapper needs no
      // schema step.
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      RoundTrip(() => SQLiteMapper(file));
    }

    static void ObjectsAreFetchedByExternalId(Func<PersistenceMapper> mapper)
    {
      var space = Open(mapper());
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Red };
      var car = new Car(space) { Plate = "AB-1", Owner = ann };
      Save(space);
      string annId = space.GetEcoService<IExternalIdService>().IdForObject(ann);
      string carId = space.GetEcoService<IExternalIdService>().IdForObject(car);
      // Ids are strings from IExternalIdService, and a person and a car must not share one.
      Assert.NotEqual(annId, carId);
      Close(space);

      space = Open(mapper());
      var readCar = (Car)space.GetEcoService<IExternalIdService>().ObjectForId(carId).AsObject;
      Assert.Equal("AB-1", readCar.Plate);
      Assert.Equal("Ann", readCar.Owner.Name);
      Assert.Equal(Colour.Red, readCar.Owner.FavouriteColour);
      // Ann's id yields the same object as the car's Owner, so the space holds one object per
      // identity.
      Assert.Same(readCar.Owner, space.GetEcoService<IExternalIdService>().ObjectForId(annId).AsObject);
      Close(space);
    }

    [Fact]
    public void XmlObjectsAreFetchedById()
    {
      string file = Path.Combine(directory, "objects.xml");
      ObjectsAreFetchedByExternalId(() => new PersistenceMapperXml { FileName = file });
    }

    [Fact]
    public void SQLiteObjectsAreFetchedById()
    {
      string file = Path.Combine(directory, "objects.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      ObjectsAreFetchedByExternalId(() => SQLiteMapper(file));
    }

    [Fact]
    public void SQLiteUpdateThatFailsIsRolledBack()
    {
      string file = Path.Combine(directory, "objects.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          // cars can no longer be stored: the save of a person and a car fails half way
          command.CommandText = "DROP TABLE Car";
          command.ExecuteNonQuery();
        }
      }
      var space = Open(SQLiteMapper(file));
      new Car(space) { Plate = "AB-1", Owner = new Person(space) { Name = "Ann" } };
      Assert.ThrowsAny<Exception>(() => Save(space));
      // Both new objects stay dirty after the failed save, and the reopened space finds no person,
      // so nothing from the failed save was kept.
      Assert.Equal(2, space.GetEcoService<IDirtyListService>().AllDirtyObjects().Count);
      space.AllowDeactivateDirty = true;
      Close(space);

      space = Open(SQLiteMapper(file));
      Assert.Empty(space.GetEcoService<IExtentService>().AllInstances<Person>());
      Close(space);
    }

    /// <summary>
    /// NoInlining keeps the space and mapper locals in this frame, so once it returns nothing on
    /// the caller's stack holds the space and the GC can collect it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static WeakReference OpenAndForget(string file)
    {
      var mapper = SQLiteMapper(file);
      var space = Open(mapper);
      Assert.Empty(space.GetEcoService<IExtentService>().AllInstances<Person>());
      // as if the connection's own finalizer had run first: disposed, without its Disposed event
      typeof(System.Data.SQLite.SQLiteConnection).GetMethod("Dispose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(bool) }, null).Invoke(mapper.Connection, new object[] { false });
      // Only a weak reference leaves this method, so the caller can check whether the space was
      // collected.
      return new WeakReference(space);
    }

    [Fact]
    public void ASpaceLeftActiveIsFinalizedWithoutTouchingItsDatabase()
    {
      string file = Path.Combine(directory, "objects.db");
      SQLiteMapper(file).CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      WeakReference space = OpenAndForget(file);
      // the finalizer must not deactivate the space and close the disposed connection,
      // which would end the process
      GC.Collect();
      GC.WaitForPendingFinalizers();
      // IsAlive is false once the space has been collected; reaching this assert shows its
      // finalization did not end the process.
      Assert.False(space.IsAlive);
    }

    [Fact]
    public void XmlUpdateThatFailsLeavesFileAndIdCounterUnchanged()
    {
      string file = Path.Combine(directory, "objects.xml");
      var mapperComponent = new PersistenceMapperXml { FileName = file };
      var space = Open(mapperComponent);
      new Person(space) { Name = "Ann" };
      Save(space);
      Close(space);
      // The file's text is kept to compare with after the failing update.
      string before = File.ReadAllText(file);

      IPersistenceMapper mapper = mapperComponent.GetPersistenceMapper(DemoEcoSpace.GetTypeSystemService());
      var personClass = DemoEcoSpace.GetTypeSystemService().TypeSystem.AllClasses.GetItemByName("Person");
      var carClass = DemoEcoSpace.GetTypeSystemService().TypeSystem.AllClasses.GetItemByName("Car");
      // A hand-built Datablock goes straight to the mapper, without the space: a new person with
      // key 1 and a new car with key 2.
      var block = new Datablock();
      var newPerson = block.GetEnsuredObjectContents(new InternalObjectId(1, personClass.InternalIndex));
      newPerson.ExistenceState = ExistenceState.Created;
      var newCar = block.GetEnsuredObjectContents(new InternalObjectId(2, carClass.InternalIndex));
      newCar.ExistenceState = ExistenceState.Created;
      // the owner is an object that is neither stored nor part of the update
      int ownerIndex = carClass.AllStructuralFeatures.Cast<Eco.UmlRt.IStructuralFeature>().Single(f => f.Name == "Owner").IndexInAllStructuralFeatures;
      // The Owner slot is found by name among the car's structural features and set to a link to
      // key 999.
      newCar.SetMember(ownerIndex, new SingleAssociationEnd(new DefaultId(999, personClass.InternalIndex), 0));
      Assert.Throws<InvalidOperationException>(() =>
        mapper.Update(block, null, out IdTranslationList _, out int _, out SyncVersion _, out UpdateResult _));
      Assert.Equal(before, File.ReadAllText(file));

      // the next objects get the ids after the stored ones, as if the failed update never was
      space = Open(mapperComponent);
      new Person(space) { Name = "Bob" };
      Save(space);
      mapper.FetchIDListWithCondition(new AllInstancesCondition(personClass.InternalIndex), out ObjectIdList ids, -1, 0);
      // The stored keys are 1 for Ann and 2 for Bob, so the failed update did not advance the id
      // counter.
      Assert.Equal(new object[] { 1, 2 }, ids.Select(id => id.Key).ToArray());
      Close(space);
    }

    [Fact]
    public void ASharerWhoseProviderIsNotFoundCanBePointedAtAnother()
    {
      var sharer = new PersistenceMapperSharer { MapperProviderTypeName = "No.Such.Provider" };
      // The provider type cannot be found, so asking for a mapper throws.
      Assert.Throws<InvalidOperationException>(() => sharer.GetPersistenceMapper(DemoEcoSpace.GetTypeSystemService()));
      // no mapper was handed out, so the sharer is not in use
      sharer.MapperProviderTypeName = "Another.Provider";
      Assert.Equal("Another.Provider", sharer.MapperProviderTypeName);
    }
  }
}
