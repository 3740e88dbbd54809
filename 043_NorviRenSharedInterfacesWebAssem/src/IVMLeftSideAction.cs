/*
 * Contracts for menu and toolbar actions and for the groups that hold them. A group exposes its
 * actions and its sorted sub-groups, which are themselves groups, so groups can nest. NotEmpty
 * lets a caller skip a group that has nothing to show.
 */
using System.Collections.Generic;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    /// <summary>
    /// Represents action in leftside/top/toolbar/contextmenu
    /// </summary>
    public interface IVMLeftSideAction
	{
		string Presentation { get; }
		bool Enable { get;}

        void ExecuteAction(bool wasCtrlPressed);

        string Class { get; } // css class to be rendered
        // Hint when Enable==true
        string HintWhenEnabled { get; }
        string BringsUpView { get; }
        string GetActionDisableAndDesignedClass();
    }

    public interface IVMLeftSideActionGroup
    {
        ICollection<IVMLeftSideActionGroup> GetSortedSubMenuGroups();
        ICollection<IVMLeftSideAction> Actions();
        string GroupId { get; }
        string GroupPresentation { get; }
        bool NotEmpty { get; }
    }
}
