/*
 * Locates the registry keys and install folders. The per-user key is created on demand, and the
 * machine key falls back to the Wow6432Node path. The install folder comes from the assembly
 * location, from the machine key, or from a forced value.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
namespace Eco.Handles.Design
{
  public static class EcoRegistry
  {
    const string EcoVersion = "7.2";
    const string Key = @"Software\RalleVex\Eco\" + EcoVersion;
    const string wow64Key = @"Software\Wow6432Node\RalleVex\Eco\" + EcoVersion;

    static string m_EcoInstallDir="";
    static bool m_EcoInstallDirForced;
    
    /// <summary>
    /// Returns null when neither path exists. The caller disposes the key it gets.
    /// </summary>
    public static RegistryKey GetEcoMachineKey()
    {
      RegistryKey result = Registry.LocalMachine.OpenSubKey(Key);
      if (result == null)
        result = Registry.LocalMachine.OpenSubKey(wow64Key);
      
      return result;
    }

    /// <summary>
    /// CreateSubKey opens the key, or creates it if absent, for writing.
    /// </summary>
    public static RegistryKey GetEcoUserKey()
    {
      return Registry.CurrentUser.CreateSubKey(Key);
    }

    /// <summary>
    /// Recomputed on every read unless forced. When the registry lacks InstallDir, the value from
    /// the previous read is returned, starting with "".
    /// </summary>
    static public string EcoInstallDir 
    {
      get
      {
        if (m_EcoInstallDirForced)
          return m_EcoInstallDir;
        string handlesPath=Assembly.GetAssembly(typeof(EcoRegistry)).Location;
        // An assembly loaded from the GAC has no install folder beside it, so the machine registry
        // key is read instead.
        if (handlesPath.Contains("GAC_MSIL"))
        {
          using (RegistryKey key=GetEcoMachineKey())
	        {
            if (key!=null)
            {
              object resultRegistry=key.GetValue("InstallDir");
              if (resultRegistry!=null)
                m_EcoInstallDir=resultRegistry.ToString();
            }
	        }
        } 
        else
        {
          m_EcoInstallDir=Path.GetDirectoryName(handlesPath);
        }
        return m_EcoInstallDir;
      }
    }
    static public string EcoDesignDir
    {
      get
      {
        // Path.Combine adds a separator when InstallDir does not end in one;
        // Path.GetDirectoryName never returns one.
        return Path.Combine(EcoInstallDir, @"Design");
      }
    }
    static public void ForceEcoInstallDirFromSomeoneThatKnowsBetter(string ecoInstallDir)
    {
      // Once forced, EcoInstallDir returns this value instead of recomputing it.
      m_EcoInstallDir=ecoInstallDir;
      m_EcoInstallDirForced=true;
    }
  }
}
