/*
 * Tests model-layer tools on a model built by ModelBuilder. Automatic forms and actions are made
 * for each class and cleaned away by their AutoForm tagged value. Snippets are saved to a file and
 * loaded into another space. A saved .modlr file is merged into a model held in memory.
 */
using System;
using System.IO;
using System.Linq;
using Eco.Modlr.ModelEditor.NoUI;
using Modlr.Logic;
using TelmeVan;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class AutoFormsAndMergeTests
    {
        /// <summary>Every class gets a seeker and a document form tagged AutoForm; cleaning removes them and leaves the model's own view model.</summary>
        [Fact]
        public void AutoFormsAreMadeAndCleanedAway()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            ViewModelBasedAutoForms.CreateAutoFormsAndActions(es);
            // Span names follow the class name: AutoForm plus the class name for the document
            // form, with Seeker added for the seeker.
            var names = es.AllInstances<Span>().Select(s => s.Name).ToList();
            Assert.Contains("AutoFormPerson", names);
            Assert.Contains("AutoFormPersonSeeker", names);
            Assert.Contains("AutoFormBook", names);
            Assert.Contains(es.AllInstances<AbstractAction>(), a => a.GetTaggedValue("AutoForm") == "true");
            ViewModelBasedAutoForms.CleanAwayExistingAutoForms(es);
            // Cleaning is checked by tag rather than by name: no span or action tagged AutoForm
            // "true" remains, while the untagged PersonView span does.
            Assert.DoesNotContain(es.AllInstances<Span>(), s => s.GetTaggedValue("AutoForm") == "true");
            Assert.DoesNotContain(es.AllInstances<AbstractAction>(), a => a.GetTaggedValue("AutoForm") == "true");
            Assert.Contains(es.AllInstances<Span>(), s => s.Name == "PersonView");
        }

        /// <summary>Snippets written to a stream read back into another space.</summary>
        [Fact]
        public void SnippetFileRoundTrip()
        {
            var es = ModelBuilder.NewSpace();
            var sn = new Snippet(es) { Name = "Audit", Description = "adds audit columns", HasClassFeatures = true };
            sn.SnippetParts.Add(new SnippetPart(es) { Content = "<Attribute name=\"Created\"/>" });
            string file = Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ".snippets");
            ModlrFileHandler.SaveSnippetFile(es, File.Create(file));
            // A fresh space is used, so Single proves that exactly one snippet was read from the
            // file.
            var es2 = ModelBuilder.NewSpace();
            ModlrFileHandler.LoadSnippetFile(es2, file);
            var read = es2.AllInstances<Snippet>().Single();
            Assert.Equal("Audit", read.Name);
            Assert.True(read.HasClassFeatures);
            Assert.Equal("<Attribute name=\"Created\"/>", read.SnippetParts.Single().Content);
        }

        /// <summary>Merging a saved model into the same model in memory leaves one of each class, with the file's new members added.</summary>
        [Fact]
        public void MergeModlrFileJoinsClassesByName()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var person = es.AllInstances<Class>().Single(c => c.Name == "Person");
            // Born exists only in the saved file; the model built in mem below lacks it.
            ModelBuilder.AddAttribute(es, person, "Born", "DateTime");
            string file = Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ".modlr");
            ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);

            var mem = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(mem);
            // mem holds the same Book and Person. After the merge the sorted names are exactly
            // Book and Person, so same-named classes were joined, Person gains Born, and there is
            // one package.
            ModlrFileHandler.MergeModlrFileAndClean(mem, file);
            var classes = mem.AllInstances<Class>().Select(c => c.Name).OrderBy(n => n).ToList();
            Assert.Equal(new[] { "Book", "Person" }, classes);
            var merged = mem.AllInstances<Class>().Single(c => c.Name == "Person");
            Assert.Contains(merged.Feature, f => f.Name == "Born");
            Assert.Single(mem.AllInstances<Package>());
        }
    }
}
