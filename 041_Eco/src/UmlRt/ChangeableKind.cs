/*
 * A COM-visible two-value enum in which Frozen, not Changeable, is the zero default.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("CC170120-0F83-404E-99D0-5FAE75C71CC8")]
    [ComVisible(true)]
    public enum ChangeableKind { Frozen, Changeable };
}
