/*
 * Declares one synchronous Get that takes vmid and id and returns an MVC ActionResult.
 */
using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    public interface ITK_GetPendingReportController
    {
        ActionResult Get(string vmid, string id);
    }
}
