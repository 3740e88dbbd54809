/*
 * Provides the abstract base for renderers that turn ViewModel layout controls into HtmlTags
 * markup for AngularJS. Three static tables map control types, BEM elements and BEM modifiers to
 * CSS class fragments: block names, "__element" suffixes and "--modifier" suffixes. The static
 * constructor fills them once for the process. Derived types supply one rendering method per
 * control kind, plus helpers for placing containers, styles, show expressions and actions. Two
 * virtual hooks default to keeping built-in output: a per-column override and a final pass over
 * the complete HTML.
 */
using System.Collections.Generic;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ViewModel;
using Eco.ViewModel.Runtime;
using HtmlTags;
using Eco.BootstrapLayout;

namespace Eco.MVC
{

    /// <summary>
    /// Renders a ViewModel as HTML and JavaScript for use with AngularJS
    /// </summary>
    public abstract class WebControlRenderer
    {
        /// <summary>
        /// Static and public, so every renderer in the process shares these tables, and any change
        /// is visible to all of them. ctUnknown, ctGridMidAirX and ctGridMidAirY have no entry
        /// here, so an indexer lookup for them throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<CSSControlType, string> BEM_BlockName = new Dictionary<CSSControlType, string>();
        /// <summary>
        /// Element fragments begin with "__" so they append to a block name, for example
        /// "tk-text-field" plus "__label" gives "tk-text-field__label".
        /// </summary>
        public static Dictionary<CSSBEMElement, string> BEM_ElementName = new Dictionary<CSSBEMElement, string>();
        /// <summary>
        /// Modifier fragments begin with "--", for example "tk-text-field" plus "--number".
        /// noModifier has no entry.
        /// </summary>
        public static Dictionary<CSSBEMModifier, string> BEM_ModifierName = new Dictionary<CSSBEMModifier, string>();

        /// <summary>
        /// Runs once, before the type is first used. Dictionary.Add throws ArgumentException on a
        /// repeated key, so each enum value can be added only once.
        /// </summary>
        static WebControlRenderer()
        {
            BEM_BlockName.Add(CSSControlType.ctStaticText, "tk-static-text");
            BEM_BlockName.Add(CSSControlType.ctImage, "tk-image");
            BEM_BlockName.Add(CSSControlType.ctTextEdit, "tk-text-field");
            BEM_BlockName.Add(CSSControlType.ctCheckbox, "tk-checkbox");
            BEM_BlockName.Add(CSSControlType.ctDatePicker, "tk-datepicker");
            BEM_BlockName.Add(CSSControlType.ctCombobox, "tk-select");
            BEM_BlockName.Add(CSSControlType.ctGrid, "tk-data-table");
            BEM_BlockName.Add(CSSControlType.ctGroupbox, "tk-groupbox");
            BEM_BlockName.Add(CSSControlType.ctButton, "tk-button");
            BEM_BlockName.Add(CSSControlType.ctFile, "tk-file-upload");
            BEM_BlockName.Add(CSSControlType.ctFileDownload, "tk-file-download");
            BEM_BlockName.Add(CSSControlType.ctLink, "tk-link");
            BEM_BlockName.Add(CSSControlType.ctTextArea, "tk-textarea");
            BEM_BlockName.Add(CSSControlType.ctNumberEdit, "tk-number-field");
            BEM_BlockName.Add(CSSControlType.ctFloatNumberEdit, "tk-float-field");
            BEM_BlockName.Add(CSSControlType.ctSwitch, "tk-switch");
            BEM_BlockName.Add(CSSControlType.ctImageUpload, "tk-image-upload");
            BEM_BlockName.Add(CSSControlType.ctTimeSpan, "tk-timespan");
            BEM_BlockName.Add(CSSControlType.ctInputField, "tk-input-field");
            BEM_BlockName.Add(CSSControlType.ctInPlacePopup, "tk-inplacepopup");

            BEM_ElementName.Add(CSSBEMElement.bEm__native, "__native");
            BEM_ElementName.Add(CSSBEMElement.bEm__label, "__label");
            BEM_ElementName.Add(CSSBEMElement.bEm__interactive, "__interactive");
            BEM_ElementName.Add(CSSBEMElement.bEm__content, "__content");
            BEM_ElementName.Add(CSSBEMElement.bEm__name, "__name");
            BEM_ElementName.Add(CSSBEMElement.bEm__progress, "__progress");
            BEM_ElementName.Add(CSSBEMElement.bEm__preview, "__preview");
            BEM_ElementName.Add(CSSBEMElement.bEm__dropdownIcon, "__dropdown-icon");
            // The key name and the CSS fragment differ here: bEm__validation yields
            // "__validation-state".
            BEM_ElementName.Add(CSSBEMElement.bEm__validation, "__validation-state");
            BEM_ElementName.Add(CSSBEMElement.bEm__nativeControl, "__native-control");
            BEM_ElementName.Add(CSSBEMElement.bEm__seekmore, "__seekmore");
            BEM_ElementName.Add(CSSBEMElement.bEm__container, "__container");
            // bEm__helperText yields the shorter "__helper".
            BEM_ElementName.Add(CSSBEMElement.bEm__helperText, "__helper");
            BEM_ElementName.Add(CSSBEMElement.bEm__popup, "__popup"); 

            BEM_ModifierName.Add(CSSBEMModifier.input__default, "--text");
            BEM_ModifierName.Add(CSSBEMModifier.input__textarea, "--textarea");
            BEM_ModifierName.Add(CSSBEMModifier.input__number, "--number");
            BEM_ModifierName.Add(CSSBEMModifier.input__float, "--float");
            BEM_ModifierName.Add(CSSBEMModifier.input__decimal, "--decimal");
            BEM_ModifierName.Add(CSSBEMModifier.input__datepicker, "--datepicker");
            BEM_ModifierName.Add(CSSBEMModifier.input__timespan, "--timespan");
            BEM_ModifierName.Add(CSSBEMModifier.input__leadingIcon, "--with-leading-icon");
            BEM_ModifierName.Add(CSSBEMModifier.input__trailingIcon, "--with-trailing-icon");
            BEM_ModifierName.Add(CSSBEMModifier.noLabel, "--no-label");
            BEM_ModifierName.Add(CSSBEMModifier.input__grid, "--in-grid");

        }
        /// <summary>
        /// Values are numbered by declaration order, so reordering or inserting members changes
        /// their integer values. The dictionary insertion order does not matter.
        /// </summary>
        public enum CSSControlType
        {
            /// <summary>
            /// Being first, ctUnknown is the default value of an unset CSSControlType.
            /// </summary>
            ctUnknown,
            ctStaticText,
            ctImage,
            ctTextEdit,
            ctDatePicker,
            ctTimeSpan,
            ctCheckbox,
            ctCombobox,
            ctButton,
            ctGrid,
            ctGroupbox,
            ctFile,
            ctFileDownload,
            ctLink,
            ctTextArea,
            ctNumberEdit,
            ctFloatNumberEdit,
            ctSwitch,
            ctImageUpload,

            /// <summary>
            /// These two types, like ctUnknown, have no block name in BEM_BlockName.
            /// </summary>
            ctGridMidAirX,
            ctGridMidAirY,
            ctInputField,
            ctInPlacePopup,
        }

        public enum CSSBEMElement
        {
            bEm__native,
            bEm__label,
            bEm__interactive,
            bEm__name,
            bEm__progress,
            bEm__preview,
            bEm__dropdownIcon,
            bEm__nativeControl,
            bEm__validation,
            bEm__content,
            bEm__seekmore,
            bEm__container,
            bEm__helperText,
            bEm__popup
        }

        public enum CSSBEMModifier
        {
            /// <summary>
            /// Being first, noModifier is the default value of an unset CSSBEMModifier.
            /// </summary>
            noModifier,
            input__default,
            input__textarea,
            input__number,
            input__float,
            input__decimal,
            input__datepicker,
            input__timespan,
            input__leadingIcon, // If we want to allow an icon as a prefix to any input field.
            input__trailingIcon, // If we want to allow an icon as a suffix to any input field.
            input__grid,

            noLabel,
        }

        /// <summary>
        /// Protected, so only derived renderers can be constructed.
        /// </summary>
        protected WebControlRenderer()
        {

        }

        /// <summary>
        /// A per-instance public list of RenderingDevInfo entries, separate for each renderer.
        /// </summary>
        public List<RenderingDevInfo> devInfo = new List<RenderingDevInfo>();
        /// <summary>
        /// Each rendering method receives a layout GridControl and the HtmlTag it should add markup
        /// under.
        /// </summary>
        public abstract void RendererOfGroupBox(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfCombobox(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfGridFor(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfAction(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfInplacePopup(GridControl GC, HtmlTag parentTag);

        /// <summary>
        /// Allows override of the built-in AngularJS rendering of ui
        /// Capture events and replace the UI of a column or continue with default UI
        /// </summary>
        public virtual string RendererOfColumnOverride(Eco.ViewModel.Runtime.ViewModel viewModel, OnColumnUIOverrideArgs e)
        {
            // By default the built-in rendering is kept: the flag is set and no replacement markup
            // is returned.
            e.ContinueWithDefault = true;
            return string.Empty;
        }

        /// <summary>
        /// Does nothing by default; an override can edit the complete HTML in place through the
        /// StringBuilder.
        /// </summary>
        public virtual void FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm, System.Text.StringBuilder completeHTML)
        {
            // can change completeHTML here
        }
        

        /// <summary>
        /// Returns an HtmlTag built from the root tag and the class. The multiSelect flag is passed
        /// through to the implementation.
        /// </summary>
        public abstract HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect);
        public abstract void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol);
        public abstract void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol);
        public abstract void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag);
        /// <summary>
        /// EnableExpression is optional and defaults to false.
        /// </summary>
        public abstract void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false);
        public abstract string GetActionClientScriptForActionColumn(ViewModelColumn vcol); 
        public abstract void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag);
        public abstract string GetColumnAsPlainData(ViewModelColumn vcol);

        /// <summary>
        /// Appends the class's nesting postfix to "row", for example a postfix of "_1" gives
        /// "row_1". This keeps loop variables of nested lists from sharing one name.
        /// </summary>
        public string GetLevelDependentLoopVarName(ViewModelClass vclass)
        {
            return "row" + vclass.NestingLevelPostfix;
        }
    }
}
