namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System;
  using System.CodeDom.Compiler;
  using Eco.UmlCodeAttributes;

  [UmlElementAttribute(Id = "8735dfce-5ba2-4f1b-b430-47e5b69677a2")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-922748211")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [ChecksumAttribute(1671844952)]
  public class Category : Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public Category(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        this.ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public Category(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public Category()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.Id = System.Guid.NewGuid().ToString();
    }
    
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      
      public const int ColorOnClasses = 2;
      
      public const int Name = 3;
      
      public const int Id = 4;
      
      public const int Class = 5;
      
      public const int AbstractDiagram = 6;
      
      public const int Span = 7;
      
      public const int Eco_MemberCount = 8;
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
    
    [UmlElementAttribute(Id = "a1e93107-8813-4474-81f2-2c108e5cc65c", Index = 4)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Id");
      }
    }
    
    [UmlElementAttribute(Id = "0dea668f-592f-4ab7-8548-f3e31aad5a81", Index = 2)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int ColorOnClasses
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "ColorOnClasses");
      }
    }
    
    [UmlElementAttribute(Id = "65011051-eee1-484b-8703-3e94b3e2a085", Index = 3)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Name");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "17844c84-f3b3-4134-af29-c5a0206063a0", Index = 5)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ClassClassCategoryCategory), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class> Class
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "b50657d1-835b-4cf0-a75c-01b932f56f39", Index = 6)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramCategoryCategory), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<AbstractDiagram> AbstractDiagram
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<AbstractDiagram>)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ObjectImplementation.IEcoList<AbstractDiagram>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "b6296c28-4e79-4295-86c6-0cb4b9f591cd", Index = 7)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanCategoryCategory), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<Span> Span
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Span>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<Span>))));
      }
    }
  }
}
