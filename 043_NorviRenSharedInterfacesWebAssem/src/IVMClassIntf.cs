/*
 * Contract for one view-model object. It checks and runs named actions, tracks whether it is
 * current, and looks up members by name. EnsureMembersAreUpToDate returns a count through its out
 * parameter, leftdirty.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IVMClassIntf
    {
        bool CanExecuteNamedAction(string actionname, bool updateVCurrentBefore);

        void ExecuteNamedAction(string actionname);
        bool IsCurrent{get;set;}
        IVMAbstractMemberÍntf GetMemberByName(string name);

        void EnsureMembersAreUpToDate(out int leftdirty);

        IViewModelClassIntf ViewModelClass { get; }

        string ThisAsExternalId { get; }
        string FirstAttribute_ToUseAsPresentationInComboBoxes { get; }
    }
}
