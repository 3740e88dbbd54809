/*
 * Builds one CSS text for an EcoSpace from the style definitions in its ActionsRuntime, optionally
 * followed by CSS taken from a theme object that the model has picked. GetForEs checks the type
 * system for theme support once. It then compares static fields (the cached CSS, the space
 * checksum, the styles update time and the last theme name) to decide whether to return the cached
 * text or rebuild it under a lock on the runtime. BuildCSS writes fixed keyframes, one rule block
 * per style target, collected @font-face rules, :root variables and fast-track CSS.
 * DoOneStyleInModel fills each block with declarations. ReEvaluateNextTime resets the state so the
 * next call detects theme support again and rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.MVC;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;

namespace Eco.MVC
{
    public class StylesInModelCssGenerator
    {
        /// <summary>
        /// CreationChecksum of the EcoSpace the cached CSS was built for. It starts as null, which
        /// sends the first call through the theme lookup. ReEvaluateNextTime sets it to "-1", so
        /// the checksum comparisons fail unless a space reports that same value.
        /// </summary>
        static string _cssgeneratedforCS;
        /// <summary>
        /// The CSS from the last build. A rebuild replaces it with a new builder; nothing is
        /// appended to it afterwards.
        /// </summary>
        static StringBuilder _css;
        /// <summary>
        /// The runtime's StylesLastUpdateTime at the last build. A different value means the style
        /// definitions were changed after that build.
        /// </summary>
        static DateTime _stylesLastUpdateTime;
        /// <summary>
        /// Only resets state. The next GetForEs runs theme detection again and misses the cache,
        /// because the stored checksum no longer matches.
        /// </summary>
        public static void ReEvaluateNextTime()
        {
            _seenforthefirsttime = true;
            _cssgeneratedforCS = "-1";
        }
        /// <summary>
        /// Stays true until the first GetForEs has looked for theme support in the type system.
        /// </summary>
        static bool _seenforthefirsttime = true;
        /// <summary>
        /// Name of the picked theme at the last build. While it is empty, the fast-path return
        /// below is never taken.
        /// </summary>
        static string _lastKnownThemeDataName = "";
        /// <summary>
        /// Set to true only when both model checks below succeed. Nothing in this class sets it
        /// back to false.
        /// </summary>
        static bool _hasThemeDataInModel;
        /// <summary>
        /// Returns the CSS for the space. The fast path may return the cached text before any lock
        /// is taken. Otherwise the code locks the ActionsRuntime, checks all cache keys again, and
        /// rebuilds if they still differ. The result is "{}" when the space has no ActionsRuntime.
        /// </summary>
        public static string GetForEs(EcoSpace es)
        {
            // Detection runs once per process, or once after each ReEvaluateNextTime. Later calls
            // rely on the stored _hasThemeDataInModel.
            if (_seenforthefirsttime)
            {
                _seenforthefirsttime = false;
                //See if this type even exists, we can not have themedata in model if not
                IClass cl =
                es.TypeSystem.AllClasses.GetItemByName("ThemeData");
                if (cl != null)
                {
                    IClass sysclass = es.TypeSystem.AllClasses.GetItemByName("SysSingleton");
                    if (sysclass != null)
                    {
                        // look for "PickedThemeData" in the sysclass - it must be an associationend
                        IStructuralFeature PickedThemeData = ((IFeaturedType)sysclass).AllStructuralFeatures.GetItemByName("PickedThemeData");
                        IStructuralFeature themedataDerivedCSS = ((IFeaturedType)cl).AllStructuralFeatures.GetItemByName("DerivedCSS");
                        // Both shapes are required, because the OCL expression below navigates
                        // SysSingleton.PickedThemeData and the code then reads that object's
                        // DerivedCSS property.
                        if (PickedThemeData is IAssociationEnd && themedataDerivedCSS is IAttribute)
                        {
                            _hasThemeDataInModel = true;
                        }
                    }
                }
            }

            IObject themedata = null;
            // The picked theme data in the model may add its own CSS:
            string derivedCSSInModel = "";
            string thenameinmodel=""; // use this to detect switches.
            // _css is made non-null here, so the later ToString calls on it cannot hit a null
            // builder.
            if (_css == null)
                _css = new StringBuilder();

            // Fast path. When the checksum matches, the picked theme has the same name as before
            // and the styles have not changed, the cached CSS is returned without rebuilding.
            // DerivedCSS is only read when the theme name or the styles have changed.
            if ( (_css != null && es.CreationChecksum == _cssgeneratedforCS) || _cssgeneratedforCS == null)
            { 
                // A missing runtime counts as "styles unchanged" here. The lookup after this block
                // returns "{}" in that case.
                ActionsRuntime quickAr = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
                bool stylesUnchanged = quickAr == null || quickAr.StylesLastUpdateTime == _stylesLastUpdateTime;
                if (_hasThemeDataInModel)
                {
                    try
                    {
                        // Evaluates the picked theme through the OCL service. Any exception is
                        // caught and ignored, so a failure leaves whatever values were read before
                        // it and the method carries on.
                        themedata = es.GetOclService().Evaluate("SysSingleton.oclsingleton.PickedThemeData") as IObject;
                        if (themedata != null)
                            if (!themedata.IsNull())
                            {
                                thenameinmodel = themedata.Properties["Name"].GetValue<string>();
                                // DerivedCSS is read only when the theme name differs from the
                                // last build or the styles have changed. Otherwise
                                // derivedCSSInModel stays empty and the return just below is
                                // taken.
                                if (thenameinmodel != _lastKnownThemeDataName || !stylesUnchanged)
                                    derivedCSSInModel = themedata.Properties["DerivedCSS"].GetValue<string>();
                            }

                    }
                    catch
                    {
                    }
                }
                // Example: the last build used theme "Dark", the model still picks "Dark" and the
                // styles time is unchanged, so the cached text is returned without locking. When
                // no theme is picked, the name is empty and this return is skipped.
                if (!string.IsNullOrEmpty(_lastKnownThemeDataName) && _lastKnownThemeDataName == thenameinmodel && stylesUnchanged)
                    return _css.ToString();
            }

            // Fetched again because the fast path may have been skipped. With no runtime, "{}" is
            // returned and nothing is cached.
            ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
            if (ar == null) return "{}";
            // Locking the runtime makes rebuilds for the same runtime happen one at a time. A
            // thread that waited here finds the rebuild done by the thread before it through the
            // recheck that follows.
            lock (ar)
            {
                // All four keys must match: space checksum, styles time and theme name, with a
                // cached builder present.
                if(_css!=null && es.CreationChecksum == _cssgeneratedforCS && ar.StylesLastUpdateTime == _stylesLastUpdateTime && _lastKnownThemeDataName == thenameinmodel)
                    return _css.ToString();
                // The new CSS is built in a fresh builder. Callers that read _css without the lock
                // keep seeing the previous text until the assignment below.
                var result = new StringBuilder();
                // Recorded from the runtime at the start of the build, so the stored time is the
                // one that was current when these styles were read.
                _stylesLastUpdateTime = ar.StylesLastUpdateTime;

                // BuildCSS returns at once if the runtime has no style dictionary. The result is
                // then empty, or holds only the theme CSS, and it is cached like any other result.
                BuildCSS(ar, result);

                //Custom CSS from model...
                if (!string.IsNullOrEmpty(derivedCSSInModel))
                    result.AppendLine(derivedCSSInModel);

                // The theme name, CSS and checksum are stored together, so the next call compares
                // against the state of this build.
                _lastKnownThemeDataName = thenameinmodel;
                _css = result;
                _cssgeneratedforCS = es.CreationChecksum;
                return _css.ToString();
            };
        }

        /// <summary>
        /// Builds the CSS for the styles defined in the model.
        /// </summary>
        /// <param name="ar"></param>
        /// <param name="result"></param>
        private static void BuildCSS(ActionsRuntime ar, StringBuilder result)
        {
            // With no style dictionary, nothing at all is written: no keyframes, no :root block
            // and no fast-track CSS.
            if (ar == null || ar.StyleDefinitionRuntimeDictionary == null) return;
            // These keyframe names are written on every build, so an Animation value on a style
            // target can refer to them by name.
            result.AppendLine("@keyframes animateLeftToRight {");
            result.AppendLine("  from { transform: translateX(-100%); }");
            result.AppendLine("  to { transform: translateX(0%); }");
            result.AppendLine("}");
            result.AppendLine("@keyframes animateRightToLeft {");
            result.AppendLine("  from { transform: translateX(100%);  }");
            result.AppendLine("  to { transform: translateX(0%);  }");
            result.AppendLine("}");
            result.AppendLine("@keyframes animateTopToBottom {");
            result.AppendLine("  from { transform: translateY(-100%);  }");
            result.AppendLine("  to { transform: translateY(0%);  }");
            result.AppendLine("}");
            result.AppendLine("@keyframes animateBottomToTop {");
            result.AppendLine("  from { transform: translateY(100%);  }");
            result.AppendLine("  to { transform: translateY(0%);  }");
            result.AppendLine("}");
            result.AppendLine("@keyframes animateVisible {");
            result.AppendLine("  from { opacity:0;  }");
            result.AppendLine("  to { opacity:1;  }");
            result.AppendLine("}");
            result.AppendLine("@keyframes animateInVisible {");
            result.AppendLine("  from { opacity:1;  }");
            result.AppendLine("  to { opacity:0;  }");
            result.AppendLine("}");
            // Collects one target per font family across all styles. The first target seen for a
            // family wins, and its @font-face rule is written after every rule block.
            Dictionary<string, StyleTargetRuntime> fontFaces = new Dictionary<string, StyleTargetRuntime>();
            // Each style's Name is used as a CSS class. Each target's Name chooses which selectors
            // receive its declarations. A target with any other name writes nothing.
            foreach (var style in ar.StyleDefinitionRuntimeDictionary.Values)
            {
                string styleclass = style.Name;
                foreach (var onestyletarget in style.StyleTargetRuntimeDictionary.Values)
                {
                    // Two blocks are written. The first covers the component element itself,
                    // unless it sits inside a grid row div or contains an image. The second covers
                    // images in the component that carry the same class. Both get border settings
                    // but no font settings.
                    if (onestyletarget.Name == "component")
                    {
                        result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *):not(:has(img)){");
                        DoOneStyleInModel(styleclass, onestyletarget, result, false, true, fontFaces);
                        result.AppendLine("}");

                         result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *) img." + styleclass + @"{");

                       DoOneStyleInModel(styleclass, onestyletarget, result, false, true, fontFaces);
                        result.AppendLine("}");
                    }
                    else
                    if (onestyletarget.Name == "placingcontainer")
                    { 
                        // A placing container gets border, shadow, size and spacing settings, but
                        // no font settings.
                        result.AppendLine(@".tk-placingcontainer." + styleclass + @"{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, false, true, fontFaces);
                        result.AppendLine("}");
                    }
                    else
                    if (onestyletarget.Name == "componentlabel")
                    {
                        // The same label declarations go to six selectors: labels, button text,
                        // group box headings, data table labels, checkbox labels and native
                        // buttons directly inside a component. Fonts are used; borders are not.
                        result.AppendLine(@".tk-label." + styleclass + @" {");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");


                        result.AppendLine(@".tk-button__native." + styleclass + @" .tk-button__text {");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                        result.AppendLine(@".tk-groupbox." + styleclass + @" > .panel-heading{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                        result.AppendLine(@".tk-data-table." + styleclass + @" > .tk-data-table__label{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                        result.AppendLine(@".tk-checkbox." + styleclass + @" > .tk-checkbox__label{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                        result.AppendLine(@".tk-component." + styleclass + @" > .tk-button__native{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                    }
                    else
                     if (onestyletarget.Name == "componentcontent")
                    {
                        // Inputs, selects and static text inside the component get font settings.
                        // Native buttons get border settings instead.
                        result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *) input." + styleclass + @"{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");
                        result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *) .tk-select__native." + styleclass + @"{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");

                        result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *) .tk-button__native." + styleclass + @"{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, false, true, fontFaces);
                        result.AppendLine("}");
                        result.AppendLine(@".tk-component." + styleclass + @":not(.isgridrowdiv *) .tk-static-text__native." + styleclass + @"{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");
                    }
                    else
                    if (onestyletarget.Name == "gridheader")
                    {
                        // Header cells of both table kinds get both font and border settings.
                        result.AppendLine(@".tk-data-table__header-cell." + styleclass + @", th.tk-quickgrid-cell." + styleclass + @"  {");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, true, fontFaces);
                        result.AppendLine("}");
                    }
                    else
                     if (onestyletarget.Name == "gridcell")
                    {
                        // The :has selector lets a quick-grid cell be styled by the class of the
                        // content inside its row div, while data-table cells carry the class
                        // themselves.
                        result.AppendLine(@".tk-quickgrid-cell:has(> .isgridrowdiv > ." + styleclass + @"), .tk-data-table__cell." + styleclass + @" {");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, true, fontFaces);
                        result.AppendLine("}");
                    }
                    else
                    if (onestyletarget.Name == "gridcellcontent")
                    {
                        // Divs in a cell get font and border settings. Inputs in a cell get font
                        // settings only.
                        result.AppendLine(@".tk-quickgrid-cell > .isgridrowdiv > ." + styleclass + @" div, .tk-data-table__cell." + styleclass + @" div{");
                        DoOneStyleInModel(styleclass, onestyletarget, result, true, true, fontFaces);
                        result.AppendLine("}");

                         result.AppendLine(@".tk-quickgrid-cell > .isgridrowdiv > ." + styleclass + @" input, .tk-data-table__cell ." + styleclass + @" input{");
                       DoOneStyleInModel(styleclass, onestyletarget, result, true, false, fontFaces);
                        result.AppendLine("}");
                    }
                }
            }

            // The font URL is relative to the stylesheet's own URL. Every font is declared as
            // TrueType, and "swap" shows fallback text until the font loads.
            foreach (var ff in fontFaces.Values)
            {
                result.AppendLine(@"@font-face {");
                result.AppendLine(@"  font-family: '" + ff.FontFamily + @"';");
                
                result.AppendLine(@"  font-display: swap;");

                result.AppendLine(@"  src: url('../fonts/" + ff.FileNameInFontsDir + @"') format('truetype');");
                result.AppendLine(@"}");
            }

            // Theme colors are written as bare "R, G, B" triplets, not rgb() values. Example: a
            // key K with 10, 20, 30 becomes "K: 10, 20, 30;". A color whose three channels are all
            // 0 is skipped.
            result.AppendLine(":root {");
            foreach (var kvp in ar.StyleDefinitionRuntimeThemeColorDictionary)
            {
                if (kvp.Value.R == 0 && kvp.Value.G == 0 && kvp.Value.B == 0)
                {
                    // ignore.
                }
                else
                    result.AppendLine(kvp.Key + ": " + kvp.Value.R + ", " + kvp.Value.G + ", " + kvp.Value.B + ";");
            }
            // A pixel measure is written only when it has a value, for example 12 becomes "12px".
            // A non-pixel measure is written only when its text is non-empty. Any other measure is
            // left out.
            foreach (var kvp in ar.StyleThemeMeasuresDictionary)
            {
                if (kvp.Value.IsPx && kvp.Value.ValuePx.HasValue)
                {
                    result.AppendLine( kvp.Value.Name + ": " + kvp.Value.ValuePx  + "px;");
                }
                else
                   if (!kvp.Value.IsPx && !String.IsNullOrEmpty(kvp.Value.ValueStr))
                {
                    result.AppendLine(kvp.Value.Name + ": " + kvp.Value.ValueStr + ";");
                }
            }
            result.AppendLine("}");

            // Added last, so by the CSS cascade it wins over the generated rules when selector
            // specificity is equal.
            if (!string.IsNullOrEmpty(ar.FastTrackCSS))
            {
                result.AppendLine(ar.FastTrackCSS);
            }
        }

        /// <summary>
        /// Writes the CSS declarations for one style target.
        /// </summary>
        /// <param name="onestyletarget"></param>
        /// <param name="result"></param>
        private static void DoOneStyleInModel(string v, StyleTargetRuntime onestyletarget, StringBuilder result, bool useFontInfo, bool useborder, Dictionary<string, StyleTargetRuntime> fontFaces)
        {

            // Uses a fixed one-second ease animation with the target's Animation value as the
            // name.
            if (!String.IsNullOrEmpty(onestyletarget.Animation))
            {
                result.AppendLine(" animation-name: " + onestyletarget.Animation + ";");
                result.AppendLine(" animation-duration: 1s;");
                result.AppendLine(" animation-timing-function: ease;");
            }


            // The alpha is held as text. It is parsed as a byte (0 to 255), scaled to 0–1 and
            // rounded to two places, using the invariant culture so the decimal point is always
            // '.'. Example: "128" gives 0.5019, which rounds to 0.5. If the alpha does not parse,
            // for example "256" or empty, no background is written.
            if (onestyletarget.ColorFill != null) {
                if (Byte.TryParse(onestyletarget.ColorFill.A, out byte b))
                    result.AppendLine(" background-color: rgba(" + onestyletarget.ColorFill.R + "," + onestyletarget.ColorFill.G + "," + onestyletarget.ColorFill.B + "," +
                                            Math.Round(Byte.Parse(onestyletarget.ColorFill.A)/255.0, 2).ToString(CultureInfo.InvariantCulture) +
                                            ");");
            }
            // This fallback color is used by the shadow rules below when there is no parsable
            // stroke color. Border-color and fill are written only from a parsable one.
            var strokecolor = "rgba(0, 0, 0, 0.12)";
            if (onestyletarget.ColorStroke != null) {
                if (Byte.TryParse(onestyletarget.ColorStroke.A, out byte b))
                {
                    strokecolor = "rgba(" + onestyletarget.ColorStroke.R + ", " + onestyletarget.ColorStroke.G + ", " + onestyletarget.ColorStroke.B + ", " +

                                           Math.Round(Byte.Parse(onestyletarget.ColorStroke.A) / 255.0, 2).ToString(CultureInfo.InvariantCulture) +
                                           ")";
                    result.AppendLine(" border-color:" + strokecolor + ";");
                    result.AppendLine(" fill:" + strokecolor + "; ");
                }
            }
            // Borders, radii and box shadows are written only when the caller asks for border
            // settings.
            if (useborder) { 
                // Joining the four strings gives a non-empty result if any side is set, since null
                // joins as empty. Each side that does not parse becomes 0px, in CSS order top,
                // right, bottom, left. Example: top "2" with the others empty gives "border-width:
                // 2px 0px 0px 0px ;". Parsing and formatting use the current culture.
                if (!string.IsNullOrEmpty(onestyletarget.BorderBottom +
                                    onestyletarget.BorderTop +
                                    onestyletarget.BorderLeft +
                                    onestyletarget.BorderRight
                                    ))
                {
                    var bor = "border-width: ";
                    if (Double.TryParse(onestyletarget.BorderTop, out double res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderRight, out res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderBottom, out res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderLeft, out res)) bor += res + "px ";
                    else bor += "0px ";
                    bor += ";";
                    result.AppendLine(bor);
                    result.AppendLine(@" border-style: solid;");
                }
                // The corner order is top-left, top-right, bottom-right, bottom-left, which is the
                // order the border-radius shorthand expects. A missing corner becomes 0px.
                if (!string.IsNullOrEmpty(onestyletarget.BorderTopLeftRadius +
                                            onestyletarget.BorderTopRightRadius +
                                            onestyletarget.BorderBottomRightRadius +
                                            onestyletarget.BorderBottomLeftRadius
                                            ))
                {
                    var bor = "border-radius: ";
                    if (Double.TryParse(onestyletarget.BorderTopLeftRadius, out double res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderTopRightRadius, out res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderBottomRightRadius, out res)) bor += res + "px ";
                    else bor += "0px ";
                    if (Double.TryParse(onestyletarget.BorderBottomLeftRadius, out res)) bor += res + "px ";
                    else bor += "0px ";
                    bor += ";";
                    result.AppendLine(bor);
                }

                // An empty or "default" shadow leaves box-shadow as it is. An unrecognised value
                // writes nothing. Each known value clears the -webkit- prefixed property and
                // colors the shadow with strokecolor.
                if (!String.IsNullOrEmpty(onestyletarget.Shadow) && onestyletarget.Shadow != "default")
                {
                    switch (onestyletarget.Shadow)
                    {
                        case "none":
                            result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:unset;");
                            break;
                        case "blurry":
                            result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:0px 4px 8px " + strokecolor + ";");
                            break;
                        case "strict":
                            result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:2px 2px " + strokecolor + ";");
                            break;
                        case "glow":
                            result.AppendLine("-webkit-box-shadow:unset;\r\nbox-shadow:0px 0px 8px " + strokecolor + ";");
                            break;
                    }
                }
            }

            // A font-family with a file name in the fonts directory is also registered for
            // @font-face. Only the first target of each family is kept.
            if (useFontInfo)
            {
                if (!String.IsNullOrEmpty(onestyletarget.FontFamily))
                {
                    result.AppendLine("font-family: " + onestyletarget.FontFamily + ";");
                    if (!String.IsNullOrEmpty(onestyletarget.FileNameInFontsDir))
                        if (!fontFaces.ContainsKey(onestyletarget.FontFamily))
                            fontFaces.Add(onestyletarget.FontFamily, onestyletarget);
                }

                // FontSize is added as-is with "px" after it; it is not parsed, so it must already
                // be a bare number.
                if (!String.IsNullOrEmpty(onestyletarget.FontSize))
                {
                    result.AppendLine(@"font-size: "+ onestyletarget.FontSize+"px;");
                }
            }
            if (useFontInfo)
            {
                // Uses the same alpha conversion as the fill color. An unparsable alpha leaves out
                // the color declaration.
                if (onestyletarget.ColorFont != null) {
                    if (Byte.TryParse(onestyletarget.ColorFont.A, out byte b))
                        result.AppendLine(@" color: rgba(" + onestyletarget.ColorFont.R + "," + onestyletarget.ColorFont.G + "," + onestyletarget.ColorFont.B + "," +

                                            Math.Round(Byte.Parse(onestyletarget.ColorFont.A) / 255.0, 2).ToString(CultureInfo.InvariantCulture) +
                                            ");");
                }
                // The decoration flags are combined. With both set, the value is "line-through
                // underline ".
                string deco = "";
                if (onestyletarget.Strikethrough) deco += "line-through ";
                if (onestyletarget.Underline) deco += "underline ";
                if (!string.IsNullOrEmpty(deco))
                {
                    result.AppendLine(@" text-decoration: " + deco + @";"); // line-through underline overline
                }

                // Uses the same Shadow key as the box shadow. A target that asks for both font and
                // border settings therefore gets both a box-shadow and a text-shadow.
                if (!string.IsNullOrEmpty(onestyletarget.Shadow) && onestyletarget.Shadow != "default")
                {
                    switch (onestyletarget.Shadow)
                    {
                        case "none":

                            result.AppendLine(@"text-shadow:unset;");
                            break;
                        case "blurry":
                            result.AppendLine(@"text-shadow:2px 2px 3px "+ strokecolor+";");
                        
                            break;
                        case "strict":
                            result.AppendLine(@"text-shadow:2px 2px "+ strokecolor+";");
                         
                            break;
                        case "glow":
                            result.AppendLine(@"text-shadow:0px 0px 3px "+strokecolor+";");                            
                            break;
                    }
                }
            }
            if(useFontInfo)
            {
                // These four declarations are always written when font settings are on. Unset
                // values fall back to left, text-top, normal weight and normal style, which
                // override inherited values. Example: "Center" becomes center; any value other
                // than Center or Right becomes left.
                string textalign = "left";
                if (onestyletarget.AlignHorizontal == "Center") textalign = "center";
                if (onestyletarget.AlignHorizontal == "Right") textalign = "right";

                string vertalign = "text-top";
                if (onestyletarget.AlignVertical == "Middle") vertalign = "middle";
                if (onestyletarget.AlignVertical == "Bottom") vertalign = "text-bottom";


                result.AppendLine(@" text-align: " + textalign + @";"); //center, justify, left, right
                result.AppendLine(@" vertical-align: " + vertalign + @";"); //*baseline, bottom, middle, sub, super, text-bottom, text-top

                string bold = "normal";
                if (onestyletarget.Bold) bold = "bold";
                result.AppendLine(@" font-weight: " + bold + @";"); //normal, bold

                string italic = "normal";
                if (onestyletarget.Italic) italic = "italic";
                result.AppendLine(@" font-style: " + italic + @";"); // normal, oblique, italic
            }
            // Margins follow the same rules as border widths: sides in top, right, bottom, left
            // order, and 0px for a side that does not parse.
            if (!string.IsNullOrEmpty(onestyletarget.MarginBottom +
                                        onestyletarget.MarginTop +
                                        onestyletarget.MarginLeft +
                                        onestyletarget.MarginRight
                                        ))
            {
                var marg = "";
                if (Double.TryParse(onestyletarget.MarginTop, out double res)) marg += res + "px ";
                else marg += "0px ";
                if (Double.TryParse(onestyletarget.MarginRight, out res)) marg += res + "px ";
                else marg += "0px ";
                if (Double.TryParse(onestyletarget.MarginBottom, out res)) marg += res + "px ";
                else marg += "0px ";
                if (Double.TryParse(onestyletarget.MarginLeft, out res)) marg += res + "px ";
                else marg += "0px ";


                result.AppendLine(" margin: " + marg + ";");
            }
            // Padding follows the same rules as margins, with 0px for any side that is empty or
            // does not parse.
            if (!string.IsNullOrEmpty(onestyletarget.PaddingBottom +
                                    onestyletarget.PaddingTop +
                                    onestyletarget.PaddingLeft +
                                    onestyletarget.PaddingRight
                                    ))
            {
                var padd = "";
                if (Double.TryParse(onestyletarget.PaddingTop, out double res)) padd += res + "px ";
                else padd += "0px ";
                if (Double.TryParse(onestyletarget.PaddingRight, out res)) padd += res + "px ";
                else padd += "0px ";
                if (Double.TryParse(onestyletarget.PaddingBottom, out res)) padd += res + "px ";
                else padd += "0px ";
                if (Double.TryParse(onestyletarget.PaddingLeft, out res)) padd += res + "px ";
                else padd += "0px ";


                result.AppendLine(" padding: " + padd + ";");
            }

            // If either limit is set, both are written, and a missing limit becomes unset. Height
            // is set to unset so the size comes from the content within those limits.
            if (!string.IsNullOrEmpty(onestyletarget.HeightMax + onestyletarget.HeightMin))
            {
                if (Double.TryParse(onestyletarget.HeightMax, out double res))
                    result.AppendLine(" max-height: " + res + "px;");
                else
                    result.AppendLine(" max-height: unset;");
                if (Double.TryParse(onestyletarget.HeightMin, out res))
                    result.AppendLine(" min-height: " + res + "px;");
                else
                    result.AppendLine(" min-height: unset;");
                result.AppendLine(" height: unset;"); 
            }
            // Width is handled like height: both limits are written when either is set, and width
            // becomes unset.
            if (!string.IsNullOrEmpty(onestyletarget.WidthMax + onestyletarget.WidthMin))
            {
                if (Double.TryParse(onestyletarget.WidthMax, out double res))
                    result.AppendLine(" max-width: " + res + "px;");
                else
                    result.AppendLine(" max-width: unset;");
                if (Double.TryParse(onestyletarget.WidthMin, out res))
                    result.AppendLine(" min-width: " + res + "px;");
                else
                    result.AppendLine(" min-width: unset;");
                result.AppendLine(" width: unset;");
            }
        }
    }
}
