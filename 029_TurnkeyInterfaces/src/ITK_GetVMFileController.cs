/*
 * Declares one asynchronous Get that takes vmid, vmclassid and col and returns a Task of
 * IActionResult.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace TurnkeyInterfaces
{
    public interface ITK_GetVMFileController
    {
        Task<IActionResult> Get(string vmid, string vmclassid, string col);
    }
}
