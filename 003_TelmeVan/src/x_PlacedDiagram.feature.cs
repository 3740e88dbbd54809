namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="8936d82e-4b29-4c51-9f03-5a55d9cfd846")]
  [Checksum(1714778499)]
  [Preserve]
  public class PlacedDiagram : DiagramPlaced
  {
    
    public override string GetModelElementIdForPlaced()
    {
      if (AbstractDiagram != null)
        return AbstractDiagram.Id;
      else
        return "???";
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedDiagram(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedDiagram() 
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    #region Properties
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = Height;
      public const int Height = 13;
      public const int Width = 14;
      public const int DrawnDiagram = 15;
      public const int AbstractDiagram = 16;
      public const int Eco_MemberCount = 17;
    }

    #region Height
    [UmlElement(Index = 13, Id = "35c51446-a244-46c2-a3da-167c266bb561")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Height {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Height");
      }
    }
    #endregion



    #region Width
    [UmlElement(Index = 14, Id = "8970212e-d9d8-42de-9685-b27b2b4ddca8")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Width {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Width");
      }
    }
    #endregion


    #region DrawnDiagram
    [UmlElement("AssociationEnd", Index = 15, Id = "86f2ee18-c31c-47c9-86e8-b3d6f594e1ff")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramDrawnDiagramPlacedDiagramDiagramDrawnForPlaceds), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public AbstractDiagram DrawnDiagram {
      get {
        return (AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(AbstractDiagram)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "DrawnDiagram");
      }
    }
    #endregion



    #region AbstractDiagram
    [UmlElement("AssociationEnd", Index = 16, Id = "a90fb7b0-3e34-4c15-ad82-02b4815987b3")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedDiagramPlacedDiagrams), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public AbstractDiagram AbstractDiagram {
      get {
        return (AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(AbstractDiagram)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "AbstractDiagram");
      }
    }
    #endregion
    [UmlElement(Id = "50c248c0-7dcb-4556-8e70-07961166c5e0")]
    [UmlTaggedValue("Eco.Body", "self.AbstractDiagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass");
      return (AbstractDiagram)result;
    }
    #endregion

  }
}
