using System.Collections;

namespace Eco.Framework
{
    /// <summary>
    /// Gathers fetches so that they can be made together. In fact-finder mode, evaluations do
    /// not fetch: the operations that would have needed a fetch are skipped and recorded, and
    /// the work that depends on them is invalidated once the gathered fetch has been made.
    /// </summary>
    public interface IFetchConsolidationService
    {
        /// <summary>
        /// True while fetches are gathered rather than made.
        /// </summary>
        bool IsFetchFactFinderMode();

        /// <summary>
        /// The operations skipped since the last reset, without clearing them.
        /// </summary>
        ICollection OperationSkippingPeek();

        /// <summary>
        /// Forgets the skipped operations.
        /// </summary>
        void OperationSkippingReset();

        /// <summary>
        /// Has the deriver invalidated once the gathered fetch is done, instead of now.
        /// resubscribe asks for its subscriptions to be rebuilt as well, not only its value.
        /// </summary>
        void DeferInvalidation(object deriver, bool resubscribe);
    }
}
