/*
 * Client-side contract for one open view: the root object, its ids, its dirty and modal-OK state,
 * and lookup of data holders and lists by nesting and column name. Many reads come with a way to
 * hear of changes: SubscribeToCursored, SubscribeToLeftSideActions and
 * SubscribeToScreenDimensions, and the callback-taking GetVMStatusValue and GetVMVariableValue. It
 * also exposes action groups and toolbar actions, errors and warnings, file upload, named
 * references and a link back to the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IViewClient
    {
        IVMClassObject Root();

        string VMId { get; }
        string VMClassId { get; }

        bool GetIsDirty();
        bool GetIsModalOkEnabled();
        IComponentDataHolder GetComponentDataHolderCursored(string nesting, string column);
        ICollection<IVMClassObject> GetNestingList(string nesting, string column);

        void SubscribeToCursored(string nesting, string column, Action callbackOnNotify);
        void Closed();


        bool GetUsesTheToolbar();
        ICollection<IVMLeftSideAction> StateActions();

        void SubscribeToLeftSideActions(string typeofcontrol,Action callbackOnNotify);

        ICollection<IVMLeftSideActionGroup> GetSortedActionGroups();

        bool IsSidebarVisible { get; set; }

        bool ActionsNotEmpty { get; }

        Task UploadFile(string target, string vmclassid, Stream data, long size, string filename);

        IEnumerable<IDataError> GetErrorsAndWarnings();

        bool ShowErrorsAndWarningsList { get; set; }

        void SubscribeToScreenDimensions(Action callback);

        double ScreenW { get; }
        double ScreenH { get; }

        IEnumerable<IVMLeftSideActionGroup> ActionSubMenuGroupsToolbar();

        IEnumerable<IVMLeftSideAction> ActionListTopLevelToolbar();

        bool HideSidebar { get; }
        bool HideMenubar { get; }

        string GetVMStatusValue(string nesting, string name, string kind, Action callback);

        /// <summary>
        /// Callback-taking overload of the variable read; SetVMVariableValue is its write side.
        /// </summary>
        string GetVMVariableValue(string nameOfVar, Action callback);

        /// <summary>
        /// Reads the variable once, without subscribing.
        /// </summary>
        string GetVMVariableValue(string nameOfVar);

        void SetVMVariableValue(string nameOfVar, object value);

        void CallServerAction(string vmClassName, string actionName, bool wasctrlheld);

        bool RenderModeIsFlexbox { get; set; }

        bool IsSkipWhenBacking { get; set; }

        string GetFullUrlToThis();

        /// <summary>
        /// RememberForFutureRecurse stores an XElement under a nesting name, and FindNodeForRecurse
        /// takes that same name to look it up.
        /// </summary>
        void RememberForFutureRecurse(string nameOfNesting, XElement xElement);

        XElement FindNodeForRecurse(string nameOfNesting);

        /// <summary>
        /// Unlike GetComponentDataHolderCursored, this takes an explicit context object as well as
        /// nesting and column, plus an invalidation callback.
        /// </summary>
        IComponentDataHolder GetComponentDataHolderContextOrCursored(string nesting, string column, IVMClassObject context, Action invalidateCallBack);

        /// <summary>
        /// SetNamedReference and GetNamedReference store and read an untyped object by name.
        /// </summary>
        void SetNamedReference(string name, object value);
        object GetNamedReference(string name);

        INorviRenBlazorApp GetNorviRenBlazorApp();

    }
}
