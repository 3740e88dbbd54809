namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using System.Linq;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.ObjectSpaceStatement;
  using Eco.ObjectSpaceStatement.Collections;
  using Eco.Handles;
  using Eco.UmlCodeAttributes;
  using Eco.ViewModelLayerGenerator;
  using Eco.Handles.Csv;
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="76d44d83-d471-429e-8fa0-d0812af57c29")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  public class EnumValue : MdrSuper {
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4b6ff4e9-5476-40c1-8250-404d880989ac")]
    public void MoveUp() {
      if (this.Enumeration != null) {
        Enumeration enumeration = this.Enumeration;
        int index = enumeration.EnumValues.IndexOf(this);
        index--;
        if ((index > -1)) {
          // Remove from current position.
          enumeration.EnumValues.Remove(this);
          // Insert in new position.
          enumeration.EnumValues.Insert(index, this);
        }
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="baad5047-db7a-4637-bc7d-61aa261b4b41")]
    public void MoveDown() {
      if (this.Enumeration != null) {
        Enumeration enumeration = this.Enumeration;
        int index = enumeration.EnumValues.IndexOf(this);
        index++;
        if ((index < enumeration.EnumValues.Count)) {
          // Remove from current position.
          enumeration.EnumValues.Remove(this);
          // Insert in new position.
          enumeration.EnumValues.Insert(index, this);
        }
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public EnumValue(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public EnumValue(IContent content) : 
            base(content) {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public EnumValue() {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="410a6b2e-43cf-420f-bf21-e77417dc39a9", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string Name {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.Name, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.Name, ((object)(value)), "Name");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="70f869c8-782f-4ff2-9744-0efd11a59348", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Nullable<int> IntValue {
      get {
        return (Nullable<int>)(this.eco_Content.get_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.IntValue, typeof(Nullable<int>)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.IntValue, ((object)(value)), "IntValue");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a6f147c8-5d66-4a17-abfa-a8057877730e", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public string CodeComment {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.CodeComment, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.CodeComment, ((object)(value)), "CodeComment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.CorePackage.EnumValueEnumValuesEnumerationEnumeration), Index=0)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="0bc9c0bc-8c26-4528-9567-7be0adb31405", Index=5)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Enumeration Enumeration {
      get {
        return (Enumeration)(this.eco_Content.get_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.Enumeration, typeof(Enumeration)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(EnumValue.Eco_LoopbackIndices.Enumeration, ((object)(value)), "Enumeration");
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
      
      public const int Name = 2;
      
      public const int IntValue = 3;
      
      public const int CodeComment = 4;
      
      public const int Enumeration = 5;
      
      public const int Eco_MemberCount = 6;
    }
  }
}
