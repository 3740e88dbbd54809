using System;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl
{
    /// <summary>
    /// The object and the feature of a change that other clients must hear of (CacheImpl.OnRealtimeChangeDetected).
    /// </summary>
    public class RealtimeChangeArgs : EventArgs
    {
        public Locator Locator { get; set; }
        public IStructuralFeature Feature { get; set; }
    }
}
