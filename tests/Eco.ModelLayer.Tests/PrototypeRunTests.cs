/*
 * Runs the model as a prototype without message boxes and works with the running space as the
 * editor would. The first test creates a person and books, evaluates OCL, then builds the
 * PersonView view model. It checks the nested book rows and the validation message on Age before
 * and after Age changes. The second test adds a method with a parameter and a precondition and
 * evaluates the precondition for two arguments.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class PrototypeRunTests
    {
        /// <summary>
        /// The log-only separator is installed (ModelBuilder); the run gives a space with the model's
        /// view models and actions; the view model runs as the editor shows it: the nesting's rows and
        /// the validation rule's message on its column.
        /// </summary>
        [Fact]
        public void PrototypeRunWithoutUI()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildFullModel(es);
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            // The returned space is activated here before use.
            var rt = ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.False(hasErrors, log.ToString());
            Assert.NotNull(rt);
            rt.Active = true;
            var factory = rt.GetEcoService<IObjectFactoryService>();
            var person = factory.CreateNewObject("Person");
            person.Properties["Name"].AsObject = "Ann";
            // Age -1 breaks the rule AgeNotNegative, so the view model shows its message below.
            person.Properties["Age"].AsObject = -1;
            foreach (var title in new[] { "Models", "Types" })
            {
                var book = factory.CreateNewObject("Book");
                book.Properties["Title"].AsObject = title;
                // Setting Owner also puts the book into Person.Books, which the nesting BookRows
                // lists.
                book.Properties["Owner"].AsObject = person.AsObject;
            }
            Assert.Equal("Ann", rt.GetEcoService<IOclService>().Evaluate("Person.allInstances->first.Name").AsObject);

            // The view models come back keyed by name, and PersonView is looked up by that name.
            ModlrRunStuff.PrototypeRunGetViewModelAssets(es, rt.GetEcoService<ITypeSystemService>(), out var spans, out var actions);
            Assert.NotNull(actions);
            var vm = ViewModelHelper.CreateFromViewModel(rt, (IEcoObject)person.AsObject, spans["PersonView"], null, false, false);
            var rows = (VMManyAssociation)vm.AsDictionary["Books"];
            // The titles are sorted before comparing, so the order of the rows does not matter.
            Assert.Equal(new[] { "Models", "Types" }, Enumerable.Range(0, rows.Count).Select(i => rows[i].GetAttribute("Title").Value).OrderBy(t => t).ToArray());
            // The IDataErrorInfo indexer takes a column name. It gives the rule's message while
            // Age is -1 and an empty string once Age is 30.
            Assert.Equal("Age can not be negative", ((IDataErrorInfo)vm)["Age"]);
            person.Properties["Age"].AsObject = 30;
            Assert.Equal("", ((IDataErrorInfo)vm)["Age"]);
        }

        /// <summary>A method's precondition reads the method's parameter: Person.Lend(count: Integer) with the precondition count &lt; 3.</summary>
        [Fact]
        public void MethodPreconditionReadsItsArguments()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            // The precondition refers to the parameter count.
            var lend = new Method(es) { Name = "Lend", Precondition = "count < 3" };
            es.AllInstances<Class>().Single(c => c.Name == "Person").Feature.Add(lend);
            var count = new Parameter(es);
            lend.Parameter.Add(count);
            count.SetParameterType("Integer");
            count.Name = "count";
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            var rt = ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.False(hasErrors, log.ToString());
            rt.Active = true;
            var person = rt.GetEcoService<IObjectFactoryService>().CreateNewObject("Person");
            // "Lend?(n)" yields the precondition's value for count = n: 2 < 3 is true and 3 < 3 is
            // false.
            Assert.True((bool)rt.GetEcoService<IOclService>().Evaluate(person, "self.Lend?(2)").AsObject);
            Assert.False((bool)rt.GetEcoService<IOclService>().Evaluate(person, "self.Lend?(3)").AsObject);
        }
    }
}
