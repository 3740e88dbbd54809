using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows;
using Eco.ObjectRepresentation;
using Newtonsoft.Json.Linq;
using PackageLocalServers;

namespace Eco.Modlr.ModelEditor
{
  /// <summary>
  /// The Azure operations of the local servers model (LocalServerRootSingleton, AzureApp), done
  /// through the Azure CLI at the root's AzureCliPath ("az" when empty): sign in and list the
  /// tenants, create an app in its service plan and read its deployment credentials, deploy the
  /// downloaded server build by zip deploy, and stop, start or restart the app.
  /// </summary>
  public static class AzureUC
  {
    static string RunAz(LocalServerRootSingleton root, string arguments)
    {
      var cli = string.IsNullOrEmpty(root?.AzureCliPath) ? "az" : root.AzureCliPath;
      var psi = new ProcessStartInfo(cli, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
      using (var p = Process.Start(psi))
      {
        string output = p.StandardOutput.ReadToEnd();
        string error = p.StandardError.ReadToEnd();
        p.WaitForExit();
        if (p.ExitCode != 0)
          throw new InvalidOperationException("az " + arguments + ":\r\n" + error);
        return output;
      }
    }

    static LocalServerRootSingleton RootOf(AzureApp app)
    {
      return app.AzureAppServicePlan?.AzureTennant?.LocalServerRootSingleton;
    }

    static string AppArgs(AzureApp app)
    {
      var plan = app.AzureAppServicePlan;
      return " --name " + app.Name + " --resource-group " + plan.AzureResourceGroupEffective + " --subscription " + (app.SubscriptionId ?? plan.SubscriptionId);
    }

    /// <summary>Signs in and adds the tenants of the account's subscriptions that the root does not have yet.</summary>
    public static void LoginToAzureFindTennants(LocalServerRootSingleton root)
    {
      try
      {
        foreach (var subscription in JArray.Parse(RunAz(root, "login --output json")))
        {
          string tenantId = (string)subscription["tenantId"];
          if (root.AzureTennants.Any(t => t.TennantId == tenantId))
            continue;
          root.AzureTennants.Add(new AzureTennant(root.ServiceProvider()) { TennantId = tenantId, Name = (string)subscription["name"] });
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>Creates the app (its resource group and plan first) and reads its ftp and zip deploy credentials.</summary>
    public static void EnsureAzureSlot(AzureApp app)
    {
      var plan = app.AzureAppServicePlan;
      var root = RootOf(app);
      try
      {
        string rg = plan.AzureResourceGroupEffective, sub = " --subscription " + (app.SubscriptionId ?? plan.SubscriptionId);
        RunAz(root, "group create --name " + rg + " --location " + plan.Location + sub);
        RunAz(root, "appservice plan create --name " + plan.Name + " --resource-group " + rg + " --location " + plan.Location + " --sku " + plan.TierInfo + sub);
        RunAz(root, "webapp create --plan " + plan.Name + AppArgs(app));
        foreach (var profile in JArray.Parse(RunAz(root, "webapp deployment list-publishing-profiles --output json" + AppArgs(app))))
        {
          string method = (string)profile["publishMethod"];
          if (method == "FTP")
          {
            app.FtpAddress = (string)profile["publishUrl"];
            app.FtpUser = (string)profile["userName"];
            app.FtpPwd = (string)profile["userPWD"];
          }
          else if (method == "MSDeploy")
          {
            app.ZipDeployAddress = "https://" + ((string)profile["publishUrl"]).Split(':')[0] + "/api/zipdeploy";
            app.ZipDeployUser = (string)profile["userName"];
            app.ZipDeployPwd = (string)profile["userPWD"];
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>Deploys the downloaded server build to the app by zip deploy.</summary>
    public static async void RefreshInstall(AzureApp app)
    {
      var root = RootOf(app);
      string zip = Path.Combine(LocalServersUC.LocalFolder, Path.GetFileName(new Uri(root.ServerVersionUrl).LocalPath));
      if (!File.Exists(zip))
      {
        MessageBox.Show("Download the latest versions first");
        return;
      }
      try
      {
        using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(10) })
        {
          client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(app.ZipDeployUser + ":" + app.ZipDeployPwd)));
          var content = new ByteArrayContent(File.ReadAllBytes(zip));
          content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
          var response = await client.PostAsync(app.ZipDeployAddress, content);
          app.LastKnownStatus = response.IsSuccessStatusCode ? "Deployed " + root.ServerVersion : "Deploy failed: " + response.StatusCode;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>Stops, starts or restarts the app as asked, then reads its state into LastKnownStatus.</summary>
    public static void UpdateStatus(AzureApp app, bool stop, bool start, bool restart)
    {
      var root = RootOf(app);
      try
      {
        if (stop)
          RunAz(root, "webapp stop" + AppArgs(app));
        if (start)
          RunAz(root, "webapp start" + AppArgs(app));
        if (restart)
          RunAz(root, "webapp restart" + AppArgs(app));
        app.LastKnownStatus = RunAz(root, "webapp show --query state --output tsv" + AppArgs(app)).Trim();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }
  }
}
