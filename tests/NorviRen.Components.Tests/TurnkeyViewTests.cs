/*
 * These tests render the main layout with a view of object 42 of class PersonView in bUnit. The
 * client app singleton sends its HTTP traffic to an in-process fake server, which is the
 * HttpClient's message handler. The constructor seeds the fake with a menu, view metadata, VM ids
 * and queued updates for two VMs. Each test then drives the markup and checks the DOM together
 * with the requests and bodies the fake recorded. Updates arrive asynchronously, so assertions
 * retry for up to Wait.
 */
using System;
using System.Linq;
using System.Net.Http;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.Components.WebAssembly;
using NorviRen.SharedInterfaces.WebAssembly;
using NorviRen.Turnkey.ClientCSharp;
using Xunit;
using S = NorviRen.Components.Tests.FakeTurnkeyServer;

// The client's app object is a process-wide singleton.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorviRen.Components.Tests;

/// <summary>
/// 058's components rendered in bUnit, fed by 063's client (TurnkeyClientApp, StreamingAppClient)
/// over an HttpClient whose handler is the fake server.
/// </summary>
public class TurnkeyViewTests : BunitContext
{
    /// <summary>
    /// Object id written as id;class. It matches the ViewName and Id that RenderApp passes, and it
    /// reappears as SourceVMClassId in the OpenModal request.
    /// </summary>
    const string Root = "42;PersonView";
    /// <summary>
    /// xUnit builds a new test class instance for each test, so every test gets a fresh fake while
    /// sharing the one App.
    /// </summary>
    readonly S Server = new();
    /// <summary>
    /// The same process-wide object in every test, rebound to the current test's HttpClient by
    /// InitWith.
    /// </summary>
    readonly TurnkeyClientApp App;
    /// <summary>
    /// Upper bound for every WaitForAssertion and for the manual poll loop, which is 100 tries at
    /// 100 ms each.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    public TurnkeyViewTests()
    {
        // Loose mode makes JS calls from components that nothing has set up return defaults
        // instead of failing the render.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The push hub is not served here: the client falls back to polling the fake.
        var http = new HttpClient(Server) { BaseAddress = new Uri("http://127.0.0.1:9/") };
        // InitWith is given the same base address as the HttpClient, and because Server is the
        // handler no request leaves the process.
        App = TheClientSingleton.GetClientSingleton();
        App.InitWith("http://127.0.0.1:9/", http);
        // Registered so the rendered components can inject the app.
        Services.AddSingleton<INorviRenBlazorApp>(App);

        // One group, People, holding a global action ShowOther.
        Server.MainMenu = "<menu><item presentation=\"People\"><item presentation=\"Another person\" glaction=\"ShowOther\"/></item></menu>";
        // The target the fake answers for that global action; the first test expects it as
        // appl/PersonView/43.
        Server.MainMenuActionTarget = "43;PersonView";
        // The elements cover a plain text field, a numeric one, a checkbox, a DataIsLink field, an
        // element type nothing renders (tk-rating), and a seeker grid over Cars with a RegNo
        // column.
        Server.ViewMeta["PersonView"] = """
            <root><div id="viewmodelSection" class="FlexboxRendering" VMName="PersonView">
              <div><tk-textfield BindInfoNesting="PersonView" BindInfoColumn="Name" StaticLabel="Name" id="Name"/></div>
              <div><tk-textfield BindInfoNesting="PersonView" BindInfoColumn="Age" StaticLabel="Age" modeltype="numeric" id="Age"/></div>
              <div><tk-checkbox BindInfoNesting="PersonView" BindInfoColumn="Active" StaticLabel="Active" id="Active"/></div>
              <div><tk-textfield BindInfoNesting="PersonView" BindInfoColumn="Homepage" StaticLabel="Homepage" id="Homepage"><taggedvalues><taggedvalue tag="DataIsLink" value=""/></taggedvalues></tk-textfield></div>
              <div><tk-rating BindInfoNesting="PersonView" BindInfoColumn="Name" id="Rating"/></div>
              <div><tk-data-grid BindInfoNesting="PersonView" BindInfoColumn="Cars" StaticLabel="Cars" id="Cars"><taggedvalues><taggedvalue tag="IsSeekerResultGrid" value=""/></taggedvalues>
                <columns><column><tk-textfield BindInfoNesting="Car" BindInfoColumn="RegNo" StaticLabel="Reg no" StaticStyle=""/></column></columns></tk-data-grid></div>
            </div></root>
            """;
        // The view the Edit car modal shows.
        Server.ViewMeta["CarView"] = """
            <root><div id="viewmodelSection" class="FlexboxRendering">
              <div><tk-textfield BindInfoNesting="CarView" BindInfoColumn="RegNo" StaticLabel="Reg no" id="CarRegNo"/></div>
            </div></root>
            """;
        // VM ids the fake hands out when each object is opened; vm1 and vm2 show up in posted
        // bodies and in ClosingModal queries.
        Server.VMIds[Root] = "vm1";
        Server.VMIds["7;CarView"] = "vm2";
        // Queued for vm1. The seeker variables give page 1 of 3, 25 results and a page length of
        // 10, which the seeker test reads as 11-20 of 25 (1*10+1 to 2*10). Name has an _Enabled
        // column and Age does not.
        foreach (var c in new[]
                 {
                     S.Attribute(Root, "Name", "System.String", "Ada"), S.Attribute(Root, "Name_Enabled", "System.Boolean", "true"),
                     S.Attribute(Root, "Age", "System.Int32", "36"), S.Attribute(Root, "Active", "System.Boolean", "true"),
                     S.Attribute(Root, "Homepage", "System.String", "https://example.invalid/ada"),
                     S.Collection(Root, "Cars", "1;Car", "2;Car"),
                     S.Attribute("1;Car", "RegNo", "System.String", "ABC123"), S.Attribute("2;Car", "RegNo", "System.String", "XYZ789"),
                     S.Attribute(Root, "VM_Variables", "SingleAssociation", "42;VM_Variables"),
                     S.Attribute("42;VM_Variables", "vSeekerPage", "System.Int32", "1"),
                     S.Attribute("42;VM_Variables", "vSeekerPageCount", "System.Int32", "3"),
                     S.Attribute("42;VM_Variables", "vSeekerResultCount", "System.Int32", "25"),
                     S.Attribute("42;VM_Variables", "vSeekerPageLength", "System.Int32", "10"),
                     S.Action("PersonView", "Save", "Save", "ToolBarLeft"),
                     S.Action("PersonView", "EditCar", "Edit car", "ToolBarLeft", "CarView", isModal: true),
                     S.AppInfo()
                 })
            Server.Push("vm1", c);
        // The value the modal's CarRegNo field must show.
        Server.Push("vm2", S.Attribute("7;CarView", "RegNo", "System.String", "ABC123"));
        Server.Push("vm2", S.AppInfo());
    }

    /// <summary>
    /// Sequence numbers 0 to 2 are the render tree frame positions for the MD component and its two
    /// parameters.
    /// </summary>
    IRenderedComponent<NorviRenMainLayout> RenderApp()
    {
        return Render<NorviRenMainLayout>(p => p.Add(l => l.Body, b =>
        {
            b.OpenComponent<MD>(0);
            b.AddComponentParameter(1, "ViewName", "PersonView");
            b.AddComponentParameter(2, "Id", "42");
            b.CloseComponent();
        }));
    }

    [Fact]
    public void MainMenuAndViewShowTheObjectsValues()
    {
        var cut = RenderApp();
        // Values appear only after the view is opened and polled, so the checks are retried.
        cut.WaitForAssertion(() =>
        {
            Assert.Equal("Ada", cut.Find("input#Name").GetAttribute("value"));
            Assert.Contains("ABC123", cut.Find(".tk-data-table__native").TextContent);
            Assert.Contains("XYZ789", cut.Find(".tk-data-table__native").TextContent);
            Assert.Contains(cut.FindAll("#contentToolbar button"), b => b.TextContent.Contains("Save"));
        }, Wait);
        Assert.Contains("People", cut.Find("nav").TextContent);
        // Metadata is fetched by view name.
        Assert.Contains(Server.Requests, r => r.Path.StartsWith("/Turnkey/ViewMetaBlazorClient?view=PersonView"));

        // A global action of the main menu navigates to the view the server names.
        cut.FindAll("nav a").First(a => a.TextContent.Contains("Another person")).Click();
        // The click leads to MainMenuActionTarget 43;PersonView, shown in the URI as view/id.
        cut.WaitForAssertion(() => Assert.EndsWith("appl/PersonView/43", Services.GetRequiredService<NavigationManager>().Uri), Wait);
    }

    [Fact]
    public void EditIsPostedAndTheServersChangeComesBack()
    {
        var cut = RenderApp();
        cut.WaitForAssertion(() => Assert.Equal("Ada", cut.Find("input#Name").GetAttribute("value")), Wait);

        // Input raises the input event, and the client posts an UpdateMany batch naming the
        // attribute, value and VM id.
        cut.Find("input#Name").Input("Bob");
        cut.WaitForAssertion(() => Assert.Contains(Server.Posted("UpdateMany"),
            b => b.Contains("\"Attribute\":\"Name\"") && b.Contains("\"Value\":\"Bob\"") && b.Contains("\"VMId\":\"vm1\"")), Wait);

        // The server's follow-up (here it upper-cases the name) reaches the field.
        Server.Push("vm1", S.Attribute(Root, "Name", "System.String", "BOB"));
        // Asks for an immediate poll so the pushed BOB arrives without waiting for the next
        // regular one.
        App.StreamingAppClient.PollServerAsSoonAsPossible();
        cut.WaitForAssertion(() => Assert.Equal("BOB", cut.Find("input#Name").GetAttribute("value")), Wait);
    }

    [Fact]
    public void ActionsRunOnTheServerAndModalsOpenAndClose()
    {
        var cut = RenderApp();
        // Two buttons, one for each ToolBarLeft action, Save and Edit car.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("#contentToolbar button").Count), Wait);

        cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Save")).Click();
        // The action is posted with its name and the VM class.
        cut.WaitForAssertion(() => Assert.Contains(Server.Posted("Action"), b => b.Contains("\"Action\":\"Save\"") && b.Contains("\"VMClassName\":\"PersonView\"")), Wait);

        // A modal action asks the server for the modal's object and shows its view over the page.
        cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Edit car")).Click();
        // The dialog shows CarView, filled from vm2's queue.
        cut.WaitForAssertion(() => Assert.Equal("ABC123", cut.Find("md-dialog input#CarRegNo").GetAttribute("value")), Wait);
        // The OpenModal query carries the source object id, the context id 42, the class and the
        // action.
        Assert.Contains(Server.Requests, r => r.Path.StartsWith("/api/OpenModal?SourceVMClassId=42;PersonView&ContextId=42&VMClassName=PersonView&Action=EditCar"));
        Assert.Single(App.OpenModals);

        // Pressing OK reports the close with both VM ids and ClosedWithOk=True.
        cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").Click();
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);
        Assert.Contains(Server.Requests, r => r.Path.StartsWith("/api/ClosingModal?VMId=vm1&ClosedWithOk=True&Action=EditCar&VMIdForModal=vm2"));
        Assert.Empty(App.OpenModals);

        // The server may close the top modal in code; the client reports it closed with the server's OK flag.
        cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Edit car")).Click();
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("md-dialog")), Wait);
        // Pushed to vm2, the modal's own VM, so the dialog closes with no click.
        Server.Push("vm2", new System.Text.Json.Nodes.JsonObject { ["CType"] = "ServerUpdateCommand_ModalCodeClose", ["IsCloseWithOk"] = true });
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);
        // Two reports in all: one from the OK click and one from the code close, both with True.
        Assert.Equal(2, Server.Requests.Count(r => r.Path.StartsWith("/api/ClosingModal?VMId=vm1&ClosedWithOk=True")));
    }

    [Fact]
    public async System.Threading.Tasks.Task AViewWhoseOpeningFailedOnTheNetworkOpensOnTheNextTry()
    {
        // The fake fails only the next /api/Open, so the first call throws HttpRequestException.
        Server.FailNextRequestTo = "/api/Open";
        await Assert.ThrowsAsync<HttpRequestException>(() => App.ViewDataService.GetViewClientFor(new VMClassId("42", "PersonView")));

        // The next try opens the view anew and its polls bring the object's values.
        var viewClient = await App.ViewDataService.GetViewClientFor(new VMClassId("42", "PersonView"));
        Assert.Equal("vm1", viewClient.VMId());
        // Values arrive by polling, so this retries for at most 10 s.
        for (int i = 0; i < 100 && viewClient.Root()?.Column("Name").ValueAsString != "Ada"; i++)
            await System.Threading.Tasks.Task.Delay(100);
        Assert.Equal("Ada", viewClient.Root()?.Column("Name").ValueAsString);
    }

    [Fact]
    public void AnInt64ValueBeyondTheInt32RangeIsReadAsLong()
    {
        // 5000000000 exceeds Int32.MaxValue (2147483647), and the boxed result must equal a long.
        Assert.Equal(5000000000L, VMClassObject.ConvertString("5000000000", "System.Int64"));
    }

    [Fact]
    public void FieldComponentFollowsElementTypeAndTaggedValues()
    {
        var cut = RenderApp();
        cut.WaitForAssertion(() =>
        {
        // The Int32 value 36 shows as text.
        Assert.Equal("36", cut.Find("input#Age").GetAttribute("value"));
        // numeric textfield: the number field; plain textfield: a text input
        Assert.Contains("numeric", cut.Find("input#Age").ParentElement!.ParentElement!.ClassName);
        Assert.Equal("text", cut.Find("input#Name").GetAttribute("type"));
        Assert.NotNull(cut.Find("input#Active[type=checkbox]").GetAttribute("checked"));
        // DataIsLink turns any element into a link
        Assert.Equal("https://example.invalid/ada", cut.Find("a[href^='https://example.invalid']").GetAttribute("href"));
        // an element type nothing knows is shown as such
        Assert.Contains("tk-rating", cut.Markup);
        // grid cells that are not editable show text, not inputs
        Assert.Empty(cut.Find(".tk-data-table__native").QuerySelectorAll("input"));
        // Name has Name_Enabled=true, Age has no _Enabled column and stays read only
        Assert.False(cut.Find("input#Name").HasAttribute("readonly"));
        // With no Age_Enabled column the field is read only.
        Assert.True(cut.Find("input#Age").HasAttribute("readonly"));
        }, Wait);
    }

    [Fact]
    public void SeekerGridPagesThroughTheServer()
    {
        var cut = RenderApp();
        // Page 1 with page length 10 shows items 11-20 of 25.
        cut.WaitForAssertion(() => Assert.Contains("11-20 of 25", cut.Find(".tk-data-table__seekmore").TextContent), Wait);
        var buttons = cut.FindAll("tk-fab button");
        // page 1 of 0..2: back and forward both possible
        Assert.All(buttons, b => Assert.False(b.HasAttribute("disabled")));
        // The third button posts __SM_FORWARD as an action of the GLOBAL class.
        buttons[2].Click();
        cut.WaitForAssertion(() => Assert.Contains(Server.Posted("Action"), b => b.Contains("\"Action\":\"__SM_FORWARD\"") && b.Contains("\"VMClassName\":\"GLOBAL\"")), Wait);

        // on the last page forward is off
        Server.Push("vm1", S.Attribute("42;VM_Variables", "vSeekerPage", "System.Int32", "2"));
        // Page 2 of page count 3 is the last one, and 2*10+1=21 up to the 25 results gives 21-25.
        App.StreamingAppClient.PollServerAsSoonAsPossible();
        cut.WaitForAssertion(() =>
        {
            Assert.Contains("21-25 of 25", cut.Find(".tk-data-table__seekmore").TextContent);
            // Forward is disabled on the last page.
            Assert.True(cut.FindAll("tk-fab button")[2].HasAttribute("disabled"));
        }, Wait);
    }
}
