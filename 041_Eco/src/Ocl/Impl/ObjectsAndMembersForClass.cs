using System;
using System.Runtime.Serialization;
using Eco.DataRepresentation;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// One class of a query plan: the objects of the class to fetch and the members (indexes in
    /// the class's AllStructuralFeatures) to fetch for them.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ObjectsAndMembersForClass
    {
        /// <summary>
        /// Constructor. The array and the list are kept, not copied.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="membersIds">Member indexes to fetch.</param>
        /// <param name="objectsForClass">Ids of the objects to fetch.</param>
        public ObjectsAndMembersForClass(int classId, int[] membersIds, ObjectIdList objectsForClass)
        {
            m_ClassId = classId;
            m_MembersIds = membersIds;
            m_ObjectsForClass = objectsForClass;
        }

        /// <summary>
        /// Class id.
        /// </summary>
        [DataMember]
        public int ClassId
        {
            get { return m_ClassId; }
            set { m_ClassId = value; }
        }
        private int m_ClassId;

        /// <summary>
        /// Member indexes to fetch.
        /// </summary>
        [DataMember]
        public int[] MembersIds
        {
            get { return m_MembersIds; }
            set { m_MembersIds = value; }
        }
        private int[] m_MembersIds;

        /// <summary>
        /// Ids of the objects to fetch.
        /// </summary>
        [DataMember]
        public ObjectIdList ObjectsForClass
        {
            get { return m_ObjectsForClass; }
            set { m_ObjectsForClass = value; }
        }
        private ObjectIdList m_ObjectsForClass;
    }
}
