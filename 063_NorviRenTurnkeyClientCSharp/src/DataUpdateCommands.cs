/*
 * Plain message types exchanged with the server. ServerUpdateCommand subclasses carry changes
 * pushed to the client, each stamped with an MNo and the ViewData it belongs to. ClientCommand
 * subclasses carry user input back, keyed by the VMId of the view model. None of the classes hold
 * logic: consumers pick a subclass by its type and copy its fields into client state. In the code
 * shown, Action.UpdateFromActionCommand handles Action, ActionList.DeleteAction handles
 * ActionRemove, AppInfo handles AppInfo and DataErrorsClass handles DataError.
 */
using System;
using System.Collections.Generic;



namespace NorviRen.Turnkey.ClientCSharp
{
    /// <summary>
    /// Base of every server-to-client command; AppInfo copies MNo into its own MNo, and
    /// ViewDataReference ties the command to the view it updates.
    /// </summary>
    public class ServerUpdateCommand
    {
        public int MNo { get; set; }
        public ViewData ViewDataReference { get; set; }
    }

    /// <summary>
    /// Status snapshot of the server session that AppInfo copies field by field;
    /// SuggestCallbackInSecs lands in AppInfo.SuggestedPollingIntervalInSecs, and a WindowHeader
    /// different from the stored one triggers a page title update.
    /// </summary>
    public class ServerUpdateCommand_AppInfo : ServerUpdateCommand
    {
        public bool IsDirty { get; set; }
        public int ServerQueueLength { get; set; }
        public int MessagesReceivedFromClient { get; set; }
        public int SuggestCallbackInSecs { get; set; }
        public int? NumVmsInApp { get; set; }
        public int InstanceId { get; set; }
        public int ServersHighestMNo { get; set; }
        public string ServerStatus { get; set; }
        public string RootObjectStatus { get; set; }
        public string WindowHeader { get; set; }
        public int AsyncQueueCount { get; set; }
        public int MarkersForActionsRunning { get; set; }
        
        public string ServerInfoText { get; set; }
        public bool Debugmode { get; set; }
        public bool Error { get; set; }
        public bool LostContext { get; set; }
        public DateTime ServerAliveAt { get; set; }
        /// <summary>
        /// The three GlobalActionEorV lists are handed to the StreamingAppClient together, and only
        /// when the name list has at least one entry; an empty name list keeps the previous global
        /// actions.
        /// </summary>
        public List<string> GlobalActionEorVName { get; set; }
        public List<bool> GlobalActionEorVEnable { get; set; }
        public List<bool> GlobalActionEorVVisible { get; set; }
    }


    /// <summary>
    /// Full description of one action, copied field by field by Action.UpdateFromActionCommand:
    /// SortKey feeds both sort keys there, and null AreYouSure verbs become Ok and Cancel.
    /// ActionList matches commands to existing actions on the Action field alone.
    /// </summary>
    public class ServerUpdateCommand_Action : ServerUpdateCommand
    {
        public string VMClassName { get; set; }
        public string Action { get; set; }
        public bool Enable { get; set; }
        public string Presentation { get; set; }
        public string PresentationOfTarget { get; set; }
        public string SortKey { get; set; }
        public bool IsModal { get; set; }
        public bool IsPopUp { get; set; }
        public string View { get; set; }
        public string AreYouSureQuestion { get; set; }
        public string AreYouSureExecuteVerb { get; set; }
        public string AreYouSureCancelVerb { get; set; }
        public string Class { get; set; }
        public string Icon { get; set; }
        public string GroupHeader { get; set; }
        public string SubMenuGroup { get; set; }
        public string SubMenuGroupSortKey { get; set; }
        public string HintWhenDisabled { get; set; }
        public string HintWhenEnabled { get; set; }
        public string ActionRenderPosition { get; set; }

    }
    
    public class ServerUpdateCommand_Navigate : ServerUpdateCommand
    {
        public string Url { get; set; }
        public bool TargetIsInAppAndAngular { get; set; }
        public string View { get; set; }
        public string Id { get; set; }
        public string ClientIdForNavigationVerification { get; set; }
        public bool IsModal { get; set; }
        public bool IsPopUp { get; set; }
        public string ActionName { get; set; }
        public bool NewTab { get; set; }
    }
    public class ServerUpdateCommand_ShowActionMenuForNesting: ServerUpdateCommand
    {
        public string VMClassId { get; set; }
        public string ClientIdForNavigationVerification { get; set; }
    }
    /// <summary>
    /// DataErrorsClass uses Target as a dictionary key: a Target with exactly one dot names a class
    /// and an attribute, any other Target names a list such as Errors, Warnings or Infos. Message
    /// holds one entry per line.
    /// </summary>
    public class ServerUpdateCommand_DataError : ServerUpdateCommand
    {
        public string Target { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Removes the action whose name equals Action; ActionList.DeleteAction matches on that field
    /// alone and ignores a name it does not hold.
    /// </summary>
    public class ServerUpdateCommand_ActionRemove : ServerUpdateCommand
    {
        public string VMClassName { get; set; }
        public string Action { get; set; }

        public string ActionRenderPosition { get; set; }
    }

    public class ServerUpdateCommand_IdChange : ServerUpdateCommand
    {
        public string OldVMClassId { get; set; }
        public string NewVMClassId { get; set; }

    }

    public class ServerUpdateCommand_UpdateAttribute : ServerUpdateCommand
    {
        public string VMClassId { get; set; }
        public string AttributeName { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }
    }

    public class ServerUpdateCommand_Roundtrip : ServerUpdateCommand
    {
        public string ClientIdForNavigationVerification { get; set; }
        public string Key { get; set; }
    }

    /// <summary>
    /// A new command starts with empty, not null, value lists until they are set.
    /// </summary>
    public class ServerUpdateCommand_UpdateCollection : ServerUpdateCommand
    {
        public ServerUpdateCommand_UpdateCollection()
        {
            NewValues = new List<string>();
            OldValues = new List<string>();
        }

        public string VMClassId { get; set; }
        public string Attribute { get; set; }
        public string UpdateType { get; set; }
        public List<string> NewValues { get; set; }
        public List<string> OldValues { get; set; }

        public int NewValuesStartIndex { get; set; }
        public int OldValuesStartIndex { get; set; }
    }

    public class ServerUpdateCommand_ModalCodeClose : ServerUpdateCommand
    {
        public bool IsCloseWithOk { get; set; }
    }

    public class ServerUpdateCommand_ReportReadyForDownload : ServerUpdateCommand
    {
        public string ReportId { get; set; }
    }

    
    /// <summary>
    /// Keeps a key, a payload and a callback together; the callback takes and returns object, so
    /// callers must cast both ways.
    /// </summary>
    public class RoundtripAction
    {
        public string Key { get; set; }
        public object Data { get; set; }
        public Func<object, object> Callback { get; set; }
    }

    public class ClientCommand
    {
        public string VMId { get; set; }// object.VMId
    }
   
    public class ClientCommand_Update : ClientCommand
    {
        public string VMClassId { get; set; }// NestedUnderClientId     
        public string Attribute { get; set; }
        public string Value { get; set; }
        public int InstanceId { get; set; }

    }
    public class ClientCommand_ActionExecute : ClientCommand
    {
        public string VMClassName { get; set; }// object.VMClassName
        public string Action { get; set; }
        public string ClientIdForNavigationVerification { get; set; }
        
    }
    public class ClientCommand_ActionRowClickExecute : ClientCommand
    {
        public string VMClassId { get; set; }  
        public string Action { get; set; }
        public string ClientIdForNavigationVerification { get; set; }
    }
 


    // sends a file to be stored under the path of the Target
    public class ClientCommand_UploadFile : ClientCommand
    {
        public string Target { get; set; }// object.ClientId for object.Attribute
        public string VMClassId { get; set; }
        public string FileName { get; set; }
    };
}
