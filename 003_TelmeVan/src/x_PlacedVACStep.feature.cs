namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="8a9004df-165b-49b0-94bf-9b24d22a4f4d")]
  [Checksum(-2110365213)]
  [Preserve]
  public class PlacedVACStep : DiagramPlaced
  {
    
    public override string GetModelElementIdForPlaced() 
    {
      if (VACStep != null)
        return VACStep.id;
      else
        return "???";
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedVACStep(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public PlacedVACStep(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedVACStep() 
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
      public const int Eco_FirstMember = VACStep;
      public const int VACStep = 13;
      public const int VACDiagram = 14;
      public const int Eco_MemberCount = 15;
    }

    #region VACStep
    [UmlElement("AssociationEnd", Index = 13, Id = "2b7d8bac-f744-4c70-9e3f-9bf82727406a")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedVACStepPlacedVACStepVACStepVACStep), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VACStep VACStep {
      get {
        return (VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(VACStep)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "VACStep");
      }
    }
    #endregion


    #region VACDiagram
    [UmlElement("AssociationEnd", Index = 14, Id = "81953655-d7b0-45c4-801f-12a40190711e")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedVACStepPlacedVACStepsVACDiagramVACDiagram), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VACDiagram VACDiagram {
      get {
        return (VACDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACDiagram)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "VACDiagram");
      }
    }
    #endregion
    [UmlElement(Id = "be41355d-0752-4518-8783-9cc919f86109")]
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
