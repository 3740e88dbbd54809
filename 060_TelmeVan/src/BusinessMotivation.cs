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
  
  [UmlElementAttribute(Id="d2d4a650-0568-4d3f-ab2f-b98fd56b0eca")]
  [PreserveAttribute()]
  [ChecksumAttribute(-870900837)]
  public class BusinessMotivation : ModelElement {

    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 11;
      
      public const int id = 11;
      public const int Motivation = 12;
      public const int Stakeholder = 13;
      public const int VACDefinition = 14;
      public const int Eco_MemberCount = 15;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public BusinessMotivation(IEcoServiceProvider serviceProvider) : 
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
    public BusinessMotivation(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public BusinessMotivation() {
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
    [UmlElementAttribute(Id="253ea66d-8178-4350-8494-0e259aee7599", Index=11)]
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
    [UmlElementAttribute(Id="dbef7d54-0c3a-47a6-ae19-0357d6b0951c", Index=12)]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    public string Motivation {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "Motivation");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="5500d860-4222-4cd6-8998-d52767a2b59d", Index=13)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.BusinessMotivationBusinessMotivationsActorStakeholder), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Actor Stakeholder {
      get {
        return ((Actor)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Actor))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Stakeholder");
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElementAttribute("AssociationEnd", Id="7ae20985-949e-4b6f-9e07-438886a14d5d", Index=14)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public VACDefinition VACDefinition {
      get {
        return ((VACDefinition)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACDefinition))));
      }
      set {
        // ECO custom property setter start
        // ECO custom property setter end
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "VACDefinition");
      }
    }
  }
}
