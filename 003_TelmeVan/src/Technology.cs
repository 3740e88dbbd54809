namespace TelmeVan
{
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "04883c68-c770-45a6-ab80-2f84d6ab1925")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1392348129)]
  public class Technology : Eco.ModelLayer.MdrSuper
  {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Technology(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try 
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Technology(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Technology() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.Id = System.Guid.NewGuid().ToString();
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "61926ba7-8fc5-4be9-9184-b871eeed7505", Index = 2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Name");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "83842e2d-3c3a-491d-b79e-869840ae5efc", Index = 3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "Id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "00ab0dca-5312-4a89-ad3e-4443c07c7248", Index = 4)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.TechnologyTechnologyInfrastructureNodeInfrastructureNode), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureNode> InfrastructureNode
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureNode>)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureNode>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "88ed51d2-9fe4-4004-82b3-df0bb4deacf4", Index = 5)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.TechnologyTechnologyAbstractAppAbstractApp), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractApp> AbstractApp
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractApp>)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.AbstractApp>))));
      }
    }
    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 2;
      
      public const int Name = 2;
      
      public const int Id = 3;
      
      public const int InfrastructureNode = 4;
      
      public const int AbstractApp = 5;
      
      public const int Eco_MemberCount = 6;
    }
  }
}
