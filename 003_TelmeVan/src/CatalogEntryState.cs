namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="6bdbd971-2eb9-4710-96bb-68187327994b")]
  [Preserve]
  [Checksum(2012916448)]
  public class CatalogEntryState : ModelElement
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryState(IEcoServiceProvider serviceProvider) : 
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
    public CatalogEntryState(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntryState()
    {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.id=System.Guid.NewGuid().ToString();
    }

    [UmlElement(Index=11, Id="89698388-aca9-45a8-8988-80ae406c48dc")]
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

    [UmlElement("AssociationEnd", Index=12, Id="1ce72115-44fc-46b6-89e0-b43e10f4bcf7")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public CatalogEntry CatalogEntry
    {
      get
      {
        return (CatalogEntry)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(CatalogEntry));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "CatalogEntry");
      }
    }

    [UmlElement("AssociationEnd", Index=13, Id="2d44b32d-fc7a-4ff7-8b76-4a8ae2e2a25c")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<CatalogEntryUsage> CatalogEntryUsage
    {
      get
      {
        return (IEcoList<CatalogEntryUsage>)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(IEcoList<CatalogEntryUsage>));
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
      public const int CatalogEntry=12;
      public const int CatalogEntryUsage=13;
      public const int Eco_MemberCount=14;
    }
  }
}
