namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="b8aa659d-7198-412d-b347-3dc3ac94117f")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
  [Preserve]
  [Checksum(-1748457969)]
  public class StyleColorProperties : StylesInModelAbstract
  {
    [UmlElement(Id="4cff9dc8-ce66-4034-ae5d-c5fd93895bba")]
    public void BringUpColorDefinition()
    {
    }
    
    public void BringUpColorDefinition2(object sender)
    {
      ((Eco.ObjectRepresentation.IElement)this.AsIObject()).ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpColorDefinition(sender, this);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleColorProperties(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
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
    public StyleColorProperties(Eco.ObjectImplementation.IContent content)
      : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleColorProperties()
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
        case Eco_LoopbackIndices.AsHex:
          this.AsHex = ((string)(value));
          return;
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
    
    [UmlElement(Id="05e621e5-b317-4e92-9de7-a74a9250c7e9", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool? IsThemeColor
    {
      get
      {
        return ((bool?)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsThemeColor, typeof(bool?))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsThemeColor, value, "IsThemeColor");
      }
    }
    
    [UmlElement(Id="23ee4302-50b9-43be-b323-969ecc0c51d8", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime? WikiRefreshed
    {
      get
      {
        return ((System.DateTime?)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.WikiRefreshed, typeof(System.DateTime?))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.WikiRefreshed, value, "WikiRefreshed");
      }
    }
    
    [UmlElement(Id="27d1ab83-963d-4e57-95af-d9b7f037aa9b", Index=5)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "\'#\'+self.A.tostring(\'X2\')+self.R.tostring(\'X2\')+self.G.tostring(\'X2\')+self.B.tostring(\'X2\')")]
    [UmlTaggedValue("Eco.DerivationOCLSet", "let all=vInputParameter.Replace('#','').tolower in\r\n(\r\n  let parts=(all.length<8).casetruefalse('ff'+all,all).ToCharArray->collect(c|'0123456789abcdef'->tochararray->indexof0(c)) in -- add alpha if missing\r\n  (\r\n    self.A:=parts.at0(0)*16+parts.at0(1);\r\n    self.R:=parts.at0(2)*16+parts.at0(3);\r\n    self.G:=parts.at0(4)*16+parts.at0(5);\r\n    self.B:=parts.at0(6)*16+parts.at0(7)\r\n  )\r\n)")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string AsHex
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsHex, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsHex, value, "AsHex");
      }
    }
    
    [UmlElement(Id="3a688ab6-eb06-444c-93b8-a6dbaf5817cc", Index=6)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte R
    {
      get
      {
        return ((byte)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.R, typeof(byte))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.R, value, "R");
      }
    }
    
    [UmlElement(Id="5e15a459-2d43-4fba-8509-daa4303a0427", Index=7)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name");
      }
    }
    
    [UmlElement(Id="71c938ac-f8d6-4cfa-a53a-21291bfc56c6", Index=8)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Xaml
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Xaml, typeof(string))));
      }
    }
    
    [UmlElement(Id="78bf41a7-09e7-454c-a365-ed2cc3c0da77", Index=9)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte B
    {
      get
      {
        return ((byte)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.B, typeof(byte))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.B, value, "B");
      }
    }
    
    [UmlElement(Id="c5f7e710-decb-4d09-a55b-40d3d79eef01", Index=10)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte G
    {
      get
      {
        return ((byte)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.G, typeof(byte))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.G, value, "G");
      }
    }
    
    [UmlElement(Id="dc2997c6-9183-4aa1-8f79-0616622001b9", Index=11)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string WikiDescription
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.WikiDescription, typeof(string))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.WikiDescription, value, "WikiDescription");
      }
    }
    
    [UmlElement(Id="fe3d412b-6e34-4215-a1f9-c4a5178a980e", Index=12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte A
    {
      get
      {
        return ((byte)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.A, typeof(byte))));
      }
      set
      {
        
        this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.A, value, "A");
      }
    }
    
    [UmlElement("AssociationEnd", Id="000a20e5-e23f-4008-8b87-db0cd4d6028a", Index=13)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel), Index=0)]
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
    
    [UmlElement("AssociationEnd", Id="1a63c188-7e92-4928-bf1c-69bbae4cffd8", Index=14)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.StyleTarget> StyleDefinitionUsedAsFontColor
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsFontColor, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="3aef425f-30f0-491c-90c1-a02f82196a10", Index=15)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.StyleTarget> StyleDefinitionUsedAsStroke
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsStroke, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="ce09abd7-2ab2-4637-a2d0-eed2357d62b2", Index=16)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.StyleTarget> StyleDefinitionUsedAsFill
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDefinitionUsedAsFill, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget>))));
      }
    }

    //used for showing sample color in grid cell
    private void XamlDerive(ref string res)
    {
      if (this.R == 0 && this.G == 0 && this.B == 0)
        res = @"<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Width='80' Height='40'>  <TextBlock Text='unset'></TextBlock> </Grid> ";
      else
        res = @"<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Width='80' Height='40'><Grid.Background> <SolidColorBrush Color = '#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2") + "'/> </Grid.Background> </Grid> ";
    }

    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 3;
      
      public const int IsThemeColor = 3;
      
      public const int WikiRefreshed = 4;
      
      public const int AsHex = 5;
      
      public const int R = 6;
      
      public const int Name = 7;
      
      public const int Xaml = 8;
      
      public const int B = 9;
      
      public const int G = 10;
      
      public const int WikiDescription = 11;
      
      public const int A = 12;
      
      public const int StylesInModel = 13;
      
      public const int StyleDefinitionUsedAsFontColor = 14;
      
      public const int StyleDefinitionUsedAsStroke = 15;
      
      public const int StyleDefinitionUsedAsFill = 16;
      
      public const int Eco_MemberCount = 17;
    }
  }
}
