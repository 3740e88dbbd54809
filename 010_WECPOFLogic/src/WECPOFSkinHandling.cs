using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace WECPOFLogic
{
  /// <summary>
  /// The skins of a WECPOF environment: each .xaml file (a ResourceDictionary) in PathToStyles is
  /// a skin, offered in the styles menu; the applied skin is merged into the resources of the
  /// target element and is the environment's current style dictionary.
  /// </summary>
  public class WECPOFSkinHandling
  {
    private FrameworkElement _target;

    public WECPOFSkinHandling(WECPOFTabBased owner)
    {
      _target = owner;
    }

    /// <summary>The folder the skin files are read from.</summary>
    public string PathToStyles { get; set; }

    /// <summary>The skin applied last (or given by the owner of a modal environment).</summary>
    public ResourceDictionary CurrentStyleDict { get; set; }

    /// <summary>The element whose resources take the skin.</summary>
    public void ResourceDictionaryTargetForStyles(FrameworkElement target)
    {
      _target = target;
    }

    /// <summary>Loads the skin (a file name in PathToStyles, with or without .xaml) and puts it in place of the skin applied before.</summary>
    public void ApplySkin(string skinName)
    {
      string file = Path.Combine(PathToStyles ?? "", skinName.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase) ? skinName : skinName + ".xaml");
      ResourceDictionary skin;
      using (FileStream stream = File.OpenRead(file))
        skin = (ResourceDictionary)XamlReader.Load(stream);
      if (CurrentStyleDict != null)
        _target.Resources.MergedDictionaries.Remove(CurrentStyleDict);
      _target.Resources.MergedDictionaries.Add(skin);
      CurrentStyleDict = skin;
    }

    /// <summary>One menu item per skin file; choosing one applies it.</summary>
    public void BuildSkinsMenu(MenuItem changeSkinMenu)
    {
      if (string.IsNullOrEmpty(PathToStyles) || !Directory.Exists(PathToStyles))
        return;
      foreach (string file in Directory.GetFiles(PathToStyles, "*.xaml"))
      {
        string name = Path.GetFileNameWithoutExtension(file);
        MenuItem item = new MenuItem() { Header = name };
        item.Click += (s, e) => ApplySkin(name);
        changeSkinMenu.Items.Add(item);
      }
    }
  }
}
