/*
 * Builds a Ticket model whose state machine has a guarded, effect-carrying transition and a final
 * state with an entry action, then drives it three ways. The first test runs the model as a
 * prototype EcoSpace saved to an SQLite file, reopens it and fires the remaining trigger. The
 * second compiles the generated C# with a hand-written EcoSpace class and calls the trigger
 * methods by reflection. The third breaks the guard and expects the prototype run to report it.
 * BuildTicket is the shared model builder, and Run is the helper that opens or reopens a persisted
 * running space.
 */
using System;
using System.IO;
using System.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class StateMachineRunTests
    {
        /// <summary>
        /// Package Shop, class Ticket (State: the state attribute, Approved, Log, Scan: byte[]) with trigger methods Activate and
        /// Close (no IsTrigger tag, as the editor leaves them) and the state machine Life: initial -> New;
        /// New --Activate [self.Approved] / self.Log := 'activated'--> Active; Active --Close--> Closed (final, entry
        /// self.Log := self.Log + ',closed').
        /// </summary>
        internal static Class BuildTicket(EcoModelLayerSpace es, Package p)
        {
            // The Approved attribute and the self.Approved guard need a Boolean type, so it is
            // registered here with bool as its CLR type; the null check keeps a second call on the
            // same space from adding it twice.
            var types = (TypeDictionary)es.GetEcoService(typeof(TypeDictionary));
            if (types.GetType("Boolean") == null)
            {
                var boolean = new TypeDictionaryEntry("Boolean", types) { Type = typeof(bool) };
                boolean.AddCommonName("Boolean", false);
                types.AddType(boolean);
            }
            var ticket = new Class(es) { Name = "Ticket" };
            p.OwnedElement.Add(ticket);
            var state = ModelBuilder.AddAttribute(es, ticket, "State", "String");
            // The tag marks State as the attribute that holds the current state; the region below
            // names the same attribute, so entering a vertex writes that vertex's name into State.
            state.SetTaggedValue(EcoTaggedValues.IsStateAttribute.Tag, "True");
            ModelBuilder.AddAttribute(es, ticket, "Approved", "Boolean");
            ModelBuilder.AddAttribute(es, ticket, "Log", "String");
            ModelBuilder.AddAttribute(es, ticket, "Scan", "byte[]");
            var activate = new Method(es) { Name = "Activate" };
            ticket.Feature.Add(activate);
            var close = new Method(es) { Name = "Close" };
            ticket.Feature.Add(close);

            var sm = new StateMachine(es) { Name = "Life" };
            ticket.StateMachine.Add(sm);
            // Vertices and transitions hang off this one region, whose StateAttribute ties the
            // machine to the State column.
            var region = new Region(es) { StateAttribute = state };
            sm.Region.Add(region);
            var initial = new PseudoState(es) { Name = "Initial" };
            var sNew = new State(es) { Name = "New" };
            var sActive = new State(es) { Name = "Active" };
            // The final state's entry body appends to Log rather than assigning it, so after the
            // Activate effect the value becomes "activated" + ",closed" = "activated,closed", as
            // the first test asserts.
            var sClosed = new FinalState(es) { Name = "Closed", Entry = new Activity(es) { Body = "self.Log := self.Log + ',closed'" } };
            region.Vertex.Add(initial);
            region.Vertex.Add(sNew);
            region.Vertex.Add(sActive);
            region.Vertex.Add(sClosed);
            // A transition from the initial pseudo state with no trigger is taken on creation,
            // which is why a new Ticket reads "New" at once.
            region.Transition.Add(new Transition(es) { Source = initial, Target = sNew });
            // Activate is only enabled while self.Approved holds; when it fires, the effect sets
            // Log to 'activated' before the object enters Active.
            region.Transition.Add(new Transition(es)
            {
                Source = sNew, Target = sActive, Trigger = new MethodTrigger(es) { Method = activate },
                Guard = new Expression("self.Approved"), Effect = new Activity(es) { Body = "self.Log := 'activated'" }
            });
            region.Transition.Add(new Transition(es) { Source = sActive, Target = sClosed, Trigger = new MethodTrigger(es) { Method = close } });
            return ticket;
        }

        /// <summary>
        /// Called twice against the same file, this gives a fresh running space each time; only the
        /// first call, when the file does not yet exist, creates the schema, so the second call
        /// reads back what the first saved.
        /// </summary>
        static Eco.Handles.EcoSpace Run(EcoModelLayerSpace es, string file)
        {
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            // Turns the model into a running prototype EcoSpace; the log collects errors, and the
            // assertion shows them as its message when hasErrors is set.
            var rt = ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.False(hasErrors, log.ToString());
            var mapper = new PersistenceMapperSQLite();
            mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
            if (!File.Exists(file))
                mapper.CreateDatabaseSchema(rt.GetEcoService<ITypeSystemService>());
            // The mapper has to be set before the space goes active, because activation is what
            // opens it against the database.
            rt.PersistenceMapper = mapper;
            rt.Active = true;
            return rt;
        }

        static object Ocl(Eco.Handles.EcoSpace rt, IObject o, string expression)
        {
            // Evaluates an OCL expression with o as self and unwraps the result to a plain object,
            // for example a bool for "self.Activate?".
            return rt.GetEcoService<IOclService>().Evaluate(o, expression).AsObject;
        }

        /// <summary>The state machine of a model-layer model in a prototype run: initial state, guard, effect, oclIsInState, saved to SQLite and read back.</summary>
        [Fact]
        public void PrototypeRunObjectRunsItsStateMachine()
        {
            var es = ModelBuilder.NewSpace();
            BuildTicket(es, new Package(es) { Name = "Shop" });
            // A unique file name under the temp folder keeps parallel or repeated runs from
            // sharing a database; the finally block deletes it.
            string file = Path.Combine(Path.GetTempPath(), "eco-ml-states-" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                var rt = Run(es, file);
                var ticket = rt.GetEcoService<IObjectFactoryService>().CreateNewObject("Ticket");
                Assert.Equal("New", ticket.Properties["State"].AsObject);
                Assert.Equal(typeof(byte[]), ticket.UmlClass.Features.OfType<IAttribute>().Single(a => a.Name == "Scan").Type_.ObjectType);
                // "self.Activate?" asks whether the trigger may fire now; with Approved unset the
                // guard fails, so the answer is false.
                Assert.False((bool)Ocl(rt, ticket, "self.Activate?"));
                // Invoking a trigger whose guard fails throws, and the next assertion shows that
                // the state is left at New.
                Assert.Throws<InvalidOperationException>(() => ticket.Invoke("Activate"));
                Assert.Equal("New", ticket.Properties["State"].AsObject);

                ticket.Properties["Approved"].AsObject = true;
                Assert.True((bool)Ocl(rt, ticket, "self.Activate?"));
                // Once Approved is true, firing the trigger through the action language runs the
                // effect and moves the state, checked below through the attribute, through OCL
                // oclIsInState and through the object's StateMachine API.
                rt.GetEcoService<IActionLanguageService>().Evaluate(ticket, "self.Activate");
                Assert.Equal("Active", ticket.Properties["State"].AsObject);
                Assert.Equal("activated", ticket.Properties["Log"].AsObject);
                Assert.True((bool)Ocl(rt, ticket, "self.oclIsInState(#Active)"));
                Assert.True(ticket.StateMachine.IsInState(new StateName("Active")));
                // Saves every dirty object before deactivating, so the reopened space can find the
                // Ticket in the database.
                rt.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(rt.GetEcoService<IDirtyListService>().AllDirtyObjects());
                rt.Active = false;

                rt = Run(es, file);
                // Single() also asserts that exactly one Ticket was saved.
                ticket = rt.GetEcoService<IExtentService>().AllInstances("Ticket").Cast<IObject>().Single().ObjectInstance;
                Assert.Equal("Active", ticket.Properties["State"].AsObject);
                Assert.False((bool)Ocl(rt, ticket, "self.oclIsInState(#New)"));
                // Trigger('Close') fires by name and returns true when the transition was taken;
                // entering the final state runs its entry action.
                Assert.True((bool)rt.GetEcoService<IActionLanguageService>().Evaluate(ticket, "self.Trigger('Close')").AsObject);
                Assert.Equal("activated,closed", ticket.Properties["Log"].AsObject);
                // an active space left to the finalizer would close its SQLite connection after that was finalized
                rt.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(rt.GetEcoService<IDirtyListService>().AllDirtyObjects());
                // Deactivating after the save lets the space close its SQLite connection here,
                // before the file is deleted.
                rt.Active = false;
            }
            finally
            {
                // The delete is best effort: an IOException, for example from a file still held
                // open, is swallowed so it does not hide the test's own outcome.
                try { File.Delete(file); } catch (IOException) { }
            }
        }
    
        /// <summary>057's code for the model compiles; its [StateMachine] attribute is read back, its trigger methods fire and its IsInState constants answer.</summary>
        [Fact]
        public void GeneratedTriggerMethodsFire()
        {
            var es = ModelBuilder.NewSpace();
            var p = new Package(es) { Name = "Shop" };
            BuildTicket(es, p);
            // Generates the model's C# sources; the extra source added below declares an EcoSpace
            // whose package attribute points at the generated package class, so the compiled
            // assembly contains a usable space.
            var sources = CodeGenTests.GenerateCSharp(es, p);
            string ns = p.EffectiveNameSpace;
            sources.Add("namespace " + ns + " { [Eco.UmlCodeAttributes.EcoSpace] [Eco.UmlCodeAttributes.EcoSpacePackage(typeof(" + Eco.ModelLayer.CodeGen.CodegenUtils.GetFQN(p) + "))] public class TicketEcoSpace : Eco.Handles.DefaultEcoSpace {"
                + " static Eco.Services.ITypeSystemService tss; protected override Eco.Services.ITypeSystemService GetTypeSystemProvider() { return tss ?? (tss = MakeTypeService(typeof(TicketEcoSpace))); } } }");
            var asm = CodeGenTests.Compile(sources);
            var space = (Eco.Handles.DefaultEcoSpace)Activator.CreateInstance(asm.GetType(ns + ".TicketEcoSpace"));
            space.Active = true;
            var type = asm.GetType(ns + ".Ticket");
            var ticket = (IEcoObject)Activator.CreateInstance(type, new object[] { space });
            // The generated class nests a constants type with one static IStateName field per
            // state; the local function reads a field by state name, such as Const("Active").
            var consts = type.GetNestedType("Eco_StateMachineConsts");
            IStateName Const(string name) => (IStateName)consts.GetField(name).GetValue(null);
            Assert.True(ticket.AsIObject().StateMachine.IsInState(Const("New")));
            // The generated Activate_CanTrigger mirrors the guard: false until Approved is set to
            // true through the generated property.
            Assert.False((bool)type.GetMethod("Activate_CanTrigger").Invoke(ticket, null));
            type.GetProperty("Approved").SetValue(ticket, true);
            Assert.True((bool)type.GetMethod("Activate_CanTrigger").Invoke(ticket, null));
            // Calling the generated trigger method fires the transition, so State, IsInState and
            // the effect's Log value all change together.
            type.GetMethod("Activate").Invoke(ticket, null);
            Assert.Equal("Active", type.GetProperty("State").GetValue(ticket));
            Assert.True(ticket.AsIObject().StateMachine.IsInState(Const("Active")));
            Assert.Equal("activated", type.GetProperty("Log").GetValue(ticket));
        }

        /// <summary>001's OclValidator, run by the prototype run, reports a guard that does not check.</summary>
        [Fact]
        public void ValidatorReportsBrokenGuard()
        {
            var es = ModelBuilder.NewSpace();
            var ticket = BuildTicket(es, new Package(es) { Name = "Shop" });
            var transition = ticket.StateMachine[0].Region[0].Transition.Single(t => t.Target.Name == "Active");
            // Replacing the guard with an expression that names an unknown member makes the model
            // invalid before anything runs.
            transition.Guard = new Expression("self.NoSuchMember");
            var log = new System.Text.StringBuilder();
            bool hasErrors = false;
            // The returned space is not needed: the test only looks at hasErrors and the log,
            // which should name the invalid guard and the member it could not resolve.
            ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(es, Path.GetTempPath(), log, ref hasErrors, false, false);
            Assert.True(hasErrors);
            Assert.Contains("Invalid Guard", log.ToString());
            Assert.Contains("NoSuchMember", log.ToString());
        }
    }
}
