using System;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Makes <see cref="DefaultFrontsideLocator"/>s for the cache, tied to the frontside policy
    /// set as <see cref="LocatorOwner"/>.
    /// </summary>
    public class LocatorFactory : AbstractDefaultCacheLocatorFactory, IDefaultLocatorFactory
    {
        private DefaultFrontsidePolicy m_Owner;

        /// <summary>
        /// The frontside policy the locators belong to (DefaultFrontsidePolicy.LocatorOwner).
        /// </summary>
        public object LocatorOwner
        {
            get { return m_Owner; }
            set
            {
                if (value != null && !(value is DefaultFrontsidePolicy))
                    throw new ArgumentException("The locator owner must be a DefaultFrontsidePolicy", "value");
                m_Owner = (DefaultFrontsidePolicy)value;
            }
        }

        public AbstractDefaultCacheLocatorFactory Factory
        {
            get { return this; }
        }

        public override Locator CreateLocator(ObjectId id, IClass umlClass)
        {
            return new DefaultFrontsideLocator(id, umlClass, m_Owner);
        }
    }
}
