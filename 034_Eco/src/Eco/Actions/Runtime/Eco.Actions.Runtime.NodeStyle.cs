/*
 * Holds the style of one named target. Alignment, borders, margins, padding, fonts, radii, size
 * limits, animation and shadow are all kept as plain strings for consumers to interpret, alongside
 * four font flags and three color values. Nothing here parses or validates any of them.
 */
namespace Eco.Actions.Runtime
{
    public class StyleTargetRuntime
    {
        /// <summary>
        /// Name, FileNameInFontsDir and Shadow have public setters; every other property can be set
        /// only from within this assembly.
        /// </summary>
        public string Name { get; set; }
        public string AlignHorizontal { get; internal set; }
        public string AlignVertical { get; internal set; }
        public string BorderBottom { get; internal set; }
        public string BorderTop { get; internal set; }
        public string BorderLeft { get; internal set; }
        public string BorderRight { get; internal set; }
        public string MarginBottom { get; internal set; }
        public string MarginTop { get; internal set; }
        public string MarginLeft { get; internal set; }
        public string MarginRight { get; internal set; }
        public string PaddingBottom { get; internal set; }
        public string PaddingTop { get; internal set; }
        public string PaddingLeft { get; internal set; }
        public string PaddingRight { get; internal set; }
        /// <summary>
        /// Fill, stroke and font colors are separate objects; each stays null until it is assigned.
        /// </summary>
        public StyleColorRuntime ColorFill { get; internal set; }
        public StyleColorRuntime ColorStroke { get; internal set; }
        public StyleColorRuntime ColorFont { get; internal set; }
        public string FontDecoration { get; internal set; }
        public string FontFamily { get; internal set; }
        public string FontWeight { get; internal set; }
        public string FontSize { get; internal set; }
        public string BorderTopLeftRadius { get; internal set; }
        public string BorderTopRightRadius { get; internal set; }
        public string BorderBottomLeftRadius { get; internal set; }
        public string BorderBottomRightRadius { get; internal set; }
        public string Animation { get; internal set; }
        public string HeightMax { get; internal set; }
        public string HeightMin { get; internal set; }
        public string WidthMax { get; internal set; }
        public string WidthMin { get; internal set; }
        /// <summary>
        /// These bool flags exist alongside the FontDecoration and FontWeight strings, and nothing
        /// here keeps them consistent with each other.
        /// </summary>
        public bool Italic { get; internal set; }
        public bool Bold { get; internal set; }
        public bool Strikethrough { get; internal set; }
        public bool Underline { get; internal set; }
        public string FileNameInFontsDir { get; set; }
        public string Shadow { get; set; }
    }

    /// <summary>
    /// Each channel is kept as text with no parsing or range check, so its format is whatever the
    /// setter supplied.
    /// </summary>
    public class StyleColorRuntime
    {
        public string A { get; internal set; }
        public string R { get; internal set; }
        public string G { get; internal set; }
        public string B { get; internal set; }
    }
}
