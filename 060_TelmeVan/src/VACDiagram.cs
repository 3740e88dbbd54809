using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.Collections;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [UmlElementAttribute(Id = "d428699a-33e8-4e0e-a4fc-f6d59955e7be")]
  [UmlTaggedValueAttribute("Eco.DerivationExpressions","\"PresentationName=if self.Category->isempty then\r\n self.Name\r\nelse\r\n self.Category.Name+' : '+self.Name\r\nendif\"")]
  [PreserveAttribute]
  [ChecksumAttribute(-603926355)]
  public class VACDiagram : AbstractDiagram
  {
  
    public override string DiagramName()
    {
      return Name;
    }

    protected override List<DiagramPlaced> GetDiagramSubClassSpecifics()
    {
      List<DiagramPlaced> lst = new List<DiagramPlaced>();
      lst.AddRange(this.PlacedVACs);
      lst.AddRange(this.PlacedVACSteps);
      return lst;
    }

    /* Constructed using a IEcoServiceProvider */
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /* Constructed from existing Content instance */
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDiagram(IContent content) : base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDiagram() 
    {
      eco_Content = new EcoOfflineValues();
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
    
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 17;
      public const int Name = 17;
      public const int PlacedVACs = 18;
      public const int PlacedVACSteps = 19;
      
      public const int Eco_MemberCount = 20;
    }

    [UmlElementAttribute(Id = "642f16f5-dd9c-49c4-b2d1-34f4811944e8", Index = 17)]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Name", Type="string", Header="Name;;;string;False;False;False;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=;Changeability=Changeable;Checksum=-809988202;On commit execute;Eco.FeatureDefault.Description=")]
    public string Name
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,typeof(string))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,value,"Name");      }
      
    }

    [UmlElementAttribute("AssociationEnd", Id = "84563e25-290b-43ab-93a0-b138d9bf5e09", Index = 18)]
    [UmlMetaAttributeAttribute("aggregation",AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACDiagramVACDiagramPlacedVACPlacedVACs),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("PlacedVACs", Type="List(PlacedVAC)", Header="PlacedVACs;;;List(PlacedVAC);False;True;True;True;Composition;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=;Changeability=Changeable;Checksum=1376472031;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<PlacedVAC> PlacedVACs
    {
      get
      {
        return ((IEcoList<PlacedVAC>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedVACs,typeof(IEcoList<PlacedVAC>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "ef285b69-97bb-40ce-85e1-8ffa619532ad", Index = 19)]
    [UmlMetaAttributeAttribute("aggregation",AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.PlacedVACStepPlacedVACStepsVACDiagramVACDiagram),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("PlacedVACSteps", Type="List(PlacedVACStep)", Header="PlacedVACSteps;;;List(PlacedVACStep);False;True;True;True;Composition;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=;Changeability=Changeable;Checksum=1597915135;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<PlacedVACStep> PlacedVACSteps
    {
      get
      {
        return ((IEcoList<PlacedVACStep>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedVACSteps,typeof(IEcoList<PlacedVACStep>))));
      }
    }
  }
}
