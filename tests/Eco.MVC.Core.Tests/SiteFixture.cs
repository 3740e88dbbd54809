using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>
  /// The example site (examples/WebApp) on a Kestrel port of 127.0.0.1, with its SQLite file in a
  /// fresh temp folder; shared by all tests (its mapper provider is one per process).
  /// </summary>
  public sealed class SiteFixture : IDisposable
  {
    public readonly WebApplicationFactory<Program> Factory;
    public readonly Uri BaseAddress;
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "EcoMvcCoreTests-" + Guid.NewGuid().ToString("N"));

    public SiteFixture()
    {
      Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
      {
        b.UseSetting("WebApp:Database", Path.Combine(Folder, "site.db"));
        b.UseSetting("urls", "http://127.0.0.1:0");
      });
      Factory.UseKestrel(0);
      Factory.StartServer();
      BaseAddress = Factory.ClientOptions.BaseAddress;
    }

    /// <summary>A browser: its own cookies, redirects not followed.</summary>
    public HttpClient Browser()
    {
      return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = BaseAddress };
    }

    /// <summary>The external id of the first person named <paramref name="name"/> (from the index page).</summary>
    public string PersonId(HttpClient browser, string name)
    {
      string index = browser.GetStringAsync("/").Result;
      return Regex.Match(index, "PersonView/([^\"]+)\">" + name + "<").Groups[1].Value;
    }

    /// <summary>A person saved by the site's own EcoSpace; its external id.</summary>
    public string NewPerson(string name)
    {
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      var person = new ObjectSpaceDemo.Person(space) { Name = name };
      space.GetEcoService<Eco.Services.IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
      string id = space.ExternalIds.IdForObject(person);
      space.Active = false;
      return id;
    }

    public void Dispose()
    {
      Factory.Dispose();
      System.Data.SQLite.SQLiteConnection.ClearAllPools();
      try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
  }

  [CollectionDefinition("site")]
  public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
