/*
 * A COM-visible enum of four feature kinds, with Attribute first at 0 and TuplePart last at 3.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("50F08967-5CD6-4B2E-B040-D041225E4477")]
    [ComVisible(true)]
    public enum FeatureType { Attribute, AssociationEnd, Method, TuplePart };
}
