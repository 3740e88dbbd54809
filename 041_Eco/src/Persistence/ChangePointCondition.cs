using System;
using Eco.DataRepresentation;
using Eco.Ocl.Impl;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
    /// <summary>
    /// Condition that can be used to get modified objects back from history.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ChangePointCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="objectIds">Object ids.</param>
        /// <param name="startVersion">Start version for change points.</param>
        /// <param name="endVersion">End version for change points.</param>
        /// <param name="memberIds">Member id filter (from MetaModel).</param>
        public ChangePointCondition(int classId, ObjectIdList objectIds, int startVersion, int endVersion, int[] memberIds)
            : base(classId)
        {
            // The arrays and lists are stored by reference and not copied. A null memberIds is
            // kept as null, and no start/end ordering is checked here.
            m_ObjectIds = objectIds;
            m_StartVersion = startVersion;
            m_EndVersion = endVersion;
            m_MemberIds = memberIds;
        }

        /// <summary>
        /// Object ids.
        /// </summary>
        [DataMember]
        public ObjectIdList ObjectIds
        {
            get { return m_ObjectIds; }
            set { m_ObjectIds = value; }
        }
        private ObjectIdList m_ObjectIds;

        /// <summary>
        /// Start version for change points.
        /// </summary>
        [DataMember]
        public int StartVersion
        {
            get { return m_StartVersion; }
            set { m_StartVersion = value; }
        }
        private int m_StartVersion;

        /// <summary>
        /// End version for change points.
        /// </summary>
        [DataMember]
        public int EndVersion
        {
            get { return m_EndVersion; }
            set { m_EndVersion = value; }
        }
        private int m_EndVersion;

        /// <summary>
        /// Member id filter (from MetaModel).
        /// </summary>
        [DataMember]
        public int[] MemberIds
        {
            get { return m_MemberIds; }
            set { m_MemberIds = value; }
        }
        private int[] m_MemberIds;
    }
}
