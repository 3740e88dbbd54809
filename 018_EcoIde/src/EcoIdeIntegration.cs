/*
 * Keeps a static map from service type to service object. Lookups fall back to the registered
 * IIdeService's global services. A queuing menu service is registered first, so menu entries added
 * before the real menu service arrives are replayed into it once that service is registered.
 */
using System;

namespace Eco.Ide
{
    public class EcoIdeIntegration
    {
        private static readonly System.Collections.Hashtable m_Services;

        public static object GetService(Type serviceType)
        {
            // A missing key yields null from the Hashtable, which sends the lookup on to the IDE
            // service fallback.
            object service = m_Services[serviceType];
            if (service != null)
                return service;

            IIdeService ideService = (IIdeService)m_Services[typeof(IIdeService)];
            if (ideService != null)
                return ideService.GetGlobalService(serviceType);

            return null;
        }

        static EcoIdeIntegration()
        {
            m_Services = new System.Collections.Hashtable();

            RegisterService(typeof(IMenuService), new QueuedMenuService());
        }

        public static void RegisterService(Type serviceType, object service)
        {
            // When a new menu service replaces the queuing one, the queued entries are handed to
            // it before the map entry is overwritten. Once replaced, later menu registrations are
            // stored without any replay.
            if (serviceType == typeof(IMenuService))
            {
                QueuedMenuService queuedMenuService = m_Services[serviceType] as QueuedMenuService;

                if (queuedMenuService != null)
                    queuedMenuService.Dequeue((IMenuService)service);
            }

            m_Services[serviceType] = service;
        }
    }
}
