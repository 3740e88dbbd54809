// Stand-in for HtmlTags.TableRowTag (package not served here): a tr whose Cell and Header add td and
// th cells.
namespace HtmlTags
{
  public class TableRowTag : HtmlTag
  {
    public TableRowTag() : base("tr")
    {
    }

    public HtmlTag Cell(string text = null)
    {
      return Add("td").Text(text);
    }

    public HtmlTag Header(string text = null)
    {
      return Add("th").Text(text);
    }
  }
}
