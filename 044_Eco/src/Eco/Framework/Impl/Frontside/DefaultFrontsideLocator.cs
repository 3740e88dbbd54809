using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The locator the default EcoSpace uses: besides the cache data it holds the object
    /// representation of its object, which the frontside policy makes on first use.
    /// </summary>
    public class DefaultFrontsideLocator : CacheLocator
    {
        private readonly DefaultFrontsidePolicy m_Policy;
        private ObjectContentImpl m_Instance;

        public DefaultFrontsideLocator(ObjectId id, IClass umlClass, DefaultFrontsidePolicy policy) : base(id, umlClass)
        {
            m_Policy = policy;
        }

        internal ObjectContentImpl Instance
        {
            get { return m_Instance; }
            set { m_Instance = value; }
        }

        /// <summary>
        /// The object representation of the object.
        /// </summary>
        public IObjectInstance AsIObject()
        {
            if (m_Instance == null && m_Policy != null)
                return m_Policy.IObjectForLocator(this);
            return m_Instance;
        }

        /// <summary>
        /// The properties of the object, indexed like its class's AllStructuralFeatures.
        /// </summary>
        public IPropertyCollection Properties
        {
            get { return AsIObject().Properties; }
        }

        /// <summary>
        /// The indices (in AllStructuralFeatures) of the members that someone subscribes to and
        /// whose value has been fetched, that is whose state is no longer the default Invalid.
        /// </summary>
        public IEnumerable<int> MembersWithAtLeastOneSubscriptionAndNonDefaultFetchedFetched()
        {
            for (int i = 0; i < Contents.Length; i++)
            {
                if (States[i] == PersistenceState.Invalid)
                    continue;
                Subscription.Publisher publisher = GetPublisher(i, false);
                if (publisher != null && publisher.HasSubscribers)
                    yield return i;
            }
        }

        /// <summary>
        /// The object as the program sees it: an instance of the generated class where the class
        /// has code, else the object representation.
        /// </summary>
        public object AsObject
        {
            get
            {
                IObjectInstance instance = AsIObject();
                return instance == null ? null : instance.AsObject;
            }
        }
    }
}
