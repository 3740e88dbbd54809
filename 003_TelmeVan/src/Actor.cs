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
	/// A person with an interest in a system or architecture.
	/// </summary>
	[UmlElement(Id="a0e88a54-12f5-440e-b4c1-ca147e56f71b")]
	[Preserve]
	[Checksum(501676431)]
	public class Actor : Eco.ModelLayer.ModelElement
	{
		#region eco generated constructors
		[GeneratedCode("ECO", "7.2.0.0")]
		public Actor(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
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
		public Actor(Eco.ObjectImplementation.IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public Actor()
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
		/// <summary>
		/// Internal identifier, guid.
		/// 
		/// Should never change
		/// </summary>
		[UmlElement(Id="730e7efb-919b-4028-bb39-3a339c03734c", Index=11)]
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

		#region Value property Description
		/// <summary>
		/// Free format
		/// </summary>
		[UmlElement(Id="9cdac10a-8bac-4cba-b062-c69ef5893393", Index=12)]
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

		#region AssociationEnd IEcoList BusinessMotivation in BusinessMotivations/Actor
		[UmlElement("AssociationEnd", Id="b1bb2253-a40c-4753-ba80-1f7b6b42fe1a", Index=13)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BusinessMotivationBusinessMotivationsActorStakeholder), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<BusinessMotivation> BusinessMotivations
		{
			get
			{
				return (IEcoList<BusinessMotivation>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BusinessMotivations, typeof(IEcoList<BusinessMotivation>));
			}
		}
		#endregion

		#region AssociationEnd IEcoList UserStory in ActorUserStory/Actor
		[UmlElement("AssociationEnd", Id="b219b85d-b88b-47ef-a478-169d353a6090", Index=14)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ActorActorUserStoryUserStory), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<UserStory> UserStory
		{
			get
			{
				return (IEcoList<UserStory>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UserStory, typeof(IEcoList<UserStory>));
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
				default: base.set_MemberByIndex(index, value); break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.id: return id;
				case Eco_LoopbackIndices.Description: return Description;
				case Eco_LoopbackIndices.BusinessMotivations: return BusinessMotivations;
				case Eco_LoopbackIndices.UserStory: return UserStory;
				default: return base.get_MemberByIndex(index);
			}
		}
		#endregion
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int id = 11;
			public const int Description = 12;
			public const int BusinessMotivations = 13;
			public const int UserStory = 14;
			public const int Eco_MemberCount = 15;
		}
	}
}
