/*
 * Lists parameter direction kinds and exposes them to COM under a fixed GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.ModelLayer
{
    [Guid("0276EE03-B90C-4E87-B2A6-0431095B50BC")]
    [ComVisible(true)]
    public enum ParameterDirectionKind { In, Out, InOut, Return, Params };
}
