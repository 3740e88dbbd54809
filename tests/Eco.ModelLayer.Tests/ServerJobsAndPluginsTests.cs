/*
 * Checks two editor features through their static entry points. The first builds the example
 * model, adds server-side criteria to its span, and reads the job definitions ModlrLogicNoUI
 * derives, first with explicit values and then with nulls. The second points XDG_DATA_HOME at a
 * fresh temp folder, compiles a plugin assembly into the plugin folder with Roslyn, and writes a
 * .modlr zip beside it. It then calls LoadPlugIns and checks the static PlugInList and
 * PluginViewModels2 it fills.
 */
using System;
using System.IO;
using System.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using TelmeVan;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class ServerJobsAndPluginsTests
    {
        /// <summary>A view model with server-side criteria becomes a server-side job definition.</summary>
        [Fact]
        public void ServerSideJobDefinitions()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            // Single() requires BuildModel to leave exactly one span; the criteria object ties
            // that span to the selection OCL and batch settings.
            var span = es.AllInstances<Span>().Single();
            var criteria = new CriteriaForServerSideExecute(es) { Span = span, Interval = 60, MaxAnswers = 10, PSOcl = "Person.allInstances" };
            var defs = Eco.Modlr.ModelEditor.NoUI.ModlrLogicNoUI.CreateListOfServerSideJobDefinition(es);
            var d = Assert.Single(defs);
            Assert.Equal("PersonView", d.ViewModelName);
            Assert.Equal("Person.allInstances", d.SelectOcl);
            Assert.Equal(60, d.Interval);
            Assert.Equal(10, d.MaxItemsPerBatch);

            // Left empty, they take the model's initial values.
            criteria.Interval = null;
            criteria.MaxAnswers = null;
            // Definitions are built anew on each call, so the nulled criteria show up without
            // rebuilding the model.
            d = Assert.Single(Eco.Modlr.ModelEditor.NoUI.ModlrLogicNoUI.CreateListOfServerSideJobDefinition(es));
            Assert.Equal(20, d.Interval);
            Assert.Equal(-1, d.MaxItemsPerBatch);
        }

        /// <summary>
        /// LoadPlugIns (the editor's GA loads them when it starts) finds the IModlrPlugin of an assembly in
        /// the plugin folder and the view models of a .modlr there, which GA offers as plugin actions.
        /// </summary>
        [Fact]
        public void PluginIsFound()
        {
            string data = Path.Combine(Path.GetTempPath(), "ecoplugins" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data); // GetFolderPath answers "" for a folder that does not exist
            // The variable is process-wide and must be set before GetPlugInsDirectory, so the
            // plugin folder lands under the temp folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            string dir = PluginInfrastructure.GetPlugInsDirectory();
            Directory.CreateDirectory(dir);
            // Every assembly of the running platform is referenced so the one-class snippet
            // compiles, plus the assembly that declares IModlrPlugin.
            var refs = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Select(f => (MetadataReference)MetadataReference.CreateFromFile(f)).ToList();
            refs.Add(MetadataReference.CreateFromFile(typeof(global::Modlr.Plugins.IModlrPlugin).Assembly.Location));
            var comp = CSharpCompilation.Create("TestModlrPlugin",
                new[] { CSharpSyntaxTree.ParseText("public class TestPlugin : Modlr.Plugins.IModlrPlugin { public string GetName() { return \"Test plugin\"; } }") },
                refs, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            Assert.True(comp.Emit(Path.Combine(dir, "TestModlrPlugin.dll")).Success);
            // A .modlr is read as a zip, and the plugin name "Extras" comes from this file name.
            // The entry's Span gives the view name, its inner Class the root class name, and
            // RequiresRootObject the RequiresRoot flag.
            using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(dir, "Extras.modlr"), System.IO.Compression.ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("PersonList.spans").Open()))
                w.Write("<Span Name=\"PersonList\" RequiresRootObject=\"true\"><Class><Class Name=\"Person\" /></Class><OwnedColumns /></Span>");
            PluginInfrastructure.LoadPlugIns(typeof(ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams));
            Assert.Contains(PluginInfrastructure.PlugInList, p => p.GetName() == "Test plugin");
            var view = Assert.Single(PluginInfrastructure.PluginViewModels2);
            Assert.Equal(new[] { "Extras", "PersonList", "Person" }, new[] { view.PluginName, view.ViewModelName, view.RootClassName });
            Assert.True(view.RequiresRoot);
        }
    }
}
