using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Condition that fetches the next part of the result of a view-model query, as objects
    /// (FetchViewModel_StreamFetchObjects) or as ids (FetchViewModel_StreamFetchIds) of the
    /// persistence mapper's IImplementorOfViewModelFetch.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ViewModelStreamFetchCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor that takes a classid and a version.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="version">Model version.</param>
        public ViewModelStreamFetchCondition(int classId, int version)
            : base(classId, version)
        { }

        /// <summary>
        /// Constructor that takes a classid.
        /// </summary>
        /// <param name="classId">Class id.</param>
        public ViewModelStreamFetchCondition(int classId)
            : base(classId)
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ViewModelStreamFetchCondition()
            : base()
        { }
    }
}
