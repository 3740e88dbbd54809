using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Services;
using Eco.Web.UI.WebControls;
using ViewModelForAspNet;

namespace WebFormsDemo
{
  /// <summary>
  /// Default.aspx: the books in a GridView through an EcoDataSource (edit and delete post back; Save writes
  /// them with EcoSpaceManager.UpdateDatabase), and one book (?book=external id) in the BookView view model.
  /// The first request of an empty store saves two books.
  /// </summary>
  public class DefaultPage : Page
  {
    protected EcoSpaceManager esm;
    protected GridView grid;
    protected Label dirty;
    protected ViewModelASPNET bookView;

    protected override void OnLoad(EventArgs e)
    {
      var space = esm.EcoSpace;
      var extent = space.GetEcoService<IExtentService>();
      if (extent.AllInstances<Book>().Count == 0)
      {
        var shelf = new Shelf(space) { Name = "Fiction" };
        new Book(space) { Title = "Dune", Pages = 412, Cover = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 }, Shelf = shelf };
        new Book(space) { Title = "Emma", Pages = 474, Shelf = shelf };
        esm.UpdateDatabase();
      }
      string book = Request.QueryString["book"];
      base.OnLoad(e);
      if (!IsPostBack && !string.IsNullOrEmpty(book))
      {
        bookView.RootId = book;
        bookView.DataBind();
      }
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      dirty.Text = esm.EcoSpace.GetEcoService<IDirtyListService>().AllDirtyObjects().Count().ToString();
    }

    protected void Save_Click(object sender, EventArgs e)
    {
      esm.UpdateDatabase();
      grid.DataBind();
    }

    protected void Apply_Click(object sender, EventArgs e)
    {
      bookView.Apply(true, true, true);
      grid.DataBind();
    }
  }
}
