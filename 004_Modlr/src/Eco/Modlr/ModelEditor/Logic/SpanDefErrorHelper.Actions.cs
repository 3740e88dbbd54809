using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Modlr.ModelEditor.Wrappers;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// The variables an action's expressions see, built from a static context of the model: a
    /// view model's variables, the sender's self (which the runtime passes as vSender_self) and
    /// the dragged object of a drag action.
    /// </summary>
    public partial class SpanDefErrorHelper
    {
        /// <summary>The name a drag action's expressions reach the dragged object by.</summary>
        public const string DragVariableName = "vDraggedArgument";

        public static IModifiableVariableList FillVariables(StaticContextProviderForClass context, TelmeVan.Span span, List<SpanDefError> errors)
        {
            return FillVariables(context.VariableFactoryService, span, errors);
        }

        public static IModifiableVariableList AddSenderSelfVariable(StaticContextProviderForClass context, Eco.ModelLayer.Class cls)
        {
            return context.VariableFactoryService.CreateVariableList("self", context.TypeSystem.GetClassifierByName(cls.RuntimeName));
        }

        public static IModifiableVariableList AddDragVariable(StaticContextProviderForClass context, Eco.ModelLayer.Class draggedClass)
        {
            return context.VariableFactoryService.CreateVariableList(DragVariableName, context.TypeSystem.GetClassifierByName(draggedClass.RuntimeName));
        }
    }
}
