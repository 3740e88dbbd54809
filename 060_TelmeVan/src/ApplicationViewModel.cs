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
  
  [UmlElementAttribute(Id="6af4eb3a-5090-4a61-988e-4cba40686e8e")]
  [PreserveAttribute()]
  [ChecksumAttribute(-1899387580)]
  public class ApplicationViewModel : MdrSuper {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int id = 2;
      public const int Comment = 3;
      public const int Span = 4;
      public const int AbstractApp = 5;
      public const int Eco_MemberCount = 6;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public ApplicationViewModel(IEcoServiceProvider serviceProvider) : 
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
    public ApplicationViewModel(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public ApplicationViewModel() {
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
    [UmlElementAttribute(Id="3bcd242f-490c-4680-a8a3-4f67ee3b7e6b", Index=2)]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "id");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="fdd54fe9-9ddb-46da-97fe-62198ab5ad07", Index=3)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string Comment {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Comment");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="de6bf2f9-49a1-4176-b405-05a534f3ef7d", Index=4)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanApplicationViewModelApplicationViewModel), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Span Span {
      get {
        return ((Span)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Span))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Span");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="f633d062-f650-4205-a582-37ad9bc90712", Index=5)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppAbstractAppApplicationViewModelApplicationViewModel), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public AbstractApp AbstractApp {
      get {
        return ((AbstractApp)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(AbstractApp))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "AbstractApp");
      }
    }
  }
}
