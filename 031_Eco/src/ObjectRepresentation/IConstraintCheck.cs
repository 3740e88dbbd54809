using System;
using Eco.UmlRt;
using System.Diagnostics.Contracts;

namespace Eco.ObjectRepresentation
{
    /// <summary>Check a constraint against a subject</summary>
    [System.Runtime.InteropServices.Guid("A2A5B5FA-1558-4C69-9F54-8A2850D0312B")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConstraintCheck : IElement, IElementProvider
    {
        /// <summary>The constraint to be checked</summary>
        Eco.UmlRt.IConstraint Constraint { get; }

        /// <summary>The object against which to check the constraint</summary>
        IObjectInstance Subject { get; }
    }
}
