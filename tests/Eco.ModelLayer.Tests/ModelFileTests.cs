using System;
using System.IO;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class ModelFileTests
    {
        [Fact]
        public void ModlrFileRoundTrip()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            string file = Path.Combine(Path.GetTempPath(), "roundtrip" + Guid.NewGuid().ToString("N") + ".modlr");
            ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);
            var es2 = ModelBuilder.NewSpace();
            var res = ModlrFileHandler.LoadModlrFile(es2, file, false, false, null);
            Assert.False(res.HasErrors, res.Errors);
            Assert.Equal(new[] { "Book", "Person" }, es2.AllInstances<Class>().Select(c => c.Name).OrderBy(n => n).ToArray());
        }
    }
}
