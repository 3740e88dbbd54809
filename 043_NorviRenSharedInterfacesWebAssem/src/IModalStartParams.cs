/*
 * Inputs for opening a modal: the starting action and object, the ids of the modal's view model, a
 * position and a pop-up flag. Only ModalVMId is settable; every other member is read-only.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IModalStartParams
    {
        IVMLeftSideAction StartingAction { get; }
        IVMClassObject ForVMClassObject { get; }
        string StartingActionObjectId { get; }

        string ModalVMObjectId { get; }
        string ModalVMNameForVMClass { get; }

        string ModalVMId { get; set; }

        double XPos { get; }
        double YPos { get; }
        bool IsPopUp { get; }
    }
}
