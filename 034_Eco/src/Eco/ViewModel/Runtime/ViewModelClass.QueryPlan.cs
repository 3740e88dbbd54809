using System;

namespace Eco.ViewModel.Runtime
{
    public partial class ViewModelClass
    {
        /// <summary>
        /// An object on the way to this class changed: the structure expression and the query
        /// plans below it are run again on the next pass.
        /// </summary>
        private void Subs_QueryPlanStructural(object sender, EventArgs e)
        {
            _EvaluateStructureExpressionToGetHereAndQueryplanDownstreamIsOutOfDate = true;
            _StructuralSubscriber?.CancelAllSubscriptions();
        }
    }
}
