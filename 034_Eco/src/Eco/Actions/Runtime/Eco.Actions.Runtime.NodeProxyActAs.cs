/*
 * Wraps a ClassActionRuntime as a separate action that copies the wrapped action's model name,
 * grouping, presentation, hints and Id, and adds an act-as expression. ResolvedAction returns the
 * wrapped action.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Actions.Runtime
{
    public class ProxyActAsActionRuntime : AbstractActionRuntime
    {
        public ProxyActAsActionRuntime(ClassActionRuntime ca, string expressionActAs)
        {
            ClassActionRuntime = ca;
            ExpressionActAs = expressionActAs;
            ModelName = ca.ModelName;
            DividerGroupTag = ca.DividerGroupTag;
            DividerGroupTagSortKey = ca.DividerGroupTagSortKey;
            SubMenuGroupSortKey = ca.SubMenuGroupSortKey;
            SubMenuGroup = ca.SubMenuGroup;
            Presentation = ca.Presentation;
            HintWhenDisabled = ca.HintWhenDisabled;
            HintWhenEnabled = ca.HintWhenEnabled;
            Id = ca.Id;
            // The suffix keeps the proxy's unique name distinct from the wrapped action's, while
            // Id stays shared with it.
            UniqifiedName = ca.UniqifiedName + "_Proxy";
        }

        public ClassActionRuntime ClassActionRuntime { get; private set; }
        public string ExpressionActAs { get; private set; }
        public override AbstractActionRuntime ResolvedAction()
        {
            return ClassActionRuntime;
        }
    }
}
