/*
 * Turns the style definitions and theme colors held by an ActionsRuntime into a WPF
 * ResourceDictionary of keyed Styles and brushes. GenerateResourceDictionaryFromStylesInModel
 * walks each style definition and each of its named targets. For each recognized target name it
 * calls DoOneStyleInModel one or more times with a resource key, the family of properties to set
 * and the Style's target type. DoOneStyleInModel creates the Style, stores it under the key and
 * then turns the target's string, flag and color fields into setters. Theme colors are added after
 * all styles, as a brush and a Grid style under fixed keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.Actions.Runtime;
using Eco.ViewModel.WPF;

namespace Eco.WPF
{
    public static class StylesInModelWPF
    {
        /// <summary>
        /// Returns an empty dictionary when ar or its style dictionary is null. Each key is the
        /// definition name plus a fixed suffix: a definition "dark" with target "componentlabel"
        /// gives "dark.componentlabel.stylesinmodel". ResourceDictionary.Add throws on a key that
        /// is already present, so two definitions that produce the same prefix cannot both be
        /// added.
        /// </summary>
        public static ResourceDictionary GenerateResourceDictionaryFromStylesInModel(ActionsRuntime ar, FrameworkElement parentToLookForDefaultStylesInToExtend)
        {
            ResourceDictionary rv = new ResourceDictionary();


            if (ar == null || ar.StyleDefinitionRuntimeDictionary == null)
                return rv;

            foreach (var sd in ar.StyleDefinitionRuntimeDictionary.Values)
            {
                string styledefinitionprefix = sd.Name;
                // "default" gets an empty prefix, so its keys begin with the dot, such as
                // ".componentlabel.stylesinmodel".
                if (sd.Name == "default")
                    styledefinitionprefix = "";

                foreach (var sc in sd.StyleTargetRuntimeDictionary.Values)
                {
                    // Target names not matched by this chain add nothing. "component" yields three
                    // styles: one for the Border around a component, and Control-property styles
                    // for GroupBox and ListView content.
                    if (sc.Name == "component")
                    {
                        // The first type argument chooses which property family gets setters. The
                        // second is the Style's TargetType and the type whose "."-prefixed default
                        // style is extended.
                        DoOneStyleInModel(styledefinitionprefix + ".component.stylesinmodel", sc, rv, typeof(Border), typeof(Border), parentToLookForDefaultStylesInToExtend);
                        // Setters use Control properties, while the Style targets GroupBox so it
                        // can be based on a ".GroupBox" resource.
                        DoOneStyleInModel(styledefinitionprefix + ".GroupBox.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(GroupBox), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".ListView.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(ListView), parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "componentlabel")
                    {
                        DoOneStyleInModel(styledefinitionprefix + ".componentlabel.stylesinmodel", sc, rv, typeof(TextBlock), typeof(TextBlock), parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "componentcontent")
                    {
                        // Each content control gets its own key and TargetType, but all six styles
                        // receive the same Control-property setters from this one target.
                        DoOneStyleInModel(styledefinitionprefix + ".TextBox.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(TextBox), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".TextBlock.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(TextBlock), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".ComboBox.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(ComboBox), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".DatePicker.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(DatePicker), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".CheckBox.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(CheckBox), parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".Button.componentcontent.stylesinmodel", sc, rv, typeof(Control), typeof(Button), parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "gridheader")
                    {
                        // Header styles target DataGridColumnHeader and can extend a
                        // ".DataGridColumnHeader" resource.
                        DoOneStyleInModel(styledefinitionprefix + ".gridheader.stylesinmodel", sc, rv, typeof(Control), typeof(System.Windows.Controls.Primitives.DataGridColumnHeader), parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "gridcell")
                    {
                        // The Style targets Control itself, so the only base style it can pick up
                        // is ".Control".
                        DoOneStyleInModel(styledefinitionprefix + ".gridcell.stylesinmodel", sc, rv, typeof(Control), typeof(Control), parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "gridcellcontent")
                    {
                        // A null second type makes the Style target targettype directly and never
                        // be based on another style.
                        DoOneStyleInModel(styledefinitionprefix + ".gridelement.textblock.stylesinmodel", sc, rv, typeof(TextBlock), null, parentToLookForDefaultStylesInToExtend);
                        DoOneStyleInModel(styledefinitionprefix + ".gridelement.checkbox.stylesinmodel", sc, rv, typeof(CheckBox), null, parentToLookForDefaultStylesInToExtend);
                    }
                    else
                    if (sc.Name == "placingcontainer")
                    {
                        DoOneStyleInModel(styledefinitionprefix + ".placingcontainer.stylesinmodel", sc, rv, typeof(Border), typeof(Border), parentToLookForDefaultStylesInToExtend);
                    }
                }
            }

            // Theme colors are handled after every style has been added, and only when the runtime
            // supplies a color dictionary.
            if (ar.StyleDefinitionRuntimeThemeColorDictionary != null)
            {
                foreach (var r in ar.StyleDefinitionRuntimeThemeColorDictionary)
                {
                    // Entries with R, G and B all zero are skipped whatever their alpha, so these
                    // keys are then absent from the dictionary.
                    if (r.Value.R == 0 && r.Value.G == 0 && r.Value.B == 0)
                    {
                        continue;
                    }
                    if (r.Key == "--base-bg-color")
                    {
                        // The alpha channel of the entry is kept in the brush.
                        System.Windows.Media.SolidColorBrush scb = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(r.Value.A, r.Value.R, r.Value.G, r.Value.B));
                        rv.Add("MainBackground", scb);
                    }
                    if (r.Key == "--sidebar-bg-color" )
                    {
                        // The sidebar color becomes a Grid style that sets Panel.Background,
                        // stored under the key "WECPOFCommandButtonGrid" rather than as a bare
                        // brush.
                        Style addsetterstylefortopgridinwecpof = new Style(typeof(Grid));
                        System.Windows.Media.SolidColorBrush scb = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(r.Value.A, r.Value.R, r.Value.G, r.Value.B));
                        addsetterstylefortopgridinwecpof.Setters.Add(new Setter(Panel.BackgroundProperty, scb));
                        rv.Add("WECPOFCommandButtonGrid", addsetterstylefortopgridinwecpof);
                    }
                    
                }
            }


            return rv;
        }

        /// <summary>
        /// v is the resource key. targettype selects the setters: Control, TextBlock or Border
        /// properties, plus margin for any FrameworkElement subclass. setinheritfromThisType, when
        /// not null, replaces targettype as the Style's TargetType.
        /// </summary>
        private static void DoOneStyleInModel(string v, StyleTargetRuntime onestyletarget, ResourceDictionary rd, Type targettype, Type setinheritfromThisType, FrameworkElement parentToLookForDefaultStylesInToExtend)
        {
            Style style;

            if (setinheritfromThisType != null && parentToLookForDefaultStylesInToExtend != null)
            {
                // The base style is looked up by "." plus the simple type name, such as
                // ".TextBox". TryFindResource searches up the element tree and the application
                // resources and returns null when nothing is found. In that case the Style has no
                // BasedOn.
                Style extendstylefromthistype = parentToLookForDefaultStylesInToExtend.TryFindResource("." + setinheritfromThisType.Name ) as Style;
                if(extendstylefromthistype != null)
                    style = new Style(setinheritfromThisType,  extendstylefromthistype );
                else
                    style = new Style(setinheritfromThisType );
            }
            else
            {
                if(setinheritfromThisType != null)
                    style = new Style(setinheritfromThisType);
                else
                    style = new Style(targettype);

            }

            // The Style is added before its setters are filled in. The dictionary holds the same
            // object, so the setters added below still appear in the stored entry.
            rd.Add(v, style);

            System.Windows.Media.SolidColorBrush colorFill = null;
            System.Windows.Media.SolidColorBrush colorFont = null;
            System.Windows.Media.SolidColorBrush colorStroke = null;
            System.Windows.Thickness newborder = new Thickness();
            bool hasnewborder = false;
            Thickness newmargin = new Thickness();
            Thickness newpadding = new Thickness();
            CornerRadius cornerRadius = new CornerRadius();
            bool hasmargin = false;
            bool haspadding = false;
            byte a;
            // Only alpha is checked with TryParse. R, G and B go through Byte.Parse, which throws
            // FormatException or OverflowException on a channel such as "x" or "256".
            if (onestyletarget.ColorFill != null && Byte.TryParse(onestyletarget.ColorFill.A, out a))
                colorFill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Byte.Parse(onestyletarget.ColorFill.A), Byte.Parse(onestyletarget.ColorFill.R), Byte.Parse(onestyletarget.ColorFill.G), Byte.Parse(onestyletarget.ColorFill.B)));
            if (onestyletarget.ColorStroke != null && Byte.TryParse(onestyletarget.ColorStroke.A, out a))
                colorStroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Byte.Parse(onestyletarget.ColorStroke.A), Byte.Parse(onestyletarget.ColorStroke.R), Byte.Parse(onestyletarget.ColorStroke.G), Byte.Parse(onestyletarget.ColorStroke.B)));
            if (onestyletarget.ColorFont != null && Byte.TryParse(onestyletarget.ColorFont.A, out a))
                colorFont = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Byte.Parse(onestyletarget.ColorFont.A), Byte.Parse(onestyletarget.ColorFont.R), Byte.Parse(onestyletarget.ColorFont.G), Byte.Parse(onestyletarget.ColorFont.B)));

            // The four strings are concatenated only to test whether any side is given, and null
            // parts concatenate as empty. Sides that fail to parse stay 0: Bottom "2" with the
            // other sides empty gives a thickness of 0 on left, top and right and 2 at the bottom.
            if (!String.IsNullOrEmpty(onestyletarget.BorderBottom + onestyletarget.BorderTop + onestyletarget.BorderLeft + onestyletarget.BorderRight))
            {
                hasnewborder = true;
                double wa ;
                if (Double.TryParse(onestyletarget.BorderBottom, out wa))
                    newborder.Bottom = wa;
                if (Double.TryParse(onestyletarget.BorderTop, out wa))
                    newborder.Top = wa;
                if (Double.TryParse(onestyletarget.BorderLeft, out wa))
                    newborder.Left = wa;
                if (Double.TryParse(onestyletarget.BorderRight, out wa))
                    newborder.Right = wa;

                // Corner radii are read only inside this block, so radii given without any border
                // width are ignored.
                if (Double.TryParse(onestyletarget.BorderTopLeftRadius, out wa))
                    cornerRadius.TopLeft = wa;
                if (Double.TryParse(onestyletarget.BorderTopRightRadius, out wa))
                    cornerRadius.TopRight = wa;
                if (Double.TryParse(onestyletarget.BorderBottomLeftRadius, out wa))
                    cornerRadius.BottomLeft = wa;
                if (Double.TryParse(onestyletarget.BorderBottomRightRadius, out wa))
                    cornerRadius.BottomRight = wa;
            }
            // Margin follows the same rule: setting any one side turns hasmargin on, and
            // unparseable sides stay 0.
            if (!String.IsNullOrEmpty(onestyletarget.MarginBottom + onestyletarget.MarginTop + onestyletarget.MarginLeft + onestyletarget.MarginRight))
            {
                hasmargin = true;
                double wa;
                if (Double.TryParse(onestyletarget.MarginBottom, out wa))
                    newmargin.Bottom = wa;
                if (Double.TryParse(onestyletarget.MarginTop, out wa))
                    newmargin.Top = wa;
                if (Double.TryParse(onestyletarget.MarginLeft, out wa))
                    newmargin.Left = wa;
                if (Double.TryParse(onestyletarget.MarginRight, out wa))
                    newmargin.Right = wa;
            }
            // Padding is parsed the same way; haspadding decides later whether a Padding setter is
            // added at all.
            if (!String.IsNullOrEmpty(onestyletarget.PaddingBottom + onestyletarget.PaddingTop + onestyletarget.PaddingLeft + onestyletarget.PaddingRight))
            {
                haspadding = true;
                double wa;
                if (Double.TryParse(onestyletarget.PaddingBottom, out wa))
                    newpadding.Bottom = wa;
                if (Double.TryParse(onestyletarget.PaddingTop, out wa))
                    newpadding.Top = wa;
                if (Double.TryParse(onestyletarget.PaddingLeft, out wa))
                    newpadding.Left = wa;
                if (Double.TryParse(onestyletarget.PaddingRight, out wa))
                    newpadding.Right = wa;
            }

            // Size limits are added straight to the style for every target type. A value that does
            // not parse adds no setter.
            if (!String.IsNullOrEmpty(onestyletarget.HeightMax + onestyletarget.HeightMin))
            {
                double wa;
                if (Double.TryParse(onestyletarget.HeightMax, out wa))
                    style.Setters.Add(new Setter(FrameworkElement.MaxHeightProperty , wa ));
                if (Double.TryParse(onestyletarget.HeightMin, out wa))
                    style.Setters.Add(new Setter(FrameworkElement.MinHeightProperty, wa));
            }
            if (!String.IsNullOrEmpty(onestyletarget.WidthMax + onestyletarget.WidthMin))
            {
                double wa;
                if (Double.TryParse(onestyletarget.WidthMax, out wa))
                    style.Setters.Add(new Setter(FrameworkElement.MaxWidthProperty, wa));
                if (Double.TryParse(onestyletarget.WidthMin, out wa))
                    style.Setters.Add(new Setter(FrameworkElement.MinWidthProperty, wa));
            }

            // Any horizontal value other than "Center" or "Right", including null, means Left.
            // Vertically, "Middle" maps to Center, "Bottom" to Bottom, and anything else to Top.
            HorizontalAlignment al = HorizontalAlignment.Left;
            if (onestyletarget.AlignHorizontal == "Center")
                al = HorizontalAlignment.Center;
            if (onestyletarget.AlignHorizontal == "Right")
                al = HorizontalAlignment.Right;

            VerticalAlignment alv = VerticalAlignment.Top;
            if (onestyletarget.AlignVertical == "Middle")
                alv = VerticalAlignment.Center;
            if (onestyletarget.AlignVertical == "Bottom")
                alv = VerticalAlignment.Bottom;

            // Decorations are used only in the TextBlock branch, and only when at least one flag
            // is set.
            TextDecorationCollection tdc = new TextDecorationCollection();
            if(onestyletarget.Strikethrough)
                tdc.Add(TextDecorations.Strikethrough);
            if (onestyletarget.Underline)
                tdc.Add(TextDecorations.Underline);

            // For controls, the model's alignment applies to the content, while the control itself
            // is always stretched to fill its slot. These four setters are added even when the
            // model gives no alignment.
            if (targettype == typeof(Control))
            {
                if (colorFill != null)
                    style.Setters.Add(new Setter(Control.BackgroundProperty, colorFill));
                if (colorStroke != null)
                    style.Setters.Add(new Setter(Control.BorderBrushProperty, colorStroke));
                if (colorFont != null)
                    style.Setters.Add(new Setter(Control.ForegroundProperty, colorFont));
                if (hasnewborder)
                    style.Setters.Add(new Setter(Control.BorderThicknessProperty, newborder));
                style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, al));
                style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, alv));
                style.Setters.Add(new Setter(Control.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
                style.Setters.Add(new Setter(Control.VerticalAlignmentProperty, VerticalAlignment.Stretch));
                if (haspadding)
                    style.Setters.Add(new Setter(Control.PaddingProperty, newpadding));
            }
            else
                if (targettype == typeof(TextBlock))
            {
                // For a TextBlock the alignment moves the element itself, because it has no
                // content alignment. No border or stroke setters are added.
                if (colorFill != null)
                    style.Setters.Add(new Setter(TextBlock.BackgroundProperty, colorFill));
                if (colorFont != null)
                    style.Setters.Add(new Setter(TextBlock.ForegroundProperty, colorFont));
                if (tdc.Count > 0)
                    style.Setters.Add(new Setter(TextBlock.TextDecorationsProperty, tdc ));
                style.Setters.Add(new Setter(TextBlock.HorizontalAlignmentProperty,al));
                style.Setters.Add(new Setter(TextBlock.VerticalAlignmentProperty, alv));
                if (haspadding)
                    style.Setters.Add(new Setter(TextBlock.PaddingProperty, newpadding));
            }
            else
                    if (targettype == typeof(Border))
            {
                // The corner radius goes out only together with border widths, so a parsed radius
                // still needs a border value to take effect.
                if (colorFill != null)
                    style.Setters.Add(new Setter(Border.BackgroundProperty, colorFill));
                if (colorStroke != null)
                    style.Setters.Add(new Setter(Border.BorderBrushProperty, colorStroke));
                if (hasnewborder)
                {
                    style.Setters.Add(new Setter(Border.BorderThicknessProperty, newborder));
                    style.Setters.Add(new Setter(Border.CornerRadiusProperty, cornerRadius));
                }
                if (haspadding)
                    style.Setters.Add(new Setter(Border.PaddingProperty, newpadding));
            }

            // IsSubclassOf is false for FrameworkElement itself. Control, TextBlock and Border all
            // derive from it, so margin reaches every target type passed in by the generator.
            if (targettype.IsSubclassOf(typeof(FrameworkElement)))
            {
                if (hasmargin)
                    style.Setters.Add(new Setter(FrameworkElement.MarginProperty, newmargin));
            }

            // Font settings apply only when a family name is given. Size, weight and italic
            // without a family are ignored.
            if (!String.IsNullOrEmpty(onestyletarget.FontFamily))
            {
                string ffurl = onestyletarget.FontFamily;
                // With a font file, the family string becomes a path, then "#", then the family
                // name. WPF uses this FontFamily syntax to pick a named family out of a font file.
                if(!String.IsNullOrEmpty(onestyletarget.FileNameInFontsDir))
                   ffurl = ViewModelWPFUserControl.RootFolderForStaticImages + @"\Fonts\" + onestyletarget.FileNameInFontsDir + "#"+ onestyletarget.FontFamily;
                System.Windows.Media.FontFamily newfontfamily = new System.Windows.Media.FontFamily(ffurl);
                double newfontsize = 0;
                // A failed or empty parse leaves the size at 0, and size setters are added only
                // for positive values.
                Double.TryParse(onestyletarget.FontSize,out newfontsize);
                FontWeight newfontweight = FontWeights.Normal;
                if(onestyletarget.Bold)
                    newfontweight = FontWeights.Bold;
                FontStyle newfontstyle = FontStyles.Normal;
                if(onestyletarget.Italic)
                    newfontstyle = FontStyles.Italic;

                // Border targets receive no font setters; only the Control and TextBlock branches
                // set fonts.
                if (targettype == typeof(Control))
                {
                    style.Setters.Add(new Setter(Control.FontFamilyProperty, newfontfamily));
                    if( newfontsize > 0)
                        style.Setters.Add(new Setter(Control.FontSizeProperty, newfontsize));
                    style.Setters.Add(new Setter(Control.FontWeightProperty, newfontweight));
                    style.Setters.Add(new Setter(Control.FontStyleProperty, newfontstyle));
                    style.Setters.Add(new Setter(Control.FontStyleProperty, newfontstyle));
                }
                else
                    if (targettype == typeof(TextBlock))
                {
                    // The weight and style setters are always added here, so a TextBlock that
                    // names a family is reset to Normal unless Bold or Italic is set.
                    style.Setters.Add(new Setter(TextBlock.FontFamilyProperty, newfontfamily));
                    if( newfontsize > 0 )
                        style.Setters.Add(new Setter(TextBlock.FontSizeProperty, newfontsize));
                    style.Setters.Add(new Setter(TextBlock.FontWeightProperty, newfontweight));
                    style.Setters.Add(new Setter(TextBlock.FontStyleProperty, newfontstyle ));
                }

            }

        }
    }
}
