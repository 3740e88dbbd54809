namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="8735dfce-5ba2-4f1b-b430-47e5b69677a2")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-369617296)]
  public class Category : MdrSuper
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Category(IEcoServiceProvider serviceProvider) : 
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

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Category(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Category()
    {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.Id=System.Guid.NewGuid().ToString();
    }

    [UmlElement(Index=2, Id="0dea668f-592f-4ab7-8548-f3e31aad5a81")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int ColorOnClasses
    {
      get
      {
        return (int)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "ColorOnClasses");
      }
    }

    [UmlElement(Index=3, Id="65011051-eee1-484b-8703-3e94b3e2a085")]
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

    [UmlElement(Index=4, Id="a1e93107-8813-4474-81f2-2c108e5cc65c")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Id
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Id");
      }
    }

    [UmlElement("AssociationEnd", Index=5, Id="17844c84-f3b3-4134-af29-c5a0206063a0")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassClassCategoryCategory), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Eco.ModelLayer.Class> Class
    {
      get
      {
        return (IEcoList<Eco.ModelLayer.Class>)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<Eco.ModelLayer.Class>));
      }
    }

    [UmlElement("AssociationEnd", Index=6, Id="b50657d1-835b-4cf0-a75c-01b932f56f39")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramCategoryCategory), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<AbstractDiagram> AbstractDiagram
    {
      get
      {
        return (IEcoList<AbstractDiagram>)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(IEcoList<AbstractDiagram>));
      }
    }

    [UmlElement("AssociationEnd", Index=7, Id="b6296c28-4e79-4295-86c6-0cb4b9f591cd")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanCategoryCategory), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Span> Span
    {
      get
      {
        return (IEcoList<Span>)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<Span>));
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
      public const int ColorOnClasses=2;
      public const int Name=3;
      public const int Id=4;
      public const int Class=5;
      public const int AbstractDiagram=6;
      public const int Span=7;
      public const int Eco_MemberCount=8;
    }
  }
}
