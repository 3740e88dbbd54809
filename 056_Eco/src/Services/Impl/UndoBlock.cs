using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// A named group of changes that is undone or redone as a whole. For each member changed in
    /// the block it holds the value and persistence state the member had before its first change
    /// in the block; for each object created or deleted, the existence state before.
    /// </summary>
    internal sealed class UndoBlock : IUndoBlock
    {
        /// <summary>The value of one member, or (Feature null) the existence of one object.</summary>
        internal sealed class Entry
        {
            public Locator Locator;
            public IStructuralFeature Feature;
            public object Value;
            public PersistenceState State;
            public ExistenceState Existence;
        }

        private readonly UndoImpl m_Owner;
        private readonly List<Entry> m_Entries = new List<Entry>();
        private readonly Dictionary<KeyValuePair<Locator, IStructuralFeature>, Entry> m_Members = new Dictionary<KeyValuePair<Locator, IStructuralFeature>, Entry>();
        private readonly Dictionary<Locator, Entry> m_Existences = new Dictionary<Locator, Entry>();
        private readonly Publisher m_Publisher = new Publisher();
        private string m_Name;

        public UndoBlock(UndoImpl owner, string name)
        {
            m_Owner = owner;
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
            internal set { m_Name = value; }
        }

        public bool ContainsChanges
        {
            get { return m_Entries.Count > 0; }
        }

        internal List<Entry> Entries
        {
            get { return m_Entries; }
        }

        /// <summary>
        /// Keeps the member's value and state unless the block already holds the member.
        /// </summary>
        internal void RecordMember(Locator locator, IStructuralFeature feature, object value, PersistenceState state)
        {
            KeyValuePair<Locator, IStructuralFeature> key = new KeyValuePair<Locator, IStructuralFeature>(locator, feature);
            if (m_Members.ContainsKey(key))
                return;
            Entry entry = new Entry { Locator = locator, Feature = feature, Value = value, State = state };
            m_Members.Add(key, entry);
            m_Entries.Add(entry);
            m_Publisher.Send(this, EventArgs.Empty);
        }

        internal void RecordExistence(Locator locator, ExistenceState existence)
        {
            if (m_Existences.ContainsKey(locator))
                return;
            Entry entry = new Entry { Locator = locator, Existence = existence };
            m_Existences.Add(locator, entry);
            m_Entries.Add(entry);
            m_Publisher.Send(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the changes of the other block. For a member or object both blocks hold, the value
        /// from before both changes is kept: the other block's when it is the older block.
        /// </summary>
        internal void MergeIn(UndoBlock other, bool otherIsOlder)
        {
            foreach (Entry entry in other.m_Entries)
            {
                if (entry.Feature == null)
                {
                    Entry own;
                    if (otherIsOlder && m_Existences.TryGetValue(entry.Locator, out own))
                        own.Existence = entry.Existence;
                    else
                        RecordExistence(entry.Locator, entry.Existence);
                }
                else
                {
                    Entry own;
                    if (otherIsOlder && m_Members.TryGetValue(new KeyValuePair<Locator, IStructuralFeature>(entry.Locator, entry.Feature), out own))
                    {
                        own.Value = entry.Value;
                        own.State = entry.State;
                    }
                    else
                        RecordMember(entry.Locator, entry.Feature, entry.Value, entry.State);
                }
            }
        }

        /// <summary>
        /// A saved object's recorded values now differ from the stored ones: restoring them makes
        /// the members modified, and undoing the creation of a saved object deletes it. Objects
        /// that left the cache (deleted and saved) can no longer be restored and are forgotten.
        /// </summary>
        internal void ObjectsSaved(ICollection<Locator> locators, ICollection<Locator> removed)
        {
            foreach (Entry entry in m_Entries)
                if (entry.Feature != null && locators.Contains(entry.Locator))
                    entry.State = PersistenceState.Modified;
            if (removed.Count == 0)
                return;
            m_Entries.RemoveAll(e => removed.Contains(e.Locator));
            foreach (Locator locator in removed)
                m_Existences.Remove(locator);
            List<KeyValuePair<Locator, IStructuralFeature>> keys = new List<KeyValuePair<Locator, IStructuralFeature>>();
            foreach (KeyValuePair<Locator, IStructuralFeature> key in m_Members.Keys)
                if (removed.Contains(key.Key))
                    keys.Add(key);
            foreach (KeyValuePair<Locator, IStructuralFeature> key in keys)
                m_Members.Remove(key);
        }

        public IObjectList GetChangedObjects()
        {
            return m_Owner.ObjectsOf(m_Entries);
        }

        public void Subscribe(ISubscriber subscriber)
        {
            m_Publisher.AddSubscription(subscriber);
        }
    }
}
