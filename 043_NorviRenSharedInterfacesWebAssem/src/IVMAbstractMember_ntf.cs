/*
 * Base for view-model members: a runtime name, its column description and an invalidation event.
 */
using System;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IVMAbstractMemberÍntf
    {
        string RuntimeName { get; }
        IViewModelColumnIntf ViewModelColumn { get; }

        event EventHandler<EventArgs> OnInvalidate;
    }
}
