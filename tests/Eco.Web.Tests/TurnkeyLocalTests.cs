/*
 * Checks that the Turnkey client's local model space is one shared instance, and that its HTTP
 * client service hands back the installed HttpClient with the session key "portalturnkey". It also
 * checks that cookies written through TurnkeyConnectStuff are saved to TurnkeyLocalModel.xml and
 * read back by a fresh space. The constructor points XDG_DATA_HOME at a new temp directory so the
 * file lands there, and Dispose removes the directory.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Formatters.Binary;
using Eco.Services;
using TurnkeyConnectStuffNS;
using TurnkeyLocalModel;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>019: the local store of a Turnkey client, its portal HttpClient and the cookies it keeps.</summary>
  public class TurnkeyLocalTests : IDisposable
  {
    readonly string directory = Path.Combine(Path.GetTempPath(), "turnkeylocal-" + Guid.NewGuid().ToString("N"));

    public TurnkeyLocalTests()
    {
      // the store's file lies in the local application data folder, which Mono takes from XDG_DATA_HOME
      Directory.CreateDirectory(directory);
      // This has to be set before the test's first TurnkeyConnectStuff call, which is where the
      // store's path is worked out.
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", directory);
    }

    public void Dispose()
    {
      try { Directory.Delete(directory, true); } catch (IOException) { }
    }

    [Fact]
    public void TheStoreKeepsThePortalCookiesAcrossRuns()
    {
      var client = new HttpClient();
      TurnkeyConnectStuff.InstallHttpClientToUseInCommunicationWithPortal(client);
      TurnkeyLocalModelEcoSpace space = TurnkeyConnectStuff.GetTurnkeyLocalModelEcoSpace();
      Assert.Same(space, TurnkeyConnectStuff.GetTurnkeyLocalModelEcoSpace());
      object untyped;
      string sessionKey;
      space.GetEcoService<IContextFullHttpClientService>().RequestHttpClient("https://portal.example/", "u", "p", out untyped, out sessionKey);
      Assert.Same(client, untyped);
      Assert.Equal("portalturnkey", sessionKey);

      var jar = new CookieContainer();
      jar.Add(new Cookie("session", "abc123", "/", "portal.example"));
      // WriteCookies followed by SaveTurnkeyLocales is what produces the file checked next.
      TurnkeyConnectStuff.WriteCookies(jar);
      TurnkeyConnectStuff.SaveTurnkeyLocales();
      Assert.True(File.Exists(Path.Combine(directory, "TurnkeyLocalModel.xml")));

      var next = new TurnkeyLocalModelEcoSpace();
      next.Active = true;
      var saved = next.Ocl.Evaluate("TurnkeyLocalSingleton.oclSingleton").GetValue<TurnkeyLocalSingleton>().SavedCookie;
      // SavedCookie holds the container as BinaryFormatter output in base64; decoding reverses
      // that, and GetCookies matches the cookie by its domain portal.example and path /.
      var read = (CookieContainer)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(saved)));
      Assert.Equal("abc123", read.GetCookies(new Uri("http://portal.example/"))["session"].Value);
    }
  }
}
