/*
 * Keeps the local servers model in an XML file under local application data and drives it from a
 * WPF panel. The constructor loads or creates the one root, binds grids to it and wires buttons to
 * the model's operations, and the static methods do the work of those operations. Downloads land
 * in zip files named by ZipFor, which both RefreshInstall here and the Azure zip deploy read, so a
 * download has to come before an install. Each LocalServer holds its running processes, and they
 * are stopped before any reinstall or restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Eco.Modlr.ModelEditor.LocalServers;
using Eco.Modlr.ModelEditor.Logic;
using Modlr.Logic;
using PackageLocalServers;
using ZipFile = Eco.Runtime.Zip.ZipFile;

namespace Eco.Modlr.ModelEditor
{
  /// <summary>
  /// The local servers window's content (LocalServersWin): the LocalServersES kept in an XML file
  /// under the user's local application data, its LocalServerRootSingleton (the Turnkey and server
  /// versions to download), the local servers and the Azure tenants in grids, and buttons for the
  /// model's operations. The static members are the bodies of those operations (LocalServer,
  /// LocalServerRootSingleton). Downloads go to the placeholder urls the model derives.
  /// </summary>
  public class LocalServersUC : UserControl
  {
    readonly LocalServersES _es;
    readonly DataGrid _servers;

    public static string LocalFolder
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NorviRenLocalServers"); }
    }

    public LocalServersUC()
    {
      // The folder must exist before SetFile points the space at a file inside it, since on a
      // first run nothing has been written there yet.
      Directory.CreateDirectory(LocalFolder);
      _es = new LocalServersES();
      _es.SetFile(Path.Combine(LocalFolder, "LocalServers.xml"));
      _es.Active = true;
      // Only the first root is used. When the store is empty, a new root is made in the space, and
      // it is written only when Save runs.
      var root = _es.Extents.AllInstances<LocalServerRootSingleton>().FirstOrDefault() ?? new LocalServerRootSingleton(_es);
      _servers = new DataGrid { ItemsSource = root.LocalServers, Height = 200 };
      var buttons = new WrapPanel();
      AddButton(buttons, "Add server", () => { var s = new LocalServer(_es) { Owner = root }; s.AssignInitialPorts(); });
      AddButton(buttons, "Download latest", root.DownloadLatest);
      AddButton(buttons, "Ensure dev certs", root.EnsureDevCerts);
      // The null-conditional calls make the per-server buttons do nothing when no row of the
      // servers grid is selected.
      AddButton(buttons, "Pick path", () => Selected()?.PickPathDialog());
      AddButton(buttons, "Refresh install", () => Selected()?.RefreshInstall());
      AddButton(buttons, "Start", () => Selected()?.StartServers());
      AddButton(buttons, "Use in cloud form", () => Selected()?.UseInCloudFormAndClose());
      AddButton(buttons, "Login to Azure", root.LoginToAzureFindTennants);
      AddButton(buttons, "Revert changes", root.RevertChanges);
      var panel = new StackPanel();
      panel.Children.Add(new DataGrid { ItemsSource = new[] { root }, Height = 60 });
      panel.Children.Add(buttons);
      panel.Children.Add(_servers);
      panel.Children.Add(new DataGrid { ItemsSource = root.AzureTennants, Height = 120 });
      Content = panel;
    }

    static void AddButton(Panel p, string text, Action a)
    {
      var b = new Button { Content = text, Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
      b.Click += (s, e) => a();
      p.Children.Add(b);
    }

    LocalServer Selected()
    {
      return _servers.SelectedItem as LocalServer;
    }

    /// <summary>Saves the servers to their file (LocalServersWin does it on close).</summary>
    public void Save()
    {
      // Nothing reaches the XML file until this runs, so edits made in the window are kept only if
      // it is called.
      _es.UpdateDatabase();
    }

    static string ZipFor(string url)
    {
      // Only the last segment of the url path is kept, so a url ending in /builds/Server.zip maps
      // to Server.zip in LocalFolder. Two urls with the same last segment share one file.
      return Path.Combine(LocalFolder, Path.GetFileName(new Uri(url).LocalPath));
    }

    /// <summary>Downloads the Turnkey and server builds of the root's versions, showing progress on the root.</summary>
    public static async void DownloadLatest(LocalServerRootSingleton root)
    {
      // Captured before the first await, so progress callbacks raised off the UI thread set the
      // root's properties through the UI dispatcher.
      var dispatcher = Dispatcher.CurrentDispatcher;
      try
      {
        Directory.CreateDirectory(LocalFolder);
        await Download(root.TurnkeyVersionUrl, p => dispatcher.BeginInvoke(new Action(() => root.ProgressTurnkey = p)));
        // The server download starts only after the Turnkey one completes, and CurrentOperation is
        // set only when both succeed. Any failure skips the rest.
        await Download(root.ServerVersionUrl, p => dispatcher.BeginInvoke(new Action(() => root.ProgressServer = p)));
        root.CurrentOperation = "Downloaded";
      }
      catch (Exception ex)
      {
        MessageBox.Show("Download failed: " + ex.Message);
      }
    }

    static Task Download(string url, Action<int> progress)
    {
      var client = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
      var d = new HttpClientDownloadWithProgress(client, url, ZipFor(url));
      // A null percent reports 0, and the cast truncates, so 57.9 shows as 57.
      d.ProgressChanged += (total, read, percent) => progress((int)(percent ?? 0));
      return d.StartDownload();
    }

    /// <summary>Trusts the ASP.NET Core development certificate the local servers use for https.</summary>
    public static void EnsureDevCerts()
    {
      try
      {
        // This is not waited on, so only a failure to launch dotnet is reported, not the outcome
        // of the trust command.
        Process.Start(new ProcessStartInfo("dotnet", "dev-certs https --trust") { UseShellExecute = false });
      }
      catch (Exception ex)
      {
        MessageBox.Show("Could not run dotnet dev-certs: " + ex.Message);
      }
    }

    public static void PickPathDialog(LocalServer server)
    {
      var dlg = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = server.FilePath ?? "" };
      if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        return;
      server.FilePath = dlg.SelectedPath;
      // The name defaults to the chosen folder's last segment, so C:\Servers\Dev names it Dev.
      // NameWhenCreated is set once and then kept.
      if (string.IsNullOrEmpty(server.Name))
        server.Name = Path.GetFileName(dlg.SelectedPath);
      if (string.IsNullOrEmpty(server.NameWhenCreated))
        server.NameWhenCreated = server.Name;
    }

    /// <summary>Unzips the downloaded Turnkey and server builds into the server's folder.</summary>
    public static void RefreshInstall(LocalServer server)
    {
      if (string.IsNullOrEmpty(server.FilePath))
        PickPathDialog(server);
      if (string.IsNullOrEmpty(server.FilePath))
        return;
      var root = server.Owner;
      string turnkeyZip = ZipFor(root.TurnkeyVersionUrl), serverZip = ZipFor(root.ServerVersionUrl);
      if (!File.Exists(turnkeyZip) || !File.Exists(serverZip))
      {
        MessageBox.Show("Download the latest versions first");
        return;
      }
      // Running server processes are killed first so the extraction can overwrite the executables
      // and libraries they hold open.
      StopServers(server);
      using (var z = ZipFile.Read(turnkeyZip))
        z.ExtractAll(Path.Combine(server.FilePath, "Turnkey"), true);
      using (var z = ZipFile.Read(serverZip))
        z.ExtractAll(Path.Combine(server.FilePath, "Server"), true);
      // The versions are recorded only after both archives extract without throwing, so an
      // extraction error leaves the previous version numbers.
      server.TurnkeyVersion = root.TurnkeyVersion;
      server.ServerVersion = root.ServerVersion;
    }

    static void StopServers(LocalServer server)
    {
      foreach (var p in new[] { server.NetCoreProcessForServerMemory, server.NetCoreProcessForTurnkeyMemory })
        try { if (p != null && !p.HasExited) p.Kill(); } catch { }
      server.NetCoreProcessForServerMemory = null;
      server.NetCoreProcessForTurnkeyMemory = null;
    }

    /// <summary>Starts the installed server and Turnkey on the server's ports (restarting running ones).</summary>
    public static void StartServers(LocalServer server)
    {
      // Ports are assigned only when either one is missing, so a server keeps its ports across
      // restarts.
      if (server.PortServer == null || server.PortTurnkey == null)
        server.AssignInitialPorts();
      StopServers(server);
      try
      {
        server.NetCoreProcessForServerMemory = StartExe(Path.Combine(server.FilePath, "Server"), null, server.PortServer.Value);
        server.NetCoreProcessForTurnkeyMemory = StartExe(Path.Combine(server.FilePath, "Turnkey"), "StreaminAppCoreWebApp.exe", server.PortTurnkey.Value);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Failed to start the local servers. Are they installed?\r\n" + ex.Message);
      }
    }

    static Process StartExe(string folder, string exe, int port)
    {
      // Without a name, the first .exe the folder lists is started. An empty or missing folder
      // throws, and StartServers reports that as not installed.
      string file = exe != null ? Path.Combine(folder, exe) : Directory.GetFiles(folder, "*.exe").First();
      return Process.Start(new ProcessStartInfo(file, " -port=" + port + " -nohttps -host=localhost") { WorkingDirectory = folder });
    }

    /// <summary>Points the cloud connection at this local server and closes the local servers window.</summary>
    public static void UseInCloudFormAndClose(LocalServer server)
    {
      ModlrLogic.UpdateCloudFormServer("http://localhost:" + server.PortServer + "/__NorviRenServer", "a", "");
      LocalServersWin.PleaseCloseIfOpen();
    }
  }
}
