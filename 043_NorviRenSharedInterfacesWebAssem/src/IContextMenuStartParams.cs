/*
 * Inputs for showing a context menu: the object it is for, its position, and its menu groups in
 * sorted order.
 */
using System.Collections.Generic;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IContextMenuStartParams
    {
        IVMClassObject Context { get; }

        double XPos { get; }
        double YPos { get; }

        List<IVMLeftSideActionGroup> SortedSubMenuGroups { get; }
    }
}
