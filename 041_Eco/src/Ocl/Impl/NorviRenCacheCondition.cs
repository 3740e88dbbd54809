using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Condition answered by the server's IImplementorOfNorviRenCacheCondition, which puts the ids
    /// of the cache entry DbId into the result list. It belongs to no class (ClassId -1).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class NorviRenCacheCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbId">Id of the cache entry.</param>
        public NorviRenCacheCondition(string dbId)
            : base(-1)
        {
            m_DbId = dbId;
        }

        /// <summary>
        /// Id of the cache entry.
        /// </summary>
        [DataMember]
        public string DbId
        {
            get { return m_DbId; }
            set { m_DbId = value; }
        }
        private string m_DbId;
    }
}
