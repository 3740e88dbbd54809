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
        [Fact]
        public void GoodModelRunsObjectsAndOcl()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var log = new StringBuilder();
            bool hasErrors = false;
            var ets = ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.False(hasErrors, log.ToString());
            Assert.NotNull(ets.GetClassifierByName("Person"));
            var rs = new PrototypeEcoSpace(ets);
            rs.Active = true;
            var person = rs.GetEcoService<IObjectFactoryService>().CreateNewObject("Person");
            person.Properties["Name"].AsObject = "Ann";
            var book = rs.GetEcoService<IObjectFactoryService>().CreateNewObject("Book");
            ((IObjectList)person.Properties["Books"]).Add(book);
            Assert.Equal("Ann", rs.GetEcoService<IOclService>().Evaluate(book, "self.Owner.Name").AsObject);
            Assert.Equal(1, rs.GetEcoService<IOclService>().Evaluate("Person.allInstances->size").AsObject);
        }

        [Fact]
        public void BadModelGivesErrors()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().First(c => c.Name == "Person");
            var derived = ModelBuilder.AddAttribute(es, person, "Broken", "String");
            derived.SetTaggedValue("derived", "True");
            derived.SetTaggedValue("Eco.DerivationOCL", "self.NoSuchThing");
            var log = new StringBuilder();
            bool hasErrors = false;
            ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.True(hasErrors);
            Assert.Contains("NoSuchThing", log.ToString());

            var es2 = ModelBuilder.NewSpace();
            var p2 = ModelBuilder.BuildModel(es2);
            p2.OwnedElement.Add(new Class(es2) { Name = "Book" });
            log.Clear();
            hasErrors = false;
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
            new UmlRtToModelLayer().ConvertModel(ObjectSpaceDemo.DemoEcoSpace.GetTypeSystemService(), target);
            var names = target.AllInstances<Class>().Select(c => c.Name).ToList();
            Assert.Contains("Person", names);
            Assert.Contains("Car", names);
            Assert.Contains(target.AllInstances<AssociationEnd>(), ae => ae.Name == "Cars");

            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);

            var sm = es.AllInstances<StateMachine>().Single();
            string transport = StateMachineToTransport.CreateTransportString(sm);
            Assert.Contains("<Name>Young</Name>", transport);
            Assert.Contains("<Target>Old</Target>", transport);
        }
    }
}
