using System;
using System.Collections.Generic;

namespace Eco.ObjectRepresentation
{
    /// <summary>The objects of a drag, by external id (the data format views accept on drop).</summary>
    [Serializable]
    public class ExternalIdRefList : List<ExternalIdRef>
    {
        public ExternalIdRefList()
        {
        }

        public ExternalIdRefList(IObject obj)
        {
            Add(new ExternalIdRef(obj));
        }
    }
}
