/*
 * Maps old ObjectIds to new ones, and separately maps ids to new timestamps. Lookups fall back to
 * the input when no mapping exists, so callers can pass every id through without checking first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
    [Serializable]
    [DataContract]
    public sealed class IdTranslationList
    {
        [DataMember]
        public Dictionary<ObjectId, ObjectId> idTranslationHashtable=new Dictionary<ObjectId, ObjectId>();
        [DataMember]
        public Dictionary<ObjectId, int> timestampTranslationTable=new Dictionary<ObjectId, int>();


        public IEnumerable OldIds
        {
            get { return idTranslationHashtable.Keys; }
        }

        public IEnumerable NewIds
        {
            get { return idTranslationHashtable.Values; }
        }

        /// <summary>
        /// Returns null for null, the mapped id when one is set and non-null, and the old id
        /// otherwise.
        /// </summary>
        public ObjectId TranslateToNewId(ObjectId oldId)
        {
            if (null == oldId)
                return null;

            ObjectId objectId;
            idTranslationHashtable.TryGetValue(oldId, out objectId);
            if (null != objectId)
                return objectId;
            return oldId;
        }

        public void AddTranslation(ObjectId oldId, ObjectId newId)
        {
            // Assigns through the indexer, so a repeated old id overwrites its earlier target.
            idTranslationHashtable[oldId]=newId;
        }

        public void AddTimestampTranslation(ObjectId id, int newTimeStamp)
        {
            timestampTranslationTable[id]=newTimeStamp;
        }

        public int TranslateTimestamp(ObjectId id)
        {
            if (timestampTranslationTable.ContainsKey(id))
                return timestampTranslationTable[id];
            // -1 means there is no timestamp translation for this id.
            return -1;
        }

        public int Count
        {
            get
            {
                // Counts id translations only; timestamp entries are not included.
                return idTranslationHashtable.Count;
            }
        }
    }

}
