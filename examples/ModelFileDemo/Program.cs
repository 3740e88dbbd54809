/*
 * Builds a small Library model in a model-layer space, then saves it as .modlr and .ecomdl and
 * loads each file into a fresh space. The loaded .modlr space is then used for everything that
 * follows: it is validated and prototype-run, its span is turned into a live view model over a
 * created person, and C# is generated from its package and classes. NewSpace makes every space the
 * same way, so the loaded copies start empty and the counts printed after loading show only what
 * the files carried. All output goes to a fixed ModelFileDemo folder under the temp path, which is
 * kept between runs.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.ModelLayer.CodeGen;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using EcoSpaceGenericx;
using Modlr.Logic;
using Modlr.Logic.NoUI;
using ModlrExtendedModelLayer;
using TelmeVan;

namespace ModelFileDemo
{
    /// <summary>
    /// Does the model editor's part in a console: builds a small model through the model layer,
    /// saves it as .modlr and .ecomdl, loads it back, validates and prototype-runs it (its view
    /// model through the view-model runtime, as the editor shows it), and generates C# for it.
    /// </summary>
    public static class Program
    {
        static EcoModelLayerSpace_WithDiagrams NewSpace()
        {
            // Each call gives a separate, already active space. Loading into a fresh one keeps
            // file contents from mixing with the model BuildModel made.
            var es = new EcoModelLayerSpace_WithDiagrams(AppCompleteGenericCommon.Common.LoadTypeDictionary());
            es.Active = true;
            return es;
        }

        static Package BuildModel(EcoModelLayerSpace es)
        {
            // The package owns both classes and the association, so code generation later finds
            // everything through the single package.
            var p = new Package(es) { Name = "Library" };
            var person = new Class(es) { Name = "Person" };
            var book = new Class(es) { Name = "Book" };
            p.OwnedElement.Add(person);
            p.OwnedElement.Add(book);
            person.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = "Name", AttributeTypeNullable = "String" });
            person.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = "Born", AttributeTypeNullable = "DateTime" });
            book.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = "Title", AttributeTypeNullable = "String" });
            book.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = "Pages", AttributeTypeNullable = "Integer" });
            var assoc = new Association(es) { Name = "PersonBook" };
            p.OwnedElement.Add(assoc);
            // The association has two ends. Owner (0..1) points at Person and Books (0..*) points
            // at Book, which is why OCL and the span below can navigate self.Books from a person.
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Owner", Multiplicity = "0..1", Participant = person, IsNavigable = true });
            assoc.AssociationEnd.Add(new AssociationEnd(es) { Name = "Books", Multiplicity = "0..*", Participant = book, IsNavigable = true });
            var span = new Span(es) { Name = "PersonView", Class = person };
            span.OwnedColumns.Add(new Column(es) { Name = "Name", Expression = "self.Name" });
            // BookCount and PageCount are computed per person from the Books end: the number of
            // linked books and the sum of their Pages.
            span.OwnedColumns.Add(new Column(es) { Name = "BookCount", Expression = "self.Books->size" });
            span.OwnedColumns.Add(new Column(es) { Name = "PageCount", Expression = "self.Books.Pages->sum" });
            var rows = new Nesting(es) { Name = "BookRows", Class = book };
            span.Nesting.Add(rows);
            rows.OwnedColumns.Add(new Column(es) { Name = "Title", Expression = "self.Title" });
            rows.OwnedColumns.Add(new Column(es) { Name = "Pages", Expression = "self.Pages" });
            // This column is added after the nesting exists so it can refer to it. Its rows are
            // shown with the nesting's Title and Pages columns, which Show reaches through its
            // VMManyAssociation branch.
            span.OwnedColumns.Add(new Column(es) { Name = "Books", Expression = "self.Books", ReferedNesting = rows });
            var rule = new SpanValidationRule(es) { Name = "NameGiven", Expression = "self.Name <> ''", Message = "A person has a name" };
            span.SpanValidations.Add(rule);
            // Index 0 is the Name column because it was added first. Adding columns in another
            // order would attach the rule to a different column.
            rule.ValidatesColumns.Add(span.OwnedColumns[0]);
            return p;
        }

        /// <summary>The view model's columns with their values; a nesting's column with its rows.</summary>
        static string Show(VMClass vm)
        {
            // Walks the view-model class's columns in order and looks each one up by RuntimeName.
            // A nested list becomes a bracketed list of its rows, each shown by a recursive call.
            // Any other member prints its native value, or nothing when it isn't a
            // VMNativeTypeAttribute.
            return string.Join(", ", vm.VMClassDescriptor.ViewModelClass.Columns.Select(col =>
            {
                var member = vm.AsDictionary[col.RuntimeName];
                if (member is VMManyAssociation)
                {
                    var rows = (VMManyAssociation)member;
                    return col.RuntimeName + " = [" + string.Join("; ", Enumerable.Range(0, rows.Count).Select(i => Show(rows[i]))) + "]";
                }
                return col.RuntimeName + " = " + (member as VMNativeTypeAttribute)?.Value;
            }));
        }

        public static void Main()
        {
            UISeparator.InstallImplementation(new UISeparatorImp());
            var es = NewSpace();
            var package = BuildModel(es);
            // Lists each class with the names in its Feature collection, which gives
            // Person(Name,Born) and Book(Title,Pages) for the attributes added above.
            Console.WriteLine("Model: " + string.Join(", ", es.AllInstances<Class>().Select(c => c.Name + "(" + string.Join(",", c.Feature.Select(f => f.Name)) + ")")));

            string dir = Path.Combine(Path.GetTempPath(), "ModelFileDemo");
            Directory.CreateDirectory(dir);
            string modlr = Path.Combine(dir, "Library.modlr");
            ModlrFileHandler.SaveModlrFile(es, modlr, true, false, false, null, null);
            var fromModlr = NewSpace();
            var res = ModlrFileHandler.LoadModlrFile(fromModlr, modlr, false, false, null);
            // HasErrors comes from the load result, and the counts come from the fresh space. The
            // expected figures are two classes and one span.
            Console.WriteLine("Saved and loaded " + modlr + ": " + fromModlr.AllInstances<Class>().Length + " classes, " + fromModlr.AllInstances<Span>().Length + " view model, errors: " + res.HasErrors);

            string ecomdl = Path.Combine(dir, "Library.ecomdl");
            new EcoMdlHandlerBase(es).Save(ecomdl, null, null, false, false);
            var fromEcomdl = NewSpace();
            new EcoMdlHandlerBase(fromEcomdl).Load(ecomdl, false);
            // The file count covers everything under the folder, subfolders included. It therefore
            // also takes in Library.modlr and any Library.eco.cs left by an earlier run.
            Console.WriteLine("Saved and loaded " + ecomdl + " (" + Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Length + " files in the folder): " + fromEcomdl.AllInstances<Class>().Length + " classes");

            var log = new StringBuilder();
            bool hasErrors = false;
            // The prototype runs from the loaded .modlr copy, not the built model, so it checks
            // what survived the round-trip. Messages accumulate in log, and hasErrors is set
            // through ref.
            var rt = ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(fromModlr, dir, log, ref hasErrors, false, false);
            Console.WriteLine("Validated: " + (hasErrors ? "errors\n" + log : "no errors"));
            // The running space must be active before services are fetched and objects created in
            // it.
            rt.Active = true;
            var factory = rt.GetEcoService<IObjectFactoryService>();
            var ann = factory.CreateNewObject("Person");
            ann.Properties["Name"].AsObject = "Ann";
            foreach (var title in new[] { "Models", "Types" })
            {
                var book = factory.CreateNewObject("Book");
                book.Properties["Title"].AsObject = title;
                // Pages is derived from the title length. Models gives 6 * 50 = 300 and Types
                // gives 5 * 50 = 250, so Book.allInstances.Pages->sum below comes to 550.
                book.Properties["Pages"].AsObject = title.Length * 50;
                // Each book is linked through its single-valued Owner end. The person-side queries
                // and the view model then read these links through Books.
                book.Properties["Owner"].AsObject = ann.AsObject;
            }
            var ocl = rt.GetEcoService<IOclService>();
            var ts = rt.GetEcoService<ITypeSystemService>().TypeSystem;
            Console.WriteLine("Type system: " + string.Join(", ", new[] { "Person.Born", "Book.Pages", "Book.Title" }.Select(m =>
                m + " " + ((Eco.UmlRt.IAttribute)((Eco.UmlRt.IClass)ts.GetClassifierByName(m.Split('.')[0])).Features.GetItemByName(m.Split('.')[1])).Type_.ObjectType)));
            Console.WriteLine("Prototype run: Person.allInstances->first.Books->size = " + ocl.Evaluate("Person.allInstances->first.Books->size").AsObject
                + ", Book.allInstances.Pages->sum = " + ocl.Evaluate("Book.allInstances.Pages->sum").AsObject
                + ", Book.allInstances->first.Owner.Name = " + ocl.Evaluate("Book.allInstances->first.Owner.Name").AsObject);

            // the view model as the editor shows it: the span written and read as a ViewModelRTCreator, run over Ann
            string xml = "";
            // Single requires exactly one span in the loaded model, and BuildModel makes only
            // PersonView. xml is passed by ref starting from an empty string.
            var vmc = ModlrRunStuff.SpanToViewModelRTCreator(fromModlr.AllInstances<Span>().Single(), ref xml);
            // The view model is rooted at Ann, so its columns show her name, her two books and
            // their page total.
            var vm = ViewModelHelper.CreateFromViewModel(rt, (IEcoObject)ann.AsObject, vmc, null, false, false);
            Console.WriteLine("View model PersonView: " + Show(vm));
            // An empty name makes the rule self.Name <> '' false. The error text read through
            // IDataErrorInfo for the Name column is then expected to be the rule's message.
            ann.Properties["Name"].AsObject = "";
            Console.WriteLine("View model PersonView with no name: Name's validation says \"" + ((System.ComponentModel.IDataErrorInfo)vm)["Name"] + "\"");

            var info = new CodeGenGoverningInfo(true);
            var provider = CodeDomProvider.CreateProvider("CSharp");
            // Classes are keyed by name. ToDictionary throws if two classes share a name.
            var allClasses = fromModlr.AllInstances<Class>().ToDictionary(c => c.Name);
            var sw = new StringWriter();
            // The package's compile unit is generated first, then one unit per class, all into the
            // same StringWriter. The saved file therefore holds them one after another.
            provider.GenerateCodeFromCompileUnit(new PackageGenerator(fromModlr.AllInstances<Package>().Single(), TargetLanguage.CSharp, fromModlr).GeneratePackageEco(info), sw, new CodeGeneratorOptions());
            foreach (var c in allClasses.Values)
                provider.GenerateCodeFromCompileUnit(new ClassGenerator(c, TargetLanguage.CSharp, fromModlr, allClasses).GenerateClassEco(info), sw, new CodeGeneratorOptions());
            string code = sw.ToString();
            File.WriteAllText(Path.Combine(dir, "Library.eco.cs"), code);
            // Lines are counted by splitting on '\n'. The class list is every line containing
            // "partial class", trimmed.
            Console.WriteLine("Generated C#: " + code.Split('\n').Length + " lines in " + Path.Combine(dir, "Library.eco.cs") + "; classes: "
                + string.Join(", ", code.Split('\n').Where(l => l.Contains("partial class")).Select(l => l.Trim())));
        }
    }
}
