/*
 * Client-side model of the server's actions and of the menus that group them. An Action is filled
 * from a ServerUpdateCommand_Action. When executed, it resolves a target object, asks for
 * confirmation if it has a question and checks for unsaved changes before leaving the view. It
 * then opens a modal, runs a local special action or calls the server. ActionList keeps actions
 * keyed by name and notifies the ViewData's left-side action subscribers on change, while
 * ActionGroups holds ActionGroup entries whose ActionSubMenuGroup children own the ActionLists and
 * answer IVMLeftSideActionGroup for rendering, sorting in place.
 */
using System;
using System.Collections.Generic;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Turnkey.ClientCSharp
{
    /// <summary>
    /// One action of a view model class, as last described by the server; it keeps the
    /// StreamingAppClient and ViewData it was created with so that execution can reach both.
    /// </summary>
    public class Action : IVMLeftSideAction
    {
        public StreamingAppClient StreamingAppClient { get; set; }
        public ViewData ViewData { get; set; }

        public string ActionSortKey { get; set; }
        public string VMClassName { get; set; }
        public string ActionName { get; set; }
        public bool Enable { get; set; }
        public string Presentation { get; set; }
        public string PresentationOfTarget { get;set; }
        /// <summary>
        /// ServerSortKey and ActionSortKey both take the command's SortKey on every update;
        /// ActionSubMenuGroup.Actions sorts by ActionSortKey.
        /// </summary>
        public string ServerSortKey { get; set; }
        public bool IsModal { get; set; }
        public bool IsPopUp { get; set; }
        public string View { get; set; }
        public string AreYouSureQuestion { get; set; }
        public string AreYouSureExecuteVerb { get; set; }
        public string AreYouSureCancelVerb { get; set; }
        public string Class { get; set; }
        public string Icon { get; set; }
        public string GroupHeader { get; set; }
        /// <summary>
        /// Alias of View; a non-empty value sends an action that is neither modal nor popup through
        /// the save-before-navigation check.
        /// </summary>
        public string BringsUpView
        {
            get 
            {
                return View;
            }
        }
        public string SubMenuGroup { get;set; }
        public string SubMenuGroupSortKey { get; set; }
        public string HintWhenDisabled { get; set; }
        public string HintWhenEnabled { get; set; }
        
        
        public string ActionRenderPosition { get; set; }


        /// <summary>
        /// Handed to ModalStartParams when the action opens a modal or popup; nothing in this class
        /// sets it.
        /// </summary>
        public string ContextIdIfKnown { get; set; }

        /// <summary>
        /// ExecuteInternalHelper compares ActionName with these two names and runs the matching
        /// client-side routine instead of calling the server.
        /// </summary>
        public const string SpecialAction__SeekerGridMore_ImportClipbook = "SpecialAction__SeekerGridMore_ImportClipbook";
        public const string SpecialAction__SeekerGridMore_ExportAsFile = "SpecialAction__SeekerGridMore_ExportAsFile";

        /// <summary>
        /// A disabled action returns disabled, replacing its own Class; an enabled one returns
        /// Class, which may be null.
        /// </summary>
        public string GetActionDisableAndDesignedClass()
        {
            if (!Enable)
            {
                return "disabled";
            }
            else
            {
                return Class;
            }
        }

        public Action(StreamingAppClient appClient, ViewData viewData)
        {
            StreamingAppClient = appClient;
            ViewData = viewData;
        }

        /// <summary>
        /// Overwrites every field from the command, so a field the command leaves null clears the
        /// old value; only the two AreYouSure verbs fall back to Ok and Cancel.
        /// </summary>
        public void UpdateFromActionCommand(ServerUpdateCommand_Action actionCommand)
        {
            VMClassName = actionCommand.VMClassName;
            ActionName = actionCommand.Action;
            Enable = actionCommand.Enable;
            Presentation = actionCommand.Presentation;
            PresentationOfTarget = actionCommand.PresentationOfTarget;
            ServerSortKey = actionCommand.SortKey;
            ActionSortKey = actionCommand.SortKey;
            IsModal = actionCommand.IsModal;
            IsPopUp = actionCommand.IsPopUp;
            View = actionCommand.View;
            AreYouSureQuestion = actionCommand.AreYouSureQuestion;
            AreYouSureExecuteVerb = actionCommand.AreYouSureExecuteVerb ?? "Ok";
            AreYouSureCancelVerb = actionCommand.AreYouSureCancelVerb ?? "Cancel";
            Class = actionCommand.Class;
            Icon = actionCommand.Icon;
            GroupHeader = actionCommand.GroupHeader;
            SubMenuGroup = actionCommand.SubMenuGroup;
            SubMenuGroupSortKey = actionCommand.SubMenuGroupSortKey;
            HintWhenDisabled = actionCommand.HintWhenDisabled;
            HintWhenEnabled = actionCommand.HintWhenEnabled;
            ActionRenderPosition = actionCommand.ActionRenderPosition;

            // With no ViewData, the toolbar init for the render position is skipped.
            if(ViewData != null)
                ViewData.GetUsesTheToolbarInit(ActionRenderPosition);
        }

        /// <summary>
        /// Click entry point; it passes no target, so ExecuteInternal picks one.
        /// </summary>
        public void Execute(
            bool wasctrlheld)
        {
            ExecuteInternal(null, wasctrlheld);
        }



        /// <summary>
        /// Used after a modal closes: the target object is given and ctrl counts as not held.
        /// </summary>
        public void ExecuteAfterModal(VMClassObject forVMClassObject)
        {
            ExecuteInternal(forVMClassObject, false);
        }

        /// <summary>
        /// Shared start of every execute path: it records the ctrl state on the StreamingAppClient
        /// first, fills in the target, then continues directly or only from the AreYouSure alert's
        /// callback.
        /// </summary>
        private void ExecuteInternal(VMClassObject forVMClassObject,
            bool wascontrolheld)
        {
            StreamingAppClient.LastClickWasCtrlClick=wascontrolheld;
            if(forVMClassObject==null)
            {
                // A null context means the current object of this action's VM class, or the row
                // of an open row menu. ExecuteAfterModal passes one explicitly instead.
                var row = TheClientSingleton.GetClientSingleton().ContextMenuRow;
                // Example: with a row menu open on a row of this ViewData whose NameForVMClass
                // equals VMClassName, that row is the target; a row of another view or class falls
                // back to the current object for VMClassName.
                forVMClassObject = row != null && row.ViewData == ViewData && row.NameForVMClass == VMClassName
                    ? row : ViewData.GetCurrentForVMClass(VMClassName);
            }

            // A null or empty question skips the alert; otherwise the rest of the path runs only
            // from the alert's callback.
            if(!string.IsNullOrEmpty(AreYouSureQuestion))
            {
                StreamingAppClient.BringUpAlert(AreYouSureQuestion, AreYouSureExecuteVerb, AreYouSureCancelVerb, delegate                
                {                 
                    
                    ExecuteInternalRespectingSaveBeforeNavigation(forVMClassObject, wascontrolheld);
                });
            }
            else
            {
                ExecuteInternalRespectingSaveBeforeNavigation(forVMClassObject, wascontrolheld);
            }
        }

        /// <summary>
        /// Only actions that bring up a view in place (View set, neither modal nor popup) go
        /// through the client singleton's save check, which receives the remaining work as a
        /// callback; all others continue at once.
        /// </summary>
        private void ExecuteInternalRespectingSaveBeforeNavigation(
            VMClassObject forVMClassObject,
            bool wascontrolheld)
        {
            if (!string.IsNullOrEmpty(BringsUpView) && !IsModal && !IsPopUp)
            {
                TheClientSingleton.GetClientSingleton().CheckSaveBeforeNavigationPossiblyAlertAndAvoid(
                    delegate
                    {
                        ExecuteInternalHelper(forVMClassObject, wascontrolheld);
                    }
                    );
            }
            else
            {
                ExecuteInternalHelper(forVMClassObject, wascontrolheld);
            }
        }


        /// <summary>
        /// Last step: modal and popup actions only open the modal and return, so they neither call
        /// the server nor show a notification here.
        /// </summary>
        private void ExecuteInternalHelper(VMClassObject forVMClassObject,
            bool wascontrolheld)
        {
            if (IsModal || IsPopUp)
            {
                StreamingAppClient.OpenModalAsync(new ModalStartParams(this, forVMClassObject, IsPopUp, ContextIdIfKnown));
                return;
            }

            if (ActionName == SpecialAction__SeekerGridMore_ImportClipbook)
            {
                TheClientSingleton.GetClientSingleton().ExcelPluginActionTakeFromClip();
            }
            else if (ActionName == SpecialAction__SeekerGridMore_ExportAsFile)
            {
                TheClientSingleton.GetClientSingleton().ExportTabSep(true);
            }
            else
            {
                // The resolved target object is not sent; the server call names the action by the
                // view's VMId, VMClassName and ActionName.
                StreamingAppClient.CallServerAction(ViewData.VMId, VMClassName, ActionName, wascontrolheld);
            }

            // Save, Undo and Redo show a notification right after the call is made, without
            // looking at any server reply.
            if(ActionName=="Save")
                TheClientSingleton.GetClientSingleton().BringUpNotification("Changes saved", "save");
            else if (ActionName == "Undo")
                TheClientSingleton.GetClientSingleton().BringUpNotification("Changes undone", "undo");
            else if (ActionName == "Redo")
                TheClientSingleton.GetClientSingleton().BringUpNotification("Changes redone", "redo");
        }

        /// <summary>
        /// Same paths as Execute and ExecuteAfterModal, but here the caller supplies the ctrl state
        /// in both overloads.
        /// </summary>
        public void ExecuteAction(bool wasCtrlPressed)
        {
            ExecuteInternal(null, wasCtrlPressed);
        }

        public void ExecuteAction(VMClassObject context, bool wasCtrlPressed)
        {
            ExecuteInternal(context, wasCtrlPressed);
        }
    }

    /// <summary>
    /// Actions keyed by ActionName; CreateOrUpdateAction and DeleteAction lock the list, while
    /// NotEmpty and FindAction read it without a lock.
    /// </summary>
    public class ActionList
    {
        public List<Action> Actions { get; set; }
        public ActionList()
        {
            Actions = new List<Action>();
        }
        public bool NotEmpty()
        {
            return Actions.Count != 0;
        }

        public Action FindAction(string actionName)
        {
            return Actions.Find(a => a.ActionName == actionName);
        }

        /// <summary>
        /// Upserts by the command's Action name only: an existing entry is updated in place,
        /// keeping its list position and any references to it, otherwise a new Action bound to
        /// appClient and viewData is appended. Subscribers are notified after the lock is released,
        /// for updates as well as additions.
        /// </summary>
        public void CreateOrUpdateAction(ServerUpdateCommand_Action actionCommand,StreamingAppClient appClient, ViewData viewData)
        {
            lock (Actions)
            {

                var act = FindAction(actionCommand.Action);
                if (act != null)
                {
                    act.UpdateFromActionCommand(actionCommand);
                }
                else
                {
                    var newAct = new Turnkey.ClientCSharp.Action(appClient,viewData);
                    newAct.UpdateFromActionCommand(actionCommand);
                    Actions.Add(newAct);
                }
            }
            viewData.NotifyAllLeftSideActionSubscribers();
        }

        /// <summary>
        /// Removes the first action with the command's name and notifies while still holding the
        /// lock; an unknown name changes nothing and sends no notification.
        /// </summary>
        public void DeleteAction(ServerUpdateCommand_ActionRemove removeCommand, ViewData viewData)
        {
            lock (Actions)
            {

                var act = FindAction(removeCommand.Action);
                if (act != null)
                {
                    Actions.Remove(act);
                    viewData.NotifyAllLeftSideActionSubscribers();
                }
            }
        }
    }

    /// <summary>
    /// Top-level menu group that owns no actions itself, only submenu groups; its Actions() returns
    /// an empty list, so renderers reach actions through GetSortedSubMenuGroups.
    /// </summary>
    public class ActionGroup : IVMLeftSideActionGroup
    {

        public string GroupName { get; set; }

        public string GroupPresentation { get; set; }
        public string ActionGroupSortKey { get; set; }
        public List<ActionSubMenuGroup> SubMenuGroups { get; set; }


        public string GroupId { get { return GroupName; } }

        public string ActionRenderPosition { get; set; }



        /// <summary>
        /// Sorts SubMenuGroups in place by SubMenuGroupSortKey with string.Compare, where a null
        /// key sorts first, then returns a new list; the group's own list order changes as well.
        /// </summary>
        public List<IVMLeftSideActionGroup> GetSortedSubMenuGroups()
        {
            var ret = new List<IVMLeftSideActionGroup>();
            SubMenuGroups.Sort((a, b) => string.Compare(a.SubMenuGroupSortKey, b.SubMenuGroupSortKey));
            ret.AddRange(SubMenuGroups);

            return ret;
        }

        public ActionGroup(string actionGroupName, string actionGroupPresentation, string actionGroupSortKey, string actionRenderPosition)
        {
            GroupName = actionGroupName;
            GroupPresentation = actionGroupPresentation;
            ActionGroupSortKey = actionGroupSortKey;

            SubMenuGroups = new List<ActionSubMenuGroup>();

            ActionRenderPosition = actionRenderPosition;
        }

        /// <summary>
        /// True once any submenu group holds at least one action; a group whose submenu groups are
        /// all empty counts as empty.
        /// </summary>
        public bool NotEmpty
        {
            get
            {
                foreach (var actionSubMenuGroup in SubMenuGroups)
                {
                    if (actionSubMenuGroup.ActionList.NotEmpty())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Matched by name only; an existing group keeps its first sort key and the sortKey
        /// argument is ignored.
        /// </summary>
        public ActionSubMenuGroup EnsureSubMenuGroupByName(string subMenuGroupName, string subMenuGroupSortKey)
        {

            var exisitingGroup = SubMenuGroups.Find(smg => smg.SubMenuGroupName == subMenuGroupName);
            if (exisitingGroup != null)
            {
                return exisitingGroup;
            }

            var newGroup = new ActionSubMenuGroup(subMenuGroupName, subMenuGroupSortKey);
            SubMenuGroups.Add(newGroup);
            return newGroup;

        }

        /// <summary>
        /// Flattens the actions of all submenu groups in their current order, without sorting or
        /// locking.
        /// </summary>
        public List<Action> AllActions()
        {
            var actionsList = new List<Action>();


            foreach (var submenugroup in SubMenuGroups)
            {
                actionsList.AddRange(submenugroup.ActionList.Actions);
            }

            return actionsList;
        }

        public Action FindActionByName(string actionName)
        {
            return AllActions().Find(act => act.ActionName == actionName);
        }

        /// <summary>
        /// Empties each submenu group's action list before dropping the groups, so ActionList
        /// objects still referenced elsewhere end up empty too.
        /// </summary>
        public void Clear()
        {
            foreach (var subMenuGroup in SubMenuGroups)
            {

                subMenuGroup.Clear();
            }

            SubMenuGroups.Clear();
        }

        /// <summary>
        /// Interface form of GetSortedSubMenuGroups with the same in-place sort.
        /// </summary>
        System.Collections.Generic.ICollection<IVMLeftSideActionGroup> IVMLeftSideActionGroup.GetSortedSubMenuGroups()
        {
            SubMenuGroups.Sort((a, b) => string.Compare(a.SubMenuGroupSortKey, b.SubMenuGroupSortKey));
            var ret = new List<IVMLeftSideActionGroup>();
            ret.AddRange(SubMenuGroups);

            return ret;
        }

        public System.Collections.Generic.ICollection<IVMLeftSideAction> Actions()
        {
            return new List<IVMLeftSideAction>();
        }
    }

    public class ActionGroups
    {
        public List<ActionGroup> Groups { get; set; }

        public ActionGroups()
        {
            Groups = new List<ActionGroup>();
        }

        /// <summary>
        /// Loops over a ToArray copy of Groups rather than the live list.
        /// </summary>
        public bool NotEmpty()
        {
            foreach (var actionGroup in Groups.ToArray())
            {
                if (actionGroup.NotEmpty) return true;
            }

            return false;
        }

        /// <summary>
        /// A group is identified by name and render position together, so one name at two positions
        /// gives two groups; FindGroupByNameAnyRenderPosition returns the first match by name
        /// alone.
        /// </summary>
        public ActionGroup FindGroupByName(string actionGroupName, string actionRenderPosition)
        {
            return Groups.Find(ag => ag.GroupName == actionGroupName && ag.ActionRenderPosition == actionRenderPosition);
        }

        public ActionGroup FindGroupByNameAnyRenderPosition(string actionGroupName)
        {
               return Groups.Find(ag => ag.GroupName == actionGroupName );
        }
        /// <summary>
        /// Presentation and sort key are used only when creating a group; a later call with other
        /// values returns the existing group unchanged.
        /// </summary>
        public ActionGroup EnsureGroupByName(string actionGroupName, string actionGroupPresentation, string actionGroupSortKey, string actionRenderPosition)
        {

            var exisitingGroup = FindGroupByName(actionGroupName, actionRenderPosition);
            if (exisitingGroup != null)
            {
                return exisitingGroup;
            }

            var newGroup = new ActionGroup(actionGroupName, actionGroupPresentation, actionGroupSortKey, actionRenderPosition);
            Groups.Add(newGroup);
            return newGroup;
        }



        public void Clear()
        {
            foreach (var actionGroup in Groups)
            {
                actionGroup.Clear();
            }

            Groups.Clear();
        }

    }
    /// <summary>
    /// Leaf grouping that owns one ActionList; it has no nested groups, so GetSortedSubMenuGroups
    /// returns an empty list and GroupPresentation is its name.
    /// </summary>
    public class ActionSubMenuGroup : IVMLeftSideActionGroup
    {
        public string SubMenuGroupName { get; set; }

        public string SubMenuGroupSortKey { get; set; }
        public ActionList ActionList { get; set; }

        public string GroupId { get { return SubMenuGroupName; } }

        public ActionSubMenuGroup(string subMenuGroupName, string subMenuGroupSortKey)
        {
            SubMenuGroupName = subMenuGroupName;
            SubMenuGroupSortKey = subMenuGroupSortKey;
            ActionList = new ActionList();
        }

        public bool NotEmpty
        {
            get { return ActionList.NotEmpty(); }
        }

        public void Clear()
        {
            ActionList.Actions.Clear();
        }

        public string GroupPresentation
        {
            get { return SubMenuGroupName; }
        }

        public ICollection<IVMLeftSideActionGroup> GetSortedSubMenuGroups()
        {
            return new List<IVMLeftSideActionGroup>();
        }

        /// <summary>
        /// Sorts the underlying Actions list in place by ActionSortKey, outside the ActionList
        /// lock, and returns a copy typed to the interface.
        /// </summary>
        public ICollection<IVMLeftSideAction> Actions()
        {
            var ret = new List<IVMLeftSideAction>();
            var l = ActionList.Actions;
            l.Sort((a, b) => string.Compare(a.ActionSortKey, b.ActionSortKey));
            ret.AddRange(l);
            return ret;
        }
    }
}
