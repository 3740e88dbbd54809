namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  /// <summary>
  /// Transient pairing of a style definition and a style target type, made while pasting style targets.
  /// </summary>
  [UmlElement(Id="577d0291-5bca-4258-bb7a-22dcb9a2270e")]
  [UmlTaggedValue("persistence", "transient")]
  [Preserve]
  public class StyleTargetPasteTargetTransient : MdrSuper
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetPasteTargetTransient(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetPasteTargetTransient(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetPasteTargetTransient()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [UmlElement("AssociationEnd", Index=2, Id="7dc87523-047c-4a94-9680-2f9e274dc110")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleDefinitionStyleDefinitionStyleDefinition), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleDefinition StyleDefinition
    {
      get
      {
        return (StyleDefinition)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(StyleDefinition));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "StyleDefinition");
      }
    }

    [UmlElement("AssociationEnd", Index=3, Id="b1f4c530-3d40-4ae2-ad8a-11e5fbd3d33b")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleTargetTypeStyleTargetTypeStyleTargetType), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetType StyleTargetType
    {
      get
      {
        return (StyleTargetType)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(StyleTargetType));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "StyleTargetType");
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
      public const int Eco_FirstMember=2;
      public const int StyleDefinition=2;
      public const int StyleTargetType=3;
      public const int Eco_MemberCount=4;
    }
  }
}
