using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Interface to handle notifications from the cache (actually dirty tracking but for all observers),
    /// </summary>
    internal interface IUndohandler
    {
        /// <summary>
        /// Handles a change to one member of a cached object.
        /// </summary>
        void HandleCacheMember(ICache cache, Locator locator, IStructuralFeature StructuralFeature);
        /// <summary>
        /// Handles a cached object as a whole; RegardAsExisting tells the handler to treat the
        /// object as one that already exists.
        /// </summary>
        void HandleCacheObject(ICache cache, Locator locator, bool RegardAsExisting);
    }
}
