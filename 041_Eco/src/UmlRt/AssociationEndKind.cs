/*
 * A COM-visible enum of three end kinds; Normal is zero, so default-initialised fields read as
 * Normal.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("D47FEB77-7DD7-4D4A-BA83-95BBCE6D7498")]
    [ComVisible(true)]
    public enum AssociationEndKind { Normal, ToLinkObject, InnerLink };
}
