/*
 * Holds a text Content, a string id, a Checksum string and a list of Documentation objects. Every
 * value is kept in a numbered slot of eco_Content and read or written through its offline-aware
 * get and set calls. The persistence-framework constructor and the parameterless constructor both
 * call ObjectCreated, which writes a new GUID string into id. The IContent constructor does not,
 * so such objects keep the id their content carries. The slot numbers in the accessors, the Index
 * values on the UmlElement attributes and the constants in Eco_LoopbackIndices must all agree; own
 * slots run from 2 to 5.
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
  #region DocPackage Class
  [UmlElement(Id="{3bbe76f5-3af8-45e9-916d-8f3775708749}")]
  [Preserve]
  [Checksum(-877598537)]
  public class DocPackage : Eco.ModelLayer.MdrSuper
  {
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocPackage(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      // If ObjectCreated throws, the object goes through Deinitialize with the same service
      // provider given to the base constructor before the exception leaves, so a failed
      // construction does not skip that step.
      try
      {
        ObjectCreated();
      }
      catch(Exception)
      {
        Deinitialize(serviceProvider);
        // The bare throw rethrows the original exception with its stack trace, so the caller still
        // sees construction fail.
        throw;
      }
    }

    /// <summary>This constructor is used when creating offline objects</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocPackage(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocPackage() : base()
    {
      // eco_Content has to exist before ObjectCreated runs, because the id setter that
      // ObjectCreated calls writes through eco_Content.
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

		/// <summary>
		/// Assigns id from Guid.NewGuid().ToString(), which gives the 36-character hyphenated form,
		/// for example 3f2504e0-4f89-11d3-9a0c-0305e82c3301.
		/// </summary>
		private void ObjectCreated()
		{
      id = System.Guid.NewGuid().ToString();
		}

		#region Member setters and getters
		[UmlElement(Id="{58e5966e-8ddf-4016-b3a9-8c29590642f0}", Index=2), UmlTaggedValue("_ECO.initialValue", "<NULL>"), UmlTaggedValue("Eco.Length", "-1")]
    #region Content
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Content
		{
			get
			{
					// The cast to string lets a null slot value pass through as null.
					return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
				}
			}

		#endregion
		[UmlElement(Id="{8809a9bd-5cb3-4f61-874f-896dcbb10409}", Index=3), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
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
		[UmlElement(Id="{d03686ac-a911-40e8-b8ec-32918685acea}", Index=4), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    #region Checksum
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Checksum
		{
			get
			{
					return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(4, value, "Checksum");
				}
			}

		#endregion
		/// <summary>
		/// Multiplicity 0..* allows a package with no Documentation entries. Index=1 pairs with
		/// Index=0 on the DocPackage end in Documentation, the other side of the same
		/// DocumentationDocPackage association.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{0b852365-130c-4b54-a882-d05891135a7b}", Index=5), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DocumentationDocPackage), Index=1)]
    #region Documentation
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public IEcoList<Documentation> Documentation
		{
			get
			{
					// There is no setter: the list from slot 5 is returned, and membership changes
					// go through the list's own methods.
					return (IEcoList<Documentation>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<Documentation>));
				}
			}
		

		#endregion
    #endregion
		/// <summary>
		/// Eco_MemberCount 6 equals Eco_FirstMember 2 plus the four members Content, id, Checksum
		/// and Documentation, so it is one past the highest slot, 5.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			#region Loopback index constants
			/// <summary>The index value of the first own member</summary>
			public const int Eco_FirstMember = 2;
			/// <summary>The index value of Content</summary>
			public const int Content = 2;
			/// <summary>The index value of id</summary>
			public const int id = 3;
			/// <summary>The index value of Checksum</summary>
			public const int Checksum = 4;
			/// <summary>The index value of Documentation</summary>
			public const int Documentation = 5;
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
