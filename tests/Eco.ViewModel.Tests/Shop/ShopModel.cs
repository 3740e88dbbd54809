// A user's own attributed model for the view-model jobs: Shop 1-* Order 1-* OrderLine, an OrderStatus
// enum, number and date attributes, derived totals, and the Sys* classes the UI translation reads.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.ViewModel.Tests.Shop
{
  /// <summary>
  /// Order.Status holds one of these; the OCL in ShopTests names them as OrderStatus::Paid and
  /// OrderStatus::Shipped.
  /// </summary>
  public enum OrderStatus { New, Confirmed, Paid, Shipped }

  /// <summary>
  /// Lists seven classes as owned elements of the package. ShopEcoSpace brings the package into its
  /// model through a field of this type.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Shop))]
  [UmlMetaAttribute("ownedElement", typeof(Order))]
  [UmlMetaAttribute("ownedElement", typeof(OrderLine))]
  [UmlMetaAttribute("ownedElement", typeof(SysTranslateLanguage))]
  [UmlMetaAttribute("ownedElement", typeof(SysTranslatable))]
  [UmlMetaAttribute("ownedElement", typeof(SysTranslation))]
  [UmlMetaAttribute("ownedElement", typeof(SysCultureSettingsSingleton))]
  public abstract class ShopPackage
  {
    /// <summary>
    /// Empty marker classes. Each association end refers to one of them by typeof, with Index 0 or
    /// 1 saying which side of the association it is.
    /// </summary>
    [UmlElement("Association")] public class ShopOrders { }
    [UmlElement("Association")] public class OrderLines { }
    [UmlElement("Association")] public class TranslatableTranslations { }
    [UmlElement("Association")] public class LanguageTranslations { }
  }

  /// <summary>
  /// Each property reads and writes the eco_Content slot whose index equals its UmlElement Index.
  /// Index, attribute and accessor must agree, or a property would read another member's value.
  /// </summary>
  [UmlElement]
  public class Shop : DemoObject
  {
    public Shop(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Shop(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    /// <summary>
    /// Index 0 of ShopOrders; Order.Shop, at Index 1, is the other end of the same association.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(ShopPackage.ShopOrders), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Order> Orders
    {
      // There is no setter: the list is changed through its own methods, not replaced.
      get { return (IEcoList<Order>)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(IEcoList<Order>)); }
    }
  }

  [UmlElement]
  public class Order : DemoObject
  {
    public Order(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Order(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Number
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Number"); }
    }

    [UmlElement(Index = 1)]
    public string Customer
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Customer"); }
    }

    [UmlElement(Index = 2)]
    public OrderStatus Status
    {
      get { return (OrderStatus)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(OrderStatus)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Status"); }
    }

    [UmlElement(Index = 3)]
    public int Runs
    {
      // An int attribute; the generated seeker in ShopTests searches it by a Bigger/Smaller range.
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Runs"); }
    }

    /// <summary>
    /// The 0..1 multiplicity allows an order without a shop.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 4)]
    [UmlMetaAttribute("association", typeof(ShopPackage.ShopOrders), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Shop Shop
    {
      get { return (Shop)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Shop)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "Shop"); }
    }

    [UmlElement("AssociationEnd", Index = 5)]
    [UmlMetaAttribute("association", typeof(ShopPackage.OrderLines), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<OrderLine> Lines
    {
      get { return (IEcoList<OrderLine>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<OrderLine>)); }
    }

    /// <summary>
    /// Derived, so there is no setter. The value is the sum of the lines' LineTotal: with Tea at 2
    /// x 3 and Jam at 1 x 4, it is 6 + 4 = 10.
    /// </summary>
    [UmlElement(Index = 6)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "Lines.LineTotal->sum")]
    public decimal Total
    {
      get { return (decimal)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(decimal)); }
    }

    [UmlElement(Index = 7)]
    public System.DateTime Placed
    {
      // A DateTime attribute, which the generated seeker turns into a pair of lower and upper
      // bound variables.
      get { return (System.DateTime)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(System.DateTime)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(7, value, "Placed"); }
    }
  }

  [UmlElement]
  public class OrderLine : DemoObject
  {
    public OrderLine(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public OrderLine(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Product
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Product"); }
    }

    [UmlElement(Index = 1)]
    public int Quantity
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Quantity"); }
    }

    [UmlElement(Index = 2)]
    public decimal Price
    {
      get { return (decimal)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(decimal)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Price"); }
    }

    /// <summary>
    /// The other end of OrderLines, opposite Order.Lines; 0..1 lets a line exist without an order.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 3)]
    [UmlMetaAttribute("association", typeof(ShopPackage.OrderLines), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Order Order
    {
      get { return (Order)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Order)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Order"); }
    }

    /// <summary>
    /// Derived per line, for example 2 x 3 = 6. Order.Total sums these, so changing a line's
    /// Quantity or Price changes both values.
    /// </summary>
    [UmlElement(Index = 4)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "Quantity * Price")]
    public decimal LineTotal
    {
      get { return (decimal)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(decimal)); }
    }
  }

  [UmlElement]
  public class SysTranslateLanguage : DemoObject
  {
    public SysTranslateLanguage(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysTranslateLanguage(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Code
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Code"); }
    }

    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(ShopPackage.LanguageTranslations), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<SysTranslation> Translations
    {
      get { return (IEcoList<SysTranslation>)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(IEcoList<SysTranslation>)); }
    }
  }

  [UmlElement]
  public class SysTranslatable : DemoObject
  {
    public SysTranslatable(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysTranslatable(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Value
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Value"); }
    }

    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(ShopPackage.TranslatableTranslations), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<SysTranslation> Translations
    {
      get { return (IEcoList<SysTranslation>)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(IEcoList<SysTranslation>)); }
    }
  }

  [UmlElement]
  public class SysTranslation : DemoObject
  {
    public SysTranslation(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysTranslation(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Value
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Value"); }
    }

    /// <summary>
    /// The two 0..1 ends let each translation belong to at most one text and one language.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(ShopPackage.TranslatableTranslations), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public SysTranslatable Translatable
    {
      get { return (SysTranslatable)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(SysTranslatable)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Translatable"); }
    }

    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(ShopPackage.LanguageTranslations), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public SysTranslateLanguage Language
    {
      get { return (SysTranslateLanguage)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(SysTranslateLanguage)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Language"); }
    }
  }

  [UmlElement]
  public class SysCultureSettingsSingleton : DemoObject
  {
    public SysCultureSettingsSingleton(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysCultureSettingsSingleton(IContent content) : base(content) { }

    /// <summary>
    /// Read as a culture name such as sv-SE; ShopTests expects the effective language sv from that
    /// value.
    /// </summary>
    [UmlElement(Index = 0)]
    public string TranslationCulture
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "TranslationCulture"); }
    }
  }

  [EcoSpace]
  public class ShopEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Built once and shared by every ShopEcoSpace instance.
    /// </summary>
    private static ITypeSystemService typeSystemProvider;

    /// <summary>
    /// Declares ShopPackage as part of this space's model; the field's value is not read anywhere
    /// here.
    /// </summary>
    protected ShopPackage IncludeEcoPackage_ShopPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      // Locking on the type ensures the service is built at most once, even when several threads
      // call first. Later calls return the cached instance.
      lock (typeof(ShopEcoSpace))
        return typeSystemProvider ?? (typeSystemProvider = MakeTypeService(typeof(ShopEcoSpace)));
    }

    /// <summary>
    /// Spaces and the static GetTypeSystemService, which schema creation calls without a space,
    /// share one type system.
    /// </summary>
    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
