// Stand-in for HtmlTags.DivTag (package not served here): a div, optionally with an id.
namespace HtmlTags
{
  public class DivTag : HtmlTag
  {
    public DivTag() : base("div")
    {
    }

    public DivTag(string id) : base("div")
    {
      Id(id);
    }
  }
}
