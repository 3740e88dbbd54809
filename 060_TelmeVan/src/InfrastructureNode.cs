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

  [UmlElement(Id="44043b3e-0b62-4968-91de-eab7ef147d2b")]
  [Preserve]
  [Checksum(-625800221)]
  public class InfrastructureNode : Eco.ModelLayer.ModelElement
  {
    /// <summary>
    /// Loopback Information Class InfrastructureNode Constant Definitions
    /// </summary>
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 11;
      public const int id = 11;
      public const int NodeType = 12;
      public const int Description = 13;
      public const int Technology = 14;
      public const int StrategicActivity = 15;
      public const int InfrastructureService = 16;
      public const int Eco_MemberCount = 17;
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public InfrastructureNode(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public InfrastructureNode(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public InfrastructureNode() : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.id = System.Guid.NewGuid().ToString();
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

    [UmlElement(Id="2dfaefc2-0cac-4abc-b30f-8c0b209652dc", Index=11)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "id");
      }
    }

    [UmlElement(Id="6ab75192-23e8-4c78-b357-5263ccfe0991", Index=12)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public InfrastructureNodeTypeEnum NodeType
    {
      get
      {
        return ((InfrastructureNodeTypeEnum)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(InfrastructureNodeTypeEnum))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "NodeType");
      }
    }

    [UmlElement(Id="eb9ee377-14c8-42a3-b754-f9395329c982", Index=13)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Description
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Description");
      }
    }

    [UmlElement("AssociationEnd", Id="81495e23-e3fb-4f5c-a1f1-8ceeedb9dfda", Index=14)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TechnologyTechnologyInfrastructureNodeInfrastructureNode), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.Technology Technology
    {
      get
      {
        return ((TelmeVan.Technology)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.Technology))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Technology");
      }
    }

    [UmlElement("AssociationEnd", Id="85bc07af-a15d-4591-80e5-e7cc0d986063", Index=15)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StrategicActivityStrategicActivityInfrastructureNodeInfrastructureNode), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity> StrategicActivity
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity>))));
      }
    }

    [UmlElement("AssociationEnd", Id="f9b51b16-3b13-4252-99a3-4aa163e064e5", Index=16)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService> InfrastructureService
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService>)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService>))));
      }
    }
  }
}
