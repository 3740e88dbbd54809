using System;
using System.IO;
using System.Linq;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests.States
{
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Ticket))]
  public abstract class TicketPackage
  {
  }

  /// <summary>
  /// A class with a state machine as generated code gives it: initial -> New; New --Activate [self.Approved] / effect--> Active;
  /// Active --Close--> Closed (entry action); the state in the attribute State.
  /// </summary>
  [UmlElement]
  [StateMachine("Life", "<?xml version=\"1.0\" encoding=\"utf-16\"?><StateMachineTransport><Name>Life</Name><StateAttribute>State</StateAttribute>"
    + "<Vertexes><VertexTransport><Name>Initial</Name><Kind>InitialState</Kind></VertexTransport>"
    + "<VertexTransport><Name>New</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Active</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Closed</Name><Kind>FinalState</Kind><Entry>self.Log := self.Log + ',closed'</Entry></VertexTransport></Vertexes>"
    + "<Transitions><TransitionTransport><Source>Initial</Source><Target>New</Target></TransitionTransport>"
    + "<TransitionTransport><Source>New</Source><Target>Active</Target><Trigger>Activate</Trigger><Guard>self.Approved</Guard><Effect>self.Log := 'activated'</Effect></TransitionTransport>"
    + "<TransitionTransport><Source>Active</Source><Target>Closed</Target><Trigger>Close</Trigger></TransitionTransport></Transitions></StateMachineTransport>")]
  public class Ticket : DemoObject
  {
    public Ticket(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Ticket(IContent content) : base(content) { }

    /// <summary>Constants to be used with IObjectStateMachine.IsInState(IStateName stateName)</summary>
    public class Eco_StateMachineConsts
    {
      public static IStateName New = new StateName("New");
      public static IStateName Active = new StateName("Active");
      public static IStateName Closed = new StateName("Closed");
    }

    [UmlElement(Index = 0)]
    [UmlTaggedValue("Eco.IsStateAttribute", "True")]
    public string State
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
    }

    [UmlElement(Index = 1)]
    public bool Approved
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Approved"); }
    }

    [UmlElement(Index = 2)]
    public string Log
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Log"); }
    }

    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Activate() { AsIObject().Invoke("Activate", new object[0]); }

    public bool Activate_CanTrigger() { return (bool)(object)AsIObject().StateMachine.CanTrigger("Activate", new object[0]); }

    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Close() { AsIObject().Invoke("Close", new object[0]); }
  }

  [EcoSpace]
  public class TicketEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected TicketPackage IncludeEcoPackage_Eco_Core_Tests_States_TicketPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      if (typeSystemProvider == null)
        lock (typeof(TicketEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(TicketEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }

  public class StateMachineTests : IDisposable
  {
    readonly string file = Path.Combine(Path.GetTempPath(), "eco-states-" + Guid.NewGuid().ToString("N") + ".db");

    public void Dispose()
    {
      try { File.Delete(file); } catch (IOException) { }
    }

    TicketEcoSpace Open()
    {
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      var space = new TicketEcoSpace();
      space.PersistenceMapper = mapper;
      space.Active = true;
      return space;
    }

    static bool Ocl(TicketEcoSpace space, Ticket o, string expression)
    {
      return (bool)space.GetEcoService<IOclService>().Evaluate(o.AsIObject(), expression).AsObject;
    }

    /// <summary>Job 1 from attributed classes: initial state, guard, effect, entry, IsInState, oclIsInState, saved to SQLite.</summary>
    [Fact]
    public void ObjectRunsItsStateMachineAndKeepsItsStateInTheDatabase()
    {
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      mapper.CreateDatabaseSchema(TicketEcoSpace.GetTypeSystemService());
      Assert.True(TicketEcoSpace.GetTypeSystemService().TypeSystem.IsRunnable, string.Join("; ", TicketEcoSpace.GetTypeSystemService().TypeSystem.Errors.Cast<object>()));

      var space = Open();
      var ticket = new Ticket(space);
      var sm = ticket.AsIObject().StateMachine;
      Assert.Equal("New", ticket.State);
      Assert.True(sm.IsInState(Ticket.Eco_StateMachineConsts.New));
      Assert.Equal(new[] { "Activate" }, sm.GetTriggers().Select(t => ((Eco.UmlRt.IModelElement)t).Name).ToArray());

      // the guard does not hold: refused, nothing changes
      Assert.False(ticket.Activate_CanTrigger());
      Assert.Throws<InvalidOperationException>(() => ticket.Activate());
      Assert.Equal("New", ticket.State);
      Assert.True(string.IsNullOrEmpty(ticket.Log));

      ticket.Approved = true;
      Assert.True(ticket.Activate_CanTrigger());
      ticket.Activate();
      Assert.Equal("Active", ticket.State);
      Assert.Equal("activated", ticket.Log);
      Assert.True(sm.IsInState(Ticket.Eco_StateMachineConsts.Active));
      Assert.False(sm.IsInState(Ticket.Eco_StateMachineConsts.New));
      Assert.True(Ocl(space, ticket, "self.oclIsInState(#Active)"));
      Assert.False(Ocl(space, ticket, "self.oclIsInState(#New)"));
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      space.Active = false;

      space = Open();
      ticket = space.GetEcoService<IExtentService>().AllInstances<Ticket>().Single();
      Assert.Equal("Active", ticket.State);
      Assert.True(Ocl(space, ticket, "self.oclIsInState(#Active)"));
      Assert.True(ticket.AsIObject().StateMachine.IsInState(Ticket.Eco_StateMachineConsts.Active));
      ticket.Close();
      Assert.Equal("Closed", ticket.State);
      Assert.Equal("activated,closed", ticket.Log);
    }

    /// <summary>Job 2: the action language's Trigger fires; a trigger that cannot fire answers false and changes nothing.</summary>
    [Fact]
    public void ActionLanguageTriggerFiresOrAnswersFalse()
    {
      var space = new TicketEcoSpace();
      space.Active = true;
      var ticket = new Ticket(space) { Approved = true };
      var al = space.GetEcoService<IActionLanguageService>();
      Assert.False((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Close')").AsObject);
      Assert.Equal("New", ticket.State);
      Assert.Equal(new[] { "Activate" }, al.Evaluate(ticket.AsIObject(), "self.EnterStateMachineAdminMode").GetAsIList<string>().ToArray());
      Assert.True((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Activate')").AsObject);
      Assert.True((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Close')").AsObject);
      Assert.Equal("Closed", ticket.State);
      Assert.Equal("activated,closed", ticket.Log);
    }
  }
}
