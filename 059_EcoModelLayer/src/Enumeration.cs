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
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a3929799-6c53-47ad-8c03-d9b59f2ccd44")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  public class Enumeration : Datatype {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Enumeration(IEcoServiceProvider serviceProvider) : 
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
    public Enumeration(IContent content) : 
            base(content) {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Enumeration() {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated() {
      this.id           = Guid.NewGuid().ToString();
     }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5ee7c149-e4c0-41ac-b553-0d1cb359211f", Index=18)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public bool IncludeInCodeGen {
      get {
        return (bool)(this.eco_Content.get_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.IncludeInCodeGen, typeof(bool)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.IncludeInCodeGen, ((object)(value)), "IncludeInCodeGen");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7907b806-49b0-40c2-89ef-ab5fee49266a", Index=19)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string id {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.id, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.id, ((object)(value)), "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f63b7d91-c55b-406f-b208-40da65038d14", Index=20)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string CodeComment {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.CodeComment, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.CodeComment, ((object)(value)), "CodeComment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1..*")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.CorePackage.EnumValueEnumValuesEnumerationEnumeration), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="cc8a53bf-49c3-48be-a263-dd92eb8df5b9", Index=21)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<EnumValue> EnumValues {
      get {
        return (IEcoList<EnumValue>)(this.eco_Content.get_MemberByIndex_OfflineAware(Enumeration.Eco_LoopbackIndices.EnumValues, typeof(IEcoList<EnumValue>)));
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
      
      public const int Eco_FirstMember = 18;
      
      public const int IncludeInCodeGen = 18;
      
      public const int id = 19;
      
      public const int CodeComment = 20;
      
      public const int EnumValues = 21;
      
      public const int Eco_MemberCount = 22;
    }
  }
}
