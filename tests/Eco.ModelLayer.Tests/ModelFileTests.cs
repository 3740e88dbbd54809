/*
 * Saves the test model through each file format the model layer handles, reads it into a fresh
 * space, and compares the ModelBuilder.Describe text before and after. The .modlr and .ecomdl
 * round trips use the full model. A further test checks that a referenced package file stored
 * beside a .modlr file is listed and read on load. The last test edits package XML so that it
 * names an unknown element and reads it in both strict and tolerant mode. Every file or folder
 * gets a unique name in the temp folder through TempFile.
 */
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
            // The "N" format gives 32 hex digits without hyphens. With an empty extension the name
            // serves as a folder.
            return Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ext);
        }

        [Fact]
        public void ModlrFileRoundTrip()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildFullModel(es);
            string expected = ModelBuilder.Describe(es);
            string file = TempFile(".modlr");
            ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);
            var es2 = ModelBuilder.NewSpace();
            var res = ModlrFileHandler.LoadModlrFile(es2, file, false, false, null);
            // The errors are passed as the failure message so a failed load shows them.
            Assert.False(res.HasErrors, res.Errors);
            Assert.Equal(expected, ModelBuilder.Describe(es2));
            // These checks confirm that the expected text itself holds the full model's extra
            // parts. Without them the equality could pass between two descriptions that both lack
            // them.
            foreach (string kept in new[] { "class Party in Library abstract", "class Person in Library : Party", "Person.Age Attribute Integer", "Person.Salary Attribute Decimal",
                "Person.Summary Attribute String self.Name + ' ' + self.Age.asString", "Person state attribute LifeState", "end Readers 0..* Person of Reading",
                "Books=self.Books->BookRows", "nesting BookRows of Book for Books: Title=self.Title,Pages=self.Pages", "rule AgeNotNegative self.Age >= 0 on Age" })
                Assert.Contains(kept, expected);
        }
    
        /// <summary>A referenced package beside the saved .modlr is written relative to the file's folder, not the temp folder, so loading finds it.</summary>
        [Fact]
        public void AReferencedPackageBesideTheModelIsReadBackOnLoad()
        {
            // The package file and app.modlr share this one folder.
            string dir = TempFile("");
            Directory.CreateDirectory(dir);
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildModel(es);
            string packageFile = Path.Combine(dir, "lib.ecopkg");
            using (var sw = new StreamWriter(packageFile))
                new PackageXmlWriter().WritePackage(p, sw);
            es.AddReferencedPackage(packageFile, p);
            string file = Path.Combine(dir, "app.modlr");
            ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);
            var es2 = ModelBuilder.NewSpace();
            ModlrFileHandler.LoadModlrFile(es2, file, false, false, null);
            // The name is expected as the bare "lib.ecopkg", without the folder.
            Assert.Contains("lib.ecopkg", es2.ReferencedPackageFileNames());
            Assert.Contains(es2.AllInstances<Class>(), c => c.Name == "Person");
        }

        [Fact]
        public void EcoMdlFolderRoundTrip()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildFullModel(es);
            string expected = ModelBuilder.Describe(es);
            string dir = TempFile("");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Library.ecomdl");
            bool saved = false;
            // The callback only sets saved, and the assertion shows that Save called it.
            new EcoMdlHandlerBase(es).Save(file, () => saved = true, null, false, false);
            Assert.True(saved);
            var es2 = ModelBuilder.NewSpace();
            var res = new EcoMdlHandlerBase(es2).Load(file, false);
            Assert.False(res.HasErrors, res.Errors);
            Assert.Equal(expected, ModelBuilder.Describe(es2));
        }

        /// <summary>A file naming a class the model does not have loads only when unknown classes are tolerated.</summary>
        [Fact]
        public void UnknownElementNeedsTolerance()
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var sw = new StringWriter();
            var pkg = es.AllInstances<Package>().Single();
            new PackageXmlWriter().WritePackage(pkg, sw);
            // The space after "<Class" leaves longer tag names such as those starting with
            // "ClassAction" unchanged, so only the class elements become the unknown NoSuchClass.
            string xml = sw.ToString().Replace("<Class ", "<NoSuchClass ").Replace("</Class>", "</NoSuchClass>");

            var strict = ModelBuilder.NewSpace();
            // With false, the reader throws on the unknown element.
            Assert.ThrowsAny<Exception>(() => new PackageXmlReader(strict, false, new KnownAndNewModlrFileReaderTracker()).ReadPackage(new StringReader(xml)));

            var tolerant = ModelBuilder.NewSpace();
            // With true, the unknown elements are skipped. The package keeps its name and its
            // enumeration, but no class is read.
            var read = new PackageXmlReader(tolerant, true, new KnownAndNewModlrFileReaderTracker()).ReadPackage(new StringReader(xml));
            Assert.Equal("Library", read.Name);
            Assert.Empty(tolerant.AllInstances<Class>());
            Assert.Single(tolerant.AllInstances<Enumeration>());
        }
    }
}
