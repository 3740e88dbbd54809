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
  
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "AssociationTwoEnds=self.AssociationEnd->size = 2@Error@@False@4b283269-b946-4961-b7e5" +
      "-3ee9ab7d8e64@")]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="b628459d-e14f-4837-bbf7-89c940f27eb1")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  public class Association : ModelElement {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Association(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
        this.ObjectCreated();
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Association(IContent content) : 
            base(content) {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Association() {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated() {
      this.id           = Guid.NewGuid().ToString();
     }
    
    public override string RuntimeNameDerive() {
      return GenerateValidRuntimeName(this.EffectiveName);
    }
    
    public bool IsDerived {
      get {
        return GetTaggedValueBool(Eco.UmlRt.UmlTaggedValues.Derived.Tag);
      }
    }
    
    public bool IsTransient {
      get {
        return GetTaggedValue(Eco.UmlRt.UmlTaggedValues.Persistence.Tag) == Eco.UmlRt.UmlTaggedValues.PersistenceTV.Transient;
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dc1d0398-67c7-49b8-b71a-9ffe179af3f4", Index=11)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string EffectiveName {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.EffectiveName, typeof(string)));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dffabaf6-0ddd-477c-b1d9-86f7b872d243", Index=12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string id {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.id, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.id, ((object)(value)), "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.CorePackage.A_5), Index=0)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="4c908013-d07c-41d6-8b9a-d97f97fcab14", Index=13)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Class Class {
      get {
        return (Class)(this.eco_Content.get_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.Class, typeof(Class)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.Class, ((object)(value)), "Class");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.CorePackage.A_4), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7dc2bd1d-e5eb-45d4-9897-48f675e477bb", Index=14)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<AssociationEnd> AssociationEnd {
      get {
        return (IEcoList<AssociationEnd>)(this.eco_Content.get_MemberByIndex_OfflineAware(Association.Eco_LoopbackIndices.AssociationEnd, typeof(IEcoList<AssociationEnd>)));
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
    
    private void EffectiveNameDerive(ref string res) {
      if (!string.IsNullOrEmpty(this.Name)) {
        res = this.Name;
        return ;
      }
      if ((this.AssociationEnd.Count > 1)) {
        AssociationEnd end1 = this.AssociationEnd[0];
        AssociationEnd end2 = this.AssociationEnd[1];
        //Ensure that the names are in consitant order.
        if ((string.Compare(end1.id, end2.id, true, System.Globalization.CultureInfo.InvariantCulture) < 0)) {
          end1 = end2;
          end2 = this.AssociationEnd[0];
        }
        if (((end1.Participant != null) 
              && (end2.Participant != null))) {
          res = end1.Participant.Name + end1.EffectiveName + end2.Participant.Name + end2.EffectiveName;
          return ;
        }
      }
      res = string.Empty;
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 11;
      
      public const int EffectiveName = 11;
      
      public const int id = 12;
      
      public const int Class = 13;
      
      public const int AssociationEnd = 14;
      
      public const int Eco_MemberCount = 15;
    }
  }
}
