using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
    /// <summary>
    /// Change kind used by DBChanges
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class DBChange
    {
        /// <summary>
        /// Possible change kinds.
        /// </summary>
        public enum ChangeKind
        {
            /// <summary>
            /// No change.
            /// </summary>
            None = 0,
            /// <summary>
            /// Embedded members changed in subobject.
            /// </summary>
            EmbeddedMembersChanged = 1,
            /// <summary>
            /// Members changed.
            /// </summary>
            MembersChanged = 2,
            /// <summary>
            /// Object created.
            /// </summary>
            ObjectCreated = 3,
            /// <summary>
            /// Object deleted.
            /// </summary>
            ObjectDeleted = 4,

        }

        /// <summary>
        /// A member id of -1 in m_MemberIds stands for "embedded members changed" once the change
        /// has been promoted to MembersChanged or ObjectCreated.
        /// </summary>
        private ObjectId m_ObjectId;
        private int[] m_MemberIds;

        /// <summary>
        /// Creates a change with an object id
        /// </summary>
        /// <param name="objectId">Object id</param>
        public DBChange(ObjectId objectId)
        {
            m_ObjectId = objectId;
        }

        /// <summary>
        ///  If true, change includes subobject change
        /// </summary>
        public bool EmbeddedMembersChanged
        {
            get
            {
                // Embedded change is reported either by the kind itself or by a -1 entry in the
                // member list of a MembersChanged/ObjectCreated change. Deleted changes never
                // report it.
                return
                    m_Kind == ChangeKind.EmbeddedMembersChanged
                    || ((m_Kind == ChangeKind.MembersChanged || m_Kind == ChangeKind.ObjectCreated)
                        && m_MemberIds != null && Array.IndexOf(m_MemberIds, -1, m_MemberIds.GetLowerBound(0), m_MemberIds.Length) != -1);
            }
            set
            {
                // On a fresh change, only the kind is set. On a member change, -1 is recorded as a
                // member. For a deleted change, or when the value is false, nothing happens.
                if (m_Kind == ChangeKind.None)
                    m_Kind = ChangeKind.EmbeddedMembersChanged;
                else
                    if (m_Kind == ChangeKind.MembersChanged || m_Kind == ChangeKind.ObjectCreated)
                    MemberChanged(-1);
            }
        }

        /// <summary>
        /// Mark member changed
        /// </summary>
        /// <param name="memberId">MemberId</param>
        public void MemberChanged(int memberId)
        {
            if (m_Kind == ChangeKind.None)
            {
                m_Kind = ChangeKind.MembersChanged;
                m_MemberIds = new int[0];
            }
            else if (m_Kind == ChangeKind.EmbeddedMembersChanged)
            {
                // When promoting from EmbeddedMembersChanged, the embedded flag is kept by seeding
                // the list with -1. For example, if memberId 5 is added next, the list becomes
                // [-1, 5].
                m_MemberIds = new int[1];
                m_MemberIds[0] = -1;
                m_Kind = ChangeKind.MembersChanged;
            }
            // Deleted objects keep no member list, so later member changes are dropped.
            if (m_Kind == ChangeKind.ObjectDeleted)
                return;
            if (m_MemberIds == null)
                m_MemberIds = new int[0];
            // Duplicates are ignored. The array grows by one element per new id, which is linear
            // copying but keeps order of first change.
            if (Array.IndexOf(m_MemberIds, memberId, m_MemberIds.GetLowerBound(0), m_MemberIds.Length) == -1)
            {
                int[] temp = m_MemberIds;
                m_MemberIds = new int[m_MemberIds.Length + 1];
                temp.CopyTo(m_MemberIds, 0);
                m_MemberIds[m_MemberIds.Length - 1] = memberId;
            }
        }

        /// <summary>
        /// Mark change as object deleted
        /// </summary>
        public void ObjectDeleted()
        {
            // Deleting overrides any earlier kind and discards the member list.
            m_Kind = ChangeKind.ObjectDeleted;
            m_MemberIds = null;
        }

        /// <summary>
        /// Mark change as object created
        /// </summary>
        public void ObjectCreated()
        {
            m_Kind = ChangeKind.ObjectCreated;
        }

        /// <summary>
        /// Gets the kind of this change
        /// </summary>
        [DataMember]
        public ChangeKind Kind
        {
            get { return m_Kind; }
            set { m_Kind = value; }
        }
        private ChangeKind m_Kind = ChangeKind.None;

        /// <summary>
        /// Get or set changed member ids of this change.
        /// </summary>
        [DataMember]
        public int[] MemberIds
        {
            get { return m_MemberIds; }
            set { m_MemberIds = value; }
        }


        /// <summary>
        /// Gets or sets the object id
        /// </summary>
        [DataMember]
        public ObjectId ObjectId
        {
            get { return m_ObjectId; }
            set { m_ObjectId = value; }
        }
    }
}
