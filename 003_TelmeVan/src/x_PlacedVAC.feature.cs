namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="c9e8da10-7b31-414a-8aab-4ecc08468d8e")]
  [Checksum(-909006301)]
  [Preserve]
  public class PlacedVAC : DiagramPlaced
  {
    
    public override string GetModelElementIdForPlaced() 
    {
      if (VACDefinition != null)
        return VACDefinition.id;
      else
        return "???";
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedVAC(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public PlacedVAC(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedVAC() 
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
      public const int Eco_FirstMember = Width;
      public const int Width = 13;
      public const int Height = 14;
      public const int VACDefinition = 15;
      public const int VACDiagram = 16;
      public const int Eco_MemberCount = 17;
    }

    #region Width
    [UmlElement(Index = 13, Id = "0c357ed4-435a-4cff-9415-c431a079bfff")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Width {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Width");
      }
    }
    #endregion



    #region Height
    [UmlElement(Index = 14, Id = "899d9f3a-47e7-4e5b-acf5-c08ac3408078")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Height {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Height");
      }
    }
    #endregion


    #region VACDefinition
    [UmlElement("AssociationEnd", Index = 15, Id = "94e41941-0378-4c33-96f6-bbbaae2eee7f")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionPlacedVACPlacedVAC), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VACDefinition VACDefinition {
      get {
        return (VACDefinition)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(VACDefinition)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "VACDefinition");
      }
    }
    #endregion


    #region VACDiagram
    [UmlElement("AssociationEnd", Index = 16, Id = "eafab0bb-6582-4509-8cae-d7b5aa8969e5")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACDiagramVACDiagramPlacedVACPlacedVACs), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VACDiagram VACDiagram {
      get {
        return (VACDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(VACDiagram)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "VACDiagram");
      }
    }
    #endregion
    [UmlElement(Id = "2f4d3983-9697-49ae-bac6-b7540430ceea")]
    [UmlTaggedValue("Eco.Body", "self.VACDiagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass");
      return (AbstractDiagram)result;
    }
    #endregion

  }
}
