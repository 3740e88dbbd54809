using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Core.Tests.States;
using Eco.Handles;
using Eco.Persistence;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>008's StatePageBuilder (the auto form's state machine section) over an object with a state machine.</summary>
  public class StateBuilderTests : IDisposable
  {
    readonly string file = Path.Combine(Path.GetTempPath(), "eco-web-states-" + Guid.NewGuid().ToString("N") + ".xml");

    public void Dispose()
    {
      try { File.Delete(file); } catch (IOException) { }
    }

    /// <summary>The auto form page whose section is built: its space and the control its messages go to.</summary>
    class TicketForm : AutoForm
    {
      public EcoSpace Space;
      public readonly Panel Parent = new Panel();
      protected override EcoSpace EcoSpace { get { return Space; } }
      protected override Control ParentControl { get { return Parent; } }
    }

    static Control[] All(Control c)
    {
      return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All)).ToArray();
    }

    /// <summary>The region's state and its trigger button (enabled by the guard); a click fires the trigger and saves.</summary>
    [Fact]
    public void StateSectionShowsTheTriggersAndAClickFiresOne()
    {
      var es = new TicketEcoSpace();
      es.PersistenceMapper = new PersistenceMapperXml { FileName = file };
      es.Active = true;
      var ticket = new Ticket(es);
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Ticket" };
      rh.SetElement(ticket);
      var form = new TicketForm { Space = es };
      var request = new HttpRequest("AutoForm.aspx", "http://127.0.0.1/AutoForm.aspx", "RootId=1");
      var response = new HttpResponse(new StringWriter());
      new HttpContext(request, response);

      var table = new Table();
      Assert.NotNull(StatePageBuilder.BuildControls(form.Parent, es, rh, table, new ArrayList(), form, "SM", response, request, null));
      Assert.Contains(All(table).OfType<Label>(), l => l.Text == "Life.New");
      Assert.False(All(table).OfType<Button>().Single(b => b.Text == "Activate").Enabled);

      ticket.Approved = true;
      table = new Table();
      StatePageBuilder.BuildControls(form.Parent, es, rh, table, new ArrayList(), form, "SM", response, request, null);
      var activate = All(table).OfType<Button>().Single(b => b.Text == "Activate");
      Assert.True(activate.Enabled);
      typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activate, new object[] { EventArgs.Empty });
      Assert.Equal("Active", ticket.State);
      Assert.Equal("activated", ticket.Log);
      Assert.Contains("Active", File.ReadAllText(file));
      // saved, and the page sent back to itself (no failure message on the form)
      Assert.Equal("/AutoForm.aspx?RootId=1", response.RedirectLocation);
      Assert.Empty(form.Parent.Controls.OfType<System.Web.UI.HtmlControls.HtmlGenericControl>());

      table = new Table();
      StatePageBuilder.BuildControls(form.Parent, es, rh, table, new ArrayList(), form, "SM", response, request, null);
      Assert.Contains(All(table).OfType<Label>(), l => l.Text == "Life.Active");
      Assert.Equal(new[] { "Close" }, All(table).OfType<Button>().Select(b => b.Text).ToArray());
      es.Active = false;
    }
  }
}
