namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  using System;
  using System.CodeDom.Compiler;

  [UmlElement(Id="2266c3f5-1fbf-4003-b70d-9b4b631e39f4")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.StyleFont.FamilyName.isnullorempty->casetruefalse('\u003cDefault font\u003e '+size.asstring,\r\nself.StyleFont.FamilyName+\u0027 \u0027+size.asstring)")]
  [Preserve]
  [Checksum(188558561)]
  public class StyleFontProperties : StylesInModelAbstract
  {
    [UmlElement(Id="ff771a2b-1970-40bd-954e-31344ab7effe")]
    public void BringUpFontDefinition()
    {
      this.AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpFontDefinition(this);
    }

    internal string GetFontInfo(bool addsize)
    {
      string res = "";
      if (this.StyleFont != null)
      {
        if (this.StyleFont.IsBuiltInFont)
          res = res + " FontFamily='" + this.StyleFont.FamilyName + "'";
        else
        {
          ModlrSingleton aModlrSingleton = Eco.Services.EcoServiceHelper.GetOclService(this.ServiceProvider()).Evaluate("ModlrSingleton.OclSingleton").GetValue<ModlrSingleton>();
          if (System.IO.Directory.Exists(aModlrSingleton.BestKnownPathToAssetsTK + @"\fonts\"))
          {
            res = res + " FontFamily='" + (aModlrSingleton.BestKnownPathToAssetsTK + @"\fonts\" + this.StyleFont.FileNameInFontsDir) + "#" + this.StyleFont.FamilyName + "' ";
          }
        }

        if (this.Bold) res += " FontWeight='Bold'";
        if (this.Italic) res += " FontStyle='Italic'";
        if (this.Underline) res += " TextDecorations='Underline'";
        else
        if (this.Strikethrough) res += " TextDecorations='StrikeThrough'";
        if ((this.Size > 0) && addsize)
          res = res + " FontSize='" + this.Size.ToString(System.Globalization.CultureInfo.InvariantCulture)  + "'";
      }
      return res;

    }


    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleFontProperties(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleFontProperties(Eco.ObjectImplementation.IContent content) : 
           base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleFontProperties()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 16:
          this.StyleFontWithSideEffects = ((TelmeVan.StyleFont)(value));
          return;
      }
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="339c6229-5c2f-403f-82e3-bab5ec288fb9", Index=3)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string FontFamily
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "FontFamily");
      }
    }
    
    [UmlElement(Id="5ff26d92-0e81-4455-b129-f63b12905031", Index=4)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Bold
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Bold");
      }
    }
    
    [UmlElement(Id="68476869-f46c-42ed-9519-719856e9eb60", Index=5)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Strikethrough
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Strikethrough");
      }
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="72b133b2-2132-4784-9555-3f183a59a1be", Index=6)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string FileNameInFontsDir
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "FileNameInFontsDir");
      }
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="80b894e6-5801-4e09-b649-6c9478817b0c", Index=7)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Xaml
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string))));
      }
    }
    
    [UmlElement(Id="88fd2d5a-e7d1-4d15-b637-c04e4ced7da5", Index=8)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Underline
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "Underline");
      }
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="b32c3af5-de08-4ea9-a91f-c2a8bf3b9169", Index=9)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string XamlWithoutSize
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string))));
      }
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="be48152e-483b-419e-b0ec-6ac5b98bc474", Index=10)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string FontDecoration
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "FontDecoration");
      }
    }
    
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id="d2bbfd84-7c0b-440c-8828-8378fcaf4e5e", Index=11)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string FontWeight
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "FontWeight");
      }
    }
    
    [UmlElement(Id="d5b4518f-0541-4371-bf12-f2abec2f2dbd", Index=12)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public double Size
    {
      get
      {
        return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(double))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "Size");
      }
    }
    
    [UmlElement(Id="f38f454b-1456-401e-a5d7-5e3d7786308c", Index=13)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Italic
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Italic");
      }
    }
    
    [UmlElement("AssociationEnd", Id="39278f5b-1b80-42e1-b6de-367efed3a197", Index=14)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStyleTargetStyleTarget), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget> StyleTarget
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="43f93be3-97c6-4598-a759-526b33580dd6", Index=15)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStylesInModelStylesInModel), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StylesInModel StylesInModel
    {
      get
      {
        return ((TelmeVan.StylesInModel)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(TelmeVan.StylesInModel))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "StylesInModel");
      }
    }
    
    [UmlElement("AssociationEnd", Id="52d6e56a-2d82-41db-b7d4-e164812e65ac", Index=16)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontProperties2StyleFontStyleFontWithSideEffects), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.DerivationOCLSet", "self.StyleFont:=vInputParameter;\r\nself.FontFamily:=vInputParameter.FamilyName;\r\nself.FileNameInFontsDir:=vInputParameter.FileNameInFontsDir\r\n")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.StyleFont")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleFont StyleFontWithSideEffects
    {
      get
      {
        return ((TelmeVan.StyleFont)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(TelmeVan.StyleFont))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "StyleFontWithSideEffects");
      }
    }
    
    [UmlElement("AssociationEnd", Id="b557d267-f81a-41db-80cc-e7824053d21d", Index=17)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontStyleFontStyleFontPropertiesStyleFontProperties), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleFont StyleFont
    {
      get
      {
        return ((TelmeVan.StyleFont)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(TelmeVan.StyleFont))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "StyleFont");
      }
    }
    
    private void XamlDerive(ref string res)
    {
      res= "<Grid xmlns=\'http://schemas.microsoft.com/winfx/2006/xaml/presentation\'  >    <TextBlock Text=\'"+System.Security.SecurityElement.Escape(this.AsIObject().DefaultStringRepresentation)+"\' "+ this.GetFontInfo(true)+"></TextBlock></Grid>";
    }

    private void XamlWithoutSizeDerive(ref string res)
    {
      res = "<Grid xmlns=\'http://schemas.microsoft.com/winfx/2006/xaml/presentation\'  >    <TextBlock VerticalAlignment=\'Top\' Text=\'" + System.Security.SecurityElement.Escape(this.AsIObject().DefaultStringRepresentation) + "\' " + this.GetFontInfo(false) + "></TextBlock></Grid>";
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 3;
      public const int FontFamily = 3;
      public const int Bold = 4;
      public const int Strikethrough = 5;
      public const int FileNameInFontsDir = 6;
      public const int Xaml = 7;
      public const int Underline = 8;
      public const int XamlWithoutSize = 9;
      public const int FontDecoration = 10;
      public const int FontWeight = 11;
      public const int Size = 12;
      public const int Italic = 13;
      public const int StyleTarget = 14;
      public const int StylesInModel = 15;
      public const int StyleFontWithSideEffects = 16;
      public const int StyleFont = 17;
      public const int Eco_MemberCount = 18;
    }
  }
}
