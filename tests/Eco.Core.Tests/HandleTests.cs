/*
 * Defines a small library model and its eco space, then tests handles the way data binding uses
 * them. The model has an Author with Books and a derived BookCount, and a Book with Title, Genre
 * and Author. Each test gets a new active space holding Ann and her books "One" (Novel) and "Two"
 * (Essay), with a ReferenceHandle rooted at Ann. Books() builds an expression handle on that root,
 * and Bound and Columns fetch the handle's list and its property descriptors, for a nested list
 * too when given a path. DisplayQueue.DisplayAll runs before asserting so that queued updates
 * reach the lists, and Dispose clears the queue and lets the space deactivate with unsaved
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests.Library
{
  public enum Genre { Novel, Poetry, Essay }

  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Author))]
  [UmlMetaAttribute("ownedElement", typeof(Book))]
  public abstract class LibraryPackage
  {
    /// <summary>
    /// This empty class only stands for the association: Book.Author is end 0 and Author.Books is
    /// end 1.
    /// </summary>
    [UmlElement("Association")]
    public class AuthorBooks
    {
    }
  }

  /// <summary>Author 1—* Book; Book.Genre and Book.Author are named like their types.</summary>
  [UmlElement]
  public class Author : DemoObject
  {
    public Author(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Author(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(LibraryPackage.AuthorBooks), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Book> Books
    {
      get { return (IEcoList<Book>)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(IEcoList<Book>)); }
    }

    /// <summary>
    /// BookCount is derived from the OCL "Books-&gt;size", so it has only a getter and its column
    /// is read-only; for Ann it is 2.
    /// </summary>
    [UmlElement(Index = 2)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "Books->size")]
    public int BookCount
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int)); }
    }
  }

  [UmlElement]
  public class Book : DemoObject
  {
    public Book(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Book(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Title
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Title"); }
    }

    [UmlElement(Index = 1)]
    public Genre Genre
    {
      get { return (Genre)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(Genre)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Genre"); }
    }

    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(LibraryPackage.AuthorBooks), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Author Author
    {
      get { return (Author)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Author)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Author"); }
    }
  }

  [EcoSpace]
  public class LibrarySpace : DefaultEcoSpace
  {
    private static Eco.Services.ITypeSystemService typeSystemProvider;

    protected LibraryPackage IncludeEcoPackage_Library;

    /// <summary>
    /// Built on the first call and then reused, so every test's new LibrarySpace shares one model.
    /// </summary>
    protected override Eco.Services.ITypeSystemService GetTypeSystemProvider()
    {
      if (typeSystemProvider == null)
        typeSystemProvider = MakeTypeService(typeof(LibrarySpace));
      return typeSystemProvider;
    }
  }
}

namespace Eco.Core.Tests
{
  using Eco.Core.Tests.Library;

  /// <summary>
  /// The handles as a grid binds them: IListSource.GetList, ITypedList for the columns,
  /// PropertyDescriptor for the cells and IBindingList.ListChanged; DisplayAll stands for the UI's idle.
  /// </summary>
  public class HandleTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with its own space and
    /// objects.
    /// </summary>
    readonly LibrarySpace space = new LibrarySpace();
    readonly Author author;
    readonly Book first, second;
    readonly ReferenceHandle root;

    /// <summary>
    /// The space is activated before any object is created in it. The root is given the space and
    /// the static type "Author" before Ann is set as its element, and DisplayAll runs last so each
    /// test starts with nothing queued.
    /// </summary>
    public HandleTests()
    {
      space.Active = true;
      author = new Author(space) { Name = "Ann" };
      first = new Book(space) { Title = "One", Genre = Genre.Novel, Author = author };
      second = new Book(space) { Title = "Two", Genre = Genre.Essay, Author = author };
      root = new ReferenceHandle { EcoSpaceType = typeof(LibrarySpace), EcoSpace = space, StaticValueTypeName = "Author" };
      root.SetElement(author);
      DisplayQueue.DisplayAll();
    }

    public void Dispose()
    {
      DisplayQueue.DisplayClearFreshStart();
      space.AllowDeactivateDirty = true;
      space.Active = false;
    }

    /// <summary>
    /// The default expression lists Ann's two books; a test passes another expression to change
    /// what the handle lists.
    /// </summary>
    ExpressionHandle Books(string expression = "self.Books")
    {
      return new ExpressionHandle { RootHandle = root, Expression = expression };
    }

    static IBindingList Bound(ElementHandle handle)
    {
      return (IBindingList)((IListSource)handle).GetList();
    }

    /// <summary>
    /// With no path, these are the columns of the list's rows; with a path of descriptors, they are
    /// the columns of the nested list reached through them.
    /// </summary>
    static PropertyDescriptorCollection Columns(IList list, params PropertyDescriptor[] path)
    {
      return ((ITypedList)list).GetItemProperties(path);
    }

    /// <summary>
    /// The added OclColumn "Caption" comes first, followed by the default member columns Title,
    /// Genre and Author; row 0 gives "One" + '!' = "One!".
    /// </summary>
    [Fact]
    public void AHandleBoundAsAListSourceShowsItsColumnsAndANestedList()
    {
      var books = Books();
      books.Columns.Add(new OclColumn { Name = "Caption", Expression = "self.Title + '!'" });
      var list = Bound(books);
      PropertyDescriptorCollection columns = Columns(list);
      Assert.Equal(new[] { "Caption", "Title", "Genre", "Author" }, columns.Cast<PropertyDescriptor>().Select(c => c.Name).ToArray());
      Assert.Equal(2, list.Count);
      Assert.Equal("One!", columns["Caption"].GetValue(list[0]));
      Assert.Equal("Two", columns["Title"].GetValue(list[1]));

      // the root's default nesting lists the books; a nesting of its own gives a column its rows
      var nesting = new Nesting { Name = "BookRow", AddDefaultProperties = false };
      root.Nestings.Add(nesting);
      nesting.Columns.Add(new OclColumn { Name = "T", Expression = "self.Title" });
      // "Titles" uses the BookRow nesting, whose only column is T because AddDefaultProperties is
      // false, while the default "Books" column keeps every book member.
      root.Columns.Add(new OclColumn { Name = "Titles", Expression = "self.Books", Nested = true, NestingName = "BookRow" });
      var authors = Bound(root);
      PropertyDescriptorCollection authorColumns = Columns(authors);
      var nested = (IList)authorColumns["Books"].GetValue(authors[0]);
      Assert.Equal(2, nested.Count);
      // Passing the Books descriptor as the path selects the nested columns; nested[1] is the book
      // "Two".
      Assert.Equal("Two", Columns(authors, authorColumns["Books"])["Title"].GetValue(nested[1]));
      var titles = (IList)authorColumns["Titles"].GetValue(authors[0]);
      PropertyDescriptorCollection titleColumns = Columns(authors, authorColumns["Titles"]);
      Assert.Equal(new[] { "T" }, titleColumns.Cast<PropertyDescriptor>().Select(c => c.Name).ToArray());
      Assert.Equal("One", titleColumns["T"].GetValue(titles[0]));

      // a column added later reaches the bound grid as a change of its columns
      var changes = new List<ListChangedType>();
      list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
      // Pages is the length of the title, so row 0, "One", gives 3; the grid learns of the new
      // column only when DisplayAll runs.
      books.Columns.Add(new OclColumn { Name = "Pages", Expression = "self.Title.length" });
      DisplayQueue.DisplayAll();
      Assert.Contains(ListChangedType.PropertyDescriptorChanged, changes);
      Assert.Equal(3, Columns(list)["Pages"].GetValue(list[0]));
      // Row 0's Author is Ann; row 5 does not exist (there are only two rows), so the given
      // default "none" comes back.
      Assert.Same(author, books.GetRenderedValueDefaultOnNull(0, "Author", null));
      Assert.Equal("none", books.GetRenderedValueDefaultOnNull(5, "Title", "none"));
    }

    /// <summary>
    /// Book.Genre and Book.Author share their names with types, yet their default columns still
    /// read, type and write the members.
    /// </summary>
    [Fact]
    public void ADefaultColumnNamedLikeATypeReadsAndWritesTheMember()
    {
      var list = Bound(Books());
      PropertyDescriptorCollection columns = Columns(list);
      Assert.Equal(Genre.Essay, columns["Genre"].GetValue(list[1]));
      Assert.Same(author, columns["Author"].GetValue(list[1]));
      Assert.Equal(typeof(Genre), columns["Genre"].PropertyType);
      Assert.False(columns["Genre"].IsReadOnly);

      columns["Genre"].SetValue(list[1], Genre.Poetry);
      Assert.Equal(Genre.Poetry, second.Genre);
      var other = new Author(space) { Name = "Bob" };
      columns["Author"].SetValue(list[0], other);
      Assert.Same(other, first.Author);

      // the type is still meant where only a type fits
      var ocl = space.GetEcoService<Eco.Services.IOclService>();
      Assert.Equal(2, ocl.Evaluate(second.AsIObject(), "Author.allInstances->size").AsObject);
      Assert.Equal(true, ocl.Evaluate(second.AsIObject(), "Genre = Genre.Poetry").AsObject);
      Assert.Equal(true, ocl.Evaluate(second.AsIObject(), "Author.oclIsKindOf(Author)").AsObject);
      Assert.Equal("Ann", ocl.Evaluate(second.AsIObject(), "Author.Name").AsObject);
    }

    [Fact]
    public void AnExpressionErrorIsReportedOnceThenTheFixedExpressionRefreshesTheBoundList()
    {
      // "->at(2)" picks Ann's second book, so the list starts with one row.
      var books = Books("self.Books->at(2)");
      var list = Bound(books);
      Assert.Equal(1, list.Count);
      var changes = new List<ListChangedType>();
      list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
      root.SetElement(new Author(space) { Name = "Bob" });   // Bob has no second book
      // With Bob as root, at(2) fails and the failure surfaces from DisplayAll, but the list is
      // still reset first.
      Assert.ThrowsAny<Exception>(() => DisplayQueue.DisplayAll());
      Assert.Contains(ListChangedType.Reset, changes);   // the grid lets go of the old row
      // The second DisplayAll does not throw again; the list now has no rows.
      DisplayQueue.DisplayAll();
      Assert.Equal(0, list.Count);

      changes.Clear();
      // With the expression fixed and Ann restored, the next DisplayAll resets the list again and
      // shows both books.
      books.Expression = "self.Books";
      root.SetElement(author);
      DisplayQueue.DisplayAll();
      Assert.Contains(ListChangedType.Reset, changes);
      Assert.Equal(2, list.Count);
    }

    /// <summary>
    /// No DisplayAll runs between the change and the asserts, so ItemChanged must arrive as soon as
    /// the title is set.
    /// </summary>
    [Fact]
    public void ACellChangeRaisesItemChanged()
    {
      var list = Bound(Books());
      PropertyDescriptorCollection columns = Columns(list);
      Assert.Equal("Two", columns["Title"].GetValue(list[1]));
      var changes = new List<ListChangedEventArgs>();
      list.ListChanged += (s, e) => changes.Add(e);

      second.Title = "Deux";
      // Exactly one ItemChanged is raised, for row 1 ("Two") and the Title descriptor.
      var change = Assert.Single(changes, e => e.ListChangedType == ListChangedType.ItemChanged);
      Assert.Equal(1, change.NewIndex);
      Assert.Equal("Title", change.PropertyDescriptor.Name);
      Assert.Equal("Deux", columns["Title"].GetValue(list[1]));
    }

    /// <summary>
    /// Read-only comes from two causes: BookCount is derived, and Count and Shout are OCL
    /// expression columns (Count even though it only reads a member); Name is a plain attribute and
    /// stays writable.
    /// </summary>
    [Fact]
    public void DerivedAndComputedColumnsAreReadOnlyInTheirDescriptors()
    {
      root.Columns.Add(new OclColumn { Name = "Count", Expression = "self.BookCount" });
      root.Columns.Add(new OclColumn { Name = "Shout", Expression = "self.Name.toUpper" });
      PropertyDescriptorCollection columns = Columns(Bound(root));
      Assert.True(columns["BookCount"].IsReadOnly);
      Assert.True(columns["Count"].IsReadOnly);
      Assert.True(columns["Shout"].IsReadOnly);
      Assert.False(columns["Name"].IsReadOnly);
      Assert.Equal(2, columns["Count"].GetValue(Bound(root)[0]));
    }

    /// <summary>As the method call builders use it: a parameter value held for an OCL variable.</summary>
    [Fact]
    public void AVariableHandleHoldsAValueOfItsTypeForAnOclVariable()
    {
      // The String variable handle holds a value that the expression reads as the OCL variable
      // "title".
      var parameter = new VariableHandle { EcoSpace = space, StaticValueTypeName = "String" };
      parameter.Element.AsObject = "Deux";
      var variables = new OclVariables();
      variables.OclVariableCollection.Add(new OclVariable("title", parameter));
      var call = new ExpressionHandle { RootHandle = root, Variables = variables, Expression = "self.Books->select(b | b.Title <> title)->size" };
      // Neither "One" nor "Two" equals "Deux", so 2; after the value becomes "Two", only "One"
      // passes, so 1. The handle re-evaluates on each read of Element, with no DisplayAll.
      Assert.Equal(2, call.Element.AsObject);
      parameter.Element.AsObject = "Two";
      Assert.Equal(1, call.Element.AsObject);
    }

    /// <summary>A disabled handle has no list; read through a variable, its members are empty lists.</summary>
    [Fact]
    public void MembersOfADisabledListHandleUsedAsAVariableAreEmpty()
    {
      // The handle is disabled from the start, so it has no list even though Author.allInstances
      // would find Ann.
      var authors = new ExpressionHandle { RootHandle = root, Expression = "Author.allInstances", Enabled = false };
      var variables = new OclVariables();
      variables.OclVariableCollection.Add(new OclVariable("authors", authors));
      var ocl = space.GetEcoService<Eco.Services.IOclService>();
      // Both an attribute (Name) and an association (Books) read through the variable give empty
      // collections rather than an error.
      Assert.Empty((IElementCollection)ocl.Evaluate("authors.Name", variables.OclVariableCollection));
      Assert.Empty((IElementCollection)ocl.Evaluate("authors.Books", variables.OclVariableCollection));
    }
  }
}
