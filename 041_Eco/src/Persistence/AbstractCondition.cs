using System;
using System.Runtime.Serialization;
using Eco.DataRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Persistence
{
    /// <summary>
    /// Abstract class to be extended by classes that can be searched for
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(AllInstancesCondition))]
    [KnownType(typeof(OclCondition))]
    [KnownType(typeof(TBoldOclCondition))]
    [KnownType(typeof(ChangePointCondition))]
    [KnownType(typeof(ViewModelCondition))]
    [KnownType(typeof(ViewModelStreamFetchCondition))]
    [KnownType(typeof(ViewModelQueryplanFetchCondition))]
    [KnownType(typeof(ViewModelQueryplanFetchConditionMulti))]
    [KnownType(typeof(RunServerSideViewModelNowCondition))]
    [KnownType(typeof(Eco.Ocl.Impl.NorviRenCacheCondition))]
    [KnownType(typeof(Eco.Ocl.Impl.MetaConditionReturnPlatformQuery))]
    public abstract class AbstractCondition
    {
        private int m_ClassId;

        /// <summary>
        /// Class id of condition.
        /// </summary>
        [DataMember]
        public int ClassId
        {
            get { return m_ClassId; }
            set { m_ClassId = value; }
        }

        /// <summary>
        /// The default is CurrentVersion (int.MaxValue), the latest state. The parameterless
        /// constructor keeps this default for deserialization.
        /// </summary>
        private int m_Version = VersionConst.CurrentVersion;
        /// <summary>
        /// Version of model.
        /// </summary>
        [DataMember]
        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// Protected constructor for condition.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="version">Version of condition.</param>
        protected AbstractCondition(int classId, int version)
        {
            m_ClassId = classId;
            m_Version = version;
        }

        /// <summary>
        /// Protected constructor for condition.
        /// </summary>
        /// <param name="classId">Class id.</param>
        protected AbstractCondition(int classId)
        {
            m_ClassId = classId;
            m_Version = VersionConst.CurrentVersion;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AbstractCondition() { }
    }
}
