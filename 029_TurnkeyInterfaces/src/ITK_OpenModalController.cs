/*
 * Declares one Get that takes SourceVMClassId, ContextId, VMClassName and Action and returns a
 * string.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_OpenModalController
    {
        string Get(string SourceVMClassId, string ContextId, string VMClassName,
            string Action);
    }
}
