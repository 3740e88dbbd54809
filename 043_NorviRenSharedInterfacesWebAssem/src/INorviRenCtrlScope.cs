/*
 * Declares a set of void operations that callers invoke on whatever scope object they hold,
 * passing strings, flags, lists and untyped objects. No member returns a value, so any outcome is
 * visible only through the implementation's own effects.
 */
using System.Collections.Generic;
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface INorviRenCtrlScope
    {
        void ClearAndRestartAboutToHappen();
        void cancelModal();
        void dollarbroadcast(string dollarWindowHeaderName, string windowHeader);
        void dollarbroadcast_DataErrorsUpdated();
        /// <summary>
        /// Both the row item and the event are typed as object, so the compiler checks nothing
        /// about them and each implementation must cast or inspect them itself.
        /// </summary>
        void dollarbroadcast_dollarClickedRow(object vMClassListItem, object dollarevent, bool isOldMenuPrefered);
        void dollarbroadcast_dollarDblClickedRow(object vMClassListItem, object dollarevent, bool isOldMenuPrefered);
        /// <summary>
        /// The signature does not require the three lists to have equal lengths.
        /// </summary>
        void dollarbroadcast_dollarGlobalMenuEnableVisible(
            System.Collections.Generic.List<string> globalActionEorVName, 
            System.Collections.Generic.List<bool> globalActionEorVEnable, 
            System.Collections.Generic.List<bool> globalActionEorVVisible);
        void dollarbroadcast_dollarNavigateWithinApp(object vMClassId, string view, string id, bool isModal);
        /// <summary>
        /// The start parameters are untyped, so their shape is set only by the implementation.
        /// </summary>
        void dollarbroadcast_dollarOpenModalWindow(object modalStartParams);
        void dollarbroadcast_dollarProcessingServerMessagesComplete(object viewDataRef);
        void dollarbroadcast_dollarRightClickedRow(object vMClassListItem, object dollarevent, bool isOldMenuPrefered);
        void dollarbroadcast_dollarShowActionMenu(object listitem, bool LastClickWasCtrl);
        void dollarbroadcast_dollarStateActionExecute(string actionName);
        void dollarbroadcast_dollarViewMetaReady();
        void dollarbroadcast_dollarWindowHeaderName(string windowHeader);
        void dollarbroadcast_errorOccured();
        void okModal();
        void NewBrowserNavigate(string url, string target);
    }
}
