using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
using Eco.Ocl.Impl;
namespace TelmeVan {

  #region RenameThouchedExpression

  [UmlElement(Id = "7d02c9e9-946c-46b5-8dd7-ba093256c2c7")]
  [Eco.UmlCodeAttributes.Preserve]
  [Eco.UmlCodeAttributes.Checksum(+1773436641)]
  public class RenameThouchedExpression : Eco.ModelLayer.MdrSuper {
    public Eco.Ocl.Impl.OclNode TempOclNodeAccess { get; set; } = null;


    // Constructors

    #region Constructors
    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameThouchedExpression(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
      : base(serviceProvider) {
      try {
      }
      catch {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameThouchedExpression(Eco.ObjectImplementation.IContent content)
      : base(content) {
    }

    // This constructor is used when creating a new object. Creates Eco_OfflineValues
    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameThouchedExpression()
      : base() {
      this.eco_Content = new EcoOfflineValues();
    }
    #endregion Constructors

    // common functions

    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      public const int UpdatedExpression = Eco_FirstMember + 0;
      public const int UsingObjectId = Eco_FirstMember + 1;
      public const int Presentation = Eco_FirstMember + 2;
      public const int UpdatedExpressionDerived = Eco_FirstMember + 3;
      public const int OriginalExpression = Eco_FirstMember + 4;
      public const int Apply = Eco_FirstMember + 5;
      public const int ExpressionType = Eco_FirstMember + 6;
      public const int RenameOperation = Eco_FirstMember + 7;
      public const int Eco_MemberCount = Eco_FirstMember + 8;
    }

    // Main API for ECO

    #region get/set per property index
    /// <summary>
    /// Update property using its associated compiled property index. See '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>' property
    /// </summary>
    /// <param name="index">index for the property you want to update, see '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>'</param>
    /// <param name="value">new value for the property</param>
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    /// <summary>
    /// Get property value using its associated compiled property index. See '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>' property
    /// </summary>
    /// <param name="index">index for the property you want to retrieve, see '<see cref="Eco.UmlCodeAttributes.UmlElementAttribute.Index">Eco.UmlCodeAttributes.UmlElement.Index</see>'</param>
    /// <returns>property VALUE! if you ask for a ref-prop, or object-prop, the object is fetched</returns>
    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    #endregion get/set per property index

    // Properties

    [UmlElement(Id = "1e2806f8-6529-4a07-b839-62ff07758a78", Index = 2)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string UpdatedExpression {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "UpdatedExpression"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "4afb88f1-36d9-4195-b6e7-76b4a7a92c38", Index = 3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string UsingObjectId {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "UsingObjectId"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "5ae4388d-9b1b-4a27-98aa-1c96a726dc36", Index = 4)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Presentation {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "Presentation"); }
    }

    [UmlElement(Id = "a7c2c3b6-8321-40c7-b70d-bda3a80fe19a", Index = 5)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.UpdatedExpression.Replace('¤¤¤',self.RenameOperation.NewName)")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string UpdatedExpressionDerived {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string)); }
    }

    [UmlElement(Id = "b8e4518d-96a4-44c7-9c54-b8492ab4035b", Index = 6)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string OriginalExpression {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(6, value, "OriginalExpression"); }
    }

    [UmlElement(Id = "bf30f675-aeca-4951-8a1b-da013e18d6b7", Index = 7)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool Apply {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(7, value, "Apply"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "c7a866d3-4812-4587-8ef6-4fa0ce0abbd1", Index = 8)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string ExpressionType {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(8, value, "ExpressionType"); }
    }

    [UmlElement("AssociationEnd", Id = "d6e6ce59-ef2b-4098-adda-28270c2517b8", Index = 9)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameOperation RenameOperation {
      get { return (RenameOperation)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(RenameOperation)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(9, value, "RenameOperation"); }
    }

  }
  #endregion RenameThouchedExpression
}
