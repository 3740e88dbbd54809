/*
 * Turns the test models into an Eco runtime type system with PrototypeRunGetNewEcoTypeSystem and
 * checks the result. The checks cover the CLR types of data types, abstractness, and objects and
 * OCL run in a PrototypeEcoSpace built on that type system. Two broken models show the two ways
 * errors come back: through hasErrors and the log, or as an exception. RuntimeToModelTests goes
 * the other way: it reads a compiled demo type system into a model-layer space and writes a state
 * machine as its transport string.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ObjectRepresentation;
using Eco.Services;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class ModelToRuntimeTests
    {
        /// <summary>The full model's type system: the data types' CLR types, a derived attribute, a *-* association and OCL over numbers.</summary>
        [Fact]
        public void GoodModelRunsObjectsAndOcl()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildFullModel(es);
            var log = new StringBuilder();
            bool hasErrors = false;
            // hasErrors is set by the call through ref, and log collects its messages, which are
            // shown if the assertion fails.
            var ets = ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.False(hasErrors, log.ToString());
            var personClass = (Eco.UmlRt.IClass)ets.GetClassifierByName("Person");
            // The local function finds an attribute by name and returns the CLR type of its type.
            Type TypeOf(Eco.UmlRt.IClass c, string name) => ((Eco.UmlRt.IAttribute)c.Features.GetItemByName(name)).Type_.ObjectType;
            Assert.Equal(typeof(int), TypeOf(personClass, "Age"));
            Assert.Equal(typeof(bool), TypeOf(personClass, "Active"));
            Assert.Equal(typeof(decimal), TypeOf(personClass, "Salary"));
            Assert.Equal(typeof(DateTime), TypeOf((Eco.UmlRt.IClass)ets.GetClassifierByName("Party"), "Since"));
            Assert.True(ets.GetClassifierByName("Party").IsAbstract);
            // The space is activated before any object is created in it.
            var rs = new PrototypeEcoSpace(ets);
            rs.Active = true;
            var person = rs.GetEcoService<IObjectFactoryService>().CreateNewObject("Person");
            person.Properties["Name"].AsObject = "Ann";
            person.Properties["Age"].AsObject = 42;
            var book = rs.GetEcoService<IObjectFactoryService>().CreateNewObject("Book");
            ((IObjectList)person.Properties["Books"]).Add(book);
            ((IObjectList)person.Properties["Read"]).Add(book);
            var ocl = rs.GetEcoService<IOclService>();
            // The book was added only to Person.Books, so this shows that the opposite end Owner
            // follows.
            Assert.Equal("Ann", ocl.Evaluate(book, "self.Owner.Name").AsObject);
            Assert.Equal(1, ocl.Evaluate(book, "self.Readers->size").AsObject);
            // The sum covers the one Person, whose Age is 42.
            Assert.Equal(42, ocl.Evaluate("Person.allInstances.Age->sum").AsObject);
            // The derived Summary evaluates "Ann" + ' ' + 42.asString, which gives "Ann 42".
            Assert.Equal("Ann 42", ocl.Evaluate(person, "self.Summary").AsObject);
        }

        [Fact]
        public void BadModelGivesErrors()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().First(c => c.Name == "Person");
            // The attribute's DerivationOCL names a member Person does not have.
            var derived = ModelBuilder.AddAttribute(es, person, "Broken", "String");
            derived.SetTaggedValue("derived", "True");
            derived.SetTaggedValue("Eco.DerivationOCL", "self.NoSuchThing");
            var log = new StringBuilder();
            bool hasErrors = false;
            ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.True(hasErrors);
            // This error comes back through hasErrors and the log, not as an exception.
            Assert.Contains("NoSuchThing", log.ToString());

            // A second space is used so the broken attribute above plays no part here.
            var es2 = ModelBuilder.NewSpace();
            var p2 = ModelBuilder.BuildModel(es2);
            p2.OwnedElement.Add(new Class(es2) { Name = "Book" });
            // The log and the flag are reset so that only this run's result counts.
            log.Clear();
            hasErrors = false;
            // A second class named Book makes the call throw rather than report through hasErrors.
            var e = Assert.ThrowsAny<Exception>(() => ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es2, Path.GetTempPath(), log, ref hasErrors, out tss, out dressing, out changed, false));
            Assert.Contains("multiple classes named Book", e.Message);
        }
    }
}
namespace Eco.ModelLayer.Tests
{
    public class RuntimeToModelTests
    {
        /// <summary>The type system of compiled, attributed classes read into a model layer space; a state machine as its transport string.</summary>
        [Fact]
        public void TypeSystemImportsIntoModelLayer()
        {
            var target = ModelBuilder.NewSpace();
            // The demo space's type system is written into an empty target space.
            new UmlRtToModelLayer().ConvertModel(ObjectSpaceDemo.DemoEcoSpace.GetTypeSystemService(), target);
            var names = target.AllInstances<Class>().Select(c => c.Name).ToList();
            Assert.Contains("Person", names);
            Assert.Contains("Car", names);
            Assert.Contains(target.AllInstances<AssociationEnd>(), ae => ae.Name == "Cars");

            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);

            var sm = es.AllInstances<StateMachine>().Single();
            // The transport string carries the state names as XML elements and names the
            // transition's target by the state's name.
            string transport = StateMachineToTransport.CreateTransportString(sm);
            Assert.Contains("<Name>Young</Name>", transport);
            Assert.Contains("<Target>Old</Target>", transport);
        }
    }
}
