namespace TelmeVan
{
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "b3d569f3-a237-4d13-941f-386cbe117d6f")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-951702544)]
  public class VACDefinition : Eco.ModelLayer.ModelElement
  {
    
    public override string RuntimeNameDerive()
    {
      return this.GenerateValidRuntimeName(this.Name);
    }
    
    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
      case 1:
        return Name;
      case 2:
        return "";
      default:
        return base.GetSearchRepCol(col);
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACDefinition(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try 
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACDefinition(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACDefinition() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.id = System.Guid.NewGuid().ToString();
      this.DefaultColorOnSteps = -926891777;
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "06f29321-389e-4852-ad33-103f8e24c9f7", Index = 11)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int Level
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(int))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "1e668049-911c-4288-8b10-728a26c2c7c9", Index = 12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int DefaultColorOnSteps
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(int))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "DefaultColorOnSteps");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "24e99a82-4cc4-4e5c-98fe-94949cb1fe70", Index = 13)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string PresentationName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "3bad6ed6-fc41-45a0-8168-9a2967205d61", Index = 14)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int Color
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(int))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, value, "Color");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "bd27a72f-782a-495c-89b7-f52559553b78", Index = 15)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(15, value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "f7e03c77-2a01-4795-a600-8cef65e13417", Index = 16)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Description
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(16, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(16, value, "Description");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "367e16ba-fe16-428d-baba-bee44383c211", Index = 17)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionPlacedVACPlacedVAC), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedVAC> PlacedVAC
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedVAC>)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedVAC>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "5b50dc95-8024-4e47-a084-43a683c2da7d", Index = 18)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.BusinessMotivation> BusinessMotivations
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.BusinessMotivation>)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.BusinessMotivation>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "6b82f3b0-f0ea-48aa-a196-2aaa389c3416", Index = 19)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionDetailingVACDefinitionVACStepUsedInVACSteps), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep> UsedInVACSteps
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep>)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "bddd4d3a-c11b-4426-8a64-c3788fd26917", Index = 20)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramDiagramsVACDefinitionVACDefinition), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractDiagram> Diagrams
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractDiagram>)(eco_Content.get_MemberByIndex_OfflineAware(20, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractDiagram>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "c7bde3ba-b707-48a3-851d-e925a0b74370", Index = 21)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACStepVACStepsVACDefinitionVACDefinition), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep> VACSteps
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep>)(eco_Content.get_MemberByIndex_OfflineAware(21, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.VACStep>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "f1bf4f08-97ba-4df2-a5d3-1ec2e9e1540d", Index = 22)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpansVACDefinitionVACDefinition), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.Span> Spans
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.Span>)(eco_Content.get_MemberByIndex_OfflineAware(22, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.Span>))));
      }
    }
    
    private void LevelDerive(ref System.Int32 res)
    {
      res = 1;
      if (this.UsedInVACSteps.Count > 0 && this.UsedInVACSteps[0].VACDefinition != null)
        res = 1 + this.UsedInVACSteps[0].VACDefinition.Level;
    }
    
    private void PresentationNameDerive(ref System.String res)
    {
      
      res = this.Level.ToString() + ". " + this.Name;
    }
    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 11;
      
      public const int Level = 11;
      
      public const int DefaultColorOnSteps = 12;
      
      public const int PresentationName = 13;
      
      public const int Color = 14;
      
      public const int id = 15;
      
      public const int Description = 16;
      
      public const int PlacedVAC = 17;
      
      public const int BusinessMotivations = 18;
      
      public const int UsedInVACSteps = 19;
      
      public const int Diagrams = 20;
      
      public const int VACSteps = 21;
      
      public const int Spans = 22;
      
      public const int Eco_MemberCount = 23;
    }
  }
}
