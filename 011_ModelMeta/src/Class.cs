namespace ModelMeta
{
  using System;
  using System.CodeDom.Compiler;
  using Eco;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  
  [UmlElementAttribute(Id="b0e83454-3bac-4159-9b86-9f51248a515f")]
  public class Class : ModelItem
  {
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class(IEcoServiceProvider serviceProvider) : 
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
    public Class(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class()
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
    
    [UmlElementAttribute("AssociationEnd", Id="07389363-20aa-4160-bc0f-e5da36dcf0b8", Index=12)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassClassActionForActionItemClassActions), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ActionItem> ClassActions
    {
      get
      {
        return ((IEcoList<ActionItem>)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(IEcoList<ActionItem>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="2a3524ea-fce5-433f-98b5-693de027b035", Index=13)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassSuperClassClassSubClasses), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Class> SubClasses
    {
      get
      {
        return ((IEcoList<Class>)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(IEcoList<Class>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="394ff515-1e4c-454b-9628-27193f167f8a", Index=14)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassSuperClassClassSubClasses), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class SuperClass
    {
      get
      {
        return ((Class)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Class))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, value, "SuperClass");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="3c740910-330e-4c68-b435-7d3b9b2de827", Index=15)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassDeletesExpressionDeletedBy), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Expression> DeletedBy
    {
      get
      {
        return ((IEcoList<Expression>)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(IEcoList<Expression>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="45369902-b55c-4fef-a2f0-6a9a37569932", Index=16)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassAssociationClassAssociationEndParticipatingEnds), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..2")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<AssociationEnd> ParticipatingEnds
    {
      get
      {
        return ((IEcoList<AssociationEnd>)(eco_Content.get_MemberByIndex_OfflineAware(16, typeof(IEcoList<AssociationEnd>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="579c99e3-94f5-4012-800b-8bcebbf97dbf", Index=17)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassOwnedOwnedClassOwner), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ClassOwned> Owned
    {
      get
      {
        return ((IEcoList<ClassOwned>)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(IEcoList<ClassOwned>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="59c9aacc-93d4-43cf-a713-c7a89bce06ad", Index=18)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionExpressionContextsClassContext), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Expression> ExpressionContexts
    {
      get
      {
        return ((IEcoList<Expression>)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(IEcoList<Expression>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="73a263f0-d2cd-400d-bce9-3544b3b1ef1d", Index=19)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ExpressionCreatedByClassCreates), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Expression> CreatedBy
    {
      get
      {
        return ((IEcoList<Expression>)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(IEcoList<Expression>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="dd498316-15c5-422f-abc8-2e7c7d4d0829", Index=20)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassContextViewModelColumnViewModelColumns), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ViewModelColumn> ViewModelColumns
    {
      get
      {
        return ((IEcoList<ViewModelColumn>)(eco_Content.get_MemberByIndex_OfflineAware(20, typeof(IEcoList<ViewModelColumn>))));
      }
    }
    
    #region Eco_LoopbackIndices
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 12;

      public const int ClassActions = 12;

      public const int SubClasses = 13;

      public const int SuperClass = 14;

      public const int DeletedBy = 15;

      public const int ParticipatingEnds = 16;

      public const int Owned = 17;

      public const int ExpressionContexts = 18;

      public const int CreatedBy = 19;

      public const int ViewModelColumns = 20;

      public const int Eco_MemberCount = 21;
    }
    #endregion
  }
}
