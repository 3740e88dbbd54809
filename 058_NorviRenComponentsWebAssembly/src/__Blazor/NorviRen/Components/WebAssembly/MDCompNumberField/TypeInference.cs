#pragma warning disable 1591

namespace __Blazor.NorviRen.Components.WebAssembly.MDCompNumberField
{
    internal static class TypeInference
    {
        /// <summary>
        /// Each argument comes with its own sequence number, so the caller keeps control of frame
        /// sequencing.
        /// </summary>
        public static void CreateInputNumber_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Object __arg0, int __seq1, global::System.Object __arg1, int __seq2, global::System.Object __arg2, int __seq3, global::System.Object __arg3, int __seq4, global::System.Object __arg4, int __seq5, global::System.Object __arg5, int __seq6, TValue __arg6, int __seq7, global::Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputNumber<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "autocomplete", __arg0);
            __builder.AddComponentParameter(__seq1, "aria-invalid", __arg1);
            __builder.AddComponentParameter(__seq2, "disabled", __arg2);
            __builder.AddComponentParameter(__seq3, "readonly", __arg3);
            __builder.AddComponentParameter(__seq4, "placeholder", __arg4);
            __builder.AddComponentParameter(__seq5, "class", __arg5);
            // Value, ValueChanged and ValueExpression are named through nameof, so their names
            // follow InputNumber's own properties, while the attribute names are fixed strings.
            __builder.AddComponentParameter(__seq6, nameof(global::Microsoft.AspNetCore.Components.Forms.InputNumber<TValue>.Value), __arg6);
            __builder.AddComponentParameter(__seq7, nameof(global::Microsoft.AspNetCore.Components.Forms.InputNumber<TValue>.ValueChanged), __arg7);
            __builder.AddComponentParameter(__seq8, nameof(global::Microsoft.AspNetCore.Components.Forms.InputNumber<TValue>.ValueExpression), __arg8);
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
