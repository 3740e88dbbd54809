using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
    /// <summary>
    /// @deprecated - only for loading of old dbs...
    /// Represents an internal object id.
    /// The other id classes are public ids. These cannot be externalized since
    /// they may become invalid if the database is changed to e.g. XML storage
    /// The internal ids are invalid after persistence. But loading within the
    /// persistence strategy usually still uses these ids in memory - since they
    /// are faster.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public sealed class InternalObjectId : ObjectId
    {
        /// <summary>
        /// Never storable, so ObjectIdCollection.ExtractIds never returns these ids.
        /// </summary>
        public override bool IsStorable
        {
            get
            {
                return false;
            }
        }

        public override ObjectId CloneWithClassId(int topSortedIndex)
        {
            // Keeps the key and the id type. Only the class id changes.
            return new InternalObjectId(Key, topSortedIndex);
        }

        public InternalObjectId(object key, int classId) : base (key, classId) { }
    }
}
