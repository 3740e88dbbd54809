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

namespace TelmeVan
{
	[UmlElement(Id = "0097f30b-53c7-4a79-8ae9-22c6f3bf3d34")]
	[Preserve][Checksum(1164758009)]
	public class StyleFont : StylesInModelAbstract
	{

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleFont(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
		public StyleFont(IContent content) : base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleFont()
		{
			eco_Content = new EcoOfflineValues();
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
			}
			base.set_MemberByIndex(index, value);
		}

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "1c892ede-d9c9-4b58-869e-629207d53fb8", Index=3)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool IsBuiltInFont
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsBuiltInFont,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsBuiltInFont,value,"IsBuiltInFont");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")][UmlElement(Id = "7d0df0d8-443b-4d51-ae1b-0034883665a4", Index=4)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string FamilyName
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FamilyName,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FamilyName,value,"FamilyName");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")][UmlElement(Id = "cf2e05ec-234b-40ff-815e-d4a5a2dce7e6", Index=5)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string FileNameInFontsDir
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FileNameInFontsDir,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FileNameInFontsDir,value,"FileNameInFontsDir");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlMetaAttribute("association", typeof(StylesInModelStylesInModelStyleFontStyleFonts), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlElement("AssociationEnd", Id = "aebfcad7-afbd-4289-8c9f-deabe394f487", Index=6)]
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
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleFontStyleFontStyleFontPropertiesStyleFontProperties), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "af75013e-1510-4d02-ab6a-8da5ff95484f", Index=7)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<StyleFontProperties> StyleFontProperties
		{
			get
			{
				return (IEcoList<StyleFontProperties>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleFontProperties,typeof(IEcoList<StyleFontProperties>));
			}
		}

    /// <summary> Index constants. </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary> Index of ECO first member (= 3) in this type, if any. If this type is the most derived type,
	  /// this is equivalent to Eco_NewMemberFirst. </summary>
      public new const int Eco_FirstMember = 3;
      /// <summary> IsBuiltInFont ECO property (abstract) index. </summary>
      public const int IsBuiltInFont = 3;
      /// <summary> FamilyName ECO property (abstract) index. </summary>
      public const int FamilyName = 4;
      /// <summary> FileNameInFontsDir ECO property (abstract) index. </summary>
      public const int FileNameInFontsDir = 5;
      /// <summary> StylesInModel ECO reference property (abstract) index. </summary>
      public const int StylesInModel = 6;
      /// <summary> StyleFontProperties ECO reference property (abstract) index. </summary>
      public const int StyleFontProperties = 7;
      /// <summary> Index of ECO last member (abstract or concrete) in this type, if any. 
	  /// If this type is the most derived type and has non-abstract members, this is equivalent to 
      /// Eco_NewMemberLast. </summary>
      public new const int Eco_MemberCount = 8;
    }
	}
	
}
