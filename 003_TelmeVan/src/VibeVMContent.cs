using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;

namespace TelmeVan
{
	[UmlElement(Id = "5b52306e-e5e4-4061-be99-90ea2b54b6c2")]
	[Checksum(-902138802)]
	[Preserve]
	public class VibeVMContent : MdrSuper
	{
		#region Constructors

		[GeneratedCode("ECO", "7.2.0.0")]
		public VibeVMContent(IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
			}
			catch (System.Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public VibeVMContent(IContent content) : 
				base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public VibeVMContent()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}
		
		#endregion
		
		#region Setters and getters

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

		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlElement(Id = "51aac105-740c-4724-b8f4-23068a3c925c", Index = 2)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string Name
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Name, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Name, value, nameof(Name));
			}
		}

		[UmlElement("AssociationEnd", Id = "0628965f-26b2-4b89-b152-7503cbac24bd", Index = 3)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlMetaAttribute("association", typeof(global::PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentNesting1Nesting), Index = 1)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<Nesting1> Nesting
		{
			get
			{
				return (IEcoList<Nesting1>)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Nesting, typeof(IEcoList<Nesting1>));
			}
		}

		[UmlElement("AssociationEnd", Id = "2e01da95-5fb1-4ac9-a0b6-890812d2bf84", Index = 4)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlMetaAttribute("association", typeof(global::PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentOwnedColumns1OwnedColumns), Index = 1)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<OwnedColumns1> OwnedColumns
		{
			get
			{
				return (IEcoList<OwnedColumns1>)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.OwnedColumns, typeof(IEcoList<OwnedColumns1>));
			}
		}

		[UmlElement("AssociationEnd", Id = "9855671f-408d-49c3-a8b9-2e5dce514a49", Index = 5)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.VibeVMContentHeadVibeVMContentHeadVibeVMContentVibeVMContent), Index = 0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public VibeVMContentHead VibeVMContentHead
		{
			get
			{
				return (VibeVMContentHead)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.VibeVMContentHead, typeof(VibeVMContentHead));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.VibeVMContentHead, value, nameof(VibeVMContentHead));
			}
		}

		[UmlElement("AssociationEnd", Id = "a7957407-0770-48ae-b143-88d771818c83", Index = 6)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlMetaAttribute("association", typeof(global::PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentNeighbourhood1Neighbourhood), Index = 1)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<Neighbourhood1> Neighbourhood
		{
			get
			{
				return (IEcoList<Neighbourhood1>)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Neighbourhood, typeof(IEcoList<Neighbourhood1>));
			}
		}

		#endregion
		
		#region Eco_LoopbackIndices
		[GeneratedCode("ECO", "7.2.0.0")]
		public new struct Eco_LoopbackIndices
		{
			public new const int Eco_FirstMember = 2;

			public const int Name = 2;
			public const int Nesting = 3;
			public const int OwnedColumns = 4;
			public const int VibeVMContentHead = 5;
			public const int Neighbourhood = 6;

			public new const int Eco_MemberCount = 7;
		}
		#endregion
	}
}
