/*
 * Extends RootedPoint with two single references: a model-layer Class and a PlacedClass, stored in
 * eco_Content slots 13 and 14. Eco_FirstMember 13 shows that slots 0 to 12 are laid out by
 * RootedPoint and its bases. The accessors, the Index attributes and Eco_LoopbackIndices must all
 * use those same two numbers. None of the constructors assigns a value, so both references start
 * with whatever the store or the supplied content holds.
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
  #region GeneralizationConnection Class
  /// <summary>
  /// The class-level UmlElement Id and Checksum identify this class in the model; the
  /// Eco.DefaultColor tagged value carries the same number as in the other point classes.
  /// </summary>
  [UmlElement(Id="4dd353c7-733e-448b-89cd-13ce8f9c0bf4")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-1074111626)]
  public class GeneralizationConnection : RootedPoint
  {
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public GeneralizationConnection(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public GeneralizationConnection(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public GeneralizationConnection() : base()
    {
      // Only the offline value store is created here; unlike DocPackage, no id or other member is
      // set.
      eco_Content = new EcoOfflineValues();
    }

    #region Member setters and getters
		/// <summary>
		/// Index=13 in the attribute, 13 in both accessors and Eco_LoopbackIndices.Class must stay
		/// equal. Multiplicity 1 makes Class a single reference, and it is end 1 of
		/// GeneralizationConnectionClass.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{a42b1254-8292-4b55-9bce-2bcba7b3a557}", Index=13), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "1"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.GeneralizationConnectionClass), Index=1)]
    #region Class
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Class Class
		{
			get
			{
					// Casts the slot 13 value to Eco.ModelLayer.Class, written out in full because
					// the property is itself named Class.
					return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Class));
			}
			set
			{
      // Stores the given Class into slot 13 under the member name Class.
      eco_Content.set_MemberByIndex_OfflineAware(13, value, "Class");
				}
			}

		#endregion
		/// <summary>
		/// PlacedClass is the second own member at slot 14. It is end 1 of its association and
		/// single-valued by multiplicity 1.
		/// </summary>
		[UmlElement("AssociationEnd", Id="a95799e1-aedc-4d0f-b507-a7094de40b39", Index=14), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "1"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection), Index=1)]
    #region PlacedClass
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public PlacedClass PlacedClass
		{
			get
			{
					// Returns slot 14 cast to PlacedClass.
					return (PlacedClass)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(PlacedClass));
			}
			set
			{
      // Writes slot 14 with the member name PlacedClass.
      eco_Content.set_MemberByIndex_OfflineAware(14, value, "PlacedClass");
				}
			}

		#endregion
    #endregion
    /// <summary>
    /// Eco_MemberCount 15 equals Eco_FirstMember 13 plus the two own members, one past slot 14.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      #region Loopback index constants
	/// <summary>The index value of the first own member</summary>
	public const int Eco_FirstMember = 13;
	/// <summary>The index value of Class</summary>
	public const int Class = 13;
	/// <summary>The index value of PlacedClass</summary>
	public const int PlacedClass = 14;
	/// <summary>The number of own members</summary>
	public const int Eco_MemberCount = 15;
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
