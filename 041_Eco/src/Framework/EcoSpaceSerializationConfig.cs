using System.Collections.Generic;
using Eco.Cache;
using Eco.Persistence;

namespace Eco.Framework
{
    /// <summary>
    /// Says what the serialization of an EcoSpace writes: which objects, how much of the cache,
    /// whether the undo information goes along, and the optimistic locking precondition to save
    /// the objects against later.
    /// </summary>
    public class EcoSpaceSerializationConfig
    {
        /// <summary>
        /// How much of the cache a serialization writes.
        /// </summary>
        public enum CacheSerializationMode
        {
            /// <summary>
            /// The whole cache, current and fetched values.
            /// </summary>
            SaveAll,
            /// <summary>
            /// The cache as last fetched from storage, without the changes not yet saved.
            /// </summary>
            CacheSnapshot,
            /// <summary>
            /// Only what cannot be fetched again: the objects in ObjectsToSerialize, which a
            /// persistent EcoSpace fills with its dirty objects when left empty.
            /// </summary>
            RememberNothing
        }

        private CacheSerializationMode m_CacheMode = CacheSerializationMode.SaveAll;
        private bool m_SerializeUndo = true;

        /// <summary>
        /// The objects to write; null for all.
        /// </summary>
        public ICollection<Locator> ObjectsToSerialize { get; set; }

        public CacheSerializationMode CacheMode
        {
            get { return m_CacheMode; }
            set { m_CacheMode = value; }
        }

        /// <summary>
        /// The precondition that the serialized objects can later be saved against; null for none.
        /// </summary>
        public OptimisticLockingPrecondition OptimisticLockingPrecondition { get; set; }

        public bool SerializeUndo
        {
            get { return m_SerializeUndo; }
            set { m_SerializeUndo = value; }
        }
    }
}
