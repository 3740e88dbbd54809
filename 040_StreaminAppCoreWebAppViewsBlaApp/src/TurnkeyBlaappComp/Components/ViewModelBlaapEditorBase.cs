using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Components;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>
    /// What the column editors share: the column (VMCol), and its value on the current object of
    /// the column's class (the view model's vCurrent variable), read by the column's expression and
    /// written back to the member the expression names.
    /// </summary>
    public abstract class ViewModelBlaapEditorBase : ComponentBase
    {
        [Parameter]
        public ViewModelColumn VMCol { get; set; }

        protected IElement Current
        {
            get { return VMCol.ViewModel.GetOclVariableValueFromName(VMCol.OwningDisplayClass.NameOfCurrentVariable_Ocl()); }
        }

        protected object Value
        {
            get
            {
                IElement current = Current;
                if (current == null || current.AsObject == null)
                    return null;
                IElement res = EcoServiceHelper.GetOclService(VMCol.ViewModel.EcoServiceProvider).Evaluate(current, VMCol.Expression, VMCol.ViewModel.GetIExternalVariableList());
                return res == null ? null : res.AsObject;
            }
            set
            {
                IObject current = Current as IObject;
                if (current != null && VMCol.ModelInfo != null && !VMCol.ExpressionResultIsImmutable)
                    current.Properties[VMCol.ModelInfo.Name].AsObject = value;
            }
        }

        /// <summary>The value as the editor shows it (empty for none).</summary>
        protected string ValueText
        {
            get { return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) ?? ""; }
        }
    }
}
