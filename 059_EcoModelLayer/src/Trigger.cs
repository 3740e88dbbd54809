namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;
  
  
  [UmlElement(Id="330fb87c-78f0-44a0-995b-88b8030a12a2")]
  [Eco.UmlCodeAttributes.Preserve()]
  public class Trigger : MdrSuper {
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Trigger(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Trigger(IContent content) : 
        base(content) {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Trigger() : 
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
      
      public const int Transition = 2;
      
      public const int Eco_MemberCount = 3;
    }
    
    [UmlElement("AssociationEnd", Id="c1a0dbf5-d073-4ec7-93c8-e243c205a3d1", Index=2)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_10), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Transition Transition {
      get {
        return ((Transition)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Transition))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Transition");
      }
    }
  }
}
