namespace TelmeVan {
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.OnlineExpressionEvaluator;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  
  [UmlElementAttribute(Id="3c1a1e05-65c8-4253-98f6-92767f04bd55")]
  [PreserveAttribute()]
  [ChecksumAttribute(-306367792)]
  public class CatalogEntry : ModelElement {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 11;
      
      public const int id = 11;
      public const int Description = 12;
      public const int CatalogEntryUsage = 13;
      public const int CatalogEntryState = 14;
      public const int CatalogEntryImplementation = 15;
      public const int Eco_MemberCount = 16;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntry(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
        this.ObjectCreated();
      }
      catch (System.Exception ) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntry(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntry() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated() {
      // ECO custom creator start
      this.id = System.Guid.NewGuid().ToString();
      // ECO custom creator end
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="ca490ac7-7046-47e4-bd0c-6c281e00e5e9", Index=11)]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "id");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="f08092eb-4e7d-45c7-b78d-d21800870954", Index=12)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string Description {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "Description");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="35667033-dbe4-466c-babf-56f620d29576", Index=13)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ObjectImplementation.IEcoList<CatalogEntryUsage> CatalogEntryUsage {
      get {
        return ((Eco.ObjectImplementation.IEcoList<CatalogEntryUsage>)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ObjectImplementation.IEcoList<CatalogEntryUsage>))));
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="7b5f407e-eab1-4a2b-9abd-c69f11da1e51", Index=14)]
    [UmlMetaAttributeAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ObjectImplementation.IEcoList<CatalogEntryState> CatalogEntryState {
      get {
        return ((Eco.ObjectImplementation.IEcoList<CatalogEntryState>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<CatalogEntryState>))));
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="fb4370f9-79d8-4daf-9f90-ea1b5f472218", Index=15)]
    [UmlMetaAttributeAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ObjectImplementation.IEcoList<CatalogEntryImplementation> CatalogEntryImplementation {
      get {
        return ((Eco.ObjectImplementation.IEcoList<CatalogEntryImplementation>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ObjectImplementation.IEcoList<CatalogEntryImplementation>))));
      }
    }
  }
}
