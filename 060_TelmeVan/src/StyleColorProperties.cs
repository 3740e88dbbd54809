using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Eco.Gui.ImplementorQuery;
using Eco.Interfaces.LayerC;
using Eco.LinqExtender;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ExtendedModelLayerPackage;
using EcoUI.Gui.Util;


namespace TelmeVan
{
	[UmlElement(Id = "b8aa659d-7198-412d-b347-3dc3ac94117f")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	[Preserve][Checksum(-1129633691)]
	public class StyleColorProperties : StylesInModelAbstract
	{
		[UmlElement(Id = "4cff9dc8-ce66-4034-ae5d-c5fd93895bba")]
		public void BringUpColorDefinition()
		{
		}
		public void BringUpColorDefinition2(object sender)
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpColorDefinition(sender, this);
		}
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleColorProperties(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleColorProperties(IContent content) : base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleColorProperties()
		{
			eco_Content = new EcoOfflineValues();
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
				case Eco_LoopbackIndices.AsHex:
				{
					AsHex = (string)value;
					return;
				}
			}
			base.set_MemberByIndex(index, value);
		}

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "05e621e5-b317-4e92-9de7-a74a9250c7e9", Index=3)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public System.Nullable<bool> IsThemeColor
		{
			get
			{
				return (System.Nullable<bool>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsThemeColor,typeof(System.Nullable<bool>));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsThemeColor,value,"IsThemeColor");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")][UmlElement(Id = "27d1ab83-963d-4e57-95af-d9b7f037aa9b", Index=4)]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "'#'+self.A.tostring('X2')+self.R.tostring('X2')+self.G.tostring('X2')+self.B.tostring('X2')")]
		[UmlTaggedValue("Eco.DerivationOCLSet", "let all=vInputParameter.Replace('#','').tolower in\r\n(\r\n  let parts=(all.length<8).casetruefalse('ff'+all,all).ToCharArray->collect(c|'0123456789abcdef'->tochararray->indexof0(c)) in -- add alpha if missing\r\n  (\r\n    self.A:=parts.at0(0)*16+parts.at0(1);\r\n    self.R:=parts.at0(2)*16+parts.at0(3);\r\n    self.G:=parts.at0(4)*16+parts.at0(5);\r\n    self.B:=parts.at0(6)*16+parts.at0(7)\r\n  )\r\n)")][System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string AsHex
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsHex,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsHex,value,"AsHex");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "3a688ab6-eb06-444c-93b8-a6dbaf5817cc", Index=5)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public byte R
		{
			get
			{
				return (byte)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.R,typeof(byte));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.R,value,"R");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")][UmlElement(Id = "5e15a459-2d43-4fba-8509-daa4303a0427", Index=6)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Name
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,value,"Name");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")][UmlElement(Id = "71c938ac-f8d6-4cfa-a53a-21291bfc56c6", Index=7)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("Eco.PMapper", "StringAsText")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.BlobType", "XamlSymbol")][System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Xaml
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Xaml,typeof(string));
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "78bf41a7-09e7-454c-a365-ed2cc3c0da77", Index=8)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public byte B
		{
			get
			{
				return (byte)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.B,typeof(byte));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.B,value,"B");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "c5f7e710-decb-4d09-a55b-40d3d79eef01", Index=9)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public byte G
		{
			get
			{
				return (byte)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.G,typeof(byte));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.G,value,"G");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "fe3d412b-6e34-4215-a1f9-c4a5178a980e", Index=10)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public byte A
		{
			get
			{
				return (byte)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.A,typeof(byte));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.A,value,"A");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlElement("AssociationEnd", Id = "000a20e5-e23f-4008-8b87-db0cd4d6028a", Index=11)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StylesInModel StylesInModel
		{
			get
			{
				return (StylesInModel)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel,typeof(StylesInModel));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel,value,"StylesInModel");
			}
		}

		/// <summary> Abstract ECO list member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "1a63c188-7e92-4928-bf1c-69bbae4cffd8", Index=12)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<StyleTarget> StyleDefinitionUsedAsFontColor
		{
			get
			{
				return (IEcoList<StyleTarget>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsFontColor,typeof(IEcoList<StyleTarget>));
			}
		}

		/// <summary> Abstract ECO list member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "3aef425f-30f0-491c-90c1-a02f82196a10", Index=13)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<StyleTarget> StyleDefinitionUsedAsStroke
		{
			get
			{
				return (IEcoList<StyleTarget>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsStroke,typeof(IEcoList<StyleTarget>));
			}
		}

		/// <summary> Abstract ECO list member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "ce09abd7-2ab2-4637-a2d0-eed2357d62b2", Index=14)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<StyleTarget> StyleDefinitionUsedAsFill
		{
			get
			{
				return (IEcoList<StyleTarget>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsFill,typeof(IEcoList<StyleTarget>));
			}
		}

		private void XamlDerive(ref string res)
		{
			if (R == 0 && G == 0 && B == 0)
			{
				res = @"<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Width='80' Height='40'>  <TextBlock Text='unset'></TextBlock> </Grid> ";
			}
			else
			{
				res = @"<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Width='80' Height='40'><Grid.Background> <SolidColorBrush Color = '#"
				+ A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2") + @"'/> </Grid.Background> </Grid> ";
			}
		}

    /// <summary> Index constants. </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary> Index of ECO first member (= 3) in this type, if any. If this type is the most derived type,
	  /// this is equivalent to Eco_NewMemberFirst. </summary>
      public new const int Eco_FirstMember = 3;
      /// <summary> IsThemeColor ECO property (abstract) index. </summary>
      public const int IsThemeColor = 3;
      /// <summary> AsHex ECO property (abstract) index. </summary>
      public const int AsHex = 4;
      /// <summary> R ECO property (abstract) index. </summary>
      public const int R = 5;
      /// <summary> Name ECO property (abstract) index. </summary>
      public const int Name = 6;
      /// <summary> Xaml ECO property (abstract) index. </summary>
      public const int Xaml = 7;
      /// <summary> B ECO property (abstract) index. </summary>
      public const int B = 8;
      /// <summary> G ECO property (abstract) index. </summary>
      public const int G = 9;
      /// <summary> A ECO property (abstract) index. </summary>
      public const int A = 10;
      /// <summary> StylesInModel ECO reference property (abstract) index. </summary>
      public const int StylesInModel = 11;
      /// <summary> StyleDefinitionUsedAsFontColor ECO reference property (abstract) index. </summary>
      public const int StyleDefinitionUsedAsFontColor = 12;
      /// <summary> StyleDefinitionUsedAsStroke ECO reference property (abstract) index. </summary>
      public const int StyleDefinitionUsedAsStroke = 13;
      /// <summary> StyleDefinitionUsedAsFill ECO reference property (abstract) index. </summary>
      public const int StyleDefinitionUsedAsFill = 14;
      /// <summary> Index of ECO last member (abstract or concrete) in this type, if any. 
	  /// If this type is the most derived type and has non-abstract members, this is equivalent to 
      /// Eco_NewMemberLast. </summary>
      public new const int Eco_MemberCount = 15;
    }

	}
	
}
