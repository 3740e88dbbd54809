/*
 * GUID strings used by the package's registration attributes, plus parsed Guid values for the
 * command set and editor factory. A malformed string would throw during type initialization.
 */
using System;

namespace RalleVex.ModlrVS3
{
    static class GuidList
    {
        public const string guidModlrVS3PkgString = "7FA302B6-DFAF-49b3-B417-69F20E3590B0";
        public const string guidModlrVS3CmdSetString = "10A79DAE-B33C-4FDB-8922-B056628858A1";
        public const string guidToolWindowPersistanceString = "49c14246-ae1f-42b4-a807-3611235090c1";
        public const string guidModlrVS3EditorFactoryString = "a4ba1f37-67b1-4e11-8949-3fbaa9ed6d8b";

        public static readonly Guid guidModlrVS3CmdSet = new Guid(guidModlrVS3CmdSetString);
        public static readonly Guid guidModlrVS3EditorFactory = new Guid(guidModlrVS3EditorFactoryString);
    }
}
