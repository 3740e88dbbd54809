/*
 * Holds a member policy for a structural feature, typed only as object.
 */
using Eco;
using Eco.Services;
using Eco.Ocl.Impl;

namespace Eco.UmlRt.Impl
{
    public interface IStructuralFeatureCacheData
    {
        object MemberPolicy { get; set; }
    }
}
