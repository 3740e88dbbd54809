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
[UmlElement(Id="60efc8d7-9f19-4a1d-a572-63e9c12c48f8")]
[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Presentation")]
[Preserve]
[Checksum(1320717718)]
public partial class SpanVariable: Eco.ModelLayer.ModelElement
{
	public override void LateUniqify()
	{
		ModelElement owner = GetOwner();
		if (owner is Span)
		{
			Name = GetUniqueNameInListAvoidClashWithSelf(Span.SpanVariables.AsIObjectList);
		}
	}
	
	/// <summary>
	///   <para>Creates an instance of SpanVariable.</para>
	///   <para>An instance of SpanVariable corresponds to one row in the database.
	///   To be able to use the instance, the row must be loaded from the database first.</para>
	/// </summary>
	/// <param name="serviceProvider">Persistence services for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SpanVariable(IEcoServiceProvider serviceProvider) : base(serviceProvider)
	{
		try
		{
			// Do not add code. Use ObjectCreated() instead.s
		}
		catch (System.Exception ex)
		{
			this.Deinitialize(serviceProvider);
			throw;
		}
	}
	/// <summary>
	///   <para>Do not use this constructor. It is used internally by the system. </para>
	/// </summary>
	/// <param name="content">Persistence content for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SpanVariable(IContent content) : base(content)
	{
	}
	
	/// <summary>
	///   <para>Creates an instance of SpanVariable in-memory.</para>
	///   <para>Not to be used by model developers</para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public SpanVariable() : base()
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
	///   <para>The value will not be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="549dbdfa-0d9d-463c-95fe-0d62fe53bbb2", Index=11)]
	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.Name+\' : \'+self.TypeName+\r\nif self.InitialValue->isnullorempty then\r\n \'\'\r\nelse\r\n  \' = \'+self.InitialValue\r\nendif")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Presentation
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="89c9ecfa-08fe-49c3-a890-350081de399e", Index=12)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string TypeName
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(12, value, nameof(TypeName));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="aa0cc967-d492-48c0-bf86-d8a17794e703", Index=13)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string InitialValue
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(13, value, nameof(InitialValue));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="f8eaf847-5c9c-4fb0-8872-d428143440f7", Index=14)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string UserData
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(14, value, nameof(UserData));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="e1d038b0-2633-44c2-97f7-0debdaca1177", Index=15)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanSpanVariableSpanVariables), Index=0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public Span Span
	{
		get
		{
			return (Span)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Span));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(15, value, nameof(Span));
		}
	}
	
	public struct Eco_LoopbackIndices
	{
		public const int Presentation = 11;
		public const int TypeName = 12;
		public const int InitialValue = 13;
		public const int UserData = 14;
		public const int Span = 15;
		public const int Eco_FirstMember = 11;
		public const int Eco_MemberCount = 16;
	}
	#endregion
}
} // TelmeVan
