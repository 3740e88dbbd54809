using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
	[UmlElement(Id = "cbe45009-c4d0-4f10-91f0-bdcbb810ac1d")]
	[Checksum(-1516642603)]
	[Preserve]
	public class OwnedColumns1 : MdrSuper
	{
		  [UmlElement(Id="95af9606-c99e-404c-b380-d2437e883d41")]
		  public void DropThis()
		  {
		  	 if (this.VibeVMContent != null && this.VibeVMContent.VibeVMContentHead != null && this.VibeVMContent.VibeVMContentHead.Span != null)
		  	 {
		  	  if (this.VibeVMContent.VibeVMContentHead.Span.Name == this.VibeVMContent.Name)
		  	  {
		  	   Span span = this.VibeVMContent.VibeVMContentHead.Span;
		  	  
		  	   foreach (Column col in span.OwnedColumns)
		  	   {
		  	    if (col.Name == this.Name && col.AsIObject().IsDeletable)
		  	    {
		  		 col.AsIObject().Delete();
		  		 break;
		  	    }
		  	   }
		  	  }		
		  	  else
		  	  {
		  	   foreach (Nesting n in this.VibeVMContent.VibeVMContentHead.Span.Nesting)
		  	   {
		  	    if (n.Name == this.Nesting1?.Name)
		  	    {
		  	 	 foreach (Column col in n.OwnedColumns)
		  	      {
		  	       if (col.Name == this.Name && col.AsIObject().IsDeletable)
		  	       {
		  		    col.AsIObject().Delete();
		  		    return;
		  	       }
		  	      }
		  	     }  		
		  	    }
		  	   }
		  	 }		 
		  }
		
		#region Constructors

		[GeneratedCode("ECO", "7.2.0.0")]
		public OwnedColumns1(IEcoServiceProvider serviceProvider) : 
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
		public OwnedColumns1(IContent content) : 
				base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public OwnedColumns1()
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
		[UmlElement(Id = "203e27d2-3933-4886-aa0f-fefab80c7318", Index = 2)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string SuggestReason
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SuggestReason, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SuggestReason, value, nameof(SuggestReason));
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlElement(Id = "51a88ce8-8bf0-449e-b560-1c4f022a10ef", Index = 3)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string Expression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Expression, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Expression, value, nameof(Expression));
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlElement(Id = "55ce4861-f7bf-4615-a556-3138e010ffab", Index = 4)]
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

		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlElement(Id = "8db7919b-574a-4799-ae30-4d4c5023e242", Index = 5)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string SuggestKeepOrDrop
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SuggestKeepOrDrop, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SuggestKeepOrDrop, value, nameof(SuggestKeepOrDrop));
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlElement(Id = "ab95a49e-9399-4e33-b3fc-77e3834d2b97", Index = 6)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string Type
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Type, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Type, value, nameof(Type));
			}
		}

		[UmlElement("AssociationEnd", Id = "1fc72b10-12c0-4f90-a77e-1960c720ba6c", Index = 7)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlMetaAttribute("association", typeof(global::PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.OwnedColumns1OwnedColumnsNesting1Nesting1), Index = 0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Nesting1 Nesting1
		{
			get
			{
				return (Nesting1)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Nesting1, typeof(Nesting1));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Nesting1, value, nameof(Nesting1));
			}
		}

		[UmlElement("AssociationEnd", Id = "6c022bc0-a1eb-4c9c-9858-841eda290346", Index = 8)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlMetaAttribute("association", typeof(global::PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentOwnedColumns1OwnedColumns), Index = 0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public VibeVMContent VibeVMContent
		{
			get
			{
				return (VibeVMContent)eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.VibeVMContent, typeof(VibeVMContent));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.VibeVMContent, value, nameof(VibeVMContent));
			}
		}

		#endregion
		
		#region Eco_LoopbackIndices
		[GeneratedCode("ECO", "7.2.0.0")]
		public new struct Eco_LoopbackIndices
		{
			public new const int Eco_FirstMember = 2;

			public const int SuggestReason = 2;
			public const int Expression = 3;
			public const int Name = 4;
			public const int SuggestKeepOrDrop = 5;
			public const int Type = 6;
			public const int Nesting1 = 7;
			public const int VibeVMContent = 8;

			public new const int Eco_MemberCount = 9;
		}
		#endregion
	}
}
