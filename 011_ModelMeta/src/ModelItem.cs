using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
///Place your solution specific using statements here

namespace ModelMeta
{
  /// <summary>
  /// Code representation of the <c><a href="ecoNetGeneratedCode://ModelItem">ModelItem</a></c> class.
  /// </summary>
  [UmlElement(Id = "3b708836-6bd7-499f-b764-163809d6a5ff")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
  [UmlTaggedValue("AutoFormClass", "Skip")]
  [Preserve]
  public class ModelItem : ItemWithExpression
  {
    #region Code body
    #endregion //Code body
    #region Constructors
    /// <summary>
    /// Creation constructor used to create object from another serviceprovider as in;
    /// var object = new <c>ModelItem</c>(serviceProvider);
    /// </summary>
    /// <param name="serviceProvider">The IEcoServiceProvider from where the object will be created</param>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ModelItem(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }    
    [GeneratedCode("ECO", "7.0.0.0")]
    public ModelItem(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }    
    [GeneratedCode("ECO", "7.0.0.0")]
    public ModelItem() : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    #endregion Constructors
    #region Properties
    /// <summary>
    /// Gets the value of the <c>VMModelUsages</c> property.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "39b4321b-fbdb-45ce-8c2c-811edbe73d34", Index = 8)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ModelItemModelItemVMModelUsageVMModelUsages), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("AutoFormMultiLink", "EmbedInDocument")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<VMModelUsage> VMModelUsages
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<VMModelUsage>)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Eco.ObjectImplementation.IEcoList<VMModelUsage>))));
      }
    }
    /// <summary>
    /// Gets the value of the <c>UsedByViewModelItems</c> property.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "46b0b137-9469-43ac-bd0a-47c59acd52c9", Index = 9)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ViewModelItemUsedByViewModelItemsModelItemModelItemUsedByViewModelItems), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.UsedByTheseExpressions.ItemWithExpression->filterontype(( ViewModelItem))->asSet")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<ViewModelItem> UsedByViewModelItems
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<ViewModelItem>)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ObjectImplementation.IEcoList<ViewModelItem>))));
      }
    }
    /// <summary>
    /// Gets the value of the <c>UsedByTheseExpressions</c> property.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "f3ba2742-4199-406b-b6ee-3b9fb43aa642", Index = 10)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ExpressionUsedByTheseExpressionsModelItemUsingModelItems), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<Expression> UsedByTheseExpressions
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Expression>)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Eco.ObjectImplementation.IEcoList<Expression>))));
      }
    }
    /// <summary>
    /// Gets the value of the <c>ChangedByTheseExpressions</c> property.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "f9289419-774a-4710-b75a-92c37a550c09", Index = 11)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ExpressionChangedByTheseExpressionsModelItemChangingModelItems), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<Expression> ChangedByTheseExpressions
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Expression>)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Eco.ObjectImplementation.IEcoList<Expression>))));
      }
    }
    #endregion Properties
    #region Operations
    #endregion Operations
    #region Statepart
    #region Statics
    #endregion Statics
    #region Events
    #endregion Events
    #endregion Statepart
    /// <summary>
    /// Utility struct to access loopback information about this class.
    /// </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary>
      /// The index of the first member declared in this class.
      /// </summary>
      public const Int32 Eco_FirstMember = 8;
      /// <summary>
      /// The index of the property <c>ModelItem.VMModelUsages</c>
      /// </summary>
      public const Int32 VMModelUsages = 8;
      /// <summary>
      /// The index of the property <c>ModelItem.UsedByViewModelItems</c>
      /// </summary>
      public const Int32 UsedByViewModelItems = 9;
      /// <summary>
      /// The index of the property <c>ModelItem.UsedByTheseExpressions</c>
      /// </summary>
      public const Int32 UsedByTheseExpressions = 10;
      /// <summary>
      /// The index of the property <c>ModelItem.ChangedByTheseExpressions</c>
      /// </summary>
      public const Int32 ChangedByTheseExpressions = 11;
      /// <summary>
      /// The member count including all inherited members.
      /// </summary>
      public const Int32 Eco_MemberCount = 12;
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  }
}
