using Eco.Services;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Modlr.ModelEditor.Wrappers;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// What the OCL editor needs to check an action's expression: the static context (type system
    /// and context class), the variables in scope, the type the result must have (null for any)
    /// and the kind of editor.
    /// </summary>
    public class DetailsForOCLEvalution
    {
        public OclEditorKind OclEditorKind { get; set; }
        public StaticContextProviderForClass Context { get; set; }
        public IModifiableVariableList Variables { get; set; }
        public IClassifier ExpectedType { get; set; }
        public IClassifier Contextclassifier { get; set; }
    }
}
