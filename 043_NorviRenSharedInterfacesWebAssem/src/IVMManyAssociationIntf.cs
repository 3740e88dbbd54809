/*
 * A member holding an indexed list of view-model objects, together with its count.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IVMManyAssociationIntf:IVMAbstractMemberÍntf
    {
        IVMClassIntf this[int index] { get; }
        int Count { get; }
    }
}
