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
  
  [UmlElementAttribute(Id="c2b0e621-bea4-44d4-b1d1-3fd8c7bab79f")]
  [PreserveAttribute()]
  [ChecksumAttribute(-1474773036)]
  public class AppPart : AbstractApp {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 20;
      
      public const int App = 20;
      public const int Eco_MemberCount = 21;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public AppPart(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (System.Exception ) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public AppPart(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public AppPart() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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
    [UmlElementAttribute("AssociationEnd", Id="5d2a51e0-4d8f-40cb-8b7b-3aab912df3b2", Index=20)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AppPartAppPartsAppApp), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public App App {
      get {
        return ((App)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(App))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "App");
      }
    }
  }
}
