namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="0097f30b-53c7-4a79-8ae9-22c6f3bf3d34")]
  [Preserve]
  [Checksum(-1459253264)]
  public class StyleFont : StylesInModelAbstract
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleFont(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
      : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception )
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleFont(Eco.ObjectImplementation.IContent content)
      : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleFont()
      : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        default:
          break;
      }
      base.set_MemberByIndex(index, value);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElement(Id="1c892ede-d9c9-4b58-869e-629207d53fb8", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsBuiltInFont
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsBuiltInFont, typeof(bool))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsBuiltInFont, value, "IsBuiltInFont");
      }
    }
    
    [UmlElement(Id="7d0df0d8-443b-4d51-ae1b-0034883665a4", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string FamilyName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FamilyName, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FamilyName, value, "FamilyName");
      }
    }
    
    [UmlElement(Id="cf2e05ec-234b-40ff-815e-d4a5a2dce7e6", Index=5)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string FileNameInFontsDir
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FileNameInFontsDir, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FileNameInFontsDir, value, "FileNameInFontsDir");
      }
    }
    
    [UmlElement("AssociationEnd", Id="aebfcad7-afbd-4289-8c9f-deabe394f487", Index=6)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleFontStyleFonts), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StylesInModel StylesInModel
    {
      get
      {
        return ((StylesInModel)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel, typeof(StylesInModel))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel, value, "StylesInModel");
      }
    }
    
    [UmlElement("AssociationEnd", Id="af75013e-1510-4d02-ab6a-8da5ff95484f", Index=7)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontStyleFontStyleFontPropertiesStyleFontProperties), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.StyleFontProperties> StyleFontProperties
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFontProperties>)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleFontProperties, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleFontProperties>))));
      }
    }

    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 3;
      
      public const int IsBuiltInFont = 3;
      
      public const int FamilyName = 4;
      
      public const int FileNameInFontsDir = 5;
      
      public const int StylesInModel = 6;
      
      public const int StyleFontProperties = 7;
      
      public const int Eco_MemberCount = 8;
    }
  }
}
