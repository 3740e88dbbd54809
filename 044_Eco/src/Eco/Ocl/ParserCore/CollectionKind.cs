/*
 * Collection kinds for the parser core: Set, Bag and Sequence, in the same order and with the same
 * values as TBOCollectionKind.
 */
using Eco.Ocl.Impl;
using Eco.Collections;
using Eco.UmlRt;
using Eco.ObjectRepresentation.Impl;
using Eco.Ocl.Support;
using Eco.FrameworkImpl;
using Eco.FrameworkImpl.Ocl;
using Eco.Services;

namespace Eco.Ocl.ParserCore
{
    public enum CollectionKind
    {
        Set,
        Bag,
        Sequence
    }
}
