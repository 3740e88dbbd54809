namespace ModelMeta
{
  using System;
  using System.CodeDom.Compiler;
  using Eco;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  
  [UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Owner.Name+\'.\'+self.Name+\' (\'+self.OclType.asstring+\')\'")]
  [UmlTaggedValueAttribute("Eco.DerivationExpressions", "Presentation=self.Owner.Name+\'.\'+self.Name")]
  [UmlElementAttribute(Id="564b1cfd-0085-48d5-b6bf-45ad955b2f0e")]
  public class ClassOwned : ModelItem
  {
    [GeneratedCode("ECO", "7.0.0.0")]
    public ClassOwned(IEcoServiceProvider serviceProvider) : 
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
    public ClassOwned(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public ClassOwned()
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
    
    [UmlElementAttribute("AssociationEnd", Id="380164be-c85b-4729-a676-8a318ee9839d", Index=12)]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ClassOwnedOwnedClassOwner), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class Owner
    {
      get
      {
        return ((Class)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Class))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "Owner");
      }
    }
    
    #region Eco_LoopbackIndices
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 12;

      public const int Owner = 12;

      public const int Eco_MemberCount = 13;
    }
    #endregion
  }
}
