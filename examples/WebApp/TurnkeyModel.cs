// A class with bytes, for the Turnkey views (examples/WebApp/*.spans): an Attachment has a Title
// and Data (an image, a file, or the OpenDocument template of its report).
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace WebApp
{
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Attachment))]
  public abstract class TurnkeyPackage
  {
  }

  [UmlElement]
  public class Attachment : DemoObject
  {
    public Attachment(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Attachment(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Title
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Title"); }
    }

    [UmlElement(Index = 1)]
    public byte[] Data
    {
      get { return (byte[])eco_Content.get_MemberByIndex_OfflineAware(1, typeof(byte[])); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Data"); }
    }
  }
}
