// A small model written as attributed classes, the way model code for an EcoSpace looks:
// Person (Name, FavouriteColour, CarCount derived by OCL) owns 0..* Cars; Car (Plate) has 0..1 Owner.
using System;
using System.ComponentModel;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace ObjectSpaceDemo
{
  public enum Colour { Red, Green, Blue }

  /// <summary>
  /// The package lists its classes through ownedElement attributes, and nests the association that
  /// links them.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Person))]
  [UmlMetaAttribute("ownedElement", typeof(Car))]
  public abstract class DemoPackage
  {
    [UmlElement("Association")]
    public class PersonOwnerCarCars
    {
    }
  }

  /// <summary>Shared loopback plumbing of the model classes.</summary>
  public abstract class DemoObject : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    /// <summary>
    /// Holds the object's state. Every model property reads and writes through it by member index
    /// instead of keeping its own fields.
    /// </summary>
    protected IContent eco_Content;

    protected DemoObject(IEcoServiceProvider serviceProvider)
    {
      // Nothing assigns eco_Content in this constructor before LoopbackValid runs on it, so it
      // must already be set when CreateContent returns. ILoopBack2.SetContent is the way in shown
      // here.
      IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
      contentFactory.CreateContent(this);
      eco_Content.LoopbackValid();
    }

    protected DemoObject(IContent content)
    {
      eco_Content = content;
      // Here the content is handed in directly rather than created through the factory.
      content.AssertLoopbackUnassigned();
    }

    /// <summary>
    /// The base accepts no index. Person and Car don't override these and go through eco_Content
    /// instead.
    /// </summary>
    public virtual void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    public virtual object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    IObject IObjectProvider.AsIObject() { return eco_Content.AsIObject(); }
    public IObjectInstance AsIObject() { return eco_Content.AsIObject(); }
    IContent ILoopBack3.GetContent() { return eco_Content; }

    void ILoopBack2.SetContent(IContent content)
    {
      // Content can be assigned only once; a second call throws instead of replacing it.
      if (eco_Content != null)
        throw new InvalidOperationException();
      eco_Content = content;
    }

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      // Subscriptions are passed to the content, so property-change notifications are raised there
      // and not in this class.
      add { eco_Content.PropertyChanged += value; }
      remove { eco_Content.PropertyChanged -= value; }
    }
  }

  [UmlElement]
  public class Person : DemoObject
  {
    public Person(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Person(IContent content) : base(content) { }

    /// <summary>
    /// Each Index must match the number passed to the get_/set_MemberByIndex_OfflineAware calls in
    /// the same property. Person uses 0 to 3 and Car uses 0 and 1.
    /// </summary>
    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    [UmlElement(Index = 1)]
    public Colour FavouriteColour
    {
      get { return (Colour)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(Colour)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "FavouriteColour"); }
    }

    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(DemoPackage.PersonOwnerCarCars), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Car> Cars
    {
      // There is no setter, so links are changed through the returned list or through Car.Owner.
      get { return (IEcoList<Car>)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(IEcoList<Car>)); }
    }

    /// <summary>Derived by OCL: recomputed when the person's cars change.</summary>
    [UmlElement(Index = 3)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "Cars->size")]
    public int CarCount
    {
      // Read-only: the value comes from the Cars->size derivation declared above.
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int)); }
    }
  }

  [UmlElement]
  public class Car : DemoObject
  {
    public Car(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Car(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Plate
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Plate"); }
    }

    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(DemoPackage.PersonOwnerCarCars), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Person Owner
    {
      get { return (Person)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(Person)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Owner"); }
    }
  }
}
