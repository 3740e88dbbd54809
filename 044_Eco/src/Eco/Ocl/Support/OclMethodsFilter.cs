/*
 * Flags that pick query methods, non-query methods, or All, which is 1 | 2 = 3.
 */
using System;
using Eco.UmlRt;
using Eco.Ocl.Impl;

namespace Eco.Ocl.Support
{
    [Flags]
    public enum OclMethodsFilter
    {
        NonQuery = 1,
        IsQuery = 2,
        All = NonQuery | IsQuery,
    }
}
