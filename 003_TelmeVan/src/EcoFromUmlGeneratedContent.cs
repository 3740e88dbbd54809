using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using System;
using System.CodeDom.Compiler;

namespace TelmeVan
{
	[UmlElement(Id="147656b9-5c85-428f-8520-355492858ae6")]
	[Preserve]
	[UmlTaggedValue("Eco.DefaultColor","-922748211")]
	[Checksum(-305598419)]
	public class
		SpecializationConnection:RootedPoint
	{
		[GeneratedCode("ECO", "7.2.0.0")]
		public SpecializationConnection(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public SpecializationConnection(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public SpecializationConnection() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int Class=13;
			public const int PlacedClass=14;
			public const int Eco_FirstMember=Class;
			public const int Eco_MemberCount=15;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.SpecializationConnectionClass.SpecializationConnection
		/// </summary>
		[UmlElement("AssociationEnd",Id="{764fafb7-c211-435a-b894-f0cf9acd4d7d}",Index=13)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.SpecializationConnectionClass),Index=1)]
		[UmlMetaAttribute("multiplicity","1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Class 
		Class
		{
			get
			{
				return ((Eco.ModelLayer.Class)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Class))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(13,value, "Class");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.PlacedClassPlacedClassSpecializationConnection.SpecializationConnection
		/// </summary>
		[UmlElement("AssociationEnd",Id="b7a2a1e2-ce48-4310-8b3d-b3ac8e658632",Index=14)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassSpecializationConnectionSpecializationConnection),Index=1)]
		[UmlMetaAttribute("multiplicity","1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.PlacedClass 
		PlacedClass
		{
			get
			{
				return ((TelmeVan.PlacedClass)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.PlacedClass))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(14,value, "PlacedClass");
			}
		}
	}

	[UmlElement(Id="{e3254ab4-0b69-40ba-a0b1-c3862e13f459}")]
	[Preserve]
	[Checksum(-2077024992)]
	public class
		TagExtension:MdrSuper
	{
		public string LastKnownFileName { get; set; }
		[GeneratedCode("ECO", "7.2.0.0")]
		public TagExtension(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
				ObjectCreated();
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TagExtension(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TagExtension() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}
		private void ObjectCreated()
		{
			Id = Guid.NewGuid().ToString();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int Name=2;
			public const int Id=3;
			public const int TaggedValueType=4;
			public const int Eco_FirstMember=Name;
			public const int Eco_MemberCount=5;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index) {
				case 2:
					this.Name = (string)value;
					break;
				case 3:
					this.Id = (string)value;
					break;
				default:
					base.set_MemberByIndex(index, value);
					break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch (index) {
				case 2:
					return this.Name;
				case 3:
					return this.Id;
				case 4:
					return this.TaggedValueType;
				default:
					return base.get_MemberByIndex(index);
			}
		}
		
		[UmlElement(Id="{642bd82e-bb03-4e9b-8842-9e312b3029f9}",Index=2)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Name
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(2,value, "Name");
			}
		}
		
		[UmlElement(Id="{88ad8296-6701-4afa-aad4-c41e56455557}",Index=3)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Id
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3,value, "Id");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TagExtensionTaggedValueType.TagExtension
		/// </summary>
		[UmlElement("AssociationEnd",Id="{0ff779ba-abc7-4d00-af2c-4cebb64dc43d}",Index=4)]
		[UmlMetaAttribute("aggregation",Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TagExtensionTaggedValueType),Index=1)]
		[UmlMetaAttribute("multiplicity","0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueType> 
		TaggedValueType
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueType>)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueType>))));
			}
		}
	}

	[UmlElement(Id="{2ef94e2f-668b-452e-b10b-3a03785f464f}")]
	[Preserve]
	[Checksum(-1192447862)]
	public class
		TaggedValueType:MdrSuper
	{
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueType(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
				ObjectCreated();
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueType(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueType() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}
		private void ObjectCreated()
		{
			Id = Guid.NewGuid().ToString();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int Default=2;
			public const int Name=3;
			public const int UseForTaggable=4;
			public const int Id=5;
			public const int TagExtension=6;
			public const int TaggedValueTypeValue=7;
			public const int SymbolWhenNotEmpty=8;
			public const int Eco_FirstMember=Default;
			public const int Eco_MemberCount=9;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index) {
				case 2:
					this.Default = (string)value;
					break;
				case 3:
					this.Name = (string)value;
					break;
				case 4:
					this.UseForTaggable = (TelmeVan.TaggableEnum)value;
					break;
				case 5:
					this.Id = (string)value;
					break;
				case 6:
					this.TagExtension = (TelmeVan.TagExtension)value;
					break;
				case 8:
					this.SymbolWhenNotEmpty = (Symbol)value;
					break;
				default:
					base.set_MemberByIndex(index, value);
					break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch (index) {
				case 2:
					return this.Default;
				case 3:
					return this.Name;
				case 4:
					return this.UseForTaggable;
				case 5:
					return this.Id;
				case 6:
					return this.TagExtension;
				case 7:
					return this.TaggedValueTypeValue;
				case 8:
					return this.SymbolWhenNotEmpty;
				default:
					return base.get_MemberByIndex(index);
			}
		}
		
		[UmlElement(Id="{8bd74d97-6f6a-4607-92b9-60cab771fb6d}",Index=2)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Default
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(2,value, "Default");
			}
		}
		
		[UmlElement(Id="{a767c53e-6da1-4a69-a75f-38c648fd263a}",Index=3)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Name
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3,value, "Name");
			}
		}
		
		[UmlElement(Id="{b3f1f250-ee74-4b33-a76d-55e63adc6ac5}",Index=4)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.TaggableEnum UseForTaggable
		{
			get
			{
				return ((TelmeVan.TaggableEnum)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(TelmeVan.TaggableEnum))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(4,value, "UseForTaggable");
			}
		}
		
		[UmlElement(Id="70a851a0-c0be-45b1-9919-0fd559ba4f9d",Index=5)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Id
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(5,value, "Id");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TagExtensionTaggedValueType.TaggedValueType
		/// </summary>
		[UmlElement("AssociationEnd",Id="{6605daac-9ec1-448c-a60d-103372e5edc3}",Index=6)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TagExtensionTaggedValueType),Index=0)]
		[UmlMetaAttribute("multiplicity","1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.TagExtension 
		TagExtension
		{
			get
			{
				return ((TelmeVan.TagExtension)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TelmeVan.TagExtension))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(6,value, "TagExtension");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TaggedValueTypeTaggedValueTypeValue.TaggedValueType
		/// </summary>
		[UmlElement("AssociationEnd",Id="{90f6c396-83e5-4166-861e-38dddb232147}",Index=7)]
		[UmlMetaAttribute("aggregation",Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TaggedValueTypeTaggedValueTypeValue),Index=1)]
		[UmlMetaAttribute("multiplicity","0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueTypeValue> 
		TaggedValueTypeValue
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueTypeValue>)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.TaggedValueTypeValue>))));
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType.TaggedValueType
		/// </summary>
		[UmlElement("AssociationEnd",Id="e018a7ef-541c-459c-9d94-09da7a5f5ef1",Index=8)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType),Index=0)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.Symbol 
		SymbolWhenNotEmpty
		{
			get
			{
				return ((TelmeVan.Symbol)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.Symbol))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(8,value, "SymbolWhenNotEmpty");
			}
		}
	}

	[UmlElement(Id="{e21fde92-cf0d-447e-b5ed-f0732d28b96c}")]
	[Preserve]
	[Checksum(1259535555)]
	public class
		TaggedValueTypeValue:MdrSuper
	{
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueTypeValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueTypeValue(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TaggedValueTypeValue() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int Value=2;
			public const int TaggedValueType=3;
			public const int Symbol=4;
			public const int Eco_FirstMember=Value;
			public const int Eco_MemberCount=5;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index) {
				case 2:
					this.Value = (string)value;
					break;
				case 3:
					this.TaggedValueType = (TelmeVan.TaggedValueType)value;
					break;
				case 4:
					this.Symbol = (Symbol)value;
					break;
				default:
					base.set_MemberByIndex(index, value);
					break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch (index) {
				case 2:
					return this.Value;
				case 3:
					return this.TaggedValueType;
				case 4:
					return this.Symbol;
				default:
					return base.get_MemberByIndex(index);
			}
		}
		
		[UmlElement(Id="{6259b51f-e37c-4c99-be9d-24ecc6ec4781}",Index=2)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Value
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(2,value, "Value");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TaggedValueTypeTaggedValueTypeValue.TaggedValueTypeValue
		/// </summary>
		[UmlElement("AssociationEnd",Id="{16c2a311-e36e-4b7b-982c-b4a526a40386}",Index=3)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TaggedValueTypeTaggedValueTypeValue),Index=0)]
		[UmlMetaAttribute("multiplicity","1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.TaggedValueType 
		TaggedValueType
		{
			get
			{
				return ((TelmeVan.TaggedValueType)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(TelmeVan.TaggedValueType))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3,value, "TaggedValueType");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol.TaggedValueTypeValue
		/// </summary>
		[UmlElement("AssociationEnd",Id="8a99c59c-2678-4b02-842f-32eaedfff249",Index=4)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol),Index=1)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.Symbol 
		Symbol
		{
			get
			{
				return ((TelmeVan.Symbol)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(TelmeVan.Symbol))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(4,value, "Symbol");
			}
		}
	}

	[UmlElement(Id="{57c4c0ed-531f-4adb-84fb-edbd9b84c46f}")]
	[Preserve]
	[Checksum(98247977)]
	public class
		TransitionSource:RootedPoint
	{
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionSource(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionSource(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionSource() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int PlacedState=13;
			public const int Transition=14;
			public const int Eco_FirstMember=PlacedState;
			public const int Eco_MemberCount=15;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TransitionSourceTransition.TransitionSource
		/// </summary>
		[UmlElement("AssociationEnd",Id="{fa8885e0-d69e-4f01-8787-65378141cbac}",Index=14)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TransitionSourceTransition),Index=1)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Transition 
		Transition
		{
			get
			{
				return ((Eco.ModelLayer.Transition)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ModelLayer.Transition))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(14,value, "Transition");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.PlacedStateStateConnection.TransitionSource
		/// </summary>
		[UmlElement("AssociationEnd",Id="{b0547f61-4698-4e4f-a4d0-755f43ead549}",Index=13)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.PlacedStateStateConnection),Index=0)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.PlacedState 
		PlacedState
		{
			get
			{
				return ((TelmeVan.PlacedState)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.PlacedState))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(13,value, "PlacedState");
			}
		}
	}

	[UmlElement(Id="{01d36348-ebbc-438c-9faa-8c7dcc8b1634}")]
	[Preserve]
	[Checksum(-150200185)]
	public class
		TransitionTarget:RootedPoint
	{
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionTarget(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try {
			} catch (Exception) {
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionTarget(Eco.ObjectImplementation.IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public TransitionTarget() 
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		
		public struct Eco_LoopbackIndices
		{
			public const int PlacedState=13;
			public const int Transition=14;
			public const int Eco_FirstMember=PlacedState;
			public const int Eco_MemberCount=15;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.PlacedStateTransitionTarget.TransitionTarget
		/// </summary>
		[UmlElement("AssociationEnd",Id="{e65483cd-3e3d-465c-acc9-75cec5439049}",Index=13)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.PlacedStateTransitionTarget),Index=0)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.PlacedState 
		PlacedState
		{
			get
			{
				return ((TelmeVan.PlacedState)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.PlacedState))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(13,value, "PlacedState");
			}
		}
		
		/// <summary>
		/// Association end ExtendedModelLayer.TransitionTargetTransition.TransitionTarget
		/// </summary>
		[UmlElement("AssociationEnd",Id="{f5fccb25-62ed-46c9-bac4-1f7fa891f5d8}",Index=14)]
		[UmlMetaAttribute("association",typeof(ExtendedModelLayerPackage.TransitionTargetTransition),Index=1)]
		[UmlMetaAttribute("multiplicity","0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Transition 
		Transition
		{
			get
			{
				return ((Eco.ModelLayer.Transition)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ModelLayer.Transition))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(14,value, "Transition");
			}
		}
	}
}
