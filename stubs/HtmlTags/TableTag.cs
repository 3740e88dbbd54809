// Stand-in for HtmlTags.TableTag (package not served here): a table with a thead and a tbody.
namespace HtmlTags
{
  public class TableTag : HtmlTag
  {
    public TableTag() : base("table")
    {
      THead = new HtmlTag("thead", this);
      TBody = new HtmlTag("tbody", this);
    }

    public HtmlTag THead { get; private set; }

    public HtmlTag TBody { get; private set; }

    public TableRowTag AddHeaderRow()
    {
      TableRowTag row = new TableRowTag();
      THead.Append(row);
      return row;
    }

    public TableRowTag AddBodyRow()
    {
      TableRowTag row = new TableRowTag();
      TBody.Append(row);
      return row;
    }
  }
}
