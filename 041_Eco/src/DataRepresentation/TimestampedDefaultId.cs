/*
 * A DefaultId that carries its own timestamp in place of the base int.MaxValue, and keeps that
 * timestamp when it is cloned under another class id.
 */
using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
    [System.Serializable]
    [DataContract]
    public sealed class TimestampedDefaultId : DefaultId
    {
        /// <summary>
        /// Serialized with the id; ObjectId.SerializeId writes it after the key.
        /// </summary>
        [DataMember]
        private int timestamp;

        public TimestampedDefaultId(object key, int classId, int timestamp) : base(key, classId)
        {
            this.timestamp = timestamp;
        }

        public override int Timestamp
        {
            get
            {
                return timestamp;
            }
        }

        public override ObjectId CloneWithClassId(int topSortedIndex)
        {
            return new TimestampedDefaultId(Key, topSortedIndex, Timestamp);
        }
    }
}
