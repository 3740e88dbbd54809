namespace Eco {
  namespace Modlr {
    
    
    namespace ExtendedModelLayer {
      
      namespace ViewModelCodeGen_EATree {
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class InfrastructureNode : global::Eco.ViewModel.Runtime.VMClass {
          
          public InfrastructureNode() : 
              base() {
          }
          
          public InfrastructureNode(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class ProcessAsTree : global::Eco.ViewModel.Runtime.VMClass {
          
          public ProcessAsTree() : 
              base() {
          }
          
          public ProcessAsTree(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree> VACSteps {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree>)(GetMemberOfflineAware("VACSteps", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree() : 
              base() {
          }
          
          public StepAsTree(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree2> SubNodes {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree2>)(GetMemberOfflineAware("SubNodes", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree2>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree2 : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree2() : 
              base() {
          }
          
          public StepAsTree2(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree3> SubNodes {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree3>)(GetMemberOfflineAware("SubNodes", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree3>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree3 : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree3() : 
              base() {
          }
          
          public StepAsTree3(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree4> SubNodes {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree4>)(GetMemberOfflineAware("SubNodes", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree4>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree4 : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree4() : 
              base() {
          }
          
          public StepAsTree4(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree5> SubNodes {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree5>)(GetMemberOfflineAware("SubNodes", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree5>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree5 : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree5() : 
              base() {
          }
          
          public StepAsTree5(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
          
          [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
          [System.ComponentModel.BindableAttribute(true)]
          public System.Collections.Generic.IList<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree6> SubNodes {
            get {
              return ((ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree6>)(GetMemberOfflineAware("SubNodes", typeof(ViewModel.Runtime.VMManyAssociation<global::Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree.StepAsTree6>))));
            }
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class StepAsTree6 : global::Eco.ViewModel.Runtime.VMClass {
          
          public StepAsTree6() : 
              base() {
          }
          
          public StepAsTree6(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
        }
        #endregion
        
        #region Metadata
        [Eco.UmlCodeAttributes.PreserveAttribute()]
        [System.ComponentModel.BindableAttribute(true)]
        public class CatalogEntry : global::Eco.ViewModel.Runtime.VMClass {
          
          public CatalogEntry() : 
              base() {
          }
          
          public CatalogEntry(global::Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, global::Eco.ObjectRepresentation.IEcoServiceProvider sp, global::Eco.ViewModel.Runtime.VMClass ownedby, global::Eco.ObjectRepresentation.IElement content, global::Eco.ObjectRepresentation.IExternalVariableList variables) : 
              base(vMClassDescriptor, sp, ownedby, content, variables) {
          }
        }
        #endregion
      }
    }
  }
}
