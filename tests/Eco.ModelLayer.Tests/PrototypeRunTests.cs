using System;
using System.IO;
using System.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ObjectRepresentation;
using Eco.Services;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class PrototypeRunTests
    {
        /// <summary>The log-only separator is installed (ModelBuilder); the run gives a space with the model's view models and actions.</summary>
        [Fact]
        public void PrototypeRunWithoutUI()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            var rt = ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.False(hasErrors, log.ToString());
            Assert.NotNull(rt);
            rt.Active = true;
            var person = rt.GetEcoService<IObjectFactoryService>().CreateNewObject("Person");
            person.Properties["Name"].AsObject = "Ann";
            Assert.Equal("Ann", rt.GetEcoService<IOclService>().Evaluate("Person.allInstances->first.Name").AsObject);

            ModlrRunStuff.PrototypeRunGetViewModelAssets(es, ModlrRunStuff_Tss(es), out var spans, out var actions);
            Assert.True(spans.ContainsKey("PersonView"));
            Assert.NotNull(actions);
        }

        static Eco.Services.ITypeSystemService ModlrRunStuff_Tss(EcoModelLayerSpace es)
        {
            ModlrRunStuff.ModelToTypeSystem(es, Path.GetTempPath(), out var tss);
            return tss;
        }
    }
}
