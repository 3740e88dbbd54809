// The site's model, written as attributed classes the way model code for an EcoSpace looks:
// Book (Title, Pages, Cover as bytes, none when not given) on Shelf (Name); a shelf holds 0..* books.
using System;
using System.ComponentModel;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace WebFormsDemo
{
  /// <summary>
  /// The package and its ShelfBooks association exist only as attributes for the type system.
  /// LibraryEcoSpace takes the package in through a field of its type.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Book))]
  [UmlMetaAttribute("ownedElement", typeof(Shelf))]
  public abstract class LibraryPackage
  {
    [UmlElement("Association")]
    public class ShelfBooks
    {
    }
  }

  /// <summary>Shared loopback plumbing of the model classes.</summary>
  public abstract class LibraryObject : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    /// <summary>
    /// Every property reads and writes through this content by member index. It is set by the
    /// content factory or by the second constructor.
    /// </summary>
    protected IContent eco_Content;

    protected LibraryObject(IEcoServiceProvider serviceProvider)
    {
      // CreateContent must assign eco_Content, through ILoopBack2.SetContent, the only other
      // setter. Otherwise the next line would dereference null.
      serviceProvider.GetEcoService<IInternalObjectContentFactory>().CreateContent(this);
      eco_Content.LoopbackValid();
    }

    /// <summary>
    /// Wraps a content that already exists. AssertLoopbackUnassigned checks that it is not yet tied
    /// to another object.
    /// </summary>
    protected LibraryObject(IContent content)
    {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    /// <summary>
    /// Index-based access always throws IndexOutOfRangeException. The properties use eco_Content's
    /// own member access instead.
    /// </summary>
    public virtual void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    public virtual object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    IObject IObjectProvider.AsIObject() { return eco_Content.AsIObject(); }
    public IObjectInstance AsIObject() { return eco_Content.AsIObject(); }
    IContent ILoopBack3.GetContent() { return eco_Content; }
    void ILoopBack2.SetContent(IContent content) { eco_Content = content; }
    /// <summary>
    /// Handlers are attached to and removed from eco_Content's event, so change notifications come
    /// from the content.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { eco_Content.PropertyChanged += value; }
      remove { eco_Content.PropertyChanged -= value; }
    }
  }

  [UmlElement]
  public class Book : LibraryObject
  {
    public Book(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Book(IContent content) : base(content) { }

    /// <summary>
    /// The Index in each UmlElement matches the index passed to eco_Content. For example, Pages is
    /// member 1 in both.
    /// </summary>
    [UmlElement(Index = 0)]
    public string Title
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Title"); }
    }

    [UmlElement(Index = 1)]
    public int Pages
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Pages"); }
    }

    /// <summary>
    /// Eco.AllowNULL lets Cover stay null. DefaultPage saves its second sample book without one.
    /// </summary>
    [UmlElement(Index = 2)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    public byte[] Cover
    {
      get { return (byte[])eco_Content.get_MemberByIndex_OfflineAware(2, typeof(byte[])); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Cover"); }
    }

    /// <summary>
    /// Shelf is end 1 of ShelfBooks and Shelf.Books is end 0. Setting a book's Shelf is how
    /// DefaultPage puts books on a shelf.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 3)]
    [UmlMetaAttribute("association", typeof(LibraryPackage.ShelfBooks), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Shelf Shelf
    {
      get { return (Shelf)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Shelf)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Shelf"); }
    }
  }

  [UmlElement]
  public class Shelf : LibraryObject
  {
    public Shelf(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Shelf(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(LibraryPackage.ShelfBooks), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Book> Books
    {
      // Books has no setter, so the list object is never replaced through this property.
      get { return (IEcoList<Book>)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(IEcoList<Book>)); }
    }
  }
}
