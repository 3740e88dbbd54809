// Stand-in for HtmlTags.LinkTag (package not served here): an anchor with text, href and classes.
namespace HtmlTags
{
  public class LinkTag : HtmlTag
  {
    public LinkTag(string text, string url, params string[] classes) : base("a")
    {
      Text(text);
      Attr("href", url);
      AddClasses(classes);
    }
  }
}
