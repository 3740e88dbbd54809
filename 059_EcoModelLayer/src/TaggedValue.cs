namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;
  
  
  [UmlElement(Id="4e83bba7-e4c6-42fc-bf1b-50b96eb44914")]
  [Eco.UmlCodeAttributes.Preserve()]
  public class TaggedValue : MdrSuper {
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public TaggedValue(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public TaggedValue(IContent content) : 
        base(content) {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public TaggedValue() : 
        base() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int Value = 2;
      
      public const int Tag = 3;
      
      public const int ModelElement = 4;
      
      public const int Eco_MemberCount = 5;
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="263db3fe-a74b-413d-bd84-16cf3644b655", Index=2)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Value {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Value");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="495bfaa7-6d7c-44d5-8caf-1f933a09a3e5", Index=3)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Tag {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Tag");
      }
    }
    
    [UmlElement("AssociationEnd", Id="748c06aa-f645-45c9-8b2d-8fac0b6b0021", Index=4)]
    [UmlMetaAttribute("association", typeof(ModelLayer.ExtensionMechanismsPackage.TaggedValueTaggedValueModelElementModelElement), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public ModelElement ModelElement {
      get {
        return ((ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(ModelElement))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "ModelElement");
      }
    }
  }
}
