using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using System;
using System.Linq;

namespace TelmeVan
{
  #region Eco UmlElement(id=68c18a22-dc4b-4711-b270-5e4f89ba41fe)
  [UmlElement(Id="68c18a22-dc4b-4711-b270-5e4f89ba41fe")]
  [UmlTaggedValue("Eco.DerivationExpressions", @"""ListPresentationTypedDetails=if self.BringUpViewModel->isempty then
 'NONAV '+self.ViewModelContext.Name+' executes '+self.ExecuteExpression
else
 'NAVIG from '+self.ViewModelContext.Name+' to '+ self.BringUpViewModel.Name
endif
"",""PresentationInFind=self.Name+' in VM '+self.ViewModelContext.Name""")]
  [Preserve]
  [Checksum(-790377313)]
  public class ContextAction : AbstractAction
    {
    #region Eco IEcoConstructor
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public ContextAction(IEcoServiceProvider serviceProvider) : base(serviceProvider) 
    {
      try {
			
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw ;
			}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public ContextAction(IContent content) : base(content) 
    {
      
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public ContextAction()
    {
      this.eco_Content = new EcoOfflineValues();
    }
#pragma warning restore
    #endregion
    #region Eco MemberByIndex
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) 
    {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) 
    {
      return base.get_MemberByIndex(index);
    }
#pragma warning restore
    #endregion

    #region Eco Role end Available
#pragma warning disable
    /// <summary>
    /// Role end Available.  Who do we run on (not local)
    /// </summary>
    [UmlElement(UmlConstants.AssociationEnd, Id="06800a64-b0d8-4f54-9373-0f4a151952e8", Index=50)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ContextActionContextAction2SpanNestingBaseAvailable), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", @"self.ViewModelContext->asBag->Union(self.ViewModelContext.Nesting)")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    // Original type: Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase>
    public Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase> Available {
      get {
				return (Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase>) eco_Content.get_MemberByIndex_OfflineAware(50, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase>));
      }
    }
    #endregion

    #region Eco Role end ViewModelContext
    /// <summary>
    /// Role end ViewModelContext.  Where is this action available (using what tool, the ViewModel holding the Span)
    /// </summary>
    [UmlElement(UmlConstants.AssociationEnd, Id="705f0b4d-68f7-4e3b-ad33-8646fbbf9ff2", Index=51)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanViewModelContextContextActionContextActions), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.Span ViewModelContext {
      get {
				return (TelmeVan.Span) eco_Content.get_MemberByIndex_OfflineAware(51, typeof(TelmeVan.Span));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(51, value, "ViewModelContext");
      }
    }
    #endregion

    #region Eco Role end OnlyInThis
    /// <summary>
    /// Role end OnlyInThis.  This where is the action available? Runs here
    /// </summary>
    [UmlElement(UmlConstants.AssociationEnd, Id="95cc5e52-65f9-4d22-96c4-cd8e3ffd840a", Index=52)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseOnlyInThisContextActionContextAction), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.SpanNestingBase OnlyInThis {
      get {
				return (TelmeVan.SpanNestingBase) eco_Content.get_MemberByIndex_OfflineAware(52, typeof(TelmeVan.SpanNestingBase));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(52, value, "OnlyInThis");
      }
    }
    #endregion

      #region Loopback Index Definition
      public struct Eco_LoopbackIndices {
        public const int Eco_FirstMember = 50;
        /** Loopback model element index for member Available. */ 
        public const int Available = 50;
        
        public const int ViewModelContext = 51;
        
        public const int OnlyInThis = 52;
        /** Member count is the index after the last member index. */ 
        public const int Eco_MemberCount = 53;
      }
      #endregion
  }
  #endregion
}
