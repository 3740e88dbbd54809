namespace ModelMeta
{
  using System;
  using System.CodeDom.Compiler;
  using Eco;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  
  [UmlElementAttribute(Id="37f3e79c-e66b-425c-ba60-24dc3e2214fc")]
  [PreserveAttribute()]
  public class Expression : BaseClass
  {
    [GeneratedCode("ECO", "7.0.0.0")]
    public Expression(IEcoServiceProvider serviceProvider) : 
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
    public Expression(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Expression()
    {
      eco_Content = new EcoOfflineValues();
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
    
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="a0dbbf6d-edae-42f6-b3b1-435b4917c4a0", Index=1)]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "self.ExpressionPurpose.Split( (\'_\').ToCharArray().at0(0) ).at0(1)")]
    [UmlTaggedValueAttribute("derived", "True")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Presentation
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
    }
    
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="a47d1f8a-dab6-40dc-b85d-69aadda9525e", Index=2)]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Verbalized
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Verbalized");
      }
    }
    
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="aeee376b-3cd9-4cce-a83a-14d4dab7c1a0", Index=3)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string ExpressionPurpose
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "ExpressionPurpose");
      }
    }
    
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="db148953-ab81-4471-a815-98a44ce082f7", Index=4)]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string ExpressionText
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "ExpressionText");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="30dc812d-bb86-4a53-9406-c14b3b12f5a3", Index=5)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionExpressionContextsClassContext), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class Context
    {
      get
      {
        return ((Class)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Class))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "Context");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="541e5389-52a1-467d-a2c9-f07874c95dca", Index=6)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionCreatedByClassCreates), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Class> Creates
    {
      get
      {
        return ((IEcoList<Class>)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(IEcoList<Class>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="b44cb95b-ff46-446a-a172-ed8104ebddfd", Index=7)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassDeletesExpressionDeletedBy), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Class> Deletes
    {
      get
      {
        return ((IEcoList<Class>)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<Class>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="bd5bc394-0aee-47fb-8a1c-7d9ff517d787", Index=8)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionChangedByTheseExpressionsModelItemChangingModelItems), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ModelItem> ChangingModelItems
    {
      get
      {
        return ((IEcoList<ModelItem>)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(IEcoList<ModelItem>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="caccc5a7-f936-4103-89b5-7356dd6be8b0", Index=9)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ItemWithExpressionItemWithExpressionExpressionExpressions), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("AutoFormSingleLink", "ComboBox")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public ItemWithExpression ItemWithExpression
    {
      get
      {
        return ((ItemWithExpression)(eco_Content.get_MemberByIndex_OfflineAware(9, typeof(ItemWithExpression))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(9, value, "ItemWithExpression");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="f2bf73c0-1b3c-413b-9537-4caa8d644759", Index=10)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionUsedByTheseExpressionsModelItemUsingModelItems), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ModelItem> UsingModelItems
    {
      get
      {
        return ((IEcoList<ModelItem>)(eco_Content.get_MemberByIndex_OfflineAware(10, typeof(IEcoList<ModelItem>))));
      }
    }
    
    #region Eco_LoopbackIndices
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 1;

      public const int Presentation = 1;

      public const int Verbalized = 2;

      public const int ExpressionPurpose = 3;

      public const int ExpressionText = 4;

      public const int Context = 5;

      public const int Creates = 6;

      public const int Deletes = 7;

      public const int ChangingModelItems = 8;

      public const int ItemWithExpression = 9;

      public const int UsingModelItems = 10;

      public const int Eco_MemberCount = 11;
    }
    #endregion
  }
}
