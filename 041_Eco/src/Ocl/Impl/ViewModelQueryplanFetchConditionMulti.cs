using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Several query plans sent in one call; the persistence mapper runs each and merges the
    /// results into one datablock. It belongs to no single class (ClassId -1).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ViewModelQueryplanFetchConditionMulti : AbstractCondition
    {
        /// <summary>
        /// Constructor. The array is kept, not copied.
        /// </summary>
        /// <param name="viewModelQueryplanFetchConditions">The query plans.</param>
        public ViewModelQueryplanFetchConditionMulti(ViewModelQueryplanFetchCondition[] viewModelQueryplanFetchConditions)
            : base(-1)
        {
            if (viewModelQueryplanFetchConditions == null)
                throw new ArgumentNullException("viewModelQueryplanFetchConditions");
            m_ViewModelQueryplanFetchConditions = viewModelQueryplanFetchConditions;
        }

        /// <summary>
        /// The query plans.
        /// </summary>
        [DataMember]
        public ViewModelQueryplanFetchCondition[] ViewModelQueryplanFetchConditions
        {
            get { return m_ViewModelQueryplanFetchConditions; }
            set { m_ViewModelQueryplanFetchConditions = value; }
        }
        private ViewModelQueryplanFetchCondition[] m_ViewModelQueryplanFetchConditions;
    }
}
