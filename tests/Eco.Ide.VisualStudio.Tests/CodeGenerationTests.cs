/*
 * Runs EcoCodeGenerator end to end on a model built in memory and saved to a fresh temp folder,
 * then inspects the files it writes into a FileSystemProject. SaveModel builds the Library package
 * and saves it. A callback can change the model first, and an existing file can be overwritten.
 * Compile parses the written C# with the C# compiler API against framework assemblies and the Eco
 * object assembly, and fails on any error. The tests cover which files forced and checksum runs
 * write, the target language chosen from the project's extension, and the refusal of class names
 * that aren't identifiers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using EcoSpaceGenericx;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Modlr.Logic.NoUI;
using ModlrExtendedModelLayer;
using RalleVex.ModlrVS3;
using TelmeVan;
using Xunit;
using Attribute = Eco.ModelLayer.Attribute;
using Package = Eco.ModelLayer.Package;

namespace Eco.Ide.VisualStudio.Tests
{
    /// <summary>EcoCodeGenerator turns a model file into source in a project.</summary>
    public class CodeGenerationTests
    {
        /// <summary>
        /// Runs once, before the first use of this class, so the generator's UI calls have an
        /// implementation in every test.
        /// </summary>
        static CodeGenerationTests()
        {
            UISeparator.InstallImplementation(new UISeparatorImp());
        }

        /// <summary>
        /// Package Library: Person (Name, Status: an enum, Age: Integer, Member: Boolean, Born: DateTime, method Greet), Book (Title), association
        /// Person.Books (0..*) - Book.Owner (0..1), a view model and an action; saved as an .ecomdl folder.
        /// </summary>
        static string SaveModel(Action<EcoModelLayerSpace_WithDiagrams, Package> change = null, string file = null)
        {
            var es = new EcoModelLayerSpace_WithDiagrams(new TypeDictionary());
            // The space is activated before any element is created in it; every element below is
            // built with es.
            es.Active = true;
            var p = new Package(es) { Name = "Library" };
            var person = new Class(es) { Name = "Person" };
            var book = new Class(es) { Name = "Book" };
            var status = new Enumeration(es) { Name = "PersonStatus", IncludeInCodeGen = true };
            p.OwnedElement.Add(person);
            p.OwnedElement.Add(book);
            p.OwnedElement.Add(status);
            status.EnumValues.Add(new EnumValue(es) { Name = "Active" });
            status.EnumValues.Add(new EnumValue(es) { Name = "Retired" });
            person.Feature.Add(new Attribute(es) { Name = "Name", AttributeTypeNullable = "String" });
            person.Feature.Add(new Attribute(es) { Name = "Status", AttributeTypeNullable = "PersonStatus" });
            person.Feature.Add(new Attribute(es) { Name = "Age", AttributeTypeNullable = "Integer" });
            person.Feature.Add(new Attribute(es) { Name = "Member", AttributeTypeNullable = "Boolean" });
            person.Feature.Add(new Attribute(es) { Name = "Born", AttributeTypeNullable = "DateTime" });
            book.Feature.Add(new Attribute(es) { Name = "Title", AttributeTypeNullable = "String" });
            person.Feature.Add(new Method(es) { Name = "Greet", Body = "'Hello ' + self.Name" });
            var assoc = new Association(es) { Name = "PersonBook" };
            p.OwnedElement.Add(assoc);
            // Owner's participant is Person and Books' is Book, which gives Person the Books
            // member typed IEcoList<Library.Book> in the generated code.
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Owner", Multiplicity = "0..1", Participant = person, IsNavigable = true });
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Books", Multiplicity = "0..*", Participant = book, IsNavigable = true });
            // The span and the class action are not added to the package; they exist in the space
            // and are what produce the .spans and .actions resources checked later.
            var span = new Span(es) { Name = "PersonView", Class = person };
            span.OwnedColumns.Add(new Column(es) { Name = "Name", Expression = "self.Name" });
            new ClassAction(es) { Name = "ShowPerson", ClassToPerformActionOn = person };
            // Runs after the base model is complete, so a caller can add to it before it is saved.
            change?.Invoke(es, p);

            // Without a file, each call saves into its own new temp folder; passing the earlier
            // file overwrites that model in place, as the checksum test does.
            if (file == null)
            {
                string dir = Path.Combine(Path.GetTempPath(), "ecogen" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                file = Path.Combine(dir, "Library.ecomdl");
            }
            bool saved = false;
            // Save reports success only through its callback, so the flag shows it got that far.
            new EcoMdlHandlerBase(es).Save(file, () => saved = true, null, false, false);
            Assert.True(saved);
            return file;
        }

        static void Compile(IEnumerable<string> files)
        {
            // The framework folder is taken from the location of object's assembly, and only the
            // listed assemblies that exist there are referenced, so the list also works where the
            // Facades files are missing.
            string fw = Path.GetDirectoryName(typeof(object).Assembly.Location);
            var refs = new List<MetadataReference>();
            foreach (var name in new[] { "mscorlib.dll", "System.dll", "System.Core.dll", "System.Xml.dll", "System.Drawing.dll", "Facades/netstandard.dll", "Facades/System.Runtime.dll" })
                if (File.Exists(Path.Combine(fw, name)))
                    refs.Add(MetadataReference.CreateFromFile(Path.Combine(fw, name)));
            refs.Add(MetadataReference.CreateFromFile(typeof(Eco.ObjectRepresentation.IObject).Assembly.Location));
            var trees = files.Select(f => CSharpSyntaxTree.ParseText(File.ReadAllText(f), path: f));
            var compilation = CSharpCompilation.Create("GeneratedModel", trees, refs, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            var errors = compilation.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error).ToList();
            // At most 20 errors are shown in the failure message.
            Assert.True(errors.Count == 0, string.Join("\n", errors.Take(20)));
        }

        [Fact]
        public void GeneratesCompilableCodeAndEmbedsTheModelResources()
        {
            string model = SaveModel();
            var project = new FileSystemProject(Path.Combine(Path.GetDirectoryName(model), "Library.csproj"));
            var resources = new List<string>();
            var written = EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllNoMatterWhat, resources);

            var names = written.Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // Sorted, the list is the generated .eco.cs half and the user .cs half for each of
            // Book, Person and the package.
            Assert.Equal(new[] { "Book.cs", "Book.eco.cs", "LibraryPackage.cs", "LibraryPackage.eco.cs", "Person.cs", "Person.eco.cs" }, names);
            string library = File.ReadAllText(written.Single(f => f.EndsWith("LibraryPackage.eco.cs")));
            Assert.Contains("enum PersonStatus", library);
            Assert.Contains("class PersonBook", library);
            string person = File.ReadAllText(written.Single(f => f.EndsWith("Person.eco.cs")));
            // The generated half carries a checksum, which checksum-based runs compare against the
            // model.
            Assert.Contains("Checksum", person);
            Assert.Contains("IEcoList<Library.Book> Books", person);
            Assert.Contains("public int Age", person);
            Assert.Contains("public bool Member", person);
            Assert.Contains("public System.DateTime Born", person);
            Compile(written);

            Assert.Contains(resources, r => r.EndsWith(".spans"));
            Assert.Contains(resources, r => r.EndsWith(".actions"));
            // Every embedded resource must also have been added to the project.
            Assert.All(resources, r => Assert.Contains(r, project.Files));
        }

        [Fact]
        public void ChecksumRunRewritesOnlyWhatChanged()
        {
            string model = SaveModel();
            var project = new FileSystemProject(Path.Combine(Path.GetDirectoryName(model), "Library.csproj"));
            EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllNoMatterWhat, null);
            // Nothing changed since the forced run, so a checksum run writes nothing.
            Assert.Empty(EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllBasedOnChecksum, null));
            // the forced run writes the generated halves again, never the user's halves
            var forced = EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllNoMatterWhat, null);
            // Three of the six files: Book, Person and the package's .eco.cs.
            Assert.Equal(3, forced.Count);
            Assert.All(forced, f => Assert.EndsWith(".eco.cs", f));

            // Book gets an attribute: only Book's generated half is written
            SaveModel((es, p) => p.OwnedElement.OfType<Class>().Single(c => c.Name == "Book").Feature.Add(new Attribute(es) { Name = "Pages", AttributeTypeNullable = "Integer" }), model);
            // Only Book's model changed, so Person's checksum still matches and its file is left
            // alone.
            var written = EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllBasedOnChecksum, null);
            Assert.Contains(written, f => f.EndsWith("Book.eco.cs"));
            Assert.DoesNotContain(written, f => f.EndsWith("Person.eco.cs"));
        }

        [Fact]
        public void TargetLanguageFollowsTheProject()
        {
            // The language is chosen from the path alone: .csproj means C#.
            Assert.Equal(Eco.ModelLayer.CodeGen.TargetLanguage.CSharp, EcoCodeGenerator.GetTargetLanguage(@"c:\x\App.csproj"));
            string model = SaveModel();
            var vb = new FileSystemProject(Path.Combine(Path.GetDirectoryName(model), "Library.vbproj"));
            var written = EcoCodeGenerator.GenerateCode(model, vb, ForceCodegenEnum.DoAllNoMatterWhat, null);
            Assert.Contains(written, f => f.EndsWith("Person.eco.vb"));
            Assert.Contains("Partial Public Class Person", File.ReadAllText(written.Single(f => f.EndsWith("Person.eco.vb"))));
            var oxygene = new FileSystemProject(Path.Combine(Path.GetDirectoryName(model), "Library.oxygene"));
            // An extension with no supported language throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => EcoCodeGenerator.GenerateCode(model, oxygene, ForceCodegenEnum.DoAllNoMatterWhat, null));
        }

        [Fact]
        public void RefusesNamesThatAreNoIdentifiers()
        {
            // 2ndHand starts with a digit, so it is no identifier.
            string model = SaveModel((es, p) => p.OwnedElement.Add(new Class(es) { Name = "2ndHand" }));
            var project = new FileSystemProject(Path.Combine(Path.GetDirectoryName(model), "Library.csproj"));
            var e = Assert.Throws<InvalidOperationException>(() => EcoCodeGenerator.GenerateCode(model, project, ForceCodegenEnum.DoAllNoMatterWhat, null));
            Assert.Contains("2ndHand", e.Message);
            // The refusal comes before any file is added to the project.
            Assert.Empty(project.Files);
        }
    }
}
