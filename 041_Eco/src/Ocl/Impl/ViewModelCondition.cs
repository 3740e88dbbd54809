using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Condition that starts a view-model query on the server. The persistence mapper hands it to
    /// its IImplementorOfViewModelFetch (FetchViewModel_StartQuery).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ViewModelCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor that takes a classid and a version.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="version">Model version.</param>
        public ViewModelCondition(int classId, int version)
            : base(classId, version)
        { }

        /// <summary>
        /// Constructor that takes a classid.
        /// </summary>
        /// <param name="classId">Class id.</param>
        public ViewModelCondition(int classId)
            : base(classId)
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ViewModelCondition()
            : base()
        { }
    }
}
