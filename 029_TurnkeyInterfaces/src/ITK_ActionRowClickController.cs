/*
 * Declares one Get that takes VMId, vMClassId and an action name and returns a string.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_ActionRowClickController
    {
        string Get(string VMId, string vMClassId, string action);
    }
}
