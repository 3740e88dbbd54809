/*
 * A COM-visible enum of five collection kinds, from Collection at 0 to OrderedSet at 4.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("BBC0C0E9-D248-4A08-9D3E-65363C741045")]
    [ComVisible(true)]
    public enum CollectionTypeKind { Collection, Bag, Set, Sequence, OrderedSet };
}
