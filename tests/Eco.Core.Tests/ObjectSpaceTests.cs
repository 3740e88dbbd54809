/*
 * Exercises a DemoEcoSpace object space in memory: undo blocks, association ends kept consistent
 * on both sides, the dirty list and extent, ordered object lists, serialization, and refusal of a
 * model whose members share an index. The constructor activates a fresh space for each test, and
 * Dispose saves whatever is still dirty before deactivating it, so a test may end with unsaved
 * objects. The undo, dirty-list, extent, persistence and variable-factory services are fetched
 * from the space when needed rather than held in fields.
 */
using System;
using System.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// xUnit makes a new instance for each test method and disposes it afterwards, so no test shares
  /// this space with another.
  /// </summary>
  public class ObjectSpaceTests : IDisposable
  {
    readonly DemoEcoSpace space = new DemoEcoSpace();

    public ObjectSpaceTests() { space.Active = true; }

    public void Dispose()
    {
      // Saving the remaining dirty objects first means the space goes inactive with nothing left
      // unsaved.
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(Dirty());
      space.Active = false;
    }

    IObjectList Dirty() { return space.GetEcoService<IDirtyListService>().AllDirtyObjects(); }
    IUndoService Undo { get { return space.GetEcoService<IUndoService>(); } }

    [Fact]
    public void ChangesAreUndoneAndRedoneBlockByBlock()
    {
      // Two blocks: the first holds the creation, the second holds both changes, so one UndoLatest
      // reverts the name and the colour together.
      Undo.StartUndoBlock("create");
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      Undo.StartUndoBlock("rename");
      ann.Name = "Anna";
      ann.FavouriteColour = Colour.Red;

      Undo.UndoLatest();
      Assert.Equal("Ann", ann.Name);
      Assert.Equal(Colour.Green, ann.FavouriteColour);
      Undo.RedoLatest();
      Assert.Equal("Anna", ann.Name);
      Assert.Equal(Colour.Red, ann.FavouriteColour);

      // After the redo, two undos unwind both blocks; undoing the creation takes Ann out of the
      // Person extent.
      Undo.UndoLatest();
      Undo.UndoLatest();
      Assert.Empty(space.GetEcoService<IExtentService>().AllInstances<Person>());
      Undo.RedoLatest();
      // Redoing the creation brings back the same instance held in ann, as the only Person.
      Assert.Equal(new[] { ann }, space.GetEcoService<IExtentService>().AllInstances<Person>().ToArray());
    }

    [Fact]
    public void AssociationEndsAreKeptInStepOnBothSides()
    {
      var ann = new Person(space) { Name = "Ann" };
      var bob = new Person(space) { Name = "Bob" };
      var car = new Car(space) { Plate = "AB-1" };
      var other = new Car(space) { Plate = "CD-2" };

      // Setting either end updates the other: assigning Owner puts the car in ann.Cars, and adding
      // to ann.Cars sets Owner.
      car.Owner = ann;
      Assert.Equal(new[] { car }, ann.Cars.ToArray());
      ann.Cars.Add(other);
      Assert.Same(ann, other.Owner);

      // Reassigning Owner moves the car from ann.Cars to bob.Cars; removing it from bob.Cars sets
      // its Owner to null.
      car.Owner = bob;
      Assert.Equal(new[] { other }, ann.Cars.ToArray());
      Assert.Equal(new[] { car }, bob.Cars.ToArray());
      bob.Cars.Remove(car);
      Assert.Null(car.Owner);

      // Deleting ann clears other.Owner; undoing the "delete" block restores the link to ann.
      Undo.StartUndoBlock("delete");
      ann.AsIObject().Delete();
      Assert.Null(other.Owner);
      Undo.UndoLatest();
      Assert.Same(ann, other.Owner);
    }

    [Fact]
    public void DirtyListAndExtentFollowCreateSaveChangeAndDelete()
    {
      var ann = new Person(space) { Name = "Ann" };
      var car = new Car(space) { Plate = "AB-1", Owner = ann };
      // Both new objects are dirty; saving empties the list; changing one attribute makes only car
      // dirty again.
      Assert.Equal(2, Dirty().Count);

      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(Dirty());
      Assert.Equal(0, Dirty().Count);

      car.Plate = "AB-2";
      Assert.Equal(new IObject[] { car.AsIObject() }, Dirty().Cast<IObject>().ToArray());

      // The delete takes car out of the Car extent and out of ann.Cars but leaves ann; the deleted
      // car is still listed as dirty.
      car.AsIObject().Delete();
      Assert.Empty(space.GetEcoService<IExtentService>().AllInstances<Car>());
      Assert.Single(space.GetEcoService<IExtentService>().AllInstances<Person>());
      Assert.Empty(ann.Cars);
      Assert.Contains(car.AsIObject(), Dirty().Cast<IObject>());
    }

    [Fact]
    public void ObjectListMovesAnElementToTheGivenIndex()
    {
      IObjectList list = space.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(false);
      foreach (string name in new[] { "a", "b", "c" })
        list.Add(new Person(space) { Name = name }.AsIObject());
      var movable = (Eco.ObjectRepresentation.Impl.ElementCollectionImpl)list;
      // Move takes the element at the first index and reinserts it at the second: a,b,c becomes
      // b,a,c, then b,c,a.
      movable.Move(0, 1);
      movable.Move(1, 2);
      Assert.Equal(new[] { "b", "c", "a" }, list.Cast<IObject>().Select(o => ((Person)o.AsObject).Name));
    }

    [Fact]
    public void SerializedSpaceComesBackWithItsUnsavedObjects()
    {
      var ann = new Person(space) { Name = "Ann" };
      new Car(space) { Plate = "AB-1", Owner = ann };
      var stream = new System.IO.MemoryStream();
      // The space is written out with its two unsaved objects still in it.
      space.Serialize(stream);

      var copy = new DemoEcoSpace();
      // Serialize leaves the stream at its end, so it is rewound before the copy reads it.
      stream.Position = 0;
      copy.Deserialize(stream);
      // The copy is active after Deserialize without Active being set, and it still holds both
      // objects as dirty, with the Owner link intact.
      Assert.True(copy.Active);
      Car car = copy.GetEcoService<IExtentService>().AllInstances<Car>().Single();
      Assert.Equal("Ann", car.Owner.Name);
      Assert.Equal(2, copy.GetEcoService<IDirtyListService>().AllDirtyObjects().Count);
      // The copy is saved and deactivated here, because Dispose only cleans up the original space.
      copy.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(copy.GetEcoService<IDirtyListService>().AllDirtyObjects());
      copy.Active = false;
      // Deserializing an empty stream is refused with ArgumentException.
      Assert.Throws<ArgumentException>(() => copy.Deserialize(new System.IO.MemoryStream()));
    }

    /// <summary>
    /// BadPackage lists Clash as an owned element, and Clash gives its two properties the same
    /// member Index 0.
    /// </summary>
    [UmlElement("Package")]
    [UmlMetaAttribute("ownedElement", typeof(Clash))]
    public abstract class BadPackage { }

    [UmlElement]
    public class Clash
    {
      [UmlElement(Index = 0)] public string First { get; set; }
      [UmlElement(Index = 0)] public string Second { get; set; }
    }

    [EcoSpace]
    public class BadEcoSpace : DefaultEcoSpace
    {
      /// <summary>
      /// BadEcoSpace includes BadPackage through this field, so building its type service reaches
      /// Clash.
      /// </summary>
      protected BadPackage IncludeEcoPackage_Tests_BadPackage;
    }

    [Fact]
    public void ModelWithConflictingMemberIndexesIsRefused()
    {
      // Building the type service fails, and the message names both conflicting members and their
      // class.
      var error = Assert.Throws<InvalidOperationException>(() => DefaultEcoSpace.MakeTypeService(typeof(BadEcoSpace)));
      Assert.Contains("Second and First on class Clash", error.Message);
    }
  }
}
