/*
 * Tests that the diagram layouts move class boxes apart and that a line end finds a free spot on a
 * box's side. PiledUpDiagram extends the ModelBuilder model and puts every class box on one spot
 * at one size. Each layout test runs a layout on such a diagram and checks the boxes with
 * AssertNoOverlap. AssertNoOverlap treats a box's x as its horizontal centre and its y as its top.
 * The layouts and SetConflictFreePositionOnRootedPoint change the PlacedClass objects in place, so
 * the lists taken before the call show the new positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Modlr.Logic;
using TelmeVan;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class LayoutTests
    {
        /// <summary>A diagram whose classes all stand on one spot: two linked groups and a class on its own.</summary>
        static Diagram PiledUpDiagram(out List<PlacedClass> placed)
        {
            // BuildModel supplies the Library package and the diagram Main, with Person and Book
            // already placed on it.
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            // Author and Reader subclass Person, which is linked to Book. This joins them into one
            // group; Shelf and Room form a second group through RoomShelf, and Loner has no link.
            foreach (var name in new[] { "Author", "Reader" })
                p.OwnedElement.Add(new Class(es) { Name = name, Superclass = person });
            var shelf = new Class(es) { Name = "Shelf" };
            var room = new Class(es) { Name = "Room" };
            p.OwnedElement.Add(shelf);
            p.OwnedElement.Add(room);
            var assoc = new Association(es) { Name = "RoomShelf" };
            p.OwnedElement.Add(assoc);
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Room", Multiplicity = "0..1", Participant = room, IsNavigable = true });
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Shelves", Multiplicity = "0..*", Participant = shelf, IsNavigable = true });
            p.OwnedElement.Add(new Class(es) { Name = "Loner" });
            // Single holds because BuildModel creates exactly one diagram.
            var diagram = es.AllInstances<Diagram>().Single();
            // The filter skips Person and Book, which BuildModel has placed already, so no class
            // gets a second box. Each new PlacedClass is reached later through
            // diagram.PlacedClass, by way of its Diagram link.
            foreach (var c in es.AllInstances<Class>().Where(c => !diagram.PlacedClass.Any(pc => pc.Class == c)))
                new PlacedClass(es) { Class = c, Diagram = diagram };
            placed = diagram.PlacedClass.ToList();
            foreach (var pc in placed)
            {
                // Every box gets centre 100, top 100 and size 120 by 80, so before layout each
                // pair overlaps completely.
                pc.x = 100;
                pc.y = 100;
                pc.RenderedWidth = 120;
                pc.RenderedHeight = 80;
            }
            // This is called only after every class and association exists and every class is
            // placed.
            diagram.RestoreAssociations();
            return diagram;
        }

        /// <summary>
        /// Two boxes count as apart when one lies wholly left of, right of, above or below the
        /// other, and touching edges count as apart. Boxes 120 wide at x 100 and x 220 give 100 +
        /// 60 &lt;= 220 - 60, so 160 &lt;= 160, and they pass. Each pair is checked in both orders.
        /// </summary>
        static void AssertNoOverlap(List<PlacedClass> placed)
        {
            foreach (var a in placed)
                foreach (var b in placed.Where(b => b != a))
                {
                    bool apart = a.x + a.RenderedWidth / 2 <= b.x - b.RenderedWidth / 2 || b.x + b.RenderedWidth / 2 <= a.x - a.RenderedWidth / 2
                        || a.y + a.RenderedHeight <= b.y || b.y + b.RenderedHeight <= a.y;
                    Assert.True(apart, a.Class.Name + " at " + a.x + "," + a.y + " overlaps " + b.Class.Name + " at " + b.x + "," + b.y);
                }
        }

        [Fact]
        public void NaturalLayoutSeparatesPiledUpClasses()
        {
            var diagram = PiledUpDiagram(out var placed);
            // NaturalLayout gets the piled-up diagram, in which every box starts on the same spot.
            new NaturalLayout(diagram).LayoutDiagram();
            AssertNoOverlap(placed);
        }

        [Fact]
        public void NaturalLayoutAndSoftExpandSeparatesClassesOfDifferentWidths()
        {
            // four classes all linked to each other, so the layout's graph reduction keeps them all
            var es = ModelBuilder.NewSpace();
            var p = new Package(es) { Name = "Wide" };
            var classes = new[] { "Wide", "A", "B", "C" }.Select(n => new Class(es) { Name = n }).ToList();
            foreach (var c in classes)
                p.OwnedElement.Add(c);
            var diagram = new Diagram(es) { Name = "Main" };
            foreach (var c in classes)
                new PlacedClass(es) { Class = c, Diagram = diagram, x = 100, y = 100, RenderedWidth = c.Name == "Wide" ? 400 : 60, RenderedHeight = 80 };
            // The i < j loop makes one association for each pair, 6 in all for 4 classes, named
            // like "WideA". The end on classes[i] is named after the class at the other side.
            for (int i = 0; i < classes.Count; i++)
                for (int j = i + 1; j < classes.Count; j++)
                {
                    var assoc = new Association(es) { Name = classes[i].Name + classes[j].Name };
                    p.OwnedElement.Add(assoc);
                    assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "To" + classes[j].Name, Multiplicity = "0..1", Participant = classes[i], IsNavigable = true });
                    assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "To" + classes[i].Name, Multiplicity = "0..1", Participant = classes[j], IsNavigable = true });
                }
            diagram.RestoreAssociations();
            new NaturalLayoutAndSoftExpand(diagram).LayoutDiagram();
            var placed = diagram.PlacedClass.ToList();
            AssertNoOverlap(placed);
            // x is the centre of a class and y its top: the group's left edge sits on the margin, as its top does
            Assert.Equal(placed.Min(pc => pc.y), placed.Min(pc => pc.x - pc.RenderedWidth / 2));
        }

        /// <summary>A line's end finds a free spot on its side although another end there lies above the side's start, as after the class was shrunk.</summary>
        [Fact]
        public void FreeSpotOnASideIgnoresAnEndBeforeTheSideStart()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            var shelf = new Class(es) { Name = "Shelf" };
            p.OwnedElement.Add(shelf);
            var assoc = new Association(es) { Name = "PersonShelf" };
            p.OwnedElement.Add(assoc);
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Keeper", Multiplicity = "0..1", Participant = person, IsNavigable = true });
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Shelves", Multiplicity = "0..*", Participant = shelf, IsNavigable = true });
            var diagram = es.AllInstances<Diagram>().Single();
            new PlacedClass(es) { Class = shelf, Diagram = diagram, x = 500, y = 400, RenderedWidth = 120, RenderedHeight = 80 };
            // Person stands at x 500 with its top at 100. Shelf, placed above, is at the same x
            // with its top at 400, below Person.
            var placedPerson = diagram.PlacedClass.Single(pc => pc.Class == person);
            placedPerson.x = 500;
            placedPerson.y = 100;
            placedPerson.RenderedWidth = 120;
            placedPerson.RenderedHeight = 80;
            // Book is to Person's left: its right edge is 100 + 60 = 160, while Person's left edge
            // is 500 - 60 = 440. Their tops are nearly level, at 110 and 100.
            var placedBook = diagram.PlacedClass.Single(pc => pc.Class.Name == "Book");
            placedBook.x = 100;
            placedBook.y = 110;
            placedBook.RenderedWidth = 120;
            placedBook.RenderedHeight = 80;
            diagram.RestoreAssociations();

            // Both connections sit on Person's box: Owner is Person's end of PersonBook, and
            // Keeper is Person's end of PersonShelf.
            var toBook = placedPerson.AssociationEndConnection.Single(c => c.AssociationEnd.Name == "Owner");
            var toShelf = placedPerson.AssociationEndConnection.Single(c => c.AssociationEnd.Name == "Keeper");
            // The Shelf end is pinned to the left side at y -50. That lies outside the 0 to 80
            // span the assertions below expect for an end on that side.
            toShelf.SideToUse = (int)RootedPointSideEnum.sideLeft;
            toShelf.y = -50;
            DiagramPlaced.SetConflictFreePositionOnRootedPoint(toBook);

            // The Book end is expected on the left side, which faces Book, and at a y within
            // Person's height of 80.
            Assert.Equal((int)RootedPointSideEnum.sideLeft, toBook.SideToUse);
            Assert.InRange(toBook.y, 0, placedPerson.RenderedHeight);
        }

        [Fact]
        public void SquareLayoutPutsClassesOnAGrid()
        {
            var diagram = PiledUpDiagram(out var placed);
            new SquareLayout(diagram).LayoutDiagram();
            AssertNoOverlap(placed);
            // Fewer distinct y values than boxes means at least two boxes share a row.
            Assert.True(placed.Select(pc => pc.y).Distinct().Count() < placed.Count);
        }
    }
}
