/*
 * Checks inheritance in the model layer and in the runtime type system a prototype run builds from
 * it. An explicit superclass reaches the runtime class along with its members. A package's default
 * superclass lends its features to classes that have no superclass, while keeping only its own.
 */
using System.Linq;
using System.IO;
using System.Text;
using Eco.Modlr.ModelEditor.Logic;
using Eco.UmlRt;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class InheritanceTests
    {
        /// <summary>
        /// Class.EffectiveSuperClass derives `self.SuperClass.oclAsType(Class)`: the end is typed Classifier,
        /// the object is a Class, so the subclass keeps its superclass and inherits its members.
        /// </summary>
        [Fact]
        public void SubclassGetsItsSuperclassAndItsMembers()
        {
            var es = ModelBuilder.NewSpace();
            var p = new Package(es) { Name = "Sales" };
            var party = new Class(es) { Name = "Party", IsAbstract = true };
            // Superclass is set in the object initializer, before either class is added to the
            // package.
            var customer = new Class(es) { Name = "Customer", Superclass = party };
            p.OwnedElement.Add(party);
            p.OwnedElement.Add(customer);
            ModelBuilder.AddAttribute(es, party, "Name", "String");
            Assert.Same(party, customer.EffectiveSuperClass);

            var log = new StringBuilder();
            bool hasErrors = false;
            // Builds the runtime type system from the model; the other out values are not used
            // here.
            var ets = ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.False(hasErrors, log.ToString());
            var runtimeCustomer = (IClass)ets.GetClassifierByName("Customer");
            Assert.Equal("Party", runtimeCustomer.SuperClass.Name);
            // Name is declared only on Party, so finding it among Customer's structural features
            // proves that it was inherited.
            Assert.NotNull(runtimeCustomer.AllStructuralFeatures.GetItemByName("Name"));
        }

        /// <summary>
        /// A class without a superclass inherits the features of its package's default superclass; the default
        /// superclass itself (no superclass either) has just its own.
        /// </summary>
        [Fact]
        public void TheDefaultSuperclassInheritsOnlyItsOwnFeatures()
        {
            var es = ModelBuilder.NewSpace();
            var p = new Package(es) { Name = "Sales" };
            var party = new Class(es) { Name = "Party" };
            var customer = new Class(es) { Name = "Customer" };
            p.OwnedElement.Add(party);
            p.OwnedElement.Add(customer);
            // Neither class has a Superclass; Party is made the package default after both classes
            // are in the package.
            p.DefaultSuperClass = party;
            var name = ModelBuilder.AddAttribute(es, party, "Name", "String");
            ModelBuilder.AddAttribute(es, customer, "Number", "Integer");
            // Party does not inherit from itself as the default, so its list holds just its own
            // Name, with no duplicate.
            Assert.Equal(new[] { "Name" }, party.AllInheritedFeatures.Select(f => f.Name).ToArray());
            Assert.Equal(new[] { "Name", "Number" }, customer.AllInheritedFeatures.Select(f => f.Name).OrderBy(n => n).ToArray());
            // Removing Name and adding Title shows that the inherited lists follow model changes:
            // both now show Title in place of Name.
            party.Feature.Remove(name);
            ModelBuilder.AddAttribute(es, party, "Title", "String");
            Assert.Equal(new[] { "Title" }, party.AllInheritedFeatures.Select(f => f.Name).ToArray());
            Assert.Equal(new[] { "Number", "Title" }, customer.AllInheritedFeatures.Select(f => f.Name).OrderBy(n => n).ToArray());
        }
    }
}
