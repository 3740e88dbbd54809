using System;
using System.IO;
using Eco.Modlr.ModelEditor.Logic;
using Eco.Ocl.Impl;
using Eco.Ocl.ParserCore;
using Eco.Services;
using Eco.UmlRt;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class VerbalizingTests
    {
        /// <summary>The checked tree of an expression on the model's runtime, as the editor's cross reference keeps it.</summary>
        static OclNode CheckedTree(string expression, string context)
        {
            var es = ModelBuilder.NewSpace();
            ModelBuilder.BuildModel(es);
            var rt = ModlrRunStuff.ModelToTypeSystem(es, Path.GetTempPath(), out var tss);
            var space = new Eco.Handles.PrototypeEcoSpace(rt);
            space.Active = true;
            var ocl = (OclTypeServiceBase)space.GetEcoService<IOclService>();
            var self = new OclVariableBinding { VariableName = "self" };
            var env = new OclEnvironment(null);
            self.OclType = new OclSupport(rt).GetOclTypeFor(rt.GetClassifierByName(context));
            env.AddBinding(self);
            var entry = new OclEntry(expression, OclParser.Parse(expression, new OclParserCoreBackend(rt)));
            ocl.SemanticCheck(entry, env);
            return entry.OclNode;
        }

        /// <summary>
        /// Patterns read from a file turn an expression into a sentence, part by part
        /// (type names left out where the key says &lt;T&gt;), the body of an iteration and the
        /// operand of = through &lt;ARG_1&gt;.
        /// </summary>
        [Fact]
        public void ExpressionIsVerbalizedWithPatternsFromFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, new[]
            {
                "patterns for the test",
                "[VARIABLE:<NAME>:<T>] *** the <T>",
                "[MEMBER:<NAME>:<T>] *** its <NAME>",
                "[MEMBER:<NAME>:<COLLECTION(T)>] *** its <NAME>",
                "[ITERATION:select:<LOOPVARNAME>:<LOOPVARTYPE>:(<ARG_1>):<COLLECTION(T)>] *** those <T>s where <ARG_1>",
                "[OPERATION:=:(<ARG_1>):<T>] *** is <ARG_1>",
                "[OPERATION:size:<T>] *** counted",
                "[CONST:<NAME>:<CONSTVALUE>:<T>] *** <CONSTVALUE>",
            });
            var settings = new OclVerbalizingSettings();
            settings.LoadPatternsFromPath(file);
            var verbalizing = new OclVerbalizing();
            verbalizing.AssignSetting(settings);

            Assert.Equal("the Person, its Name", verbalizing.DoVerbalizeOnThisRoot(CheckedTree("self.Name", "Person")));
            Assert.Equal("the Person, its Books, those Books where the Book, its Title, is 'Ulysses', counted",
                verbalizing.DoVerbalizeOnThisRoot(CheckedTree("self.Books->select(b|b.Title = 'Ulysses')->size", "Person")));
            // a part no pattern covers stays as its signature
            Assert.Contains("[OPERATION:notEmpty:", verbalizing.DoVerbalizeOnThisRoot(CheckedTree("self.Books->notEmpty", "Person")));
        }

        /// <summary>A pattern for two parts together gives one sentence; the second part adds nothing of its own.</summary>
        [Fact]
        public void CombinedPatternHidesTheAbsorbedPart()
        {
            string file = Path.Combine(Path.GetTempPath(), "ecotest" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, new[]
            {
                "patterns for the test",
                "[VARIABLE:<NAME>:<T>] *** the <T>",
                "[VARIABLE:<NAME>:<T>].[MEMBER:<NAME2>:<T2>] *** the <NAME2> of the <T>",
            });
            var settings = new OclVerbalizingSettings();
            settings.LoadPatternsFromPath(file);
            var verbalizing = new OclVerbalizing();
            verbalizing.AssignSetting(settings);

            Assert.Equal("the Name of the Person", verbalizing.DoVerbalizeOnThisRoot(CheckedTree("self.Name", "Person")));
        }
    }
}
