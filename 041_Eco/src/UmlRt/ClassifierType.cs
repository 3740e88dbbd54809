/*
 * A COM-visible enum of seven classifier kinds, with AssociationClass listed apart from Class and
 * valued 6.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("16EC33D6-D18E-4E9B-9B00-679A7451FDA9")]
    [ComVisible(true)]
    public enum ClassifierType { Class, Collection, Primitive, Enumeration, Tuple, Type, AssociationClass };
}
