using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;
using Eco.ModelLayer;
using Eco.ModelLayer.Modeling;
using Eco.Collections;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ObjectSpaceProvider.Storage;
using Eco.Services.Connection;
using Eco.ObjectSpaceProvider;
using Eco.Handles;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [UmlElementAttribute(Id = "b3d569f3-a237-4d13-941f-386cbe117d6f")]
  [PreserveAttribute]
  [ChecksumAttribute(-1438058056)]
  public class VACDefinition : ModelElement
  {
  
    public override string RuntimeNameDerive()
    {
      return base.GenerateValidRuntimeName(base.Name);
    }
    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
        case 1 : return base.Name;
        case 2 : return "";
        default : return base.GetSearchRepCol(col);
      }
    }
    /* Constructed using a IEcoServiceProvider */
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDefinition(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /* Constructed from existing Content instance */
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDefinition(IContent content) : base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACDefinition() 
    {
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    private void ObjectCreated()
    {
      id = System.Guid.NewGuid().ToString();
			DefaultColorOnSteps = -926891777;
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

    [UmlElementAttribute(Id = "06f29321-389e-4852-ad33-103f8e24c9f7", Index = 11)]
    [UmlTaggedValueAttribute("derived","True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Level", Type="int", Header="Level;;Method used (7/64) in a service encounter;int;True;False;False;True;None;Any;Readonly;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=False;Eco.FeatureDefault.OclExpression=if UsedInVACSteps->isEmpty then\r\n  1\r\nelse\r\n   if UsedInVACSteps->first.VACDefinition = null then\r\n     1\r\n   else\r\n     1 + UsedInVACSteps->first.VACDefinition.Level\r\n   endif\r\nendif;Eco.FeatureDefault.OnCommitExec=;Documentation=Method used (7/64) in a service encounter;Changeability=Changeable;Checksum=-1504513599;Derived=True;Readonly;Eco.FeatureDefault.Description=")]
    public int Level
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Level,typeof(int))));
      }
		}

    [UmlElementAttribute(Id = "1e668049-911c-4288-8b10-728a26c2c7c9", Index = 12)]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("DefaultColorOnSteps", Type="int", Header="DefaultColorOnSteps;;Must be an int to allow null values in the IDE property grid;int;False;False;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=Must be an int to allow null values in the IDE property grid;Changeability=Changeable;Checksum=-191189347;On commit execute;Eco.FeatureDefault.Description=")]
    public int DefaultColorOnSteps
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultColorOnSteps,typeof(int))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultColorOnSteps,value,"DefaultColorOnSteps");      }
      
    }

    [UmlElementAttribute(Id = "24e99a82-4cc4-4e5c-98fe-94949cb1fe70", Index = 13)]
    [UmlTaggedValueAttribute("derived","True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("PresentationName", Type="string", Header="PresentationName;;;string;True;False;False;True;None;Any;Readonly;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=False;Eco.FeatureDefault.OclExpression=Level.asString + '. ' + self.Name;Eco.FeatureDefault.OnCommitExec=;Documentation=;Changeability=Changeable;Checksum=-1292066689;Derived=True;Readonly;Eco.FeatureDefault.Description=")]
    public string PresentationName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationName,typeof(string))));
      }
		}

    [UmlElementAttribute(Id = "3bad6ed6-fc41-45a0-8168-9a2967205d61", Index = 14)]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Color", Type="int", Header="Color;;;int;False;False;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=;Changeability=Changeable;Checksum=-2093587547;On commit execute;Eco.FeatureDefault.Description=")]
    public int Color
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Color,typeof(int))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Color,value,"Color");      }
      
    }

    [UmlElementAttribute(Id = "bd27a72f-782a-495c-89b7-f52559553b78", Index = 15)]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("id", Type="string", Header="id;;;string;False;False;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=;Changeability=Changeable;Checksum=1857934752;On commit execute;Eco.FeatureDefault.Description=")]
    public string id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id,typeof(string))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id,value,"id");      }
      
    }

    [UmlElementAttribute(Id = "f7e03c77-2a01-4795-a600-8cef65e13417", Index = 16)]
    [UmlTaggedValueAttribute("Eco.Length","-1")]
    [UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Description", Type="string", Header="Description;;;string;False;False;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.Length=-1;Eco.PMapper=StringAsText;;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=;Changeability=Changeable;Checksum=-1218190513;On commit execute;Eco.FeatureDefault.Description=")]
    public string Description
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description,typeof(string))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description,value,"Description");      }
      
    }

    [UmlElementAttribute("AssociationEnd", Id = "367e16ba-fe16-428d-baba-bee44383c211", Index = 17)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionPlacedVACPlacedVAC),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("PlacedVAC", Type="List(PlacedVAC)", Header="PlacedVAC;;Diagram that this particular VAC Definition is placed upon.;List(PlacedVAC);False;True;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=Diagram that this particular VAC Definition is placed upon.;Changeability=Changeable;Checksum=-919569689;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<PlacedVAC> PlacedVAC
    {
      get
      {
        return ((IEcoList<PlacedVAC>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedVAC,typeof(IEcoList<PlacedVAC>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "5b50dc95-8024-4e47-a084-43a683c2da7d", Index = 18)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("BusinessMotivations", Type="List(BusinessMotivation)", Header="BusinessMotivations;;Business Motivation that drives/motivates this particular VAC Definion. (BMM: Metallogram);List(BusinessMotivation);False;True;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=Business Motivation that drives/motivates this particular VAC Definion. (BMM: Metallogram);Changeability=Changeable;Checksum=623225637;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<BusinessMotivation> BusinessMotivations
    {
      get
      {
        return ((IEcoList<BusinessMotivation>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BusinessMotivations,typeof(IEcoList<BusinessMotivation>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "6b82f3b0-f0ea-48aa-a196-2aaa389c3416", Index = 19)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACDefinitionDetailingVACDefinitionVACStepUsedInVACSteps),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("UsedInVACSteps", Type="List(VACStep)", Header="UsedInVACSteps;;;List(VACStep);False;True;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=;Changeability=Changeable;Checksum=-362408243;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<VACStep> UsedInVACSteps
    {
      get
      {
        return ((IEcoList<VACStep>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsedInVACSteps,typeof(IEcoList<VACStep>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "bddd4d3a-c11b-4426-8a64-c3788fd26917", Index = 20)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.AbstractDiagramDiagramsVACDefinitionVACDefinition),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Diagrams", Type="List(AbstractDiagram)", Header="Diagrams;;A VACDefinition may be on 0..* diagrams.;List(AbstractDiagram);False;True;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=A VACDefinition may be on 0..* diagrams.;Changeability=Changeable;Checksum=1553073053;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<AbstractDiagram> Diagrams
    {
      get
      {
        return ((IEcoList<AbstractDiagram>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Diagrams,typeof(IEcoList<AbstractDiagram>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "c7bde3ba-b707-48a3-851d-e925a0b74370", Index = 21)]
    [UmlMetaAttributeAttribute("aggregation",AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACStepVACStepsVACDefinitionVACDefinition),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.Ordered","True")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("VACSteps", Type="List(VACStep)", Header="VACSteps;;Composite - Will be deleted if VACDefinion deleted.;List(VACStep);False;True;True;True;Composition;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=Composite - Will be deleted if VACDefinion deleted.;Changeability=Changeable;Checksum=-1053043488;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<VACStep> VACSteps
    {
      get
      {
        return ((IEcoList<VACStep>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VACSteps,typeof(IEcoList<VACStep>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = "f1bf4f08-97ba-4df2-a5d3-1ec2e9e1540d", Index = 22)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.SpanSpansVACDefinitionVACDefinition),Index=1)]
    [UmlMetaAttributeAttribute("multiplicity","0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Spans", Type="List(Span)", Header="Spans;;This Layer is spanned by 0..* Spans;List(Span);False;True;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=True;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..*;Documentation=This Layer is spanned by 0..* Spans;Changeability=Changeable;Checksum=219910294;On commit execute;Eco.FeatureDefault.Description=")]
    public IEcoList<Span> Spans
    {
      get
      {
        return ((IEcoList<Span>)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Spans,typeof(IEcoList<Span>))));
      }
    }
    private void LevelDerive(ref int res)
    {
      res = 1;
      if (UsedInVACSteps.Count > 0 && UsedInVACSteps[0].VACDefinition != null)
        res = 1 + UsedInVACSteps[0].VACDefinition.Level;
    }
    private void PresentationNameDerive(ref string res)
    {
      res = Level.ToString() + ". " + Name;
    }
  }
}
