using System;
using Eco.Services;

namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// An object carried by its external id, as drag-and-drop data between views (and spaces):
    /// AsIElement finds the object again in the space of the drop target.
    /// </summary>
    [Serializable]
    public class ExternalIdRef
    {
        public ExternalIdRef(IObject obj)
        {
            ExternalId = EcoServiceHelper.GetExternalIdService(obj.ServiceProvider).IdForObject(obj);
        }

        public string ExternalId { get; private set; }

        public IElement AsIElement(IEcoServiceProvider sp)
        {
            return EcoServiceHelper.GetExternalIdService(sp).ObjectForId(ExternalId);
        }

        /// <summary>The object in the given space; null when it has no object of that id.</summary>
        public IEcoObject AsObject(IEcoServiceProvider sp)
        {
            return AsIElement(sp) as IEcoObject;
        }
    }
}
