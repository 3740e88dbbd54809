/*
 * Drives the Turnkey web client end to end. bUnit renders the main layout around the view
 * component, and a client app talks over HTTP to the site shared by the "turnkey" collection. Most
 * tests create data through the site, render a view for its id, act on the rendered markup and
 * then wait, for up to Wait, for the server's answer to show up in the markup, in the client's
 * view data or in a fresh server app. Other tests call the HTTP API directly with the same
 * cookie-keeping client, which keeps them on the same server app as the rendered view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Bunit;
using Eco.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.Components.WebAssembly;
using NorviRen.SharedInterfaces.WebAssembly;
using NorviRen.Turnkey.ClientCSharp;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Turnkey.Tests
{
  /// <summary>
  /// The jobs of the Turnkey app: 058's components rendered in bUnit, fed by 063's client
  /// (TurnkeyClientApp, StreamingAppClient) over HTTP and SignalR to the example site's
  /// TurnkeyController (TurnkeyControllerBase over WebAppEcoSpace).
  /// </summary>
  [Collection("turnkey")]
  public class TurnkeyJobsTests : BunitContext
  {
    /// <summary>
    /// Every WaitForAssertion and SpinUntil in this class waits at most this long, since server
    /// answers arrive asynchronously.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);
    /// <summary>
    /// The site is supplied by the xUnit collection fixture, so all tests in the collection share
    /// it and its database.
    /// </summary>
    readonly TurnkeySite site;
    readonly TurnkeyClientApp App;
    readonly HttpClient http;
    /// <summary>
    /// Collects the URLs the client asks to open in a new tab; it is filled from a callback, and
    /// every access locks it.
    /// </summary>
    readonly List<string> opened = new();

    public TurnkeyJobsTests(TurnkeySite site)
    {
      this.site = site;
      // In loose mode, JavaScript interop calls that no test has set up return default values
      // instead of failing the render.
      JSInterop.Mode = JSRuntimeMode.Loose;
      // a browser of its own: the TurnkeyApp cookie names its server app
      http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = site.BaseAddress };
      App = TheClientSingleton.GetClientSingleton();
      // The client singleton is pointed at this site and this test's HttpClient before it is
      // registered as the app the components resolve.
      App.InitWith(site.BaseAddress.ToString(), http);
      Services.AddSingleton<INorviRenBlazorApp>(App);
    }

    IRenderedComponent<NorviRenMainLayout> RenderView(string view, string id)
    {
      // The view component is rendered as the layout's Body; the numbers 0, 1 and 2 are the
      // render-tree sequence numbers of the component and its two parameters.
      var cut = Render<NorviRenMainLayout>(p => p.Add(l => l.Body, b =>
      {
        b.OpenComponent<MD>(0);
        b.AddComponentParameter(1, "ViewName", view);
        b.AddComponentParameter(2, "Id", id);
        b.CloseComponent();
      }));
      // The new-tab callback is registered after the render, and the URLs it receives go into
      // opened under the same lock Opened uses.
      App.CallbackWhenClientWantsNewTab(url => { lock (opened) opened.Add(url); });
      return cut;
    }

    string Opened()
    {
      // Returns the last URL recorded, or null when none has been.
      lock (opened)
        return opened.LastOrDefault();
    }

    /// <summary>The whole stream of a view opened by another browser (another server app and EcoSpace).</summary>
    string FreshStream(string vmClassId)
    {
      // A second client with its own cookies gets a different server app, and with it a new
      // EcoSpace that reads from the database, so its stream shows only what was saved.
      var other = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = site.BaseAddress };
      string vmId = other.GetStringAsync("api/Open?VMClassId=" + vmClassId + "&ResetServerApp=false").Result;
      // Cursor 0 asks for the stream from its start, which makes it the whole stream.
      return other.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Result;
    }

    static string CarId(TurnkeySite site, string plate)
    {
      // Looks up the first saved car with the plate and returns its external id, the form the
      // views and URLs use.
      return site.Saved(s => s.ExternalIds.IdForObject(s.GetEcoService<IExtentService>().AllInstances<Car>().First(c => c.Plate == plate)));
    }

    [Fact]
    public void MainMenuAndAViewWithTheObjectsValues()
    {
      string id = site.NewPerson("Ada", "ADA-1", "ADA-2");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() =>
      {
        // The backslash escapes the dot inside the id, so the CSS selector matches id
        // "PersonView.Name" instead of reading ".Name" as a class.
        Assert.Equal("Ada", cut.Find("input#PersonView\\.Name").GetAttribute("value"));
        Assert.Contains("ADA-1", cut.Find(".tk-data-table__native").TextContent);
        Assert.Contains("ADA-2", cut.Find(".tk-data-table__native").TextContent);
        Assert.Contains(cut.FindAll("#contentToolbar button"), b => b.TextContent.Contains("AddCar"));
      }, Wait);
      Assert.Contains("People", cut.Find("nav").TextContent);
      Assert.Contains("Attachments", cut.Find("nav").TextContent);

      // the main menu's global action names the view and root it brings up
      Assert.Matches("^ok¤[^;]+;PersonView$", http.GetStringAsync("api/Open?VMClassId=MAINMENU;People&ResetServerApp=false").Result);
    }

    [Fact]
    public void TheStartPageIsTheIndexView()
    {
      site.NewPerson("Ida");
      // MD with no view named opens Index (root $null$)
      var cut = RenderView(null, null);
      cut.WaitForAssertion(() =>
      {
        Assert.Equal("Index", cut.Find("#viewmodelSection").GetAttribute("vmname"));
        Assert.Contains("Ida", cut.Find(".tk-data-table__native").TextContent);
      }, Wait);
    }

    [Fact]
    public void AnEditIsSavedAndTheServersFollowUpComesBack()
    {
      string id = site.NewPerson("Bea");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Equal("Bea", cut.Find("input#PersonView\\.Name").GetAttribute("value")), Wait);

      // Input raises the change event the client sends to the server; the wait then polls a fresh
      // server app until the saved value appears in its stream.
      cut.Find("input#PersonView\\.Name").Input("Beatrice");
      // saved: a new server app (a new EcoSpace, read from the database) shows it
      cut.WaitForAssertion(() => Assert.Contains("\"Value\":\"Beatrice\"", FreshStream(id + ";PersonView")), Wait);
    }

    [Fact]
    public void ActionsNavigationAndModals()
    {
      string id = site.NewPerson("Cid", "CID-1");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Contains("CID-1", cut.Find(".tk-data-table__native").TextContent), Wait);

      // Edit car: a modal (OpenModal) over the current car; its edit is kept when it closes with OK (ClosingModal)
      cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Edit car")).Click();
      // The modal's inputs are looked up under md-dialog, so they are not confused with the page's
      // own.
      cut.WaitForAssertion(() => Assert.Equal("CID-1", cut.Find("md-dialog input#CarView\\.Plate").GetAttribute("value")), Wait);
      // Exactly one modal is tracked while the dialog is up, and none after it closes.
      Assert.Single(App.OpenModals);
      cut.Find("md-dialog input#CarView\\.Plate").Input("CID-9");
      // OK may stay disabled until the edit has reached the server, so the click waits until it is
      // enabled.
      cut.WaitForAssertion(() => Assert.False(cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").HasAttribute("disabled")), Wait);
      cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").Click();
      cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);
      Assert.Empty(App.OpenModals);
      cut.WaitForAssertion(() => Assert.Contains("CID-9", cut.Find(".tk-data-table__native").TextContent), Wait);
      // The fresh server app proves that closing with OK saved the edited plate.
      Assert.Contains("\"Value\":\"CID-9\"", FreshStream(id + ";PersonView"));

      // Open car: a double click on a row runs the action on that row (ActionRowClick) and the client follows to its view
      var nav = Services.GetRequiredService<NavigationManager>();
      // The double click runs the row action, which leads the client to navigate to the car's
      // view.
      cut.FindAll(".tk-data-table__native tbody td div[tabindex]").First(d => d.TextContent.Contains("CID-9")).DoubleClick();
      // a navigation renders nothing here (MD is rendered alone), so it is waited for by time
      string carView = "appl/CarView/" + CarId(site, "CID-9");
      // A navigation changes no markup here, so the unescaped URI is polled until it ends with
      // "appl/CarView/<id>"; if it never does, the URI is the failure message.
      Assert.True(System.Threading.SpinWait.SpinUntil(() => Uri.UnescapeDataString(nav.Uri).EndsWith(carView), Wait), nav.Uri);

      // a column action of the view model runs on the server: a new car row and CarCount 2
      cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("AddCar")).Click();
      // AddCar runs on the server, so the table grows from one row to two only once its answer has
      // been streamed back.
      cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".tk-data-table__native tbody tr").Count), Wait);

    }

    [Fact]
    public void AModalsViewStaysForTheClientsCacheOfViews()
    {
      string id = site.NewPerson("Moe", "MOE-1");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Contains("MOE-1", cut.Find(".tk-data-table__native").TextContent), Wait);
      // The modal is opened and closed with OK as above, so its view data stays with the client
      // afterwards.
      cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Edit car")).Click();
      cut.WaitForAssertion(() => Assert.Equal("MOE-1", cut.Find("md-dialog input#CarView\\.Plate").GetAttribute("value")), Wait);
      cut.WaitForAssertion(() => Assert.False(cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").HasAttribute("disabled")), Wait);
      cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").Click();
      cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);

      // 063 keeps the modal's view data and shows it again for the same root: the server still knows its VMId
      var modalData = App.ViewDataService.GetAllViews().Single(v => v.ViewModelName == "CarView");
      // The server still knows the modal's VMId after the modal has closed.
      Assert.NotNull(StreamingAppGenericAPIAndControllers.TurnkeyServerApp.FindView(modalData.VMId));
      var again = RenderView("CarView", CarId(site, "MOE-1"));
      again.WaitForAssertion(() => Assert.Equal("MOE-1", again.Find("input#CarView\\.Plate").GetAttribute("value")), Wait);
      // Rendering CarView for the same car reuses the very view data object the modal had, and no
      // navigation in the history forced a full page load.
      Assert.Same(modalData, App.ViewDataService.GetAllViews().Single(v => v.ViewModelName == "CarView"));
      Assert.DoesNotContain(((Bunit.TestDoubles.BunitNavigationManager)Services.GetRequiredService<NavigationManager>()).History, h => h.Options.ForceLoad);
    }

    [Fact]
    public void TheActionButtonPlacedInTheViewRunsItsAction()
    {
      string id = site.NewPerson("Ned", "NED-1");
      var cut = RenderView("PersonView", id);
      // AddCar is in the toolbar and, as a column of PersonView, a button in the view
      cut.WaitForAssertion(() => Assert.False(cut.Find("#vmSection .tk-button button").HasAttribute("disabled")), Wait);
      cut.Find("#vmSection .tk-button button").Click();
      cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".tk-data-table__native tbody tr").Count), Wait);
    }

    [Fact]
    public void TheRowMenuActsOnItsRow()
    {
      string id = site.NewPerson("Ola", "OLA-1", "OLA-2");
      var cut = RenderView("PersonView", id);
      // One row-menu button per row, two cars, so two buttons.
      cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".gridrowcontentbutton button").Count), Wait);
      // the first row is current; the menu opened on the second edits the second
      cut.WaitForAssertion(() => Assert.Contains("current", cut.FindAll(".tk-data-table__native tbody td div[tabindex]")[0].ClassName), Wait);
      // Finds the table position of OLA-2; row cells and menu buttons are both in document order,
      // one per row, so the same index picks that row's menu button.
      int row = cut.FindAll(".tk-data-table__native tbody td div[tabindex]").ToList().FindIndex(d => d.TextContent.Contains("OLA-2"));
      cut.FindAll(".gridrowcontentbutton button")[row].Click();
      // The menu item only exists once the menu has rendered, so the find and click are retried
      // inside the wait.
      cut.WaitForAssertion(() => cut.FindAll(".tk-context-menu__button").First(b => b.TextContent.Contains("Edit car")).Click(), Wait);
      cut.WaitForAssertion(() => Assert.Equal("OLA-2", cut.Find("md-dialog input#CarView\\.Plate").GetAttribute("value")), Wait);
      cut.WaitForAssertion(() => Assert.False(cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").HasAttribute("disabled")), Wait);
      cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").Click();
      cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);

      // Open car (a navigation, posted with no row) takes the row the menu made current on the server
      cut.FindAll(".gridrowcontentbutton button")[row].Click();
      cut.WaitForAssertion(() => cut.FindAll(".tk-context-menu__button").First(b => b.TextContent.Contains("Open car")).Click(), Wait);
      var nav = Services.GetRequiredService<NavigationManager>();
      string carView = "appl/CarView/" + CarId(site, "OLA-2");
      Assert.True(System.Threading.SpinWait.SpinUntil(() => Uri.UnescapeDataString(nav.Uri).EndsWith(carView), Wait), nav.Uri);
    }

    [Fact]
    public void AClickedRowIsTheToolbarsRow()
    {
      string id = site.NewPerson("Rex", "REX-1", "REX-2", "REX-3");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".tk-data-table__native tbody tr").Count), Wait);
      // the client posts vCurrent as "True" (a C# bool)
      cut.InvokeAsync(() => cut.FindAll(".tk-data-table__native tbody td div[tabindex]").First(d => d.TextContent.Contains("REX-3")).MouseDown()).Wait();
      // the server's current car (VM_Variables.vCurrent_Cars, streamed back) is the clicked one
      var view = App.ViewDataService.GetAllViews().Single(v => v.ViewModelName == "PersonView");
      string rex3 = CarId(site, "REX-3");
      // Polls the client's view data until the server reports REX-3 as the current car, so the
      // toolbar action that follows acts on that row.
      Assert.True(System.Threading.SpinWait.SpinUntil(() => view.GetCurrentForVMClass_ExternalId("Cars") == rex3, Wait));
      cut.InvokeAsync(() => cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("Edit car")).Click()).Wait();
      cut.WaitForAssertion(() => Assert.Equal("REX-3", cut.Find("md-dialog input#CarView\\.Plate").GetAttribute("value")), Wait);
      cut.Find("md-dialog input#CarView\\.Plate").Input("REX-9");
      cut.WaitForAssertion(() => Assert.False(cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").HasAttribute("disabled")), Wait);
      cut.FindAll("md-dialog button").First(b => b.TextContent == "OK").Click();
      cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("md-dialog")), Wait);
      // The saved plates, sorted, show that only REX-3 was renamed.
      Assert.Equal("REX-1,REX-2,REX-9", site.Saved(s => string.Join(",", ((Person)s.ExternalIds.ObjectForId(id).AsObject).Cars.Select(c => c.Plate).OrderBy(x => x))));
    }

    [Fact]
    public void AClickSelectsARowWithAnEmptyCell()
    {
      string id = site.NewPerson("Pia", "PIA-1");
      // Adds and saves a car with no plate, so one row has an empty cell; Saved is handed a
      // value-returning function, so it returns true.
      site.Saved(s =>
      {
        var p = (Person)s.ExternalIds.ObjectForId(id).AsObject;
        new Car(s) { Owner = p };
        s.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(s.GetEcoService<IDirtyListService>().AllDirtyObjects());
        return true;
      });
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".tk-data-table__native tbody td div[tabindex]").Count), Wait);
      // A row's text includes its more_vert menu icon; removing it leaves "" only for the
      // empty-plate cell.
      cut.FindAll(".tk-data-table__native tbody td div[tabindex]").First(d => d.TextContent.Replace("more_vert", "") == "").MouseDown();
      cut.WaitForAssertion(() => Assert.Contains("current", cut.FindAll(".tk-data-table__native tbody td div[tabindex]").First(d => d.TextContent.Replace("more_vert", "") == "").ClassName), Wait);
      // the row's more_vert ends its cell, the cell itself (a flex row) takes the click
      string css = http.GetStringAsync("turnkey/_content/NorviRen.Components.WebAssembly/norviren.css").Result;
      Assert.Contains(".isgridrowdiv { display: flex;", css);
      Assert.Contains(".gridrowcontentbutton { flex: none; }", css);
    }

    [Fact]
    public void BytesOfAnAttributeAreStoredAndReturned()
    {
      // The attachment is created and saved through the site, and its external id is returned for
      // the view's root.
      string attId = site.Saved(s =>
      {
        var a = new WebApp.Attachment(s) { Title = "Logo" };
        s.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(s.GetEcoService<IDirtyListService>().AllDirtyObjects());
        return s.ExternalIds.IdForObject(a);
      });
      string vmId = http.GetStringAsync("api/Open?VMClassId=" + Uri.EscapeDataString(attId + ";AttachmentView") + "&ResetServerApp=false").Result;
      string stream = http.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Result;
      // Takes the root's VMClassId, the one ending ";AttachmentView", out of the stream, for the
      // upload and download calls.
      string rootId = System.Text.RegularExpressions.Regex.Match(stream, "\"VMClassId\":\"([^\"]+;AttachmentView)\"").Groups[1].Value;
      byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 };
      // The upload names the view, the target column Data, the root and the file name as separate
      // form fields beside the file.
      var form = new MultipartFormDataContent
      {
        { new ByteArrayContent(png), "file", "a.png" }, { new StringContent(vmId), "vmid" }, { new StringContent("Data"), "target" },
        { new StringContent(rootId), "vmclassid" }, { new StringContent("a.png"), "filename" }
      };
      Assert.True(http.PostAsync("api/UploadFileMultiPart", form).Result.IsSuccessStatusCode);
      // generation=1 is passed as part of the image URL; the response must carry the same bytes
      // with content type image/png.
      var image = http.GetAsync("api/GetVMImage?vmid=" + vmId + "&vmclassid=" + Uri.EscapeDataString(rootId) + "&col=Data&generation=1").Result;
      Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
      Assert.Equal(png, image.Content.ReadAsByteArrayAsync().Result);
      Assert.Equal(png, http.GetByteArrayAsync("api/GetVMFile?vmid=" + vmId + "&vmclassid=" + Uri.EscapeDataString(rootId) + "&col=Data").Result);
      // the attribute's value is the image's URL, with a generation that follows the bytes
      Assert.Contains("./api/GetVMImage?vmid=" + vmId, http.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Result);

      // the Report action (OpenDocumentReportShow) merges AttachmentReport into the template held in Data; GetPendingReport hands it out
      var template = new MemoryStream();
      // Builds a one-entry ODT template in memory; leaveOpen keeps the MemoryStream usable after
      // the archive is disposed, and disposing writes the archive out.
      using (var zip = new ZipArchive(template, ZipArchiveMode.Create, true))
      using (var w = new StreamWriter(zip.CreateEntry("content.xml").Open(), Encoding.UTF8))
        w.Write("<office:document-content xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0'>" +
          "<office:body><office:text><text:p>Title: %Title%</text:p></office:text></office:body></office:document-content>");
      form = new MultipartFormDataContent
      {
        { new ByteArrayContent(template.ToArray()), "file", "t.odt" }, { new StringContent(vmId), "vmid" }, { new StringContent("Data"), "target" },
        { new StringContent(rootId), "vmclassid" }, { new StringContent("t.odt"), "filename" }
      };
      Assert.True(http.PostAsync("api/UploadFileMultiPart", form).Result.IsSuccessStatusCode);
      var action = new StringContent("{\"VMId\":\"" + vmId + "\",\"VMClassName\":\"AttachmentView\",\"Action\":\"Report\"}", Encoding.UTF8, "application/json");
      // The Report action answers "ok"; the report itself is announced in the stream by a
      // ReportId.
      Assert.Equal("ok", http.PostAsync("api/Action", action).Result.Content.ReadAsStringAsync().Result);
      stream = http.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Result;
      string reportId = System.Text.RegularExpressions.Regex.Match(stream, "\"ReportId\":\"([^\"]+)\"").Groups[1].Value;
      var report = http.GetAsync("api/GetPendingReport?vmid=" + vmId + "&id=" + reportId).Result;
      // The report is handed out as a download named attachment.odt.
      Assert.Equal("attachment.odt", report.Content.Headers.ContentDisposition.FileName);
      using (var zip = new ZipArchive(new MemoryStream(report.Content.ReadAsByteArrayAsync().Result)))
      using (var r = new StreamReader(zip.GetEntry("content.xml").Open()))
        Assert.Contains("Title: Logo", r.ReadToEnd());
    }

    [Fact]
    public void NewAttachmentMakesOneAndOpensIt()
    {
      // The main-menu action NewAttachment creates an attachment and answers with the root and
      // view to open.
      string opened = http.GetStringAsync("api/Open?VMClassId=MAINMENU;NewAttachment&ResetServerApp=false").Result;
      Assert.Matches("^ok¤[^;$]+;AttachmentView$", opened);
      // The id sits between the three-character "ok¤" and the first ';': for
      // "ok¤abc;AttachmentView", IndexOf(';') is 6 and Substring(3, 3) gives "abc".
      string attId = opened.Substring(3, opened.IndexOf(';') - 3);
      Assert.Equal("New attachment", site.Saved(s => ((WebApp.Attachment)s.ExternalIds.ObjectForId(attId).AsObject).Title));
      var cut = RenderView("AttachmentView", attId);
      cut.WaitForAssertion(() =>
      {
        Assert.Equal("New attachment", cut.Find("input#AttachmentView\\.Title").GetAttribute("value"));
        // The Data attribute is shown as a file input.
        Assert.NotNull(cut.Find("input#AttachmentView\\.Data[type=file]"));
      }, Wait);
    }

    [Fact]
    public void ExportGivesTheRowsShown()
    {
      string id = site.NewPerson("Eve", "EVE-1", "EVE-2");
      string vmId = http.GetStringAsync("api/Open?VMClassId=" + id + ";PersonView&ResetServerApp=false").Result;
      // The stream is read once after opening, before the export is asked for.
      http.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Wait();
      Assert.True(http.GetAsync("api/ExportTabSep?VMId=" + vmId + "&allOrJustPage=true").Result.IsSuccessStatusCode);
      string stream = http.GetStringAsync("api/ServerStream?VMId=" + vmId + "&cursor=0&ClientId=").Result;
      // The export does not return the rows itself; it places a pending report whose ReportId
      // appears in the stream.
      string reportId = System.Text.RegularExpressions.Regex.Match(stream, "\"ReportId\":\"([^\"]+)\"").Groups[1].Value;
      string rows = http.GetStringAsync("api/GetPendingReport?vmid=" + vmId + "&id=" + reportId).Result;
      Assert.Contains("EVE-1", rows);
      Assert.Contains("EVE-2", rows);
      // handed out once
      Assert.Equal(HttpStatusCode.NotFound, http.GetAsync("api/GetPendingReport?vmid=" + vmId + "&id=" + reportId).Result.StatusCode);
    }

    [Fact]
    public void AServerErrorComesBackAsTheClientsNotice()
    {
      string id = site.NewPerson("Fay");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Equal("Fay", cut.Find("input#PersonView\\.Name").GetAttribute("value")), Wait);
      var notices = new List<string>();
      // Notices may arrive off the test's thread, so the list is locked both where it is filled
      // and where it is read.
      App.SubscribeToNotification(n => { lock (notices) notices.Add(n.Message); });
      // an empty name can not be saved (the column is NOT NULL): the page lives on and says so
      cut.Find("input#PersonView\\.Name").Input("");
      cut.WaitForAssertion(() => { lock (notices) Assert.Contains(notices, m => m.StartsWith("Server error:") && m.Contains("NOT NULL")); }, Wait);
      Assert.NotEmpty(cut.FindAll("input#PersonView\\.Name"));
    }

    [Fact]
    public void AnEditThenTwoToolbarClicksRunTheActionTwice()
    {
      string id = site.NewPerson("Quin");
      var cut = RenderView("PersonView", id);
      cut.WaitForAssertion(() => Assert.Equal("Quin", cut.Find("input#PersonView\\.Name").GetAttribute("value")), Wait);
      // a main menu action leaves no layer over the page (it took the next click)
      // each find and its event in one turn of the renderer (the view renders again as the server answers)
      cut.InvokeAsync(() => cut.FindAll("nav a").First(a => a.TextContent == "People").Click()).Wait();
      Assert.Empty(cut.FindAll("#globalNavWrapper > div[style*='z-index:10']"));
      cut.InvokeAsync(() => cut.Find("input#PersonView\\.Name").Input("Quinn")).Wait();
      // Two separate clicks after the edit must each run AddCar: two rows on screen and two saved
      // cars, with the edited name "Quinn" saved as well.
      cut.InvokeAsync(() => cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("AddCar")).Click()).Wait();
      cut.InvokeAsync(() => cut.FindAll("#contentToolbar button").First(b => b.TextContent.Contains("AddCar")).Click()).Wait();
      cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".tk-data-table__native tbody tr").Count), Wait);
      cut.WaitForAssertion(() => Assert.Equal(2, site.Saved(s => ((Person)s.ExternalIds.ObjectForId(id).AsObject).Cars.Count)), Wait);
      Assert.Equal("Quinn", site.Saved(s => ((Person)s.ExternalIds.ObjectForId(id).AsObject).Name));
    }
  }
}
