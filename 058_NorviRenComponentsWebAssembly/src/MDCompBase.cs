using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// Base of the field components that MDCompHolder picks: binds to the view model column named by
/// BindInfoNesting/BindInfoColumn (on the context object, or on the nesting's current row), reads
/// the element's attributes and tagged values, and re-renders when the bound data signals a change.
/// </summary>
public abstract class MDCompBase : ComponentBase, IMDCompAndPCHolder
{
    [Parameter] public string CompType { get; set; }
    [Parameter] public XElement XElement { get; set; }
    [Parameter] public bool IsGridCell { get; set; }
    [Parameter] public bool IsGridEditable { get; set; } = true;
    [Parameter] public IVMClassObject ContextIVMClassObject { get; set; }
    [Parameter] public string FlexStyling { get; set; }
    [Parameter] public string BindInfoColumn { get; set; }
    [Parameter] public string BindInfoNesting { get; set; }
    [Parameter] public string RendersAction { get; set; }
    [Parameter] public string RendersActionThatUseAbstractAction { get; set; }

    [CascadingParameter(Name = "ViewClient")]
    public IViewClient ViewClient { get; set; }

    [Inject] private INorviRenBlazorApp TheNorviRenBlazorApp { get; set; } = null!;

    /// <summary>
    /// The bound column; a component without a binding gets the null holder, which is hidden.
    /// </summary>
    public IComponentDataHolder DataHolder { get; private set; } = NullComponentDataHolder.Instance;

    private string _renderedChecksum;
    private bool _renderWithoutChecksum;
    private int _invalidatecursor;

    protected override Task OnParametersSetAsync()
    {
        ResolveDataHolder();
        return base.OnParametersSetAsync();
    }

    private void ResolveDataHolder()
    {
        IComponentDataHolder holder = null;
        if (ViewClient != null && !string.IsNullOrEmpty(BindInfoColumn))
            holder = ViewClient.GetComponentDataHolderContextOrCursored(BindInfoNesting, BindInfoColumn, ContextIVMClassObject, Invalidate);
        DataHolder = holder ?? NullComponentDataHolder.Instance;
    }

    /// <summary>
    /// A change signalled by the data: the binding is looked up again (the current row may have
    /// moved) and the component renders. Bursts are coalesced into the last call.
    /// </summary>
    public void Invalidate()
    {
        _invalidatecursor++;
        var valueWhenThisWasCalled = _invalidatecursor;
        InvokeAsync(() =>
        {
            if (_invalidatecursor > valueWhenThisWasCalled)
                return;
            if (ContextIVMClassObject == null)
                ResolveDataHolder();
            _renderWithoutChecksum = true;
            InternalActualStateHasChangedCall();
        });
    }

    protected virtual void InternalActualStateHasChangedCall()
    {
        StateHasChanged();
    }

    /// <summary>
    /// Renders for local UI state that the checksum does not cover.
    /// </summary>
    public void StateHasChangedButNotChecksum()
    {
        _renderWithoutChecksum = true;
        StateHasChanged();
    }

    /// <summary>
    /// What the rendered output depends on; a parent re-render with the same checksum is skipped.
    /// </summary>
    public virtual string GetComponentLocalChecksum()
    {
        return DataHolder.Checksum + "|" + CompType + "|" + IsGridCell + "|" + IsGridEditable + "|" + FlexStyling;
    }

    protected override bool ShouldRender()
    {
        var checksum = GetComponentLocalChecksum();
        if (_renderWithoutChecksum)
            _renderWithoutChecksum = false;
        else if (checksum == _renderedChecksum)
            return false;
        _renderedChecksum = checksum;
        return true;
    }

    #region values
    public object Value => DataHolder.Value;

    /// <summary>
    /// The value as shown: numbers and dates in the app's culture (a "Format" tagged value gives
    /// the format), a time only when TypeToPresent is "time".
    /// </summary>
    public string ValueAsString
    {
        get
        {
            var value = DataHolder.Value;
            if (value is DateTime dt && TaggedValue("TypeToPresent", "") == "time")
                return dt.ToString("t", Culture);
            if (value is IFormattable formattable && !(value is string))
                return formattable.ToString(TaggedValue("Format", null), Culture);
            return DataHolder.ValueAsString;
        }
    }

    private CultureInfo Culture => TheNorviRenBlazorApp?.CultureToUse ?? CultureInfo.CurrentCulture;

    public bool Enabled => !DataHolder.ReadOnly && (!IsGridCell || IsGridEditable);

    /// <summary>
    /// The column's dynamic label when it has one, else the static label of the element.
    /// </summary>
    public string Label
    {
        get
        {
            var label = DataHolder.Label;
            if (string.IsNullOrEmpty(label))
                label = XElement?.Attribute("StaticLabel")?.Value;
            return label ?? "";
        }
    }

    public string Placeholder => DataHolder.Placeholder;

    /// <summary>
    /// The element's id; in a grid every row gets its own.
    /// </summary>
    public string IdForNativeControl
    {
        get
        {
            var id = XElement?.Attribute("id")?.Value ?? BindInfoNesting + "_" + BindInfoColumn;
            if (IsGridCell && ContextIVMClassObject != null)
                id = id + "_" + ContextIVMClassObject.IdForObject;
            return id;
        }
    }

    public bool DataIsHtml => TaggedValuePresent("DataIsHtml");

    public bool DataIsSVG => string.Equals(TaggedValue("Eco.BlobType", ""), "svg", StringComparison.OrdinalIgnoreCase);
    #endregion

    #region tagged values
    private XElement FindTaggedValue(string name)
    {
        var taggedvalues = XElement?.Element("taggedvalues");
        if (taggedvalues == null)
            return null;
        foreach (var tv in taggedvalues.Elements())
            if (tv.Attribute("tag")?.Value == name)
                return tv;
        return null;
    }

    public string TaggedValue(string name, string defaultValue)
    {
        return FindTaggedValue(name)?.Attribute("value")?.Value ?? defaultValue;
    }

    public bool TaggedValuePresent(string name)
    {
        return FindTaggedValue(name) != null;
    }
    #endregion

    #region css
    /// <summary>
    /// The given classes plus the column's static style and its style from the server.
    /// </summary>
    public string GetStyleAndThis(string classes)
    {
        return (classes + " " + XElement?.Attribute("StaticStyle")?.Value + " " + DataHolder.Style).Trim();
    }

    public string GetStyleAndThisPlusMaybeInGrid(string classes)
    {
        return GetStyleAndThis(classes) + AddExtraWhenInGrid("tk-in-grid");
    }

    public string GetStyleAndThisPlusMaybeNoLabel(string classes)
    {
        var result = GetStyleAndThisPlusMaybeInGrid(classes);
        if (IsGridCell || string.IsNullOrEmpty(Label))
            result += " NoLabel";
        return result;
    }

    public string AddExtraWhenInGrid(string classes)
    {
        return IsGridCell ? " " + classes : "";
    }

    /// <summary>
    /// The layout cell around a single widget is not rendered (ViewModel keeps only its style), so
    /// its classes are put on the component.
    /// </summary>
    public string AppendOuterCSSGridClass(string classes)
    {
        if (!IsGridCell && XElement?.Parent != null && XElement.Parent.Name.LocalName == "div")
        {
            var outer = XElement.Parent.Attribute("class")?.Value;
            if (!string.IsNullOrEmpty(outer))
                return classes + " " + outer;
        }
        return classes;
    }

    public string GetFlexStylingAndThis(string style)
    {
        if (string.IsNullOrEmpty(FlexStyling))
            return style;
        return FlexStyling.TrimEnd(';', ' ') + ";" + style;
    }
    #endregion

    /// <summary>
    /// Runs the action the element renders (RendersAction) on its object; an element marked
    /// RendersActionThatUseAbstractAction runs that action instead.
    /// </summary>
    public void ExecuteTheActionWeRender(MouseEventArgs e)
    {
        var action = !string.IsNullOrEmpty(RendersActionThatUseAbstractAction) ? RendersActionThatUseAbstractAction : RendersAction;
        if (string.IsNullOrEmpty(action))
            return;
        var owner = ContextIVMClassObject ?? DataHolder.Owner;
        owner?.Execute(action, e?.CtrlKey ?? false);
    }
}
