using System;
using System.Runtime.Serialization;
using Eco.Interfaces;

namespace Eco.DataRepresentation
{
    /// <summary>
    /// This is the default object id - it should be used unless there are issues that require otherwise
    /// Note that the id has to have unique a key for each class since the object id is a part of the stored data!
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class DefaultId: ObjectId
    {
        /// <summary>
        /// Storable ids are the ones ObjectIdCollection.ExtractIds hands out.
        /// </summary>
        public override bool IsStorable => true;

        public override ObjectId CloneWithClassId(int topSortedIndex)
        {
            return new DefaultId(Key, topSortedIndex);
        }

        /// <summary>
        /// Creates a ne id instance.
        /// </summary>
        /// <param name="key">The value identifying this id.</param>
        /// <param name="classId">The id of the class this id belongs to.</param>
        public DefaultId(object key, int classId) : base(key, classId) { }

        /// <summary>
        /// Equality also requires equal ClassId and Timestamp. A plain id (int.MaxValue) therefore
        /// never equals a timestamped id with a different timestamp.
        /// </summary>
        public override bool Equals(object obj)
        {
            DefaultId id = obj as DefaultId;
            if (id!=null)
            {
                bool res= (ClassId==id.ClassId)&&(Timestamp==id.Timestamp);
                if (!res) return false;
                res=Key.Equals(id.Key);
                // With this branch, an Int32 key of 5 and an Int64 key of 5L compare equal in
                // either direction.
                if (!res && id.Key is long)//If we are comparing an Int32 with an Int64 then try converting the Int32 to an Int64 and see if it then fits...
                    return id.Key.Equals(Convert.ToInt64(Key));    
                if (!res && Key is long)//Same conversion when this id holds the Int64 key
                    return Key.Equals(Convert.ToInt64(id.Key));
                return res;
            }
            return false;

        }

        /// <summary>
        /// Returns the combined hashcode of all fields in object
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR with Timestamp keeps the hash consistent with Equals, which also compares
            // Timestamp.
            return base.GetHashCode()^Timestamp;
        }

        /// <summary>
        /// Conversion from an old-learned style to a new-style where
        /// timestamps are an internal part of the index data.
        /// <remarks> This is no longer in use.</remarks>
        /// </summary>
        /// <param name="timestamp">The timestamp</param>
        /// <returns>The timestamped default id</returns>
        public DefaultId CloneWithTimestamp(int timestamp)
        {
            // int.MaxValue is the "no timestamp" value that ObjectId.Timestamp returns, so a plain
            // DefaultId is produced instead.
            if (timestamp == Int32.MaxValue)
            {
                return new DefaultId(Key, ClassId);
            }
            else
            {
                return new TimestampedDefaultId(Key, ClassId, timestamp);
            }
        }
    }
}
