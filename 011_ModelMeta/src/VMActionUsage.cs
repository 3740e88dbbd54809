namespace ModelMeta
{
	#region using statements
	
	using System.CodeDom.Compiler;
	using Eco.ObjectRepresentation;
	using Eco.ObjectImplementation;
	using Eco.UmlCodeAttributes;
	
	#endregion
	
	[UmlElementAttribute(Id = "4f20e6b6-f849-48d7-a1dd-fe088e3ab2c8")]
	[UmlTaggedValueAttribute("Eco.DefaultColor", "-922779393")]
	public class VMActionUsage:BaseClass
	{
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember=1;
			public const int NameOfOwningVM=1;
			public const int ViewModel=2;
			public const int ActionItem=3;
			
			public const int Eco_MemberCount=1+3;
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public VMActionUsage(IEcoServiceProvider serviceProvider):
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
		public VMActionUsage(IContent content):
			base(content)
		{
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
		public VMActionUsage()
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
		
		[UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
		[UmlElementAttribute(Index = 1, Id = "f7a445f4-5fef-4d54-89df-1d9cd1c5c062")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String NameOfOwningVM
		{
			get
			{
				return (System.String)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(System.String));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(1, value, "NameOfOwningVM");
			}
		}
		
		[UmlTaggedValueAttribute("AutoFormSingleLink", "ComboBox")]
		[UmlElementAttribute("AssociationEnd", Index = 2, Id = "bf52e620-6c46-4bf2-9457-2f0aece2cf77")]
		[UmlMetaAttribute("association", typeof(ModelMetaPackage.ViewModelViewModelVMActionUsageVMActionUsages), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public ViewModel ViewModel
		{
			get
			{
				return (ViewModel)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(ViewModel));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "ViewModel");
			}
		}
		
		[UmlTaggedValueAttribute("AutoFormSingleLink", "ComboBox")]
		[UmlElementAttribute("AssociationEnd", Index = 3, Id = "c862051a-63bb-40b2-aee3-e0d78ee48dbc")]
		[UmlMetaAttribute("association", typeof(ModelMetaPackage.ActionItemActionItemVMActionUsageVMActionUsages), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public ActionItem ActionItem
		{
			get
			{
				return (ActionItem)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(ActionItem));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "ActionItem");
			}
		}
	}
}
