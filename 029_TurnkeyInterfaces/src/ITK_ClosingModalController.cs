/*
 * Declares one Get that takes VMId, an OK-closed flag, Action, VMIdForModal and ActionContextId,
 * and returns a string.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_ClosingModalController
    {
        string Get(string VMId, bool ClosedWithOk, string Action, string VMIdForModal,string ActionContextId);
    }
}
