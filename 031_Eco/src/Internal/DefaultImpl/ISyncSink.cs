/*
 * Takes commit blocks, returns a SyncVersion for each, and exposes a SyncRoot object.
 */
using Eco.Persistence;

namespace Eco.Internal.DefaultImpl {

    public interface ISyncSink{
        object SyncRoot { get; }

        SyncVersion Submit(CommitBlock commitBlock);
    }
}
