namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  using System;
  using System.CodeDom.Compiler;

  [UmlElement(Id="9ebe1ea5-47e2-46c3-b220-1ea719175af2")]
  [UmlTaggedValue("Eco.IsSingleton", "True")]
  [Preserve]
  [Checksum(-332204568)]
  public class StylesInModel : StylesInModelAbstract
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public StylesInModel(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
           base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception )
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public StylesInModel(Eco.ObjectImplementation.IContent content) : 
           base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public StylesInModel()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElement("AssociationEnd", Id="06c21900-e622-41f5-9c6f-fae02ec5a709", Index=3)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleTargetTypeStyleTargetTypes), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTargetType> StyleTargetTypes
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTargetType>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTargetType>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="53652634-4c88-47b0-a224-16444c55435c", Index=4)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleColorProperties> StyleColorProperties
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleColorProperties>)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleColorProperties>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="5aae99d1-f8a1-44f6-a6ff-a4f0a971d280", Index=5)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleFontStyleFonts), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFont> StyleFonts
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFont>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFont>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="6deefe67-4450-44b6-99e9-5171246beaa1", Index=6)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleDefinitionStyleDefinitionsStylesInModelStylesInModel), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleDefinition> StyleDefinitions
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleDefinition>)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleDefinition>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="c86ea985-f532-4c7c-92a6-8784fc0a42d6", Index=7)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStylesInModelStylesInModel), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFontProperties> StyleFontProperties
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFontProperties>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFontProperties>))));
      }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 3;
      public const int StyleTargetTypes = 3;
      public const int StyleColorProperties = 4;
      public const int StyleFonts = 5;
      public const int StyleDefinitions = 6;
      public const int StyleFontProperties = 7;
      public const int Eco_MemberCount = 8;
    }
  }
}
