using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Enumerates the different iterators supported in Ocl
    /// </summary>
    public enum TBoldOCLIteratorSpecifier
    {
        /// <summary>
        /// OclNoIterator means the expression has no iterator.
        /// </summary>
        OclNoIterator,
        OclSelect,
        OclReject,
        OclCollect,
        OclIterate,
        OclExists,
        OclForAll,
        OclOrderBy,
        OclOrderDescending,
        OclOrderGeneric,
        OclUnique,
        OclGroupBy,
        OclForEach,
        OclDictionary
    }
}
