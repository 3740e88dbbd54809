/*
 * Describes a confirmation prompt: the question text, the labels for execute and cancel, an action
 * to run on OK, and a flag that removes the cancel choice.
 */
using System;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IAlertParams
    {
        string AreYouSureQuestion { get; set; }
        string AreYouSureExecuteVerb { get; set; }
        string AreYouSureCancelVerb { get; set; }
        Action ActionAfterOk { get; set; }
        bool ThereIsNoCancel { get; set; }
    }
}
