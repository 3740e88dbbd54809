/*
 * Field-only command types for client requests: each inherits VMId from ClientCommand and adds the
 * fields for one kind of request. They have no constructors, methods or checks, so any string
 * field stays null unless a caller sets it.
 */
using System;

namespace TurnkeyInterfaces
{
    /// <summary>
    /// Base type whose single field, VMId, is shared by every command kind.
    /// </summary>
    public class ClientCommand
    {
        public string VMId;
    }

    public class ClientCommand_Update : ClientCommand
    {
        public string VMClassId;
        public string Attribute;
        public string Value;
        /// <summary>
        /// An int field, so it reads as 0 when it is not set.
        /// </summary>
        public int InstanceId;
    }

    public class ClientCommand_UploadFile : ClientCommand
    {
        public string Target;
        public string VMClassId;
        public string FileName;
    }

    public class ClientCommand_ActionExecute : ClientCommand
    {
        public string VMClassName;
        public string Action;
        public string ClientIdForNavigationVerification;
    }

    public class ClientCommand_ActionRowClickExecute : ClientCommand
    {
        public string VMClassId;
        public string Action;
        public string ClientIdForNavigationVerification;
    }

    public class ClientCommand_DragDrop : ClientCommand
    {
        public string Target;
        public string Source;
    }

}
