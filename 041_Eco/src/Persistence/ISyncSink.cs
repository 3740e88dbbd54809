/*
 * Submits a commit block and returns a sync version, and SyncRoot provides an object to lock on.
 */
using Eco.UmlRt;

namespace Eco.Persistence {
    public interface ISyncSink {
        object SyncRoot { get; }
        SyncVersion Submit(CommitBlock commitBlock, object operationsParams, IEcoTypeSystem typeSystem);
    }
}
