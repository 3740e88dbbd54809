/*
 * Declares one Get with no return value that takes VMId, vMClassId, an attribute name and a value
 * string.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_UpdateController
    {
        void Get(string VMId, string vMClassId, string attribute, string value);
    }
}
