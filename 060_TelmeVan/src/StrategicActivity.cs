using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ExceptionHandling;
using Eco.LinqExtender;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [global::Eco.UmlCodeAttributes.UmlElement(Id = "f51b961a-1ad4-48b3-8bc8-0c3d12823be5")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(1100613065)]
  public class StrategicActivity : global::Eco.ModelLayer.MdrSuper
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicActivity(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base (serviceProvider)
    {
      try
      {
      }
      catch (global::System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicActivity(global::Eco.ObjectImplementation.IContent content) : base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicActivity() : base()
    {
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int IsMilestone = 2;
      public const int Stop = 3;
      public const int ActivityType = 4;
      public const int Description = 5;
      public const int Start = 6;
      public const int InfrastructureNode = 7;
      public const int StrategicProject = 8;
      public const int VACStep = 9;
      public const int AbstractApp = 10;
      public const int Eco_MemberCount = 11;
    }

    [UmlElement(Id = "42ece1ca-0eba-40d1-8d6a-8a264b95e21d", Index = 2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public bool IsMilestone
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "IsMilestone");
      }
    }

    [UmlElement(Id = "5df53b5b-9e65-49a6-b51b-346857421741", Index = 3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public System.DateTime Stop
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.DateTime))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "Stop");
      }
    }

    [UmlElement(Id = "9c02a19d-4256-49ca-aaf1-2aadb1e23fe9", Index = 4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public ActivityType ActivityType
    {
      get
      {
        return ((ActivityType)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(ActivityType))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "ActivityType");
      }
    }

    [UmlElement(Id = "e6cba0dc-e945-4477-b7f3-edc89fa7c136", Index = 5)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string Description
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, ((object)(value)), "Description");
      }
    }

    [UmlElement(Id = "ef481808-b299-42f8-8e9b-eca5f3a063ca", Index = 6)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public System.DateTime Start
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.DateTime))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, ((object)(value)), "Start");
      }
    }

    [UmlElement("AssociationEnd", Id = "1c42b2ef-c559-404c-ade3-0cb4ba06e07b", Index = 7)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.StrategicActivityStrategicActivityInfrastructureNodeInfrastructureNode), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public InfrastructureNode InfrastructureNode
    {
      get
      {
        return ((InfrastructureNode)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(InfrastructureNode))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, ((object)(value)), "InfrastructureNode");
      }
    }

    [UmlElement("AssociationEnd", Id = "468f9067-c17b-4e96-b7e6-a05eacfb94c0", Index = 8)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.StrategicActivityStrategicActivityStrategicProjectStrategicProject), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicProject StrategicProject
    {
      get
      {
        return ((StrategicProject)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(StrategicProject))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, ((object)(value)), "StrategicProject");
      }
    }

    [UmlElement("AssociationEnd", Id = "83e7d3b3-f6e7-4d0f-8bb9-a947c41bae83", Index = 9)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.VACStepVACStepStrategicActivityStrategicActivity), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<VACStep> VACStep
    {
      get
      {
        return ((global::Eco.ObjectImplementation.IEcoList<VACStep>)(eco_Content.get_MemberByIndex_OfflineAware(9, typeof(global::Eco.ObjectImplementation.IEcoList<VACStep>))));
      }
    }

    [UmlElement("AssociationEnd", Id = "daf000ef-0b99-46ba-9277-bb4e86732a0f", Index = 10)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.StrategicActivityStrategicActivityAbstractAppAbstractApp), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public AbstractApp AbstractApp
    {
      get
      {
        return ((AbstractApp)(eco_Content.get_MemberByIndex_OfflineAware(10, typeof(AbstractApp))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(10, ((object)(value)), "AbstractApp");
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  }
}
