using Eco.Handles;
#region Using statements

using System;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Eco.UmlCodeAttributes;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Services;
#endregion


namespace TelmeVan
{
[UmlElement(Id="3a48dd9d-acc8-4748-8d81-1ccfdfb614f0")]
[Preserve]
[Checksum(-246867674)]
public partial class SplitterPosition: Eco.ModelLayer.MdrSuper
{
	/// <summary>
	///   <para>Creates an instance of SplitterPosition.</para>
	///   <para>An instance of SplitterPosition corresponds to one row in the database.
	///   To be able to use the instance, the row must be loaded from the database first.</para>
	/// </summary>
	/// <param name="serviceProvider">Persistence services for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SplitterPosition(IEcoServiceProvider serviceProvider) : base(serviceProvider)
	{
		try
		{
			// Do not add code. Use ObjectCreated() instead.s
		}
		catch (System.Exception ex)
		{
			Deinitialize(serviceProvider);
			throw;
		}
	}
	
	/// <summary>
	///   <para>Do not use this constructor. It is used internally by the system. </para>
	/// </summary>
	/// <param name="content">Persistence content for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SplitterPosition(IContent content) : base(content)
	{
	}
	
	/// <summary>
	///   <para>Creates an instance of SplitterPosition in-memory.</para>
	///   <para>Not to be used by model developers</para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SplitterPosition() : base()
	{
		eco_Content = new EcoOfflineValues();
	}
	
	#region BaseClass definitions
	
	/// <summary>
	///   <para>Initializes an attribute in the object.</para>
	///   <para>Not to be used by model developers. </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		base.set_MemberByIndex(index, value);
	}
	
	/// <summary>
	///   <para>Retrieves the value of a given attribute.</para>
	///   <para>Not to be used by model developers</para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public override object get_MemberByIndex(int index)
	{
		return base.get_MemberByIndex(index);
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="3b1f980d-5c1d-41b9-ae69-f5cb4c3f4ea3", Index=2)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public int Pos
	{
		get
		{
			return (int)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(2, value, nameof(Pos));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="38c2d587-826d-4bb5-b57d-d48b288f0f22", Index=3)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SplitterPositionColumnSplitterPositionSpanSpan), Index=0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public Span Span
	{
		get
		{
			return (Span)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Span));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(3, value, nameof(Span));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="9220c679-fba8-4547-beb1-a4a6686ea021", Index=4)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SplitterPositionRowSplitterPositionSpanSpan2), Index=0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public Span Span2
	{
		get
		{
			return (Span)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Span));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(4, value, nameof(Span2));
		}
	}
	
	public struct Eco_LoopbackIndices
	{
		public const int Pos = 2;
		public const int Span = 3;
		public const int Span2 = 4;
		public const int Eco_FirstMember = 2;
		public const int Eco_MemberCount = 5;
	}
	#endregion
}
} // TelmeVan
