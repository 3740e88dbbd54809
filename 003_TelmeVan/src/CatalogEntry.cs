namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3c1a1e05-65c8-4253-98f6-92767f04bd55")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)198888594))]
  public class @CatalogEntry : Eco.ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @CatalogEntry(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        this.ObjectCreated();
      }
      catch (System.Exception _exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @CatalogEntry(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @CatalogEntry()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.id = (System.Guid.NewGuid()).ToString();
    }
    
    public struct Eco_LoopbackIndices
    {
      // Members
      public const int Eco_FirstMember = 11;
      
      public const int id = 11;
      
      public const int Description = 12;
      
      public const int CatalogEntryUsage = 13;
      
      public const int CatalogEntryState = 14;
      
      public const int CatalogEntryImplementation = 15;
      
      public const int Eco_MemberCount = 16;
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ca490ac7-7046-47e4-bd0c-6c281e00e5e9", Index=11)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)11), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)11), value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f08092eb-4e7d-45c7-b78d-d21800870954", Index=12), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Description
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)12), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)12), value, "Description");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="35667033-dbe4-466c-babf-56f620d29576", Index=13), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage), Index=1), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryUsage> CatalogEntryUsage
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryUsage>)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)13), typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryUsage>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7b5f407e-eab1-4a2b-9abd-c69f11da1e51", Index=14), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry), Index=1), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryState> CatalogEntryState
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryState>)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)14), typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryState>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="fb4370f9-79d8-4daf-9f90-ea1b5f472218", Index=15), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry), Index=1), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryImplementation> CatalogEntryImplementation
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryImplementation>)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)15), typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryImplementation>))));
      }
    }
  }
}
