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
  
  [UmlElementAttribute(Id="4659da66-687c-47f5-928a-f4f7db41cb38")]
  [PreserveAttribute()]
  [ChecksumAttribute(555581018)]
  public class BusinessService : ModelElement {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 11;
      
      public const int Purpose = 11;
      public const int SLAText = 12;
      public const int id = 13;
      public const int VACStep = 14;
      public const int AbstractApp = 15;
      public const int Eco_MemberCount = 16;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public BusinessService(IEcoServiceProvider serviceProvider) : 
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
    public BusinessService(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public BusinessService() {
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
    [UmlElementAttribute(Id="3d6c6ed2-c27b-4e13-8850-ed545fb414e7", Index=11)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string Purpose {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Purpose");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="84e4b74b-ee5e-4642-9bd3-9152959e9264", Index=12)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string SLAText {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "SLAText");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute(Id="c65bcbf0-7082-4412-8bfc-f366d9753727", Index=13)]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "id");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="0fe19853-b7c8-481f-a177-e414c8222511", Index=14)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACStepVACStepBusinessServiceBusinessService), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public VACStep VACStep {
      get {
        return ((VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACStep))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "VACStep");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="3435677c-db87-4f1a-9ac2-ad4482b2e8c3", Index=15)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.BusinessServiceBusinessServiceAbstractAppAbstractApp), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public AbstractApp AbstractApp {
      get {
        return ((AbstractApp)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(AbstractApp))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "AbstractApp");
      }
    }
  }
}
