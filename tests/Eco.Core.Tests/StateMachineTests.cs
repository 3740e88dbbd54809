/*
 * Drives the Ticket state machine through its generated trigger methods, the state machine
 * interface, OCL and the action language. It also checks that the state survives a save to SQLite.
 * Each test instance gets its own temporary database file, deleted in Dispose. Open builds a new
 * space and mapper over that file, so reopening reads only what an earlier space saved. The schema
 * must be created before the first Open.
 */
using System;
using System.IO;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Xunit;

namespace Eco.Core.Tests.States
{
  public class StateMachineTests : IDisposable
  {
    /// <summary>
    /// A GUID in the name gives every test instance its own file.
    /// </summary>
    readonly string file = Path.Combine(Path.GetTempPath(), "eco-states-" + Guid.NewGuid().ToString("N") + ".db");

    public void Dispose()
    {
      // A missing file makes File.Delete do nothing. An IOException, such as from a file still in
      // use, is swallowed so that cleanup never fails a test.
      try { File.Delete(file); } catch (IOException) { }
    }

    TicketEcoSpace Open()
    {
      // A new mapper and connection each time, so nothing is carried over from an earlier space.
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      var space = new TicketEcoSpace();
      space.PersistenceMapper = mapper;
      space.Active = true;
      return space;
    }

    static bool Ocl(TicketEcoSpace space, Ticket o, string expression)
    {
      // The expression must yield a boolean; the result is unwrapped and cast.
      return (bool)space.GetEcoService<IOclService>().Evaluate(o.AsIObject(), expression).AsObject;
    }

    /// <summary>The state machine of attributed classes: initial state, guard, effect, entry, IsInState, oclIsInState, saved to SQLite.</summary>
    [Fact]
    public void ObjectRunsItsStateMachineAndKeepsItsStateInTheDatabase()
    {
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      mapper.CreateDatabaseSchema(TicketEcoSpace.GetTypeSystemService());
      // If the model is not runnable, the message lists the type system's errors.
      Assert.True(TicketEcoSpace.GetTypeSystemService().TypeSystem.IsRunnable, string.Join("; ", TicketEcoSpace.GetTypeSystemService().TypeSystem.Errors.Cast<object>()));

      var space = Open();
      var ticket = new Ticket(space);
      var sm = ticket.AsIObject().StateMachine;
      // A new object takes the initial transition's target, New, as its state.
      Assert.Equal("New", ticket.State);
      Assert.True(sm.IsInState(Ticket.Eco_StateMachineConsts.New));
      // Only triggers leaving the current state are listed, and from New that is Activate alone.
      Assert.Equal(new[] { "Activate" }, sm.GetTriggers().Select(t => ((Eco.UmlRt.IModelElement)t).Name).ToArray());

      // the guard does not hold: refused, nothing changes
      Assert.False(ticket.Activate_CanTrigger());
      // The guard self.Approved is false, so Invoke throws and the effect does not run.
      Assert.Throws<InvalidOperationException>(() => ticket.Activate());
      Assert.Equal("New", ticket.State);
      Assert.True(string.IsNullOrEmpty(ticket.Log));

      ticket.Approved = true;
      Assert.True(ticket.Activate_CanTrigger());
      // The transition's effect sets Log to 'activated'.
      ticket.Activate();
      Assert.Equal("Active", ticket.State);
      Assert.Equal("activated", ticket.Log);
      Assert.True(sm.IsInState(Ticket.Eco_StateMachineConsts.Active));
      Assert.False(sm.IsInState(Ticket.Eco_StateMachineConsts.New));
      Assert.True(Ocl(space, ticket, "self.oclIsInState(#Active)"));
      Assert.False(Ocl(space, ticket, "self.oclIsInState(#New)"));
      // Saving the dirty objects stores the State attribute along with the other values.
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      space.Active = false;

      space = Open();
      // Single fails unless exactly one Ticket came back from the file.
      ticket = space.GetEcoService<IExtentService>().AllInstances<Ticket>().Single();
      Assert.Equal("Active", ticket.State);
      Assert.True(Ocl(space, ticket, "self.oclIsInState(#Active)"));
      Assert.True(ticket.AsIObject().StateMachine.IsInState(Ticket.Eco_StateMachineConsts.Active));
      // Entering Closed runs its entry action, which appends ',closed' to Log.
      ticket.Close();
      Assert.Equal("Closed", ticket.State);
      Assert.Equal("activated,closed", ticket.Log);
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      space.Active = false;
    }

    /// <summary>The action language's Trigger fires; a trigger that cannot fire answers false and changes nothing.</summary>
    [Fact]
    public void ActionLanguageTriggerFiresOrAnswersFalse()
    {
      var space = new TicketEcoSpace();
      space.Active = true;
      var ticket = new Ticket(space) { Approved = true };
      var al = space.GetEcoService<IActionLanguageService>();
      // Trigger answers false instead of throwing, because Close does not leave New.
      Assert.False((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Close')").AsObject);
      Assert.Equal("New", ticket.State);
      // Here the call yields the names of the triggers available from New, which is Activate only.
      Assert.Equal(new[] { "Activate" }, al.Evaluate(ticket.AsIObject(), "self.EnterStateMachineAdminMode").GetAsIList<string>().ToArray());
      Assert.True((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Activate')").AsObject);
      Assert.True((bool)al.Evaluate(ticket.AsIObject(), "self.Trigger('Close')").AsObject);
      Assert.Equal("Closed", ticket.State);
      Assert.Equal("activated,closed", ticket.Log);
    }
  }
}
