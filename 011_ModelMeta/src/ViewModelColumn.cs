/*
 * Declares a ViewModelItem subtype with four integer coordinates and an IsAction flag. It also
 * links to an owning ViewModel, a composite list of VMModelUsage objects, an optional ActionItem
 * it calls and an optional context Class. A class-level DerivationExpressions tag gives the
 * inherited QualifiedPresentation its own expression, self.ViewModel.Name+'.'+self.Name, which
 * differs from the self.Presentation tag on ViewModelItem. For a column named Total in a ViewModel
 * named Orders, that expression yields Orders.Total. All properties go through eco_Content using
 * index constants computed from ViewModelItem's member count, and the index overrides leave every
 * index to the base class.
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
  /// Class ViewModelColumn
  /// </summary>
  [UmlElementAttribute(Id="16bf4cce-7709-4458-a537-aec11b767128")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-922747008")]
  [UmlTaggedValueAttribute("Eco.DerivationExpressions", "QualifiedPresentation=self.ViewModel.Name+'.'+self.Name")]
  public class ViewModelColumn: ModelMeta.ViewModelItem
  {
    /// <summary>
    /// Offsets from ViewModelItem's count of 9 give X2=9, Y1=10, Y2=11, IsAction=12, X1=13,
    /// ViewModel=14, VMModelUsages=15, CallsAction=16 and Context=17, for a total of 18. The order
    /// is neither alphabetical nor coordinate order, so code that addresses members by index must
    /// use these names. The literal Index on each property must match these values.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+0;
      public const int X2 = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+0;
      public const int Y1 = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+1;
      public const int Y2 = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+2;
      public const int IsAction = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+3;
      public const int X1 = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+4;
      public const int ViewModel = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+5;
      public const int VMModelUsages = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+6;
      public const int CallsAction = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+7;
      public const int Context = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+8;
      public const int Eco_MemberCount = ViewModelItem.Eco_LoopbackIndices.Eco_MemberCount+9;
    }

    /// <summary>
    /// Builds through the provider. An exception from the try body makes Deinitialize run with that
    /// provider, and the exception is then rethrown unchanged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModelColumn(IEcoServiceProvider serviceProvider)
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
    public ViewModelColumn(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModelColumn(): base()
    {
      // Assigned after base() runs, so with no provider or content the accessors use this new
      // EcoOfflineValues store.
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
    /// Each int and bool getter unboxes the stored object, so it must be a boxed value of exactly
    /// that type. A null result would throw NullReferenceException rather than give 0 or false.
    /// </summary>
    [UmlElementAttribute(Id="1194dee9-fd41-4ee3-8787-ca75552f83e9", Index=9)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public int X2
    {
        get
        {
                return (int) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.X2, typeof(int));
        }
        set
        {
                // The setter boxes the int and passes it along with the property name.
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.X2, value, "X2");
        }
    }
    
    [UmlElementAttribute(Id="7cb3ca72-d8f3-44a6-9c5c-d62f0d80e1b2", Index=10)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public int Y1
    {
        get
        {
                return (int) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Y1, typeof(int));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Y1, value, "Y1");
        }
    }
    
    [UmlElementAttribute(Id="90fc646a-a1b3-4ce2-83cd-37d79305742d", Index=11)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public int Y2
    {
        get
        {
                return (int) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Y2, typeof(int));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Y2, value, "Y2");
        }
    }
    
    /// <summary>
    /// IsAction is stored at index 12 as a boxed bool and read back under the same unboxing rule as
    /// the coordinates.
    /// </summary>
    [UmlElementAttribute(Id="bd4466fd-f75b-42ed-b60a-e65006e0d7c6", Index=12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public bool IsAction
    {
        get
        {
                return (bool) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsAction, typeof(bool));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsAction, value, "IsAction");
        }
    }
    
    [UmlElementAttribute(Id="fec8eca3-0b09-435c-853d-49684b7d9ad5", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public int X1
    {
        get
        {
                return (int) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.X1, typeof(int));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.X1, value, "X1");
        }
    }
    
    /// <summary>
    /// The Index=0 end of ViewModelColumnViewModelColumnsViewModelViewModel, with
    /// ViewModel.ViewModelColumns as the other end. A column belongs to at most one ViewModel,
    /// while a ViewModel lists many columns. The QualifiedPresentation expression reads this
    /// member's Name.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="00efa36d-8c11-42dd-a261-77b4bf67e24e", Index=14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelColumnViewModelColumnsViewModelViewModel), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public ViewModel ViewModel
    {
        get
        {
                return (ViewModel) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModel, typeof(ViewModel));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModel, value, "ViewModel");
        }
    }
    
    /// <summary>
    /// Marked composite and read-only, so the list reference cannot be replaced through this
    /// property.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="3b7102a0-1b73-47e3-acac-483e72ce0bd0", Index=15)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelColumnViewModelColumnVMModelUsageVMModelUsages), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<VMModelUsage> VMModelUsages
    {
        get
        {
            return  (IEcoList<VMModelUsage>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VMModelUsages, typeof(IEcoList<VMModelUsage>));
        }
    }
    
    /// <summary>
    /// Typed as ActionItem, so any ActionItem subtype can be assigned, including NavigatingAction.
    /// At most one is held, and null is within the 0..1 multiplicity.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="6516bf18-e9ad-4b5a-9ff8-269d973f7f9b", Index=16)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ActionItemCallsActionViewModelColumnViewModelColumns), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public ActionItem CallsAction
    {
        get
        {
                return (ActionItem) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CallsAction, typeof(ActionItem));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CallsAction, value, "CallsAction");
        }
    }
    
    /// <summary>
    /// An optional link to a Class, the Index=0 end of ClassContextViewModelColumnViewModelColumns.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id="edae9413-bc77-4d63-8fe6-7696ca056335", Index=17)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassContextViewModelColumnViewModelColumns), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public Class Context
    {
        get
        {
                return (Class) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Context, typeof(Class));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Context, value, "Context");
        }
    }
  }

  #endregion
}
