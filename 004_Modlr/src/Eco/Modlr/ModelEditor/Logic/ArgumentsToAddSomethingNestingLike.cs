using Eco.ModelLayer;
using Eco.ObjectRepresentation;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// What the class-as-menu hands to ComplexViewModelColumnCreation when a nesting-like column
    /// (grid, combo, single link) is added: where the expression came from (an association end, a
    /// variable, self or allInstances), the expression itself and the span or nesting that gets the
    /// new column.
    /// </summary>
    public class ArgumentsToAddSomethingNestingLike
    {
        public IObject OriginalObjectThatWasCalled { get; set; }
        public IObject OwnerOfNewColumn { get; set; }
        public string Expression { get; set; }
        public AssociationEnd AEThatGotTheCall { get; set; }
        public string LinkRoleName { get; set; }
        public bool LinkToAssociationClass { get; set; }
        public bool InnerLinkFromAssociationClass { get; set; }
        public Class TargetTypeForAssociation { get; set; }
        public IExternalVariable VariableThatGotTheCall { get; set; }
        public bool IsVariable { get; set; }
        public bool IsSelf { get; set; }
        public bool IsAllInstances { get; set; }
    }
}
