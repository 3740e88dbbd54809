using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using NorviRen.ASPNETIdentity;
using NorviRen.ASPNETIdentity.core;

namespace WebApp.Controllers
{
  /// <summary>The account pages over the SysUser objects of the request's EcoSpace.</summary>
  public class AccountController : AccountControllerBase<WebAppEcoSpace, SysUserInModelImplementation>
  {
    readonly UserManager<SysUserAdaptor> _users;
    readonly IUserStore<SysUserAdaptor> _store;

    public AccountController(IMemoryCache memoryCache, UserManager<SysUserAdaptor> userManager, SignInManager<SysUserAdaptor> signInManager,
      IUserStore<SysUserAdaptor> userstore, ILogger<AccountControllerBase<WebAppEcoSpace, SysUserInModelImplementation>> logger)
      : base(memoryCache, userManager, signInManager, userstore, logger)
    {
      _users = userManager;
      _store = userstore;
      ControllerForRedirect = "Home";
    }

    public override void OnActionExecuting(ActionExecutingContext context)
    {
      // the store and the manager find and save the users in this request's EcoSpace
      (_store as SysUserAdaptorStore).AssignSp(EcoSpace);
      (_users as SysUserManager).AssignSp(EcoSpace);
      base.OnActionExecuting(context);
    }
  }
}
