using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
    /// <summary>
    /// A component with an expression that an editor can check against StaticContext.
    /// </summary>
    public interface IHasEditableExpression
    {
        string Expression { get; set; }
        IStaticContext StaticContext { get; }
        ExpressionKind ExpressionKind { get; }
        /// <summary>The type the expression must give, or null when any type will do.</summary>
        IClassifier ExpectedType { get; }
    }
}
