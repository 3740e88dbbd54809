/*
 * These tests exercise the model editor's logic objects in memory. Each test creates its own space
 * with ModelBuilder.NewSpace, usually fills it with BuildModel, runs one operation and then
 * asserts on the objects that result. As the assertions rely on, the built model has Person and
 * Book classes joined by a PersonBook association with an Owner end, along with one diagram and
 * one span. Some tests add classes, associations or attributes through the space or through
 * ModelBuilder.AddAttribute before running the operation under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Eco.Modlr.ModelEditor.Logic;
using TelmeVan;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class DesignerModelTests
    {
        /// <summary>The standard menu groups and actions are made once; a second call adds nothing.</summary>
        [Fact]
        public void StandardActionsAreMadeOnce()
        {
            var es = ModelBuilder.NewSpace();
            var singleton = new ModlrSingleton(es);
            GlobalAction.CreateStandardActions(singleton);
            var names = es.AllInstances<GlobalAction>().Select(a => a.Name).ToList();
            Assert.Contains("Save", names);
            Assert.Contains("Undo", names);
            int actions = names.Count, groups = es.AllInstances<MenuGroup>().Length;
            Assert.True(groups >= 1);
            // The second call runs on the same singleton, and the counts taken after the first
            // call must not grow.
            GlobalAction.CreateStandardActions(singleton);
            Assert.Equal(actions, es.AllInstances<GlobalAction>().Length);
            Assert.Equal(groups, es.AllInstances<MenuGroup>().Length);
        }

        /// <summary>Restoring a diagram's lines joins the placed ends of an association and a placed subclass to its superclass.</summary>
        [Fact]
        public void RestoreAssociationsConnectsPlacedClasses()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            // Author is a new subclass of Person. Placing it on the diagram gives
            // RestoreAssociations a generalization to draw next to the PersonBook line.
            var author = new Class(es) { Name = "Author", Superclass = person };
            p.OwnedElement.Add(author);
            var diagram = es.AllInstances<Diagram>().Single();
            new PlacedClass(es) { Class = author, Diagram = diagram };
            diagram.RestoreAssociations();

            var placedPerson = diagram.PlacedClass.Single(pc => pc.Class == person);
            var placedBook = diagram.PlacedClass.Single(pc => pc.Class.Name == "Book");
            // Person's placed class has exactly one end connection, the Owner end. Its via points
            // start there, and its next is Book's connection.
            var start = placedPerson.AssociationEndConnection.Single();
            Assert.True(start.ViaPointsStartsHere);
            Assert.Equal("Owner", start.AssociationEnd.Name);
            Assert.Same(placedBook.AssociationEndConnection.Single(), start.next);
            // The generalization connection on Person's side points to the subclass, and the
            // specialization connection on Author's side points to the superclass.
            Assert.Equal(author, placedPerson.GeneralizationConnection.Single().Class);
            Assert.Equal(person, diagram.PlacedClass.Single(pc => pc.Class == author).SpecializationConnection.Single().Class);

            // A second restore must not add a duplicate connection.
            diagram.RestoreAssociations();
            Assert.Single(placedPerson.AssociationEndConnection);
        }

        /// <summary>Restoring a diagram's lines joins every placed link class to its association, not only the first.</summary>
        [Fact]
        public void RestoreAssociationsConnectsEveryLinkClass()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            var book = es.AllInstances<Class>().Single(c => c.Name == "Book");
            var reading = new Association(es) { Name = "Reading" };
            p.OwnedElement.Add(reading);
            // Reading is a second association between Person and Book, so there are two
            // associations to make link classes for.
            reading.AssociationEnd.Add(new AssociationEnd(es) { Name = "Readers", Multiplicity = "0..*", Participant = person, IsNavigable = true });
            reading.AssociationEnd.Add(new AssociationEnd(es) { Name = "ReadBooks", Multiplicity = "0..*", Participant = book, IsNavigable = true });
            var diagram = es.AllInstances<Diagram>().Single();
            // The loop makes one placed link class for each association: PersonBook and Reading.
            foreach (var a in es.AllInstances<Association>().ToList())
            {
                var link = new Class(es) { Name = a.Name + "Link", Association = a };
                p.OwnedElement.Add(link);
                new PlacedClass(es) { Class = link, Diagram = diagram };
            }
            diagram.RestoreAssociations();

            var links = diagram.PlacedClass.Where(pc => pc.Class.Association != null).ToList();
            Assert.Equal(2, links.Count);
            // Each placed link class gets an association connection to its own association.
            Assert.All(links, pc => Assert.Same(pc.Class.Association, pc.AssociationConnection?.Association));
        }

        /// <summary>A placed class that shows attributes but only its picked features lists just the picked ones.</summary>
        [Fact]
        public void PlacedClassShowsOnlyPickedFeatures()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            var placed = es.AllInstances<PlacedClass>().Single(pc => pc.Class == person);
            placed.ShowAttributes = true;
            // With ShowOnlyPicked, only features added to PickedStructuralFeatures count as
            // effective.
            placed.PickedFeatureVisibility = PickedFeatureVisibilityEnum.ShowOnlyPicked;
            placed.PickedStructuralFeatures.Add(person.Feature.OfType<Attribute>().Single(a => a.Name == "Name"));

            Assert.Equal(new[] { "Name" }, placed.StructuralFeaturesEffective.Select(f => f.Name).ToArray());
        }

        /// <summary>A rename's touched expression gets the new name where the old one stood (¤¤¤).</summary>
        [Fact]
        public void RenameRewritesTouchedExpressions()
        {
            var es = ModelBuilder.NewSpace();
            // The rename singleton is obtained through OCL's oclSingleton.
            var rename = es.Ocl.Evaluate("RenameOperation.oclSingleton").GetValue<RenameOperation>();
            rename.OriginalName = "Person";
            rename.NewName = "Customer";
            // Each ¤¤¤ marker in UpdatedExpression stands for the name being changed, so both
            // places become Customer.
            var touched = new RenameThouchedExpression(es) { OriginalExpression = "Person.allInstances->select(p|p.oclIsKindOf(Person))", UpdatedExpression = "¤¤¤.allInstances->select(p|p.oclIsKindOf(¤¤¤))" };
            rename.RenameThouchedExpression.Add(touched);
            Assert.Equal("Customer.allInstances->select(p|p.oclIsKindOf(Customer))", touched.UpdatedExpressionDerived);
        }

        /// <summary>Found rows are added up to MaxRowsReturned; beyond it AddFoundRow adds nothing.</summary>
        [Fact]
        public void FindInModelStopsAtMaxRows()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var find = es.Ocl.Evaluate("FindInModelSingleton.oclSingleton").GetValue<FindInModelSingleton>();
            // The limit of 2 is smaller than the number of classes plus the diagram row that are
            // offered.
            find.MaxRowsReturned = 2;
            foreach (var c in es.AllInstances<Class>())
                find.AddFoundRow("Classes", c.Name, "Name", c);
            find.AddFoundRowDiagram("Diagrams", "Main", "Name", es.AllInstances<Diagram>().Single());
            Assert.Equal(2, find.FoundRows.Count);
            // The kept rows are the first two offered, in AllInstances order; the later classes
            // and the diagram row are dropped.
            Assert.Equal(new[] { "Person", "Book" }, find.FoundRows.Select(r => r.Presentation).ToArray());
            Assert.Same(es.AllInstances<Class>().First(), find.FoundRows[0].ModelElement);
        }

        /// <summary>New columns, nestings and members get a free name: the suggested one, else with 2, 3, ... added.</summary>
        [Fact]
        public void NamesAreMadeUnique()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var span = es.AllInstances<Span>().Single();
            var column = new Column(es);
            // The span already has a Name column, so Name2 is returned; Age is free, so it is
            // returned unchanged.
            Assert.Equal("Name2", column.GetUniqueColumnName(span, "Name"));
            Assert.Equal("Age", column.GetUniqueColumnName(span, "Age"));
            span.Nesting.Add(new Nesting(es) { Name = "Books" });
            var nesting = new Nesting(es);
            Assert.Equal("Books2", nesting.GetUniqueNestingName(span, "Books"));

            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            // Person already has a Name attribute and a Books member, so both get a 2 added.
            Assert.Equal("Name2", person.GetUniqueName("Name"));
            Assert.Equal("Books2", person.GetUniqueName("Books"));
            var copy = ModelBuilder.AddAttribute(es, person, "Name", "String");
            // LateUniqify on a duplicate Name attribute gives Name1, unlike GetUniqueName above,
            // which gave Name2.
            copy.LateUniqify();
            Assert.Equal("Name1", copy.Name);
        }

        /// <summary>A new member whose name ends in a digit keeps it when no other member has it.</summary>
        [Fact]
        public void AFreeNameEndingInADigitIsKept()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            var line = ModelBuilder.AddAttribute(es, person, "Line1", "String");
            // No other member is named Line1, so the name is kept.
            line.LateUniqify();
            Assert.Equal("Line1", line.Name);
            var again = ModelBuilder.AddAttribute(es, person, "Line1", "String");
            // For a second Line1, the trailing digit is raised to 2 instead of a new digit being
            // added.
            again.LateUniqify();
            Assert.Equal("Line2", again.Name);
        }

        /// <summary>Placing containers number their columns in list order and restore that order; a container finds its view model through its parents.</summary>
        [Fact]
        public void PlacingContainersKeepColumnOrder()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var span = es.AllInstances<Span>().Single();
            // The root container is tied to the span; the child reaches the span only through its
            // Parent.
            var root = new PlacingContainer(es) { SpanNestingBase = span };
            var child = new PlacingContainer(es) { Parent = root };
            var cols = span.OwnedColumns.ToList();
            root.Columns.Add(cols[1]);
            root.Columns.Add(cols[0]);
            // Indexes follow list order, so cols[1], added first, gets 0.
            root.UpdatePCIndexFromColumnOrderRecurse();
            Assert.Equal(0, cols[1].PCIndex);
            Assert.Equal(1, cols[0].PCIndex);
            // Raising cols[1]'s index to 5 makes the sort place it after cols[0].
            cols[1].PCIndex = 5;
            root.SortColumnsAccordingToPCIndexRecurse();
            Assert.Equal(new[] { cols[0], cols[1] }, root.Columns.ToArray());
            Assert.Same(span, child.GetOwningSpanNestingBase());
            Assert.True(child.DoesThisExistAsParent(root));
            Assert.False(root.DoesThisExistAsParent(child));
        }

        /// <summary>A package loaded by reference is read-only: renaming its class is refused, linking a local object to it is not.</summary>
        [Fact]
        public void ReferencedPackageRefusesChanges()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            // The package is registered as loaded by reference from lib.modlr.
            es.AddReferencedPackage("lib.modlr", p);
            Assert.True(es.IsReferencedPackage(p));
            // Renaming a class of a referenced package throws, and the old name stays.
            Assert.Throws<InvalidOperationException>(() => person.Name = "Customer");
            Assert.Equal("Person", person.Name);
            // Creating a local placed class that links to the read-only class is allowed.
            new PlacedClass(es) { Class = person };
            // After AdoptReferencedPackage, the class can be renamed again.
            es.AdoptReferencedPackage(p);
            person.Name = "Customer";
            Assert.Equal("Customer", person.Name);
        }

        /// <summary>The validator's messages name the element: an OCL operator as a name, an association aggregated at both ends.</summary>
        [Fact]
        public void ValidationMessages()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var book = es.AllInstances<Class>().Single(c => c.Name == "Book");
            // The attribute name "div" is an OCL operator, so it triggers the reserved-word
            // message.
            ModelBuilder.AddAttribute(es, book, "div", "String");
            foreach (var end in es.AllInstances<AssociationEnd>())
                end.Aggregation = Eco.UmlRt.AggregationKind.Aggregate;
            var log = new StringBuilder();
            bool hasErrors = false;
            // Building a type system runs the validator, which writes its messages to log and sets
            // hasErrors through the ref parameter.
            ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out var tss, out var dressing, out var changed, false);
            Assert.True(hasErrors, log.ToString());
            Assert.Contains("Expression name \"div\" in \"Book.div\" is a reserved word in OCL", log.ToString());
            Assert.Contains("Association \"PersonBook\" has two ends that are aggregated", log.ToString());
        }

        /// <summary>An app part's owning app is set and read through its loopback index, as through the property.</summary>
        [Fact]
        public void AppPartKeepsItsAppByIndex()
        {
            var es = ModelBuilder.NewSpace();
            var app = new App(es);
            var part = new AppPart(es);
            // The app is set through the App loopback index instead of through the property.
            part.set_MemberByIndex(AppPart.Eco_LoopbackIndices.App, app);
            Assert.Same(app, part.get_MemberByIndex(AppPart.Eco_LoopbackIndices.App));
            // The app's AppParts list now includes the part, so both sides of the link are set.
            Assert.Contains(part, app.AppParts);
        }
    }
}
