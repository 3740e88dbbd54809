/*
 * Starts a copy of the WebForms example site on a free loopback port pair and drives it over HTTP
 * the way a browser posts back, checking the rendered rows and the site's XML store file. The
 * constructor copies the site, launches serve.sh and polls Default.aspx until the pages compile;
 * Dispose stops the host and removes the copy. Get and Post fail the test on any non-success
 * status and return the body. Post resends the hidden fields of the page it is given, so each
 * postback must be passed the page that the previous request returned. Rows, Unsaved and Stored
 * read results back from the HTML and from App_Data/library.xml.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Configuration;
using System.Web.Security;
using Eco.Persistence;
using Eco.Services;
using Eco.Web.AspProviders;
using NorviRen.WebApi.Client;
using WebFormsDemo;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>
  /// examples/WebForms served by Mono's ASP.NET host (its serve.sh: fastcgi-mono-server4 behind nginx on
  /// 127.0.0.1) from a copy in a temporary folder, driven the way a browser posts back.
  /// </summary>
  public class WebFormsSiteTests : IDisposable
  {
    /// <summary>
    /// A new GUID-named folder for each instance, and xUnit makes an instance per test, so no two
    /// tests share a site copy or its App_Data store.
    /// </summary>
    readonly string site = Path.Combine(Path.GetTempPath(), "webforms-" + Guid.NewGuid().ToString("N"));
    readonly int port;
    readonly Process host;
    readonly HttpClient client;

    public WebFormsSiteTests()
    {
      // Walks up from the test binaries until a folder holding Eco.sln is found, and locates the
      // examples relative to it.
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      while (!File.Exists(Path.Combine(dir, "Eco.sln")))
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      string source = Path.Combine(dir, "examples", "WebForms");
      foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
      {
        // The +1 skips the separator after the source folder, so a file at the site root yields
        // just its name, e.g. "Default.aspx".
        string relative = file.Substring(source.Length + 1);
        // Build output and any existing App_Data are left out, so every run starts with no stored
        // library.xml; StartsWith also skips any other path that begins with these letters.
        if (relative.StartsWith("obj") || relative.StartsWith("App_Data"))
          continue;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(site, relative)));
        File.Copy(file, Path.Combine(site, relative));
      }
      // An empty App_Data for the site to write library.xml into, which Stored reads.
      Directory.CreateDirectory(Path.Combine(site, "App_Data"));
      // serve.sh takes this port and uses port + 1 for FastCGI, so both must be free.
      port = FreePortPair();
      // Without shell execute, host is the bash process itself, and Dispose signals it by its Id.
      host = Process.Start(new ProcessStartInfo("bash", "serve.sh " + port) { WorkingDirectory = site, UseShellExecute = false });
      // One cookie container carries the session cookie across requests, which the session-held
      // space relies on; 120 s leaves room for the first request to compile the pages.
      client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:" + port + "/"), Timeout = TimeSpan.FromSeconds(120) };
      // the first request compiles the pages
      for (int i = 0; ; i++)
      {
        try
        {
          // Connection failures while the host starts surface as AggregateException from Result
          // and are retried once a second.
          if (client.GetAsync("Default.aspx").Result.StatusCode == HttpStatusCode.OK)
            break;
        }
        catch (AggregateException) { }
        // i runs from 0, so the constructor gives up after 61 failed attempts, roughly a minute
        // plus request time.
        if (i == 60) throw new InvalidOperationException("the site did not start");
        Thread.Sleep(1000);
      }
    }

    public void Dispose()
    {
      // Sends SIGTERM to the bash process and waits for kill itself to finish, then gives the host
      // up to 10 s to exit.
      Process.Start("kill", "-TERM " + host.Id).WaitForExit();
      host.WaitForExit(10000);
      // The copy is removed on a best-effort basis; an IOException is ignored.
      try { Directory.Delete(site, true); } catch (IOException) { }
    }

    /// <summary>A port p with p + 1 free too (serve.sh puts the FastCGI server on p + 1).</summary>
    static int FreePortPair()
    {
      while (true)
      {
        // Port 0 lets the OS choose p; a stays bound while p + 1 is probed, so p cannot be taken
        // in the meantime.
        var a = new TcpListener(IPAddress.Loopback, 0);
        a.Start();
        int p = ((IPEndPoint)a.LocalEndpoint).Port;
        try
        {
          // Binding p + 1 succeeds only if it is free; a SocketException sends the loop round for
          // a new pair, and finally releases p on both paths.
          var b = new TcpListener(IPAddress.Loopback, p + 1);
          b.Start();
          b.Stop();
          return p;
        }
        catch (SocketException) { }
        finally { a.Stop(); }
      }
    }

    string Get(string path)
    {
      // A failing status fails the assertion with the body as its message, so an ASP.NET error
      // page shows in the test output.
      var response = client.GetAsync(path).Result;
      string body = response.Content.ReadAsStringAsync().Result;
      Assert.True(response.IsSuccessStatusCode, body);
      return body;
    }

    /// <summary>Posts the page's form back: its hidden fields, and the given fields over them.</summary>
    string Post(string path, string page, Dictionary<string, string> fields)
    {
      // Collects every hidden input, such as the view state and event validation fields, with its
      // value HTML-decoded so the form encoding sends the raw value. The pattern only matches
      // attributes in the order type, name, id, value, and ToDictionary throws on a duplicate
      // name.
      var form = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
        .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
      // Given fields overwrite hidden ones of the same name or are added, e.g. __EVENTTARGET and
      // __EVENTARGUMENT.
      foreach (var f in fields)
        form[f.Key] = f.Value;
      var response = client.PostAsync(path, new FormUrlEncodedContent(form)).Result;
      string body = response.Content.ReadAsStringAsync().Result;
      Assert.True(response.IsSuccessStatusCode, body);
      return body;
    }

    static string[] Rows(string page)
    {
      // Each text cell followed directly by a numeric cell becomes "title:pages";
      // <td>Dune</td><td>412</td> gives "Dune:412". A row in edit mode renders inputs instead and
      // does not match.
      return Regex.Matches(page, "<td>([^<]+)</td><td>(\\d+)</td>").Cast<Match>().Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value).ToArray();
    }

    static string Unsaved(string page)
    {
      // The digits in the element with id dirty; when it is absent the failed Match yields an
      // empty string.
      return Regex.Match(page, "id=\"dirty\">(\\d+)<").Groups[1].Value;
    }

    string Stored()
    {
      // The file the site saved, as opposed to what the page shows from the session.
      return File.ReadAllText(Path.Combine(site, "App_Data", "library.xml"));
    }

    static Dictionary<string, string> Fields(params string[] nameValues)
    {
      var d = new Dictionary<string, string>();
      // Arguments alternate name and value; a repeated name keeps its last value, and an odd count
      // throws IndexOutOfRangeException.
      for (int i = 0; i < nameValues.Length; i += 2)
        d[nameValues[i]] = nameValues[i + 1];
      return d;
    }

    [Fact]
    public void BooksAreListedEditedDeletedAndSavedInTheSite()
    {
      string page = Get("Default.aspx");
      Assert.Equal(new[] { "Dune:412", "Emma:474" }, Rows(page));
      // a query string parameter of the data source is an OCL variable of its expression (Int32)
      Assert.Equal(new[] { "Emma:474" }, Rows(Get("Default.aspx?min=450")));

      // GridView edit and update post back through the EcoDataSource; ManualUpdate keeps the change unsaved
      page = Post("Default.aspx", page, Fields("__EVENTTARGET", "grid", "__EVENTARGUMENT", "Edit$0"));
      // Edit mode renders the row as text inputs; inputs[0] and inputs[1] are taken as the title
      // and pages in column order.
      var inputs = Regex.Matches(page, "<input type=\"text\" value=\"[^\"]*\" name=\"(grid[^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
      // The Update link's postback target is read from its href, where the quotes render as &#39;;
      // posting that target with an empty argument acts as a click on Update.
      string update = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Update").Groups[1].Value;
      page = Post("Default.aspx", page, Fields("__EVENTTARGET", update, "__EVENTARGUMENT", "", inputs[0], "Dune Messiah", inputs[1], "256"));
      Assert.Equal(new[] { "Dune Messiah:256", "Emma:474" }, Rows(page));
      Assert.Equal("1", Unsaved(page));
      Assert.DoesNotContain("Dune Messiah", Stored());

      // the space with the unsaved change stays in the session for the next request (SessionStateMode IfDirty)
      page = Get("Default.aspx");
      Assert.Equal(new[] { "Dune Messiah:256", "Emma:474" }, Rows(page));
      Assert.Equal("1", Unsaved(page));

      // EcoSpaceManager.UpdateDatabase saves it
      page = Post("Default.aspx", page, Fields("save", "Save"));
      Assert.Equal("0", Unsaved(page));
      Assert.Contains("Dune Messiah", Stored());

      // Delete$1 removes the second row, Emma; the file keeps Emma until the following Save.
      page = Post("Default.aspx", page, Fields("__EVENTTARGET", "grid", "__EVENTARGUMENT", "Delete$1"));
      Assert.Equal(new[] { "Dune Messiah:256" }, Rows(page));
      page = Post("Default.aspx", page, Fields("save", "Save"));
      Assert.DoesNotContain("Emma", Stored());

      // the auto form lists the books by query string and links each by its external id
      page = Get("Book.aspx?Class=Book");
      // Only one book remains, so the first RootId link is its external id.
      string id = Regex.Match(page, "Book.aspx\\?RootId=([^\"&]+)\"").Groups[1].Value;
      Assert.NotEmpty(id);

      // the view model shows the book and applies an edit
      page = Get("Default.aspx?book=" + id);
      Assert.Contains("value=\"Dune Messiah\" name=\"bookView$Title\"", page);
      // Apply stores the edit without a separate Save, as the Stored check shows.
      page = Post("Default.aspx?book=" + id, page, Fields("bookView$Title", "Children of Dune", "bookView$Pages", "444", "apply", "Apply"));
      Assert.Equal(new[] { "Children of Dune:444" }, Rows(page));
      Assert.Contains("Children of Dune", Stored());

      // the auto form shows the object and submits an edit
      page = Get("Book.aspx?RootId=" + id);
      // The auto form's text inputs keyed by name, e.g. ecoPropTitle; an input without a maxlength
      // attribute does not match. Post adds the page's hidden fields to these.
      var form = Regex.Matches(page, "<input type=\"text\" value=\"([^\"]*)\" maxlength=\"\\d+\" name=\"(\\w+)\"").Cast<Match>().ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
      Assert.Equal("Children of Dune", form["ecoPropTitle"]);
      form["ecoPropTitle"] = "God Emperor of Dune";
      // The submit button is found by its value, and its generated name is posted as the click.
      form[Regex.Match(page, "<input type=\"submit\" name=\"(\\w+)\" value=\"Submit\"").Groups[1].Value] = "Submit";
      page = Post("Book.aspx?RootId=" + id, page, form);
      Assert.Contains("God Emperor of Dune", Stored());

      // GetImage answers the attribute's bytes
      var image = client.GetAsync("GetImage.aspx?id=WebFormsDemo.LibraryEcoSpace-" + id + "-Cover").Result;
      Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
      Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 }, image.Content.ReadAsByteArrayAsync().Result);
    }

    [Fact]
    public void AUserIsCreatedAndSignsInThroughTheMembershipProviderOfTheSite()
    {
      // CreateUserWizard: the provider of web.config (013's, over the site's LibraryEcoSpace) creates the user
      string page = Get("Login.aspx");
      // Wizard field names are nested as newUser$<step>$<name>; field reads page when it is
      // called, so it is only used before page is reassigned.
      Func<string, string> field = name => Regex.Match(page, "name=\"(newUser\\$[^\"]*\\$" + name + ")\"").Groups[1].Value;
      page = Post("Login.aspx", page, Fields(field("UserName"), "ann", field("Password"), "secret1", field("ConfirmPassword"), "secret1",
        field("Email"), "ann@example.org", field("StepNextButtonButton"), "Create User"));
      Assert.Contains("Your account has been successfully created.", page);
      // ASP_User appearing in the store shows that the provider saved the new user there.
      Assert.Contains("ASP_User", Stored());

      // Login, in a new browser: a wrong password is refused, the right one signs ann in
      var browser = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = client.BaseAddress };
      Func<string, string> signIn = password =>
      {
        string login = browser.GetStringAsync("Login.aspx").Result;
        // The same hidden-field harvest as Post, repeated here because Post always sends through
        // client.
        var form = Regex.Matches(login, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
          .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        form["login$UserName"] = "ann";
        form["login$Password"] = password;
        form["login$LoginButton"] = "Log In";
        return browser.PostAsync("Login.aspx", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
      };
      page = signIn("wrong");
      Assert.Contains("Your login attempt was not successful.", page);
      // A refused login leaves the signed-in name empty.
      Assert.Contains("Signed in as: </p>", page);
      Assert.Contains("Signed in as: <span id=\"who\">ann</span>", signIn("secret1"));

      // the provider's LINQ lookups (Where(..).Select(x => x): OCL-PS collect) over the site's XML file
      var space = new LibraryEcoSpace { PersistenceMapper = new PersistenceMapperXml { FileName = Path.Combine(site, "App_Data", "library.xml") } };
      space.Active = true;
      // A static setting, so it stays set for the rest of the test process.
      EcoMembershipProvider.PasswordHashKeyAsHexString = "0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF";
      var provider = (EcoMembershipProvider)ProvidersHelper.InstantiateProvider(ProviderTests.Entry, typeof(MembershipProvider));
      // The provider works on this space instead of one of its own.
      provider.InjectEcoSpaceFromOutSide(space);
      Assert.True(provider.ResetPasswordWithToken(provider.GeneratePasswordResetToken("ann"), "secret2"));
      Assert.True(provider.ValidateUser("ann", "secret2"));
      // CreateAccount returns the confirmation token; the user's TokenConfirmed flag is set before
      // ConfirmAccount checks that token.
      string confirmation = provider.CreateAccount("ann", "secret3", true);
      ASP_User.GetUserSharedWithCore(space, "ann", "/").TokenConfirmed = true;
      Assert.True(provider.ConfirmAccount("ann", confirmation));
    }

    LibraryEcoSpace ClientSpace(string password)
    {
      var space = new LibraryEcoSpace();
      space.PersistenceMapper = new PersistenceMapperWEBAPIClient { Uri = client.BaseAddress + "api/Persistence/", ServerUserName = "api", ServerPassword = password };
      return space;
    }

    [Fact]
    public void AnEcoSpaceFetchesAndSavesThroughTheSitesWebApiPersistence()
    {
      Get("Default.aspx"); // the site's first books
      var space = ClientSpace("api-secret");
      space.Active = true;
      var books = space.GetEcoService<IExtentService>().AllInstances<Book>();
      Assert.Equal(new[] { "Dune", "Emma" }, books.Select(b => b.Title).OrderBy(t => t).ToArray());
      Assert.Equal("Fiction", books.First().Shelf.Name);
      // The changed Emma and the new Ubik are sent through the site in one UpdateDatabase.
      books.First(b => b.Title == "Emma").Pages = 500;
      var ubik = new Book(space) { Title = "Ubik", Pages = 202 };
      space.UpdateDatabase();
      // The external id is read while the space is still active, for the image request below.
      string ubikId = space.GetEcoService<IExternalIdService>().IdForObject(ubik);
      space.Active = false;
      Assert.Contains("Ubik", Stored());
      // The site's own page now shows both the edit and the new book.
      Assert.Equal(new[] { "Dune:412", "Emma:500", "Ubik:202" }, Rows(Get("Default.aspx")));
      // its Cover was never set: GetImage answers 200 with no bytes
      var image = client.GetAsync("GetImage.aspx?id=WebFormsDemo.LibraryEcoSpace-" + ubikId + "-Cover").Result;
      Assert.Equal(HttpStatusCode.OK, image.StatusCode);
      Assert.Empty(image.Content.ReadAsByteArrayAsync().Result);

      var intruder = ClientSpace("wrong");
      // ThrowsAny accepts any exception type, whether activation or the first fetch fails.
      var e = Assert.ThrowsAny<Exception>(() =>
      {
        intruder.Active = true;
        intruder.GetEcoService<IExtentService>().AllInstances<Book>().ToList();
      });
      // refused with the controller's error status; its actions wrap VerifyAuthentication's
      // HttpResponseException once more, so the text is Web API's, not "Needs authentication"
      Assert.Contains("GenericSend Server returned", e.ToString());
    }
  }
}
