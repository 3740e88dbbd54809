/*
 * A COM-visible enum of three aggregation kinds, in which None takes the default value 0.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("ECE62455-57F7-434F-8B05-8E2AA46C8F73")]
    [ComVisible(true)]
    public enum AggregationKind { None, Aggregate, Composite };
}
