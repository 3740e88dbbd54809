/*
 * Runs a sequence of steps against one DemoEcoSpace. It creates two people and two cars in one
 * undo block, moves a car and renames Ann in a second block, undoes and redoes that block, deletes
 * a car, and runs OCL queries and an action. It then updates and closes the space before the
 * persistence and view-model demos. Print lists the extent and the dirty count after each step,
 * and Show turns OCL results into text.
 */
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
      // The two cars are linked through opposite ends of the same association: Owner from the
      // car's side and Cars from the person's side.
      car1.Owner = ann;
      ann.Cars.Add(car2);
      Print("after creating", space);

      undo.StartUndoBlock("move");
      car2.Owner = bob;
      ann.Name = "Anna";
      Print("after moving CD-456 to Bob and renaming Ann", space);

      // The latest block is "move", so undo and redo target the car move and the rename, not the
      // creation.
      undo.UndoLatest();
      Print("after undo", space);
      undo.RedoLatest();
      Print("after redo", space);

      car1.AsIObject().Delete();
      Print("after deleting AB-123", space);

      RunOcl(space, bob);

      // With no persistence mapper an update only makes the objects current.
      IPersistenceService persistence = space.GetEcoService<IPersistenceService>();
      persistence.UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      Print("after UpdateDatabase", space);
      space.Active = false;

      PersistenceDemo.Run();
      ViewModelDemo.Run();
      return 0;
    }

    /// <summary>
    /// Evaluates OCL queries over the objects, runs an action that changes them, and shows the
    /// OCL-derived CarCount following a change of the links.
    /// </summary>
    static void RunOcl(DemoEcoSpace space, Person bob)
    {
      Console.WriteLine("== OCL");
      IOclService ocl = space.GetEcoService<IOclService>();
      // After the steps above only CD-456 remains, owned by Bob. So these queries should give
      // [Bob], 1, [Anna: 0, Bob: 1] and False.
      foreach (string expression in new[] {
        "Person.allInstances->select(p | p.Cars->size > 0)->collect(Name)",
        "Car.allInstances->size",
        "Person.allInstances->orderBy(Name)->collect(p | p.Name + ': ' + p.CarCount.asString)",
        "Car.allInstances->exists(c | c.Owner.isNull)" })
        Console.WriteLine("  {0}\n    = {1}", expression, Show(ocl.Evaluate(expression)));
      Console.WriteLine("  on Bob: Cars.Plate = {0}", Show(ocl.Evaluate(bob.AsIObject(), "Cars.Plate")));

      IActionLanguageService actions = space.GetEcoService<IActionLanguageService>();
      // The two statements are separated by ';'. The first appends ' Smith' to Bob's name, and the
      // second creates a new car with plate EF-789 and no owner.
      string action = "self.Name := self.Name + ' Smith'; Car.Create.Plate := 'EF-789'";
      actions.Execute(bob.AsIObject(), action);
      Console.WriteLine("  action on Bob: {0}", action);
      Console.WriteLine("    Bob is now called {0}; plates: {1}", bob.Name, Show(ocl.Evaluate("Car.allInstances.Plate")));
      // The new car isn't linked yet, so CarCount still counts only CD-456. Once the next action
      // adds EF-789 to Bob's Cars, it reads 2.
      Console.WriteLine("  Bob.CarCount = {0}", bob.CarCount);
      actions.Execute(bob.AsIObject(), "self.Cars->add(Car.allInstances->select(c | c.Plate = 'EF-789')->first)");
      Console.WriteLine("  after linking EF-789 to Bob: Bob.CarCount = {0}", bob.CarCount);
    }

    /// <summary>
    /// Null and null values print as "null", and collections print bracketed with each item shown
    /// recursively. People print by name, cars by plate, and anything else through ToString.
    /// </summary>
    static string Show(IElement element)
    {
      if (element == null)
        return "null";
      IElementCollection list = element as IElementCollection;
      if (list != null)
      {
        var parts = new System.Collections.Generic.List<string>();
        for (int i = 0; i < list.Count; i++)
          parts.Add(Show(list[i]));
        return "[" + string.Join(", ", parts) + "]";
      }
      object value = element.AsObject;
      if (value is Person)
        return "Person " + ((Person)value).Name;
      if (value is Car)
        return "Car " + ((Car)value).Plate;
      return value == null ? "null" : value.ToString();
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
      // The dirty count shows objects changed since the last update, and UpdateDatabaseWithList
      // brings it back to zero.
      IObjectList dirty = space.GetEcoService<IDirtyListService>().AllDirtyObjects();
      Console.WriteLine("  dirty objects: {0}", dirty.Count);
    }
  }
}
