using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Modlr.Logic
{
  /// <summary>
  /// Some useful stuff to use the Windows Registry for resolving install directories and default directories
  /// (Things that should be consistent for a windows machine)
  /// </summary>
  public static class EcoRegistry
  {
    /// <summary>
    /// The registry paths are built from this version, so changing it points lookups at a different
    /// key.
    /// </summary>
    const string EcoVersion = "7.2";
    const string Key = @"Software\RalleVex\Eco\" + EcoVersion;
    const string LoggedOnUserKey = @"Software\RalleVex\NorviRen\LoggedOnUser";
    const string wow64Key = @"Software\Wow6432Node\RalleVex\Eco\" + EcoVersion;


    //We stick with the odd Wow6432Node Keys, if we are 32 bit we keep flat, if we run on x64 we use the shaky redirect

    //Returns null if key does not exist
    public static RegistryKey GetEcoMachineKey()
    {
      // The flat key is tried first, then the Wow6432Node key; the caller must dispose the
      // returned key, which is null if neither exists.
      RegistryKey key = Registry.LocalMachine.OpenSubKey(Key);
      if (key == null)
        key = Registry.LocalMachine.OpenSubKey(wow64Key);
      return key;
    }

    public static RegistryKey GetEcoUserKey()
    {
      // CreateSubKey opens the key, creating it if absent.
      return Registry.CurrentUser.CreateSubKey(Key);
    }
    public static RegistryKey GetLoggedOnUserKey()
    {
      return Registry.CurrentUser.CreateSubKey(LoggedOnUserKey);
    }

    public static void EnsureWeHaveInstallDirRegKey(string bestknownpath)
    {
      UpdateEcoInstallDirGACSafe(bestknownpath);
    }

    public static string EcoInstallDir
    {
      get
      {
        // An empty string marks the directory as not yet resolved; it stays empty if the registry
        // lookup finds nothing, so resolution is retried on each access.
        if (m_EcoInstallDir == "")
        {
          UpdateEcoInstallDirGACSafe(typeof(EcoRegistry).Assembly.Location);
        }

        return m_EcoInstallDir;
      }
    }

    private static void UpdateEcoInstallDirGACSafe(string path)
    {
      // An assembly loaded from the GAC has no useful folder of its own, so the install dir comes
      // from the registry instead.
      if (path.Contains("GAC_MSIL"))
      {
        using (RegistryKey key = GetEcoMachineKey())
        {
          if (key != null)
          {
            object r = key.GetValue("InstallDir");
            if (r != null)
              m_EcoInstallDir = r.ToString();
          }
        }
      }
      else
      {
        // A file path ending in .dll or .exe is reduced to its folder; any other path is taken as
        // the folder itself.
        if ((path.ToLower().EndsWith(".dll") || path.ToLower().EndsWith(".exe")))
          m_EcoInstallDir = Path.GetDirectoryName(path);
        else
          m_EcoInstallDir = path;
      }
    }

    public static string EcoDesignDir
    {
      get
      {
        // "Design" is joined to EcoInstallDir as a subfolder, whether or not it ends in a path
        // separator.
        return Path.Combine(EcoInstallDir, "Design");
      }
    }

    private static string m_EcoInstallDir = "";
  }
}
