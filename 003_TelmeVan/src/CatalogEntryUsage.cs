namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="4305f75e-9d7c-4edf-88ef-288d8abcd76e")]
  [Preserve]
  [Checksum(-1453385235)]
  public class CatalogEntryUsage : ModelElement
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryUsage(IEcoServiceProvider serviceProvider) : 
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

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryUsage(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryUsage()
    {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.id=System.Guid.NewGuid().ToString();
    }

    [UmlElement(Index=11, Id="0231ebe0-8135-4b8f-80c5-9f64ee64fd74")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "id");
      }
    }

    [UmlElement("AssociationEnd", Index=12, Id="25262103-7733-4644-9ef3-23b3dac149b5")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACStepUsedAsOutputInVACStepCatalogEntryUsageOutputCatalogEntryUsage), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACStep UsedAsOutputInVACStep
    {
      get
      {
        return (VACStep)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(VACStep));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "UsedAsOutputInVACStep");
      }
    }

    [UmlElement("AssociationEnd", Index=13, Id="5879fb00-c0f8-4c2d-9ec9-30c43429d7c1")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryUsageResourcesVACStepUsedAsResourceInVACStep), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACStep UsedAsResourceInVACStep
    {
      get
      {
        return (VACStep)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(VACStep));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "UsedAsResourceInVACStep");
      }
    }

    [UmlElement("AssociationEnd", Index=14, Id="5c4d3938-bb7f-49fb-b5a9-d13d791a7d9a")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryUsageInputCatalogEntryUsageVACStepUsedAsInputInVACStep), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public VACStep UsedAsInputInVACStep
    {
      get
      {
        return (VACStep)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACStep));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "UsedAsInputInVACStep");
      }
    }

    [UmlElement("AssociationEnd", Index=15, Id="5db9ce9b-30fa-4571-87b4-46f9df2c3715")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryState CatalogEntryState
    {
      get
      {
        return (CatalogEntryState)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(CatalogEntryState));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "CatalogEntryState");
      }
    }

    [UmlElement("AssociationEnd", Index=16, Id="cca94b68-678c-4fdb-95cf-47c2a58b5602")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntry CatalogEntry
    {
      get
      {
        return (CatalogEntry)this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(CatalogEntry));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "CatalogEntry");
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember=11;
      public const int id=11;
      public const int UsedAsOutputInVACStep=12;
      public const int UsedAsResourceInVACStep=13;
      public const int UsedAsInputInVACStep=14;
      public const int CatalogEntryState=15;
      public const int CatalogEntry=16;
      public const int Eco_MemberCount=17;
    }
  }
}
