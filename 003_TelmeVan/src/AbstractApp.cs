using System;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ObjectRepresentation;


namespace TelmeVan
{
	/// <summary>
	/// The hopefully natural or known facing use cases that this application will support
	/// </summary>
	[UmlElement(Id="b7174348-c90d-4e26-bbdd-8c4835d821a5")]
	[Preserve]
	[Checksum(1306170330)]
	public class AbstractApp : Eco.ModelLayer.ModelElement
	{
		#region eco generated constructors
		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractApp(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			try
			{
				ObjectCreated();
			}
			catch(Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractApp(Eco.ObjectImplementation.IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractApp()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}
		#endregion
		#region Additional consturctor code
		private void ObjectCreated()
		{
			id=Guid.NewGuid().ToString();
		}
		#endregion
		#region Value property id
		[UmlElement(Id="3b56191a-8018-4804-b9a5-be9597bab29e", Index=11)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id");
			}
		}
		#endregion

		#region Value property DerivedPresentation
		[UmlElement(Id="8d7b9b6f-a1f6-4d3b-8954-1536f2eb076f", Index=12)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "if self.oclIsTypeOf(AppPart) then\r\n  self.OclAsType(AppPart).App.Name+'.'+self.Name\r\nelse\r\n  self.Name\r\nendif")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string DerivedPresentation
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DerivedPresentation, typeof(string));
			}
		}
		#endregion

		#region Value property Description
		/// <summary>
		/// Meant to cover the business unit purpose
		/// </summary>
		[UmlElement(Id="f7bf3d0e-e9cb-4c89-a8ab-dd955bfddbb8", Index=13)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("Eco.PMapper", "StringAsText")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Description
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description, value, "Description");
			}
		}
		#endregion

		#region AssociationEnd Diagram ProvidesInformation/Diagram in AbstractApp
		[UmlElement("AssociationEnd", Id="637aaed8-cc44-4f3b-b3d5-f14d322e976b", Index=14)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppInformationProvidedByAppsDiagramProvidesInformation), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Diagram ProvidesInformation
		{
			get
			{
				return (Diagram)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProvidesInformation, typeof(Diagram));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProvidesInformation, value, "ProvidesInformation");
			}
		}
		#endregion

		#region AssociationEnd IEcoList ApplicationViewModel in ApplicationViewModel/AbstractApp
		[UmlElement("AssociationEnd", Id="7fce95ad-7e5d-4f13-8034-ee48bdd1968d", Index=15)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppAbstractAppApplicationViewModelApplicationViewModel), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<ApplicationViewModel> ApplicationViewModel
		{
			get
			{
				return (IEcoList<ApplicationViewModel>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ApplicationViewModel, typeof(IEcoList<ApplicationViewModel>));
			}
		}
		#endregion

		#region AssociationEnd IEcoList InfrastructureService in InfrastructureService/AbstractApp
		[UmlElement("AssociationEnd", Id="9657fa00-08e9-45ab-be7b-ecb22d6d0816", Index=16)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceAbstractAppAbstractApp), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<InfrastructureService> InfrastructureService
		{
			get
			{
				return (IEcoList<InfrastructureService>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InfrastructureService, typeof(IEcoList<InfrastructureService>));
			}
		}
		#endregion

		#region AssociationEnd IEcoList BusinessService in BusinessService/AbstractApp
		[UmlElement("AssociationEnd", Id="a64ec228-8842-41d7-a54f-9e6ea9d1f486", Index=17)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BusinessServiceBusinessServiceAbstractAppAbstractApp), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<BusinessService> BusinessService
		{
			get
			{
				return (IEcoList<BusinessService>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BusinessService, typeof(IEcoList<BusinessService>));
			}
		}
		#endregion

		#region AssociationEnd IEcoList StrategicActivity in StrategicActivity/AbstractApp
		[UmlElement("AssociationEnd", Id="eec9f4d6-c6bf-4655-b5e7-b94428873b8c", Index=18)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StrategicActivityStrategicActivityAbstractAppAbstractApp), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<StrategicActivity> StrategicActivity
		{
			get
			{
				return (IEcoList<StrategicActivity>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StrategicActivity, typeof(IEcoList<StrategicActivity>));
			}
		}
		#endregion

		#region AssociationEnd Technology Technology in Technology/AbstractApp
		[UmlElement("AssociationEnd", Id="f006dd2d-1a62-41e8-ba66-0927671c6dd1", Index=19)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.TechnologyTechnologyAbstractAppAbstractApp), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Technology Technology
		{
			get
			{
				return (Technology)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Technology, typeof(Technology));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Technology, value, "Technology");
			}
		}
		#endregion

		#region Set and get by index methods for all properties/roles
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.id: this.id = (string)value; break;
				case Eco_LoopbackIndices.Description: this.Description = (string)value; break;
				case Eco_LoopbackIndices.ProvidesInformation: this.ProvidesInformation = (Diagram)value; break;
				case Eco_LoopbackIndices.Technology: this.Technology = (Technology)value; break;
				default: base.set_MemberByIndex(index, value); break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.id: return id;
				case Eco_LoopbackIndices.DerivedPresentation: return DerivedPresentation;
				case Eco_LoopbackIndices.Description: return Description;
				case Eco_LoopbackIndices.ProvidesInformation: return ProvidesInformation;
				case Eco_LoopbackIndices.ApplicationViewModel: return ApplicationViewModel;
				case Eco_LoopbackIndices.InfrastructureService: return InfrastructureService;
				case Eco_LoopbackIndices.BusinessService: return BusinessService;
				case Eco_LoopbackIndices.StrategicActivity: return StrategicActivity;
				case Eco_LoopbackIndices.Technology: return Technology;
				default: return base.get_MemberByIndex(index);
			}
		}
		#endregion
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int id = 11;
			public const int DerivedPresentation = 12;
			public const int Description = 13;
			public const int ProvidesInformation = 14;
			public const int ApplicationViewModel = 15;
			public const int InfrastructureService = 16;
			public const int BusinessService = 17;
			public const int StrategicActivity = 18;
			public const int Technology = 19;
			public const int Eco_MemberCount = 20;
		}
	}
}
