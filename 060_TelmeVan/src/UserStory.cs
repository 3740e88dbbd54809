using System;
using System.CodeDom.Compiler;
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
  [UmlElementAttribute(Id = "9507e007-f13a-4314-952c-202b9de31402")]
  [PreserveAttribute]
  [ChecksumAttribute(-632471566)]
  public class UserStory : ModelElement
  {
  
    /* Constructed using a IEcoServiceProvider */
    [GeneratedCode("ECO", "7.1.0.0")]
    public UserStory(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public UserStory(IContent content) : base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public UserStory() 
    {
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    private void ObjectCreated()
    {
      id = System.Guid.NewGuid().ToString();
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
      public const int Story = 11;
      public const int id = 12;
      public const int Actor = 13;
      public const int VACStep = 14;
      
      public const int Eco_MemberCount = 15;
    }

    [UmlElementAttribute(Id = "0c85c521-db08-4830-ad36-963231d6ac35", Index = 11)]
    [UmlTaggedValueAttribute("Eco.Length","-1")]
    [UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Story", Type="string", Header="Story;;Story used in a User Story ;string;False;False;True;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.Length=-1;Eco.PMapper=StringAsText;;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Documentation=Story used in a User Story ;Changeability=Changeable;Checksum=-1218190513;On commit execute;Eco.FeatureDefault.Description=")]
    public string Story
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Story,typeof(string))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Story,value,"Story");      }
      
    }

    [UmlElementAttribute(Id = "e5ce9fd2-2a7a-4521-bb8f-8c2c9806823b", Index = 12)]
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

    [UmlElementAttribute("AssociationEnd", Id = "e3b0df52-2c89-456b-b570-b959a4e8cab0", Index = 13)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.ActorActorUserStoryUserStory),Index=0)]
    [UmlMetaAttributeAttribute("multiplicity","0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("Actor", Type="Actor", Header="Actor;;;Actor;False;False;False;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=False;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..1;Documentation=;Changeability=Changeable;Checksum=765367795;On commit execute;Eco.FeatureDefault.Description=")]
    public Actor Actor
    {
      get
      {
        return ((Actor)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Actor,typeof(Actor))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Actor,value,"Actor");      }
      
    }

    [UmlElementAttribute("AssociationEnd", Id = "f5dbb849-56c8-4e72-9f9c-3509c7c0dd87", Index = 14)]
    [UmlMetaAttributeAttribute("association",typeof(ExtendedModelLayerPackage.VACStepVACStepUserStoryUserStory),Index=0)]
    [UmlMetaAttributeAttribute("multiplicity","0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlSignatureAttribute("VACStep", Type="VACStep", Header="VACStep;;;VACStep;False;False;False;False;None;Any;Editable;Eco.FeatureDefault.IdeWidth=0;Eco.FeatureDefault.IdeHeight=1;Eco.UmlBits.IsMultivalued=False;Eco.Rule.DeleteRule=NeedNotBeEmptyNoWarning;Eco.FeatureDefault.OclExpression=;Eco.FeatureDefault.OnCommitExec=;Multiplicity=0..1;Documentation=;Changeability=Changeable;Checksum=1248988465;On commit execute;Eco.FeatureDefault.Description=")]
    public VACStep VACStep
    {
      get
      {
        return ((VACStep)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VACStep,typeof(VACStep))));
      }
			set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VACStep,value,"VACStep");      }
      
    }
  }
}
