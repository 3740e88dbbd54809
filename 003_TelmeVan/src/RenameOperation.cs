using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
using Eco.Ocl.Impl;
namespace TelmeVan {

  #region RenameOperation

  [UmlElement(Id = "545c4daf-a53c-4107-b34f-eeb23beccccb")]
  [UmlTaggedValue("Eco.IsSingleton", "True")]
  [Eco.UmlCodeAttributes.Preserve]
  [Eco.UmlCodeAttributes.Checksum(+928496694)]
  public class RenameOperation : Eco.ModelLayer.MdrSuper {

    // Constructors

    #region Constructors
    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameOperation(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
      : base(serviceProvider) {
      try {
      }
      catch {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameOperation(Eco.ObjectImplementation.IContent content)
      : base(content) {
    }

    // This constructor is used when creating a new object. Creates Eco_OfflineValues
    [GeneratedCode("ECO", "7.2.0.0")]
    public RenameOperation()
      : base() {
      this.eco_Content = new EcoOfflineValues();
    }
    #endregion Constructors

    // common functions

    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      public const int NewName = Eco_FirstMember + 0;
      public const int FormerName = Eco_FirstMember + 1;
      public const int UsingObjectId = Eco_FirstMember + 2;
      public const int SetFormerName = Eco_FirstMember + 3;
      public const int OriginalName = Eco_FirstMember + 4;
      public const int RenameThouchedExpression = Eco_FirstMember + 5;
      public const int Eco_MemberCount = Eco_FirstMember + 6;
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

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "067da30b-dca7-43ac-980d-acc1826e9e2b", Index = 2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string NewName {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "NewName"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "7319ccd3-925e-4cbe-8a2c-0c44842ea013", Index = 3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string FormerName {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "FormerName"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "82e6657b-e662-425a-9135-1a00c3c612c4", Index = 4)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string UsingObjectId {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "UsingObjectId"); }
    }

    [UmlElement(Id = "8500eb7b-6d5a-48cc-a5d8-7d7a06bfd6e9", Index = 5)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool SetFormerName {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(5, value, "SetFormerName"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "bec4832b-c080-4e95-b7d0-7d8835976df3", Index = 6)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string OriginalName {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(6, value, "OriginalName"); }
    }

    [UmlElement("AssociationEnd", Id = "75edf833-2dd3-4252-b675-3169864b93cc", Index = 7)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<RenameThouchedExpression> RenameThouchedExpression {
      get { return (IEcoList<RenameThouchedExpression>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<RenameThouchedExpression>)); }
    }

  }
  #endregion RenameOperation
}
