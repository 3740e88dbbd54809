namespace TelmeVan {
	using System;
	using Eco.UmlCodeAttributes;

	[UmlElement(Id="33fe0f67-a4e6-444f-8c48-0df1d6cce61f")]
	[UmlTaggedValue("persistence", "transient")]
	[Preserve]
	[Checksum(1330876749)]
	public class MaterialDesignIconTransient : Eco.ModelLayer.MdrSuper
	{

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public MaterialDesignIconTransient(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
			}
			catch (System.Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public MaterialDesignIconTransient(Eco.ObjectImplementation.IContent content) : 
				base(content)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public MaterialDesignIconTransient()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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
		///MaterialDesignIconTransient: MdrSuper.IconChar
		///</summary>
		[UmlElement(Id="0c465ec3-4da8-4c0d-99ab-cfc88134344e", Index=2)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string IconChar
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "IconChar");
			}
		}

		///<summary>
		///MaterialDesignIconTransient: MdrSuper.IconName
		///</summary>
		[UmlElement(Id="7afcd84c-7599-4ade-a4d5-73d09a8cc914", Index=3)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string IconName
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "IconName");
			}
		}

		///<summary>
		///MaterialDesignIconTransient: MdrSuper.IconCode
		///</summary>
		[UmlElement(Id="b7fb526b-31f5-4df2-9828-f0c370076d4e", Index=4)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string IconCode
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "IconCode");
			}
		}

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 2;
			public const int IconChar = 2;
			public const int IconName = 3;
			public const int IconCode = 4;
			public const int Eco_MemberCount = 5;
		}
	}
}
