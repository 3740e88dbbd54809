/*
 * Prunes resources, with a flag for low memory, cleans up, and gathers runtime information to a
 * default depth of 10.
 */
using Eco.Persistence.Connection;

namespace Eco.Services
{
    public interface IExecutionAndDebug {
        void PruneResources(bool LowMemoryCondition);
        void CleanForFree();
        EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner,DebugSettingsStack settings, int depth=10);
    }
}
