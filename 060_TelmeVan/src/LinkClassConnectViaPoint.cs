/*
 * Adds to BaseViaPoint a PercentFromStart number, an AssociationId string, and references to one
 * AssociationEndConnection and one other BaseViaPoint, stored in eco_Content slots 9 to 12. It
 * also overrides GetScreenPos to report the point's own x and y directly. Eco_FirstMember 9 is the
 * same value FreeAirViaPoint uses, so slots 0 to 8 belong to BaseViaPoint and its bases in both
 * classes. Because the class is itself a BaseViaPoint, its BaseViaPoint member links one via point
 * to another. Slot numbers in the accessors, the Index attributes and Eco_LoopbackIndices must
 * agree.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ServerFramework;
using Eco.UmlCodeAttributes;
using Eco.ModelLayerRepresentation;
using Eco_Default = Eco.ModelLayer.DefaultGenerationState;
using LinqExtender = Eco.LinqExtender.CollectionBaseMetaInformation;

namespace TelmeVan
{
  #region Class Content
  #region LinkClassConnectViaPoint Class
  /// <summary>
  /// The Id and Checksum values on the class identify it in the model; the colour tag repeats the
  /// one on the other via point classes.
  /// </summary>
  [UmlElement(Id="b2c2bd72-43d6-492d-91ae-0d3638bc4115")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-445395020)]
  public class LinkClassConnectViaPoint : BaseViaPoint
  {
    /// <summary>
    /// Builds a new PointNoUI from the inherited x and y with no offset or scaling, so the stored
    /// coordinates are returned as the screen position.
    /// </summary>
    public override PointNoUI GetScreenPos() { return new PointNoUI(x,y); }
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public LinkClassConnectViaPoint(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch(Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>This constructor is used when creating offline objects</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public LinkClassConnectViaPoint(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public LinkClassConnectViaPoint() : base()
    {
      // Only the offline value store is created; no member gets a value in this constructor.
      eco_Content = new EcoOfflineValues();
    }

		#region Member setters and getters
		/// <summary>
		/// Slot 9 is the first own slot, right after the ones used by BaseViaPoint.
		/// </summary>
		[UmlElement(Id="{fce5683e-9bb7-4958-917f-6349719bdba8}", Index=9), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    #region PercentFromStart
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public double PercentFromStart
		{
			get
			{
					// The slot value is unboxed with a cast to double.
					return (double)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(double));
			}
			set
			{
      // Boxes the double into slot 9 under the name PercentFromStart.
      eco_Content.set_MemberByIndex_OfflineAware(9, value, "PercentFromStart");
				}
			}

		#endregion
		/// <summary>
		/// AssociationId at slot 10 has no initialValue tag, unlike PercentFromStart.
		/// </summary>
		[UmlElement(Id="7c6b6f43-299a-442b-87b9-fdf10cf69fbd", Index=10)]
    #region AssociationId
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string AssociationId
		{
			get
			{
					// Casts slot 10 to string; null stays null.
					return (string)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(10, value, "AssociationId");
				}
			}

		#endregion
		/// <summary>
		/// Single required reference by multiplicity 1. It is end 1 of
		/// AssociationConnectionAssociationEndConnection, stored at slot 11.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{b3f1cc42-ca65-4884-8a23-06718a645478}", Index=11), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "1"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AssociationConnectionAssociationEndConnection), Index=1)]
    #region AssociationEndConnection
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public AssociationEndConnection AssociationEndConnection
		{
			get
			{
					// Returns slot 11 cast to AssociationEndConnection.
					return (AssociationEndConnection)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(AssociationEndConnection));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(11, value, "AssociationEndConnection");
				}
			}

		#endregion
		/// <summary>
		/// The BaseViaPoint link at slot 12 is tagged Eco.Embed False and has multiplicity 1.
		/// Because this class is a BaseViaPoint too, the reference connects two via points through
		/// one association.
		/// </summary>
		[UmlElement("AssociationEnd", Id="4045da04-f49f-4fb7-9ada-6be3cd3f2556", Index=12), UmlTaggedValue("Eco.Embed", "False"), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "1"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BaseViaPointBaseViaPointLinkClassConnectViaPointLinkClassConnectViaPoint), Index=1)]
    #region BaseViaPoint
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public BaseViaPoint BaseViaPoint
		{
			get
			{
					// Slot 12 is cast to BaseViaPoint, the same base type this class derives from.
					return (BaseViaPoint)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(BaseViaPoint));
			}
			set
			{
      // Writes slot 12 with the member name BaseViaPoint, replacing the linked via point.
      eco_Content.set_MemberByIndex_OfflineAware(12, value, "BaseViaPoint");
				}
			}

		#endregion
    #endregion
    /// <summary>
    /// Eco_MemberCount 13 equals Eco_FirstMember 9 plus the four own members PercentFromStart,
    /// AssociationId, AssociationEndConnection and BaseViaPoint.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      #region Loopback index constants
	/// <summary>The index value of the first own member</summary>
	public const int Eco_FirstMember = 9;
	/// <summary>The index value of PercentFromStart</summary>
	public const int PercentFromStart = 9;
	/// <summary>The index value of AssociationId</summary>
	public const int AssociationId = 10;
	/// <summary>The index value of AssociationEndConnection</summary>
	public const int AssociationEndConnection = 11;
	/// <summary>The index value of BaseViaPoint</summary>
	public const int BaseViaPoint = 12;
	/// <summary>The number of own members</summary>
	public const int Eco_MemberCount = 13;
      #endregion
    }

	#region Override implementation section
	/// <summary>DO NOT TOUCH: This method only exists for backwards compatibility</summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  public override void set_MemberByIndex(int index, object value) { base.set_MemberByIndex(index, value); }
  /// <summary>DO NOT TOUCH: This method only exists for backwards compatibility</summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  public override object get_MemberByIndex(int index) { return base.get_MemberByIndex(index); }
	#endregion
  }

  #endregion
  #endregion
}
