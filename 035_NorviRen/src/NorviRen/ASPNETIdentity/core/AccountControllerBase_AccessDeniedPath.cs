/*
 * Adds the AccessDenied GET action to the account controller, showing its view through the same
 * override-aware view lookup.
 */
namespace NorviRen.ASPNETIdentity.core
{
    using Eco.Handles;
    using Microsoft.AspNetCore.Mvc;

    public partial class AccountControllerBase<ESType, SysUserInModel>
    {
        //
        // GET: /Account/AccessDenied
        [HttpGet]
        public IActionResult AccessDenied()
        {
            var viewname = GetEffectiveViewName("AccessDenied");
            return View(viewname);
        }
    }
}
