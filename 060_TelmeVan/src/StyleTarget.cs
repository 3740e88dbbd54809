namespace TelmeVan
{
  using Eco;
  using System;
  using System.Linq;
  using Eco.ExpressionHelpers;
  using System.CodeDom.Compiler;
  using Eco.UmlCodeAttributes;
  using Eco.ObjectRepresentation;
  using Eco.PropertyHandling.ObjectBase;

  /// <summary>ECO type: Element</summary>
  [ChecksumAttribute(-884294591)]
  [UmlElementAttribute(Id = "a1c705be-ba9d-4172-a98c-4917b2beb953")]
  [PreserveAttribute()]
  public class StyleTarget : StylesInModelAbstract {

    private const string kSmallBoxOnly = "SmallBoxOnly";
    private const string kSmallTextOnly = "SmallTextOnly";
    private const string kLargePres = "LargePres";
    
    private void GetXML(string v, ref string res) {

        string fill = "Transparent";
        if (this.StyleColorPropertiesFill != null)
          fill = "#" + this.StyleColorPropertiesFill.A.ToString("X2") + this.StyleColorPropertiesFill.R.ToString("X2") + this.StyleColorPropertiesFill.G.ToString("X2") + this.StyleColorPropertiesFill.B.ToString("X2");

        string stroke = "Transparent";
        if (this.StyleColorPropertiesStroke != null)
          stroke = "#" + this.StyleColorPropertiesStroke.A.ToString("X2") + this.StyleColorPropertiesStroke.R.ToString("X2") + this.StyleColorPropertiesStroke.G.ToString("X2") + this.StyleColorPropertiesStroke.B.ToString("X2");

        string font = "Black";
        if (this.StyleColorPropertiesFont != null)
          font = "#" + this.StyleColorPropertiesFont.A.ToString("X2") + this.StyleColorPropertiesFont.R.ToString("X2") + this.StyleColorPropertiesFont.G.ToString("X2") + this.StyleColorPropertiesFont.B.ToString("X2");


        string fontdesc = "";

        if (this.StyleFontProperties != null) {
          fontdesc = this.StyleFontProperties.GetFontInfo(true);      
        }

        if (this.AlignVertical == "Top")
          fontdesc += " VerticalAlignment='Top'";

        if (this.AlignVertical == "Middle")
          fontdesc += " VerticalAlignment='Center'";

        if (this.AlignVertical == "Bottom")
          fontdesc += " VerticalAlignment='Bottom'";

        if (this.AlignHorizontal == "Right")
          fontdesc += " HorizontalAlignment='Right'";

        if (this.AlignHorizontal == "Left")
          fontdesc += " HorizontalAlignment='Left'";

        if (this.AlignHorizontal == "Center")
          fontdesc += " HorizontalAlignment='Center'";

        if (this.AlignHorizontal == "Justify")
          fontdesc += " HorizontalAlignment='Stretch'";

        string border = "";
        border += (this.BorderLeft != null ? this.BorderLeft.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        border += (this.BorderTop != null ? this.BorderTop.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        border += (this.BorderRight != null ? this.BorderRight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        border += this.BorderBottom != null ? this.BorderBottom.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";

        string margin = "";
        margin += (this.MarginLeft != null ? this.MarginLeft.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        margin += (this.MarginTop != null ? this.MarginTop.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        margin += (this.MarginRight != null ? this.MarginRight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        margin += this.MarginBottom != null ? this.MarginBottom.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";

        string padding = "";
        padding += (this.PaddingLeft != null ? this.PaddingLeft.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        padding += (this.PaddingTop != null ? this.PaddingTop.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        padding += (this.PaddingRight != null ? this.PaddingRight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        padding += this.PaddingBottom != null ? this.PaddingBottom.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";

        string radius = "";
        radius += (this.BorderTopLeftRadius != null ? this.BorderTopLeftRadius.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        radius += (this.BorderTopRightRadius != null ? this.BorderTopRightRadius.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        radius += (this.BorderBottomRightRadius != null ? this.BorderBottomRightRadius.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + ",";
        radius += this.BorderBottomLeftRadius != null ? this.BorderBottomLeftRadius.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";

        string size = "Width='250' Height='100'";
        
        if (v == kSmallBoxOnly) {
          size = "Width='40' Height='40'";
          margin = "0,0,0,0";
        } else if (v == kSmallTextOnly) {
          size = "Width='100' Height='40'";
          border = "0,0,0,0";
          margin = "0,0,0,0";
          radius = "0,0,0,0";
        }

        res = "<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Background='White' " + size + "  >" +

              "<Border  BorderThickness='" + border + "' Margin='" + margin + "' CornerRadius='" + radius + "' Padding='" + padding + "' >" +
              (v != kSmallTextOnly ? "    <Border.Background>        <SolidColorBrush Color='" + fill + "'/>    </Border.Background>" + 
              "    <Border.BorderBrush>        <SolidColorBrush Color='" + stroke + "'/>    </Border.BorderBrush>":"") +
              (v != kSmallBoxOnly && this.HasTextProps ? "    <TextBlock Text='Sample text' " + fontdesc + " Foreground='" + font + "' Padding='" + padding + "'></TextBlock>" : "") +
              "</Border></Grid> ";
    }


    /// <summary>Initializes a new instance of StyleTarget during deserialization. Should not be called from user code.</summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleTarget(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider) {
      try  {
      }
      catch (System.Exception ) {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleTarget(Eco.ObjectImplementation.IContent content) : 
        base(content) {
    }

    /// <summary>Initializes a new instance of StyleTarget. Should <em>only</em> be called from <see cref="Eco.ModelLayer.EcoModelLayerServiceProvider.NewInstance(ECOClassID)"/>.</summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public StyleTarget() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    // properties
    /// <summary>ECO property: BorderTop (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 3, Id = "008421e7-adf8-4db5-8746-a3444fea6260")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderTop {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "BorderTop");
      }
    }

    /// <summary>ECO property: MarginBottom (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 4, Id = "10e26c82-8619-4011-949d-c7ee2c4aa5ef")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> MarginBottom {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "MarginBottom");
      }
    }

    /// <summary>ECO property: AlignHorizontal (in System.String)</summary>
    [UmlElementAttribute(Index = 5, Id = "185c883f-7db1-4352-864f-bcc2def3dfbf")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string AlignHorizontal {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "AlignHorizontal");
      }
    }

    /// <summary>ECO property: WidthMax (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 6, Id = "195a51d0-b2b4-4219-9295-81263e2c0aa5")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> WidthMax {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "WidthMax");
      }
    }

    /// <summary>ECO property: PaddingLeft (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 7, Id = "19656bfa-ceb3-4f87-be7e-4700f0405075")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> PaddingLeft {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "PaddingLeft");
      }
    }

    /// <summary>ECO property: BorderBottomRightRadius (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 8, Id = "24e948c7-7e18-4626-84d9-c78fead31b47")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderBottomRightRadius {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "BorderBottomRightRadius");
      }
    }

    /// <summary>ECO property: HeightMin (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 9, Id = "2c49afda-0f92-4a7d-a2ad-57473e9972d9")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> HeightMin {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "HeightMin");
      }
    }

    /// <summary>ECO property: MarginLeft (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 10, Id = "33c8c062-a2cf-42d1-8b3d-356f3c7132e5")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> MarginLeft {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "MarginLeft");
      }
    }

    /// <summary>ECO property: PaddingTop (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 11, Id = "501a2ddb-9af9-4ed1-9e6c-db10fa4f18eb")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> PaddingTop {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "PaddingTop");
      }
    }

    /// <summary>ECO property: XamlListText (in System.String)</summary>
    [UmlElementAttribute(Index = 12, Id = "5f0f48d3-f964-4684-958e-a861b3dd897e")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("persistence", "transient")]
    [UmlTaggedValueAttribute("derived", "True")]
    [UmlTaggedValueAttribute("Eco.BlobType", "XamlSymbol")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string XamlListText {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
    }

    /// <summary>ECO property: XamlListBox (in System.String)</summary>
    [UmlElementAttribute(Index = 13, Id = "714038d0-532b-4cc2-89a2-03bafa9aca19")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("persistence", "transient")]
    [UmlTaggedValueAttribute("derived", "True")]
    [UmlTaggedValueAttribute("Eco.BlobType", "XamlSymbol")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string XamlListBox {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
    }

    /// <summary>ECO property: BorderBottomLeftRadius (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 14, Id = "7672d543-0539-496c-837f-3e856f956ab4")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderBottomLeftRadius {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "BorderBottomLeftRadius");
      }
    }

    /// <summary>ECO property: BorderBottom (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 15, Id = "7953708f-fbcc-4782-b39a-f2b101899edd")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderBottom {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "BorderBottom");
      }
    }

    /// <summary>ECO property: BorderTopLeftRadius (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 16, Id = "7a16b026-2387-4ec9-b17f-dde9aa5a00c4")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderTopLeftRadius {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "BorderTopLeftRadius");
      }
    }

    /// <summary>ECO property: MarginTop (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 17, Id = "84f98567-f97c-453a-8513-6e7da9c92f4e")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> MarginTop {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "MarginTop");
      }
    }

    /// <summary>ECO property: BorderLeft (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 18, Id = "8b59e2ef-bdbf-4da5-a233-8c34f15dde64")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderLeft {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "BorderLeft");
      }
    }

    /// <summary>ECO property: BorderTopRightRadius (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 19, Id = "8ee34545-ecc6-4d07-b50e-6e079522d885")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderTopRightRadius {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "BorderTopRightRadius");
      }
    }

    /// <summary>ECO property: HeightMax (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 20, Id = "91e016aa-b405-425c-bab1-32c841bf806f")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> HeightMax {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "HeightMax");
      }
    }

    /// <summary>ECO property: Xaml (in System.String)</summary>
    [UmlElementAttribute(Index = 21, Id = "aae80d12-b6a9-43ad-83cc-9a7596021ad5")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("persistence", "transient")]
    [UmlTaggedValueAttribute("derived", "True")]
    [UmlTaggedValueAttribute("Eco.BlobType", "XamlSymbol")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Xaml {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string))));
      }
    }

    /// <summary>ECO property: MarginRight (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 22, Id = "b3bcaa47-7cf3-46f5-8e26-1f9087f3a7e0")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> MarginRight {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(22, value, "MarginRight");
      }
    }

    /// <summary>ECO property: PaddingBottom (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 23, Id = "c2da6487-0c3a-4dfa-8e16-d3e6c8b83da5")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> PaddingBottom {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(23, value, "PaddingBottom");
      }
    }

    /// <summary>ECO property: HasTextProps (in System.Boolean)</summary>
    [UmlElementAttribute(Index = 24, Id = "ccbcf695-2f57-4ee0-9a90-736bfc393e70")]
    [UmlTaggedValueAttribute("derived", "True")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "Set{\'componentcontent\',\'componentlabel\',\'gridheader\',\'gridcellcontent\'}->exists(x|x=self.StyleTargetType.Name)")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool HasTextProps {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(bool))));
      }
    }

    /// <summary>ECO property: PaddingRight (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 25, Id = "eadd04a1-c292-4ea0-bdb4-9ba4beb84ddc")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> PaddingRight {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(25, value, "PaddingRight");
      }
    }

    /// <summary>ECO property: AlignVertical (in System.String)</summary>
    [UmlElementAttribute(Index = 26, Id = "ee68ad3f-37fd-4ecf-a7a6-dc7a040b6015")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string AlignVertical {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "AlignVertical");
      }
    }

    /// <summary>ECO property: Shadow (in System.String)</summary>
    [UmlElementAttribute(Index = 27, Id = "f0fbbe4f-c3f9-4f17-a553-ecf799e7bc4d")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Shadow {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(27, value, "Shadow");
      }
    }

    /// <summary>ECO property: BorderRight (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 28, Id = "f3de35ea-cb78-41af-afc6-8d39edd13205")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> BorderRight {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(28, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(28, value, "BorderRight");
      }
    }

    /// <summary>ECO property: WidthMin (in System.Nullable&lt;System.Double&gt;)</summary>
    [UmlElementAttribute(Index = 29, Id = "f8259695-cf6c-4efb-ba42-524d7858edd7")]
    [UmlTaggedValueAttribute("Eco.PresentationUnit", "px")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public System.Nullable<double> WidthMin {
      get {
        return ((System.Nullable<double>)(this.eco_Content.get_MemberByIndex_OfflineAware(29, typeof(System.Nullable<double>))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(29, value, "WidthMin");
      }
    }

    /// <summary>ECO property: Animation (in System.String)</summary>
    [UmlElementAttribute(Index = 30, Id = "fe727c25-7157-4366-8f20-b24c774814da")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Animation {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(30, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(30, value, "Animation");
      }
    }

    /// <summary>ECO one-to-one role name: StyleColorPropertiesFill</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 31, Id = "933554d7-2be5-4cf0-b2c5-d1c1dc8c1f3a")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleColorProperties StyleColorPropertiesFill {
      get {
        return ((TelmeVan.StyleColorProperties)(this.eco_Content.get_MemberByIndex_OfflineAware(31, typeof(TelmeVan.StyleColorProperties))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(31, value, "StyleColorPropertiesFill");
      }
    }

    /// <summary>ECO one-to-one role name: StyleFontProperties</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 32, Id = "b1961e15-5e3e-4634-93f1-eecf40b72660")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStyleTargetStyleTarget), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleFontProperties StyleFontProperties {
      get {
        return ((TelmeVan.StyleFontProperties)(this.eco_Content.get_MemberByIndex_OfflineAware(32, typeof(TelmeVan.StyleFontProperties))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(32, value, "StyleFontProperties");
      }
    }

    /// <summary>ECO one-to-one role name: StyleColorPropertiesStroke</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 33, Id = "b7f7f630-d57a-4d45-b94b-e12003fefc6a")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleColorProperties StyleColorPropertiesStroke {
      get {
        return ((TelmeVan.StyleColorProperties)(this.eco_Content.get_MemberByIndex_OfflineAware(33, typeof(TelmeVan.StyleColorProperties))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(33, value, "StyleColorPropertiesStroke");
      }
    }

    /// <summary>ECO one-to-one role name: StyleDefinition</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 34, Id = "cb998bad-8133-4020-a7ae-1e075595d8b6")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetStyleTargetsStyleDefinitionStyleDefinition), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleDefinition StyleDefinition {
      get {
        return ((TelmeVan.StyleDefinition)(this.eco_Content.get_MemberByIndex_OfflineAware(34, typeof(TelmeVan.StyleDefinition))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(34, value, "StyleDefinition");
      }
    }

    /// <summary>ECO one-to-one role name: StyleTargetType</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 35, Id = "e16233fa-296a-4b4c-85f1-6eced08fa7ae")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetTypeStyleTargetTypeStyleTargetStyleTargets), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleTargetType StyleTargetType {
      get {
        return ((TelmeVan.StyleTargetType)(this.eco_Content.get_MemberByIndex_OfflineAware(35, typeof(TelmeVan.StyleTargetType))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(35, value, "StyleTargetType");
      }
    }

    /// <summary>ECO one-to-one role name: StyleColorPropertiesFont</summary>
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElementAttribute("AssociationEnd", Index = 36, Id = "e40ff84d-3e2b-44f7-ad26-ad31fa318cbc")]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.StyleColorProperties StyleColorPropertiesFont {
      get {
        return ((TelmeVan.StyleColorProperties)(this.eco_Content.get_MemberByIndex_OfflineAware(36, typeof(TelmeVan.StyleColorProperties))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(36, value, "StyleColorPropertiesFont");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }

    #region Derived value procedures

    private void XamlListTextDerive(ref string res) { this.GetXML(kSmallTextOnly, ref res); }

    private void XamlListBoxDerive(ref string res) { this.GetXML(kSmallBoxOnly, ref res); }

    private void XamlDerive(ref string res) { this.GetXML(kLargePres, ref res); }

    #endregion

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 3;

      public const int BorderTop = 3;

      public const int MarginBottom = 4;

      public const int AlignHorizontal = 5;

      public const int WidthMax = 6;

      public const int PaddingLeft = 7;

      public const int BorderBottomRightRadius = 8;

      public const int HeightMin = 9;

      public const int MarginLeft = 10;

      public const int PaddingTop = 11;

      public const int XamlListText = 12;

      public const int XamlListBox = 13;

      public const int BorderBottomLeftRadius = 14;

      public const int BorderBottom = 15;

      public const int BorderTopLeftRadius = 16;

      public const int MarginTop = 17;

      public const int BorderLeft = 18;

      public const int BorderTopRightRadius = 19;

      public const int HeightMax = 20;

      public const int Xaml = 21;

      public const int MarginRight = 22;

      public const int PaddingBottom = 23;

      public const int HasTextProps = 24;

      public const int PaddingRight = 25;

      public const int AlignVertical = 26;

      public const int Shadow = 27;

      public const int BorderRight = 28;

      public const int WidthMin = 29;

      public const int Animation = 30;

      public const int StyleColorPropertiesFill = 31;

      public const int StyleFontProperties = 32;

      public const int StyleColorPropertiesStroke = 33;

      public const int StyleDefinition = 34;

      public const int StyleTargetType = 35;

      public const int StyleColorPropertiesFont = 36;

      public const int Eco_MemberCount = 37;
    }
  }
}
