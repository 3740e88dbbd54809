/*
 * Builds HtmlTags markup for view-model columns and classes: labels, text inputs and text areas,
 * checkboxes and switches, comboboxes, images, file downloads and uploads, action buttons, group
 * boxes and whole data grids. Each public RendererOf override gets a GridControl whose
 * RenderingReference is a ViewModelColumn, a ViewModelClass or an ActionRenderInfo. It creates
 * tags and appends them to the given parent tag, with BEM class names looked up in BEM_BlockName,
 * BEM_ElementName and BEM_ModifierName. Binding syntax is left to abstract members that a concrete
 * subclass supplies. Many paths branch on `this is AngularControlRenderer`, emitting ng-
 * attributes and {{...}} interpolations instead of plain src/href values or Razor code. Helpers
 * report the chosen CSSControlType back through ref or out parameters, and most finished controls
 * are passed to AddDocumentation.
 */
namespace Eco.MVC
{
    using Support;
    using ViewModel.Runtime;
    using HtmlTags;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;

    /// <summary>
    /// Holds the rendering logic that does not depend on binding syntax. Model expressions, ids,
    /// readonly and disabled expressions, combobox binding, row templates and blob URLs all come
    /// from the abstract members declared below.
    /// </summary>
    public abstract class HTMLControlRenderer : WebControlRenderer
    {
        /// <summary>
        /// Text placed in front of generated client expressions such as
        /// '&lt;root&gt;.VM_Status.&lt;name&gt;' and
        /// '&lt;root&gt;.Curr_&lt;Class&gt;().&lt;col&gt;_&lt;suffix&gt;'. Several other
        /// expressions in this class write the literal word ViewModelRoot instead of this value, so
        /// both forms appear in the output.
        /// </summary>
        protected string ViewModelRoot;
        /// <summary>
        /// Runtime name of the column that carries inline style text. A column with exactly this
        /// name binds ng-attr-style on the grid row template. A column ending in '_' plus this name
        /// is a per-column style carrier and is not rendered as a data cell.
        /// </summary>
        protected string StyleColumnName;
        /// <summary>
        /// Counterpart of StyleColumnName for CSS class names. An exact match binds ng-class on the
        /// row template. A column with the '_' plus name suffix marks the per-column class carrier,
        /// which cell rendering binds to ng-class.
        /// </summary>
        protected string StyleClassColumnName;

        public const string RazorCurlyBrace = "razorcurlybrace";

        protected abstract string Get_modelExpressionForVMClass(ViewModelColumn vcol);
        protected abstract string Get_modelExpressionForColumn(ViewModelColumn vcol);
        protected abstract string Get_boolValueExpressionForColumn(ViewModelColumn vcol);
        protected abstract string Get_modelExpressionForColumnWhenGridList(ViewModelColumn vcol);
        /// <summary>
        /// Returns the text or binding expression that shows the column's value. When the out tag
        /// is non-null, callers here append that markup and ignore the returned string; otherwise
        /// the string becomes element text.
        /// </summary>
        protected abstract string Get_DisplayExpressionForColumn(ViewModelColumn vcol, out HtmlTag displayIsMarkup);
        /// <summary>
        /// Adds the two-way value binding to the tag. Callers here invoke it after the id, class,
        /// disable and readonly attributes have already been set.
        /// </summary>
        protected abstract void AddModelExpressionForColumn(ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "");
        protected abstract string Get_StatusExpressionForColumn(ViewModelColumn vcol, string statusValueName);
        /// <summary>
        /// forceToReadOnly is passed as true for immutable expressions and for grid checkboxes in
        /// grids that are not editable.
        /// </summary>
        protected abstract void AddDisableExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false);
        protected abstract void AddReadOnlyExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false);
        protected abstract void AddInputTypeSettingsForColumn(Type inputType, HtmlTag inputTag);
        protected abstract string GetInputId(ViewModelColumn vcol);
        protected abstract void AddIdToTag(ViewModelColumn vcol, HtmlTag addToTag);
        /// <summary>
        /// presentationExpression is either the literal 'tostring' or the runtime name of the first
        /// column of the picklist's detail association, as chosen in GetComboboxHtmlForColumn.
        /// </summary>
        protected abstract void DataBindComboBox(ViewModelColumn vcol, HtmlTag combobox, string presentationExpression, string pickListExpression);
        public abstract void AddHyperLinkToTag(ViewModelColumn vcol, HtmlTag linkTag);
        public abstract void AddColumnHeaderSortingAction(ViewModelColumn vcol, HtmlTag addToTag, bool ColumnClientSortable);

        protected abstract void AddActionsToRow(TableRowTag bodyrowTemplate, ViewModelClass vclass);
        protected abstract void AddDragActions(TableTag table, HtmlTag bodyRow, ViewModelClass vclass);
        /// <summary>
        /// Creates the row that serves as the per-item template of the table. RenderTable then
        /// appends one cell per rendered column to it, in column order.
        /// </summary>
        protected abstract TableRowTag CreateTableBodyrowTemplate(TableTag tableTag, ViewModelClass vclass, bool multiSelect);
        protected abstract string GetSourceUrlExpressionForBlob(ViewModelColumn vcol);
        /// <summary>
        /// Called with the grid's parent tag, not the table content, and only when the class
        /// reports a seeker result with a pager.
        /// </summary>
        protected abstract void DoAllSeekMoreButtons(HtmlTag tableContent, ViewModelClass vclass);
        protected abstract HtmlTag GetHtmlForFileUpload(ViewModelColumn vcol);

        /// <summary>
        /// Reuses the display expression as plain data. Any markup offered through the out
        /// parameter is dropped.
        /// </summary>
        public override string GetColumnAsPlainData(ViewModelColumn vcol)
        {
            HtmlTag markup;
            var data = Get_DisplayExpressionForColumn(vcol, out markup);
            return data;
        }

        /// <summary>
        /// Text for the read-only part of an editable grid cell whose column has a picklist. The
        /// base version returns an empty string, so that cell's text div is emptied unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual string GetHtmlTextForComboboxPresentationNotEditable(ViewModelColumn vcol)
        {
            return "";
        }


        /// <summary>
        /// Builds a label of class tk-label holding an optional icon span and then a text span. The
        /// text is the column's PresentationString, unless a label-expression column exists; then
        /// that column's display expression is used instead.
        /// </summary>
        private HtmlTag GetLabelHtmlForColumn(ViewModelColumn vcol)
        {
            var lblContent = vcol.PresentationString;
            var expressionLbl = vcol.GetLabelExpressionColumnNoneGrid();
            var labelIcon = vcol.TaggedValues.ValueForTag("Icon", "");
            var labelIconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
            // IconInInput is true only when the tagged value is 'true' in any letter case. When it
            // is set, GetInputHtmlForColumn draws the icon inside the field, so the label leaves
            // it out.
            var IconInInput = String.Equals(vcol.TaggedValues.ValueForTag("IconInInput", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);


            if (expressionLbl != null)
            {
                HtmlTag displayIsMarkupWhatever;
                lblContent = Get_DisplayExpressionForColumn(expressionLbl, out displayIsMarkupWhatever);
            }

            var start = new HtmlTag("label")
                .AddClass("tk-label");

         
            var contentTag = new HtmlTag("span")
                .AddClass("tk-label__text")
                .Text(lblContent);

            this.AddClassStyleExpression(vcol, start);

            // Static columns have no input to point at, so the for attribute is written only for
            // editable ones. For class Person and column Name it becomes 'Person.Name'.
            if (!vcol.IsStatic)
                start.Attr("for", $"{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}");

            if (!string.IsNullOrEmpty(labelIcon) && !IconInInput)
            {
                var iconTag = new HtmlTag("span");
                iconTag.AddClasses("mi", "tk-label__icon");
                iconTag.Text(labelIcon);
                // IconPosition 'after' selects the trailing-icon modifier; any other value,
                // including empty, selects the leading one. The icon span is appended before the
                // text span either way, so only the modifier class changes, not the DOM order.
                start.AddClass(labelIconPosition == "after" ? "tk-label" + BEM_ModifierName[CSSBEMModifier.input__trailingIcon] : "tk-label" + BEM_ModifierName[CSSBEMModifier.input__leadingIcon]);
                start.Append(iconTag);
            }

            start.Append(contentTag);


            return start;
        }

        /// <summary>
        /// Wraps a column's display value in a div, using either the markup from
        /// Get_DisplayExpressionForColumn or its text. It adds a modeltype attribute, show and
        /// class-style expressions, and a documentation entry. Callers rename the div to span or p
        /// as needed.
        /// </summary>
        private HtmlTag GetDisplayHtmlForColumn(ViewModelColumn vcol)
        {
            var result = new HtmlTag("div");

            HtmlTag displayIsMarkup;
            var htmltext = Get_DisplayExpressionForColumn(vcol, out displayIsMarkup);
            // wrap string in an element...
            var einfo = displayIsMarkup != null ? result.Append(displayIsMarkup) : result.Text(htmltext);

            
            // modeltype holds the type name after StripNullable, so a nullable int yields 'Int32'.
            // Without a known ObjectType the attribute is still written, with an empty value.
            var mType = "";
            if (vcol.ExpressionResultType != null && vcol.ExpressionResultType.ObjectType != null)
                mType = vcol.ExpressionResultType.ObjectType.StripNullable().Name;
            einfo.Attr("modeltype", mType);

          
            
            AddClassStyleExpression(vcol, result);
            AddShowExpression(vcol, result);

            AddDocumentation("Data in div", result, vcol);

            return result;
        }


        /// <summary>
        /// Builds a text-field container div that holds the native input (or a textarea), an
        /// optional icon and a helper-text span. Input type, step, min, max and inputmode come from
        /// the column's CLR type. The chosen CSS block and BEM modifier are written back through
        /// the ref parameters so the caller can class its wrapper.
        /// </summary>
        protected HtmlTag GetInputHtmlForColumn(ViewModelColumn vcol, ref CSSControlType cssControlType, ref CSSBEMModifier cssBemModifier, HtmlTag labelTag = null)
        {
            string devInfoTag = null;
            var autofocus = string.Equals(vcol.TaggedValues.ValueForTag("autofocus", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
            var autocomplete = string.Equals(vcol.TaggedValues.ValueForTag("autocomplete", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
            var labelIcon = vcol.TaggedValues.ValueForTag("Icon", "");
            var labelIconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
            var placeholder = vcol.TaggedValues.ValueForTag("Placeholder", "");
            var texttype = vcol.TaggedValues.ValueForTag("Texttype", "");
            var IconInInput = String.Equals(vcol.TaggedValues.ValueForTag("IconInInput", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

            // Optional sibling columns '<col>_HelperText' and '<col>_Placeholder' in the same
            // view-model class supply dynamic helper text and placeholder. When present, the
            // placeholder column takes priority over the Placeholder tagged value.
            var helpertextColumn = vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_HelperText");
            var placeholdercolumn = vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_Placeholder");
            // ExpressionResultType and its ObjectType are dereferenced without a null check, so
            // callers must pass columns whose result type is resolved.
            var inputType = vcol.ExpressionResultType.ObjectType.StripNullable();

            var textFieldContainerTag = new HtmlTag("div");
            var nativeInputFieldTag = new HtmlTag("input");
            var helperTextTag = new HtmlTag("span");


            textFieldContainerTag.AddClass(BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__container]);
            nativeInputFieldTag.AddClass(BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__native]);

            // Starts as a text input. The type-specific blocks below overwrite type where they
            // apply; a CLR type they do not list stays a text field.
            nativeInputFieldTag.Attr("type", "text");

            nativeInputFieldTag.Attr("tk-input-field", "");

            if (inputType == typeof(string))
            {


                // A string column becomes a textarea when it spans more than one grid row or has a
                // positive minimum vertical size. That path returns early and never reaches the
                // shared input setup further down.
                if (vcol.RowSpan > 1 || vcol.GetPCMinSizeInYDirection() > 0)
                {
                    cssControlType = CSSControlType.ctTextArea;
                    devInfoTag = "Input textarea";
                    var resizableTextArea = string.Equals(vcol.TaggedValues.ValueForTag("Resizable", ""),
                    bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

                    var taTag = new HtmlTag("TextArea");

                    taTag
                        .AddClass(BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__native]);

                    // The row count defaults to the row span. A minimum vertical size overrides it
                    // at about 20 units per row with a floor of 1: a minimum of 65 gives 3 rows,
                    // and a minimum of 10 gives 1.
                    var textareaRows = vcol.RowSpan.ToString();
                    if (vcol.GetPCMinSizeInYDirection() > 0)
                        textareaRows = Math.Round(Math.Max((double)(vcol.GetPCMinSizeInYDirection() / 20), 1)).ToString();
                    taTag.Attr("rows", textareaRows);

                    // The model's Eco.Length tagged value becomes maxlength only when it parses as
                    // a positive integer. A non-numeric or zero value leaves the textarea without
                    // a limit.
                    if (vcol.ModelInfo != null && vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length") != null)
                    {
                        var lengthTagvalue = vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length").Value;
                        if (int.TryParse(lengthTagvalue, out var maxLength) && maxLength > 0)
                            taTag.Attr("maxlength", maxLength);
                    }
                    if (resizableTextArea)
                    {
                        taTag.AddClass(BEM_BlockName[CSSControlType.ctInputField] +
                            BEM_ElementName[CSSBEMElement.bEm__native] +
                            "--resizable");
                    }

                    AddModelExpressionForColumn(vcol, taTag);
                    AddClassStyleExpression(vcol, taTag);
                    AddReadOnlyExpression(vcol, taTag);
                    AddDisableExpression(vcol, taTag);
                    if (placeholdercolumn != null)
                    {
                        // Four braces on each side of the interpolated string produce two literal
                        // braces. For class Person and column Notes this gives the Angular
                        // interpolation '{{ViewModelRoot.Curr_Person().Notes_Placeholder}}'.
                        taTag.Attr("placeholder", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Placeholder}}}}");
                    }
                    else if (!string.IsNullOrWhiteSpace(placeholder))
                    {
                        taTag.Attr("placeholder", placeholder);
                    }
                    textFieldContainerTag.Append(taTag);
                    AddDocumentation("TextArea", textFieldContainerTag, vcol);

                    // The caller sees the textarea as an input field with the textarea modifier,
                    // so the wrapper classes come from the input-field block.
                    cssControlType = CSSControlType.ctInputField;
                    cssBemModifier = CSSBEMModifier.input__textarea;
                    return textFieldContainerTag;
                }

                devInfoTag = "Input text";
                if (!string.IsNullOrWhiteSpace(texttype))
                {
                    nativeInputFieldTag.Attr("type", texttype);
                }

                // Unlike the textarea path, the single-line input copies the Eco.Length value into
                // maxlength as it stands, without parsing it.
                if (vcol.ModelInfo != null && vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length") != null)
                {
                    nativeInputFieldTag.Attr("maxlength", vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length").Value);
                }
                cssBemModifier = CSSBEMModifier.input__default;
            }

            // Integer types get a whole-number stepper. The bounds start at the Int32 range and
            // are then narrowed or widened per type: Int16 gives min -32768 and max 32767, Int64
            // the full long range, and Byte 0 to 255.
            if ((
                (inputType == typeof(Int32)) ||
               (inputType == typeof(int)) ||
               (inputType == typeof(System.Int16)) ||
               (inputType == typeof(System.Int64)) ||
               (inputType == typeof(long)))
               || inputType == typeof(Byte))
            {
                devInfoTag = "Number stepper";
                nativeInputFieldTag.Attr("type", "number");
                nativeInputFieldTag.Attr("step", "1");
                nativeInputFieldTag.Attr("inputmode", "numeric");
                long minused = Int32.MinValue;
                long maxused = Int32.MaxValue;
                if (inputType == typeof(System.Int16))
                {
                    minused = System.Int16.MinValue;
                    maxused=System.Int16.MaxValue;
                }
                if (inputType == typeof(System.Int64) || inputType == typeof(Int64))
                {
                    minused = long.MinValue;
                    maxused=long.MaxValue;
                }
                if (inputType == typeof(Byte))
                {
                    minused = Byte.MinValue;
                    maxused =Byte.MaxValue;;
                }
                nativeInputFieldTag.Attr("min", minused.ToString());
                nativeInputFieldTag.Attr("max", maxused.ToString());
                cssBemModifier = CSSBEMModifier.input__number;
            }

            // Floating types use step 'any' so the browser's number validation accepts fractions.
            // No BEM modifier is set here, so the value the caller passed in is kept.
            if (inputType == typeof(double) || inputType == typeof(float))
            {
            //Kan skrivas på flera sätt, inputmode numeric är möjligen mer logisk än decimal.
                devInfoTag = "Floating point Input";
                nativeInputFieldTag.Attr("inputmode", "numeric");
                nativeInputFieldTag.Attr("type", "number");
                nativeInputFieldTag.Attr("step", "any");
            }



            // Decimal differs from double only in its inputmode, which asks for a keyboard with a
            // decimal separator.
            if (inputType == typeof(decimal))
            {
                //Decimaltal brukar inte vara flyttal, typ kronor och packaging är ofta reperesenterade som decimal
                devInfoTag = "Decimal input";
                nativeInputFieldTag.Attr("type", "number");
                nativeInputFieldTag.Attr("step", "any");
                nativeInputFieldTag.Attr("inputmode", "decimal");
            }

            // A date input exchanges values as yyyy-MM-dd, so that format is stored under
            // ForcedFormat in the column's SpawnedArtifacts, unless a format is already there.
            // This changes the shared column object for any later code that reads it.
            if (inputType == typeof(DateTime))
            {
                //lägg till format-tagg
                devInfoTag = "Date picker";
                nativeInputFieldTag.Attr("type", "date");
                if (!vcol.SpawnedArtifacts.ContainsKey("ForcedFormat"))
                {
                    vcol.SpawnedArtifacts.Add("ForcedFormat", "yyyy-MM-dd");
                }
                // Min, max and step are bound to sibling columns '<col>_MinVal', '<col>_MaxVal'
                // and '<col>_Step' when they exist. Each is evaluated against the current object
                // of the class.
                if (vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_MinVal") != null)
                {
                    nativeInputFieldTag.Attr("min", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_MinVal}}}}");
                }
                if (vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_MaxVal") != null)
                {
                    nativeInputFieldTag.Attr("max", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_MaxVal}}}}");
                }
                if (vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_Step") != null)
                {
                    nativeInputFieldTag.Attr("step", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Step}}}}");
                }
                cssBemModifier = CSSBEMModifier.input__datepicker;
            }


            if (inputType == typeof(System.TimeSpan))
            {
                devInfoTag = "Time Span";
                nativeInputFieldTag.Attr("type", "time");
                cssBemModifier = CSSBEMModifier.input__timespan;
            }

            // =================
            // MODEL EXPRESSION
            // ================

            nativeInputFieldTag.Attr("name", VMClassBinder.GetBindingName(vcol));
            // Every non-textarea type shares the setup from here on: binding name from
            // VMClassBinder, id, class style, disable and readonly. An immutable expression forces
            // readonly whatever the column's own status says.
            AddIdToTag(vcol, nativeInputFieldTag);
            AddClassStyleExpression(vcol, nativeInputFieldTag);
            AddDisableExpression(vcol, nativeInputFieldTag);
            if (vcol.ExpressionResultIsImmutable)
            {
                AddReadOnlyExpression(vcol, nativeInputFieldTag, true);
            }
            else
            {
                AddReadOnlyExpression(vcol, nativeInputFieldTag);
            }

            // With IconInInput, the icon span is appended to the container before the input. The
            // container gets the trailing modifier for IconPosition 'after' and the leading one
            // otherwise.
            if (IconInInput)
            {
                var iconTag = new HtmlTag("span");
                iconTag.AddClasses("mi", BEM_BlockName[CSSControlType.ctInputField]  + "__icon");
                iconTag.Text(labelIcon);
                textFieldContainerTag.AddClass(labelIconPosition == "after" ? BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__container] + BEM_ModifierName[CSSBEMModifier.input__trailingIcon] : BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__container] + BEM_ModifierName[CSSBEMModifier.input__leadingIcon]);
                textFieldContainerTag.Append(iconTag);
            }
            textFieldContainerTag.Append(nativeInputFieldTag);
          
            if (placeholdercolumn != null)
            {
                nativeInputFieldTag.Attr("placeholder", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Placeholder}}}}");
            }
            else if (!string.IsNullOrWhiteSpace(placeholder))
            {
                nativeInputFieldTag.Attr("placeholder", placeholder);
            }

            // The model binding and the subclass's type-specific settings are applied last, on the
            // otherwise finished input tag.
            AddModelExpressionForColumn(vcol, nativeInputFieldTag);
            AddInputTypeSettingsForColumn(inputType, nativeInputFieldTag);

            if (autofocus)
            {
                nativeInputFieldTag.Attr("autofocus");
            }

            // autocomplete is always written: 'on' only for a tagged value of 'true', otherwise
            // 'off'.
            if (autocomplete)
            {
                nativeInputFieldTag.Attr("autocomplete", "on");
            }
            else
            {
                nativeInputFieldTag.Attr("autocomplete", "off");
            }

            // The helper span is appended below in every case. Without a '<col>_HelperText' column
            // it stays without class or text.
            if (helpertextColumn != null)
            {
                helperTextTag.AddClass(BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__helperText]);
                helperTextTag.Text($"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");
            }

            // Numeric inputs select their whole content on focus, so typing replaces the old
            // number instead of inserting into it.
            if (vcol.IsNumericType())
            {
                nativeInputFieldTag.Attr("onfocus", "this.select();");
            }

            textFieldContainerTag.Append(helperTextTag);
            AddDocumentation(devInfoTag, textFieldContainerTag, vcol);
            cssControlType = CSSControlType.ctInputField;
            return textFieldContainerTag;
        }

        /// <summary>
        /// Renders a group box. It shows the column's value as a header span unless HideHeading
        /// says otherwise, applies the show expression to the parent, and classes the parent with
        /// both the enum name and the group-box BEM block.
        /// </summary>
        public override void RendererOfGroupBox(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            var vcol = GC.RenderingReference as ViewModelColumn;
            int bslabelwidth, bsvaluewidth;
            DefaultControlLabelValueWidths(GC, out bslabelwidth, out bsvaluewidth);

            // HideHeading is compared after ToLower, so 'True' and 'TRUE' also hide the header.
            var hideHeading = vcol.TaggedValues.ValueForTag("HideHeading", "");

            HtmlTag headerTag = null;

            AddShowExpression(vcol, parentTag);
            if (hideHeading.ToLower() != "true")
            {
                 // GetDisplayHtmlForColumn returns a div; it is renamed to span so the header is
                 // inline content inside the box.
                 headerTag= GetDisplayHtmlForColumn(vcol);
                 headerTag.TagName("span");
                 headerTag.AddClass(BEM_BlockName[CSSControlType.ctGroupbox]+"__header");
                 parentTag.Append(headerTag);
            }
       

            parentTag.AddClass(CSSControlType.ctGroupbox.ToString());
            parentTag.AddClass(BEM_BlockName[CSSControlType.ctGroupbox]);
        }

        /// <summary>
        /// Renders one non-grid column into parentTag. A chain of checks picks the value control:
        /// static text, checkbox or switch, image, svg, file download or upload, hyperlink, image
        /// URL, or an action-rendered span. Later matches replace earlier ones. Only when none
        /// applies and no action renders the column does it fall back to GetInputHtmlForColumn. The
        /// kept label, BEM classes, action wrapper, tab order and validation block are added last.
        /// </summary>
        public override void RendererOfSimpleUIFor(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            var vcol = GC.RenderingReference as ViewModelColumn;
            var vColType = vcol.ExpressionResultType.ObjectType.StripNullable();
            // The blob view kind comes from the BlobType tagged value, lowercased so that 'Image',
            // 'image' and 'IMAGE' all compare equal to 'image'.
            var vColView = vcol.TaggedValueLocalAndModelInfo(UmlRt.EcoTaggedValues.BlobType.Tag).ToLower();
            int bslabelwidth, bsvaluewidth;
            DefaultControlLabelValueWidths(GC, out bslabelwidth, out bsvaluewidth);
            bool renderedActionDone = false;

            CSSControlType cssControlType=CSSControlType.ctUnknown; ;
            CSSBEMModifier cssBemModifier=CSSBEMModifier.noModifier;

            HtmlTag labelTag = null;
            HtmlTag inputTag = null;

            // A label is built only when the column has a non-blank presentation string. Several
            // branches below set it back to null because their control carries its own text.
            if (string.IsNullOrWhiteSpace(vcol.PresentationString))
            {
                labelTag = null;
            }
            else
            {
                labelTag = GetLabelHtmlForColumn(vcol);
            }

            // Static columns become a paragraph of display text. Image, svg and blob views, bools
            // and action-rendered columns are excluded, because the branches below handle them.
            if (vcol.IsStatic && vColView != "image" && vColView != "svg" && vColView != "blob" && vcol.GetRendersAction() == null && vColType != typeof(bool))
            {
                cssControlType = CSSControlType.ctStaticText;

                inputTag = GetDisplayHtmlForColumn(vcol);
                inputTag.TagName("p");
               
                inputTag.AddClass(BEM_BlockName[cssControlType] + BEM_ElementName[CSSBEMElement.bEm__native]);
            }

            // Boolean columns use the checkbox/switch helper, which draws its own label text, so
            // the separate label is dropped. A static column makes the input disabled.
            if (vColType == typeof(bool))
            {
                labelTag = null;
                inputTag = GetHtmlForCheckbox(vcol, false, out cssControlType,false,vcol.IsStatic);
            }

            // BlobDownloadLink 'true' turns image and byte-array columns into a download anchor
            // instead of an image or upload control.
            var openinnewtab = String.Equals(vcol.TaggedValues.ValueForTag("BlobDownloadLink", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

            // =======
            // BLOB
            // =======
            if (vColView == "image")
            {
                // The editable image upload is built first. For a static column it is replaced by
                // a plain img in a wrapper, and with BlobDownloadLink either is replaced by the
                // download anchor, because each step assigns inputTag again.
                var tag = GetHtmlForImages(vcol, false, Get_modelExpressionForVMClass(vcol), ref cssControlType);
                inputTag = tag;
                AddDocumentation("Picture", inputTag, vcol);
                if (vcol.IsStatic)
                {
                    cssControlType = CSSControlType.ctImage;
                    var pictureWrapper = new HtmlTag("div");
                    pictureWrapper.AddClass(BEM_BlockName[cssControlType] + BEM_ElementName[CSSBEMElement.bEm__native]);
                    var picture = new HtmlTag("img");
                    picture.AddClass("img-responsive");
                    AddClassStyleExpression(vcol, picture);
                    if((this is AngularControlRenderer))
                        picture.Attr("ng-src", "{{" + Get_modelExpressionForColumn(vcol) + "}}");
                    else
                    picture.Attr("src", GetSourceUrlExpressionForBlob(vcol));
                    pictureWrapper.Append(picture);
                    inputTag = pictureWrapper;
                    AddDocumentation("Static image control", inputTag, vcol);
                }
                if (openinnewtab)
                {
                    labelTag = null;

                    cssControlType = CSSControlType.ctFileDownload;

                    // The link text is the file name when the class has a FileName or
                    // '<col>_FileName' column, otherwise the presentation string.
                    var content = GetPresentationForFiledownloadConsiderFilenameProperty(vcol);
                    var divInputTag = new HtmlTag("div");
                    divInputTag.AddClass(
                        BEM_BlockName[CSSControlType.ctFileDownload] +
                        BEM_ElementName[CSSBEMElement.bEm__content]);
                    divInputTag.AddClass("ripple-effect");
                    var download=(this is AngularControlRenderer)
                        ? new LinkTag(content, $"{GetSourceUrlExpressionForBlob(vcol)}")
                        : new LinkTag(content, $"{GetSourceUrlExpressionForBlob(vcol)}");

                    download.AddClass(BEM_BlockName[CSSControlType.ctFileDownload] + BEM_ElementName[CSSBEMElement.bEm__native]);
                    divInputTag.Append(download);

                    inputTag = divInputTag;
                    AddClassStyleExpression(vcol, download);
                    AddDocumentation("Anchor to download image", inputTag, vcol);
                }
            }


            if (vColView == "svg" && ! openinnewtab)
            {
                 inputTag = GetDisplayHtmlForColumn(vcol);
                inputTag.AddClass("svg100percent");
                AddDocumentation("Svg", inputTag, vcol);
            }

            // A byte array not shown as an image becomes a download anchor when it is static or
            // BlobDownloadLink is set, and a file upload control otherwise. Both drop the separate
            // label.
            if (vcol.ExpressionResultType.ObjectType == typeof(byte[]) && vColView != "image")
            {
                if (openinnewtab || vcol.IsStatic)
                {
                    labelTag = null;

                    cssControlType = CSSControlType.ctFileDownload;

                    var content = GetPresentationForFiledownloadConsiderFilenameProperty(vcol);
                    var divInputTag = new HtmlTag("div");
                    divInputTag.AddClass(
                        BEM_BlockName[CSSControlType.ctFileDownload] +
                        BEM_ElementName[CSSBEMElement.bEm__content]);
                    divInputTag.AddClass("ripple-effect");
                    var download = (this is AngularControlRenderer)
                        ? new LinkTag(content, $"{GetSourceUrlExpressionForBlob(vcol)}")
                        : new LinkTag(content, $"{GetSourceUrlExpressionForBlob(vcol)}");

                    download.AddClass(BEM_BlockName[CSSControlType.ctFileDownload] + BEM_ElementName[CSSBEMElement.bEm__native]);
                    divInputTag.Append(download);
                    inputTag = divInputTag;

                    AddClassStyleExpression(vcol, download);
                    AddDocumentation("Anchor to download file", inputTag, vcol);
                }
                else
                {
                    labelTag = null;

                    cssControlType = CSSControlType.ctFile;

                    inputTag = GetHtmlForFileUpload(vcol);
                    AddDocumentation("File upload", inputTag, vcol);
                }
            }

            // DataIsLink is compared using the current culture, while the other flags use the
            // invariant culture. 'true' in any letter case enables it.
            var dataAsLink =
                string.Equals(vcol.TaggedValues.ValueForTag("DataIsLink", ""), bool.TrueString, StringComparison.CurrentCultureIgnoreCase);

            // Renders the column as an anchor whose target comes from AddHyperLinkToTag, replacing
            // whatever earlier branches built. The anchor text is the '<col>_LinkText' column,
            // bound as {{...}}, when it exists, otherwise the presentation string. OpenInNewTab
            // adds target _blank with rel noopener.
            if (dataAsLink)
            {
                labelTag = null;
                cssControlType = CSSControlType.ctLink;
                var labelContent = vcol.PresentationString;
              
                var labelIcon = vcol.TaggedValues.ValueForTag("Icon", "");
                var labelIconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
                var openNewTab = String.Equals(vcol.TaggedValues.ValueForTag("OpenInNewTab", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

                var wrapper = new HtmlTag("a");
                var start = new HtmlTag("span");
            
                wrapper.AddClass(BEM_BlockName[cssControlType] + BEM_ElementName[CSSBEMElement.bEm__native]);
                start.AddClass(BEM_BlockName[CSSControlType.ctLink] + "__text");
                wrapper.AddClass("ripple-effect");
                AddShowExpression(vcol, wrapper);
                AddClassStyleExpression(vcol, wrapper);
                AddHyperLinkToTag(vcol, wrapper);
                if (openNewTab)
                {
                    wrapper.Attr("target", "_blank");
                    wrapper.Attr("rel", "noopener");
                }
                if (vcol.ViewModelClass.ColumnFromName($"{vcol.RuntimeName}_LinkText") != null)
                {
                    start.Text($"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_LinkText}}}}");
                }
                else
                {
                    start.Text(labelContent);
                }

                wrapper.Append(start);

                // The icon is appended after the text span. Its position is expressed only through
                // the icon-after class when IconPosition is 'after'.
                if (!string.IsNullOrWhiteSpace(labelIcon))
                {
                    var iconTag = new HtmlTag("span");
                    iconTag.AddClass("mi");
                    iconTag.Text(labelIcon);
                    wrapper.Append(iconTag);
                    if (labelIconPosition == "after")
                    {
                        wrapper.AddClass("icon-after");
                    }
                }




                inputTag = wrapper;

                AddDocumentation("Data treated as anchor", inputTag, vcol);
            }

            var dataImageUrl = String.Equals(vcol.TaggedValues.ValueForTag("DataIsImageUrl", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

            // DataIsImageUrl treats the column's value as an image address. The Angular renderer
            // binds ng-src to the column's model expression; other renderers use the blob source
            // URL expression.
            if (dataImageUrl)
            {
                cssControlType = CSSControlType.ctImage;
                var pictureWrapper = new HtmlTag("div");
                pictureWrapper.AddClass(BEM_BlockName[cssControlType] + BEM_ElementName[CSSBEMElement.bEm__native]);
                var picture = new HtmlTag("img");
                picture.AddClass("img-responsive");
                AddClassStyleExpression(vcol, picture);
                if ((this is AngularControlRenderer))
                    picture.Attr("ng-src", "{{" + Get_modelExpressionForColumn(vcol) + "}}");
                else
                    picture.Attr("src", GetSourceUrlExpressionForBlob(vcol));
                pictureWrapper.Append(picture);
                inputTag = pictureWrapper;
                AddDocumentation("Data treated as ImageUrl", inputTag, vcol);
            }
            else if (vColType?.Name == "String" && !renderedActionDone)
            {
                // A string column rendered by an action becomes a span of its display value. The
                // action anchor is wrapped around it further down.
                if (vcol.GetRendersAction() != null)
                {
                    cssControlType = CSSControlType.ctLink;
                    inputTag = GetDisplayHtmlForColumn(vcol); // wrap string in an element...
                    inputTag.TagName("span");
                }
                 
            }

            // Fallback: a column with no matching case and no rendering action becomes an input. A
            // column with an action that no case handled keeps a null inputTag, so only the label
            // or the noLabel class is written for it.
            if (inputTag == null && vcol.GetRendersAction() == null)
            {
                inputTag = GetInputHtmlForColumn(vcol, ref cssControlType, ref cssBemModifier, labelTag); 
            }

            // Branches that set no control type fall back to static text. The control type decides
            // the BEM block used for the label and wrapper classes below.
            if (cssControlType == CSSControlType.ctUnknown)
            {
                cssControlType = CSSControlType.ctStaticText;
            }


            // Without a label, the parent gets the block's noLabel modifier, for example the
            // static-text block plus noLabel.
            if (labelTag != null)
            {
                labelTag.AddClass(BEM_BlockName[cssControlType] + BEM_ElementName[CSSBEMElement.bEm__label]);
                parentTag.Append(labelTag);
            }

            else
            {
                parentTag.AddClass(BEM_BlockName[cssControlType] + BEM_ModifierName[CSSBEMModifier.noLabel]);
            }
            if (inputTag != null)
            {
                // Wraps the chosen control in the anchor that invokes the column's rendering
                // action before the control is appended.
                if (!renderedActionDone && vcol.GetRendersAction() != null)
                {
                    inputTag = GetHtmlForRenderedByAction(vcol, inputTag, false);
                }
                parentTag.AddClass(BEM_BlockName[cssControlType]);
                parentTag.AddClass(cssControlType.ToString());
                // The modifier class is added only when a helper chose one; an Int32 input, for
                // example, adds the input-field block plus the number modifier.
                if (cssBemModifier != CSSBEMModifier.noModifier)
                {
                    parentTag.AddClass(BEM_BlockName[cssControlType] + BEM_ModifierName[cssBemModifier]);
                }

                AddTabOrderForColumn(vcol, inputTag);

                parentTag.Append(inputTag);
               
                // The validation output goes into the parent, after the control.
                InjectValidationStuff(parentTag, vcol, parentTag, cssControlType);
            }
        }

        /// <summary>
        /// Builds a checkbox, or a switch when the Switch tagged value is 'true'. Both share an
        /// input, an interactive container and a label-text element that is omitted in grids. They
        /// differ in wrapper tags and visual parts: a track and knob versus a checkmark svg. The
        /// chosen CSS block is returned through cssControlType.
        /// </summary>
        protected HtmlTag GetHtmlForCheckbox(ViewModelColumn vcol, bool inGrid, out CSSControlType cssControlType, bool forceReadOnly,bool isStatic=false)
        {
            var switchOrCheckbox = String.Equals(vcol.TaggedValues.ValueForTag("Switch", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
            cssControlType = CSSControlType.ctCheckbox;
            var devhint = "Checkbox";
            var checkboxWrapper = new HtmlTag("div");
            var label = new HtmlTag("label");
            var input = new HtmlTag("input");
            HtmlTag hiddenField = null;
            var checkboxContainer = new HtmlTag("div");
            var checkmarkSVG = new HtmlTag("svg");
            var checkmarkPath = new HtmlTag("path");
            var switchLabelContainer = new HtmlTag("label");
            var inputBackgroundTag = new HtmlTag("div");
            var visualSwitch = new HtmlTag("span");

            // In switch mode the outer wrapper becomes a label and the visible content a div.
            // Because the wrapper is a label around the input, clicking anywhere inside it toggles
            // the input.
            if (switchOrCheckbox)
            {
                cssControlType = CSSControlType.ctSwitch;
                checkboxWrapper = new HtmlTag("label");
                checkboxWrapper.AddClass(BEM_BlockName[CSSControlType.ctSwitch] + "__inner");
                inputBackgroundTag.AddClass(BEM_BlockName[CSSControlType.ctSwitch] + "__track");
                label = new HtmlTag("div");
                label.Attr("for", $"{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}");
                label.AddClass(BEM_BlockName[CSSControlType.ctSwitch] + BEM_ElementName[CSSBEMElement.bEm__content]);
                checkboxContainer.AddClass(BEM_BlockName[CSSControlType.ctSwitch] + BEM_ElementName[CSSBEMElement.bEm__interactive]);
                input.Attr("type", "checkbox").AddClass(BEM_BlockName[CSSControlType.ctSwitch] + BEM_ElementName[CSSBEMElement.bEm__native]);
                input.Attr("name", VMClassBinder.GetBindingName(vcol));

                if (!inGrid)
                {
                    switchLabelContainer.AddClass(BEM_BlockName[CSSControlType.ctSwitch] + BEM_ElementName[CSSBEMElement.bEm__label]).Text(vcol.PresentationString);
                }
            }
            else if (!switchOrCheckbox)
            {
                checkboxWrapper.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__inner");
                label.AddClasses(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__content], "ripple-effect");
                // The checkbox content gets a disabled modifier while the VM_Status readonly flag
                // '<Class>_<Column>_ReadOnly' is true.
                label.Attr("ng-class", "{" + $"'tk-checkbox__content--disabled' : ViewModelRoot.VM_Status.{vcol.ViewModelClass.RuntimeName}_{vcol.RuntimeName}_ReadOnly" + "}");
                input.Attr("type", "checkbox").AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__native]);
                input.Attr("name", VMClassBinder.GetBindingName(vcol));
                checkboxContainer.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__interactive]);
                checkmarkSVG.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__checkmark").Attr("viewBox", "0 0 24 24");
                checkmarkPath.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__checkmark-path");
                checkmarkPath.Attr("fill", "none").Attr("stroke", "white").Attr("d", "M1.73,12.91 8.1,19.28 22.79,4.59");
                checkmarkSVG.Append(checkmarkPath);

                if (!inGrid)
                {
                    switchLabelContainer.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__label]).Text(vcol.PresentationString);
                }
            }

            switchLabelContainer.Attr("for", $"{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}");

            // Grid rows repeat the template, so ids are added only outside grids.
            if (!inGrid) AddIdToTag(vcol, input);
            AddClassStyleExpression(vcol, input);
            // | binds tighter than &&, so this reads as (immutable or forced) and not rendered by
            // an action. Action-rendered checkboxes therefore keep their normal readonly and
            // disable expressions even when forced.
            if (vcol.ExpressionResultIsImmutable | forceReadOnly && vcol.GetRendersAction() == null)
            {
                AddReadOnlyExpression(vcol, input, true);
                AddDisableExpression(vcol, input, true);
            }
            else
            {
                AddReadOnlyExpression(vcol, input);
                AddDisableExpression(vcol, input);
            }

            // Angular binds the value through the model expression. Other renderers emit form-post
            // markup: value 'true' on the checkbox, a Razor block that adds checked when the bool
            // expression holds, and a hidden input with the same name and value 'false'. Browsers
            // submit nothing for an unchecked box, so the hidden field supplies false.
            if (this is AngularControlRenderer)
            {
                AddModelExpressionForColumn(vcol, input);
            }

            else
            {
                input.Attr("value", "true");
                var isChecked = $"@{{ if ({Get_boolValueExpressionForColumn(vcol)}) {{ <text>checked=\"true\"</text> }} }}";
                input.Attr(isChecked);

                hiddenField = new HtmlTag("input");
                hiddenField.Attr("name", VMClassBinder.GetBindingName(vcol));
                hiddenField.Attr("type", "hidden");
                hiddenField.Attr("value", "false");
                // Non-Angular grid checkboxes are always rendered disabled.
                if (inGrid)
                    isStatic = true;
            }


            AddDocumentation(devhint, input, vcol);

            if (isStatic)
            {
                input.Attr("disabled", "disabled");
            }

            // In switch mode the input and hidden field sit directly in the wrapper, before the
            // visual label and track. In checkbox mode they are nested inside the clickable label,
            // ahead of the checkmark container. The label-text element comes last in both.
            if (switchOrCheckbox)
            {
                checkboxContainer.Append(visualSwitch);
                label.Append(inputBackgroundTag);
                label.Append(checkboxContainer);
                checkboxWrapper.Append(input);
                if (hiddenField != null) checkboxWrapper.Append(hiddenField);
                checkboxWrapper.Append(label);
                checkboxWrapper.Append(switchLabelContainer);
            }
            else
            {
                label.Append(input);
                if (hiddenField != null) label.Append(hiddenField);
                checkboxContainer.Append(checkmarkSVG);
                label.Append(checkboxContainer);
                checkboxWrapper.Append(label);
                checkboxWrapper.Append(switchLabelContainer);
            }

            return checkboxWrapper;
        }

        /// <summary>
        /// Builds the checkbox for multi-select grids. A row checkbox calls handleMultiRowSelect on
        /// the row object with the click event and row index, and shows the row's vSelected flag.
        /// The header checkbox selects all rows and binds checked and indeterminate to
        /// '&lt;RootColumn&gt;_isAllSelected' and '&lt;RootColumn&gt;_isIndeterminate' on
        /// ViewModelRoot, adding a mixed-mark element for the indeterminate look.
        /// </summary>
        protected HtmlTag GetCheckboxForMultiSelect(ViewModelClass vclass, bool header = false)
        {
            var wrapper = new HtmlTag("label");
            var input = new HtmlTag("input");
            var inputClass = new HtmlTag("div");
            var visualCheckbox = new HtmlTag("svg");
            var checkmark = new HtmlTag("path");

            wrapper.AddClasses(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__content], "ripple-effect");
            input.Attr("type", "checkbox").AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__native]);
            inputClass.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + BEM_ElementName[CSSBEMElement.bEm__interactive]);
            visualCheckbox.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__checkmark").Attr("viewBox", "0 0 24 24");
            checkmark.AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__checkmark-path");
            checkmark.Attr("fill", "none").Attr("stroke", "white").Attr("d", "M1.73,12.91 8.1,19.28 22.79,4.59");

            if (!header)
            {
                // The row object is named 'row' plus the class's NestingLevelPostfix, the same
                // name used for row bindings elsewhere in this class.
                input.Attr("ng-click", "row" + vclass.NestingLevelPostfix + ".handleMultiRowSelect($event, $index);");
                input.Attr("ng-checked", "row"+vclass.NestingLevelPostfix+".vSelected");
            }
            else
            {
                input.Attr("ng-checked", "ViewModelRoot." + vclass.RootColumn.RuntimeName + "_isAllSelected");
                input.Attr("ng-click", $"selectAllRows('{vclass.RootColumn.ViewModelClass.RuntimeName}', '{vclass.RootColumn.RuntimeName}')");
                input.Attr("ng-prop-indeterminate", "ViewModelRoot." + vclass.RootColumn.RuntimeName + "_isIndeterminate");
                var indeterminateTag = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctCheckbox] + "__mixedmark");
                inputClass.Append(indeterminateTag);
            }

            visualCheckbox.Append(checkmark);
            inputClass.Append(visualCheckbox);
            wrapper.Append(input);
            wrapper.Append(inputClass);

            return wrapper;
        }

        /// <summary>
        /// Wraps an element in an anchor that runs the column's rendering action. The anchor
        /// carries the column's disable expression and link styling.
        /// </summary>
        protected HtmlTag GetHtmlForRenderedByAction(ViewModelColumn vcol, HtmlTag elementTag, bool isInGrid)
        {
            var actCol = vcol.GetRendersAction();
            var tag = new HtmlTag("a");
            tag.AddClass("vmRenderedByAction");
            AddActionForColumn(actCol, tag);
            tag.Append(elementTag);
            AddDisableExpression(vcol, tag);

            tag.AddClass(BEM_BlockName[CSSControlType.ctLink] + BEM_ElementName[CSSBEMElement.bEm__native]);
            return tag;
        }


        /// <summary>
        /// Builds the image for a grid cell. Angular binds ng-src through
        /// StreamingViewModelClient.GetExpectedImageUrl with the row expression and column name;
        /// other renderers use the blob URL. Without a StyleRef the image gets img-responsive,
        /// otherwise the style expression. A failed load swaps in the fallback icon.
        /// </summary>
        protected HtmlTag GetHtmlForImageInGrid(ViewModelColumn vcol, string size, string modelexpression)
        {
            var tag = new HtmlTag("img") ;
            tag.AddClass("vmImageInGrid");
            if (this is AngularControlRenderer)
            {
            tag.Attr("ng-src", $"{{{{StreamingViewModelClient.GetExpectedImageUrl({modelexpression}, \"{vcol.RuntimeName}\")}}}}");
            }
            else
                tag.Attr("src",
                    GetSourceUrlExpressionForBlob(
                        vcol));
            if (string.IsNullOrWhiteSpace(vcol.StyleRef))
                tag.AddClass("img-responsive");
            else
                AddClassStyleExpression(vcol, tag);
            tag.Attr("onerror", "this.src='./Content/icons/fallback-image.svg'");
            return tag;
        }

        /// <summary>
        /// Builds the image control for a blob column and reports ImageUpload as the control type.
        /// The Angular version is an upload widget: a file input with file-upload, vmclass and
        /// optional maxFileSize and accept attributes, a label pointing at it that holds a progress
        /// bar, and the preview image. Other renderers show only the image.
        /// </summary>
        protected HtmlTag GetHtmlForImages(ViewModelColumn vcol, bool imageInGrid, string modelexpression, ref CSSControlType cssControlType)
        {
            cssControlType = CSSControlType.ctImageUpload;
            var imageContainer = new HtmlTag("div");
            var imageTag = new HtmlTag("img");
            var maxfilesize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
            var acceptfiles = vcol.TaggedValues.ValueForTag("AcceptFiles", "");
          
            if (this is AngularControlRenderer)
            {
                imageContainer.AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + "__inner");

                var input = new HtmlTag("input")
                    .AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + BEM_ElementName[CSSBEMElement.bEm__native]);
                input.Attr("type", "file");
                input.Attr("file-upload", "");
                input.Attr("vmclass", vcol.ViewModelClass.RuntimeName);
                if (!string.IsNullOrEmpty(maxfilesize))
                {
                    input.Attr("maxFileSize", maxfilesize);
                }
                AddIdToTag(vcol, input);
               


                var inputLabel = new HtmlTag("label")
                    .AddClasses(BEM_BlockName[CSSControlType.ctImageUpload] + BEM_ElementName[CSSBEMElement.bEm__interactive]);
                   
                inputLabel.Attr("for", GetInputId(vcol));
                // Upload progress is read from ViewData under
                // 'FileUploadPercent__<Class>.<Column>'. The label gets the uploaded class when it
                // reads '100', and the progress bar uses the same value as its width percentage.
                inputLabel.Attr("ng-class", $"ViewModelRoot.ViewData['FileUploadPercent__{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}'] == '100'? 'uploaded': ''");
                imageTag.AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + BEM_ElementName[CSSBEMElement.bEm__content]);
                imageTag.Attr("ng-src", $"{{{{StreamingViewModelClient.GetExpectedImageUrl({modelexpression}, \"{vcol.RuntimeName}\")}}}}");
                imageTag.Attr("onerror", "this.src='./Content/icons/fallback-image.svg'");


                if (!string.IsNullOrEmpty(acceptfiles))
                    input.Attr("accept", acceptfiles);
                var loadingIndicator = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + BEM_ElementName[CSSBEMElement.bEm__progress]);
                loadingIndicator.Attr("style", $"width: {{{{ViewModelRoot.ViewData['FileUploadPercent__{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}']}}}}%;");
                AddClassStyleExpression(vcol, imageTag);
                AddReadOnlyExpression(vcol, input);
      


                inputLabel.Append(loadingIndicator);
                imageContainer.Append(input);
                imageContainer.Append(inputLabel);
                imageContainer.Append(imageTag);

            }
            else
            {
                imageContainer.AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + "__inner");
                imageTag.AddClass(BEM_BlockName[CSSControlType.ctImageUpload] + BEM_ElementName[CSSBEMElement.bEm__content]);
                imageTag.Attr("src", GetSourceUrlExpressionForBlob(vcol));
                imageTag.Attr("onerror", "this.src='./Content/icons/fallback-image.svg'");
                imageContainer.Append(imageTag);
            }
            return imageContainer;
        }

        /// <summary>
        /// Builds a file widget with an image preview. For Angular it adds a file input whose
        /// change handler calls onFileSelect with the input id, the current object's VMClassId and
        /// the MaxFileSizeInBytes value inserted as written, plus a label and an upload-name span.
        /// </summary>
        protected HtmlTag GetHtmlForPictureWithUpload(ViewModelColumn vcol, string size, bool pictureInGrid, string modelexpression)
        {
            var widget = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctFile]);

            HtmlTag img;

            // img is appended before its attributes are set. The same tag object is modified
            // afterwards, so its src and classes still appear in the output, whether it sits
            // inside the action anchor or directly in the widget.
            if (vcol.GetRendersAction() != null)
            {
                img = new HtmlTag("img");
                var outertag = GetHtmlForRenderedByAction(vcol, img, pictureInGrid);
                widget.Append(outertag);
            }
            else
            {
                img = new HtmlTag("img");
                // Without an action, the image is appended directly. Otherwise it sits inside the
                // action anchor.
                widget.Append(img);
            }

            if (this is AngularControlRenderer)
            {
                img.Attr("ng-src",
                $"{{{{StreamingViewModelClient.GetExpectedImageUrl({modelexpression}, \"{vcol.RuntimeName}\")}}}}");
            }else
                img.Attr("src", GetSourceUrlExpressionForBlob(vcol));

            AddClassStyleExpression(vcol, img);

            var maxfilesize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
            var acceptfiles = vcol.TaggedValues.ValueForTag("AcceptFiles", "");

            img.AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__preview]);

            if (this is AngularControlRenderer)
            {
                var input = widget.Add("input")
                    .Attr("type", "file")
                .Attr("onchange",
                    $"angular.element(this).scope().onFileSelect('{GetInputId(vcol)}', angular.element(this).scope().{ViewModelRoot}.Curr_{vcol.ViewModelClass.RuntimeName}().VMClassId, " +
                    maxfilesize + ")")
                .AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__native]);
                AddIdToTag(vcol, input);
                AddShowExpression(vcol, input, true);
                // The label serves as the clickable control for the file input and shows the
                // presentation string. Upload progress and file name come from ViewData.
                var inputlabel = widget.Add("label")
                    .AddClasses(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__interactive], "ripple-effect")
                    .Attr("for", GetInputId(vcol))
                    .Attr("ng-class",
                        $"ViewData.FileUploadPrecent__{vcol.ViewModelClass.RuntimeName}.{vcol.RuntimeName}== '100'? 'uploaded': ''")
                    .Text(vcol.PresentationString);
                AddShowExpression(vcol, inputlabel, true);
                var content= widget.Add("span").AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__name])
                    .Text("{{ViewData.FileUploadName}}");

                if (!string.IsNullOrEmpty(acceptfiles)) input.Attr("accept", acceptfiles);
                var loadingindicator = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__progress]
                        )
                    .Attr("style", "width:{{ViewData.FileUploadPercent}}%;background:#f59c1a");
                
                inputlabel.Append(loadingindicator);
            }

            return widget;
        }

        /// <summary>
        /// Builds a select inside an inner div, with a dropdown icon after it. Options are
        /// presented by the first column of the picklist's detail association when one exists,
        /// otherwise by 'tostring'. Binding of options and value is left to DataBindComboBox.
        /// </summary>
        protected virtual HtmlTag GetComboboxHtmlForColumn(ViewModelColumn vcol, string pickListExpression)
        {
            var presentationColumn = "tostring";
            if (vcol.ColumnForPickList != null && vcol.ColumnForPickList.DetailAssociation != null && vcol.ColumnForPickList.DetailAssociation.Columns.Count > 0)
                presentationColumn = vcol.ColumnForPickList.DetailAssociation.Columns[0].RuntimeName;
            var outerSpanTag = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctCombobox] + "__inner");
            var iTag = new HtmlTag("i").AddClass(BEM_BlockName[CSSControlType.ctCombobox] + BEM_ElementName[CSSBEMElement.bEm__dropdownIcon]);
            var selectTag =
                new HtmlTag("select").AddClass(BEM_BlockName[CSSControlType.ctCombobox] + BEM_ElementName[CSSBEMElement.bEm__native]);


            AddIdToTag(vcol, selectTag);
            AddClassStyleExpression(vcol, selectTag);
            AddDisableExpression(vcol, selectTag);
            DataBindComboBox(vcol, selectTag, presentationColumn, pickListExpression);
            outerSpanTag.Append(selectTag);
            outerSpanTag.Append(iTag);

            return outerSpanTag;
        }

        /// <summary>
        /// Renders a combobox control. The picklist expression comes from the column's
        /// ColumnForPickList, and validation is placed inside the combobox markup. A label is added
        /// only when the computed label width is positive; otherwise the combobox markup is
        /// appended alone.
        /// </summary>
        public override void RendererOfCombobox(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            var vcol = GC.RenderingReference as ViewModelColumn;

            int bslabelwidth, bsvaluewidth;
            DefaultControlLabelValueWidths(GC, out bslabelwidth, out bsvaluewidth);

            var modelexpression = Get_modelExpressionForColumn(vcol.ColumnForPickList);

            var htmlForCombobox = GetComboboxHtmlForColumn(vcol, modelexpression);

            parentTag.AddClass(CSSControlType.ctCombobox.ToString());
            parentTag.AddClass(BEM_BlockName[CSSControlType.ctCombobox]);

            InjectValidationStuff(parentTag, vcol, htmlForCombobox, CSSControlType.ctCombobox);

            AddDocumentation("Data in Selectbox(Combobox)", htmlForCombobox, vcol);

            HtmlTag labelHtml = null;
            if (bslabelwidth > 0)
            {
                labelHtml = GetLabelHtmlForColumn(vcol);
                labelHtml.AddClass(BEM_BlockName[CSSControlType.ctCombobox] + BEM_ElementName[CSSBEMElement.bEm__label]);
                parentTag.Append(labelHtml);
            }

            // noLabel depends only on the presentation string. With UseRectangleWidth, a label can
            // be appended and the noLabel class still set when the string is blank.
            if (string.IsNullOrWhiteSpace(vcol.PresentationString))
                parentTag.AddClass(BEM_BlockName[CSSControlType.ctCombobox] + BEM_ModifierName[CSSBEMModifier.noLabel]);
            parentTag.Append(htmlForCombobox);

            AddTabOrderForColumn(vcol, htmlForCombobox);
        }



        /// <summary>
        /// Appends an error block when the column has view-model validations. It shows the first
        /// entry of ViewData.DataErrors._dataErrors for the key '&lt;Class&gt;.&lt;Column&gt;' and
        /// toggles has-error while that list is non-empty. With no validations nothing is added.
        /// </summary>
        private static void InjectValidationStuff(HtmlTag parentTag, ViewModelColumn vcol, HtmlTag control, CSSControlType controltype)
        {
            if (vcol.ViewModelValidations != null && vcol.ViewModelValidations.Values.Count > 0)
            {
                var modelId = vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName;
                var div = new HtmlTag("div")
                    .Text("{{(ViewData.DataErrors._dataErrors['" + modelId + "'][0]).replace('\r', ', ')}}");
                div.AddClass(BEM_BlockName[controltype] + BEM_ElementName[CSSBEMElement.bEm__validation]);
                div.Attr("ng-class", "{'has-error' : ViewData.DataErrors._dataErrors['" + modelId + "'].length > 0}");
                control.Append(div);
            }
        }

        public override void RendererOfGridFor(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            RenderTable(GC, parentTag);
        }

        /// <summary>
        /// Renders a grid for a ViewModelClass. It adds positional classes and an optional title
        /// label. It then draws either embedded views (CheckListViewWithViewModel) or a table with
        /// a header row, a colgroup of percentage widths, a body row template filled cell by cell,
        /// an optional context-menu column and, for paged seekers, more buttons.
        /// </summary>
        protected void RenderTable(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            var vclass = GC.RenderingReference as ViewModelClass;
            var vcol = GC.ViewModelColumn;

            parentTag.AddClass(CSSControlType.ctGrid.ToString());
            parentTag.AddClass(BEM_BlockName[CSSControlType.ctGrid]);

            // Classes depend on where the grid ends vertically. With RowCount 10, YPos 2 and
            // RowSpan 5 end at row 7, above the bottom, giving ctGridMidAirY; YPos 5 and RowSpan 5
            // end at 10, giving ctGridYBottom. A grid spanning all rows outside a placing
            // container also gets full-height.
            if (vclass.RootColumn.RowSpan + vclass.RootColumn.YPos < vclass.ViewModel.RowCount)
            {
                parentTag.AddClass(CSSControlType.ctGridMidAirY
                    .ToString()); //För Aligning Accordion, höjdoberoende gridar få att ej ta väldigt mycket utrymme
            }

            if (vclass.RootColumn.RowSpan + vclass.RootColumn.YPos == vclass.ViewModel.RowCount)
            {
                parentTag.AddClass(
                    "ctGridYBottom"); //För Aligning Accordion, höjdoberoende gridar få att ej ta väldigt mycket utrymme när stretchas i bottom.
            }

            if (vclass.RootColumn.RowSpan == vclass.ViewModel.RowCount &&
                vclass.RootColumn.PlacingContainer == null)
            {
                parentTag.AddClass("full-height");
            }

            

            if (!string.IsNullOrWhiteSpace(vclass.RootColumn.PresentationString))
            {
                // The icon tags are read from the grid control's ViewModelColumn, while the label
                // text comes from the class's RootColumn.
                var headerIcon = vcol.TaggedValues.ValueForTag("Icon", "");
                var iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");

                var labelWrapper = new HtmlTag("label")
                    .AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__label]);

                if (!string.IsNullOrEmpty(headerIcon))
                {
                    var icon = new HtmlTag("span");
                    icon.AddClasses("mi", BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__label] + "-icon");
                    icon.Text(headerIcon);
                    labelWrapper.AddClass(iconPosition == "after" ? BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__label] + BEM_ModifierName[CSSBEMModifier.input__trailingIcon] : BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__label] + BEM_ModifierName[CSSBEMModifier.input__leadingIcon]);
                    labelWrapper.Append(icon);
                }

                var content = new HtmlTag("span")
                    .AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__label] + "-text")
                    .Text(vclass.RootColumn.PresentationString);
                labelWrapper.Append(content);
                parentTag.Append(labelWrapper);
            }
            else
                parentTag.AddClass("NoLabel");

            // A class tagged with a ViewModel name that also has a 'ViewModel' column is drawn as
            // embedded views instead of a table, and the rest of this method is skipped.
            if (CheckListViewWithViewModel(vclass, parentTag))
            {
                return;
            }
            {
                var tableContent = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__content]);
                MaybeSetMinHeightClass(tableContent, vclass);

                
                var isMultiselect = string.Equals(vclass.TaggedValues.ValueForTag("MultiSelect", ""),bool.TrueString,StringComparison.InvariantCultureIgnoreCase);
                var isStriped = string.Equals(vclass.TaggedValues.ValueForTag("Striped", ""),bool.TrueString,StringComparison.InvariantCultureIgnoreCase);
                // This flag later serves as the class-wide client-sort default. It is true unless
                // IsSeekerResultGrid is 'true'. In that case it becomes true again when the view
                // model defines a vSeekerPageCount variable. A non-empty ClientSortable tag on the
                // class overrides both.
                var isSeeker = !String.Equals(vclass.TaggedValues.ValueForTag("IsSeekerResultGrid", ""), bool.TrueString,
                    StringComparison.InvariantCultureIgnoreCase);
                if (!isSeeker)
                {
                    if (vclass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount") != null)
                        isSeeker = true;
                }
                var ShowContextActions = String.Equals(vclass.TaggedValues.ValueForTag("ShowOldContextMenu", ""),
                bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
                // More than one action on the class gives the rows a context-menu button.
                bool hascontextmenu = (vclass.Actions.Count > 1);
                

                if (vclass.TaggedValues.ValueForTag("ClientSortable", "") != "")
                isSeeker = String.Equals(vclass.TaggedValues.ValueForTag("ClientSortable", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);

                // Looks for any column ending in '_MultiselectVisible' in the class that owns the
                // grid's column. When one is found, the multiselect header and col element are
                // shown by its value.
                bool HasMultiselectSubColumn = CheckForSubColumn(vcol, "MultiselectVisible");

                

                if (isMultiselect)
                {
                    tableContent.AddClass("multiselect");
                }

                var listTable = new TableTag();
                var desiredTableSettingsAsAttribute = String.Equals(vclass.TaggedValues.ValueForTag("AdvancedTable", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
                // Advanced tables are on when enabled globally or tagged on the class, but never
                // when the view model is tagged MVC.
                var isAdvancedTable = (RenderSettings.AdvancedTables || desiredTableSettingsAsAttribute) && !vclass.ViewModel.TaggedValues.ValueForTagBoolean("MVC", false);
                if (isAdvancedTable)
                {
                    listTable.Attr("tk-advanced-table","");
                    listTable.Attr("data-col-name",vcol.RuntimeName);
                    listTable.Attr("data-class-name",vclass.RuntimeName);
                    tableContent.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__content] + "--advanced");
                }
                // The table itself is focusable in document order. IsSeekerResultGrid is copied
                // onto it as an attribute.
                listTable.Attr("tabindex", "0");
                if (vclass.TaggedValues.ValueForTagBoolean("IsSeekerResultGrid",false))
                    listTable.Attr("IsSeekerResultGrid", "true");
                listTable.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__native]);
               
                var tableHead = listTable.AddHeaderRow();
                tableHead.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-row");
                var numberOfColumns = 0;
                var showncolumns = new List<ViewModelColumn>();

                if (isStriped)
                {
                    listTable.AddClass("striped");
                }

                /* Multiselect begin */
                if (isMultiselect)
                {
                    var multiSelectTag = new HtmlTag("th");
                    multiSelectTag.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell");
                    multiSelectTag.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell--multiselect");
                    multiSelectTag.AddClass("multiselectcol");
                    var multiSelect = GetCheckboxForMultiSelect(vclass, true);
                    multiSelectTag.Append(multiSelect);
                    
                    if (HasMultiselectSubColumn)
                        multiSelectTag.Attr("ng-show", CreateDataBindingExpressionForSubcolumn("MultiselectVisible", vcol));

                    tableHead.Append(multiSelectTag);
                }
                /* Multiselect end */

                foreach (var c in vclass.Columns)
                {
                    // Columns listed in RenderSettings.TableColumnsExcludeNames are skipped here
                    // and in the colgroup and cell loops, so header cells, col elements and body
                    // cells stay aligned.
                    if (RenderSettings.TableColumnsExcludeNames != null && RenderSettings.TableColumnsExcludeNames.Contains(c.RuntimeName))
                        continue;
                    RenderTableHeaderColumn(c, isAdvancedTable, tableHead, isSeeker, vclass, showncolumns, ref numberOfColumns);
                }

                if (hascontextmenu && !ShowContextActions && !isAdvancedTable)
                {
                    var headerCell = tableHead.Header("");
                    headerCell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell");
                    headerCell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell--context");
                    headerCell.Attr("role", "columnheader");
                }

                // Widths are split by column-span units. The budget starts at 100, loses 2 for a
                // multiselect column and 1 for a context column, and is divided with integer
                // division. For example, 97 over 4 spans gives 24 per span, so a column spanning 2
                // gets 48%; the leftover percent is not assigned.
                if (numberOfColumns > 0)
                {
                    var colGroup = new HtmlTag("colgroup");
                    var errorMarginPercentage = 100;
                    if (isMultiselect)
                    {
                        var col = new HtmlTag("col");
                        col.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__column");
                        col.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__column--multiselect");
                        if (HasMultiselectSubColumn)
                        {
                            col.Attr("ng-show", CreateDataBindingExpressionForSubcolumn("MultiselectVisible", vcol));
                        }
                        colGroup.Append(col);
                        errorMarginPercentage -= 2;
                        listTable.Attr("multiselect", "");
                    }
                    if (hascontextmenu && !ShowContextActions && !isAdvancedTable)
                        errorMarginPercentage--;
                    var widthpercentage = errorMarginPercentage/numberOfColumns;
  
                    listTable.Attr("data-cols",numberOfColumns.ToString());

                    foreach (var col in showncolumns)
                    {
                        if (RenderSettings.TableColumnsExcludeNames != null && RenderSettings.TableColumnsExcludeNames.Contains(col.RuntimeName))
                            continue;
                        RenderOneColElement(col, colGroup, widthpercentage);
                    }


                    if (hascontextmenu && !ShowContextActions && !isAdvancedTable)
                    {
                        var col = new HtmlTag("col");
                        // A 1px width keeps the context column as narrow as its content allows.
                        col.Attr("style", "width: 1px;");
                        col.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__column");
                        col.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__column--context");
                        colGroup.Append(col);
                    }
                   
                    listTable.Append(colGroup);
                }
                // True when any column is a per-column style or style-class carrier (suffix
                // '_'+StyleColumnName or '_'+StyleClassColumnName). Cell rendering then binds
                // those carriers instead of showing them.
                var columnsStyled = (vclass.Columns.Where(c => (c.RuntimeName.EndsWith("_" + StyleColumnName) || c.RuntimeName.EndsWith("_" + StyleClassColumnName))).Count()) > 0;
                var bodyrowTemplate = CreateTableBodyrowTemplate(listTable, vclass, isMultiselect);
                bodyrowTemplate.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__row");

                AddActionsToRow(bodyrowTemplate, vclass);
                AddDragActions(listTable, bodyrowTemplate, vclass);

                // In-grid editing needs both the Angular renderer and a class tagged Editable
                // 'true'.
                var Editable = (this is AngularControlRenderer) && string.Equals(vclass.TaggedValues.ValueForTag("Editable", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
                if(Editable)
                {
                    tableContent.AddClass("editable");
                }

                foreach (var c in vclass.Columns)
                {
                    if (RenderSettings.TableColumnsExcludeNames != null && RenderSettings.TableColumnsExcludeNames.Contains(c.RuntimeName))
                        continue;
                    RenderOneTableColumnCell(vclass, columnsStyled, bodyrowTemplate, Editable, c);
                }

                // Runs before the context-menu cell is added. Only data and action cells, plus
                // whatever CreateTableBodyrowTemplate already put in the row, get tabindex 1, and
                // the first of them is marked firstvisiblecolumn.
                var first = true;
                foreach (var cell in bodyrowTemplate.Children)
                {
                    cell.Attr("tabindex", "1");
                    if(first)
                        cell.AddClass("firstvisiblecolumn");
                    first = false;
                }

                // The body context cell depends only on ShowOldContextMenu. The header cell and
                // col element above also require a non-advanced table.
                if(hascontextmenu && !ShowContextActions)
                {
                    var contextMenuCell = bodyrowTemplate.Cell();
                    contextMenuCell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell");
                    contextMenuCell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell--context");
                    var actionWrapper = new HtmlTag("div").AddClass("show-actions");
                    var moreOptionsButton = new HtmlTag("button").Attr("role", "button").AddClasses("tk-button__native", "fab", "flat", "icon-button", "ripple-effect", "context-actions");
                    var buttonContent = new HtmlTag("span").AddClass("mi").Text("more_vert");
                    //The tooltip gets it's own overlay, so let's not create it if it isnt needed
                    if(!isAdvancedTable)
                    {
                        var buttonInformation = new HtmlTag("md-tooltip").Attr("md-direction", "left").Text("Show actions");
                        moreOptionsButton.Append(buttonInformation);
                    }

                    moreOptionsButton.Append(buttonContent);
                    actionWrapper.Append(moreOptionsButton);
                    contextMenuCell.Append(actionWrapper);
                }

                tableContent.Append(listTable);
                AddDocumentation("Data in Grid", tableContent, vclass.RootColumn);

                AddTabOrderForColumn(vclass.RootColumn, tableContent);
                parentTag.Append(tableContent);

                // Seeker results with a pager get their more buttons appended to the grid's
                // parent, after the table content.
                if(vclass.IsSeekerResultWithPager())
                {
                    DoAllSeekMoreButtons(parentTag, vclass);
                }

                
            }
        }

        /// <summary>
        /// Adds the min-height modifier when the view model's root class sits in a placing
        /// container. A null anywhere along that chain leaves the content unmarked.
        /// </summary>
        private void MaybeSetMinHeightClass(HtmlTag tableContent, ViewModelClass vclass)
        {
            if (vclass?.ViewModel?.RootViewModelClass?.PlacingContainer != null)
            {
                tableContent.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__content] + "--min-height");
            }
        }

        /// <summary>
        /// Writes one col element with colspan and colname. Unstyled or action columns get a width
        /// of colSize per span unit, rounded to one decimal: 24 per unit and span 2 gives
        /// 'width:48%;'. Styled columns get their style binding instead of a width. Both forms
        /// highlight the column when vSeekerHiliteColumn names it.
        /// </summary>
        private void RenderOneColElement(ViewModelColumn vmcol, HtmlTag colGroup, double colSize)
        {
            var col = new HtmlTag("col");
            col.Attr("colspan", vmcol.ColSpanWhenInGrid.ToString());
            col.Attr("colname", vmcol.RuntimeName);
            colGroup.Append(col);
            col.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__column");
            if(String.IsNullOrEmpty(vmcol.StyleRef) || vmcol.IsAction)
            {
                col.Attr("style", $"width:{Math.Round(colSize, 1) * vmcol.ColSpanWhenInGrid}%;");
                col.Attr("ng-class", $"{{'{BEM_BlockName[CSSControlType.ctGrid]}__highlite': ViewModelRoot.VM_Variables.vSeekerHiliteColumn === '{vmcol.Name}'}}");
            }
            else
            {
                var byStyleRef = $"{ViewModelRoot}.VM_Status.{vmcol.NameOfStyleColumnInRootHandle()}";
                col.Attr("ng-class", $"[{byStyleRef},{{'{BEM_BlockName[CSSControlType.ctGrid]}__highlite': ViewModelRoot.VM_Variables.vSeekerHiliteColumn === '{vmcol.Name}'}}" + "]");
            }
            AddShowExpression(vmcol, col);
        }

        /// <summary>
        /// Adds the header cell for one column. A shown column is recorded in colsthatshow, and its
        /// grid span is added to totalUsedColUnits for the width split. Picklist helpers, detail
        /// associations, style carriers and '_ReadOnly' columns get no header. An action gets an
        /// empty action header unless another column renders it.
        /// </summary>
        private void RenderTableHeaderColumn(ViewModelColumn c, bool isAdvancedTable, TableRowTag hr, bool ClientSortable, ViewModelClass vclass, List<ViewModelColumn> colsthatshow, ref int totalUsedColUnits)
        {
            string clientmodeltype = null;

            if (!c.ColumnUsedForPickList && c.DetailAssociation == null && !c.IsAction &&
            c.RuntimeName != StyleColumnName && !c.RuntimeName.EndsWith("_" + StyleColumnName)
                 && c.RuntimeName != StyleClassColumnName && !c.RuntimeName.EndsWith("_" + StyleClassColumnName)
                 && !c.RuntimeName.EndsWith("_ReadOnly"))
            {
                var headerText = c.PresentationString;
                var expressionLbl = c.GetLabelExpressionColumnIfGrid();

                if (expressionLbl != null)
                {
                    HtmlTag ignorme;
                    headerText = Get_DisplayExpressionForColumn(expressionLbl, out ignorme);
                }

                // Advanced tables get an empty th with the text in a span; otherwise the text goes
                // directly into the th. The title attribute repeats the text in both cases.
                var tableHeader = isAdvancedTable ? hr.Header("") : hr.Header(headerText);
                if (isAdvancedTable)
                {
                    var span = new HtmlTag("span").Text(headerText);
                    tableHeader.Append(span);
                }

                tableHeader.Attr("title", headerText);

                tableHeader.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell");
                tableHeader.Attr("role", "columnheader");
                var valuecolumn = ViewModelRoot + ".VM_Status." + c.NameOfStyleColumnInRootHandle();

                //---------------
                // SORTING
                //---------------

                Boolean.TryParse(c.TaggedValues.ValueForTag("SeekerSortable", null), out var ColumnSeekerSortable);
                bool ColumnClientSortable;

                // A column-level ClientSortable tag that parses as a bool overrides the grid-wide
                // default. SeekerSortable is false when missing or unparsable. Both can be on,
                // which adds both sort actions and both class sets.
                if (Boolean.TryParse(c.TaggedValues.ValueForTag("ClientSortable", null), out bool ColumnHasClientSort))
                    ColumnClientSortable = ColumnHasClientSort; //Local overrides what the grid says
                else
                    ColumnClientSortable = ClientSortable; //Local does not exist, we use classwide

                if (ColumnSeekerSortable)
                {
                    tableHeader.AddClass("order-enabled");
                    AddColumnHeaderSortingAction(c, tableHeader, false);
                }

                if (ColumnClientSortable)
                {
                    tableHeader.AddClass("order-enabled");
                    AddColumnHeaderSortingAction(c, tableHeader, true);
                }

                // Builds an ng-class array: the style status entry, then ascending and descending
                // objects for each enabled sort mode. For class Person, column Name with client
                // sort, it adds {'ascending': Person_OrderColumnName === 'Name' &&
                // !Person_OrderColumnReverseState } and the matching descending object. Seeker
                // sort uses the vSeekerOrder variables under the root.
                var valuenamedirectory = "[" + valuecolumn + 
                    (!ColumnClientSortable ? "" : $",{{'ascending': {vclass.RuntimeName}_OrderColumnName === '{c.RuntimeName}' && !{vclass.RuntimeName}_OrderColumnReverseState }}, {{'descending': {vclass.RuntimeName}_OrderColumnName === '{c.RuntimeName}' && {vclass.RuntimeName}_OrderColumnReverseState }}") +
                    (!ColumnSeekerSortable ? "" : $",{{'ascending': {ViewModelRoot}.VM_Variables.vSeekerOrderColumnName === '{c.RuntimeName}' && !{ViewModelRoot}.VM_Variables.vSeekerOrderReverseState }}, {{'descending': {ViewModelRoot}.VM_Variables.vSeekerOrderColumnName === '{c.RuntimeName}' && {ViewModelRoot}.VM_Variables.vSeekerOrderReverseState }}") +
                     "]";

                tableHeader.Attr("ng-class", valuenamedirectory);
                AddShowExpression(c, tableHeader);

                tableHeader.Attr("colname", c.RuntimeName);


                if (c.ExpressionResultType != null && c.ExpressionResultType.ObjectType != null)
                    clientmodeltype = c.ExpressionResultType.ObjectType.StripNullable().Name;
                else if (c.ExpressionResultType != null)
                    clientmodeltype = c.ExpressionResultType.Name;

                if (clientmodeltype != null)
                    tableHeader.Attr("modeltype", clientmodeltype);
                // Only Double, Int32 and Decimal headers get the numeric class.
                if (clientmodeltype == "Double" || clientmodeltype == "Int32"||clientmodeltype=="Decimal")
                    tableHeader.AddClass("numeric");

               
                
                colsthatshow.Add(c);

                totalUsedColUnits += c.ColSpanWhenInGrid;
            }
            else if (c.IsAction && c.GetActionRenderedBy() == null)
            {
                var actionHeader = hr.Header("");
                actionHeader.Attr("role", "columnheader");
                actionHeader.Attr("colname", c.RuntimeName);
                actionHeader.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__header-cell action");

                var valuenamedirectory = ViewModelRoot + ".VM_Status." + c.NameOfStyleColumnInRootHandle();

                actionHeader.Attr("ng-class", valuenamedirectory);

                colsthatshow.Add(c);
                totalUsedColUnits += c.ColSpanWhenInGrid;
            }
        }

        /// <summary>
        /// Draws embedded views as a one-cell row template. Its iframe src comes from
        /// StreamingViewModelClient.GetIFrameUserControlUrl with the 'ViewModel' column's class and
        /// value expressions. Returns true when it rendered, so RenderTable stops there. Returns
        /// false when the ViewModel tag is empty or the class has no 'ViewModel' column.
        /// </summary>
        private bool CheckListViewWithViewModel(ViewModelClass vclass, HtmlTag parentTag)
        {
            var viewUserControlName = vclass.TaggedValues.ValueForTag("ViewModel", "");

            var vmcol = vclass.ColumnFromName("ViewModel");

            if (viewUserControlName != "" && vmcol != null)
            {
                var tableContent = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__content]);
                MaybeSetMinHeightClass(tableContent, vclass);

                var listTable = new TableTag();
                listTable.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__native]);

                var bodyrowTemplate = CreateTableBodyrowTemplate(listTable, vclass, false);
                bodyrowTemplate.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__row");

                var uri = bodyrowTemplate.Cell();
                uri.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell");
                var iframe = uri.Add("iframe");
                iframe.Attr("ng-src",
                    $"{{{{StreamingViewModelClient.GetIFrameUserControlUrl({Get_modelExpressionForVMClass(vmcol)}, {Get_modelExpressionForColumn(vmcol)})}}}}");
                iframe.Attr("width", "100%");
                iframe.Attr("height", "100%");

                tableContent.Append(listTable);

                AddDocumentation("Views in Grid", tableContent, vclass.RootColumn);

                AddTabOrderForColumn(vclass.RootColumn, tableContent);
                parentTag.Append(tableContent);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends the body cell for one column to the row template. The data branch tries images,
        /// byte arrays, image URLs and booleans in order, then falls back to a text div with an
        /// optional link, action wrapper, style bindings and inline editor. Actions not rendered by
        /// or for another column become buttons. Columns named exactly like the style columns bind
        /// the whole row instead.
        /// </summary>
        private void RenderOneTableColumnCell(ViewModelClass vclass, bool Styled, TableRowTag bodyrowTemplate, bool Editable, ViewModelColumn c)
        {
            string clientmodeltype = null;

            ViewModelColumn overriderheadercol = null;
            bool switchedReadonly = c.RuntimeName.EndsWith("_ReadOnly");

            var AdvancedTable = String.Equals(vclass.TaggedValues.ValueForTag("AdvancedTable", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase) || RenderSettings.AdvancedTables;

            if (Editable)
            {
                // In editable grids, a bool column '<col>_ReadOnly' on the owning display class
                // gives each row its own readonly flag. A non-bool column of that name is ignored.
                overriderheadercol=c.OwningDisplayClass.ColumnFromName(c.RuntimeName + "_ReadOnly");
                if (overriderheadercol != null && overriderheadercol.GetNonNullableResultType() != typeof(bool)) overriderheadercol = null; //Bool expression to be able to turn off...
                switchedReadonly = c.RuntimeName.EndsWith("_ReadOnly");
            }

            // Picklist helpers, detail associations, actions, exact style columns and '_ReadOnly'
            // columns get no data cell.
            if (!c.ColumnUsedForPickList && c.DetailAssociation == null && !c.IsAction &&
            c.RuntimeName != StyleColumnName && c.RuntimeName != StyleClassColumnName && !switchedReadonly )
            {
                if (c.ExpressionResultType != null && c.ExpressionResultType.ObjectType != null)
                    clientmodeltype = c.ExpressionResultType.ObjectType.StripNullable().Name;
                else if (c.ExpressionResultType != null)
                    clientmodeltype = c.ExpressionResultType.Name;

                // When the class has style carriers, the carriers themselves (the '_Style' and
                // '_StyleClass' suffixes) are not rendered as cells.
                if (!Styled || (!c.RuntimeName.EndsWith("_" + StyleColumnName) &&
                    !c.RuntimeName.EndsWith("_" + StyleClassColumnName)))
                {
                    var cell = bodyrowTemplate.Cell();
                    cell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell");


                    cell.Attr("colname", c.RuntimeName);
                    AddShowExpression(c, cell);

                    var renderedacellcompleted = false;

                    var colviewinfo = c.TaggedValueLocalAndModelInfo(UmlRt.EcoTaggedValues.BlobType.Tag);

                    var tagValue = c.TaggedValues.GetItemByTag("BlobDownloadLink");
                    // True when BlobDownloadLink exists with any value other than 'false' in any
                    // letter case, including an empty value. It turns image and blob columns into
                    // download links.
                    var datafileNameWillBeNull = tagValue != null && tagValue.Value != null && tagValue.Value.ToLower() != "false";

                    // The view kind is compared against the exact value 'Image' here. The image
                    // markup, wrapped in the action anchor when an action renders the column, is
                    // added to the cell as an HTML string.
                    if (colviewinfo == "Image" && !datafileNameWillBeNull)
                    {
                        var sizestring = " width='" + (c.ColSpanWhenInGrid * c.ViewModelClass.ViewModel.ColWidth) + "'";
  
                        var innertag = GetHtmlForImageInGrid(c, sizestring, Get_modelExpressionForVMClass(c));
                        if(c.GetRendersAction()!=null)
                            innertag = GetHtmlForRenderedByAction(c, innertag, true);

                        cell.AppendHtml($"{innertag}");
                        renderedacellcompleted = true;
                    }

                    // For byte[] cells the download link takes precedence over the Blob view. In
                    // the Blob case only the Angular renderer sets the anchor's class, href and
                    // text.
                    if (c.ExpressionResultType != null && c.ExpressionResultType.ObjectType == typeof(byte[]))
                    {
                        if (datafileNameWillBeNull)
                        {
                            var content = GetPresentationForFiledownloadConsiderFilenameProperty(c);
                            var singleFieldBlob = (this is AngularControlRenderer)
                                ? new LinkTag(content, $"{GetSourceUrlExpressionForBlob(c)}") 
                                : new LinkTag(content, $"{GetSourceUrlExpressionForBlob(c)}");
                            cell.Append(singleFieldBlob);
                            renderedacellcompleted = true;
                        }
                        else if (colviewinfo == "Blob")
                        {
                            var download = new HtmlTag("a");
                            if (this is AngularControlRenderer)
                            {
                                download.AddClass(BEM_BlockName[CSSControlType.ctLink] + BEM_ElementName[CSSBEMElement.bEm__native]);
                                download.Attr("ng-href", $"{GetSourceUrlExpressionForBlob(c)}");
                                download.Text(GetPresentationForFiledownloadConsiderFilenameProperty(c));
                            }

                            cell.Append(download);
                            renderedacellcompleted = true;
                        }
                    }


                    var dataImageUrl = c.TaggedValues.GetItemByTag("DataIsImageUrl");
                    // DataIsImageUrl appends an img after any earlier content, so it can share a
                    // cell with output from the branches above.
                    if (dataImageUrl != null && dataImageUrl.Value != null && dataImageUrl.Value.ToLower() =="true")
                    {
                        var img = new HtmlTag("img");
                        if (this is AngularControlRenderer)
                            img.Attr("ng-src", $"{{{{row{vclass.NestingLevelPostfix}.{c.RuntimeName}}}}}");
                        else
                            img.Attr("src", GetSourceUrlExpressionForBlob(c));
                        img.AddClass("img-responsive");
                        if (c.GetRendersAction() != null)                 
                            img = GetHtmlForRenderedByAction(c, img, true);
                        
                        AddClassStyleExpression(c, img);
                        cell.Append(img);
                        renderedacellcompleted = true;
                    }
               

                    // Boolean cells use a grid checkbox that is forced readonly unless the grid is
                    // editable. An action that renders the column is attached to the checkbox
                    // itself.
                    if (clientmodeltype == "Boolean")
                    {
                        CSSControlType i;
                        var check = GetHtmlForCheckbox(c, true, out i, !Editable);
                        if (c.GetRendersAction()!=null)
                            AddActionForColumn(c.GetRendersAction(), check);
                        AddClassStyleExpression(c, cell);
                        AddClassStyleExpression(c, check);
                        cell.Append(check);
                        renderedacellcompleted = true;
                    }

                    // Once a special cell is done, only cell-level style bindings are added. With
                    // SkipStyleLogic 'true' the style column is bound as inline style text,
                    // otherwise as ng-class. The StyleClass carrier is applied afterwards, and
                    // since Attr sets by name, its ng-class replaces the earlier one.
                    if (Styled & renderedacellcompleted)
                    {
                        ViewModelColumn ClassStyleColumn = null;
                        ViewModelColumn InlineStyleColumn = null;

                        ClassStyleColumn = c.GetExplicitColumnFor_Style();

                        InlineStyleColumn = vclass.Columns
                             .Where(sc => sc.RuntimeName == c.RuntimeName + "_" + StyleClassColumnName)
                             .FirstOrDefault();

                        if (ClassStyleColumn != null)
                        {
                            var skipStyleLogic = String.Equals(ClassStyleColumn.TaggedValues.ValueForTag("SkipStyleLogic", "false"),
                                                                    bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

                            if ((this is AngularControlRenderer))
                            {
                                if (ClassStyleColumn != null)
                                {
                                    if (skipStyleLogic)
                                        cell.Attr("ng-attr-style", $"{{{{row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}}}}}");
                                    else
                                        cell.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}");
                                }
                            }
                        }

                        if (InlineStyleColumn != null)
                        {
                            if ((this is AngularControlRenderer))
                                cell.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{InlineStyleColumn.RuntimeName}");
                        }
                    }
                    else if (renderedacellcompleted == false)
                    {

                        // Default cell: a div holding markup, an action-wrapped div, a DataIsLink
                        // anchor whose text comes from the row's '<col>_LinkText' when present, or
                        // plain text.
                        HtmlTag displayIsMarkup;
                        var text = new HtmlTag("div");
                        var htmltext = Get_DisplayExpressionForColumn(c, out displayIsMarkup);

                        if (displayIsMarkup != null)
                            text.Append(displayIsMarkup);
                        else
                        {
                            var hasTextAsLink = c.TaggedValues.ValueForTag("DataIsLink", "").ToLower() == "true";

                            if (c.GetRendersAction() != null)
                            {
                                var contentDiv = new HtmlTag("div");
                                contentDiv.Text(htmltext);
                                HtmlTag outerTag = GetHtmlForRenderedByAction(c, contentDiv, false);
                                text.Append(outerTag);
                            }
                            else if (hasTextAsLink)
                            {
                                var link = new HtmlTag("a");
                                AddHyperLinkToTag(c, link);
                                link.AddClass(BEM_BlockName[CSSControlType.ctLink] + BEM_ElementName[CSSBEMElement.bEm__native]);
                                var start = new HtmlTag("span");
                                start.AddClass(BEM_BlockName[CSSControlType.ctLink] + "__text");
                                if (c.ViewModelClass.ColumnFromName($"{c.RuntimeName}_LinkText") != null)
                                {
                                    start.Text($"{{{{row{vclass.NestingLevelPostfix}.{c.RuntimeName}_LinkText}}}}");
                                }
                                else
                                {
                                    start.Text(c.PresentationString);
                                }
                         
                                link.Append(start);

                                text.Append(link);
                            }
                            else
                                text.Text(htmltext);
                        }
                        

                        AddClassStyleExpression(c, cell);


                        if (clientmodeltype != null)
                        {
                            text.Attr("modeltype", clientmodeltype);
                        }

                        // Body cells get the numeric class for Double, Int32, Decimal, Int16,
                        // Int64 and Byte.
                        if (clientmodeltype == "Double" || clientmodeltype == "Int32" || clientmodeltype == "Decimal"|| clientmodeltype == "Int16"|| clientmodeltype == "Int64"|| clientmodeltype == "Byte")
                        {
                            cell.AddClass("numeric");
                        }

                        ViewModelColumn ClassStyleColumn = null;
                        ViewModelColumn InlineStyleColumn = null;

                        // Non-Angular renderers write the style column's display expression
                        // directly as style or class; Angular binds the row's property instead.
                        if (Styled)
                        {
                            ClassStyleColumn = c.GetExplicitColumnFor_Style();

                            InlineStyleColumn = vclass.Columns
                                 .Where(sc => sc.RuntimeName == c.RuntimeName + "_" + StyleClassColumnName)
                                 .FirstOrDefault();

                            if (ClassStyleColumn != null)
                            {
                                var skipStyleLogic = String.Equals(ClassStyleColumn.TaggedValues.ValueForTag("SkipStyleLogic", "false"),
                                                                       bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

                                if ((this is AngularControlRenderer))
                                {
                                    if (ClassStyleColumn != null)
                                    {
                                        if (skipStyleLogic)
                                            text.Attr("ng-attr-style", $"{{{{row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}}}}}");
                                        else
                                            cell.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}");
                                    }
                                }
                                else
                                {
                                    if (ClassStyleColumn != null)
                                    {
                                        if (skipStyleLogic)
                                            text.Attr("style", Get_DisplayExpressionForColumn(ClassStyleColumn, out displayIsMarkup));
                                        else
                                            cell.Attr("class", Get_DisplayExpressionForColumn(ClassStyleColumn, out displayIsMarkup));
                                    }
                                }
                            }

                            if (InlineStyleColumn != null)
                            {
                                if ((this is AngularControlRenderer))
                                    text.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{InlineStyleColumn.RuntimeName}");
                                else
                                    text.AddClass(Get_DisplayExpressionForColumn(InlineStyleColumn, out displayIsMarkup));
                            }
                        }

                        // Advanced tables also place the display value in the div's title.
                        if (AdvancedTable)
                            text.Attr("title", htmltext);

                        cell.Append(text);

                        // Editable grids add an editor beside the text for mutable columns. It is
                        // a dense combobox bound to the row's picklist property, or an input with
                        // the grid modifier.
                        if (c.ExpressionResultIsImmutable == false && Editable)
                        {
                            HtmlTag tag = null;

                            var cssControlType = CSSControlType.ctUnknown;
                            CSSBEMModifier cssBemModifier = CSSBEMModifier.noModifier;
                            if (c.ColumnForPickList != null)
                            {
                                var picklistexpression = "row" + vclass.NestingLevelPostfix + "." + c.ColumnForPickList.RuntimeName; //don't creat vmroot. stuff
                                tag = GetComboboxHtmlForColumn(c, picklistexpression);
                                tag.AddClass("dense");
                                text.Text(GetHtmlTextForComboboxPresentationNotEditable(c));
                            }
                            else
                            {
                                tag = GetInputHtmlForColumn(c, ref cssControlType, ref cssBemModifier);
                                tag.AddClass(BEM_BlockName[CSSControlType.ctInputField] + BEM_ElementName[CSSBEMElement.bEm__container] + BEM_ModifierName[CSSBEMModifier.input__grid]);
                            }

                            // The readonly binding normally comes from VM_Status. With a per-row
                            // '<col>_ReadOnly' column, the editor's first child gets its
                            // ng-readonly replaced by 'row<postfix>.<col>_ReadOnly'. That child is
                            // the native input, textarea or select, or the icon span when
                            // IconInInput puts it first.
                            var readonlyexpression = ViewModelRoot + ".VM_Status." 
                                + c.NameOfReadOnlyColumnInRootHandle();

                            if (overriderheadercol != null)
                            {
                                readonlyexpression ="row" + vclass.NestingLevelPostfix + "." + overriderheadercol.RuntimeName;
                                tag.Children[0].RemoveAttr("ng-readonly");
                                tag.Children[0].Attr("ng-readonly", readonlyexpression);
                            }

                            // The ng-if values are fixed at generation time from IsStatic. For a
                            // non-static column the editor gets '!false' and the text 'false', so
                            // only the editor shows. A static column shows only the text.
                            tag.Attr("ng-if", $"!{c.IsStatic.ToString().ToLower()}");

                            // With a style column, the editor's own class binding is replaced by
                            // the row's style property (Angular) or by the evaluated class (other
                            // renderers).
                            if (ClassStyleColumn != null)
                            {
                                tag.RemoveAttr("ng-class");
                                if ((this is AngularControlRenderer))
                                    tag.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}");
                                else
                                    tag.AddClass(Get_DisplayExpressionForColumn(ClassStyleColumn, out displayIsMarkup));
                            }

                            cell.Append(tag);
                            text.Attr("ng-if", c.IsStatic.ToString().ToLower());
                        }
                    }
                }
            }
            else if (c.IsAction && c.GetActionRenderedBy() == null && c.GetRendersAction()==null)
            {
                // Builds the action cell: a dense button that runs the column's action, with an
                // icon span and, unless IconButton is 'true', a text span. The title and text come
                // from a label-expression column when one exists.
                var icon = c.TaggedValues.ValueForTag("Icon", "");
                var iconPosition = c.TaggedValues.ValueForTag("IconPosition", "");
                var iconButton = String.Equals(c.TaggedValues.ValueForTag("IconButton", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
                var headerText = c.PresentationString;
                var expressionLbl = c.GetLabelExpressionColumnNoneGrid();

                if (expressionLbl != null)
                {
                    HtmlTag ignorme;
                    headerText = Get_DisplayExpressionForColumn(expressionLbl, out ignorme);
                }

                var cell = bodyrowTemplate.Cell();
                cell.Attr("colname", c.RuntimeName);
                cell.AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell");

                var commandLink = new HtmlTag("button").Attr("type", "button").Attr("title", headerText).AddClass(BEM_BlockName[CSSControlType.ctButton] + BEM_ElementName[CSSBEMElement.bEm__native]).AddClass("dense").AddClass("ripple-effect");
                AddActionForColumn(c, commandLink);
                AddClassStyleExpression(c, commandLink);
                AddClassStyleExpression(c, cell);
                AddShowExpression(c, commandLink);
                AddDisableExpression(c, commandLink);
                if (icon != null)
                {
                    var iconTag = new HtmlTag("span");
                    iconTag.AddClass("mi");
                    iconTag.Text(icon);
                    commandLink.Append(iconTag);
                }
                
                if (iconPosition == "after")
                {
                    commandLink.AddClass("icon-after");
                }

                if (!iconButton)
                {
                    var content = new HtmlTag("span");
                    content.AddClass(BEM_BlockName[CSSControlType.ctButton] + "__text").Text(headerText);
                    commandLink.Append(content);
                }
                else
                {
                    commandLink.AddClass("icon-button");
                }


                if (Styled)
                {
                    ViewModelColumn ClassStyleColumn = null;
                    ViewModelColumn InlineStyleColumn = null;

                    ClassStyleColumn = c.GetExplicitColumnFor_Style();

                    InlineStyleColumn = vclass.Columns
                         .Where(sc => sc.RuntimeName == c.RuntimeName + "_" + StyleClassColumnName)
                         .FirstOrDefault();

                    if (ClassStyleColumn != null)
                    {
                        var skipStyleLogic = String.Equals(ClassStyleColumn.TaggedValues.ValueForTag("SkipStyleLogic", "false"),
                                                               bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

                        if ((this is AngularControlRenderer))
                        {
                            if (ClassStyleColumn != null)
                            {
                                if (skipStyleLogic)
                                    cell.Attr("ng-attr-style", $"{{{{row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}}}}}");
                                else
                                    cell.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{ClassStyleColumn.RuntimeName}");
                            }
                        }
                    }

                    if (InlineStyleColumn != null)
                    {
                        if ((this is AngularControlRenderer))
                            cell.Attr("ng-class", $"row{vclass.NestingLevelPostfix}.{InlineStyleColumn.RuntimeName}");
                    }
                }

                cell.AddClass("action");

                cell.Append(commandLink);
            }

            // Exact style columns bind the whole row template. The first string piece is
            // interpolated, so its four braces become two, while the closing braces come from a
            // plain literal. The result is '{{row<postfix>.<StyleColumnName>}}'.
            if (c.RuntimeName == StyleColumnName)
                bodyrowTemplate.Attr("ng-attr-style", $"{{{{row{vclass.NestingLevelPostfix}." + StyleColumnName + "}}");
            if (c.RuntimeName == StyleClassColumnName)
                bodyrowTemplate.Attr("ng-class", $"row{vclass.NestingLevelPostfix}." + StyleClassColumnName);
        }

        /// <summary>
        /// Download link text: the class's FileName column is used first, then
        /// '&lt;col&gt;_FileName', and otherwise the presentation string.
        /// </summary>
        private string GetPresentationForFiledownloadConsiderFilenameProperty(ViewModelColumn c)
        {

            var content = c.PresentationString;
                    if (c.ViewModelClass.ColumnFromName("FileName") != null)
                    {
                        HtmlTag ignorme;
                        content = Get_DisplayExpressionForColumn(
                            c.ViewModelClass.ColumnFromName("FileName"), out ignorme);
                    }
                    else if (c.ViewModelClass.ColumnFromName($"{c.RuntimeName}_FileName") != null)
                    {
                        HtmlTag ignorme;
                        content = Get_DisplayExpressionForColumn(
                            c.ViewModelClass.ColumnFromName($"{c.RuntimeName}_FileName"), out ignorme);
                    }

            return content;
        }

        /// <summary>
        /// Renders an action as a button with an icon and either text or icon-only style, plus a
        /// tooltip from the abstract action's HintWhenEnabled. The first action of a seeker view
        /// model without DoNotSearchOnEnter also gets the seekeraction class. The parent is classed
        /// as a button block with NoLabel.
        /// </summary>
        public override void RendererOfAction(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
            var info = GC.RenderingReference as Eco.BootstrapLayout.ActionRenderInfo;
            var col = info.column;
            var action = info.action;

            var icon = col.TaggedValues.ValueForTag("Icon", "");
            var iconPosition = col.TaggedValues.ValueForTag("IconPosition", "");
            var iconButton = String.Equals(col.TaggedValues.ValueForTag("IconButton", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
            var commandLink = new HtmlTag("button");
            var headerText = col.PresentationString;
            var expressionLbl = col.GetLabelExpressionColumnNoneGrid();

            if (expressionLbl != null)
            {
                HtmlTag ignorme;
                headerText = Get_DisplayExpressionForColumn(expressionLbl, out ignorme);
            }

            commandLink.Attr("type", "button").Attr("title", headerText).AddClass(BEM_BlockName[CSSControlType.ctButton] + BEM_ElementName[CSSBEMElement.bEm__native]).AddClass("ripple-effect");
            AddActionForColumn(col, commandLink);
            AddClassStyleExpression(col, commandLink);
            AddShowExpression(col, commandLink);
            AddDisableExpression(col, commandLink);
            if (icon != null)
            {
                var iconTag = new HtmlTag("span");
                iconTag.AddClass("mi");
                iconTag.Text(icon);
                commandLink.Append(iconTag);
            }

            if (iconPosition == "after")
            {
                commandLink.AddClass("icon-after");
            }

            if (!iconButton)
            {
                var content = new HtmlTag("span");
                content.AddClass(BEM_BlockName[CSSControlType.ctButton] + "__text");
                content.Text(headerText);
                commandLink.Append(content);
            }
            else
            {
                commandLink.AddClass("icon-button");
            }
            if (col.ViewModel.IsSeeker() && col.ViewModel.GetFirstSeekerAction()==col
                 && col.ViewModel.TaggedValues.GetItemByTag("DoNotSearchOnEnter") == null)
                commandLink.AddClass("seekeraction");

            if (col.GetAbstractAction() != null && !String.IsNullOrEmpty(col.GetAbstractAction().HintWhenEnabled))
            {
                var tooltip = new HtmlTag("md-tooltip");
                tooltip.Attr("md-direction", "top");
                tooltip.Text(col.GetAbstractAction().HintWhenEnabled);
                commandLink.Append(tooltip);
            }
            AddDocumentation("Action", commandLink, col);
            parentTag.Append(commandLink);
            parentTag.AddClass(CSSControlType.ctButton.ToString());
            parentTag.AddClass(BEM_BlockName[CSSControlType.ctButton]);
            parentTag.AddClass("NoLabel");
            AddTabOrderForColumn(col, commandLink);
        }

        /// <summary>
        /// Leaves parentTag unchanged, so in-place popups produce no markup from this renderer.
        /// </summary>
        public override void RendererOfInplacePopup(Eco.BootstrapLayout.GridControl GC, HtmlTag parentTag)
        {
        }

        /// <summary>
        /// Returns label and value widths in grid units. With UseRectangleWidth both equal the
        /// rectangle width. Otherwise the label gets PresentationStringColSpan scaled to 12 over
        /// GridBoxWidth with integer division, at least 1, and the value gets the rest of BsWidth,
        /// raised to 1 when exactly 0. Span 3 over 12 gives label 3 and, with BsWidth 12, value 9;
        /// span 1 over 24 gives 0, raised to 1.
        /// </summary>
        protected void DefaultControlLabelValueWidths(Eco.BootstrapLayout.GridControl GC, out int BsLabelWidth, out int BsValueWidth)
        {

            if (GC.UseRectangleWidth)
            {
                BsLabelWidth = GC.rectangle.Width;
                BsValueWidth = GC.rectangle.Width;
            }
            else
            {   
                var vcol = GC.RenderingReference as ViewModelColumn;
                BsLabelWidth = 0;
                BsValueWidth = 0;

                if (vcol.PresentationStringColSpan > 0 && !string.IsNullOrWhiteSpace(vcol.PresentationString))
                {
                    // GridBoxWidth must be non-zero here, since integer division by zero throws.
                    BsLabelWidth = vcol.PresentationStringColSpan * 12 / GC.GridBoxWidth;
                    if (BsLabelWidth == 0)
                        BsLabelWidth = 1;
                }

                BsValueWidth = GC.BsWidth - BsLabelWidth;

                if (BsValueWidth == 0)
                    BsValueWidth = 1;
            }
        }

        /// <summary>
        /// Applies only with UiLogical tab order and to non-static columns. A suggested order of 0
        /// becomes tabindex 1, since HTML treats tabindex 0 as plain document order.
        /// </summary>
        protected void AddTabOrderForColumn(ViewModelColumn vcol, HtmlTag toTag)
        {
            if (vcol.ViewModel.TabOrder == TabOrder.UiLogical && !vcol.IsStatic )
                toTag.Attr("tabindex", vcol.SuggestedTabOrder + 1);
        }

        /// <summary>
        /// Splits a '{...}' format out of StyleRef. For 'bold{0:N2}' the braces sit at 4 and 9, so
        /// format becomes '{0:N2}' and style 'bold'. Without a format in StyleRef it falls back to
        /// tagged values: StringFormatAngular for Angular, otherwise StringFormat and then
        /// StringFormatRazor, and finally FormatAttr for both. Returns whether a non-blank format
        /// was found.
        /// </summary>
        protected bool GetFormatStringFromStyleRef(ViewModelColumn vcol, out string style, out string format, bool forangularNotRazor)
        {
            style = vcol.StyleRef;
            format = null;
            if (style != null)
                if (style.Contains("{"))
                {
                    var posa = style.IndexOf('{');
                    var posb = style.LastIndexOf('}');
                    // Only a closing brace after the first opening one counts; otherwise style is
                    // kept whole and format stays null.
                    if (posb > posa)
                    {
                        format = style.Substring(posa, posb - posa + 1);
                        style = style.Remove(posa, posb - posa + 1);
                    }
                }

            if (string.IsNullOrEmpty(format))
            {
                if (forangularNotRazor)
                    format = vcol.TaggedValues.ValueForTag("StringFormatAngular", "");
                else
                {
                    format = vcol.TaggedValues.ValueForTag("StringFormat", "");
                    if (string.IsNullOrEmpty(format))
                        format = vcol.TaggedValues.ValueForTag("StringFormatRazor", "");
                }
                if (string.IsNullOrEmpty(format))
                    format = vcol.TaggedValues.ValueForTag("FormatAttr", "");
            }
            return !string.IsNullOrWhiteSpace(format);
        }


        /// <summary>
        /// Records the control's markup as developer info, but only when devInfo is set. The
        /// pretty-printed string is HTML-decoded so the stored copy reads as written, and the entry
        /// is titled '&lt;hint&gt; for &lt;column&gt;'.
        /// </summary>
        protected void AddDocumentation(string _headerText, HtmlTag _htmltag, ViewModelColumn _vcol)
        {
            {
                if (devInfo != null)
                    devInfo.Add(new Eco.BootstrapLayout.RenderingDevInfo
                    {
                        headerText = _headerText + " for " + _vcol.RuntimeName,
                        html = HttpUtility.HtmlDecode(_htmltag.ToPrettyString()),
                        vcol = _vcol,
                    });
            }
        }

        /// <summary>
        /// True when any column of vcol's class ends with '_' plus the suffix. The part before the
        /// suffix is not checked against vcol's name.
        /// </summary>
        protected bool CheckForSubColumn(ViewModelColumn vcol, string subColumnSuffix)
        {
            return vcol.ViewModelClass.Columns
                .Where(c => c.RuntimeName.EndsWith("_" + subColumnSuffix))
                .Count() > 0;
        }

        /// <summary>
        /// For class Person, column Orders and suffix MultiselectVisible this yields
        /// '&lt;ViewModelRoot&gt;.Curr_Person().Orders_MultiselectVisible', using the field's value
        /// as the prefix.
        /// </summary>
        protected string CreateDataBindingExpressionForSubcolumn(string suffix, ViewModelColumn vcol)
        {
            return $"{ViewModelRoot}.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_{suffix}";
        }
    }
}
