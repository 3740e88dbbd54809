using System;
using System.IO;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using ModelMeta;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class ModelMetaTests
    {
        /// <summary>
        /// The model meta store: what LogicModelMeta.ExportModelInfo fills (a class with an attribute and the
        /// expression that uses it) saved by ModelMetaEcoSpace.UpdateDatabase through its
        /// PersistenceMapperXml file and read back into a new space. ExportModelInfo itself draws with
        /// WPF (see README) and is not run here.
        /// </summary>
        [Fact]
        public void ModelMetaSavesToXmlAndReadsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ".xml");
            var mmes = new ModelMetaEcoSpace();
            mmes.SetFilename(file);
            mmes.Active = true;
            var c = new ModelMeta.Class(mmes) { Name = "Person", Id = "c1" };
            var a = new ModelMeta.Attribute(mmes) { Name = "Name", Id = "a1", Type = "String", Owner = c };
            var e = new ModelMeta.Expression(mmes) { ExpressionText = "self.Name", ExpressionPurpose = "DerivationOCL", Context = c };
            e.UsingModelItems.Add(a);
            c.Expressions.Add(e);
            mmes.UpdateDatabase();
            mmes.Active = false;

            var read = new ModelMetaEcoSpace();
            read.SetFilename(file);
            read.Active = true;
            var cls = read.GetEcoService<IOclService>().Evaluate("Class.allInstances->first").GetValue<ModelMeta.Class>();
            Assert.Equal("Person", cls.Name);
            var attr = (ModelMeta.Attribute)cls.Owned.Single();
            Assert.Equal("String", attr.Type);
            Assert.Equal("self.Name", attr.UsedByTheseExpressions.Single().ExpressionText);
            Assert.Same(cls, attr.UsedByTheseExpressions.Single().ItemWithExpression);
            read.Active = false;
        }
    }
}
