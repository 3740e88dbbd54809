/*
 * Evaluates OCL expressions and action-language statements against an in-memory DemoEcoSpace,
 * where Ann owns two cars and Bob owns none. The helpers wrap IOclService.Evaluate: they either
 * unwrap a single result with AsObject or copy an IElementCollection into a list. The tests cover
 * navigation, actions that create, relink and delete objects, a derived attribute that follows its
 * inputs, precedence and short-circuiting, collection operations, null handling, and syntax and
 * type errors.
 */
using System;
using System.Collections.Generic;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.ParserCore;
using Eco.Services;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// OCL and the action language over the objects of the example model (DemoModel.cs).
  /// </summary>
  public class OclTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from the same four objects.
    /// </summary>
    readonly DemoEcoSpace space = new DemoEcoSpace();
    readonly Person ann, bob;
    readonly Car car1, car2;

    public OclTests()
    {
      space.Active = true;
      ann = new Person(space) { Name = "Ann" };
      bob = new Person(space) { Name = "Bob" };
      car1 = new Car(space) { Plate = "AB-123", Owner = ann };
      car2 = new Car(space) { Plate = "CD-456", Owner = ann };
    }

    /// <summary>
    /// Writes every dirty object through the persistence service before deactivating, so the space
    /// is not closed while holding unsaved changes.
    /// </summary>
    public void Dispose()
    {
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      space.Active = false;
    }

    IOclService Ocl { get { return space.GetEcoService<IOclService>(); } }
    IActionLanguageService Actions { get { return space.GetEcoService<IActionLanguageService>(); } }

    object Eval(string expression) { return Ocl.Evaluate(expression).AsObject; }
    object EvalOn(object root, string expression) { return Ocl.Evaluate(((DemoObject)root).AsIObject(), expression).AsObject; }

    /// <summary>
    /// The result is cast to IElementCollection, so this helper only suits expressions that yield a
    /// collection; any other result makes the cast throw.
    /// </summary>
    List<object> EvalList(string expression)
    {
      var list = (IElementCollection)Ocl.Evaluate(expression);
      var result = new List<object>();
      for (int i = 0; i < list.Count; i++)
        result.Add(list[i].AsObject);
      return result;
    }

    // --- expressions, actions and derived attributes

    [Fact]
    public void AnExpressionIsEvaluatedOverTheObjects()
    {
      Assert.Equal(new object[] { "Ann" }, EvalList("Person.allInstances->select(p | p.Cars->size > 0)->collect(Name)"));
      Assert.Equal(2, Eval("Car.allInstances->size"));
      Assert.Equal(2, EvalOn(ann, "self.Cars->size"));
      Assert.Equal("Ann", EvalOn(car2, "Owner.Name"));
    }

    [Fact]
    public void AnActionChangesTheObjects()
    {
      Actions.Execute(bob.AsIObject(), "self.Name := 'Robert'; Car.Create.Plate := 'NEW-1'");
      Assert.Equal("Robert", bob.Name);
      Assert.Equal(3, Eval("Car.allInstances->size"));
      Actions.Execute(bob.AsIObject(), "self.Cars->add(Car.allInstances->select(c | c.Plate = 'NEW-1')->first)");
      Assert.Equal("Robert", EvalOn(car1, "Car.allInstances->select(c | c.Plate = 'NEW-1')->first.Owner.Name"));
      Actions.Execute(car1.AsIObject(), "self.delete");
      // car1 was deleted, which leaves CD-456 and NEW-1 in plate order.
      Assert.Equal(new object[] { "CD-456", "NEW-1" }, EvalList("Car.allInstances->orderBy(Plate).Plate"));
    }

    [Fact]
    public void AnOclDerivedAttributeFollowsTheObjectsItReads()
    {
      Assert.Equal(2, ann.CarCount);
      car1.Owner = bob;
      // Moving car1 to Bob gives Ann 1 and Bob 1, and deleting car2 then brings Ann to 0, all
      // without an explicit recompute call.
      Assert.Equal(1, ann.CarCount);
      Assert.Equal(1, bob.CarCount);
      car2.AsIObject().Delete();
      Assert.Equal(0, ann.CarCount);
    }

    // --- the rules

    [Theory]
    [InlineData("1 + 2 * 3", 7)]
    [InlineData("(1 + 2) * 3", 9)]
    [InlineData("7 div 2 + 7 mod 2", 4)]
    [InlineData("-2 * 3", -6)]
    [InlineData("let x = 3 in x * x", 9)]
    public void ArithmeticFollowsPrecedence(string expression, int expected)
    {
      // Worked cases: 7 div 2 is 3 and 7 mod 2 is 1, which gives 4; in "-2 * 3" the unary minus
      // applies to 2, which gives -6.
      Assert.Equal(expected, Eval(expression));
    }

    /// <summary>
    /// The row "1 &gt; 2 and 1 / 0 &gt; 0" relies on "and" not evaluating 1 / 0 once its left side
    /// is false; "1 &gt; 2 implies 2 &lt; 1" is true because its premise is false.
    /// </summary>
    [Theory]
    [InlineData("1 < 2 and 2 < 1 or 3 = 3", true)]
    [InlineData("not (1 = 1) or 2 <> 2", false)]
    [InlineData("1 = 1.0", true)]
    [InlineData("1 > 2 and 1 / 0 > 0", false)]
    [InlineData("1 > 2 implies 2 < 1", true)]
    [InlineData("if 'b' > 'a' then 1 < 2 else 2 < 1 endif", true)]
    public void LogicFollowsPrecedenceAndShortCircuits(string expression, bool expected)
    {
      Assert.Equal(expected, Eval(expression));
      // Runs once per row with ann as self: "true and not true" is false, and "or false" keeps it
      // false.
      Assert.Equal(false, EvalOn(ann, "true and not true or false"));
    }

    [Fact]
    public void CollectionOperations()
    {
      Assert.Equal(10, Eval("Sequence{1..4}->sum"));
      Assert.Equal(new object[] { 4, 3 }, EvalList("Sequence{1..4}->reject(i | i < 3)->orderDescending(i | i)"));
      Assert.Equal(new object[] { 2, 4, 6 }, EvalList("Sequence{1, 2, 3}->collect(i | i * 2)"));
      Assert.Equal(true, Eval("Set{1, 2, 3}->includes(2) and Set{1, 2}->excludes(5)"));
      Assert.Equal(true, Eval("Sequence{1, 2, 3}->forAll(i | i > 0) and not Sequence{1, 2}->exists(i | i > 2)"));
      Assert.Equal(3, Eval("Sequence{3, 1, 2}->first"));
      Assert.Equal("CD-456", Eval("Car.allInstances->orderBy(Plate)->last.Plate"));
      Assert.Equal(new object[] { "AB-123", "CD-456" }, EvalList("Person.allInstances.Cars->orderBy(Plate).Plate"));
      Assert.Equal(true, Eval("Person.allInstances->first.oclIsKindOf(Person)"));
      Assert.Equal("ABC", Eval("'abc'.toUpper"));
      Assert.Equal(false, Eval("Sequence{1, 2, 1}->unique(i | i)"));
      Assert.Equal(new object[] { "CD-456", "AB-123" }, EvalList("Car.allInstances->orderGeneric(c | c.Plate, #descending).Plate"));
      // dictionary looks up the car whose key c.Plate equals 'CD-456', which is car2.
      Assert.Equal(new object[] { car2.AsIObject().AsObject }, EvalList("Car.allInstances->dictionary(c | c.Plate, 'CD-456')"));
    }

    [Fact]
    public void NullIsHandled()
    {
      var nobody = new Car(space) { Plate = null };
      Assert.Equal(true, EvalOn(nobody, "Owner.isNull and Plate.isNull"));
      // A member read through a null object gives the default value of its type.
      Assert.Equal("", EvalOn(nobody, "Owner.Name"));
      Assert.Equal(0, EvalOn(nobody, "Plate.length"));
      // The select matches no car, so first is null, and comparing that null with the null Owner
      // gives true.
      Assert.Equal(true, EvalOn(nobody, "Owner = Car.allInstances->select(c | c.Plate = 'none')->first"));
      Assert.Equal(false, EvalOn(nobody, "Plate < 'a'"));
      Assert.Equal(0, EvalOn(bob, "Cars->size"));
      // Only the car created in this test lacks an owner, because car1 and car2 belong to Ann.
      Assert.Equal(1, Eval("Car.allInstances->select(c | c.Owner.isNull)->size"));
    }

    [Fact]
    public void ASyntaxErrorGivesItsPosition()
    {
      var error = Assert.Throws<InvalidOclSyntaxException>(() => Ocl.Evaluate("1 + * 2"));
      // Position 4 is the zero-based index of the '*' that cannot start an operand.
      Assert.Equal(4, error.Position);
    }

    [Fact]
    public void TypeErrorsAreFoundBeforeEvaluation()
    {
      var error = Assert.Throws<EBoldOCLAbort>(() => Ocl.Evaluate("'abc' * 2"));
      // The message begins with 6, the zero-based index of '*' in the expression.
      Assert.StartsWith("6:", error.Message);
      Assert.Throws<EBoldOCLAbort>(() => Ocl.Evaluate("Person.allInstances->select(p | p.Nme = 1)"));
      Assert.Throws<EBoldOCLAbort>(() => Actions.Execute(ann.AsIObject(), "self.Name := 5"));
      // The rejected assignment leaves Name unchanged, which shows the type check runs before
      // anything executes.
      Assert.Equal("Ann", ann.Name);
    }
  }
}
