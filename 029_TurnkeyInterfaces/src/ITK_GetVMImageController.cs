/*
 * Declares one asynchronous Get that takes vmid, vmclassid, col and generation and returns a Task
 * of IActionResult.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace TurnkeyInterfaces
{
    public interface ITK_GetVMImageController
    {
        Task<IActionResult> Get(string vmid, string vmclassid, string col, string generation);
    }
}
