namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System;
  using System.CodeDom.Compiler;
  using Eco.UmlCodeAttributes;

  [UmlElementAttribute(Id = "4305f75e-9d7c-4edf-88ef-288d8abcd76e")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [ChecksumAttribute(520061486)]
  public class CatalogEntryUsage : Eco.ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryUsage(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public CatalogEntryUsage(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryUsage()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.id = System.Guid.NewGuid().ToString();
    }
    
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      
      public const int id = 11;
      
      public const int UsedAsOutputInVACStep = 12;
      
      public const int UsedAsResourceInVACStep = 13;
      
      public const int UsedAsInputInVACStep = 14;
      
      public const int CatalogEntryState = 15;
      
      public const int CatalogEntry = 16;
      
      public const int Eco_MemberCount = 17;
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
    
    [UmlElementAttribute(Id = "0231ebe0-8135-4b8f-80c5-9f64ee64fd74", Index = 11)]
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
    
    [UmlElementAttribute("AssociationEnd", Id = "25262103-7733-4644-9ef3-23b3dac149b5", Index = 12)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACStepUsedAsOutputInVACStepCatalogEntryUsageOutputCatalogEntryUsage), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACStep UsedAsOutputInVACStep
    {
      get
      {
        return ((VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(VACStep))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "UsedAsOutputInVACStep");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "5879fb00-c0f8-4c2d-9ec9-30c43429d7c1", Index = 13)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryUsageResourcesVACStepUsedAsResourceInVACStep), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACStep UsedAsResourceInVACStep
    {
      get
      {
        return ((VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(VACStep))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "UsedAsResourceInVACStep");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "5c4d3938-bb7f-49fb-b5a9-d13d791a7d9a", Index = 14)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryUsageInputCatalogEntryUsageVACStepUsedAsInputInVACStep), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public VACStep UsedAsInputInVACStep
    {
      get
      {
        return ((VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACStep))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "UsedAsInputInVACStep");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "5db9ce9b-30fa-4571-87b4-46f9df2c3715", Index = 15)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryState CatalogEntryState
    {
      get
      {
        return ((CatalogEntryState)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(CatalogEntryState))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "CatalogEntryState");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "cca94b68-678c-4fdb-95cf-47c2a58b5602", Index = 16)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntry CatalogEntry
    {
      get
      {
        return ((CatalogEntry)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(CatalogEntry))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "CatalogEntry");
      }
    }
  }
}
