using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System;
using System.CodeDom.Compiler;
namespace TelmeVan { 
  /// <summary>
  /// this will hold a reference of the column thats it has
  /// also a string to put the result in and the width height
  /// Will be rendered in Covas using a DrawingLine
  /// </summary>
  [UmlElement(Id = "56b501b6-56e7-43fe-8b01-abff4009388f")]
  [Preserve()]
  [Checksum(1358668958)]
  public class ReportColumn : Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportColumn(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
            try {
                    }
            catch (System.Exception) {
                Deinitialize(serviceProvider);
                throw;
            }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportColumn(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportColumn() : 
            base()
    {
        eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    /// <summary>
    /// Function for setting a value at a member variable index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
        switch (index)
        {
                    case Eco_LoopbackIndices.Eco_FirstMember + 0:
                        this.Height = ((int)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 1:
                        this.XPos = ((int)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 2:
                        this.YPos = ((int)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 3:
                        this.StaticContent = ((string)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 4:
                        this.Width = ((int)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 5:
                        this.FixedHeight = ((bool)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 6:
                        this.StyleRef = ((string)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 7:
                        this.FixedWidth = ((bool)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 8:
                        this.RenderAs = ((TelmeVan.RenderAsEnum)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 9:
                        this.IsStaticContent = ((bool)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 10:
                        this.ReportBand = ((TelmeVan.ReportBand)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 11:
                        this.Column = ((TelmeVan.Column)(value));
                        return;
        }
        base.set_MemberByIndex(index, value);
    }
    
    /// <summary>
    /// Function for getting a value from a member variable index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
        switch (index)
        {
                    case Eco_LoopbackIndices.Eco_FirstMember + 0:
                        return this.Height;
                    case Eco_LoopbackIndices.Eco_FirstMember + 1:
                        return this.XPos;
                    case Eco_LoopbackIndices.Eco_FirstMember + 2:
                        return this.YPos;
                    case Eco_LoopbackIndices.Eco_FirstMember + 3:
                        return this.StaticContent;
                    case Eco_LoopbackIndices.Eco_FirstMember + 4:
                        return this.Width;
                    case Eco_LoopbackIndices.Eco_FirstMember + 5:
                        return this.FixedHeight;
                    case Eco_LoopbackIndices.Eco_FirstMember + 6:
                        return this.StyleRef;
                    case Eco_LoopbackIndices.Eco_FirstMember + 7:
                        return this.FixedWidth;
                    case Eco_LoopbackIndices.Eco_FirstMember + 8:
                        return this.RenderAs;
                    case Eco_LoopbackIndices.Eco_FirstMember + 9:
                        return this.IsStaticContent;
                    case Eco_LoopbackIndices.Eco_FirstMember + 10:
                        return this.ReportBand;
                    case Eco_LoopbackIndices.Eco_FirstMember + 11:
                        return this.Column;
        }
        return base.get_MemberByIndex(index);
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Height = 2;
      public const int XPos = 3;
      public const int YPos = 4;
      public const int StaticContent = 5;
      public const int Width = 6;
      public const int FixedHeight = 7;
      public const int StyleRef = 8;
      public const int FixedWidth = 9;
      public const int RenderAs = 10;
      public const int IsStaticContent = 11;
      public const int ReportBand = 12;
      public const int Column = 13;
      public const int Eco_MemberCount = 14;
    }

                /// <summary>
    /// Height 
    /// </summary>
    [UmlElement(Id = "10494255-37cc-4481-8e51-b8b69a205b73", Index = 2)]
    [UmlMetaAttribute("initialValue", "20")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int Height
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Height");
      }
    }

    /// <summary>
    /// XPos relative to the ReportBand if not set manualy this will render exactly 
    /// on top of each other. 
    /// </summary>
    [UmlElement(Id = "4ab226e4-17a4-47bd-a140-09532e564df1", Index = 3)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int XPos
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "XPos");
      }
    }

    /// <summary>
    /// YPos relative to the parent band
    /// </summary>
    [UmlElement(Id = "5f398764-856f-4002-b426-0c1385b192fe", Index = 4)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int YPos
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "YPos");
      }
    }

    /// <summary>
    /// If the column renders static content it will be this string
    /// </summary>
    [UmlElement(Id = "60031f39-73b9-4d61-b61b-0006c948d263", Index = 5)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string StaticContent
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, ((object)(value)), "StaticContent");
      }
    }

    /// <summary>
    /// Width 
    /// </summary>
    [UmlElement(Id = "6fd6fe5d-a536-426a-afab-d7a4117eecc7", Index = 6)]
    [UmlMetaAttribute("initialValue", "50")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int Width
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, ((object)(value)), "Width");
      }
    }

    /// <summary>
    /// If the height should floow the content
    /// </summary>
    [UmlElement(Id = "73ab9c7b-8e31-4e3c-918b-a1d5f292ee37", Index = 7)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool FixedHeight
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, ((object)(value)), "FixedHeight");
      }
    }

                /// <summary>
    /// The catalog key for the style
    /// </summary>
    [UmlElement(Id = "877ee2e4-2b7f-480f-8699-1d38543f5850", Index = 8)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string StyleRef
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, ((object)(value)), "StyleRef");
      }
    }

    /// <summary>
    /// if the width should follow the content
    /// </summary>
    [UmlElement(Id = "a7d8ef56-3582-4e02-b002-a47aa0d9595e", Index = 9)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool FixedWidth
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, ((object)(value)), "FixedWidth");
      }
    }

                /// <summary>
    /// How to render the content
    /// </summary>
    [UmlElement(Id = "e183d53d-5f75-4c82-97f9-eff44dfff000", Index = 10)]
    [UmlMetaAttribute("initialValue", "PlainText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.RenderAsEnum RenderAs
    {
      get
      {
        return ((TelmeVan.RenderAsEnum)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(TelmeVan.RenderAsEnum))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, ((object)(value)), "RenderAs");
      }
    }

    /// <summary>
    /// true if the column renders static content
    /// </summary>
    [UmlElement(Id = "f914bc68-ecef-4168-ba13-ffd96d753fc9", Index = 11)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsStaticContent
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, ((object)(value)), "IsStaticContent");
      }
    }

    /// <summary>
    /// The band that is contianing this ReportColumn
    /// </summary>
    [UmlElement("AssociationEnd", Id = "52f832cd-1874-47d3-adf9-8e5d02119601", Index = 12)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportColumnReportColumnsReportBandReportBand), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportBand ReportBand
    {
      get
      {
        return ((TelmeVan.ReportBand)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(TelmeVan.ReportBand))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, ((object)(value)), "ReportBand");
      }
    }

    /// <summary>
    /// Wich column is rendered in this ReportColum
    /// </summary>
    [UmlElement("AssociationEnd", Id = "6ecfdf2f-376b-404d-8ae8-a7590984cb96", Index = 13)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportColumnReportColumnsColumnColumn), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.Column Column
    {
      get
      {
        return ((TelmeVan.Column)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.Column))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, ((object)(value)), "Column");
      }
    }
  }
}
