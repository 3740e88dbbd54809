using System.ComponentModel;
using Eco.UmlRt;
using Eco.DataRepresentation;
namespace Eco.Persistence
{
    /// <summary>
    /// Methods are called by the SyncHandler to perform sycronization server-side
    /// </summary>
    public abstract class AbstractSyncHandler : Component, ISyncSink
    {
        /// <summary>
        /// Serverside ChangeTrackingMethod - found on some DAS objects that understand Sync
        /// </summary>
        /// <param name="fromVersion">sync to this version</param>
        /// <param name="exclude">exclude changes from these kinds sync sessions</param>
        /// <param name="lastSyncVersion">Returns the sync version we are sending information for</param>
        /// <param name="typeSystem">The TypeSystem</param>
        /// <returns>DBChangeCollection to SyncPS to insert into its Sql database</returns>
        public abstract DBChangeCollection GetChangesSince(SyncVersion fromVersion,SyncVersion[] exclude,out SyncVersion lastSyncVersion, IEcoTypeSystem typeSystem);

        /// <summary>
        /// Tell what our current SyncVersion is
        /// </summary>
        /// <param name="typeSystem">The TypeSystem</param>
        /// <returns></returns>
        public abstract SyncVersion CurrentSyncVersion(IEcoTypeSystem typeSystem);

        #region Implementation of ISyncSink
        /// <summary>
        /// The handler object itself serves as the lock target for callers that synchronize on
        /// SyncRoot.
        /// </summary>
        object ISyncSink.SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Submitting a commit block is a no-op here and always returns a null SyncVersion, so
        /// callers must allow for null.
        /// </summary>
        SyncVersion ISyncSink.Submit(CommitBlock commitBlock, object operationsParams, IEcoTypeSystem typeSystem)
        {
            return null;
        }

        #endregion
    }
}
