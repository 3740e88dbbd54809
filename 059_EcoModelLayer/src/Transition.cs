namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;
  
  
  [UmlElement(Id="cb0dc54d-e04a-4e8f-8c39-ad3ec1222e23")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Source.Name+\'->\'+self.Target.Name")]
  [Eco.UmlCodeAttributes.Preserve()]
  public class Transition : MdrSuper {
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Transition(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider) {
      try {
        this.ObjectCreated();
      }
      catch (System.Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Transition(IContent content) : 
        base(content) {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Transition() : 
        base() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated() {
      this.id = System.Guid.NewGuid().ToString();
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
      
      public const int id = 2;
      
      public const int GuardConstraints = 3;
      
      public const int Guard = 4;
      
      public const int Region = 5;
      
      public const int Trigger = 6;
      
      public const int Constraints = 7;
      
      public const int OwningClass = 8;
      
      public const int Target = 9;
      
      public const int Source = 10;
      
      public const int Effect = 11;
      
      public const int Eco_MemberCount = 12;
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="2c973d61-ea6c-44b1-8175-8bc4991e95b2", Index=2)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "id");
      }
    }
    
    [UmlElement(Id="f969004f-3220-4d70-b4b2-56c2e37ff454", Index=3)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Constraints.Name->asCommaList")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string GuardConstraints {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
    }
    
    [UmlElement(Id="fc911db6-adab-416e-bb8e-643a8fa10bdd", Index=4)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Expression Guard {
      get {
        return ((Expression)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Expression))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Guard");
      }
    }
    
    [UmlElement("AssociationEnd", Id="143fbf65-6fc6-4526-9d0f-b0b6f879d59b", Index=5)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_19), Index=0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Region Region {
      get {
        return ((Region)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Region))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Region");
      }
    }
    
    [UmlElement("AssociationEnd", Id="266e1cb4-7dd8-4072-b947-c9323883acc7", Index=6)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_10), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Trigger Trigger {
      get {
        return ((Trigger)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Trigger))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Trigger");
      }
    }
    
    [UmlElement("AssociationEnd", Id="7656060b-bcde-44ba-a7ab-d2e6684f9641", Index=7)]
    [UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ConstraintConstraintsTransitionTransitions), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlTaggedValue("DoNotPersist", "true")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Constraint> Constraints {
      get {
        return ((IEcoList<Constraint>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<Constraint>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="99a69576-33d4-4fda-abc7-68e013341a3c", Index=8)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.ClassOwningClassTransitionTransitionOwningClass), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class OwningClass {
      get {
        return ((Class)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Class))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="c8c2d94c-0dbe-4148-a6ac-2ca28056f2a7", Index=9)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_15), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Vertex Target {
      get {
        return ((Vertex)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Vertex))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Target");
      }
    }
    
    [UmlElement("AssociationEnd", Id="e2945063-570f-4ce2-a8da-d68b3a23c4cb", Index=10)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_14), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Vertex Source {
      get {
        return ((Vertex)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Vertex))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "Source");
      }
    }
    
    [UmlElement("AssociationEnd", Id="f1c1cc0b-10e8-4b1e-8a2c-4dc067334c33", Index=11)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_9), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Activity Effect {
      get {
        return ((Activity)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Activity))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Effect");
      }
    }
    
    private void OwningClassDerive(ref Class res) {
      res = null;
      if ((this.Source != null)) {      
        ModelElement m = this.Source.Container;
      while ((m is Region) && ((m as Region).State != null))
      {
        m = (m as Region).State.Container;
      }

      if ((m is Region) && ((m as Region).StateAttribute != null))
      {
        m = (m as Region).StateAttribute.Owner;
        res = m as Class;
      }
      }
    }
  }
}
