/*
 * Holds one styling record of an object model and renders it as a small XAML preview. Every
 * property reads and writes through the shared eco_Content store by a fixed member index, and
 * Eco_LoopbackIndices lists those same indices. GetXML turns the color, font, alignment, border,
 * margin, padding and corner values into a Grid that holds a Border and an optional TextBlock. A
 * string constant picks one of three size modes. Each of the three private Derive methods calls
 * GetXML with one mode and writes the markup into its ref argument. Missing values fall back to
 * fixed defaults rather than failing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TelmeVan;

namespace TelmeVan
{
/// <summary>
/// An XSpec that distributes attributes of <code>StyleColorProperties</code> to the appropriate attributes depending on what coloration usages has been specified: if FontColor is specified these style colors are applied to the font properties, if Stroke is specified, the style colors are destributed to stroke colors and correspondingly for fill.
/// </summary>
[Eco.UmlCodeAttributes.UmlElement(Id="a1c705be-ba9d-4172-a98c-4917b2beb953")]
[Eco.UmlCodeAttributes.Preserve]
[Eco.UmlCodeAttributes.Checksum(-1799987035)]
public class StyleTarget: StylesInModelAbstract
{
	/// <summary>
	/// Mode for a 40 by 40 preview. Margin is forced to zero and the TextBlock is left out, so only
	/// the colored box shows.
	/// </summary>
	const string kSmallBoxOnly = "SmallBoxOnly";
	/// <summary>
	/// Mode for a 100 by 40 preview. Border thickness, margin and corner radius are zeroed and both
	/// brushes are left out, so the preview holds only the sample text, and only when HasTextProps
	/// is true.
	/// </summary>
	const string kSmallTextOnly = "SmallTextOnly";
	/// <summary>
	/// Mode for the full 250 by 100 preview. GetXML has no branch for this value, so any string
	/// other than the two small modes gives the same result.
	/// </summary>
	const string kLargePres = "LargePres";

	/// <summary>
	/// Builds the preview markup for mode v and stores it in res, overwriting what was there; res
	/// is never read. Every value is read from this object's members at call time, so the result
	/// reflects their current state.
	/// </summary>
	void GetXML(string v, ref string res)
	{
		// Colors become #AARRGGBB hex, with each channel padded to two uppercase digits: A=255,
		// R=0, G=128, B=255 gives #FF0080FF. With no fill reference the background brush is
		// Transparent.
		var f1 = "Transparent";
        if (StyleColorPropertiesFill != null)
            f1 = "#" + StyleColorPropertiesFill.A.ToString("X2") +
            StyleColorPropertiesFill.R.ToString("X2") +
            StyleColorPropertiesFill.G.ToString("X2") +
            StyleColorPropertiesFill.B.ToString("X2");

        // Stroke uses the same #AARRGGBB encoding and also falls back to Transparent. A missing
        // stroke therefore draws no visible border line, even when the thickness is non-zero.
        var s1 = "Transparent";
        if (StyleColorPropertiesStroke != null)
            s1 = "#" + StyleColorPropertiesStroke.A.ToString("X2") +
            StyleColorPropertiesStroke.R.ToString("X2") +
            StyleColorPropertiesStroke.G.ToString("X2") +
            StyleColorPropertiesStroke.B.ToString("X2");

        // Text color falls back to Black rather than Transparent, so the sample text stays visible
        // when no font color is referenced.
        var ln1 = "Black";
        if (StyleColorPropertiesFont != null)
            ln1 = "#" + StyleColorPropertiesFont.A.ToString("X2") +
            StyleColorPropertiesFont.R.ToString("X2") +
            StyleColorPropertiesFont.G.ToString("X2") +
            StyleColorPropertiesFont.B.ToString("X2");

        // f2 collects the extra TextBlock attributes. It starts empty so that, with no font
        // reference, the alignment pieces below still form valid attribute text on their own.
        var f2 = "";
        if (StyleFontProperties != null)
        {
			// The font string is inserted verbatim after Text='Sample text', so GetFontInfo must
			// return attribute text. What the true argument selects is decided inside that method.
			f2 = StyleFontProperties.GetFontInfo(true);
        }

        // Model values are mapped to XAML names, with Middle becoming Center. Each piece begins
        // with a space so it can follow the font attributes. A null or unrecognized value adds
        // nothing, and the TextBlock keeps its default alignment.
        if (AlignVertical == "Top")
            f2 += " VerticalAlignment='Top'";
        if (AlignVertical == "Middle")
            f2 += " VerticalAlignment='Center'";
        if (AlignVertical == "Bottom")
            f2 += " VerticalAlignment='Bottom'";

        // Justify is written as Stretch, while Right, Left and Center keep their names. As with
        // vertical alignment, null or unknown values add no attribute.
        if (AlignHorizontal == "Right")
            f2 += " HorizontalAlignment='Right'";
        if (AlignHorizontal == "Left")
            f2 += " HorizontalAlignment='Left'";
        if (AlignHorizontal == "Center")
            f2 += " HorizontalAlignment='Center'";
        if (AlignHorizontal == "Justify")
            f2 += " HorizontalAlignment='Stretch'";

        // Sides are joined in left,top,right,bottom order, which is the order XAML thickness
        // strings expect. Invariant culture keeps the decimal point a period; a comma decimal
        // would split one number into two list items. Example: BorderLeft=1.5, BorderTop=2 and the
        // others null gives 1.5,2,0,0.
        var b1 =
            (BorderLeft != null ? ((double)BorderLeft).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderTop != null ? ((double)BorderTop).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderRight != null ? ((double)BorderRight).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderBottom != null ? ((double)BorderBottom).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");

        // Margin uses the same side order and null-to-zero rule as the border. Both small modes
        // below replace it with zeros.
        var m =
            (MarginLeft != null ? ((double)MarginLeft).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (MarginTop != null ? ((double)MarginTop).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (MarginRight != null ? ((double)MarginRight).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (MarginBottom != null ? ((double)MarginBottom).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");

        // No mode overrides padding. It is applied to both the Border and the TextBlock, so the
        // text is inset by the Border padding plus its own.
        var p =
            (PaddingLeft != null ? ((double)PaddingLeft).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (PaddingTop != null ? ((double)PaddingTop).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (PaddingRight != null ? ((double)PaddingRight).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (PaddingBottom != null ? ((double)PaddingBottom).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");


        // Corners run top-left, top-right, bottom-right, bottom-left, the clockwise order XAML
        // corner radius strings use. A null corner becomes 0; for example, only
        // BorderTopLeftRadius=4 gives 4,0,0,0.
        var c = 
            (BorderTopLeftRadius != null ? ((double)BorderTopLeftRadius).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderTopRightRadius != null ? ((double)BorderTopRightRadius).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderBottomRightRadius != null ? ((double)BorderBottomRightRadius).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0") + "," +
            (BorderBottomLeftRadius != null ? ((double)BorderBottomLeftRadius).ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");

        // Default size, used for kLargePres and for any other mode string.
        var d = "Width='250' Height='100'";
        // Box mode zeroes only the margin. Border thickness, corners and padding stay as set, so
        // the box still shows its outline and rounding.
        if (v == kSmallBoxOnly)
        {
            d = "Width='40' Height='40'";
            m = "0,0,0,0";
        }
        // Text mode zeroes every border-related value and the margin, but keeps the padding.
        if (v == kSmallTextOnly)
        {
            d = "Width='100' Height='40'";
            b1 = "0,0,0,0";
            m = "0,0,0,0";
            c = "0,0,0,0";
        }


        // The outer Grid fixes the preview size on a white background. Brushes are emitted in
        // every mode except text mode. The TextBlock is emitted only outside box mode and only
        // when HasTextProps is true. In text mode with HasTextProps false, the Border is therefore
        // empty.
        res = "<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Background='White' " + d + "  >"
        + "<Border "
            + " BorderThickness='" + b1 + "'"
            + " Margin='" + m + "'"
            + " CornerRadius='" + c + "'"
            + " Padding='" + p + "' >"
            + (v != kSmallTextOnly ?
            "    <Border.Background>"
            + "        <SolidColorBrush Color='" + f1 + "'/>"
            + "    </Border.Background>"
            + "    <Border.BorderBrush>"
            + "        <SolidColorBrush Color='" + s1 + "'/>"
            + "    </Border.BorderBrush>" : "")

            + (v != kSmallBoxOnly && HasTextProps ?
            "    <TextBlock Text='Sample text' " + f2 +
            " Foreground='" + ln1 + "' Padding='" + p + "'></TextBlock>" : "")

            + "</Border></Grid> ";
    }

	/// <summary>
	/// Creation goes through the base constructor with the service provider. If the body throws,
	/// Deinitialize runs against that same provider and the exception is rethrown unchanged.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public  StyleTarget(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
	
	/// <summary>
	/// Wraps a content object supplied by the caller instead of creating new state.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public  StyleTarget(Eco.ObjectImplementation.IContent content) : base(content)
	{
	}
	
	/// <summary>
	/// Without a service provider, eco_Content gets a new EcoOfflineValues instance. Every property
	/// getter and setter goes through eco_Content, so this gives them a store to read and write.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public  StyleTarget() 
	{
		eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}
	
	/// <summary>
	/// Indexed writes add no handling of their own and go straight to the base class. The indices
	/// they use match Eco_LoopbackIndices.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		base.set_MemberByIndex(index, value);
	}
	
	/// <summary>
	/// Indexed reads likewise go straight to the base class.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public override object get_MemberByIndex(int index)
	{
		return base.get_MemberByIndex(index);
	}
	
	/// <summary>
	/// Member index table for this class. Each constant equals the literal index its property
	/// passes to eco_Content, so a renumbering must change both places.
	/// </summary>
	public struct Eco_LoopbackIndices
	{
		/// <summary>
		/// Indices below 3 are not declared here; the members of this class start at 3.
		/// </summary>
		public const int Eco_FirstMember = 3;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderTop=3
		/// </summary>
		public const int BorderTop = 3;
		/// <summary>
		/// Eco_LoopbackIndices Constant MarginBottom=4
		/// </summary>
		public const int MarginBottom = 4;
		/// <summary>
		/// Eco_LoopbackIndices Constant AlignHorizontal=5
		/// </summary>
		public const int AlignHorizontal = 5;
		/// <summary>
		/// Eco_LoopbackIndices Constant WidthMax=6
		/// </summary>
		public const int WidthMax = 6;
		/// <summary>
		/// Eco_LoopbackIndices Constant PaddingLeft=7
		/// </summary>
		public const int PaddingLeft = 7;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderBottomRightRadius=8
		/// </summary>
		public const int BorderBottomRightRadius = 8;
		/// <summary>
		/// Eco_LoopbackIndices Constant HeightMin=9
		/// </summary>
		public const int HeightMin = 9;
		/// <summary>
		/// Eco_LoopbackIndices Constant MarginLeft=10
		/// </summary>
		public const int MarginLeft = 10;
		/// <summary>
		/// Eco_LoopbackIndices Constant PaddingTop=11
		/// </summary>
		public const int PaddingTop = 11;
		/// <summary>
		/// Eco_LoopbackIndices Constant XamlListText=12
		/// </summary>
		public const int XamlListText = 12;
		/// <summary>
		/// Eco_LoopbackIndices Constant XamlListBox=13
		/// </summary>
		public const int XamlListBox = 13;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderBottomLeftRadius=14
		/// </summary>
		public const int BorderBottomLeftRadius = 14;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderBottom=15
		/// </summary>
		public const int BorderBottom = 15;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderTopLeftRadius=16
		/// </summary>
		public const int BorderTopLeftRadius = 16;
		/// <summary>
		/// Eco_LoopbackIndices Constant MarginTop=17
		/// </summary>
		public const int MarginTop = 17;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderLeft=18
		/// </summary>
		public const int BorderLeft = 18;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderTopRightRadius=19
		/// </summary>
		public const int BorderTopRightRadius = 19;
		/// <summary>
		/// Eco_LoopbackIndices Constant HeightMax=20
		/// </summary>
		public const int HeightMax = 20;
		/// <summary>
		/// Eco_LoopbackIndices Constant Xaml=21
		/// </summary>
		public const int Xaml = 21;
		/// <summary>
		/// Eco_LoopbackIndices Constant MarginRight=22
		/// </summary>
		public const int MarginRight = 22;
		/// <summary>
		/// Eco_LoopbackIndices Constant PaddingBottom=23
		/// </summary>
		public const int PaddingBottom = 23;
		/// <summary>
		/// Eco_LoopbackIndices Constant HasTextProps=24
		/// </summary>
		public const int HasTextProps = 24;
		/// <summary>
		/// Eco_LoopbackIndices Constant PaddingRight=25
		/// </summary>
		public const int PaddingRight = 25;
		/// <summary>
		/// Eco_LoopbackIndices Constant AlignVertical=26
		/// </summary>
		public const int AlignVertical = 26;
		/// <summary>
		/// Eco_LoopbackIndices Constant Shadow=27
		/// </summary>
		public const int Shadow = 27;
		/// <summary>
		/// Eco_LoopbackIndices Constant BorderRight=28
		/// </summary>
		public const int BorderRight = 28;
		/// <summary>
		/// Eco_LoopbackIndices Constant WidthMin=29
		/// </summary>
		public const int WidthMin = 29;
		/// <summary>
		/// Eco_LoopbackIndices Constant Animation=30
		/// </summary>
		public const int Animation = 30;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleColorPropertiesFill=31
		/// </summary>
		public const int StyleColorPropertiesFill = 31;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleFontProperties=32
		/// </summary>
		public const int StyleFontProperties = 32;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleColorPropertiesStroke=33
		/// </summary>
		public const int StyleColorPropertiesStroke = 33;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleDefinition=34
		/// </summary>
		public const int StyleDefinition = 34;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleTargetType=35
		/// </summary>
		public const int StyleTargetType = 35;
		/// <summary>
		/// Eco_LoopbackIndices Constant StyleColorPropertiesFont=36
		/// </summary>
		public const int StyleColorPropertiesFont = 36;
		/// <summary>
		/// One past the last index. Members run from 3 to 36 inclusive, 34 in all.
		/// </summary>
		public const int Eco_MemberCount = 37;
	}

	/// <summary>
	/// Each value property follows this pattern: the getter casts the stored object for its index,
	/// and the setter passes the boxed value with that index and the property's own name. A null
	/// double means unset, and GetXML writes it as 0.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="008421e7-adf8-4db5-8746-a3444fea6260", Index=3)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderTop
	{
		get
		{
			// The literal 3 must equal Eco_LoopbackIndices.BorderTop. Reading with another index
			// would return a different member's value or fail the cast.
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(3, (object)value, "BorderTop");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="10e26c82-8619-4011-949d-c7ee2c4aa5ef", Index=4)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? MarginBottom
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(4, (object)value, "MarginBottom");
		}
	}
	
	/// <summary>
	/// In GetXML only Left, Center, Right and Justify produce an alignment attribute. Null is
	/// allowed and adds nothing.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="185c883f-7db1-4352-864f-bcc2def3dfbf", Index=5)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string AlignHorizontal
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(5, (object)value, "AlignHorizontal");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="195a51d0-b2b4-4219-9295-81263e2c0aa5", Index=6)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? WidthMax
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(6, (object)value, "WidthMax");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="19656bfa-ceb3-4f87-be7e-4700f0405075", Index=7)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? PaddingLeft
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(7, (object)value, "PaddingLeft");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="24e948c7-7e18-4626-84d9-c78fead31b47", Index=8)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderBottomRightRadius
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(8, (object)value, "BorderBottomRightRadius");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="2c49afda-0f92-4a7d-a2ad-57473e9972d9", Index=9)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? HeightMin
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(9, (object)value, "HeightMin");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="33c8c062-a2cf-42d1-8b3d-356f3c7132e5", Index=10)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? MarginLeft
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(10, (object)value, "MarginLeft");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="501a2ddb-9af9-4ed1-9e6c-db10fa4f18eb", Index=11)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? PaddingTop
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(11, (object)value, "PaddingTop");
		}
	}
	
	/// <summary>
	/// Read-only and tagged as derived and transient, so it has no setter. XamlListTextDerive,
	/// named to match, builds the small text-only preview markup.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="5f0f48d3-f964-4684-958e-a861b3dd897e", Index=12)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("persistence", "transient")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("derived", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string XamlListText
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string));
		}
	}
	
	/// <summary>
	/// Read-only and tagged as derived and transient. XamlListBoxDerive, named to match, builds the
	/// small box-only preview markup.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="714038d0-532b-4cc2-89a2-03bafa9aca19", Index=13)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("persistence", "transient")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("derived", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string XamlListBox
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string));
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="7672d543-0539-496c-837f-3e856f956ab4", Index=14)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderBottomLeftRadius
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(14, (object)value, "BorderBottomLeftRadius");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="7953708f-fbcc-4782-b39a-f2b101899edd", Index=15)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderBottom
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(15, (object)value, "BorderBottom");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="7a16b026-2387-4ec9-b17f-dde9aa5a00c4", Index=16)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderTopLeftRadius
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(16, (object)value, "BorderTopLeftRadius");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="84f98567-f97c-453a-8513-6e7da9c92f4e", Index=17)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? MarginTop
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(17, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(17, (object)value, "MarginTop");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="8b59e2ef-bdbf-4da5-a233-8c34f15dde64", Index=18)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderLeft
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(18, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(18, (object)value, "BorderLeft");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="8ee34545-ecc6-4d07-b50e-6e079522d885", Index=19)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderTopRightRadius
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(19, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(19, (object)value, "BorderTopRightRadius");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="91e016aa-b405-425c-bab1-32c841bf806f", Index=20)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? HeightMax
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(20, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(20, (object)value, "HeightMax");
		}
	}
	
	/// <summary>
	/// Read-only and tagged as derived and transient. XamlDerive, named to match, builds the full
	/// preview markup with both box and text.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="aae80d12-b6a9-43ad-83cc-9a7596021ad5", Index=21)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("persistence", "transient")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("derived", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BlobType", "XamlSymbol")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string Xaml
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string));
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="b3bcaa47-7cf3-46f5-8e26-1f9087f3a7e0", Index=22)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? MarginRight
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(22, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(22, (object)value, "MarginRight");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="c2da6487-0c3a-4dfa-8e16-d3e6c8b83da5", Index=23)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? PaddingBottom
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(23, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(23, (object)value, "PaddingBottom");
		}
	}
	
	/// <summary>
	/// Derived, read-only flag. The OCL expression in its tagged value makes it true only when
	/// StyleTargetType.Name is componentcontent, componentlabel, gridheader or gridcellcontent.
	/// GetXML emits the sample TextBlock only while it is true.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="ccbcf695-2f57-4ee0-9a90-736bfc393e70", Index=24)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("derived", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "Set{\'componentcontent\',\'componentlabel\',\'gridheader\',\'gridcellcontent\'}->exists(x|x=self.StyleTargetType.Name)")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public bool HasTextProps
	{
		get
		{
			return (bool)eco_Content.get_MemberByIndex_OfflineAware(24, typeof(bool));
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="eadd04a1-c292-4ea0-bdb4-9ba4beb84ddc", Index=25)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? PaddingRight
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(25, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(25, (object)value, "PaddingRight");
		}
	}
	
	/// <summary>
	/// GetXML recognizes Top, Middle and Bottom. Null is allowed and adds nothing.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement(Id="ee68ad3f-37fd-4ecf-a7a6-dc7a040b6015", Index=26)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string AlignVertical
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(26, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(26, (object)value, "AlignVertical");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="f0fbbe4f-c3f9-4f17-a553-ecf799e7bc4d", Index=27)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[Eco.UmlCodeAttributes.UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string Shadow
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(27, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(27, (object)value, "Shadow");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="f3de35ea-cb78-41af-afc6-8d39edd13205", Index=28)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? BorderRight
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(28, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(28, (object)value, "BorderRight");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="f8259695-cf6c-4efb-ba42-524d7858edd7", Index=29)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PresentationUnit", "px")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public double? WidthMin
	{
		get
		{
			return (double?)eco_Content.get_MemberByIndex_OfflineAware(29, typeof(double?));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(29, (object)value, "WidthMin");
		}
	}
	
	[Eco.UmlCodeAttributes.UmlElement(Id="fe727c25-7157-4366-8f20-b24c774814da", Index=30)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public string Animation
	{
		get
		{
			return (string)eco_Content.get_MemberByIndex_OfflineAware(30, typeof(string));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(30, (object)value, "Animation");
		}
	}
	
	/// <summary>
	/// Fill styles are optional references to <code>StyleColorProperties</code>
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="933554d7-2be5-4cf0-b2c5-d1c1dc8c1f3a", Index=31)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleColorProperties StyleColorPropertiesFill
	{
		// Association getters follow the same index pattern, with the target type in the cast.
		// Multiplicity 0..1 makes null a normal state, and GetXML then uses Transparent for the
		// background.
		get
		{
			return (StyleColorProperties)eco_Content.get_MemberByIndex_OfflineAware(31, typeof(StyleColorProperties));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(31, (object)value, "StyleColorPropertiesFill");
		}
	}
	
	/// <summary>
	/// Font properties can be referenced from an optional <code>StyleFontProperties</code>
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="b1961e15-5e3e-4634-93f1-eecf40b72660", Index=32)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStyleTargetStyleTarget), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleFontProperties StyleFontProperties
	{
		get
		{
			// When this reference is null, GetXML writes no font attributes, only the alignment
			// ones.
			return (StyleFontProperties)eco_Content.get_MemberByIndex_OfflineAware(32, typeof(StyleFontProperties));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(32, (object)value, "StyleFontProperties");
		}
	}
	
	/// <summary>
	/// Stroke styles reference optiona <code>StyleColorProperties</code>
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="b7f7f630-d57a-4d45-b94b-e12003fefc6a", Index=33)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleColorProperties StyleColorPropertiesStroke
	{
		get
		{
			// When this reference is null, GetXML uses Transparent for the border brush.
			return (StyleColorProperties)eco_Content.get_MemberByIndex_OfflineAware(33, typeof(StyleColorProperties));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(33, (object)value, "StyleColorPropertiesStroke");
		}
	}
	
	/// <summary>
	/// Style target may have a optinal relationship to <code>StyleDefinition</code>
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="cb998bad-8133-4020-a7ae-1e075595d8b6", Index=34)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleTargetStyleTargetsStyleDefinitionStyleDefinition), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleDefinition StyleDefinition
	{
		get
		{
			return (StyleDefinition)eco_Content.get_MemberByIndex_OfflineAware(34, typeof(StyleDefinition));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(34, (object)value, "StyleDefinition");
		}
	}
	
	/// <summary>
	/// The optional style type associates a <code>StyleTarget</code> with it's a type. 
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="e16233fa-296a-4b4c-85f1-6eced08fa7ae", Index=35)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleTargetTypeStyleTargetTypeStyleTargetStyleTargets), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleTargetType StyleTargetType
	{
		get
		{
			// HasTextProps is derived from this reference's Name. Changing or clearing it can
			// therefore turn the preview text on or off.
			return (StyleTargetType)eco_Content.get_MemberByIndex_OfflineAware(35, typeof(StyleTargetType));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(35, (object)value, "StyleTargetType");
		}
	}
	
	/// <summary>
	/// Font styles reference optional <code>StyleColorProperties</code>
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="e40ff84d-3e2b-44f7-ad26-ad31fa318cbc", Index=36)]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
	[Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor), Index = 0)]
	[Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
	public StyleColorProperties StyleColorPropertiesFont
	{
		get
		{
			// When this reference is null, GetXML uses Black for the sample text.
			return (StyleColorProperties)eco_Content.get_MemberByIndex_OfflineAware(36, typeof(StyleColorProperties));
		}
		set
		{
			eco_Content.set_MemberByIndex_OfflineAware(36, (object)value, "StyleColorPropertiesFont");
		}
	}
	
	/// <summary>
	/// Fills res with the 100 by 40 text-only preview.
	/// </summary>
	private void XamlListTextDerive(ref string res)
	{
		
		GetXML(kSmallTextOnly, ref res);
	}

	/// <summary>
	/// Fills res with the 40 by 40 box-only preview.
	/// </summary>
	private void XamlListBoxDerive(ref string res)
	{
		
		GetXML(kSmallBoxOnly, ref res);
	}

	/// <summary>
	/// Fills res with the 250 by 100 preview showing both box and text.
	/// </summary>
	private void XamlDerive(ref string res)
	{
		
		GetXML(kLargePres, ref res);
	}
}
}
