/*
 * Declares one Get that takes VMClassId, the ResetServerApp and Sync flags, and ucparentid, and
 * returns a string.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_OpenController
    {
        string Get(string VMClassId, bool ResetServerApp, bool Sync,string ucparentid);
    }
}
