/*
 * Reads each Tag/Value pair nested under the element's TaggedValue child into a new tagged-value
 * collection; without that child the collection comes back empty.
 */
using System.Xml.Linq;
using Eco.UmlRt.Impl;

namespace Eco.ViewModel.Runtime
{
  public class ViewModelParseHelper
  {
    public static TaggedValueCollectionImpl TaggedValueParse(XElement el)
    {
      var res = new TaggedValueCollectionImpl();
      var tv = el.Element("TaggedValue");
      if (tv != null)
        foreach (var xTag in tv.Elements("TaggedValue"))
        {
          res.Add(xTag.Attribute("Tag").Value, xTag.Attribute("Value").Value);
        }
      return res;
    }
  }
}
