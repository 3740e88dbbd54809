/*
 * Stores string settings as keyandvalue elements under a configs root in two XML documents: an
 * app-wide one in the local application data Modlr folder, and a model-specific one saved as
 * modlr.config beside the file ModlrLogic reports as loaded. Reads and writes go through
 * EnsureSettingsLoaded, which loads each document lazily and drops the model document when the
 * loaded file's folder changes. Reads prefer the model document and fall back to the app-wide one,
 * and missing keys are created empty. Window placement is kept as four app-wide integer keys, and
 * changes stay in memory until SaveSettings writes them out.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Modlr.Logic
{
  public class ModlrSettings
  {    
    static string _configfile;
    static XDocument _config;
    static string _configfileApp;
    static XDocument _configApp;

    /// <summary>
    /// Reads both the app-wide value and the value for the loaded model, and returns the model one
    /// unless it is empty; each lookup also adds an empty entry when its key is absent.
    /// </summary>
    public static string GetSetting (string key)
    {
      var r1 = GetSetting(key,false);
      var r2 = GetSetting(key, true);
      if (string.IsNullOrEmpty(r2))
        return r1;
      return r2;
    }

    public static string GetSettingModelSpecific(string key)      
    {
      return GetSetting(key, true);
    }

    /// <summary>
    /// Empty or non-numeric text, including a freshly created empty entry, gives null.
    /// </summary>
    public static int? GetSetting_Int(string key, bool local)
    {
      string s = GetSetting(key, local);
      if (int.TryParse(s, out int i) )
        return i;
      return null;
    }

    public static void GetSetting_Window (string key, Window win)
    {
      var left = GetSetting_Int(key + "_Left", false);
      var top = GetSetting_Int(key + "_Top", false);
      var width = GetSetting_Int(key + "_Width", false);
      var height = GetSetting_Int(key + "_Height", false);

      // A restore happens only when all four keys parse and the saved size is larger than 100 by
      // 100, so a missing or tiny saved window keeps its own size and position.
      if (left.HasValue && top.HasValue && width.HasValue && height.HasValue)
        if (width.Value > 100 && height.Value > 100)
        {
          EnsureBounds(ref left, ref top, ref width, ref height);
          // The lambda captures the clamped values and applies them later through the current
          // thread's dispatcher queue, not at once.
          Dispatcher.CurrentDispatcher.InvokeAsync(() =>
          {
            win.Left = left.Value;
            win.Top = top.Value;
            win.Width = width.Value;
            win.Height = height.Value;
          });
        }     
    }
    public static void GetSetting_Window(string key, System.Windows.Forms.Form form)
    {
      var left = GetSetting_Int(key + "_Left", false);
      var top = GetSetting_Int(key + "_Top", false);
      var width = GetSetting_Int(key + "_Width", false);
      var height = GetSetting_Int(key + "_Height", false);

      if (left.HasValue && top.HasValue && width.HasValue && height.HasValue)
        if (width.Value>100 && height.Value > 100)
        {                    
          EnsureBounds(ref left, ref top, ref width, ref height);
          Dispatcher.CurrentDispatcher.InvokeAsync(() =>
          {
            form.Left = left.Value;
            form.Top = top.Value;
            form.Width = width.Value;
            form.Height = height.Value;
          });
        }      
    }

    /// <summary>
    /// Clamps a saved rectangle to the working area of the screen that contains, or is nearest to,
    /// its top-left corner. It shrinks the size first, then moves negative coordinates to zero,
    /// then shifts the window back so its right and bottom edges stay inside. For a working area at
    /// X 0 with width 1920, left 1800 and width 400 becomes left 1520.
    /// </summary>
    private static void EnsureBounds(ref int? left, ref int? top, ref int? width, ref int? height)
    {
      var scn = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(left.Value, top.Value));
      if (scn==null)
        scn= System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(0, 0));

      if (scn != null)
      {
        if (scn.WorkingArea.Width < width.Value)
          width = scn.WorkingArea.Width;
        if (scn.WorkingArea.Height < height.Value)
          height = scn.WorkingArea.Height;
        if (left.Value < 0)
          left = 0;
        if (top.Value < 0)
          top = 0;
        if (left.Value + width.Value > scn.WorkingArea.X + scn.WorkingArea.Width)
          left = scn.WorkingArea.X + scn.WorkingArea.Width - width.Value;
        if (top.Value + height.Value > scn.WorkingArea.Y + scn.WorkingArea.Height)
          top = scn.WorkingArea.Y + scn.WorkingArea.Height - height.Value;
      }
      else
      {
      }

    }

    static string GetSetting(string key,bool local)
    {
      EnsureSettingsLoaded();
      XDocument conf;
      if (local)
      {
        var file = ModlrLogic.GetLoadedFile() ;
        // Model-specific keys get the loaded file name and a dash in front, so settings for
        // different models can share one modlr.config.
        key = file + "-" + key;
        conf = _config;
      }
      else
        conf = _configApp;
      
      var setting = (from x in conf.Element("configs").Descendants().Cast<XElement>()
                     where x.Attribute("key").Value == key
                     select x);

      // A missing key is added with an empty value, which the next save writes out, and an empty
      // string is returned.
      if (setting.Count() == 0)
      {
        SetSetting(key, "",conf);
        return "";
      }

      return setting.First().Value;
      
    }

    static void EnsureSettingsLoaded ()
    {
      // The cached model document is dropped when it has no file path or when its folder differs
      // from the loaded file's folder. With no model loaded the path stays empty, so the document
      // is rebuilt empty on every call.
      if (_config != null)
      if (_configfile == "" || Path.GetDirectoryName(_configfile) != ModlrLogic.GetLoadedFilePath())
      {
        _configfile = "";
        _config = null;
      }

      if (_config == null)
      {
        _configfile = "";
        if (ModlrLogic.GetLoadedFilePath() != "")
        {
          _configfile = ModlrLogic.GetLoadedFilePath() + "\\modlr.config";
          if (File.Exists(_configfile))
          {
            try
            {
              _config = XDocument.Load(_configfile);
              // A file that parses but lacks a configs root is discarded and replaced by an empty
              // document below, and a file that fails to parse is replaced at once. In both cases
              // the next save overwrites the file's content.
              if (_config.Element("configs") == null)
                _config = null;
            }
            catch
            {
              _config = XDocument.Parse("<configs></configs>");
            }
          }
        }

        if (_config == null)
          _config = XDocument.Parse("<configs></configs>");
      }


      if (_configApp == null)
      {
        _configfileApp = "";
        _configfileApp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/Modlr/modlr.config";
        // Creating the Modlr folder here lets SaveSettings write the app-wide file without
        // checking for the folder first.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/Modlr");
        if (File.Exists(_configfileApp))
        {
          try
          {
            _configApp = XDocument.Load(_configfileApp);
            if (_configApp.Element("configs") == null)
              _configApp = null;
          }
          catch
          {
            _configApp = XDocument.Parse("<configs></configs>");
          }
        }

        if (_configApp == null)
          _configApp = XDocument.Parse("<configs></configs>");
      }

    }

    public static void SetSettingAppWide (string key, string value)
    {
      EnsureSettingsLoaded();
      SetSetting(key, value,_configApp);
    }

    public static void SetSettingAppWide_Int(string key, int value)
    {
      EnsureSettingsLoaded();
      SetSetting(key, value.ToString(), _configApp);
    }

    /// <summary>
    /// WPF coordinates are doubles and are truncated to int, and the four values are written to
    /// disk right away.
    /// </summary>
    public static void SetSettingAppWide_Window(string key, Window form)
    {      
      SetSettingAppWide_Int(key+"_Left", (int)form.Left);
      SetSettingAppWide_Int(key + "_Top", (int)form.Top);
      SetSettingAppWide_Int(key + "_Width", (int)form.Width);
      SetSettingAppWide_Int(key + "_Height", (int)form.Height);
      SaveSettings();
    }

    public static void SetSettingAppWide_Window(string key, System.Windows.Forms.Form form)
    {
      SetSettingAppWide_Int(key + "_Left", form.Left);
      SetSettingAppWide_Int(key + "_Top", form.Top);
      SetSettingAppWide_Int(key + "_Width", form.Width);
      SetSettingAppWide_Int(key + "_Height", form.Height);
      SaveSettings();
    }


    public static void SetSettingModelSpecific (string key, string value)
    {
      var file = ModlrLogic.GetLoadedFile();
      SetSetting(file + "-" + key, value,_config);
    }



    static void SetSetting(string key,string value,XDocument conf)
    {
      EnsureSettingsLoaded();
      var setting = (from x in conf.Element("configs").Descendants()
                     where x.Attribute("key").Value == key
                     select x);

      if (setting.Count()==0)
      {
        var s = new XElement("keyandvalue");
        s.Add(new XAttribute("key", key));
        conf.Element("configs").Add(s);
        s.Value = value;
      }
      // The query is deferred, so it runs again here and finds the element just added. For a new
      // key this repeats the assignment, and for an existing key only the first match is updated.
      setting.First().Value = value;
    }

    /// <summary>
    /// Each document is written only when it has a file path, and write errors are swallowed, so
    /// after a failed save the values exist only in memory.
    /// </summary>
    public static void SaveSettings ()
    {
      EnsureSettingsLoaded();
      if (_configfile != "")
      if (_config!=null)
      {
        try
        {
          _config.Save(_configfile);
        }
        catch
        {
        }
      }
      if (_configfileApp != "")
      if (_configApp != null)
      {
        try
        {
          _configApp.Save(_configfileApp);
        }
        catch
        {
        }
      }
    }

  }
}
