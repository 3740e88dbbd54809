/*
 * Lists visibility levels and exposes them to COM; Public is the zero default value.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.ModelLayer
{
    [Guid("C7F356FC-5592-4379-982E-8506E48296FC")]
    [ComVisible(true)]
    public enum VisibilityKind { Public, Protected, Private, Package };
}
