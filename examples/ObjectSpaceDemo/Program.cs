using System;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace ObjectSpaceDemo
{
  /// <summary>
  /// Does a library caller's part: opens an EcoSpace over the attributed model in DemoModel.cs, makes
  /// and changes objects, undoes and redoes, deletes, and prints what the object space holds.
  /// </summary>
  public static class Program
  {
    public static int Main()
    {
      var space = new DemoEcoSpace();
      space.Active = true;
      IUndoService undo = space.GetEcoService<IUndoService>();

      undo.StartUndoBlock("create");
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      var bob = new Person(space) { Name = "Bob", FavouriteColour = Colour.Blue };
      var car1 = new Car(space) { Plate = "AB-123" };
      var car2 = new Car(space) { Plate = "CD-456" };
      car1.Owner = ann;
      ann.Cars.Add(car2);
      Print("after creating", space);

      undo.StartUndoBlock("move");
      car2.Owner = bob;
      ann.Name = "Anna";
      Print("after moving CD-456 to Bob and renaming Ann", space);

      undo.UndoLatest();
      Print("after undo", space);
      undo.RedoLatest();
      Print("after redo", space);

      car1.AsIObject().Delete();
      Print("after deleting AB-123", space);

      // With no persistence mapper an update only makes the objects current.
      IPersistenceService persistence = space.GetEcoService<IPersistenceService>();
      persistence.UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      Print("after UpdateDatabase", space);
      space.Active = false;

      PersistenceDemo.Run();
      return 0;
    }

    static void Print(string title, DemoEcoSpace space)
    {
      Console.WriteLine("== " + title);
      IExtentService extent = space.GetEcoService<IExtentService>();
      foreach (Person p in extent.AllInstances<Person>())
        Console.WriteLine("  Person {0} ({1}) owns [{2}]", p.Name, p.FavouriteColour,
          string.Join(", ", p.Cars.Select(c => c.Plate)));
      foreach (Car c in extent.AllInstances<Car>())
        Console.WriteLine("  Car {0} owned by {1}", c.Plate, c.Owner == null ? "nobody" : c.Owner.Name);
      IObjectList dirty = space.GetEcoService<IDirtyListService>().AllDirtyObjects();
      Console.WriteLine("  dirty objects: {0}", dirty.Count);
    }
  }
}
