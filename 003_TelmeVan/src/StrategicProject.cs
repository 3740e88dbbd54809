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
[UmlElement(Id="6f6e3296-02af-4cf6-ad4e-11560405f6eb")]
[Preserve]
[Checksum(1838967445)]
public partial class StrategicProject: Eco.ModelLayer.MdrSuper
{
	/// <summary>
	///   <para>Creates an instance of StrategicProject.</para>
	///   <para>An instance of StrategicProject corresponds to one row in the database.
	///   To be able to use the instance, the row must be loaded from the database first.</para>
	/// </summary>
	/// <param name="serviceProvider">Persistence services for the object</param>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public StrategicProject(IEcoServiceProvider serviceProvider) : base(serviceProvider)
	{
		try
		{
			ObjectCreated();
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
	public StrategicProject(IContent content) : base(content)
	{
	}
	
	/// <summary>
	///   <para>Creates an instance of StrategicProject in-memory.</para>
	///   <para>Not to be used by model developers</para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public StrategicProject() : base()
	{
		eco_Content = new EcoOfflineValues();
		ObjectCreated();
	}
	private void ObjectCreated()
	{
		Id = Guid.NewGuid().ToString();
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
	[UmlElement(Id="31116085-f628-458f-bb99-0b8401785251", Index=2)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Name
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(2, value, nameof(Name));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="40e2c391-ce6e-420d-a453-319ab69ab982", Index=3)]
	[UmlTaggedValue("Eco.Length", "-1")]
	[UmlTaggedValue("Eco.PMapper", "StringAsText")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Description
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(3, value, nameof(Description));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will not be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="444814aa-0835-42ef-800f-f541a131bb09", Index=4)]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public string Id
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(4, value, nameof(Id));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will not be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="520e0ebb-8d04-4a76-aade-4e2ce95394f3", Index=5)]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.StrategicActivity.Start->minValue")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public DateTime Start
	{
		get
		{
			return (DateTime)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(DateTime));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will not be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement(Id="6e25820f-9a57-4fde-b6d8-e93d5939a5f7", Index=6)]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.StrategicActivity.Stop->maxValue")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public DateTime Stop
	{
		get
		{
			return (DateTime)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(DateTime));
		}
	}
	
	/// <summary>
	///   <para></para>
	///   <para>The value will be exported when the XMI file is saved.</para>
	/// </summary>
	[UmlElement("AssociationEnd", Id="eda77b14-ae42-4c3e-81f0-c6c7d779d3e1", Index=7)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StrategicActivityStrategicActivityStrategicProjectStrategicProject), Index=1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<StrategicActivity> StrategicActivity
	{
		get
		{
			return (IEcoList<StrategicActivity>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<StrategicActivity>));
		}
	}
	
	public struct Eco_LoopbackIndices
	{
		public const int Name = 2;
		public const int Description = 3;
		public const int Id = 4;
		public const int Start = 5;
		public const int Stop = 6;
		public const int StrategicActivity = 7;
		public const int Eco_FirstMember = 2;
		public const int Eco_MemberCount = 8;
	}
	#endregion
}
} // TelmeVan
