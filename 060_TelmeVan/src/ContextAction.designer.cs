namespace TelmeVan
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel.Design;
  using Eco.UmlCodeAttributes;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.Environment;
  #region Uml ModelElement ContextAction
  [UmlElement(Id="68c18a22-dc4b-4711-b270-5e4f89ba41fe")]
  [UmlTaggedValue("Eco.DerivationExpressions", "\"ListPresentationTypedDetails=if self.BringUpViewModel->isempty then\r\n \'NONAV \'+self.ViewModelContext.Name+\' executes \'+self.ExecuteExpression\r\nelse\r\n \'NAVIG from \'+self.ViewModelContext.Name+\' to \'+ self.BringUpViewModel.Name\r\nendif\r\n\",\"PresentationInFind=self.Name+\' in VM \'+self.ViewModelContext.Name\"")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [Checksum(-747702473)]
  [Preserve]
  public class ContextAction
  : 
  TelmeVan.AbstractAction
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public ContextAction(IEcoServiceProvider serviceProvider)
    : base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ContextAction(IContent content)
    : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ContextAction()
    : base()
    {
      base.eco_Content = new EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Index=50, Id="06800a64-b0d8-4f54-9373-0f4a151952e8")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ContextActionContextAction2SpanNestingBaseAvailable), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.ViewModelContext->asBag->Union(self.ViewModelContext.Nesting)")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase> Available
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase>)(eco_Content.get_MemberByIndex_OfflineAware(50, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.SpanNestingBase>))));
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Index=51, Id="705f0b4d-68f7-4e3b-ad33-8646fbbf9ff2")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanViewModelContextContextActionContextActions), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public TelmeVan.Span ViewModelContext
    {
      get
      {
        return ((TelmeVan.Span)(eco_Content.get_MemberByIndex_OfflineAware(51, typeof(TelmeVan.Span))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(51, value, "ViewModelContext");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Index=52, Id="95cc5e52-65f9-4d22-96c4-cd8e3ffd840a")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanNestingBaseOnlyInThisContextActionContextAction), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public TelmeVan.SpanNestingBase OnlyInThis
    {
      get
      {
        return ((TelmeVan.SpanNestingBase)(eco_Content.get_MemberByIndex_OfflineAware(52, typeof(TelmeVan.SpanNestingBase))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(52, value, "OnlyInThis");
      }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 50;
      public const int Available = 50;
      public const int ViewModelContext = 51;
      public const int OnlyInThis = 52;
      public const int Eco_MemberCount = 53;
    }
  }
  #endregion
}
