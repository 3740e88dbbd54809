namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.ObjectSpaceStatement;
  using Eco.ObjectSpaceStatement.Collections;
  using Eco.Handles;
  using Eco.UmlCodeAttributes;
  using Eco.ViewModelLayerGenerator;
  using Eco.Handles.Csv;
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3f3578ab-039b-425f-afa8-1841a3b0586e")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  public class Activity : MdrSuper {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Activity(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Activity(IContent content) : 
            base(content) {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Activity() {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="139d3ae8-2b77-4b20-9acc-d6653a5f0837", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string Body {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.Body, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.Body, ((object)(value)), "Body");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.StateMachinesPackage.A_18), Index=0)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="081ae4b6-87bb-400a-861a-3960b926ada9", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public State ExitOf {
      get {
        return (State)(this.eco_Content.get_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.ExitOf, typeof(State)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.ExitOf, ((object)(value)), "ExitOf");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.StateMachinesPackage.A_9), Index=0)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="412496dc-1851-45d5-836e-971aeee1cca2", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Transition Transition {
      get {
        return (Transition)(this.eco_Content.get_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.Transition, typeof(Transition)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.Transition, ((object)(value)), "Transition");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.StateMachinesPackage.A_17), Index=1)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ec5229d8-1b82-4765-b639-c064a1a2aec7", Index=5)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public State EntryOf {
      get {
        return (State)(this.eco_Content.get_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.EntryOf, typeof(State)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Activity.Eco_LoopbackIndices.EntryOf, ((object)(value)), "EntryOf");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int Body = 2;
      
      public const int ExitOf = 3;
      
      public const int Transition = 4;
      
      public const int EntryOf = 5;
      
      public const int Eco_MemberCount = 6;
    }
  }
}
