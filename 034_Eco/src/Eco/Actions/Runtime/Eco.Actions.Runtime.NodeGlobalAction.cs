/*
 * Answers a global action's enabled, visible and change-publisher queries from the per-action
 * result memory that the EcoSpace's IGlobalActionAndAccessGroupService creates on first request
 * and then reuses.
 */
using Eco.Handles;
using Eco.Services;
using Eco.Subscription;

namespace Eco.Actions.Runtime
{
    public class GlobalActionRuntime : AbstractActionRuntime
    {
        public Publisher GlobalActionAsSubscribablePublisher(EcoSpace es)
        {
            GlobalActionRuntimeResultMemory agrrm = GetGlobalActionRuntimeMemory(es);
            return agrrm.GlobalActionAsSubscribablePublisher;
        }
        GlobalActionRuntimeResultMemory GetGlobalActionRuntimeMemory(EcoSpace es)
        {
            return es.GetEcoService<IGlobalActionAndAccessGroupService>().GetGlobalActionRuntimeResultMemory(this);
        }

        /// <summary>
        /// Reading this can start a refresh; until that refresh finishes, the memory reports false.
        /// </summary>
        public bool IsEnabled(EcoSpace es)
        {
            return GetGlobalActionRuntimeMemory(es).IsEnabled;
        }

        public bool IsVisible(EcoSpace es)
        {
            return GetGlobalActionRuntimeMemory(es).IsVisible;
        }

    }
}
