/*
 * Renders a nested view-model column as an HTML table. The header has one cell per plain column of
 * the detail class, leaving out actions and nested associations. When Value is an object list,
 * each object then gets a row of input cells. A cell's text is the column's OCL expression
 * evaluated on the row object with the view model's variables. A change converts the entered text
 * to the column's result type and writes it to the row member named by the column's ModelInfo.
 */
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A nested class shown as a grid: a row per object of the column's list, a cell per column of the class.</summary>
    public class ViewModelBlaapDataGrid : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The same filtered list drives both header and cells, so they stay aligned.
            var columns = VMCol.DetailAssociation.Columns.Where(c => !c.IsAction && c.DetailAssociation == null).ToList();
            var ocl = EcoServiceHelper.GetOclService(VMCol.ViewModel.EcoServiceProvider);
            // Sequence numbers are fixed per source position and repeat inside the loops, as the
            // render tree diff expects.
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "tk-data-table__native");
            builder.OpenElement(2, "tr");
            foreach (ViewModelColumn c in columns)
            {
                builder.OpenElement(3, "th");
                builder.AddContent(4, c.PresentationString);
                builder.CloseElement();
            }
            builder.CloseElement();
            // Any other Value, null included, renders the header row alone.
            if (Value is IObjectList)
                foreach (IObject row in (IObjectList)Value)
                {
                    builder.OpenElement(5, "tr");
                    foreach (ViewModelColumn c in columns)
                    {
                        IElement cell = ocl.Evaluate(row, c.Expression, VMCol.ViewModel.GetIExternalVariableList());
                        builder.OpenElement(6, "td");
                        // a cell edits the row's member (as an editor does the current object's)
                        builder.OpenElement(7, "input");
                        builder.AddAttribute(8, "value", cell == null ? "" : System.Convert.ToString(cell.AsObject, System.Globalization.CultureInfo.InvariantCulture));
                        // Read-only when the expression result cannot be written, or when there is
                        // no model member to write to.
                        builder.AddAttribute(9, "readonly", c.ExpressionResultIsImmutable || c.ModelInfo == null);
                        // Converts with the invariant culture, matching how the value is
                        // displayed, so text such as "1.5" round-trips.
                        builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.Properties[c.ModelInfo.Name].AsObject =
                            System.Convert.ChangeType(e.Value, c.GetNonNullableResultType(), System.Globalization.CultureInfo.InvariantCulture)));
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            builder.CloseElement();
        }
    }
}
