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
	[UmlElement(Id="4a1bbf36-3fab-43a1-8cb3-d1b62e0c7508")]
	[Preserve]
	[Checksum(1783980656)]
	public class App : AbstractApp
	{
		#region eco generated constructors
		[GeneratedCode("ECO", "7.2.0.0")]
		public App(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			try
			{
			}
			catch(Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public App(Eco.ObjectImplementation.IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public App()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		#endregion
		#region AssociationEnd IEcoList AppPart in AppPartsApp/App
		[UmlElement("AssociationEnd", Id="caf5d557-56fb-4751-a3e3-36055121be10", Index=20)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AppPartAppPartsAppApp), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<AppPart> AppParts
		{
			get
			{
				return (IEcoList<AppPart>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AppParts, typeof(IEcoList<AppPart>));
			}
		}
		#endregion

		#region Set and get by index methods for all properties/roles
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch(index)
			{
				default: base.set_MemberByIndex(index, value); break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.AppParts: return AppParts;
				default: return base.get_MemberByIndex(index);
			}
		}
		#endregion
		public new struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 20;
			public const int AppParts = 20;
			public const int Eco_MemberCount = 21;
		}
	}
}
