namespace TelmeVan {
	using System;
	using Eco.UmlCodeAttributes;

	[UmlElement(Id="cff72d00-8404-434c-950f-bc57557d90e4")]
	[Preserve]
	[Checksum(831685706)]
	public class InfrastructureService : Eco.ModelLayer.ModelElement
	{

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public InfrastructureService(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
				ObjectCreated();
			}
			catch (System.Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public InfrastructureService(Eco.ObjectImplementation.IContent content) : 
				base(content)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public InfrastructureService()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}

		private void ObjectCreated()
		{
			this.id = System.Guid.NewGuid().ToString();
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		///<summary>
		///InfrastructureService: ModelElement.SLAText
		///</summary>
		[UmlElement(Id="768f9d42-127c-47aa-9fd4-49ee34f6efbd", Index=11)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("Eco.PMapper", "StringAsText")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string SLAText
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(11, value, "SLAText");
			}
		}

		///<summary>
		///InfrastructureService: ModelElement.id
		///</summary>
		[UmlElement(Id="a7e4dcc1-1cb2-4c96-a29b-98eb73a6a53b", Index=12)]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string id
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
			}
		}

		///<summary>
		///from InfrastructureService to AbstractApp
		///AssociationEnd AbstractApp(InfrastructureService.InfrastructureService_AbstractApp_AbstractApp)
		///</summary>
		[UmlElement("AssociationEnd", Id="3bdfb945-bcf1-4f9b-a4e2-1f28f6221944", Index=13)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceAbstractAppAbstractApp), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.AbstractApp AbstractApp
		{
			get
			{
				return ((TelmeVan.AbstractApp)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.AbstractApp))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(13, value, "AbstractApp");
			}
		}

		///<summary>
		///from InfrastructureService to InfrastructureNode
		///AssociationEnd InfrastructureNode(InfrastructureService.InfrastructureService_InfrastructureNode_InfrastructureNode)
		///</summary>
		[UmlElement("AssociationEnd", Id="cb241755-a5fc-40bd-a7ce-e512ad95bfc2", Index=14)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.InfrastructureNode InfrastructureNode
		{
			get
			{
				return ((TelmeVan.InfrastructureNode)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.InfrastructureNode))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(14, value, "InfrastructureNode");
			}
		}

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int SLAText = 11;
			public const int id = 12;
			public const int AbstractApp = 13;
			public const int InfrastructureNode = 14;
			public const int Eco_MemberCount = 15;
		}
	}
}
