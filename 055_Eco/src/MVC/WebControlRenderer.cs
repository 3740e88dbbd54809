/*
 * Defines the abstract contract a web renderer implements to turn view-model grid controls and
 * columns into HtmlTags tag trees, plus shared helpers and a BEM class-name table. Subclasses
 * supply the per-control render methods and the per-column attribute methods, each of which
 * receives the control or column together with the tag it works on. The base class adds only
 * virtual hooks with default behaviour and one naming helper. The three static dictionaries are
 * filled once by the static constructor and are shared by every renderer in the process, while
 * devInfo is the only per-instance state.
 */
using Eco.BootstrapLayout;
using Eco.CSSGridLayout;
using Eco.ViewModel;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Text;

using HtmlTags;

namespace Eco.MVC
{
    /// <summary>
    /// RendererOfX
    /// 
    /// Base class for all web renderers.
    /// </summary>
    public abstract class WebControlRenderer
    {

        /// <summary>
        /// Per-instance list, created empty with each renderer; nothing in this class adds to or
        /// reads it, so its contents depend on subclasses and callers.
        /// </summary>
        public List<RenderingDevInfo> devInfo = new List<RenderingDevInfo>();

        #region RendererOfX

        /// <summary>
        /// Each method renders one kind of grid control from the control and the parent tag it
        /// belongs under, and returns nothing, so any output has to go through that tag.
        /// RenderedOfRecursePoint is spelled as declared, and overrides must use the same name.
        /// </summary>
        public abstract void RendererOfGroupBox(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfCombobox(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfGridFor(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfAction(GridControl GC, HtmlTag parentTag);
        public abstract void RendererOfInplacePopup(GridControl GC, HtmlTag parentTag);
        public abstract void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag);


        #endregion

        #region PlacingContainerListExpression

        /// <summary>
        /// Unlike the other hooks this one returns a tag, so the caller can keep building on
        /// whatever the subclass hands back rather than on rootTag.
        /// </summary>
        public abstract HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect);

        #endregion

        #region PlacingContainerStyle

        /// <summary>
        /// Style and visibility for a column's placing container are separate abstract hooks, so a
        /// subclass must implement both even if one of them does nothing.
        /// </summary>
        public abstract void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol);

        #endregion
        #region PlacingContainerVisible

        public abstract void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol);

        #endregion

        #region AddCssClassesToDiv
        /// <summary>
        /// Takes the runtime placing container and the owning view-model class instead of a single
        /// column, giving implementations container-level context.
        /// </summary>
        public abstract void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, PlacingContainerRuntime placingContainer, ViewModelClass owningvmc);
        #endregion

        #region ClassExpression

        public abstract void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag);
        #endregion

        #region ShowExpression

        /// <summary>
        /// EnableExpression defaults to false, so callers that pass only the column and tag get the
        /// false case.
        /// </summary>
        public abstract void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false);

        #endregion


        #region GetActionClientScriptForActionColumn

        /// <summary>
        /// Returns the script as text rather than modifying a tag.
        /// </summary>
        public abstract string GetActionClientScriptForActionColumn(ViewModelColumn vcol);

        #endregion

        #region AddActionForColumn

        public abstract void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag);

        #endregion

        #region GetColumnAsPlainData

        /// <summary>
        /// Returns the column as a string, with no tag involved.
        /// </summary>
        public abstract string GetColumnAsPlainData(ViewModelColumn vcol);

        #endregion


        /// <summary>
        /// The default declines to override: it sets ContinueWithDefault to true and returns an
        /// empty string, so unless a subclass overrides it the caller is told to use its normal
        /// rendering and gets no replacement markup.
        /// </summary>
        public virtual string RendererOfColumnOverride(Eco.ViewModel.Runtime.ViewModel viewModel, OnColumnUIOverrideArgs e)
        {
            e.ContinueWithDefault = true;
            return string.Empty;
        }


        /// <summary>
        /// Receives the whole HTML StringBuilder, so an override can append to or rewrite it; the
        /// base version leaves it unchanged.
        /// </summary>
        public virtual void FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm, StringBuilder completeHTML)
        {
        }
        /// <summary>
        /// Builds a per-nesting-level loop variable name by putting "row" before the class's
        /// NestingLevelPostfix, e.g. a postfix of "_2" gives "row_2", so nested loops get distinct
        /// names as long as their postfixes differ. A null postfix yields just "row", because
        /// string concatenation treats null as empty.
        /// </summary>
        public string GetLevelDependentLoopVarName(ViewModelClass vclass)
        {
            return "row" + vclass.NestingLevelPostfix;
        }


        /// <summary>
        /// Internal no-op hook, overridable only within this assembly, that additionally receives
        /// the CSS grid UI creator; the base version changes nothing in completeHTML.
        /// </summary>
        internal virtual void FinalizeUIApplyAddTemplatesUsedByRecurse(Eco.ViewModel.Runtime.ViewModel vm, StringBuilder completeHTML, CSSGridViewUICreator cSSGridLayoutCreator)
        {
        }


        //https://getbem.com/naming/#example
        public static Dictionary<CSSControlType, string> BEM_BlockName = new();
        /// <summary>
        /// Element suffixes keep their leading "__", so appending one to a block name gives a full
        /// BEM element class, e.g. "tk-text-field" plus "__label" gives "tk-text-field__label".
        /// Every CSSBEMElement value has an entry.
        /// </summary>
        public static Dictionary<CSSBEMElement, string> BEM_ElementName = new();
        /// <summary>
        /// Modifier suffixes carry their leading "--", e.g. "tk-text-field" plus "--number" gives
        /// "tk-text-field--number". noModifier has no entry, so indexing with it throws
        /// KeyNotFoundException, whereas TryGetValue or ContainsKey avoid that.
        /// </summary>
        public static Dictionary<CSSBEMModifier, string> BEM_ModifierName = new();

        /// <summary>
        /// Runs once, before the first access to any static member or instance, so the tables are
        /// filled before any renderer reads them. Dictionary.Add throws on a repeated key, so a
        /// second line for an existing enum value makes type initialization fail, which shows up as
        /// TypeInitializationException on later use.
        /// </summary>
        static WebControlRenderer()
        {
            // ctUnknown, ctGridMidAirX and ctGridMidAirY get no block name, so looking them up by
            // indexer throws KeyNotFoundException.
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
            // Names need not mirror the enum member: bEm__validation maps to "__validation-state"
            // and bEm__helperText to "__helper".
            BEM_ElementName.Add(CSSBEMElement.bEm__validation, "__validation-state");
            BEM_ElementName.Add(CSSBEMElement.bEm__nativeControl, "__native-control");
            BEM_ElementName.Add(CSSBEMElement.bEm__seekmore, "__seekmore");
            BEM_ElementName.Add(CSSBEMElement.bEm__container, "__container");
            BEM_ElementName.Add(CSSBEMElement.bEm__helperText, "__helper");

            BEM_ElementName.Add(CSSBEMElement.bEm__popup, "__popup");

            // input__default maps to "--text", not "--default".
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
        /// Keys of BEM_BlockName, numbered implicitly in declaration order, so inserting a member
        /// in the middle renumbers those after it, which matters only where the numeric value is
        /// stored or compared.
        /// </summary>
        public enum CSSControlType
        {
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
            ctGridMidAirX,
            ctGridMidAirY,
            ctInputField,
            ctInPlacePopup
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
            noModifier,
            input__default,
            input__textarea,
            input__number,
            input__float,
            input__decimal,
            input__datepicker,
            input__timespan,
            input__leadingIcon,
            input__trailingIcon,
            input__grid,
            noLabel

        }
    }
}
