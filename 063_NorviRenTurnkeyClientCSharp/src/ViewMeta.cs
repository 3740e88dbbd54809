/*
 * Keeps a view's name and XML document and reads two layout flags from attributes on the root
 * element: HideSidebar and HideMenubar are true only when the attribute text equals "true"
 * ignoring case, and false when it is missing or there is no root.
 */
using System;
using System.Xml.Linq;

namespace NorviRen.Turnkey.ClientCSharp
{
  public class ViewMeta
  {
    public XDocument Doc { get; private set; }
    public string Name { get; private set; }
    public bool HideSidebar { get; private set; }
    public bool HideMenubar { get; private set; }
      
    public ViewMeta(string name, XDocument doc)
    {
      Doc = doc;
      Name = name;
      //parse the doc
      if (Doc != null && Doc.Root != null)
      {
        HideSidebar = GetTaggedValue("HideSidebar", "false").ToLower() == "true";
        HideMenubar = GetTaggedValue("HideMenubar", "false").ToLower() == "true";
      }
    }

    private string GetTaggedValue(string attrib, string defval)
    {
      var tempAttr = Doc?.Root?.Attribute(attrib);
      if (tempAttr != null) return tempAttr.Value;
      else
        return defval;
    }
  }
}
