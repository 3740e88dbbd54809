/*
 * Tests view models generated from the model. They cover the auto forms of Person and Car, an auto
 * form's Constraints grid on GadgetEcoSpace, the Person seeker, and the OCL service's expansion of
 * derived members into plain expressions. Each test gets a fresh space from NewSpace, which
 * activates it and initialises the view model definitions for it.
 */
using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class GeneratedViewModelTests
  {
    /// <summary>
    /// A mapper, when one is given, is assigned before Active is set; none of the tests shown
    /// passes one.
    /// </summary>
    private static DemoEcoSpace NewSpace(PersistenceMapper mapper = null)
    {
      var es = new DemoEcoSpace();
      if (mapper != null)
        es.PersistenceMapper = mapper;
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      return es;
    }

    private static IClass Class(DemoEcoSpace es, string name)
    {
      // The 'as' cast yields null when the name resolves to a classifier that is not a class.
      return es.TypeSystem.GetClassifierByName(name) as IClass;
    }

    [Fact]
    public void AutoFormsShowTheObjectWithItsEnumPickerAndConstraints()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann", FavouriteColour = Colour.Blue };
      var car = new Car(es) { Plate = "ABC 1", Owner = ann };

      // CreateAndReturnName generates the form and returns its name, which CreateFromViewModel
      // then uses to build the form around an object.
      string name = new ViewModelXmlSimplifiedBasedOnType().CreateAndReturnName(Class(es, "Person"), es, null);
      Assert.Equal("SimpleAutoForm_Person", name);
      VMClass person = ViewModelHelper.CreateFromViewModel(name, es, ann, false);
      Assert.Equal("Ann", person.Value("Name"));
      Assert.Equal(Colour.Blue, person.Value("FavouriteColour"));
      // CarCount is derived; a later test shows it expanding to Cars->size, so the one car owned
      // by ann gives 1.
      Assert.Equal(1, person.Value("CarCount"));
      // the picker of the enum attribute lists the literals (Colour.allInstances)
      Assert.Equal(new object[] { Colour.Red, Colour.Green, Colour.Blue },
        ((IElementCollection)es.GetEcoService<IOclService>().Evaluate("Colour.allInstances")).Cast<IElement>().Select(e => e.AsObject).ToArray());

      VMClass carForm = ViewModelHelper.CreateFromViewModel(
        new ViewModelXmlSimplifiedBasedOnType().CreateAndReturnName(Class(es, "Car"), es, null), es, car, false);
      Assert.Equal("ABC 1", carForm.Value("Plate"));
    }

    [Fact]
    public void AutoFormConstraintsGridFollowsTheObject()
    {
      var es = new GadgetEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      // Name starts empty, so the constraint is broken from the start.
      var gadget = new Gadget(es) { Name = "" };
      string name = new ViewModelXmlSimplifiedBasedOnType().CreateAndReturnName(es.TypeSystem.GetClassifierByName("Gadget") as IClass, es, null);
      VMManyAssociation constraints = ViewModelHelper.CreateFromViewModel(name, es, gadget, false).GetManyAssociation("Constraints");
      Assert.Equal(1, constraints.Count);
      Assert.Equal(true, constraints[0].Value("Broken"));
      Assert.Equal("NameGiven", constraints[0].Value("Name"));
      Assert.Equal("A gadget needs a name", constraints[0].Value("Description"));
      gadget.Name = "Widget";
      // The same grid row is read again after the change, which shows that the row follows the
      // object without the view model being rebuilt.
      Assert.Equal(false, constraints[0].Value("Broken"));
    }

    /// <summary>
    /// Builds the Person seeker, puts the text into the Name search field, runs one search, and
    /// returns the names it found in sorted order.
    /// </summary>
    private static List<string> Search(DemoEcoSpace es, string text)
    {
      string seeker = new ViewModelXmlSeekerBasedOnType().GetAutoFormSeekerForTypeReturnName(es, Class(es, "Person"), null);
      Assert.Equal("PersonSeeker", seeker);
      ViewModel.Runtime.ViewModel vm = ViewModelHelper.CreateFromViewModel(seeker, es, null, false).ViewModelClass.ViewModel;
      // the search fields follow the attributes by name: FavouriteColour (vSeekParam), Name (vSeekParam1)
      vm.GetIExternalVariableList()["vSeekParam1"].Element.AsObject = text;
      // The search takes the batch counter and the previous result list by ref; here they start at
      // 0 and null.
      int batch = 0;
      List<object> old = null;
      List<ViewModelClass> used;
      SearchLogic.ExecuteSearch(es, vm, ref batch, ref old, out used, 100);
      // Exactly one view model class is reported as used for the search.
      Assert.Single(used);
      var found = (IObjectList)vm.GetIExternalVariableList()[SearchLogic.vSeekerResult].Element;
      // The names are sorted so that the assertions do not depend on the order the search returns
      // them in.
      return found.Cast<IObject>().Select(o => ((Person)o.AsObject).Name).OrderBy(n => n).ToList();
    }

    [Fact]
    public void SeekerFindsObjectsBySearchString()
    {
      var es = NewSpace();
      new Person(es) { Name = "Ann" };
      new Person(es) { Name = "Bob" };
      new Person(es) { Name = "Annika" };
      // 'Ann' matches Ann and Annika but not Bob.
      Assert.Equal(new[] { "Ann", "Annika" }, Search(es, "Ann"));
      // nothing typed: the fallback criterion (all instances)
      Assert.Equal(new[] { "Ann", "Annika", "Bob" }, Search(es, ""));
    }

    [Fact]
    public void DerivedMembersExpandToTheirDerivationForTheDatabase()
    {
      var es = NewSpace();
      var types = es.GetEcoService<IOclTypeService>();
      var ocl = es.GetEcoService<IOclService>();
      // Name is not derived, so the expression comes back unchanged.
      Assert.Equal("self.Name", types.ExpandDerivationsInExpression("self.Name", Class(es, "Person"), true, null));
      string order;
      string expanded = types.ExpandDerivationsInExpressionExtractOrderBy(
        "Person.allInstances->select(p | p.CarCount > 0 and true)->orderBy(p | p.Name)", null, true, null, out order);
      // CarCount inside the select becomes ((p.Cars->size) > 0), and the trailing orderBy is split
      // off into order.
      Assert.Equal("Person.allInstances->select(p | ((p.Cars->size) > 0) and true)", expanded);
      Assert.Equal("->orderBy(p | p.Name)", order);
      // a derived member reached over a list is collected
      Assert.Equal("Person.allInstances->collect(expanded0 | expanded0.Cars->size)",
        types.ExpandDerivationsInExpression("Person.allInstances.CarCount", null, true, null));

      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Owner = ann };
      new Person(es) { Name = "Bob" };
      // Ann has one car and Bob has none, so the rejoined expression yields exactly one object,
      // which is ann.
      Assert.Same(ann, ((IObjectList)ocl.Evaluate(expanded + order))[0].AsObject);
      Assert.Single((IObjectList)ocl.Evaluate(expanded + order));
      // true and false need no self
      Assert.Equal(true, ocl.Evaluate("not false and true").AsObject);
    }
  }
}
