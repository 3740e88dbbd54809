using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
using Eco.Ocl.Impl;
namespace TelmeVan {

  #region Replacer

  [UmlElement(Id = "e2e1f03c-7a49-456d-93c9-e7371d57a02d")]
  [Eco.UmlCodeAttributes.Preserve]
  [Eco.UmlCodeAttributes.Checksum(-1818752800)]
  public class Replacer : Eco.ModelLayer.MdrSuper {

    // Constructors

    #region Constructors
    [GeneratedCode("ECO", "7.2.0.0")]
    public Replacer(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
      : base(serviceProvider) {
      try {
      }
      catch {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Replacer(Eco.ObjectImplementation.IContent content)
      : base(content) {
    }

    // This constructor is used when creating a new object. Creates Eco_OfflineValues
    [GeneratedCode("ECO", "7.2.0.0")]
    public Replacer()
      : base() {
      this.eco_Content = new EcoOfflineValues();
    }
    #endregion Constructors

    // common functions

    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      public const int UserValue = Eco_FirstMember + 0;
      public const int Match = Eco_FirstMember + 1;
      public const int Description = Eco_FirstMember + 2;
      public const int Presentation = Eco_FirstMember + 3;
      public const int Snippet = Eco_FirstMember + 4;
      public const int Eco_MemberCount = Eco_FirstMember + 5;
    }

    // Main API for ECO

    #region get/set per property index
    /// <summary>
    /// Update property using its associated compiled property index. See '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>' property
    /// </summary>
    /// <param name="index">index for the property you want to update, see '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>'</param>
    /// <param name="value">new value for the property</param>
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    /// <summary>
    /// Get property value using its associated compiled property index. See '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>' property
    /// </summary>
    /// <param name="index">index for the property you want to retrieve, see '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>'</param>
    /// <returns>property VALUE! if you ask for a ref-prop, or object-prop, the object is fetched</returns>
    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    #endregion get/set per property index

    // Properties

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "7377812e-14cd-457f-ab17-728a479074e6", Index = 2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string UserValue {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "UserValue"); }
    }

    [UmlElement(Id = "77186a35-e894-47cf-8c29-f2171dbbc209", Index = 3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Match {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Match"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "9ef8c739-e428-4f0f-a2ef-3ab236ee4215", Index = 4)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Description {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "Description"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "b67b0576-7ad9-442e-84b3-b98e0f5d415d", Index = 5)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Presentation {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(5, value, "Presentation"); }
    }

    [UmlElement("AssociationEnd", Id = "0980fb20-46b6-4cae-90b4-b81dc97207de", Index = 6)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReplacerReplacersSnippetSnippet), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Snippet Snippet {
      get { return (Snippet)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Snippet)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(6, value, "Snippet"); }
    }

  }
  #endregion Replacer
}
