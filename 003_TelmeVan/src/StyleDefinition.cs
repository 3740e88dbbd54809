namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;

  [UmlElement(Id="b4cb38b9-8ec2-4f5d-aecb-c4f317fe23bf")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
  [Preserve]
  [Checksum(1309191998)]
  public class StyleDefinition : StylesInModelAbstract
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleDefinition(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
      : 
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
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleDefinition(Eco.ObjectImplementation.IContent content)
      : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleDefinition()
      : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        default:
          break;
      }
      base.set_MemberByIndex(index, value);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElement(Id="24f9af38-4a29-4c38-933b-eea783177f81", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name");
      }
    }
    
    [UmlElement("AssociationEnd", Id="1202caf3-9083-417e-a169-d8af23b74ac9", Index=4)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleDefinitionStyleDefinitionsStylesInModelStylesInModel), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StylesInModel StylesInModel
    {
      get
      {
        return ((StylesInModel)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel, typeof(StylesInModel))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel, value, "StylesInModel");
      }
    }
    
    [UmlElement("AssociationEnd", Id="dad5c460-f835-4c8f-96d1-1a2f8476365a", Index=5)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetStyleTargetsStyleDefinitionStyleDefinition), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<StyleTarget> StyleTargets
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleTargets, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>))));
      }
    }

    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 3;
      
      public const int Name = 3;
      
      public const int StylesInModel = 4;
      
      public const int StyleTargets = 5;
      
      public const int Eco_MemberCount = 6;
    }
  }
}
