using System;
using System.Runtime.Serialization;
using System.Threading;
using Collections.Pooled;
using Eco.ObjectRepresentation;
using Eco.Support;

namespace Eco.DataRepresentation
{
    /// <summary>
    /// Represents the logical contents of an object in a database/file
    /// Normally does not maintain a pointer to any ObjectSchema but may be rigged to that...
    /// should have no other referneces
    /// </summary>
    /// <field name="objectId"> The unique id for the object that these contents represent</field>
    /// <field name="members"> An array with encoded values for the values - value can be:
    /// String - encode as is
    /// ObjectCollection converted to ObjectIdCollection
    /// ObjectId - as is
    /// ByteArray as is 
    /// int, double, datetime, bool array byte-encoded
    /// </field>
    /// <field name="isReadOnly"> If true, contents may not be changed</field>
    /// <field name="timestamp"> A timestamp that changes every time the object is changed. Usually this value is retrieved from the database when the object is loaded</field>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class ObjectContents : IDisposable
    {
        #region Null default handling 
        /// <summary>
        /// Marker for a member explicitly set to null, as opposed to a null slot, which means the
        /// member is unassigned.
        /// </summary>
        [Serializable]
       [System.Runtime.Serialization.DataContract]
        public  class NullValue
        {
           public NullValue()
            {
            }

            /// <summary>
            /// Any NullValue instance equals any other, which fits the constant hash code of 1. A
            /// null argument throws.
            /// </summary>
            public override bool Equals(object value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                return value.GetType() == typeof(NullValue);
            }

            public override int GetHashCode()
            {
                return 1;
            }
        }
        /// <summary>
        /// One shared marker instance. GetMember maps it back to null.
        /// </summary>
        static readonly object internalNullValue = new NullValue();
        #endregion
        ObjectId objectId;
        ExistenceState existenceState ;
        PooledList<object> members;
        bool isReadOnly ;

        const int disposedFalse = 0;
        const int disposedTrue = 1;
        /// <summary>
        /// Gets or sets the members. ObjectId values are represented as ObjectIds.Collections as ObjectIdCollection (DO NOT USE ILIST<objectid> - it breaks serializatuion to expensive values)
        /// </summary>
        /// <value>The members.</value>
        [DataMember]
        public PooledList<object> Members
        {
            get { return members; }
            set { members = value; }
        }

        public object this[int i]
        {
            get
            {
                return members[i];
            }
            set
            {
                SetMember(i, value);
            }
        }


        /// <summary>
        /// A rough size estimate: 2 per string char, 2 per byte of a byte array, 4 for anything
        /// else. For example, "abc" plus an int gives 6 + 4 = 10.
        /// </summary>
        public int Size
        {
            get
            {
                int s = 0;
                foreach (object i in Members)
                {
                    if (i is string)
                        s+=((string)i).Length*2;
                    else
                        if (i is byte[])
                        s+=((byte[])i).Length*2;
                    else
                        s+=4;
                }
                return s;
            }
        }

        /// <summary>
        /// New contents start as Existing, with timestamp -1 and room for 16 members.
        /// </summary>
        public ObjectContents(ObjectId objectId)
        {
            ObjectId = objectId;
            existenceState = ExistenceState.Existing;
            members = new PooledList<object>(16);
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectContents>.Constructor(this);
        }
        [OnDeserializing]
        private void SetValuesOnDeserializing(StreamingContext context)
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectContents>.Deserialized(this);
        }
        /// <summary>
        /// Gets or sets the existence state.
        /// </summary>
        /// <value>The existence state.</value>
        [DataMember]
        public ExistenceState ExistenceState
        {
            get
            {
                return existenceState;
            }
            set
            {
                existenceState = value;
            }
        }

        public object GetMember(int index)
        {
            object member = null;

            // An index past the end reads as null rather than throwing.
            if (index < members.Count)
                member = members[index];

            // Unassigned members and members explicitly set to null both read as null here.
            if (member == null || member.Equals(internalNullValue))
            {
                return null;
            }
            else
            {
                return member;
            }
        }

        [NonSerialized]
        int disposed = disposedFalse;

        public void SetMember(int index, object value)
        {
            // Null is stored as the marker, so an explicitly nulled member still counts as
            // assigned.
            if (value == null)
                value = internalNullValue;
            else
                if(value.GetType().IsEnum)
                     value=new DynamicEnumString(value.GetType(), value);//Convert to DynamicEnumString
            if (members.Capacity < index)
                members.Capacity = index;

            // Pads with unassigned slots. With Count 2 and index 5, slots 2–4 get null and the
            // value is appended at 5.
            while (members.Count < index)
                members.Add(null); //Fill array with dummy objects

            if (members.Count == index) //if correctly sizes array then just add
                members.Add(value);
            else //When we have an array then replace the member value
            {
                members[index] = value;
            }
        }

        public bool IsMemberAssigned(int index)
        {
            // True also for members explicitly set to null, because the marker is not null.
            return (index < members.Count && members[index] != null);
        }

        public void RemoveMember(int index)
        {
            // Marks the slot unassigned. The member count does not change.
            if (index < members.Count)
                members[index] = null;
        }

        public int MemberCount
        {
            get
            {
                return members.Count;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                isReadOnly = value;
            }
        }
        int timestamp = -1;
        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        [DataMember]
        public int Timestamp
        {
            get
            {
                return timestamp;
            }
            set
            {
                timestamp = value;
            }
        }
        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>The object id.</value>
        [DataMember]
        public ObjectId ObjectId
        {
            get
            {
                return objectId;
            }
            set
            {
                objectId = value;
            }

        }

        /// <summary>
        /// Translates the Ids in the contents
        /// </summary>
        public void ApplyTranslationList(IdTranslationList translationList)
        {
            // Only AssociationEnd members are passed the translation list.
            foreach (Object memberValue in members)
            {
                AssociationEnd end = memberValue as AssociationEnd; 
                if (end != null)
                        end.ApplyTranslationList(translationList);
            }
        }

        /// <summary>
        /// Copies source members only into slots that are still unassigned. An explicit-null marker
        /// in this instance counts as assigned and is kept.
        /// </summary>
        public void MergeInContents(ObjectContents contents)
        {
            for (int i = 0; i < contents.members.Count; i++)
            {
                var iMember = contents.members[i];
                if (iMember != null)
                {
                    // Pads so that index i exists before it is read through the indexer.
                    while (members.Count <= i)
                           members.Add(null);
                    // The source marker is not null, so it is copied as an explicit null.
                    if (this[i] == null)
                        this[i] = iMember;
                }
            }
        }

        public void Clear()
        {
            // ReSharper disable once RedundantCheckBeforeAssignment
            if (members != null)
            {
                for (int i = 0; i < MemberCount; i++)
                {
                    // Every slot is reset to the null marker before the list is emptied.
                    SetMember(i, null);
                }
            }
            members.Clear();
        }

        private void Dispose(bool disposing)
        {
            // Runs the body at most once, across Dispose and the finalizer.
            if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue) return;
            if (FinalizationDebugger<ObjectContents>.RunProperDispose)
            {
                // Members are cleared before the pooled list is returned.
                Clear();
                members?.Dispose();
            }
            if (disposing && MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectContents>.Dispose(this);
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        ~ObjectContents()
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectContents>.Finalizer(this);
            Dispose(false);
        }
    }
}
