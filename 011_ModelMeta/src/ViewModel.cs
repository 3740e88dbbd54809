/*
 * Declares a ViewModelItem subtype that carries two delayed-fetch images and four lists: its
 * VMActionUsages and ViewModelColumns, the NavigatingAction objects that target it, and linked
 * AccessGroup objects. Its index constants are computed from ViewModelItem's member count rather
 * than written as literals, so they follow the base class if it grows. Each property reads through
 * eco_Content by those constants, and the index overrides hand every index to ViewModelItem.
 * ShownBy pairs with NavigatingAction.TargetVM, and ViewModelColumns pairs with
 * ViewModelColumn.ViewModel, as the two ends of shared association types.
 */
namespace ModelMeta
{
  using System;
  using System.Timers;
  

  using Eco.Handles;
  
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;

  using Eco.ObjectImplementation;
  
  using Eco.ObjectRepresentation;

  #region Eco generated

  /// <summary>
  /// Class ViewModel
  /// </summary>
  [UmlElementAttribute(Id="c26566d7-612a-4233-9149-1de51fda2012")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-922747008")]
  public class ViewModel: ModelMeta.ViewModelItem
  {
    /// <summary>
    /// ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount is 9, so these members get 9 through 14 in
    /// order and Eco_MemberCount becomes 15. The UmlElementAttribute Index values on the properties
    /// are the literals 9 to 14, so they must be renumbered by hand whenever the computed values
    /// move.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+0;
      public const int ImageOfModelUsage = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+0;
      public const int ImageOfViewModel = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+1;
      public const int VMActionUsages = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+2;
      public const int ShownBy = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+3;
      public const int ViewModelColumns = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+4;
      public const int AccessGroups = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+5;
      public const int Eco_MemberCount = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+6;
    }

    /// <summary>
    /// Builds through the provider. If code inside the try throws, Deinitialize receives the same
    /// provider before the exception is rethrown unchanged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModel(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {      
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModel(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModel(): base()
    {
      // With no provider or content, a new EcoOfflineValues is assigned after base() returns. It
      // becomes the store that every accessor below reads and writes.
      eco_Content = new EcoOfflineValues();
    }

    

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    /// <summary>
    /// Both image members are byte arrays tagged as image blobs with delayed fetch. The reference
    /// cast lets a null through.
    /// </summary>
    [UmlElementAttribute(Id="2de0acd1-70eb-42b6-8626-bc1cddcb4113", Index=9)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlTaggedValueAttribute("Eco.BlobType", "Image")]
    [UmlTaggedValueAttribute("Eco.DelayedFetch", "True")]
    public byte[] ImageOfModelUsage
    {
        get
        {
                return (byte[]) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfModelUsage, typeof(byte[]));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfModelUsage, value, "ImageOfModelUsage");
        }
    }
    
    [UmlElementAttribute(Id="7a8c8a49-297c-4d76-964a-27f0412bf5bc", Index=10)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlTaggedValueAttribute("Eco.BlobType", "Image")]
    [UmlTaggedValueAttribute("Eco.DelayedFetch", "True")]
    public byte[] ImageOfViewModel
    {
        get
        {
                return (byte[]) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfViewModel, typeof(byte[]));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfViewModel, value, "ImageOfViewModel");
        }
    }
    
    /// <summary>
    /// Marked as a composite aggregation, unlike the other three lists here. There is no setter, so
    /// the list reference itself cannot be replaced.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="155284f4-f69f-45dd-92db-a5984b4babaa", Index=11)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelViewModelVMActionUsageVMActionUsages), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<VMActionUsage> VMActionUsages
    {
        get
        {
            return  (IEcoList<VMActionUsage>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VMActionUsages, typeof(IEcoList<VMActionUsage>));
        }
    }
    
    /// <summary>
    /// The Index=0 end of ViewModelTargetVMNavigatingActionShownBy. NavigatingAction.TargetVM is
    /// the Index=1 end with multiplicity 1, so this list is the many side of a link whose single
    /// side is TargetVM.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="65e8506b-8f6a-476c-88c2-6f778076f958", Index=12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelTargetVMNavigatingActionShownBy), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<NavigatingAction> ShownBy
    {
        get
        {
            return  (IEcoList<NavigatingAction>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShownBy, typeof(IEcoList<NavigatingAction>));
        }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="6c9e3be5-0a64-4b4c-8e9a-97748b0ca70b", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelColumnViewModelColumnsViewModelViewModel), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<ViewModelColumn> ViewModelColumns
    {
        get
        {
            return  (IEcoList<ViewModelColumn>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelColumns, typeof(IEcoList<ViewModelColumn>));
        }
    }
    
    /// <summary>
    /// The Index=0 end of AccessGroupViewModelUsage. Unlike the other lists here, it carries no
    /// AutoFormMultiLink tag.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="e171d5e6-81d0-4ab3-ade0-cf9b3f4894cf", Index=14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.AccessGroupViewModelUsage), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    public IEcoList<AccessGroup> AccessGroups
    {
        get
        {
            return  (IEcoList<AccessGroup>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AccessGroups, typeof(IEcoList<AccessGroup>));
        }
    }
  }

  #endregion
}
