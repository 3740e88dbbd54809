using System.Security.Claims;
using AppCompleteGeneric;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using NorviRen.Persistence.WebApi;

namespace WebApp.Controllers
{
  /// <summary>
  /// The admin model's persistence (AppCompleteAdminEcoSpace) at api/admin_WebApi/*. The admin
  /// EcoSpaces of this process log in as "local" with the password made for the process.
  /// </summary>
  [Route("api/admin_WebApi/[action]")]
  public class AdminPersistenceController : NorviRenPersistenceController<AdminPMP>
  {
    protected override string TypeNamePrefix()
    {
      return "Admin";
    }

    protected override bool VerifyLogin(string user, string password)
    {
      if (user != "local" || password != AppCompleteAdminEcoSpace.GetTheLocalGeneratedPWD())
        return false;
      var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, user) }, "Persistence");
      HttpContext.SignInAsync(IdentityConstants.ApplicationScheme, new ClaimsPrincipal(identity)).Wait();
      return true;
    }
  }
}
