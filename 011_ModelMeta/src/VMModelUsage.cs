namespace ModelMeta
{
	#region using statements
	
	using System.CodeDom.Compiler;
	using Eco.ObjectRepresentation;
	using Eco.ObjectImplementation;
	using Eco.UmlCodeAttributes;
	
	#endregion
	
	[UmlElementAttribute(Id = "7067cf19-3ce6-4752-9224-94c54e987972")]
	[UmlTaggedValueAttribute("Eco.DefaultColor", "-922779393")]
	public class VMModelUsage:BaseClass
	{
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember=1;
			public const int Y2=1;
			public const int TypeOfUser=2;
			public const int Y1=3;
			public const int X1=4;
			public const int X2=5;
			public const int ModelItem=6;
			public const int ViewModelColumn=7;
			
			public const int Eco_MemberCount=1+7;
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public VMModelUsage(IEcoServiceProvider serviceProvider):
			base(serviceProvider)
		{
			try
			{
			}
			catch(System.Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public VMModelUsage(IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public VMModelUsage()
		{
			eco_Content = new EcoOfflineValues();
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public override object get_MemberByIndex(int index) 
		{
			return base.get_MemberByIndex(index);
		}
		
		[UmlElementAttribute(Index = 1, Id = "0077e92a-6907-414e-9043-44c229b2ace6")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public int Y2
		{
			get
			{
				return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(1, value, "Y2");
			}
		}
		
		[UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
		[UmlElementAttribute(Index = 2, Id = "74d36fb0-cf30-4e9d-ac4c-50fab83cb361")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String TypeOfUser
		{
			get
			{
				return (System.String)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.String));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "TypeOfUser");
			}
		}
		
		[UmlElementAttribute(Index = 3, Id = "80ea8e38-68eb-4b54-a714-107e630aa96a")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public int Y1
		{
			get
			{
				return (int)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "Y1");
			}
		}
		
		[UmlElementAttribute(Index = 4, Id = "98071ac6-27ae-4639-831d-a024448174fd")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public int X1
		{
			get
			{
				return (int)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "X1");
			}
		}
		
		[UmlElementAttribute(Index = 5, Id = "dfdd45cb-1510-4669-8f8d-dfb3a78edbce")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public int X2
		{
			get
			{
				return (int)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(int));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(5, value, "X2");
			}
		}
		
		[UmlTaggedValueAttribute("AutoFormSingleLink", "ComboBox")]
		[UmlElementAttribute("AssociationEnd", Index = 6, Id = "8f811739-eec7-495a-8933-ef72ab110e15")]
		[UmlMetaAttribute("association", typeof(ModelMetaPackage.ModelItemModelItemVMModelUsageVMModelUsages), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public ModelItem ModelItem
		{
			get
			{
				return (ModelItem)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(ModelItem));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(6, value, "ModelItem");
			}
		}
		
		[UmlTaggedValueAttribute("AutoFormSingleLink", "ComboBox")]
		[UmlElementAttribute("AssociationEnd", Index = 7, Id = "9d11020a-4cdd-47e0-a9d9-beb1a3fee57c")]
		[UmlMetaAttribute("association", typeof(ModelMetaPackage.ViewModelColumnViewModelColumnVMModelUsageVMModelUsages), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public ViewModelColumn ViewModelColumn
		{
			get
			{
				return (ViewModelColumn)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(ViewModelColumn));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(7, value, "ViewModelColumn");
			}
		}
	}
}
