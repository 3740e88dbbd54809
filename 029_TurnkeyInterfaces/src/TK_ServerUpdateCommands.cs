/*
 * Declares the commands a view's server stream carries; each is a set of settable properties plus
 * an InitKey override. InitKey builds the command's key from a one-letter prefix for its kind and
 * the fields that say what it is about, joined with '|'. The prefixes differ, so commands of
 * different kinds never share a key. Attribute, collection, action, data-error and report commands
 * are keyed by their target, so a newer one on the same target replaces the older. Navigate,
 * modal-close and roundtrip commands are keyed by MNo, and AppInfo has a fixed key.
 */
using System;
using System.Collections.Generic;

namespace TurnkeyInterfaces
{
    /// <summary>
    /// The commands a view's server stream holds; the client reads each by its CType (the class
    /// name) and the members below. A later command with the same IdKey replaces an earlier one.
    /// </summary>
    public class ServerUpdateCommand_UpdateAttribute : ServerUpdateCommand
    {
        public string VMClassId { get; set; }
        public string Attribute { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }
        /// <summary>
        /// Example: VMClassId "v1" and Attribute "Name" give the key "A|v1|Name", so a second
        /// update of that attribute replaces the first.
        /// </summary>
        protected override string InitKey() { return "A|" + VMClassId + "|" + Attribute; }
    }

    public class ServerUpdateCommand_UpdateCollection : ServerUpdateCommand
    {
        public string VMClassId { get; set; }
        public string Attribute { get; set; }
        public string UpdateType { get; set; }
        /// <summary>
        /// The lists start empty rather than null, so a sender can call Add without assigning them
        /// first.
        /// </summary>
        public List<string> NewValues { get; set; } = new List<string>();
        public List<string> OldValues { get; set; } = new List<string>();
        public int NewValuesStartIndex { get; set; }
        public int OldValuesStartIndex { get; set; }
        /// <summary>
        /// Built from the same fields as UpdateAttribute but with prefix C, so a collection update
        /// never replaces an attribute update of the same member.
        /// </summary>
        protected override string InitKey() { return "C|" + VMClassId + "|" + Attribute; }
    }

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
        public string ActionRenderPosition { get; set; }
        /// <summary>
        /// Keyed by class name and action name, not by an object, e.g. "X|Order|Delete", so a later
        /// state for the same action of the class replaces the earlier one.
        /// </summary>
        protected override string InitKey() { return "X|" + VMClassName + "|" + Action; }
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
        /// <summary>
        /// Keyed by MNo instead of Url, so two navigations to the same Url replace each other only
        /// when their MNo is equal.
        /// </summary>
        protected override string InitKey() { return "N|" + MNo; }
    }

    public class ServerUpdateCommand_DataError : ServerUpdateCommand
    {
        public string Target { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Keyed by Target alone, so a later message for the same target replaces the earlier one.
        /// </summary>
        protected override string InitKey() { return "E|" + Target; }
    }

    public class ServerUpdateCommand_ModalCodeClose : ServerUpdateCommand
    {
        public bool IsCloseWithOk { get; set; }
        protected override string InitKey() { return "M|" + MNo; }
    }

    public class ServerUpdateCommand_ReportReadyForDownload : ServerUpdateCommand
    {
        public string ReportId { get; set; }
        protected override string InitKey() { return "R|" + ReportId; }
    }

    public class ServerUpdateCommand_Roundtrip : ServerUpdateCommand
    {
        public string ClientIdForNavigationVerification { get; set; }
        public string Key { get; set; }
        protected override string InitKey() { return "T|" + MNo; }
    }

    public class ServerUpdateCommand_AppInfo : ServerUpdateCommand
    {
        public bool IsDirty { get; set; }
        public int ServerQueueLength { get; set; }
        public int MessagesReceivedFromClient { get; set; }
        public int SuggestCallbackInSecs { get; set; }
        public int? NumVmsInApp { get; set; }
        public int InstanceId { get; set; }
        public int ServersHighestMNo { get; set; }
        /// <summary>
        /// These strings start empty rather than null.
        /// </summary>
        public string ServerStatus { get; set; } = "";
        public string RootObjectStatus { get; set; } = "";
        public string WindowHeader { get; set; } = "";
        public int AsyncQueueCount { get; set; }
        public int MarkersForActionsRunning { get; set; }
        public string ServerInfoText { get; set; } = "";
        public bool Debugmode { get; set; }
        public bool Error { get; set; }
        public bool LostContext { get; set; }
        public DateTime ServerAliveAt { get; set; }
        /// <summary>Parallel lists; enable and visible travel as 1 or 0.</summary>
        public List<string> GlobalActionEorVName { get; set; } = new List<string>();
        /// <summary>
        /// Entry i of each of the three lists describes the same global action, so they must be
        /// filled together to keep their indices aligned.
        /// </summary>
        public List<int> GlobalActionEorVEnable { get; set; } = new List<int>();
        public List<int> GlobalActionEorVVisible { get; set; } = new List<int>();
        /// <summary>
        /// Every AppInfo command gets the same key, so a later one replaces the earlier one.
        /// </summary>
        protected override string InitKey() { return "I"; }
    }
}
