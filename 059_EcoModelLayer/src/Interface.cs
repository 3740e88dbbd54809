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
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c763a524-26a7-4b90-91d4-eb79787d05a0")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  public class Interface : Classifier {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Interface(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Interface(IContent content) : 
            base(content) {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public Interface() {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::Eco.ModelLayer.CorePackage.ClassImplementedByInterfaceImplements), Index=0)]
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ca13cc1e-8760-4952-a4bf-b5376f65ff68", Index=16)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Class> ImplementedBy {
      get {
        return (IEcoList<Class>)(this.eco_Content.get_MemberByIndex_OfflineAware(Interface.Eco_LoopbackIndices.ImplementedBy, typeof(IEcoList<Class>)));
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
      
      public const int Eco_FirstMember = 16;
      
      public const int ImplementedBy = 16;
      
      public const int Eco_MemberCount = 17;
    }
  }
}
