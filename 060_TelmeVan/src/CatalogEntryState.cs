namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System;
  using System.CodeDom.Compiler;
  using Eco.UmlCodeAttributes;

  [UmlElementAttribute(Id = "6bdbd971-2eb9-4710-96bb-68187327994b")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [ChecksumAttribute(1169595512)]
  public class CatalogEntryState : Eco.ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryState(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public CatalogEntryState(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryState()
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
      
      public const int CatalogEntry = 12;
      
      public const int CatalogEntryUsage = 13;
      
      public const int Eco_MemberCount = 14;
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
    
    [UmlElementAttribute(Id = "89698388-aca9-45a8-8988-80ae406c48dc", Index = 11)]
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
    
    [UmlElementAttribute("AssociationEnd", Id = "1ce72115-44fc-46b6-89e0-b43e10f4bcf7", Index = 12)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntry CatalogEntry
    {
      get
      {
        return ((CatalogEntry)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(CatalogEntry))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "CatalogEntry");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "2d44b32d-fc7a-4ff7-8b76-4a8ae2e2a25c", Index = 13)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<CatalogEntryUsage> CatalogEntryUsage
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<CatalogEntryUsage>)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ObjectImplementation.IEcoList<CatalogEntryUsage>))));
      }
    }
  }
}
