using System;
using System.Runtime.Serialization;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Query plan of a view model: for each class, the objects to fetch and the members to fetch
    /// for them. The persistence mapper fetches them, then follows the links among those members
    /// to objects of the classes in the plan. It belongs to no single class (ClassId -1).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ViewModelQueryplanFetchCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor. The three arrays are parallel: entry i of each belongs to the same class.
        /// </summary>
        /// <param name="fetchStrategy">Fetch strategy of the plan.</param>
        /// <param name="classIds">Class ids.</param>
        /// <param name="memberIds">Member indexes to fetch, per class.</param>
        /// <param name="objectIds">Ids of the objects to fetch, per class.</param>
        public ViewModelQueryplanFetchCondition(FetchStrategy fetchStrategy, int[] classIds, int[][] memberIds, ObjectIdList[] objectIds)
            : base(-1)
        {
            if (classIds == null)
                throw new ArgumentNullException("classIds");
            if (memberIds == null)
                throw new ArgumentNullException("memberIds");
            if (objectIds == null)
                throw new ArgumentNullException("objectIds");
            if (memberIds.Length != classIds.Length)
                throw new ArgumentException("memberIds must have one entry per class id", "memberIds");
            if (objectIds.Length != classIds.Length)
                throw new ArgumentException("objectIds must have one entry per class id", "objectIds");
            m_FetchStrategy = fetchStrategy;
            m_ObjectsAndMembersForClasses = new ObjectsAndMembersForClass[classIds.Length];
            for (int i = 0; i < classIds.Length; i++)
                m_ObjectsAndMembersForClasses[i] = new ObjectsAndMembersForClass(classIds[i], memberIds[i], objectIds[i]);
        }

        /// <summary>
        /// Fetch strategy of the plan.
        /// </summary>
        [DataMember]
        public FetchStrategy FetchStrategy
        {
            get { return m_FetchStrategy; }
            set { m_FetchStrategy = value; }
        }
        private FetchStrategy m_FetchStrategy;

        /// <summary>
        /// The classes of the plan, in the order of the class ids given to the constructor.
        /// </summary>
        [DataMember]
        public ObjectsAndMembersForClass[] ObjectsAndMembersForClasses
        {
            get { return m_ObjectsAndMembersForClasses; }
            set { m_ObjectsAndMembersForClasses = value; }
        }
        private ObjectsAndMembersForClass[] m_ObjectsAndMembersForClasses;
    }
}
