using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Handles;
using Eco.Web;

namespace WebFormsDemo
{
  /// <summary>
  /// Book.aspx: 008's AutoForm over the library (?Class=Book lists books, ?RootId=id shows and edits one),
  /// with a space of its own for each request.
  /// </summary>
  public class BookAutoForm : AutoForm
  {
    protected PlaceHolder content;
    private LibraryEcoSpace space;

    protected override EcoSpace EcoSpace { get { return space; } }
    protected override Control ParentControl { get { return content; } }

    protected override void RetrieveEcoSpace()
    {
      space = new LibraryEcoSpace();
      space.AllowDeactivateDirty = true;
      space.Active = true;
    }

    protected override void DoneWithEcoSpace()
    {
      if (space != null)
        space.Active = false;
    }
  }
}
