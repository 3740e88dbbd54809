namespace TelmeVan
{
	using System;
	using Eco.ModelLayer;
	using System.CodeDom.Compiler;
	#region Eco main system, do not change this code unless you really know what you're doing!

	// EcoModelElementProxy
	#region Class SpecializationConnection

	/// <summary>
	/// Represents the ECO class SpecializationConnection.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto

	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "147656b9-5c85-428f-8520-355492858ae6")]
	[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DefaultColor", "-922748211")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(-1677345758)]
	public class SpecializationConnection : RootedPoint
	{
		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public SpecializationConnection(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// An empty try is kept so that any code later added here still runs under the catch
			// below; if it throws, the object is deinitialized before the exception is rethrown.
			try
			{
			}
			catch(Exception)
			{
				// Deinitialize releases what the base constructor registered with the service
				// provider, so a failed construction does not leave a half-made object attached to
				// the ECO space.
				this.Deinitialize(serviceProvider);
				// A bare throw rethrows the original exception with its stack trace; throwing the
				// caught variable would reset the trace.
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public SpecializationConnection(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public SpecializationConnection() : base()
		{
			// The parameterless constructor builds an offline object with no service provider, so
			// it gets its own EcoOfflineValues store; every property reads and writes through
			// eco_Content, and would fail if this were left unset.
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
		}

		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			// No members are handled here; every index is passed to the base class, so members
			// below the first index of this class resolve there.
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes

		#endregion
		#region 1:1 and 1:M roles

		#region 1 : Class
		/// <summary>
		/// Index 13 must equal Eco_LoopbackIndices.Class and the literal in the accessors below;
		/// indices 0 to 12 belong to RootedPoint, so the first own member starts at 13.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{764fafb7-c211-435a-b894-f0cf9acd4d7d}", Index=13)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpecializationConnectionClass), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public global::Eco.ModelLayer.Class Class
		{
			get
			{
				// The cast is safe only if slot 13 holds a Class; a mismatch between this literal
				// and the attribute Index would surface as an invalid cast at run time.
				return (global::Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(global::Eco.ModelLayer.Class));    
			}
			set
			{
				// The member name string is passed with the value for change notification, so it
				// must match the property name exactly.
				eco_Content.set_MemberByIndex_OfflineAware(13, value, "Class");
			}
		}

		#endregion 
		#region 1 : PlacedClass
		/// <summary>
		/// Index 14 follows Class at 13; Eco_MemberCount of 15 is 13 inherited slots plus these two
		/// members.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "b7a2a1e2-ce48-4310-8b3d-b3ac8e658632", Index=14)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassSpecializationConnectionSpecializationConnection), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public PlacedClass PlacedClass
		{
			get
			{
				// Multiplicity is "1", yet this getter can still return null until the link is
				// set, so callers reading a new connector should allow for an empty value.
				return (PlacedClass)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(PlacedClass));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(14, value, "PlacedClass");
			}
		}

		#endregion 
		#endregion 
		#region 1:M roles without index

		#endregion 
		#region 1:1 and 1:M roles without index

		#endregion 
		#region M:M roles

		#endregion 
		#region 1:1 compositions

		#endregion 
		#region 1:1 compositions


		#endregion 
		#region Links

		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 13;
			/// <summary>
			/// Provides a loopback index for the member Class.
			/// </summary>
			public const int Class = 13;
			/// <summary>
			/// Provides a loopback index for the member PlacedClass.
			/// </summary>
			public const int PlacedClass = 14;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 15;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	#region Class TagExtension

	/// <summary>
	/// Represents the ECO class TagExtension.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto
	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "{e3254ab4-0b69-40ba-a0b1-c3862e13f459}")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(-1467048982)]
	public class TagExtension : MdrSuper
	{
		/// <summary>
		/// Gets or sets the last known file name.
		/// </summary>
		/// <value>The last known file name.</value>
		public string LastKnownFileName { get; set; }

		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TagExtension(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// ObjectCreated runs only on the service provider path and the parameterless path; the
			// IContent constructor skips it, so an Id is assigned only when one of those two paths
			// is taken.
			try
			{
					// If assigning the Id throws, the catch below deinitializes the object before
					// the exception leaves the constructor.
					this.ObjectCreated();
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TagExtension(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TagExtension() : base()
		{
			// The offline store must exist before ObjectCreated runs, because setting Id writes
			// into eco_Content.
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
				this.ObjectCreated();
		}

		/// <summary>
		/// Gives each newly created TagExtension a fresh GUID string as Id, for example
		/// "3f2504e0-4f89-11d3-9a0c-0305e82c3301"; any Id set earlier on the same path is
		/// overwritten.
		/// </summary>
		private void ObjectCreated()
		{
			// Guid.NewGuid().ToString() uses the "D" format: 36 characters, lowercase hex with
			// hyphens.
			this.Id = Guid.NewGuid().ToString();
		}
		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes
		/// <summary>
		/// Index 2 means MdrSuper occupies slots 0 and 1; Name, Id and TaggedValueType take 2, 3
		/// and 4, giving Eco_MemberCount 5.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{642bd82e-bb03-4e9b-8842-9e312b3029f9}", Index=2)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Name
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "Name");
			}
		}

		/// <summary>
		/// Id is stored as an ordinary string attribute, so nothing here stops it from being
		/// reassigned after ObjectCreated has set it.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{88ad8296-6701-4afa-aad4-c41e56455557}", Index=3)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "Id");
			}
		}

		#endregion
		#region 1:1 and 1:M roles

		#endregion 
		#region 1:M roles without index
		#region * : TaggedValueType
		/// <summary>
		/// Composite aggregation means the TaggedValueType objects are owned by this TagExtension;
		/// the opposite end is TaggedValueType.TagExtension at its own index 6.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{0ff779ba-abc7-4d00-af2c-4cebb64dc43d}", Index=4)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TagExtensionTaggedValueType), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public global::Eco.ObjectImplementation.IEcoList<TaggedValueType> TaggedValueType
		{
			// There is no setter; callers add and remove items on the returned list rather than
			// replacing it.
			get
			{
				return (global::Eco.ObjectImplementation.IEcoList<TaggedValueType>)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(global::Eco.ObjectImplementation.IEcoList<TaggedValueType>));    
			}
		}


		#endregion 
		#endregion 
		#region 1:1 and 1:M roles without index
		#endregion 
		#region M:M roles
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region Links
		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 2;
			/// <summary>
			/// Provides a loopback index for the member Name.
			/// </summary>
			public const int Name = 2;
			/// <summary>
			/// Provides a loopback index for the member Id.
			/// </summary>
			public const int Id = 3;
			/// <summary>
			/// Provides a loopback index for the member TaggedValueType.
			/// </summary>
			public const int TaggedValueType = 4;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 5;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	#region Class TaggedValueType

	/// <summary>
	/// Represents the ECO class TaggedValueType.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto
	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "{2ef94e2f-668b-452e-b10b-3a03785f464f}")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(1745873445)]
	public class TaggedValueType : MdrSuper
	{
		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueType(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// The empty-bodied pattern is the same as in TagExtension: ObjectCreated assigns a new
			// GUID Id, and on failure the object is deinitialized and the exception rethrown.
			try
			{
					this.ObjectCreated();
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueType(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueType() : base()
		{
			// The store is created first, because ObjectCreated writes Id at index 5 through
			// eco_Content.
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
				this.ObjectCreated();
		}

		/// <summary>
		/// Assigns a new GUID string to Id on creation; objects built through the IContent
		/// constructor do not get one here.
		/// </summary>
		private void ObjectCreated()
		{
			this.Id = Guid.NewGuid().ToString();
		}
		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes
		/// <summary>
		/// Default, Name, UseForTaggable and Id occupy indices 2 to 5; the literal in each accessor
		/// must match its attribute Index and its Eco_LoopbackIndices constant.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{8bd74d97-6f6a-4607-92b9-60cab771fb6d}", Index=2)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Default
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "Default");
			}
		}

		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{a767c53e-6da1-4a69-a75f-38c648fd263a}", Index=3)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Name
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "Name");
			}
		}

		/// <summary>
		/// The stored value is cast to TaggableEnum; an integer with no matching member still casts
		/// without an error.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{b3f1f250-ee74-4b33-a76d-55e63adc6ac5}", Index=4)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggableEnum UseForTaggable
		{
			get
			{
				return (TaggableEnum)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(TaggableEnum));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "UseForTaggable");
			}
		}

		[global::Eco.UmlCodeAttributes.UmlElement(Id = "70a851a0-c0be-45b1-9919-0fd559ba4f9d", Index=5)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(5, value, "Id");
			}
		}

		#endregion
		#region 1:1 and 1:M roles

		#region 1 : TagExtension
		/// <summary>
		/// Index 0 on the association marks this as the owning end of TagExtensionTaggedValueType,
		/// paired with TagExtension.TaggedValueType, which has Index 1.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{6605daac-9ec1-448c-a60d-103372e5edc3}", Index=6)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TagExtensionTaggedValueType), Index=0)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TagExtension TagExtension
		{
			get
			{
				return (TagExtension)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TagExtension));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(6, value, "TagExtension");
			}
		}

		#endregion 
		#region * : TaggedValueTypeValue
		/// <summary>
		/// Composite: TaggedValueTypeValue objects belong to this type and are reached through the
		/// read-only list below.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{90f6c396-83e5-4166-861e-38dddb232147}", Index=7)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TaggedValueTypeTaggedValueTypeValue), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public global::Eco.ObjectImplementation.IEcoList<TaggedValueTypeValue> TaggedValueTypeValue
		{
			get
			{
				return (global::Eco.ObjectImplementation.IEcoList<TaggedValueTypeValue>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(global::Eco.ObjectImplementation.IEcoList<TaggedValueTypeValue>));    
			}
		}

		#endregion 
		#region 1 : Symbol
		/// <summary>
		/// Multiplicity "0..1", so SymbolWhenNotEmpty may be null and callers must allow for that.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "e018a7ef-541c-459c-9d94-09da7a5f5ef1", Index=8)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType), Index=0)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public Symbol SymbolWhenNotEmpty
		{
			get
			{
				return (Symbol)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Symbol));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(8, value, "SymbolWhenNotEmpty");
			}
		}

		#endregion 
		#endregion 
		#region 1:M roles without index
		#endregion 
		#region 1:1 and 1:M roles without index
		#endregion 
		#region M:M roles
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region Links
		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 2;
			/// <summary>
			/// Provides a loopback index for the member Default.
			/// </summary>
			public const int Default = 2;
			/// <summary>
			/// Provides a loopback index for the member Name.
			/// </summary>
			public const int Name = 3;
			/// <summary>
			/// Provides a loopback index for the member UseForTaggable.
			/// </summary>
			public const int UseForTaggable = 4;
			/// <summary>
			/// Provides a loopback index for the member Id.
			/// </summary>
			public const int Id = 5;
			/// <summary>
			/// Provides a loopback index for the member TagExtension.
			/// </summary>
			public const int TagExtension = 6;
			/// <summary>
			/// Provides a loopback index for the member TaggedValueTypeValue.
			/// </summary>
			public const int TaggedValueTypeValue = 7;
			/// <summary>
			/// Provides a loopback index for the member SymbolWhenNotEmpty.
			/// </summary>
			public const int SymbolWhenNotEmpty = 8;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 9;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	#region Class TaggedValueTypeValue

	/// <summary>
	/// Represents the ECO class TaggedValueTypeValue.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto
	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "{e21fde92-cf0d-447e-b5ed-f0732d28b96c}")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(871987608)]
	public class TaggedValueTypeValue : MdrSuper
	{
		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueTypeValue(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// Unlike TagExtension and TaggedValueType, this class assigns no Id on creation; the
			// try only provides cleanup on failure.
			try
			{
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueTypeValue(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueTypeValue() : base()
		{
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
		}

		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes
		/// <summary>
		/// Value is a free string; nothing here checks it against the owning TaggedValueType or its
		/// Default.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement(Id = "{6259b51f-e37c-4c99-be9d-24ecc6ec4781}", Index=2)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Value
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "Value");
			}
		}

		#endregion
		#region 1:1 and 1:M roles

		#region 1 : TaggedValueType
		/// <summary>
		/// This is the back end of the composition owned by TaggedValueType.TaggedValueTypeValue;
		/// setting it links the value to that owner.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{16c2a311-e36e-4b7b-982c-b4a526a40386}", Index=3)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TaggedValueTypeTaggedValueTypeValue), Index=0)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TaggedValueType TaggedValueType
		{
			get
			{
				return (TaggedValueType)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(TaggedValueType));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "TaggedValueType");
			}
		}

		#endregion 
		#region 1 : Symbol
		/// <summary>
		/// Optional, multiplicity "0..1"; the getter returns null when no Symbol is linked.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "8a99c59c-2678-4b02-842f-32eaedfff249", Index=4)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public Symbol Symbol
		{
			get
			{
				return (Symbol)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Symbol));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "Symbol");
			}
		}

		#endregion 
		#endregion 
		#region 1:M roles without index
		#endregion 
		#region 1:1 and 1:M roles without index
		#endregion 
		#region M:M roles
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region 1:1 compositions
		#endregion 
		#region Links
		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 2;
			/// <summary>
			/// Provides a loopback index for the member Value.
			/// </summary>
			public const int Value = 2;
			/// <summary>
			/// Provides a loopback index for the member TaggedValueType.
			/// </summary>
			public const int TaggedValueType = 3;
			/// <summary>
			/// Provides a loopback index for the member Symbol.
			/// </summary>
			public const int Symbol = 4;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 5;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	#region Class TransitionSource

	/// <summary>
	/// Represents the ECO class TransitionSource.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto

	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "{57c4c0ed-531f-4adb-84fb-edbd9b84c46f}")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(430881817)]
	public class TransitionSource : RootedPoint
	{
		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionSource(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// Same construction pattern as SpecializationConnection; cleanup runs only if the
			// empty body is later given code that throws.
			try
			{
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionSource(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionSource() : base()
		{
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
		}

		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes

		#endregion
		#region 1:1 and 1:M roles

		#region 1 : PlacedState
		/// <summary>
		/// PlacedState and Transition are both "0..1", so a TransitionSource can exist with either
		/// end still unset, for example while it is being drawn.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{b0547f61-4698-4e4f-a4d0-755f43ead549}", Index=13)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateStateConnection), Index=0)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public PlacedState PlacedState
		{
			get
			{
				return (PlacedState)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(PlacedState));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(13, value, "PlacedState");
			}
		}

		#endregion 
		#region 1 : Transition
		/// <summary>
		/// Index 14 must stay in step with Eco_LoopbackIndices.Transition; RootedPoint holds
		/// indices 0 to 12.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{fa8885e0-d69e-4f01-8787-65378141cbac}", Index=14)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TransitionSourceTransition), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public global::Eco.ModelLayer.Transition Transition
		{
			get
			{
				return (global::Eco.ModelLayer.Transition)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(global::Eco.ModelLayer.Transition));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(14, value, "Transition");
			}
		}

		#endregion 
		#endregion 
		#region 1:M roles without index

		#endregion 
		#region 1:1 and 1:M roles without index

		#endregion 
		#region M:M roles

		#endregion 
		#region 1:1 compositions

		#endregion 
		#region 1:1 compositions


		#endregion 
		#region Links

		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 13;
			/// <summary>
			/// Provides a loopback index for the member PlacedState.
			/// </summary>
			public const int PlacedState = 13;
			/// <summary>
			/// Provides a loopback index for the member Transition.
			/// </summary>
			public const int Transition = 14;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 15;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	#region Class TransitionTarget

	/// <summary>
	/// Represents the ECO class TransitionTarget.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>Responsibility:</strong><br />
	/// Could not save auto

	/// </para>
	/// </remarks>
	[global::Eco.UmlCodeAttributes.UmlElement(Id = "{01d36348-ebbc-438c-9faa-8c7dcc8b1634}")]
	[global::Eco.UmlCodeAttributes.Preserve]
	[global::Eco.UmlCodeAttributes.Checksum(-1569055280)]
	public class TransitionTarget : RootedPoint
	{
		#region Constructors

		/// <summary>
		/// This method is called when an existing object is loaded into memory.
		/// </summary>
		/// <param name="serviceProvider">The service provider for this object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionTarget(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			// Same construction pattern as TransitionSource; only the association types differ.
			try
			{
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		/// <param name="content">The content of the object.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionTarget(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
		}

		/// <summary>
		/// This method is called when a new offline object is created.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public TransitionTarget() : base()
		{
			eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
		}

		#endregion
		#region Loopback methods

		/// <summary>
		/// Sets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		/// <summary>
		/// Gets the member by index. This is a generated method.
		/// </summary>
		/// <param name="index">The index.</param>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		#endregion
		#region Attributes

		#endregion
		#region 1:1 and 1:M roles

		#region 1 : PlacedState
		/// <summary>
		/// Uses association PlacedStateTransitionTarget, which is separate from the source side's
		/// PlacedStateStateConnection, so one PlacedState can act as both ends.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{e65483cd-3e3d-465c-acc9-75cec5439049}", Index=13)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateTransitionTarget), Index=0)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public PlacedState PlacedState
		{
			get
			{
				return (PlacedState)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(PlacedState));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(13, value, "PlacedState");
			}
		}

		#endregion 
		#region 1 : Transition
		[global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "{f5fccb25-62ed-46c9-bac4-1f7fa891f5d8}", Index=14)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TransitionTargetTransition), Index=1)]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public global::Eco.ModelLayer.Transition Transition
		{
			get
			{
				return (global::Eco.ModelLayer.Transition)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(global::Eco.ModelLayer.Transition));    
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(14, value, "Transition");
			}
		}

		#endregion 
		#endregion 
		#region 1:M roles without index

		#endregion 
		#region 1:1 and 1:M roles without index

		#endregion 
		#region M:M roles

		#endregion 
		#region 1:1 compositions

		#endregion 
		#region 1:1 compositions


		#endregion 
		#region Links

		#endregion 
		#region Loopback members
		/// <summary>
		/// Provides a set of constants for navigating members of this class through their index.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Specifies the first member of this class.
			/// </summary>
			public const int Eco_FirstMember = 13;
			/// <summary>
			/// Provides a loopback index for the member PlacedState.
			/// </summary>
			public const int PlacedState = 13;
			/// <summary>
			/// Provides a loopback index for the member Transition.
			/// </summary>
			public const int Transition = 14;
			/// <summary>
			/// Specifies the number of members in this class.
			/// </summary>
			public const int Eco_MemberCount = 15;
		}
		#endregion 
		#region Event subscribe and notify methods

		#endregion 
		#region Support for ShowInProgress
		#endregion 
		#region EvaluateExpressionMethods
		#endregion 
	}

	#endregion 
	// EcoModelElementProxy
	
	#endregion 
	#region Enums

	// EcoModelEnumProxy
	public enum ActivityType : int
	{
		/// <summary>
		/// Values are stored as integers in the model, so existing numbers must not be renumbered;
		/// NotSet = 0 is what an unset field reads as.
		/// </summary>
		NotSet = 0,
		Decommission = 1,
		PhaseOut = 2,
		Maintain = 3,
		Develop = 4,
		Introduce = 5,
	}

	// EcoModelEnumProxy
	public enum AlignContentType : int
	{
		/// <summary>
		/// There is no NotSet member here, so an uninitialised value of 0 reads as Start.
		/// </summary>
		Start = 0,
		End = 1,
		Center = 2,
		SpaceBetween = 3,
		SpaceAround = 4,
		Stretch = 5,
	}

	// EcoModelEnumProxy
	public enum AlignItemType : int
	{
		/// <summary>
		/// Unlike AlignContentType, 0 is NotSet here and Start is 1, so values cannot be copied
		/// between the two enums by number.
		/// </summary>
		NotSet = 0,
		Start = 1,
		End = 2,
		Center = 3,
		Baseline = 4,
		Stretch = 5,
	}

	// EcoModelEnumProxy
	public enum ExpressionType : int
	{
		/// <summary>
		/// Stored by number; 0 is OCL, which is therefore the value an unset field takes.
		/// </summary>
		OCL = 0,
		EAL = 1,
		PS = 2,
	}

	// EcoModelEnumProxy
	public enum FrameworkRuntimeAction : int
	{
		/// <summary>
		/// Members are listed out of numeric order; the numbers are what gets stored, so new
		/// members need unused values (next free is 10).
		/// </summary>
		Exit = 5,
		None = 0,
		Redo = 4,
		Refresh = 2,
		Save = 1,
		Undo = 3,
		BusinessDelete = 6,
		DoModalOk = 7,
		Cancel = 8,
		/// <summary>
		/// The member name is used as it stands; renaming it would change the text form of stored
		/// or bound values.
		/// </summary>
		ReadOnlyModeToogle = 9,
	}

	// EcoModelEnumProxy
	public enum InfrastructureNodeTypeEnum : int
	{
		/// <summary>
		/// There is no NotSet value: 0 is ExternalService, so an unset node type reads as
		/// ExternalService.
		/// </summary>
		ExternalService = 0,
		Firewall = 1,
		Network = 2,
		Operatingsystem = 3,
		Other = 4,
		PhysicalMachine = 5,
		Protocoll = 6,
		Proxy = 7,
		Router = 8,
		Satellite = 9,
		ServerArea = 10,
		Switch = 11,
		ThirdParty = 12,
		VirtualMachine = 13,
	}

	// EcoModelEnumProxy
	public enum JustifyContentType : int
	{
		/// <summary>
		/// Same numbers as AlignContentType from 0 to 4, but without Stretch.
		/// </summary>
		Start = 0,
		End = 1,
		Center = 2,
		SpaceBetween = 3,
		SpaceAround = 4,
	}

	// EcoModelEnumProxy
	public enum LegDraw : int
	{
		/// <summary>
		/// 0 is kFree, so an unset value means free routing rather than square.
		/// </summary>
		kFree = 0,
		kSquare = 1,
	}

	#endregion 
}
