/*
 * Grades argument conformance in three steps, and lets an implementer expose its OclTypeImpl.
 */
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
    public enum ArgumentConformanceStatus
    {
        PerfectMatch,
        Conforms,
        DoesntConform
    }

    public interface IInternalTypeAccess
    {
        OclTypeImpl GetType();
    }
}
