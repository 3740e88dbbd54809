namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  /// <summary>
  /// A named measure of the style theme (a size in px or a free CSS value).
  /// </summary>
  [UmlElement(Id="fe3cbff3-0ef6-45d6-8c14-7b2835230d25")]
  [Preserve]
  public class StyleThemeMeasures : StylesInModelAbstract
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleThemeMeasures(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleThemeMeasures(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleThemeMeasures()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [UmlElement(Index=3, Id="af5dc0d6-1c11-42ea-b20e-575eb104ff56")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Name");
      }
    }

    [UmlElement(Index=4, Id="fd67e880-c3ec-4f97-a61c-e1aea3b7a426")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsPx
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "IsPx");
      }
    }

    [UmlElement(Index=5, Id="c889b03d-220d-43b8-9297-9d73f15f234d")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int? ValuePx
    {
      get
      {
        return (int?)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(int?));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "ValuePx");
      }
    }

    [UmlElement(Index=6, Id="e4e8c035-3888-4114-9d74-e7d0e62e74b8")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ValueStr
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "ValueStr");
      }
    }

    [UmlElement("AssociationEnd", Index=7, Id="88780d51-a050-45d6-bc7f-02873d21185a")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleThemeMeasuresStyleThemeMeasures), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StylesInModel StylesInModel
    {
      get
      {
        return (StylesInModel)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(StylesInModel));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "StylesInModel");
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember=3;
      public const int Name=3;
      public const int IsPx=4;
      public const int ValuePx=5;
      public const int ValueStr=6;
      public const int StylesInModel=7;
      public const int Eco_MemberCount=8;
    }
  }
}
