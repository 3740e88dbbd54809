/*
 * Describes one documentation record holding an IdToDocumented string, its own GUID string id, a
 * single DocRoot reference and a list of DocPackage objects. It is the far end of both the
 * DocumentationDocRoot and the DocumentationDocPackage associations. Setting DocRoot here and
 * adding to a DocRoot's Documentation list act on the same association. Values live in eco_Content
 * slots 2 to 5, which must match the Index attributes and Eco_LoopbackIndices. New objects get a
 * GUID id from ObjectCreated; objects built from IContent do not.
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
  #region Documentation Class
  [UmlElement(Id="{188a7189-90fc-49ab-9415-ce88445286b8}")]
  [Preserve]
  [Checksum(-311638930)]
  public class Documentation : Eco.ModelLayer.MdrSuper
  {
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Documentation(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      // If ObjectCreated fails, Deinitialize runs with the constructor's provider and the original
      // exception is rethrown.
      try
      {
        ObjectCreated();
      }
      catch(Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>This constructor is used when creating offline objects</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Documentation(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Documentation() : base()
    {
      // eco_Content is set before ObjectCreated because the id assignment there goes through
      // eco_Content.
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

		/// <summary>
		/// Gives the new object an id such as 3f2504e0-4f89-11d3-9a0c-0305e82c3301, the default
		/// hyphenated output of Guid.ToString().
		/// </summary>
		private void ObjectCreated()
		{
      id = System.Guid.NewGuid().ToString();
		}

		#region Member setters and getters
		/// <summary>
		/// IdToDocumented takes slot 2, the slot that DocPackage and DocRoot use for Content.
		/// </summary>
		[UmlElement(Id="{4b6c86b3-3268-4d92-9345-7d712b6244f0}", Index=2), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    #region IdToDocumented
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string IdToDocumented
		{
			get
			{
					// Casts slot 2 to string; a null slot value is returned as null.
					return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(2, value, "IdToDocumented");
				}
			}

		#endregion
		[UmlElement(Id="{a2e6718f-3c21-4dfe-a3e3-60f2e356e5a6}", Index=3), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    #region id
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string id
		{
			get
			{
					return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(3, value, "id");
				}
			}

		#endregion
		/// <summary>
		/// Multiplicity 1 marks DocRoot as a single required reference. Index=1 makes it the
		/// opposite end of the Documentation list in DocRoot, which is Index=0 of
		/// DocumentationDocRoot.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{8849a296-f78e-4bf3-a48a-4282d0cf4b78}", Index=4), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "1"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DocumentationDocRoot), Index=1)]
    #region DocRoot
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocRoot DocRoot
		{
			get
			{
					// Returns the object in slot 4 cast to DocRoot.
					return (DocRoot)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(DocRoot));
			}
			set
			{
      // Assigning here writes slot 4 under the name DocRoot and so changes which DocRoot this
      // record belongs to.
      eco_Content.set_MemberByIndex_OfflineAware(4, value, "DocRoot");
				}
			}

		#endregion
		/// <summary>
		/// Index=0 of DocumentationDocPackage; its partner is the Documentation list in DocPackage
		/// at Index=1. Both ends are 0..*, so a record can sit in many packages or in none.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{8dc2ae29-d88d-4a60-840a-647964f882f2}", Index=5), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DocumentationDocPackage), Index=0)]
    #region DocPackage
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public IEcoList<DocPackage> DocPackage
		{
			get
			{
					// Read-only; the DocPackage list from slot 5 is handed out, and membership is
					// changed through the list.
					return (IEcoList<DocPackage>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<DocPackage>));
				}
			}
		

		#endregion
    #endregion
		/// <summary>
		/// Eco_MemberCount 6 equals Eco_FirstMember 2 plus the four members IdToDocumented, id,
		/// DocRoot and DocPackage.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			#region Loopback index constants
			/// <summary>The index value of the first own member</summary>
			public const int Eco_FirstMember = 2;
			/// <summary>The index value of IdToDocumented</summary>
			public const int IdToDocumented = 2;
			/// <summary>The index value of id</summary>
			public const int id = 3;
			/// <summary>The index value of DocRoot</summary>
			public const int DocRoot = 4;
			/// <summary>The index value of DocPackage</summary>
			public const int DocPackage = 5;
			/// <summary>The number of own members</summary>
			public const int Eco_MemberCount = 6;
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
