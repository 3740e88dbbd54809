/*
 * Holds a text Content, a string id, a Checksum string and a list of Documentation objects, with
 * each value kept in a numbered slot of eco_Content. The layout matches DocPackage slot for slot,
 * but the Documentation list here belongs to the DocumentationDocRoot association. The
 * service-provider and parameterless constructors give every new object a GUID id through
 * ObjectCreated. The IContent constructor leaves id to the supplied content. Slots 2 to 5 in the
 * accessors must stay equal to the Index attributes and the Eco_LoopbackIndices constants.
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
  #region DocRoot Class
  [UmlElement(Id="{3f9fff0c-df9d-45a0-b98c-960db52cf829}")]
  [Preserve]
  [Checksum(1648268220)]
  public class DocRoot : Eco.ModelLayer.MdrSuper
  {
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocRoot(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      // A failure inside ObjectCreated sends the object through Deinitialize with the provider
      // already passed to the base constructor, and then the exception continues to the caller.
      try
      {
        ObjectCreated();
      }
      catch(Exception)
      {
        Deinitialize(serviceProvider);
        // Rethrowing with a bare throw keeps the original exception and stack trace.
        throw;
      }
    }

    /// <summary>This constructor is used when creating offline objects</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocRoot(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public DocRoot() : base()
    {
      // The offline store must be created first, since ObjectCreated sets id and that setter
      // writes into eco_Content.
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

		/// <summary>
		/// Runs on both constructor paths that create a new object and sets id to a fresh GUID
		/// string of 36 characters, hyphens included.
		/// </summary>
		private void ObjectCreated()
		{
      id = System.Guid.NewGuid().ToString();
		}

		#region Member setters and getters
		[UmlElement(Id="{5723f776-4033-41e6-baf8-419f5eb5f4ef}", Index=2), UmlTaggedValue("_ECO.initialValue", "<NULL>"), UmlTaggedValue("Eco.Length", "-1")]
    #region Content
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Content
		{
			get
			{
					// Reads slot 2 and casts it to string; a null value stays null.
					return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
			}
			set
			{
      eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
				}
			}

		#endregion
		/// <summary>
		/// The id member sits at slot 3, the same position ObjectCreated writes to through the
		/// setter below.
		/// </summary>
		[UmlElement(Id="{8a1803dc-e867-46ff-88dc-3c1a804d4f98}", Index=3), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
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
		[UmlElement(Id="{e255c821-6842-4bb5-bc2e-e871ac225f20}", Index=4), UmlTaggedValue("_ECO.initialValue", "<NULL>")]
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
		/// This end is Index=0 of DocumentationDocRoot. The opposite end is the single DocRoot
		/// reference in Documentation, with multiplicity 1. A DocRoot can therefore hold any number
		/// of Documentation objects, including none, while each of them names one DocRoot.
		/// </summary>
		[UmlElement("AssociationEnd", Id="{c0d4ecbe-83f7-413a-a2e0-dc4e92628e6c}", Index=5), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning"), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DocumentationDocRoot), Index=0)]
    #region Documentation
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public IEcoList<Documentation> Documentation
		{
			get
			{
					// No setter exists; the list held in slot 5 is returned, and callers change
					// its members through the list itself.
					return (IEcoList<Documentation>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<Documentation>));
				}
			}
		

		#endregion
    #endregion
		/// <summary>
		/// Content 2, id 3, Checksum 4 and Documentation 5 mirror the indices used in the
		/// accessors, and Eco_MemberCount 6 is one past the last of them.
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
