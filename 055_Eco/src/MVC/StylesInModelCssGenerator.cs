/*
 * Builds one CSS stylesheet from the style definitions in an Eco space's actions runtime, adds the
 * DerivedCSS of the theme picked on the model's singleton, and caches the result in static fields
 * shared by all callers in the process. GetForEs first checks whether the model has the theme
 * classes, once after start and once after each ReEvaluateNextTime call. It then compares the
 * space's creation checksum, the styles timestamp and the picked theme name with those of the last
 * build. On a match it returns the cached text; otherwise it rebuilds under a lock on the runtime,
 * with BuildCSS writing the sheet and DoOneStyleInModel writing each rule body.
 */
using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Eco.MVC;

public class StylesInModelCssGenerator
{
    /// <summary>
    /// Creation checksum of the space the cached CSS was built for. It is null until the first
    /// build, and ReEvaluateNextTime sets it to "-1" so the checksum tests fail until a rebuild
    /// stores the space's own value.
    /// </summary>
    static string _cssgeneratedforCS;
    /// <summary>
    /// Last built stylesheet; a cache hit returns its text, and each rebuild replaces the whole
    /// builder.
    /// </summary>
    static StringBuilder _css;
    /// <summary>
    /// Styles timestamp of the actions runtime at the last build; a different value on the runtime
    /// counts as changed styles.
    /// </summary>
    static DateTime _stylesLastUpdateTime;
    /// <summary>
    /// Set once the model is found to have ThemeData with a DerivedCSS attribute and SysSingleton
    /// with a PickedThemeData association end; it gates the OCL query for the picked theme.
    /// </summary>
    static bool _hasThemeDataInModel;
    /// <summary>
    /// When true, the next GetForEs call inspects the type system for the theme classes before
    /// anything else.
    /// </summary>
    static bool _seenforthefirsttime = true;
    /// <summary>
    /// Name of the theme whose DerivedCSS went into the cached CSS; it stays empty when no theme is
    /// picked or the model has no theme data.
    /// </summary>
    static string _lastKnownThemeDataName = "";

    /// <summary>
    /// Makes the next GetForEs call inspect the model again and rebuild, because the stored
    /// checksum no longer equals the space's checksum unless that checksum is itself "-1".
    /// </summary>
    public static void ReEvaluateNextTime()
    {
        _seenforthefirsttime = true;
        _cssgeneratedforCS = "-1";
    }

    /// <summary>
    /// Returns the stylesheet for the space, from the cache when checksum, styles timestamp and
    /// theme name are unchanged, and rebuilt otherwise. Example: a first call with theme "Dark"
    /// picked builds the CSS and stores "Dark". A second call for the same space with unchanged
    /// styles returns at the theme-name check. Picking another theme makes the names differ, so
    /// DerivedCSS is read and the CSS is rebuilt.
    /// </summary>
    public static string GetForEs(Handles.EcoSpace es)
    {
        if (_seenforthefirsttime)
        {
            _seenforthefirsttime = false;
            // Theme support needs a class ThemeData with an attribute DerivedCSS and a class
            // SysSingleton whose PickedThemeData feature is an association end; if any piece is
            // missing, theme CSS is left out.
            var cls = es.TypeSystem.AllClasses.GetItemByName("ThemeData");
            if (cls != null)
            {
                IClass sys = es.TypeSystem.AllClasses.GetItemByName("SysSingleton");
                if (sys != null)
                {
                    IStructuralFeature singlofthething = sys.AllStructuralFeatures.GetItemByName("PickedThemeData");
                    IStructuralFeature catr = cls.AllStructuralFeatures.GetItemByName("DerivedCSS");
                    if (singlofthething is IAssociationEnd && catr is IAttribute)
                    {
                        _hasThemeDataInModel = true;
                    }
                }
            }
        }

        ObjectRepresentation.IObject pickedThemeData = null;
        // Holds the theme's DerivedCSS only when a rebuild will need it; it is appended after the
        // generated rules.
        string current = "";
        // Stays empty when theme data is absent, no theme is picked or the query throws, which
        // rules out the theme-name shortcut below.
        string nowofresthemeDataName = "";

        // Makes sure the builder exists before the cache checks read it.
        if (_css == null) _css = new StringBuilder();

        // The quick path runs when the stored checksum matches this space's checksum, or when it
        // is still null before any build. On that first call _lastKnownThemeDataName is empty, so
        // control falls through to a full build.
        if (_css != null && es.CreationChecksum == _cssgeneratedforCS || _cssgeneratedforCS == null)
        {
            // Styles count as unchanged when this space type has no runtime or when its timestamp
            // equals the one from the last build.
            var quickAr = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
            bool stylesUnchanged = quickAr == null || quickAr.StylesLastUpdateTime == _stylesLastUpdateTime;
            if (_hasThemeDataInModel)
            {
                try
                {
                    // Reads the picked theme through OCL on the singleton. Any exception is
                    // swallowed by the empty catch, which leaves the theme name empty and adds no
                    // theme CSS.
                    pickedThemeData = EcoServiceHelper.GetOclService(es).Evaluate("SysSingleton.oclsingleton.PickedThemeData") as ObjectRepresentation.IObject;
                    if (pickedThemeData != null && !pickedThemeData.IsNull())
                    {
                        nowofresthemeDataName = pickedThemeData.Properties["Name"].GetValue<string>();
                        // DerivedCSS is read only when the theme name differs from the last build
                        // or the styles changed, as both rebuild the CSS; a changed DerivedCSS
                        // under the same name is not picked up by this path.
                        if (nowofresthemeDataName != _lastKnownThemeDataName || !stylesUnchanged)
                            current = pickedThemeData.Properties["DerivedCSS"].GetValue<string>();
                    }
                }
                catch {}
            }

            // Cache hit only for a non-empty theme name equal to the last one, with unchanged
            // styles. Without theme data the name is empty, so control goes on to the locked
            // check.
            if (!string.IsNullOrEmpty(_lastKnownThemeDataName) && _lastKnownThemeDataName == nowofresthemeDataName && stylesUnchanged)
                return _css.ToString();
        }

        // Returns "{}" without caching anything when the space type has no actions runtime.
        var ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
        if (ar == null) return "{}";
        // The lock on the runtime makes rebuilds for the same runtime run one at a time. The check
        // inside repeats the comparisons, so a caller that waited can return the CSS another
        // caller just built.
        lock (ar)
        {

            // Full cache test on checksum, styles timestamp and theme name; for models without
            // theme data this is the only hit path.
            if (_css != null && es.CreationChecksum == _cssgeneratedforCS && ar.StylesLastUpdateTime == _stylesLastUpdateTime && _lastKnownThemeDataName == nowofresthemeDataName)
                return _css.ToString();

            var result = new StringBuilder();
            // Stored before building, so the cache records the timestamp the new CSS is based on.
            _stylesLastUpdateTime = ar.StylesLastUpdateTime;

            BuildCSS(ar, result);

            // Theme CSS goes after the generated rules, so at equal specificity its declarations
            // override them.
            if (!string.IsNullOrEmpty(current))
                result.AppendLine(current);

            // Theme name, builder and checksum are stored together, so the next call compares
            // against this build.
            _lastKnownThemeDataName = nowofresthemeDataName;
            _css = result;
            _cssgeneratedforCS = es.CreationChecksum;
            return _css.ToString();
        }
    }

    private static void BuildCSS(ActionsRuntime? ar, StringBuilder result)
    {
        if (ar == null || ar.StyleDefinitionRuntimeDictionary == null) return;
        // Keyframe names that a style target's Animation value can refer to through
        // animation-name.
        result.AppendLine(@"@keyframes animateLeftToRight {");
        result.AppendLine(@"  from { transform: translateX(-100%); }");
        result.AppendLine(@"  to { transform: translateX(0%); }");
        result.AppendLine(@"}");
        result.AppendLine(@"@keyframes animateRightToLeft {");
        result.AppendLine(@"  from { transform: translateX(100%);  }");
        result.AppendLine(@"  to { transform: translateX(0%);  }");
        result.AppendLine(@"}");
        result.AppendLine(@"@keyframes animateTopToBottom {");
        result.AppendLine(@"  from { transform: translateY(-100%);  }");
        result.AppendLine(@"  to { transform: translateY(0%);  }");
        result.AppendLine(@"}");
        result.AppendLine(@"@keyframes animateBottomToTop {");
        result.AppendLine(@"  from { transform: translateY(100%);  }");
        result.AppendLine(@"  to { transform: translateY(0%);  }");
        result.AppendLine(@"}");
        result.AppendLine(@"@keyframes animateVisible {");
        result.AppendLine(@"  from { opacity:0;  }");
        result.AppendLine(@"  to { opacity:1;  }");
        result.AppendLine(@"}");
        result.AppendLine(@"@keyframes animateInVisible {");
        result.AppendLine(@"  from { opacity:1;  }");
        result.AppendLine(@"  to { opacity:0;  }");
        result.AppendLine(@"}");

        // Maps each font family to the first style target that names it together with a font file.
        // DoOneStyleInModel fills it, and it is emitted after all rules so each family gets one
        // @font-face.
        var fontFaces = new Dictionary<string, StyleTargetRuntime>();
        // Each style definition's name becomes the CSS class, and each of its targets picks by its
        // Name which elements the rules select. A target with a name other than the seven handled
        // here produces no CSS.
        foreach (var sd in ar.StyleDefinitionRuntimeDictionary.Values)
        {
            var name = sd.Name;
            foreach (var style in sd.StyleTargetRuntimeDictionary.Values)
            {
                if (style.Name == "component") //ECO_COMPONENTNAME
                {
                    // Component rules skip elements inside grid rows (.isgridrowdiv) and
                    // components that contain an image. The second rule styles such an image when
                    // it carries the same class. Both rules use border settings but no font
                    // settings.
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *):not(:has(img)){");
                    DoOneStyleInModel(name, style, result, false, true, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *) img." + name + @"{");
                    DoOneStyleInModel(name, style, result, false, true, fontFaces);
                    result.AppendLine(@"}");
                }
                else if (style.Name == "placingcontainer") //ECO_PLACINGCONTAINERNAME
                {
                    // Placing containers get colour, border and spacing settings but no font
                    // settings.
                    result.AppendLine(@".tk-placingcontainer." + name + @"{");
                    DoOneStyleInModel(name, style, result, false, true, fontFaces);
                    result.AppendLine(@"}");
                }
                else if (style.Name == "componentlabel") //ECO_COMPONENTLABELNAME
                {
                    // Label targets style the text of labels, button text, group box headings,
                    // table labels, checkbox labels and native buttons directly inside the
                    // component, all with font settings and without border settings.
                    result.AppendLine(@".tk-label." + name + @" {");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-button__native." + name + @" .tk-button__text {");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-groupbox." + name + @" > .panel-heading{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-data-table." + name + @" > .tk-data-table__label{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-checkbox." + name + @" > .tk-checkbox__label{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-component." + name + @" > .tk-button__native{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                }
                else if (style.Name == "componentcontent") //ECO_COMPONENTNAME
                {
                    // Content targets style inputs, selects and static text with font settings,
                    // but native buttons with border settings instead.
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *) input." + name + @"{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *) .tk-select__native." + name + @"{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *) .tk-button__native." + name + @"{");
                    DoOneStyleInModel(name, style, result, false, true, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-component." + name + @":not(.isgridrowdiv *) .tk-static-text__native." + name + @"{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                }
                else if (style.Name == "gridheader") //ECO_GRIDHEADERNAME
                {
                    // Grid header and cell targets use both font and border settings, so a Shadow
                    // value yields both a box-shadow and a text-shadow.
                    result.AppendLine(@".tk-data-table__header-cell." + name + @", th.tk-quickgrid-cell." + name + @"  {");
                    DoOneStyleInModel(name, style, result, true, true, fontFaces);
                    result.AppendLine(@"}");
                }
                else if (style.Name == "gridcell") //ECO_GRIDCELLNAME
                {
                    //reactive
                    result.AppendLine(@".tk-quickgrid-cell:has(> .isgridrowdiv > ." + name + @"), .tk-data-table__cell." + name + @" {");
                    DoOneStyleInModel(name, style, result, true, true, fontFaces);
                    result.AppendLine(@"}");

                }
                else if (style.Name == "gridcellcontent") //ECO_GRIDCELLCONTENTNAME
                {
                    // In grid cell content, divs get border and font settings and inputs get only
                    // font settings. Quick-grid selectors reach the class through the
                    // .isgridrowdiv wrapper.
                    result.AppendLine(@".tk-quickgrid-cell > .isgridrowdiv > ." + name + @" div, .tk-data-table__cell." + name + @" div{");
                    DoOneStyleInModel(name, style, result, true, true, fontFaces);
                    result.AppendLine(@"}");
                    result.AppendLine(@".tk-quickgrid-cell > .isgridrowdiv > ." + name + @" input, .tk-data-table__cell ." + name + @" input{");
                    DoOneStyleInModel(name, style, result, true, false, fontFaces);
                    result.AppendLine(@"}");
                }

            }
        }
        // Each collected family loads its file as TrueType from a fonts folder one level above the
        // stylesheet, with font-display swap.
        foreach (var styleTargetRuntime in fontFaces.Values)
        {
            result.AppendLine(@"@font-face {");
            result.AppendLine(@"  font-family: '" + styleTargetRuntime.FontFamily + @"';");
            result.AppendLine(@"  font-display: swap;");
            result.AppendLine(@"  src: url('../fonts/" + styleTargetRuntime.FileNameInFontsDir + @"') format('truetype');");
            result.AppendLine(@"}");
        }
        // Theme colours and measures become custom properties on :root, with colours written as
        // bare "R, G, B" triples for use inside rgb() or rgba().
        result.AppendLine(@":root {");
        foreach (var sdk in ar.StyleDefinitionRuntimeThemeColorDictionary)
        {
            if (sdk.Value.R == 0 && sdk.Value.G == 0 && sdk.Value.B == 0)
            {//skipping black
                //eg. --C-WholeThemeDataMangerColorPrimary2: 250, 140, 0;
            }
            else
                result.AppendLine(sdk.Key + @": " + sdk.Value.R + @", " + sdk.Value.G + @", " + sdk.Value.B + @";");
        }
        // A measure is written in px when flagged IsPx and ValuePx is set. Otherwise it is written
        // as its raw string when that is non-empty; a measure with neither is left out.
        foreach (var themeMeasure in ar.StyleThemeMeasuresDictionary)
        {
            if (themeMeasure.Value.IsPx && themeMeasure.Value.ValuePx != null)
            {
                result.AppendLine(themeMeasure.Value.Name + @": " + themeMeasure.Value.ValuePx + @"px;");
            }
            else if (!themeMeasure.Value.IsPx && !string.IsNullOrEmpty(themeMeasure.Value.ValueStr))
            {
                result.AppendLine(themeMeasure.Value.Name + @": " + themeMeasure.Value.ValueStr + @";");
            }
            else
            {
                //skipping
            }
        }
        result.AppendLine(@"}");
        // Fast-track CSS is appended last, so it comes after everything else in the sheet.
        if (!string.IsNullOrEmpty(ar.FastTrackCSS))
        {
            result.AppendLine(ar.FastTrackCSS);
        }
    }

    /// <summary>
    /// Writes the declarations for one style target into a rule the caller has already opened.
    /// useborder adds border width, radius and box shadow. useFontInfo adds font family, size,
    /// colour, decoration, text shadow, alignment, weight and style. Animation, fill, stroke,
    /// margin, padding and size limits are written whatever the flags are.
    /// </summary>
    private static void DoOneStyleInModel(string v, StyleTargetRuntime onestyletarget, StringBuilder result, bool useFontInfo, bool useborder, Dictionary<string, StyleTargetRuntime> fontFaces)
    {
        // Animations always run for one second with ease timing; only the keyframe name comes from
        // the target.
        if (!string.IsNullOrEmpty(onestyletarget.Animation))
        {
            result.AppendLine(@" animation-name: " + @onestyletarget.Animation + @";");
            result.AppendLine(@" animation-duration: 1s;");
            result.AppendLine(@" animation-timing-function: ease;");
        }

        // The background is written only when the alpha string parses as a byte (0 to 255), and
        // the R, G and B parts are inserted as they are. Example: alpha "128" gives 128/255 =
        // 0.50196, rounded to 0.5 and written with a dot in any culture.
        if (onestyletarget.ColorFill != null && byte.TryParse(onestyletarget.ColorFill.A, out _))
        {
            //it is a string "64" and should be converted to 64/255= 0.25 
            result.AppendLine(@" background-color: rgba(" + @onestyletarget.ColorFill.R + @"," + @onestyletarget.ColorFill.G + @"," + @onestyletarget.ColorFill.B + @"," + Math.Round(byte.Parse(@onestyletarget.ColorFill.A) / 255d, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + @");");
        }

        // Default shadow colour. A valid stroke colour replaces it, so shadows then take the
        // stroke colour too.
        var shadowcol = "rgba(0, 0, 0, 0.12)";

        if (onestyletarget.ColorStroke != null && byte.TryParse(onestyletarget.ColorStroke.A, out _))
        {
            //it is a string "64" and should be converted to 64/255= 0.25 
            shadowcol = "rgba(" + @onestyletarget.ColorStroke.R + @", " + @onestyletarget.ColorStroke.G + @", " + @onestyletarget.ColorStroke.B + @", " + Math.Round(byte.Parse(@onestyletarget.ColorStroke.A) / 255d, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + @")";

            // The stroke colour sets both the border colour and the SVG fill.
            result.AppendLine(@" border-color:" + shadowcol + @";");
            result.AppendLine(@" fill:" + shadowcol + @"; "); //for svg
        }

        if (useborder)
        {
            double x;

            // Joining the four sides tests whether any side is set; when all are null or empty, no
            // border-width or border-style is written.
            if (!string.IsNullOrEmpty(onestyletarget.BorderBottom + onestyletarget.BorderTop + onestyletarget.BorderLeft + onestyletarget.BorderRight))
            {
                // Sides follow CSS shorthand order top, right, bottom, left, and a side that does
                // not parse as a number becomes 0px. Example: top "2" with the rest empty gives
                // "border-width: 2px 0px 0px 0px ;".
                var borderline = @"border-width: ";
                if (double.TryParse(onestyletarget.BorderTop, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderRight, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderBottom, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderLeft, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                borderline += @";";
                result.AppendLine(borderline);
                result.AppendLine(@" border-style: solid;");
            }
            // Radii follow the same rule in the order top-left, top-right, bottom-right,
            // bottom-left; no border-style is added here.
            if (!string.IsNullOrEmpty(onestyletarget.BorderTopLeftRadius + onestyletarget.BorderTopRightRadius + onestyletarget.BorderBottomRightRadius + onestyletarget.BorderBottomLeftRadius))
            {
                var borderline = @"border-radius: ";
                if (double.TryParse(onestyletarget.BorderTopLeftRadius, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderTopRightRadius, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderBottomRightRadius, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                if (double.TryParse(onestyletarget.BorderBottomLeftRadius, out x))
                    borderline += x + @"px ";
                else
                    borderline += @"0px ";
                borderline += @";";
                result.AppendLine(borderline);
            }
            
            // An empty or "default" Shadow writes nothing. "none" clears box shadows, the three
            // other known values add one in shadowcol, and any other value writes nothing.
            if (!string.IsNullOrEmpty(onestyletarget.Shadow) && onestyletarget.Shadow != "default")
            {
                switch (onestyletarget.Shadow)
                {
                    //using the alpha-channel on the hardcoded shadowcol gives best shadow results both for box-black/dark- and white/light backgrounds
                    case "none": result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:unset;"); break;
                    case "blurry": result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:0px 4px 8px " + shadowcol + ";"); break;
                    case "strict": result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:2px 2px " + shadowcol + ";"); break;
                    case "glow": result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:0px 0px 8px " + shadowcol + ";"); break;
                }
            }
        }
        if (useFontInfo)
        {
            // The family is written as given. It is registered for an @font-face rule only when
            // the target also names a file in the fonts folder, and only the first such target per
            // family is kept.
            if (!string.IsNullOrEmpty(onestyletarget.FontFamily))
            {
                result.AppendLine(@"font-family: " + @onestyletarget.FontFamily + @";");
                if (!string.IsNullOrEmpty(onestyletarget.FileNameInFontsDir))
                    if (!fontFaces.ContainsKey(onestyletarget.FontFamily))
                        fontFaces.Add(onestyletarget.FontFamily, onestyletarget);
            }

            if (!string.IsNullOrEmpty(onestyletarget.FontSize))
            {
                // FontSize is treated as a bare number and gets a px suffix.
                result.AppendLine(@"font-size: " + @onestyletarget.FontSize + @"px;");  //this will be used by M3 ruler. useFontInfo==true means M3 panel=label|control
            }
            // The font colour follows the same byte-alpha rule as the background.
            if (onestyletarget.ColorFont != null && byte.TryParse(onestyletarget.ColorFont.A, out _))
            {
                //it is a string "64" and should be converted to 64/255= 0.25 
                result.AppendLine(@" color: rgba(" + @onestyletarget.ColorFont.R + @"," + @onestyletarget.ColorFont.G + @"," + @onestyletarget.ColorFont.B + @"," + Math.Round(byte.Parse(@onestyletarget.ColorFont.A) / 255d, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + @");");
            }
            // Both decorations can apply at once, giving "line-through underline ".
            string textdecoration = "";
            if (onestyletarget.Strikethrough)
                textdecoration += "line-through ";
            if (onestyletarget.Underline)
                textdecoration += "underline ";
            if (!string.IsNullOrEmpty(textdecoration))
            {
                result.AppendLine(@" text-decoration: " + textdecoration + @";");
            }

            // Text shadows use the same Shadow names as the box shadows and also take their colour
            // from shadowcol.
            if (!string.IsNullOrEmpty(onestyletarget.Shadow) && onestyletarget.Shadow != "default")
            {
                //using 3px for blur and glow
                switch (onestyletarget.Shadow)
                {
                    case "none": result.AppendLine("text-shadow:unset;"); break;
                    case "blurry": result.AppendLine("text-shadow:2px 2px 3px " + shadowcol + ";"); break;
                    case "strict": result.AppendLine("text-shadow:2px 2px " + shadowcol + ";"); break;
                    case "glow": result.AppendLine("text-shadow:0px 0px 3px " + shadowcol + ";"); break;
                }
            }
        }

        if (useFontInfo)
        {
            // Alignment, weight and style are always written when useFontInfo is set, even at
            // their defaults. Only the exact, case-sensitive values "Center", "Right", "Middle"
            // and "Bottom" change the defaults left and text-top.
            string halign = @"left";
            if (@onestyletarget.AlignHorizontal == @"Center"){
                halign = @"center";
            }
            if (@onestyletarget.AlignHorizontal == @"Right"){
                halign = @"right";
            }
            var valign = @"text-top"; //M3 uses this when rendering grid
            if (@onestyletarget.AlignVertical == @"Middle"){
                valign = @"middle";
            }
            if (@onestyletarget.AlignVertical == @"Bottom"){
                valign = @"text-bottom";
            }
            result.AppendLine(@" text-align: " + halign + @";");
            result.AppendLine(@" vertical-align: " + valign + @";");
            var bold = @"normal";
            if (@onestyletarget.Bold){
                bold = @"bold";
            }
            result.AppendLine(@" font-weight: " + bold + @";");
            var italic = @"normal";
            if (@onestyletarget.Italic){
                italic = @"italic";
            }
            result.AppendLine(@" font-style: " + italic + @";");
        }


        // Margin and padding follow the border-width rule: they are written only if some side is
        // set, in top, right, bottom, left order, with unparsable sides as 0px.
        if (!string.IsNullOrEmpty(@onestyletarget.MarginBottom + @onestyletarget.MarginTop + @onestyletarget.MarginLeft + @onestyletarget.MarginRight))
        {
            var line = @"";
            if (double.TryParse(@onestyletarget.MarginTop, out var ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.MarginRight, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.MarginBottom, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.MarginLeft, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            result.AppendLine(@" margin: " + line + @";");
        }

        if (!string.IsNullOrEmpty(@onestyletarget.PaddingBottom + @onestyletarget.PaddingTop + @onestyletarget.PaddingLeft + @onestyletarget.PaddingRight))
        {
            var line = @"";
            if (double.TryParse(@onestyletarget.PaddingTop, out var ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.PaddingRight, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.PaddingBottom, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            if (double.TryParse(@onestyletarget.PaddingLeft, out ret))
                line += ret + @"px ";
            else
                line += @"0px ";
            result.AppendLine(@" padding: " + line + @";");
        }
        // If either height limit is set, both are written, an unparsable one as unset, and height
        // is set to unset. Example: HeightMax "40" with HeightMin empty gives max-height 40px,
        // min-height unset and height unset.
        if (!string.IsNullOrEmpty(@onestyletarget.HeightMax + @onestyletarget.HeightMin))
        {
            if (double.TryParse(@onestyletarget.HeightMax, out var ret))
                result.AppendLine(@" max-height: " + ret + @"px;");
            else
                result.AppendLine(@" max-height: unset;");
            if (double.TryParse(@onestyletarget.HeightMin, out ret))
                result.AppendLine(@" min-height: " + ret + @"px;");
            else
                result.AppendLine(@" min-height: unset;");
            result.AppendLine(@" height: unset;");
        }
        // Width limits follow the same rule as the heights.
        if (!string.IsNullOrEmpty(@onestyletarget.WidthMax + @onestyletarget.WidthMin))
        {
            if (double.TryParse(@onestyletarget.WidthMax, out var ret))
                result.AppendLine(@" max-width: " + ret + @"px;");
            else
                result.AppendLine(@" max-width: unset;");
            if (double.TryParse(@onestyletarget.WidthMin, out ret))
                result.AppendLine(@" min-width: " + ret + @"px;");
            else
                result.AppendLine(@" min-width: unset;");
            result.AppendLine(@" width: unset;");
        }
    }
}
