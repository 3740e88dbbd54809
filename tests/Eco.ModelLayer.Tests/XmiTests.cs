/*
 * Round-trips the model built by ModelBuilder through XMI export and import into a second space,
 * then compares the two spaces by a text summary, by one multiplicity value, and by the uniqueness
 * of the xmi:id values in the exported XML.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class XmiTests
    {
        /// <summary>XMI export, then import into a new space: the same classes, attributes and associations.</summary>
        [Fact]
        public void XmiExportImport()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var ms = new MemoryStream();
            // Export writes into a MemoryStream; ToArray copies its bytes into a fresh stream, so
            // the import reads from position zero.
            new XMIExpImp(es, ms).ExportXMI();
            Assert.True(ms.Length > 0);
            var es2 = ModelBuilder.NewSpace();
            new XMIExpImp(es2, new MemoryStream(ms.ToArray())).ImportXMI();
            // The summary lists each class as its name followed by its sorted attribute names,
            // joined by ';', then, after '|', each association end as "Name
            // Multiplicity->Participant", sorted; the sorting makes the comparison independent of
            // collection order.
            string Describe(EcoModelLayerSpace s) => string.Join(";", s.AllInstances<Class>().OrderBy(c => c.Name).Select(c => c.Name + ":" + string.Join(",", c.Feature.OfType<Attribute>().Select(a => a.Name).OrderBy(n => n))))
                + "|" + string.Join(",", s.AllInstances<AssociationEnd>().Select(a => a.Name + " " + a.Multiplicity + "->" + a.Participant?.Name).OrderBy(n => n));
            Assert.Equal(Describe(es), Describe(es2));
        }

        /// <summary>An association end of multiplicity 1 comes back from export and import as 1.</summary>
        [Fact]
        public void XmiExportImportKeepsMultiplicityOne()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            // Multiplicity 1 is set explicitly on Owner so the import can be checked for keeping
            // exactly "1".
            es.AllInstances<AssociationEnd>().Single(a => a.Name == "Owner").Multiplicity = "1";
            var ms = new MemoryStream();
            new XMIExpImp(es, ms).ExportXMI();
            var es2 = ModelBuilder.NewSpace();
            new XMIExpImp(es2, new MemoryStream(ms.ToArray())).ImportXMI();
            Assert.Equal("1", es2.AllInstances<AssociationEnd>().Single(a => a.Name == "Owner").Multiplicity);
        }

        /// <summary>The export gives every element its own xmi:id; an association's ends are written once.</summary>
        [Fact]
        public void XmiExportWritesEachIdOnce()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var ms = new MemoryStream();
            var xmi = new XMIExpImp(es, ms);
            xmi.ExportXMI();
            // Collects the value of every id attribute in the XMI namespace from all elements;
            // equal counts before and after Distinct mean no id appears twice.
            var ids = XDocument.Load(new MemoryStream(ms.ToArray())).Descendants().Select(e => e.Attribute(XName.Get("id", xmi.xmlns_xmi))).Where(a => a != null).Select(a => a.Value).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }
    }
}
