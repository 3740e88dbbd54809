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
[UmlElement(Id="9737a9e0-c687-40ee-a01f-19213793d16e")]
[Preserve]
[Checksum(1988388984)]
public partial class SpanValidationRule: Eco.ModelLayer.MdrSuper
{
	/// <summary>
	///   <para>Creates an instance of SpanValidationRule.</para>
	///   <para>An instance of SpanValidationRule corresponds to one row in the database.
	///   To be able to use the instance, the row must be loaded from the database first.</para>
	/// </summary>
	/// <param name="serviceProvider">Persistence services for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SpanValidationRule(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
	public SpanValidationRule(IContent content) : base(content)
	{
	}
	
	/// <summary>
	///   <para>Creates an instance of SpanValidationRule in-memory.</para>
	///   <para>Not to be used by model developers</para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SpanValidationRule() : base()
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
	[UmlElement(Id="2982ec18-2ee9-4ff0-946f-d2578c9264af", Index=2)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Expression
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(2, value, nameof(Expression));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="8a39b681-64e1-4087-a990-cfdd19fcc34f", Index=3)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Message
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(3, value, nameof(Message));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="d2e5a1ad-d3e6-4f28-8296-b953ca4318da", Index=4)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Name
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(4, value, nameof(Name));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="843821ec-a1f3-4daa-aa0a-ff2f5b3917c9", Index=5)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanValidationRuleRulesColumnValidatesColumns), Index=1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<Column> ValidatesColumns
	{
		get
		{
			return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<Column>));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="863d75d5-282b-481d-bf89-c5704b54ec7f", Index=6)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanSpanValidationRuleSpanValidations), Index=0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public Span Span
	{
		get
		{
			return (Span)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Span));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(6, value, nameof(Span));
		}
	}
	
	public struct Eco_LoopbackIndices
	{
		public const int Expression = 2;
		public const int Message = 3;
		public const int Name = 4;
		public const int ValidatesColumns = 5;
		public const int Span = 6;
		public const int Eco_FirstMember = 2;
		public const int Eco_MemberCount = 7;
	}
	#endregion
}
} // TelmeVan
