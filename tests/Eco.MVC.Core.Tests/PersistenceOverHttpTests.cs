/*
 * Runs WebAppEcoSpace instances whose persistence mapper talks over HTTP to the shared test site's
 * api/Persistence/ endpoint as user "api". One test reads a seeded person, saves a new one and
 * finds it on the site's index page. Another shows that one client's save reaches a second client
 * once it calls RetrieveChanges and ApplyAllChanges. The last shows that a wrong password fails.
 */
using System;
using System.Linq;
using Eco.Services;
using NorviRen.WebApi.Client;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>An EcoSpace whose mapper is PersistenceMapperWEBAPIClient, against the site's persistence controller (014).</summary>
  [Collection("site")]
  public class PersistenceOverHttpTests
  {
    readonly SiteFixture site;
    public PersistenceOverHttpTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Each call returns a fresh, inactive space with the mapper already set, so callers only
    /// switch Active on; the URI is built relative to the site's base address.
    /// </summary>
    WebApp.WebAppEcoSpace ClientSpace(string password)
    {
      var space = new WebApp.WebAppEcoSpace();
      space.PersistenceMapper = new PersistenceMapperWEBAPIClient { Uri = new Uri(site.BaseAddress, "api/Persistence/").ToString(), ServerUserName = "api", ServerPassword = password };
      return space;
    }

    [Fact]
    public void ObjectsAreFetchedAndSavedOverHttp()
    {
      var client = ClientSpace("api-secret");
      client.Active = true;
      Person ann = client.GetEcoService<IExtentService>().AllInstances<Person>().First(p => p.Name == "Ann");
      Assert.Contains(ann.Cars, c => c.Plate == "AB-123");
      new Person(client) { Name = "Hugo" };
      // Only the dirty objects, here the new Hugo, are sent to the server in this single update.
      client.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(client.GetEcoService<IDirtyListService>().AllDirtyObjects());
      client.Active = false;

      Assert.NotEqual("", site.PersonId(site.Browser(), "Hugo")); // the site's own SQLite file has it
    }

    [Fact]
    public void AClientSeesAnotherClientsSaveAfterRetrieveChanges()
    {
      string id = site.NewPerson("Sync");
      var first = ClientSpace("api-secret");
      var second = ClientSpace("api-secret");
      first.Active = true;
      second.Active = true;
      // Both clients resolve the same external id, so each holds its own copy of the one stored
      // person.
      var seen = (Person)first.ExternalIds.ObjectForId(id).AsObject;
      Assert.Equal("Sync", seen.Name);
      var changed = (Person)second.ExternalIds.ObjectForId(id).AsObject;
      changed.Name = "Synced";
      second.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(second.GetEcoService<IDirtyListService>().AllDirtyObjects());

      first.GetEcoService<IPersistenceService>().RetrieveChanges(); // the server's SyncHandler reports the change
      // The assertion below needs both steps: RetrieveChanges fetches the reported change, and
      // ApplyAllChanges writes it into the first client's cached Person.
      first.GetEcoService<IPersistenceService>().ApplyAllChanges();
      Assert.Equal("Synced", seen.Name);
      first.Active = false;
      second.Active = false;
    }

    [Fact]
    public void AWrongLoginIsRefused()
    {
      var client = ClientSpace("wrong");
      // The failure may come at activation or at the first fetch, so both steps sit inside the
      // lambda and any exception type is accepted. The text is matched against e.ToString(), which
      // includes inner exceptions.
      var e = Assert.ThrowsAny<Exception>(() =>
      {
        client.Active = true;
        client.GetEcoService<IExtentService>().AllInstances<Person>().ToList();
      });
      Assert.Contains("Needs authentication", e.ToString());
    }
  }
}
