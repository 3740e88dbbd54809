namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  /// <summary>
  /// A drawn symbol (XAML) that actions and tagged-value types show; its name and id are what the runtime looks it up by.
  /// </summary>
  [UmlElement(Id="99c946cb-b48b-4bd6-adbe-24e06351a4d1")]
  [Preserve]
  public class Symbol : ModelElement
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Symbol(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      this.Id = System.Guid.NewGuid().ToString();
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Symbol(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Symbol()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [UmlElement(Index=11, Id="9ed7d0b0-9dae-40ad-bc7f-e3e386f9e27f")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string XamlDefinition
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "XamlDefinition");
      }
    }

    [UmlElement("AssociationEnd", Index=12, Id="8907f5be-88b1-4418-b1b3-0a5aa2af2439")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SymbolSymbolAbstractActionAbstractAction), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<AbstractAction> AbstractAction
    {
      get
      {
        return (IEcoList<AbstractAction>)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(IEcoList<AbstractAction>));
      }
    }

    [UmlElement("AssociationEnd", Index=13, Id="cc46df86-ce47-4d46-8928-441c3bea0722")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TaggedValueType> TaggedValueType
    {
      get
      {
        return (IEcoList<TaggedValueType>)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(IEcoList<TaggedValueType>));
      }
    }

    [UmlElement("AssociationEnd", Index=14, Id="a44b0610-9bf7-4222-a72b-f66fefc32533")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TaggedValueTypeValue> TaggedValueTypeValue
    {
      get
      {
        return (IEcoList<TaggedValueTypeValue>)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(IEcoList<TaggedValueTypeValue>));
      }
    }

    [UmlElement(Index=15, Id="5b0e2c41-7d8a-4f3e-9c6b-2a1d8e4f7c90")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Id
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "Id");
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
      public const int Eco_FirstMember=11;
      public const int XamlDefinition=11;
      public const int AbstractAction=12;
      public const int TaggedValueType=13;
      public const int TaggedValueTypeValue=14;
      public const int Id=15;
      public const int Eco_MemberCount=16;
    }
  }
}
