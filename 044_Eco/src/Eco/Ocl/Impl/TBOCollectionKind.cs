/*
 * OCL collection kinds: set, bag and sequence, with the values 0 to 2.
 */
using Eco.Ocl;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
    public enum TBOCollectionKind
    {
        OclSet,
        OclBag,
        OclSequence
    }
}
