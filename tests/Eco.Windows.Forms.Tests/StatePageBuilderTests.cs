using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Eco.Core.Tests.States;
using Eco.Handles;
using Xunit;

namespace Eco.Windows.Forms.Tests
{
  /// <summary>047's StatePageBuilder over an object with a state machine, in a window shown under Xvfb.</summary>
  public class StatePageBuilderTests
  {
    private static void Pump()
    {
      for (int i = 0; i < 3; i++)
      {
        DisplayQueue.DisplayAll();
        Application.DoEvents();
      }
    }

    /// <summary>The region's state and its trigger are shown; the button follows the guard, fires, and the page is rebuilt for the new state.</summary>
    [Fact]
    public void StatePageShowsTheTriggersOfTheCurrentStateAndFiresOne()
    {
      var es = new TicketEcoSpace();
      es.Active = true;
      var ticket = new Ticket(es);
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Ticket" };
      rh.SetElement(ticket);
      var host = new Panel { Width = 400, Height = 200 };
      // the page's owner keeps the refresher (its subscriber holds it weakly)
      var refresher = StatePageBuilder.BuildControls(host, es, rh, null);
      using (var form = new Form { ClientSize = new Size(400, 200) })
      {
        form.Controls.Add(host);
        form.Show();
        Pump();
        RunTimeUITests.Screenshot(form, "StatePageBuilder");
        Panel region = host.Controls.OfType<Panel>().Single();
        Assert.Equal("Life.New", region.Controls.OfType<Label>().Single().Text);
        Button activate = region.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single();
        Assert.Equal("Activate", activate.Text);
        Assert.False(activate.Enabled);

        ticket.Approved = true;
        Pump();
        Assert.True(activate.Enabled);
        activate.PerformClick();
        Assert.Equal("Active", ticket.State);
        Assert.Equal("activated", ticket.Log);

        // the refresher rebuilds the page for the new state
        Pump();
        region = host.Controls.OfType<Panel>().Single();
        Assert.Equal("Life.Active", region.Controls.OfType<Label>().Single().Text);
        Assert.Equal("Close", region.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single().Text);
      }
      System.GC.KeepAlive(refresher);
    }

    /// <summary>An object whose class has no state machine gets the notice instead of triggers.</summary>
    [Fact]
    public void StatePageOfAnObjectWithoutAStateMachineShowsTheNotice()
    {
      var es = new ObjectSpaceDemo.DemoEcoSpace();
      es.Active = true;
      var person = new ObjectSpaceDemo.Person(es) { Name = "Ann" };
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Person" };
      rh.SetElement(person);
      var host = new Panel { Width = 400, Height = 200 };
      StatePageBuilder.BuildControls(host, es, rh, null);
      Assert.Equal("Object is in an undefined state", host.Controls.OfType<Label>().Single().Text);
    }

    /// <summary>The auto form of an object with a state machine has the state page: its trigger fires.</summary>
    [Fact]
    public void AutoFormsStatePageFiresATrigger()
    {
      var es = new TicketEcoSpace();
      es.Active = true;
      var ticket = new Ticket(es) { Approved = true };
      var args = new Eco.AutoContainers.AutoContainerArgs(es);
      using (var form = (AutoForm)Eco.AutoContainers.AutoContainerService.Instance.RetrieveContainer(ticket.AsIObject(), args))
      {
        form.Show(args);
        TabPage states = form.Tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "States");
        form.Tabs.SelectedTab = states;
        Pump();
        RunTimeUITests.Screenshot(form, "AutoFormStates");
        Panel region = states.Controls.OfType<Panel>().Single();
        region.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Activate").PerformClick();
        Assert.Equal("Active", ticket.State);
        Pump();
        Assert.Equal("Life.Active", states.Controls.OfType<Panel>().Single().Controls.OfType<Label>().Single().Text);
      }
    }
  }
}
