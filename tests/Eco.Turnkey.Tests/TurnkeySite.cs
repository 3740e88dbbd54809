using System;
using System.IO;
using System.Linq;
using Eco.Services;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using ObjectSpaceDemo;
using Xunit;

// The client's app object is a process-wide singleton.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eco.Turnkey.Tests
{
  /// <summary>
  /// The example site (examples/WebApp, with its TurnkeyController and ClientPushHub) on a Kestrel
  /// port of 127.0.0.1, with its SQLite file in a fresh temp folder.
  /// </summary>
  public sealed class TurnkeySite : IDisposable
  {
    public readonly WebApplicationFactory<Program> Factory;
    public readonly Uri BaseAddress;
    readonly string folder = Path.Combine(Path.GetTempPath(), "EcoTurnkeyTests-" + Guid.NewGuid().ToString("N"));

    public TurnkeySite()
    {
      Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
      {
        b.UseSetting("WebApp:Database", Path.Combine(folder, "site.db"));
        b.UseSetting("urls", "http://127.0.0.1:0");
      });
      Factory.UseKestrel(0);
      Factory.StartServer();
      BaseAddress = Factory.ClientOptions.BaseAddress;
    }

    /// <summary>Reads the saved objects with a fresh EcoSpace of the site.</summary>
    public T Saved<T>(Func<WebApp.WebAppEcoSpace, T> read)
    {
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      try
      {
        return read(space);
      }
      finally
      {
        space.Active = false;
      }
    }

    public string NewPerson(string name, params string[] plates)
    {
      return Saved(space =>
      {
        var p = new Person(space) { Name = name };
        foreach (var plate in plates)
          new Car(space) { Plate = plate, Owner = p };
        space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
        return space.ExternalIds.IdForObject(p);
      });
    }

    public void Dispose()
    {
      Factory.Dispose();
      System.Data.SQLite.SQLiteConnection.ClearAllPools();
      try { Directory.Delete(folder, true); } catch (IOException) { }
    }
  }

  [CollectionDefinition("turnkey")]
  public class TurnkeyCollection : ICollectionFixture<TurnkeySite> { }
}
