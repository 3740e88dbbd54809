/*
 * Keeps the locators of a cache twice: in a dictionary keyed by object id, and in a list in
 * insertion order. Count, All, pruning and runtime information use the list; Get uses the
 * dictionary. Remove and ChangeId drop a dictionary entry only when it maps to that very locator,
 * so another locator filed under the same id is kept. ChangeId re-files under the new id and
 * leaves the list as it is.
 */
using System.Collections.Generic;
using Eco.DataRepresentation;
using Eco.Services;

namespace Eco.Framework.Impl
{
    /// <summary>
    /// The locators of a cache by object id, in the order they were added.
    /// </summary>
    public sealed class LocatorDictionary : IExecutionAndDebug
    {
        private readonly Dictionary<ObjectId, CacheLocator> m_ById = new Dictionary<ObjectId, CacheLocator>();
        private readonly List<CacheLocator> m_All = new List<CacheLocator>();

        public int Count
        {
            get { return m_All.Count; }
        }

        public IEnumerable<CacheLocator> All
        {
            get { return m_All; }
        }

        public CacheLocator Get(ObjectId id)
        {
            CacheLocator result;
            // A null id returns null without a lookup, since Dictionary rejects null keys.
            if (id != null && m_ById.TryGetValue(id, out result))
                return result;
            return null;
        }

        public void Add(CacheLocator locator)
        {
            // The indexer replaces any locator already filed under this id, while the list gains
            // the new one either way.
            m_ById[locator.ObjectId] = locator;
            m_All.Add(locator);
        }

        public void Remove(CacheLocator locator)
        {
            CacheLocator current;
            if (locator.ObjectId != null && m_ById.TryGetValue(locator.ObjectId, out current) && current == locator)
                m_ById.Remove(locator.ObjectId);
            // List.Remove takes out the first occurrence and searches linearly.
            m_All.Remove(locator);
        }

        /// <summary>
        /// Files the locator under a new id, as when a new object gets its id from storage.
        /// </summary>
        public void ChangeId(CacheLocator locator, ObjectId newId)
        {
            CacheLocator current;
            if (locator.ObjectId != null && m_ById.TryGetValue(locator.ObjectId, out current) && current == locator)
                m_ById.Remove(locator.ObjectId);
            // The old entry is removed before the id changes, because that entry is found by the
            // old id.
            locator.ObjectId = newId;
            m_ById[newId] = locator;
        }

        public void Clear()
        {
            m_ById.Clear();
            m_All.Clear();
        }

        public void PruneResources(bool LowMemoryCondition)
        {
            // The low-memory flag is passed to each locator's publishers unchanged.
            foreach (CacheLocator l in m_All)
                l.PrunePublishers(LowMemoryCondition);
        }

        public void CleanForFree()
        {
            Clear();
        }

        public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth = 10)
        {
            LocatorDictionaryRuntimeInformation result = new LocatorDictionaryRuntimeInformation();
            result.LocatorCount = m_All.Count;
            foreach (CacheLocator l in m_All)
            {
                int n;
                // For an absent class, TryGetValue leaves n at 0, so the first locator counts as
                // 1. Three locators of one class end at 3.
                result.LocatorsPerClass.TryGetValue(l.UmlClass.Name, out n);
                result.LocatorsPerClass[l.UmlClass.Name] = n + 1;
            }
            return result;
        }

        /// <summary>
        /// Number of locators held, in total and per class name.
        /// </summary>
        public class LocatorDictionaryRuntimeInformation : EcoRuntimeInformation
        {
            public int LocatorCount;
            public Dictionary<string, int> LocatorsPerClass = new Dictionary<string, int>();
        }
    }
}
