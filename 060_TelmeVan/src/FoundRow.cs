namespace TelmeVan 
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Handles;
  using System.CodeDom.Compiler;
  using Eco.ModelLayer;
  using Eco.Utils;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="ad366064-6d2c-460d-91c0-fd450df0e626")]
  [UmlTaggedValue("persistence", "transient")]
  [Preserve]
  [Checksum(1682988615)]
  public class FoundRow : Eco.ModelLayer.MdrSuper
  {
    /// <summary>
    /// Loopback Information Class FoundRow Constant Definitions
    /// </summary>
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      public const int TypeOfValue = 2;
      public const int TypeOfFilter = 3;
      public const int Presentation = 4;
      public const int ModelElement = 5;
      public const int AbstractDiagram = 6;
      public const int FindInModelSingleton = 7;
      public const int Eco_MemberCount = 8;
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public FoundRow(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public FoundRow(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public FoundRow() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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

    [UmlElement(Id="00de0d3d-f1a9-44c4-b036-ead5dec8df13", Index=2)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public String TypeOfValue
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "TypeOfValue");
      }
    }

    [UmlElement(Id="7c694c9c-773a-49f6-93ca-af7ffb864768", Index=3)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public String TypeOfFilter
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "TypeOfFilter");
      }
    }

    [UmlElement(Id="e202e833-f3a3-4fb2-838a-bf39448f2ff0", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public String Presentation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Presentation");
      }
    }

    [UmlElement("AssociationEnd", Id="61ee7a22-4cf3-42e7-936a-3ba779a7f30a", Index=5)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.FoundRowFoundRowModelElementModelElementModelElement), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.ModelElement ModelElement
    {
      get
      {
        return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ModelLayer.ModelElement))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "ModelElement");
      }
    }

    [UmlElement("AssociationEnd", Id="68f265fe-32f8-40fb-b540-2846b7d3fb6b", Index=6)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.AbstractDiagram AbstractDiagram
    {
      get
      {
        return ((TelmeVan.AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TelmeVan.AbstractDiagram))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "AbstractDiagram");
      }
    }

    [UmlElement("AssociationEnd", Id="783847be-eb6d-44e7-b24e-f06817189eb1", Index=7)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.FindInModelSingletonFindInModelSingletonFoundRowFoundRows), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.FindInModelSingleton FindInModelSingleton
    {
      get
      {
        return ((TelmeVan.FindInModelSingleton)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(TelmeVan.FindInModelSingleton))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "FindInModelSingleton");
      }
    }
  }
}
