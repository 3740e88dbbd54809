// Stand-in for HtmlTags.LiteralTag (package not served here): raw HTML written as it is, without a tag
// of its own.
using System.Text;

namespace HtmlTags
{
  public class LiteralTag : HtmlTag
  {
    private readonly string html;

    public LiteralTag(string html) : base("")
    {
      this.html = html;
    }

    protected override void WriteHtml(StringBuilder html)
    {
      html.Append(this.html);
    }
  }
}
