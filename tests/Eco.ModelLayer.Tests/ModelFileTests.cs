using System;
using System.IO;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.Logic.NoUI;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class ModelFileTests
    {
        static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ext);
        }

        [Fact]
        public void ModlrFileRoundTrip()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            string expected = ModelBuilder.Describe(es);
            string file = TempFile(".modlr");
            ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);
            var es2 = ModelBuilder.NewSpace();
            var res = ModlrFileHandler.LoadModlrFile(es2, file, false, false, null);
            Assert.False(res.HasErrors, res.Errors);
            Assert.Equal(expected, ModelBuilder.Describe(es2));
            Assert.Contains("viewmodel PersonView of Person", expected);
        }
    }
}
