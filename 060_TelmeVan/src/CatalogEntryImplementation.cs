namespace TelmeVan {
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.OnlineExpressionEvaluator;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  
  [UmlElementAttribute(Id="4be07baa-d6b7-43b1-a299-eab0ccb8f3de")]
  [PreserveAttribute()]
  [ChecksumAttribute(-551411305)]
  public class CatalogEntryImplementation : MdrSuper {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int Comment = 2;
      public const int id = 3;
      public const int CatalogEntry = 4;
      public const int ModelElement = 5;
      public const int Eco_MemberCount = 6;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryImplementation(IEcoServiceProvider serviceProvider) : 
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
    public CatalogEntryImplementation(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public CatalogEntryImplementation() {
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
    [UmlElementAttribute(Id="9fb02a8a-d879-425d-ae06-b052d0db25b8", Index=2)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string Comment {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Comment");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="fb37f33a-00e4-4565-90be-1534c05f485e", Index=3)]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "id");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="59b0b9ca-98b0-4397-afe6-03c31f8af5dd", Index=4)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public CatalogEntry CatalogEntry {
      get {
        return ((CatalogEntry)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(CatalogEntry))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "CatalogEntry");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="6dc44180-879f-4570-ac03-130e6678c381", Index=5)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogNamesModelElementModelElement), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ModelLayer.ModelElement ModelElement {
      get {
        return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ModelLayer.ModelElement))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "ModelElement");
      }
    }
  }
}
