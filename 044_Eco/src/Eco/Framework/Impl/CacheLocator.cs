using System;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl
{
    /// <summary>
    /// The locator of the default cache. It holds everything the cache knows of one object: its
    /// id, class and existence, and per member (by IndexInAllStructuralFeatures) the current
    /// value, the fetched value, the persistence state and the publisher of value changes.
    /// </summary>
    public class CacheLocator : Locator, IDefaultCacheLocatorInternal
    {
        private ObjectId m_ObjectId;
        private readonly IClass m_UmlClass;
        private object[] m_Contents;
        private object[] m_FetchedValues;
        private PersistenceState[] m_States;
        private Publisher[] m_Publishers;

        public CacheLocator(ObjectId id, IClass umlClass)
        {
            if (umlClass == null)
                throw new ArgumentNullException("umlClass");
            m_ObjectId = id;
            m_UmlClass = umlClass;
            int count = umlClass.AllStructuralFeatures.Count;
            m_Contents = new object[count];
            m_FetchedValues = new object[count];
            m_States = new PersistenceState[count];
        }

        public override ObjectId Id
        {
            get { return m_ObjectId; }
        }

        public ObjectId ObjectId
        {
            get { return m_ObjectId; }
            set { m_ObjectId = value; }
        }

        public IClass UmlClass
        {
            get { return m_UmlClass; }
        }

        /// <summary>
        /// The current values, indexed by IndexInAllStructuralFeatures.
        /// </summary>
        public object[] Contents
        {
            get { return m_Contents; }
            set { m_Contents = value; }
        }

        internal object[] FetchedValues
        {
            get { return m_FetchedValues; }
        }

        internal PersistenceState[] States
        {
            get { return m_States; }
        }

        internal ExistenceState Existence { get; set; }

        /// <summary>
        /// True once the object has been in storage (or was fetched from it), so deleting it must
        /// be saved.
        /// </summary>
        internal bool HasExisted { get; set; }

        /// <summary>
        /// The dirty state last announced through DirtyChanged.
        /// </summary>
        internal bool Dirty { get; set; }

        internal bool Removed { get; set; }

        /// <summary>The stored version of the object (-1 when unknown), set by CacheImpl.SetTimestamp.</summary>
        internal int Timestamp { get; set; } = -1;

        /// <summary>
        /// Publisher of changes of the member with the index; index Contents.Length is the publisher
        /// of the existence of the object.
        /// </summary>
        internal Publisher GetPublisher(int index, bool ensure)
        {
            if (m_Publishers == null)
            {
                if (!ensure)
                    return null;
                m_Publishers = new Publisher[m_Contents.Length + 1];
            }
            Publisher result = m_Publishers[index];
            if (result == null && ensure)
            {
                result = new Publisher();
                m_Publishers[index] = result;
            }
            return result;
        }

        internal void PrunePublishers(bool lowMemoryCondition)
        {
            if (m_Publishers == null)
                return;
            foreach (Publisher p in m_Publishers)
                if (p != null)
                    p.PruneResources(lowMemoryCondition);
        }

        public override string ToString()
        {
            return m_UmlClass.Name + ":" + (m_ObjectId == null ? "?" : Convert.ToString(m_ObjectId.Key));
        }
    }
}
