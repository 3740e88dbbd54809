/*
 * These tests drive the example site's model-driven pages end to end over HTTP. Each test gets a
 * client from the shared SiteFixture that keeps its own cookies and does not follow redirects, so
 * the redirect returned by Submit, WAct or ModalOk can be asserted and its Location then requested
 * by hand. Data is set up in one of two ways: by reading Ann's id from the index page through
 * PersonId, or by saving new objects straight to the database with a fresh WebAppEcoSpace. Results
 * are checked by substring or regex on the rendered HTML, or by reading the objects back with a
 * new EcoSpace. Some tests first register extra view models or actions through
 * ViewModelDefinitionsInApplication and then request the pages that use them.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>The model-driven pages of ModelDrivenControllerBase over the PersonView view model.</summary>
  [Collection("site")]
  public class ModelDrivenPagesTests
  {
    readonly SiteFixture site;
    /// <summary>
    /// xUnit passes in the one SiteFixture shared by the "site" collection, so every test here
    /// talks to the same running server and database.
    /// </summary>
    public ModelDrivenPagesTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void DisplayRendersTheViewModelWithTheObjectsValues()
    {
      var browser = site.Browser();
      // The id comes from the index page's link to Ann's PersonView, and that id forms the Display
      // URL.
      string page = browser.GetStringAsync("/Home/Display/PersonView/" + site.PersonId(browser, "Ann")).Result;
      Assert.Contains("id=\"PersonView.Name\"", page);
      Assert.Contains("value=\"Ann\"", page);
      Assert.Contains("<div modeltype=\"String\">AB-123</div>", page); // a row of the nested Cars grid
      // The AddCar action reference rendered here is the same actionref that other tests send to
      // WAct.
      Assert.Contains("actionref=b.AddCar", page);
    }

    [Fact]
    public void SubmitSavesAChangedAttributeAndWActRunsAnAction()
    {
      var browser = site.Browser();
      // A person saved only for this test, so renaming it cannot affect the Ann data that other
      // tests read.
      string id = site.NewPerson("Bea");
      // ThisViewModelName and ThisAsExternalId name the view model and its root object; each other
      // key is a column name bound to the posted value, so "Name" sets the Name column.
      var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "ThisViewModelName", "PersonView" }, { "ThisAsExternalId", id }, { "Name", "Beatrix" } });
      var posted = browser.PostAsync("/Home/Submit", form).Result;
      // The client does not follow redirects, so Submit's redirect is visible here and is never
      // followed.
      Assert.Equal(HttpStatusCode.Redirect, posted.StatusCode);
      Assert.Equal(id, site.PersonId(site.Browser(), "Beatrix")); // read back from the database by a new EcoSpace

      // WAct runs the action named by actionref on the object id, in the context of the root
      // object and view given by rootid and viewname.
      var acted = browser.GetAsync("/Home/WAct?id=" + id + "&actionref=b.AddCar&rootid=" + id + "&viewname=PersonView").Result;
      Assert.Equal(HttpStatusCode.Redirect, acted.StatusCode);
      string page = site.Browser().GetStringAsync("/Home/Display/PersonView/" + id).Result;
      Assert.Contains("tk-static-text__native\">1</p>", page); // CarCount, derived from the saved car
    }

    [Fact]
    public void WActWithoutAnActionShowsTheViewOfItsRoot()
    {
      var browser = site.Browser();
      string id = site.PersonId(browser, "Ann");
      // An empty actionref means no action runs, and the response is only a redirect.
      var shown = browser.GetAsync("/Home/WAct?id=" + id + "&actionref=&rootid=" + id + "&viewname=PersonView").Result;
      Assert.Equal(HttpStatusCode.Redirect, shown.StatusCode);
      // The Location points to a PersonView page, the view named by viewname.
      Assert.Contains("PersonView", shown.Headers.Location.ToString());
    }

    [Fact]
    public void ThePageServesTheScriptsItsButtonsCall()
    {
      var browser = site.Browser();
      string page = browser.GetStringAsync("/Home/Display/PersonView/" + site.PersonId(browser, "Ann")).Result;
      // The buttons call global script functions through relative URLs, so the page must load
      // those functions.
      Assert.Contains("onclick=\"SubmitAction(event, this, 'Home/WAct?", page);
      Assert.Contains("onclick=\"NavigateTo(event, this, './Home/WAct/", page); // the side menu's Edit car
      Assert.Contains("<base href=\"/\" />", page); // the relative urls resolve against the site's root
      string scripts = "";
      // Every script named by a src attribute is fetched from the site root and joined into one
      // string, so each called function is searched for across all loaded scripts.
      foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page, "<script src=\"([^\"]+)\""))
        scripts += browser.GetStringAsync("/" + m.Groups[1].Value).Result;
      foreach (string called in new[] { "function SubmitAction(", "function NavigateTo(", "function SetCurrentRow(", "function ToggleRow(", "jQuery" })
        Assert.Contains(called, scripts);
    }

    [Fact]
    public void ThePageLinksTheStylesThatKeepEachComponentInItsGridCell()
    {
      var browser = site.Browser();
      string page = browser.GetStringAsync("/Home/Display/PersonView/" + site.PersonId(browser, "Ann")).Result;
      // The view's own style rule pins the Cars grid's native table inside its cell.
      Assert.Contains(".PersonView_Cars .tk-data-table__native {position : absolute}", page); // CSSGridViewUICreator's
      Assert.Contains("<link rel=\"stylesheet\" href=\"site.css\" />", page);
      string css = browser.GetStringAsync("/site.css").Result;
      Assert.Contains(".CSSGridRendering > div { position: relative; overflow: auto; }", css); // the table scrolls in its cell
      // The tooltip style must come from site.css, because the rows do not hold the "Show actions"
      // text.
      Assert.Contains("md-tooltip", css); // "Show actions" is no text of the rows
    }

    [Fact]
    public void AModalsOkSavesItsEditsAndReturnsToTheCallingView()
    {
      var browser = site.Browser();
      string person = site.NewPerson("Eve");
      // Wait blocks until the car has been added, because the next Display must already show it.
      browser.GetAsync("/Home/WAct?id=" + person + "&actionref=b.AddCar&rootid=" + person + "&viewname=PersonView").Wait();
      // The hidden vCurrent_Cars_AsExternalId input holds a row's external id; with only one car,
      // the first match is the new car.
      string car = System.Text.RegularExpressions.Regex.Match(browser.GetStringAsync("/Home/Display/PersonView/" + person).Result, "vCurrent_Cars_AsExternalId\" value=\"([^\"]+)\"").Groups[1].Value;
      var form = new Dictionary<string, string> { { "ThisViewModelName", "PersonView" }, { "ThisAsExternalId", person } };
      // The post goes to WAct with the car id in the path and the calling view's root in the form;
      // it redirects to the modal page.
      var modal = browser.PostAsync("/Home/WAct/" + car + "?actionref=EditCar&rootid=" + person + "&viewname=PersonView", new FormUrlEncodedContent(form)).Result; // Edit car, as NavigateTo posts it
      string modalPage = browser.GetStringAsync(modal.Headers.Location).Result;
      // The OK button's SubmitAction argument sits HTML-encoded in an attribute. The regex takes
      // the text between &quot; marks, made of three parts joined by two &amp;, and turns each
      // &amp; back into &.
      string ok = System.Text.RegularExpressions.Regex.Match(modalPage, "SubmitAction\\(\\$\\(this\\),&quot;([^&]+&amp;[^&]+&amp;[^&]+)&quot;").Groups[1].Value.Replace("&amp;", "&");
      // The OK URL carries the calling view, its root id and the action, so ModalOk can return to
      // that view.
      Assert.Equal("/Home/ModalOk/Ok/?contextView=PersonView&contextId=" + person + "&contextAction=EditCar", ok);

      // The OK form posts CarView with the car as its root and the changed Plate column.
      var okForm = new Dictionary<string, string> { { "ThisViewModelName", "CarView" }, { "ThisAsExternalId", car }, { "Plate", "EV-1" } };
      var closed = browser.PostAsync(ok, new FormUrlEncodedContent(okForm)).Result;
      // ModalOk redirects to the Display of contextView for contextId, which is the person's
      // PersonView.
      Assert.Equal("/Home/Display/PersonView/" + person, closed.Headers.Location.OriginalString);
      Assert.Contains("<div modeltype=\"String\">EV-1</div>", site.Browser().GetStringAsync("/Home/Display/PersonView/" + person).Result);
    }

    [Fact]
    public void AClickedRowPostedAsTheCurrentVariableBecomesCurrent()
    {
      var browser = site.Browser();
      string person = site.NewPerson("Ida");
      // Two cars are added, so there is a second row that is not the default current row.
      for (int i = 0; i < 2; i++)
        browser.GetAsync("/Home/WAct?id=" + person + "&actionref=b.AddCar&rootid=" + person + "&viewname=PersonView").Wait();
      var rows = System.Text.RegularExpressions.Regex.Matches(browser.GetStringAsync("/Home/Display/PersonView/" + person).Result, "vCurrent_Cars_AsExternalId\" value=\"([^\"]+)\"");
      // rows[1] is the second car, in page order.
      string second = rows[1].Groups[1].Value;
      var form = new Dictionary<string, string> { { "ThisViewModelName", "PersonView" }, { "ThisAsExternalId", person }, { "VM_Variables.vCurrent_Cars_AsExternalId", second } }; // as SetCurrentRow posts it
      // Submit's redirect is followed by hand to get the re-rendered page.
      string page = browser.GetStringAsync(browser.PostAsync("/Home/Submit", new FormUrlEncodedContent(form)).Result.Headers.Location).Result;
      Assert.Contains("value=\"" + second + "\" current=\"true\" checked=\"checked\"", page); // the row alone is current and selected
      // Exactly one checked attribute appears on the whole page, so no other row stays selected.
      Assert.Single(System.Text.RegularExpressions.Regex.Matches(page, "checked=\"checked\""));
      Assert.Contains("WAct/" + second + "?actionref=EditCar", page); // Edit car opens it
    }

    [Fact]
    public void TheEcoSpaceShelvedBySubmitIsTakenByTheRedirectedDisplay()
    {
      var browser = site.Browser();
      string id = site.NewPerson("Cid");
      var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "ThisViewModelName", "PersonView" }, { "ThisAsExternalId", id }, { "Name", "Cidney" } });
      var posted = browser.PostAsync("/Home/Submit", form).Result;
      // The site's IMemoryCache is taken from the factory's services, the same instance the
      // controller uses.
      var cache = (Microsoft.Extensions.Caching.Memory.IMemoryCache)site.Factory.Services.GetService(typeof(Microsoft.Extensions.Caching.Memory.IMemoryCache));
      // After Submit, an entry keyed by view name plus external id is in the cache.
      Assert.True(cache.TryGetValue("PersonView" + id, out object _));
      // Following the redirect renders the saved name.
      string page = browser.GetStringAsync(posted.Headers.Location).Result;
      Assert.Contains("value=\"Cidney\"", page);
      // The Display request removed the cache entry it used.
      Assert.False(cache.TryGetValue("PersonView" + id, out object _));
    }

    // Registers the view from its XML and saves an Attachment for it; gives the attachment's external id.
    static string SavedAttachmentShownBy(string viewName, string xml, string title)
    {
      // The parsed view definition is registered under viewName for WebAppEcoSpace, so the site
      // can display it by that name.
      Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.InjectViewModelWithName(viewName, Eco.ViewModel.Runtime.ViewModelRTCreator.LoadFromXmlString(xml), typeof(WebApp.WebAppEcoSpace));
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      var attachment = new WebApp.Attachment(space) { Title = title };
      // All dirty objects, here only the new Attachment, are written in one database update before
      // the external id is read.
      space.GetEcoService<Eco.Services.IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
      string id = space.ExternalIds.IdForObject(attachment);
      // The space is deactivated only after the id is taken, because the id is read from this
      // space.
      space.Active = false;
      return id;
    }

    [Fact]
    public void SubmitSavesAFileUploadedToANestedColumn()
    {
      // The view shows Title directly and reaches Data only through the Me column's nesting on
      // self, so the binding name of Data is "Me.Data".
      string xml = "<Span Name='AttachmentHolderView' id='AttachmentHolderView'><Class><Class Name='Attachment' /></Class>" +
        "<Nesting><Nesting Name='Me' id='AHMe'><OwnedColumns><Column Name='Data' id='AHData' Expression='self.Data' IsAction='False' /></OwnedColumns></Nesting></Nesting>" +
        "<OwnedColumns><Column Name='Title' id='AHTitle' Expression='self.Title' IsAction='False' />" +
        "<Column Name='Me' id='AHMeCol' Expression='self' IsAction='False'><ReferedNesting><Nesting Name='Me' idref='AHMe' /></ReferedNesting></Column></OwnedColumns></Span>";
      string id = SavedAttachmentShownBy("AttachmentHolderView", xml, "Scan");

      var form = new MultipartFormDataContent { { new StringContent("AttachmentHolderView"), "ThisViewModelName" }, { new StringContent(id), "ThisAsExternalId" },
        { new StringContent(""), "Me.Data" }, { new ByteArrayContent(new byte[] { 1, 2, 3 }), "Me.Data", "scan.bin" } }; // a file input and its hidden twin, named by VMClassBinder.GetBindingName
      Assert.Equal(HttpStatusCode.Redirect, site.Browser().PostAsync("/Home/Submit", form).Result.StatusCode);

      // A new space reads the attachment from the database, so the bytes prove that Submit saved
      // them.
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      Assert.Equal(new byte[] { 1, 2, 3 }, (space.ExternalIds.ObjectForId(id).AsObject as WebApp.Attachment).Data);
      space.Active = false;
    }

    [Fact]
    public void AFileUploadHasItsOkButtonBesideTheFileInput()
    {
      string xml = "<Span Name='AttachmentFileView' id='AttachmentFileView'><Class><Class Name='Attachment' /></Class>" +
        "<OwnedColumns><Column Name='Data' id='AFData' Expression='self.Data' IsAction='False' /></OwnedColumns></Span>";
      string id = SavedAttachmentShownBy("AttachmentFileView", xml, "Form");

      string page = site.Browser().GetStringAsync("/Home/Display/AttachmentFileView/" + id).Result;
      // The hidden twin and the OK button follow the file input, because a void input element
      // cannot contain them.
      Assert.Contains("<input type=\"hidden\" name=\"Data\" /><input type=\"submit\" value=\"OK\" />", page); // not inside the void file input
    }

    [Fact]
    public void StylesInModelCssIsCssAndAnUnknownViewIsTheCodesOwnError()
    {
      var browser = site.Browser();
      var css = browser.GetAsync("/Home/StylesInModelCss").Result;
      Assert.Equal("text/css", css.Content.Headers.ContentType.MediaType);
      string text = css.Content.ReadAsStringAsync().Result; // the Highlight style of WebApp.actions
      // Carriage returns are removed first, so the check does not depend on the resource's line
      // endings.
      Assert.Contains(".tk-component.Highlight:not(.isgridrowdiv *):not(:has(img)){\n background-color: rgba(230,240,255,1);", text.Replace("\r", ""));

      // A view name with no definition makes Display fail with a server error.
      var unknown = browser.GetAsync("/Home/Display/NoSuchView/x").Result;
      Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
    }
  
    /// <summary>
    /// A model action runs through WAct when its access groups enable it; one an access group disables
    /// is not run: the code shows the AccessDenied view model, and the site has none, so it ends in the
    /// code's error.
    /// </summary>
    [Fact]
    public void WActRunsAModelActionOnlyWhenItsAccessGroupsEnableIt()
    {
      // The other action attributes, shared by both test actions, set no shortcut, no enable
      // expression and no modal view.
      const string common = "ShortcutKeyModifierWindows='false' ShortcutKey='' Presentation='&lt;Name&gt;' EnableExpression='' DividerGroupTagSortKey='' ShortcutKeyModifierControl='false' ShortcutKeyModifierAlt='false' ShortcutKeyModifierShift='false' ViewModelRootObjectExpression='' SubMenuGroup='' DividerGroupTag='' SubMenuGroupSortKey='' ViewModelIsModal='false' ViewModelExecuteExpressionAfterModalOk='' ExecuteFrameworkRuntimeAction='None'";
      // The closing allactions tag is cut from the site's actions and added back after the new
      // elements, so Shout, Erase and the Nobody group sit inside the same root. Nobody's
      // EnableExpression '1 = 2' is false, and the group lists only w2.
      Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.ExternalLoadOfActions(typeof(WebApp.WebAppEcoSpace), SiteActions().Replace("</allactions>", "") + // the site's own actions stay
        "<ClassAction Name='Shout' Id='w1' ExecuteExpression=\"self.Name := self.Name + '!'\" " + common + "><ClassToPerformActionOn><Class Name='Person' idref='Person'/></ClassToPerformActionOn></ClassAction>" +
        "<ClassAction Name='Erase' Id='w2' ExecuteExpression=\"self.Name := 'Erased'\" " + common + "><ClassToPerformActionOn><Class Name='Person' idref='Person'/></ClassToPerformActionOn></ClassAction>" +
        "<AccessGroup Name='Nobody' Id='wg' EnableExpression='1 = 2' VisibleExpression=''><AbstractActions><ClassAction idref='w2'/></AbstractActions></AccessGroup>" +
        "</allactions>");
      var actions = Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.GetActionsRuntime(typeof(WebApp.WebAppEcoSpace));
      // The actions are looked up by their Id values w1 and w2 to get the UniqifiedName that is
      // sent as actionref.
      string shout = actions.AllActionsByIdentity["w1"].UniqifiedName, erase = actions.AllActionsByIdentity["w2"].UniqifiedName;
      var browser = site.Browser();
      string id = site.NewPerson("Dora");

      Assert.Equal(HttpStatusCode.Redirect, browser.GetAsync("/Home/WAct?id=" + id + "&actionref=" + shout + "&rootid=" + id + "&viewname=PersonView").Result.StatusCode);
      // Shout appended '!', so the index page now lists the same person as Dora!.
      Assert.Equal(id, site.PersonId(site.Browser(), "Dora!"));
      var denied = browser.GetAsync("/Home/WAct?id=" + id + "&actionref=" + erase + "&rootid=" + id + "&viewname=PersonView").Result;
      // Erase is disabled by its access group, so WAct goes to the AccessDenied view model, which
      // this site lacks, and the request fails.
      Assert.Equal(HttpStatusCode.InternalServerError, denied.StatusCode);
      Assert.Contains("you must have a ViewModel named AccessDenied", denied.Content.ReadAsStringAsync().Result);
      // The name is still Dora!, so Erase did not run.
      Assert.Equal(id, site.PersonId(site.Browser(), "Dora!")); // not erased
    }

    [Fact]
    public void ASeekerPageShowsItsSearchFieldsAndItsResultGrid()
    {
      var space = new WebApp.WebAppEcoSpace(); // the seeker 034 generates for Person, a view of the site
      // A seeker view for Person is generated under the name PersonSeeker, and its returned name
      // is used in the URL.
      string name = new Eco.ViewModel.Runtime.ViewModelXmlSeekerBasedOnType().GetAutoFormSeekerForTypeReturnName(space, (Eco.UmlRt.IClass)space.TypeSystem.GetClassifierByName("Person"), "PersonSeeker");
      // Display is called with no object id, so the seeker opens without a root object.
      var opened = site.Browser().GetAsync("/Home/Display/" + name).Result;
      string page = opened.Content.ReadAsStringAsync().Result;
      Assert.Equal(HttpStatusCode.OK, opened.StatusCode);
      Assert.Contains("id=\"PersonSeeker.searchCol", page); // a search field
      Assert.Contains("<table", page); // the result grid
    }

    /// <summary>GetImage serves an object's bytes with the content type and the download name that its URL gives.</summary>
    [Fact]
    public void GetImageServesBytesUnderTheTypeAndNameOfItsUrl()
    {
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      // Data is set in the same space before the save, so GetImage has bytes to return.
      var attachment = new WebApp.Attachment(space) { Title = "Report", Data = new byte[] { 1, 2, 3 } };
      space.GetEcoService<Eco.Services.IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
      string id = space.ExternalIds.IdForObject(attachment);
      space.Active = false;

      // The img value joins the id, the attribute name Data, the content type and the file name
      // with hyphens. The type and the name are percent-encoded inside the value, and the whole
      // value is encoded again for the query string.
      var got = site.Browser().GetAsync("/Home/GetImage?img=" + System.Uri.EscapeDataString(id + "-Data-application%2Fpdf-" + System.Uri.EscapeDataString("Rapport \"Q1\" å.pdf"))).Result;
      Assert.Equal(new byte[] { 1, 2, 3 }, got.Content.ReadAsByteArrayAsync().Result);
      Assert.Equal("application/pdf", got.Content.Headers.ContentType.MediaType);
      // The quotes and the non-ASCII letter in the name come back unchanged in
      // Content-Disposition.
      Assert.Equal("Rapport \"Q1\" å.pdf", got.Content.Headers.ContentDisposition.FileName);
    }

    static string SiteActions()
    {
      // The action definitions are read from the WebApp assembly's embedded resource named
      // "WebApp.WebApp.actions".
      using (var reader = new System.IO.StreamReader(typeof(WebApp.WebAppEcoSpace).Assembly.GetManifestResourceStream("WebApp.WebApp.actions")))
        return reader.ReadToEnd();
    }
  }
}
