using System;
using System.Xml.Serialization;
using Eco.ObjectImplementation;
using Eco.PropertyHandle;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
namespace Eco.Web.AspProviders {
[UmlElement(Id = "8a793a2a-9742-4134-a6c6-d7a2cc6d6194")]
[Preserve]
[Checksum(168355709)]
public class ASP_StringPropValue : ASP_ProfilePropValue
{
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public ASP_StringPropValue (Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
	{
		try
		{
		}
		catch (Exception)
		{
			Deinitialize(serviceProvider);
			throw;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public ASP_StringPropValue (Eco.ObjectImplementation.IContent content) : base(content)
	{
	}

	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public ASP_StringPropValue ()
	{
		eco_Content = new EcoOfflineValues();
	}

	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public override void set_MemberByIndex (int index, object value)
	{
		base.set_MemberByIndex (index, value);
	}

	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public override object get_MemberByIndex (int index)
	{
		return base.get_MemberByIndex (index);
	}

	[UmlElement(Id = "31c40368-29b2-4210-8b88-a7fcfa6a10c7", Index = 2)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public System.String Value
	{
		get
		{
			return (System.String)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.String));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(2, value,"Value");
		}
	}

	[UmlElement(Id = "abec9523-49c2-4756-b46d-eb8ca96adfa1")]
	public override object GetValue ()
	{
		return Value;
	}

	public struct Eco_LoopbackIndices
	{
		public const int Eco_FirstMember = 2;
		public const int Value = 2;
		public const int Eco_MemberCount = 3;
	}

}

} // Eco.Web.AspProviders
