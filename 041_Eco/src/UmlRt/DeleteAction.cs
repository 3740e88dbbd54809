/*
 * A COM-visible enum of three delete actions; Cascade is zero, so an unset field reads as Cascade.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.UmlRt
{
    [Guid("675F211F-2ECC-498A-83D6-83F8EF6C0DD4")]
    [ComVisible(true)]
    public enum DeleteAction { Cascade, Allow, Prohibit };
}
