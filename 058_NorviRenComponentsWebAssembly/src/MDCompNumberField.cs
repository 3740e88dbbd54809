/*
 * Renders a numeric input whose text depends on focus. While unfocused it shows the base class's
 * ValueAsString; on focus it switches to the plain ValueAsDouble text and selects it. Keystrokes
 * go through the LocalValueAsString setter, which filters the text into _localEdit without
 * touching DataHolder. Only on blur is the edit parsed and written back to
 * DataHolder.ValueAsDouble. The focus handler therefore has to run before any edit, so that
 * _localEdit and the flags start from the stored number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.JSInterop;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// MDCompNumberField shows the formatted value when not focused and lets the raw number be edited while focused.
/// </summary>
public class MDCompNumberField:MDCompBase
{
    [Inject]
    private IJSRuntime IJSRuntime { get; set; } = null!;
    /// <summary>
    /// Filled by the element reference capture during rendering, so it is valid only after a render
    /// has completed; this is why the selection runs in OnAfterRender.
    /// </summary>
    private ElementReference inputElement;
    private bool _focused;
    private bool _focusOnNext;
    /// <summary>
    /// Set by any edit and cleared on focus. Together with _focused it decides whether the getter
    /// returns the user's text or recomputes it from DataHolder.
    /// </summary>
    private bool _isLocallyChangedYet;
    /// <summary>
    /// Holds the text shown in the input. The getter overwrites it whenever no local edit is
    /// active.
    /// </summary>
    private string? _localEdit;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.

        // When hidden, nothing is rendered, so neither the input nor its element reference exists.
        if (DataHolder.Visibility)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(this.GetStyleAndThisPlusMaybeNoLabel(" tk-component tk-input-field ctInputField tk-input-field--text numeric")));
            __builder.AddAttribute(2, "aria-hidden", "false");
            __builder.AddAttribute(3, "style", this.GetFlexStylingAndThis(""));
            __builder.OpenComponent<LabelHelper>(4);
            __builder.AddComponentParameter(5, "MDCompBase", this);
            __builder.CloseComponent();
            __builder.AddMarkupContent(6, "\r\n    ");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", this.GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));
            __builder.OpenElement(9, "input");
            __builder.AddAttribute(10, "id", IdForNativeControl);
            __builder.AddAttribute(11, "autocomplete", "off");
            __builder.AddAttribute(12, "aria-invalid", "false");
            __builder.AddAttribute(13, "disabled", !Enabled);
            __builder.AddAttribute(14, "readonly", !Enabled);
            __builder.AddAttribute(15, "placeholder", Placeholder);
            __builder.AddAttribute(16, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, new Func<FocusEventArgs, Task>(HandleFocusDisplay)));
            __builder.AddAttribute(17, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, new Func<FocusEventArgs, Task>(HandleFocusLostDisplay)));
            __builder.AddAttribute(18, "class", this.GetStyleAndThis("tk-input-field__native"));
            // The value and the oninput binder both go through LocalValueAsString.
            // SetUpdatesAttributeName tells the renderer that the binder changes "value", so the
            // next diff compares against what the user typed.
            __builder.AddAttribute(19, "value", LocalValueAsString);
            __builder.AddAttribute(20, "oninput", EventCallback.Factory.CreateBinder<string>(this, (Action<string>)(__value => LocalValueAsString = __value), LocalValueAsString));
            __builder.SetUpdatesAttributeName("value");
            __builder.AddElementReferenceCapture(21, (Action<ElementReference>)(__value => inputElement = __value));
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n      ");
            __builder.OpenComponent<HelperTextHelper>(23);
            __builder.AddComponentParameter(24, "MDCompBase", this);
            __builder.CloseComponent();
            __builder.AddMarkupContent(25, "\r\n      ");
            __builder.OpenComponent<ErrorHelper>(26);
            __builder.AddComponentParameter(27, "MDCompBase", this);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }

#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
    }

    private async Task oninput(ChangeEventArgs e)
    {
        LocalValueAsString = e.Value.ToString();
    } 

    private string? LocalValueAsString
    {
        get
        {
            // While the user is typing, the edited text wins over the stored value, so a
            // half-typed number such as "12," is not replaced.
            if (_focused && _isLocallyChangedYet)
                return _localEdit;
            
            if (DataHolder != null)
            {
                if (DataHolder.ValueAsDouble!=null)
                {
                    // Focused but unchanged shows the plain double text, for example 1234.5;
                    // unfocused shows the base string.
                    if (_focused)
                        _localEdit = DataHolder.ValueAsDouble.ToString();
                    else
                        _localEdit = ValueAsString;
                }
                else
                    _localEdit = "";
            }
            else
                _localEdit = ValueAsString;
            
            return _localEdit;
        }
        set
        {
            string? localEditCandidate= value;

            _localEdit = value;
            _isLocallyChangedYet = true;
            //Manages not writing everything that is strange
            var localEdit = new string(localEditCandidate.Where(c => char.IsDigit(c) || c==',' || c=='.' || c=='-').ToArray());
            if (localEdit != localEditCandidate)
            {
                _localEdit = localEdit;
                this.StateHasChangedButNotChecksum();
            }
        }
    }

    /// <summary>
    /// Selects the number in the field after a focus event
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        // The focus handler sets this before it requests a render, so the selection happens once,
        // right after that render.
        if (_focusOnNext)
        {
            IJSRuntime.InvokeVoidAsync("window.selectAllTextInElementNorviRen", inputElement);
            _focusOnNext = false;
        }
    }

    private async Task HandleFocusDisplay(FocusEventArgs e)
    {
        _focused = true;
        _focusOnNext = true;
        // Seeds the edit text from the stored number; a null DataHolder or a null value gives
        // null.
        _localEdit = DataHolder?.ValueAsDouble?.ToString();
        _isLocallyChangedYet = false;
        this.StateHasChangedButNotChecksum();
    }
    private async Task HandleFocusLostDisplay(FocusEventArgs e)
    {
        if (DataHolder != null && _isLocallyChangedYet)
        {
            // Parsed with the current culture's number format. Text that neither parses nor is
            // empty, such as "-" on its own, leaves DataHolder unchanged. Once _focused is cleared
            // the getter shows the stored value again and the edit is dropped.
            if (double.TryParse(_localEdit, out double res))
            {
                DataHolder.ValueAsDouble = res;
            }
            else if (string.IsNullOrEmpty(_localEdit))
            {
                DataHolder.ValueAsDouble = null;
            }
        }
        _focused = false;
        this.StateHasChangedButNotChecksum();
    }
}
