using System;
using System.Runtime.Serialization;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// OCL condition that is not run: the persistence mapper only builds the SQL for it and
    /// returns that text (as the key of the one result id, or as member 0 of the one result
    /// object) instead of the answer.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class MetaConditionReturnPlatformQuery : TBoldOclCondition
    {
        /// <summary>
        /// Constructor for the expression over the class with id classId.
        /// </summary>
        /// <param name="classId">Class id, or -1.</param>
        /// <param name="expression">Ocl expression.</param>
        public MetaConditionReturnPlatformQuery(int classId, string expression)
            : base(classId, expression)
        { }
    }
}
