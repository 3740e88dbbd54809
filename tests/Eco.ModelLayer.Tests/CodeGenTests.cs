/*
 * Generates C# for a model built by ModelBuilder, compiles it in memory with Roslyn and runs the
 * result. GenerateCSharp makes CodeDOM units for the package and for each class and prints them.
 * GenerateViewModel runs the model as a prototype, builds the PersonView view model there and
 * generates its typed class. Compile turns all the sources into a loaded assembly. The tests check
 * property types, inheritance, a derived attribute, OCL over compiled objects, and that the typed
 * view model class takes the place of the generic one.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ModelLayer.CodeGen;
using Eco.ObjectRepresentation;
using Eco.Services;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class CodeGenTests
    {
        /// <summary>C# for the package and its classes, as the IDE writes it into files.</summary>
        internal static List<string> GenerateCSharp(EcoModelLayerSpace es, Package p)
        {
            // The list holds two units for the package (plain and Eco), then two per class, and
            // the printed strings keep this order.
            var units = new List<CodeCompileUnit>();
            var info = new CodeGenGoverningInfo(true);
            var pg = new PackageGenerator(p, TargetLanguage.CSharp, es);
            units.Add(pg.GeneratePackage());
            units.Add(pg.GeneratePackageEco(info));
            // Classes are keyed by name, so two classes with one name would make ToDictionary
            // throw; every ClassGenerator gets the whole map.
            var allClasses = es.AllInstances<Class>().ToDictionary(c => c.Name);
            foreach (var c in allClasses.Values)
            {
                var cg = new ClassGenerator(c, TargetLanguage.CSharp, es, allClasses);
                units.Add(cg.GenerateClass());
                units.Add(cg.GenerateClassEco(info));
            }
            // One provider prints every unit with default options, turning each unit into one
            // string.
            var provider = CodeDomProvider.CreateProvider("CSharp");
            return units.Select(u =>
            {
                var sw = new StringWriter();
                provider.GenerateCodeFromCompileUnit(u, sw, new CodeGeneratorOptions());
                return sw.ToString();
            }).ToList();
        }

        internal static Assembly Compile(IEnumerable<string> sources)
        {
            var trees = sources.Select(s => CSharpSyntaxTree.ParseText(s)).ToList();
            // TRUSTED_PLATFORM_ASSEMBLIES lists the runtime's framework assembly paths joined by
            // the path separator; each path becomes a metadata reference.
            var refs = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Select(f => MetadataReference.CreateFromFile(f)).ToList<MetadataReference>();
            // The Eco runtime and view-model runtime assemblies are added by their locations,
            // because the generated code uses their types.
            refs.Add(MetadataReference.CreateFromFile(typeof(DefaultEcoSpace).Assembly.Location));
            refs.Add(MetadataReference.CreateFromFile(typeof(Eco.ViewModel.Runtime.VMClass).Assembly.Location));
            // A GUID in the assembly name keeps names distinct when several models are compiled in
            // one process.
            var comp = CSharpCompilation.Create("GeneratedModel" + Guid.NewGuid().ToString("N"), trees, refs,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            var ms = new MemoryStream();
            var result = comp.Emit(ms);
            // On failure, the message holds up to 20 error diagnostics followed by every source,
            // separated by "----" lines.
            Assert.True(result.Success, string.Join("\n", result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Take(20)) + "\n" + string.Join("\n----\n", sources));
            // The image is loaded from the in-memory bytes; no file is written.
            return Assembly.Load(ms.ToArray());
        }

        [Fact]
        public void GeneratedCodeCompilesAndRuns()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildFullModel(es);
            var sources = GenerateCSharp(es, p);
            string ns = p.EffectiveNameSpace;
            sources.Add(GenerateViewModel(es, ns, out var rt, out var vmc, out var rtPerson));
            // A small EcoSpace class is appended. Its attributes tie it to the generated package
            // by full name, and it builds its type system once and caches it in a static field.
            sources.Add("namespace " + ns + " { [Eco.UmlCodeAttributes.EcoSpace] [Eco.UmlCodeAttributes.EcoSpacePackage(typeof(" + CodegenUtils.GetFQN(p) + "))] public class TestEcoSpace : Eco.Handles.DefaultEcoSpace {"
                + " static Eco.Services.ITypeSystemService tss; protected override Eco.Services.ITypeSystemService GetTypeSystemProvider() { return tss ?? (tss = MakeTypeService(typeof(TestEcoSpace))); } } }");
            var asm = Compile(sources);
            // The compiled space and classes are reached only through reflection, since the test
            // has no compile-time reference to them.
            var space = (DefaultEcoSpace)Activator.CreateInstance(asm.GetType(ns + ".TestEcoSpace"));
            space.Active = true;
            var personType = asm.GetType(ns + ".Person");
            var person = (IEcoObject)Activator.CreateInstance(personType, new object[] { space });
            personType.GetProperty("Name").SetValue(person, "Ann");
            Assert.Equal(typeof(int), personType.GetProperty("Age").PropertyType);
            Assert.Equal(typeof(decimal), personType.GetProperty("Salary").PropertyType);
            Assert.Equal(typeof(bool), personType.GetProperty("Active").PropertyType);
            Assert.Equal(asm.GetType(ns + ".Party"), personType.BaseType);
            Assert.True(asm.GetType(ns + ".Party").IsAbstract);
            personType.GetProperty("Since").SetValue(person, new DateTime(2020, 1, 2));
            personType.GetProperty("Age").SetValue(person, 42);
            // Summary reads "Ann 42", built from the Name "Ann" and Age 42 set above.
            Assert.Equal("Ann 42", personType.GetProperty("Summary").GetValue(person));
            var book = (IEcoObject)Activator.CreateInstance(asm.GetType(ns + ".Book"), new object[] { space });
            // Setting the book's Owner end also makes the book reachable through person.Books, so
            // the OCL size below is 1.
            asm.GetType(ns + ".Book").GetProperty("Owner").SetValue(book, person);
            Assert.Equal("Ann", space.GetEcoService<IOclService>().Evaluate(book.AsIObject(), "self.Owner.Name").AsObject);
            Assert.Equal(1, space.GetEcoService<IOclService>().Evaluate(person.AsIObject(), "self.Books->size").AsObject);
            var vmType = asm.GetType(ns + ".ViewModelCodeGen_PersonView.PersonView");
            Assert.Equal(typeof(string), vmType.GetProperty("Name").PropertyType);
            Assert.True(vmType.GetProperty("Name").CanWrite);
            Assert.NotNull(vmType.GetMethod("Create"));
            // the typed class takes the place of the generic one in a run of the view model
            var resolver = (Eco.ViewModel.Runtime.GetVMClassTypeDelegate)Delegate.CreateDelegate(typeof(Eco.ViewModel.Runtime.GetVMClassTypeDelegate), vmType.GetMethod("GetVMClassType", BindingFlags.NonPublic | BindingFlags.Static));
            rtPerson.Properties["Name"].AsObject = "Ann";
            // The prototype-run person gets Name Ann; CreateFromViewModel with the resolver
            // returns the compiled type, and its Name reads that value.
            var typed = Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel(rt, (IEcoObject)rtPerson.AsObject, vmc, resolver, false, false);
            Assert.IsType(vmType, typed);
            Assert.Equal("Ann", vmType.GetProperty("Name").GetValue(typed));
        }

        /// <summary>A derived attribute can never be set, also when it has user code: its property gets no setter.</summary>
        [Fact]
        public void ADerivedAttributeWithUserCodeGetsNoSetter()
        {
            var es = ModelBuilder.NewSpace();
            var p = ModelBuilder.BuildFullModel(es);
            // Summary is marked as having user code through a tagged value. This test compiles
            // without the view model or the space class.
            es.AllInstances<Attribute>().Single(a => a.Name == "Summary").SetTaggedValue("Eco.HasUserCode", "True");
            var asm = Compile(GenerateCSharp(es, p));
            Assert.False(asm.GetType(p.EffectiveNameSpace + ".Person").GetProperty("Summary").CanWrite);
        }

        /// <summary>The typed class of the model's view model (057's ViewModelGenerator) from its descriptor in a prototype run.</summary>
        static string GenerateViewModel(EcoModelLayerSpace es, string ns, out Eco.Handles.EcoSpace rt, out Eco.ViewModel.Runtime.ViewModelRTCreator vmc, out IObject person)
        {
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            // The prototype run must report no errors, and the log is shown if it does.
            rt = Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.False(hasErrors, log.ToString());
            rt.Active = true;
            Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.PrototypeRunGetViewModelAssets(es, rt.GetEcoService<ITypeSystemService>(), out var spans, out _);
            person = rt.GetEcoService<IObjectFactoryService>().CreateNewObject("Person");
            // The PersonView descriptor goes back to the caller through vmc; it also builds the
            // view model whose descriptor feeds ViewModelGenerator.
            vmc = spans["PersonView"];
            var vm = Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel(rt, (IEcoObject)person.AsObject, spans["PersonView"], null, false, false);
            // The generator turns the model-layer span of the same name into code.
            var span = es.AllInstances<TelmeVan.Span>().Single(s => s.Name == "PersonView");
            var unit = new ViewModelGenerator(span, TargetLanguage.CSharp, es, ns, vm.VMClassDescriptor, new Dictionary<string, string> { { person.UmlClass.Package.Id, ns } }).GenerateViewModel(span); // the package's namespace types a grid's vCurrent variable
            var sw = new StringWriter();
            CodeDomProvider.CreateProvider("CSharp").GenerateCodeFromCompileUnit(unit, sw, new CodeGeneratorOptions());
            return sw.ToString();
        }
    }
}
