using System;
using Eco.DataRepresentation;
using Eco.Ocl.Impl;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
    /// <summary>
    /// Condition til be used to select all instances of a type.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class AllInstancesCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor that takes a classid and a version.
        /// </summary>
        /// <param name="classId">Class id.</param>
        /// <param name="version">Model version.</param>
        public AllInstancesCondition(int classId, int version)
            : base(classId, version)
        { }

        /// <summary>
        /// Constructor that takes a classid.
        /// </summary>
        /// <param name="classId">Class id.</param>
        public AllInstancesCondition(int classId)
            : base(classId)
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AllInstancesCondition()
            : base()
        { }
    }
}
