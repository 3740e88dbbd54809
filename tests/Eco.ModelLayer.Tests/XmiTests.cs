using System.IO;
using System.Linq;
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
            new XMIExpImp(es, ms).ExportXMI();
            Assert.True(ms.Length > 0);
            var es2 = ModelBuilder.NewSpace();
            new XMIExpImp(es2, new MemoryStream(ms.ToArray())).ImportXMI();
            string Describe(EcoModelLayerSpace s) => string.Join(";", s.AllInstances<Class>().OrderBy(c => c.Name).Select(c => c.Name + ":" + string.Join(",", c.Feature.OfType<Attribute>().Select(a => a.Name).OrderBy(n => n))))
                + "|" + string.Join(",", s.AllInstances<AssociationEnd>().Select(a => a.Name + " " + a.Multiplicity + "->" + a.Participant?.Name).OrderBy(n => n));
            Assert.Equal(Describe(es), Describe(es2));
        }
    }
}
