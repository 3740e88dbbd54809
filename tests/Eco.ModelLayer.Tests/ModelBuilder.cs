/*
 * Builds the small model-layer test models that every test file uses, and turns a space into text
 * that two spaces can be compared by. The static constructor installs the NoUI separator before
 * any member runs. NewSpace returns an active, empty space. BuildModel fills it with the Library
 * package. BuildFullModel runs BuildModel first and then finds Person and Book by name to extend
 * them. Describe writes each class, feature, state machine, association end, enumeration, placed
 * class, view model and action as one line, then sorts the lines. Two spaces with the same content
 * therefore give the same text, whatever order their instances are listed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using EcoSpaceGenericx;
using Modlr.Logic.NoUI;
using ModlrExtendedModelLayer;
using TelmeVan;

// one test at a time: the prototype run's validator plugins are process-wide instances that keep state during a run
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Eco.ModelLayer.Tests
{
    /// <summary>Builds the small test model through the model layer, as the editor does, and describes a model as text.</summary>
    internal static class ModelBuilder
    {
        /// <summary>
        /// A static constructor runs once, before the first use of ModelBuilder. Every test that
        /// gets its space through NewSpace therefore has the separator installed.
        /// </summary>
        static ModelBuilder()
        {
            UISeparator.InstallImplementation(new UISeparatorImp());
        }

        public static EcoModelLayerSpace_WithDiagrams NewSpace()
        {
            // The space is activated before it is returned, and callers create elements in it at
            // once.
            var es = new EcoModelLayerSpace_WithDiagrams(AppCompleteGenericCommon.Common.LoadTypeDictionary());
            es.Active = true;
            return es;
        }

        /// <summary>
        /// The type is given by name, either a data type such as "String" or a model enumeration's
        /// name such as "PersonStatus". The attribute is returned so callers can add tagged values
        /// or use it as a state attribute.
        /// </summary>
        public static Attribute AddAttribute(EcoModelLayerSpace es, Class c, string name, string type)
        {
            var a = new Attribute(es) { Name = name };
            a.AttributeTypeNullable = type;
            c.Feature.Add(a);
            return a;
        }

        /// <summary>
        /// Package Library: Person (Name, Status: an enum) with a method and a state machine, Book
        /// (Title), the association Person.Books (0..*) - Book.Owner (0..1), a diagram with both
        /// classes, a view model of Person with two columns and a class action on Person.
        /// </summary>
        public static Package BuildModel(EcoModelLayerSpace_WithDiagrams es)
        {
            var p = new Package(es) { Name = "Library" };
            var person = new Class(es) { Name = "Person" };
            p.OwnedElement.Add(person);
            var book = new Class(es) { Name = "Book" };
            p.OwnedElement.Add(book);
            // IncludeInCodeGen is set on the enumeration.
            var status = new Enumeration(es) { Name = "PersonStatus", IncludeInCodeGen = true };
            p.OwnedElement.Add(status);
            status.EnumValues.Add(new EnumValue(es) { Name = "Active" });
            status.EnumValues.Add(new EnumValue(es) { Name = "Retired" });
            AddAttribute(es, person, "Name", "String");
            // Status takes the enumeration's name as its type, so it refers to the PersonStatus
            // defined above.
            AddAttribute(es, person, "Status", "PersonStatus");
            AddAttribute(es, book, "Title", "String");
            var m = new Method(es) { Name = "Greet" };
            // The body is OCL over the attribute Name.
            m.Body = "'Hello ' + self.Name";
            person.Feature.Add(m);

            var assoc = new Association(es) { Name = "PersonBook" };
            p.OwnedElement.Add(assoc);
            // Each end names the role of its participant. Books, whose participant is Book, gives
            // Person.Books with 0..*; Owner, whose participant is Person, gives Book.Owner with
            // 0..1. Owner is added first.
            var endBooks = new AssociationEnd(es) { Name = "Books", Multiplicity = "0..*", Participant = book, IsNavigable = true };
            var endOwner = new AssociationEnd(es) { Name = "Owner", Multiplicity = "0..1", Participant = person, IsNavigable = true };
            assoc.AssociationEnd.Add(endOwner);
            assoc.AssociationEnd.Add(endBooks);

            // The state machine has one region with the states Young and Old and one transition
            // from Young to Old. The transport test looks for those names.
            var sm = new StateMachine(es) { Name = "Life" };
            person.StateMachine.Add(sm);
            var region = new Region(es);
            sm.Region.Add(region);
            var s1 = new State(es) { Name = "Young" };
            var s2 = new State(es) { Name = "Old" };
            region.Vertex.Add(s1);
            region.Vertex.Add(s2);
            var t = new Transition(es) { Source = s1, Target = s2 };
            region.Transition.Add(t);

            // No position or size is set here; the layout tests set both themselves.
            var diagram = new Diagram(es) { Name = "Main" };
            new PlacedClass(es) { Class = person, Diagram = diagram };
            new PlacedClass(es) { Class = book, Diagram = diagram };

            // The column BookCount reads the Books end through OCL.
            var span = new Span(es) { Name = "PersonView", Class = person };
            span.OwnedColumns.Add(new Column(es) { Name = "Name", Expression = "self.Name" });
            span.OwnedColumns.Add(new Column(es) { Name = "BookCount", Expression = "self.Books->size" });

            // The action is tied to Person only through ClassToPerformActionOn; it is not added to
            // the package.
            new ClassAction(es) { Name = "ShowPerson", ClassToPerformActionOn = person };
            return p;
        }

        /// <summary>
        /// BuildModel with the other kinds of model element: an abstract superclass Party (Since:
        /// DateTime) of Person; Person's Age (Integer), Active (Boolean), Salary (Decimal), the
        /// derived Summary and the state attribute LifeState of its state machine; Book's Pages; the
        /// *-* association Person.Read - Book.Readers; in PersonView the column Books with its
        /// nesting BookRows (Title, Pages) and a validation rule on the column Age.
        /// </summary>
        public static Package BuildFullModel(EcoModelLayerSpace_WithDiagrams es)
        {
            // The Single lookups below need exactly one Person and one Book. On a space that
            // already holds a model, such as a second call, they throw.
            var p = BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            var book = es.AllInstances<Class>().Single(c => c.Name == "Book");
            var party = new Class(es) { Name = "Party", IsAbstract = true };
            p.OwnedElement.Add(party);
            // Person gets an abstract superclass, and Since is declared on Party rather than on
            // Person.
            person.Superclass = party;
            AddAttribute(es, party, "Since", "DateTime");
            AddAttribute(es, person, "Age", "Integer");
            AddAttribute(es, person, "Active", "Boolean");
            AddAttribute(es, person, "Salary", "Decimal");
            AddAttribute(es, book, "Pages", "Integer");
            var summary = AddAttribute(es, person, "Summary", "String");
            // The "derived" tag together with the DerivationOCL makes Summary computed. For Name
            // "Ann" and Age 42 it yields "Ann 42", and Describe prints the OCL.
            summary.SetTaggedValue("derived", "True");
            summary.SetTaggedValue("Eco.DerivationOCL", "self.Name + ' ' + self.Age.asString");
            // The LifeState attribute becomes the state attribute of the single region that
            // BuildModel made.
            person.StateMachine.Single().Region.Single().StateAttribute = AddAttribute(es, person, "LifeState", "String");

            var reading = new Association(es) { Name = "Reading" };
            p.OwnedElement.Add(reading);
            // Read's participant is Book, so it gives Person.Read. Readers' participant is Person,
            // so it gives Book.Readers. Both ends are 0..*.
            reading.AssociationEnd.Add(new AssociationEnd(es) { Name = "Read", Multiplicity = "0..*", Participant = book, IsNavigable = true });
            reading.AssociationEnd.Add(new AssociationEnd(es) { Name = "Readers", Multiplicity = "0..*", Participant = person, IsNavigable = true });

            var span = es.AllInstances<Span>().Single(s => s.Name == "PersonView");
            var age = new Column(es) { Name = "Age", Expression = "self.Age" };
            span.OwnedColumns.Add(age);
            var rows = new Nesting(es) { Name = "BookRows", Class = book };
            span.Nesting.Add(rows);
            rows.OwnedColumns.Add(new Column(es) { Name = "Title", Expression = "self.Title" });
            rows.OwnedColumns.Add(new Column(es) { Name = "Pages", Expression = "self.Pages" });
            // The column Books points at the nesting through ReferedNesting. The round-trip test
            // expects Describe to print the nesting "for Books", which it reads from the nesting's
            // ReferedByColumn.
            span.OwnedColumns.Add(new Column(es) { Name = "Books", Expression = "self.Books", ReferedNesting = rows });
            // The rule is attached to the column Age. The prototype-run test expects its message
            // while Age is -1.
            var rule = new SpanValidationRule(es) { Name = "AgeNotNegative", Expression = "self.Age >= 0", Message = "Age can not be negative" };
            span.SpanValidations.Add(rule);
            rule.ValidatesColumns.Add(age);
            return p;
        }

        /// <summary>The model as sorted lines of text, to compare two models.</summary>
        public static string Describe(EcoModelLayerSpace es)
        {
            // Each line starts with its kind. Feature and state lines carry the class name, so
            // after sorting they still show which class they belong to.
            var lines = new List<string>();
            foreach (var c in es.AllInstances<Class>())
            {
                // A missing package prints as an empty name. A superclass prints as " : Party", an
                // abstract class gets " abstract".
                lines.Add("class " + c.Name + " in " + c.Package_?.Name + (c.IsAbstract ? " abstract" : "") + (c.Superclass != null ? " : " + c.Superclass.Name : ""));
                foreach (var f in c.Feature)
                    lines.Add("  " + c.Name + "." + f.Name + " " + f.GetType().Name + " " + (f is Attribute a ? a.AttributeTypeNullable + " " + a.GetTaggedValue("Eco.DerivationOCL") : (f as Method)?.Body));
                foreach (var sm in c.StateMachine)
                    foreach (var r in sm.Region)
                    {
                        lines.Add("  " + c.Name + " state attribute " + r.StateAttribute?.Name);
                        foreach (var v in r.Vertex)
                            lines.Add("  " + c.Name + " state " + v.Name);
                        foreach (var tr in r.Transition)
                            lines.Add("  " + c.Name + " transition " + tr.Source?.Name + "->" + tr.Target?.Name);
                    }
            }
            // Ends from every association are listed together, each naming its association, e.g.
            // "end Books 0..* Book of PersonBook".
            foreach (var a in es.AllInstances<AssociationEnd>())
                lines.Add("end " + a.Name + " " + a.Multiplicity + " " + a.Participant?.Name + " of " + a.Association?.Name);
            foreach (var e in es.AllInstances<Enumeration>())
                lines.Add("enum " + e.Name + " " + string.Join(",", e.EnumValues.Select(v => v.Name)));
            foreach (var d in es.AllInstances<Diagram>())
                foreach (var pc in es.AllInstances<PlacedClass>().Where(x => x.Diagram == d))
                    lines.Add("diagram " + d.Name + " shows " + pc.Class?.Name);
            foreach (var s in es.AllInstances<Span>())
            {
                // Columns are joined with commas. A column with a nesting gets "->" and the
                // nesting's name, e.g. "Books=self.Books->BookRows".
                lines.Add("viewmodel " + s.Name + " of " + s.Class?.Name + ": " + string.Join(",", s.OwnedColumns.Select(c => c.Name + "=" + c.Expression + (c.ReferedNesting != null ? "->" + c.ReferedNesting.Name : ""))));
                foreach (var n in s.Nesting)
                    lines.Add("nesting " + n.Name + " of " + n.Class?.Name + " for " + n.ReferedByColumn?.Name + ": " + string.Join(",", n.OwnedColumns.Select(c => c.Name + "=" + c.Expression)));
                foreach (var r in s.SpanValidations)
                    lines.Add("rule " + r.Name + " " + r.Expression + " on " + string.Join(",", r.ValidatesColumns.Select(c => c.Name)));
            }
            foreach (var ca in es.AllInstances<ClassAction>())
                lines.Add("action " + ca.Name + " on " + ca.ClassToPerformActionOn?.Name);
            // An ordinal sort makes the order independent of culture and of instance order.
            lines.Sort(StringComparer.Ordinal);
            return string.Join("\n", lines);
        }
    }
}
