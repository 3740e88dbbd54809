/*
 * Supplies a Blazor-oriented renderer for Eco view-model layouts by overriding the hooks of
 * HTMLControlRenderer. BlazorControlRenderer gives each hook an empty body, or returns an empty
 * string or null. As a result, it adds none of the inputs, scripts, bindings, ids or grid markup
 * those hooks would otherwise contribute. Each instance creates its own BlazorScreen when
 * constructed and starts with an empty component list. BlazorControlRendererWithClientComps builds
 * on it: whenever it is asked to render a simple control, it appends one interactive edit-box
 * element to the given parent tag.
 */
using System.Collections.Generic;
using Eco.BootstrapLayout;
using Eco.MVC;
using Eco.Support;
using HtmlTags;
using System;

namespace NorviRen.MVC.Core;

/// <summary>
/// Inherits every empty hook of BlazorControlRenderer and replaces only the simple-control
/// rendering, so simple controls are the one case that emits markup.
/// </summary>
public class BlazorControlRendererWithClientComps : BlazorControlRenderer
{
public override void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag)
{
	// The "as" cast gives null when RenderingReference is not a ViewModelColumn, and then the next
	// line throws a NullReferenceException.
	var vcol = GC.RenderingReference as Eco.ViewModel.Runtime.ViewModelColumn;
	var inputType = vcol.ExpressionResultType.ObjectType.StripNullable();

	string expressionToUse = vcol.TaggedValueLocalAndModelInfo(Eco.UmlRt.EcoTaggedValues.BlobType.Tag).ToLower();
	bool blobStream = false;
	var cssControlType = Eco.MVC.WebControlRenderer.CSSControlType.ctUnknown;
	var cssModifier = Eco.MVC.WebControlRenderer.CSSBEMModifier.noModifier;
	HtmlTag parentTagToUse = null;
	// HtmlTag takes the element name as given, so the output is a ViewModelBlaapEditBox element
	// rather than a standard input element.
	HtmlTag inputTag = new HtmlTag("ViewModelBlaapEditBox");
	// InteractiveAuto is the name of a Blazor render mode, written here as a plain attribute value
	// on the element.
	inputTag.Attr("rendermode", "InteractiveAuto");

	// Appends exactly one child per call, inside whatever container the caller passed as
	// parentTag.
	parentTag.Append(inputTag);

  }
}

public class BlazorControlRenderer : HTMLControlRenderer
{
    /// <summary>
    /// The private setter means the screen created in the constructor stays with this renderer for
    /// its whole lifetime.
    /// </summary>
    public BlazorScreen BlazorScreen { get; private set; }

    /// <summary>
    /// The collection expression gives each renderer instance its own empty list.
    /// </summary>
    public List<ViewModelControlComponent> _components = [];

    public BlazorControlRenderer()
    {
        BlazorScreen = new BlazorScreen();
    }

    public override void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag)
    {
        //nothing to do here!
    }

    /// <summary>
    /// Emits nothing, so simple controls produce no markup unless a subclass such as
    /// BlazorControlRendererWithClientComps overrides this method.
    /// </summary>
    public override void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag)
    {
    }

    public override void AddActionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag)
    {
    }

    public override void AddClassStyleExpression(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag)
    {
    }

    public override void AddColumnHeaderSortingAction(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag, bool ColumnClientSortable)
    {
    }

    public override void AddHyperLinkToTag(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag linkTag)
    {
    }

    /// <summary>
    /// Returns at once, so the tag gets no show expression even when EnableExpression is true.
    /// </summary>
    public override void AddShowExpression(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false)
    {
        return;
    }


    /// <summary>
    /// Returns an empty string rather than null, so the column gets no action script text.
    /// </summary>
    public override string GetActionClientScriptForActionColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override void AddActionsToRow(TableRowTag bodyrowTemplate, Eco.ViewModel.Runtime.ViewModelClass vclass)
    {
        return;
    }

    protected override void AddDisableExpression(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
    }

    protected override void AddDragActions(TableTag table, HtmlTag bodyRow, Eco.ViewModel.Runtime.ViewModelClass vclass)
    {
        return;
    }

    protected override void AddIdToTag(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag)
    {
        return;
    }

    protected override void AddInputTypeSettingsForColumn(Type inputType, HtmlTag inputTag)
    {

    }

    protected override void AddModelExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "")
    {
        return;
    }

    protected override void AddReadOnlyExpression(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
    }

    /// <summary>
    /// Hands back null instead of a body-row template.
    /// </summary>
    protected override TableRowTag CreateTableBodyrowTemplate(TableTag tableTag, Eco.ViewModel.Runtime.ViewModelClass vclass, bool multiSelect)
    {
        return null;
    }

    public override HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, Eco.ViewModel.Runtime.ViewModelClass vclass, bool multiSelect)
    {
        return null;
    }

    public override void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
    }

    public override void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return;
    }

    public override void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, Eco.ViewModel.Runtime.PlacingContainerRuntime placingContainer, Eco.ViewModel.Runtime.ViewModelClass owningvmc)
    {
    }

    protected override HtmlTag GetHtmlForFileUpload(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return null;
    }

    protected override void DataBindComboBox(Eco.ViewModel.Runtime.ViewModelColumn vcol, HtmlTag combobox, string presentationExpression, string pickListExpression)
    {
    }

    protected override void DoAllSeekMoreButtons(HtmlTag tableContent, Eco.ViewModel.Runtime.ViewModelClass vclass)
    {
        return;
    }

    protected override string GetInputId(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string GetSourceUrlExpressionForBlob(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string Get_boolValueExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string Get_DisplayExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol, out HtmlTag displayIsMarkup)
    {
        // C# requires every out parameter to be assigned before returning, so displayIsMarkup is
        // set to null here.
        displayIsMarkup = null;
        return "";
    }

    protected override string Get_modelExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string Get_modelExpressionForColumnWhenGridList(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string Get_modelExpressionForVMClass(Eco.ViewModel.Runtime.ViewModelColumn vcol)
    {
        return "";
    }

    protected override string Get_StatusExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol, string statusValueName)
    {
        return "";
    }

    /// <summary>
    /// Group boxes get no markup, and parentTag is left unchanged.
    /// </summary>
    public override void RendererOfGroupBox(GridControl GC, HtmlTag parentTag)
    {
    }

    /// <summary>
    /// Grids are not expanded, so no table or rows are appended to parentTag.
    /// </summary>
    public override void RendererOfGridFor(GridControl GC, HtmlTag parentTag)
    {
        
    }
}
