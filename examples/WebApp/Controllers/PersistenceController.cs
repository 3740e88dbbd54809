using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using NorviRen.Persistence.WebApi;

namespace WebApp.Controllers
{
  /// <summary>
  /// The HTTP persistence protocol (PersistenceMapperWEBAPIClient's server) at api/Persistence/*.
  /// Login checks the configured user and signs the client in with a cookie; every other call
  /// needs it.
  /// </summary>
  [Route("api/[controller]/[action]")]
  public class PersistenceController : NorviRenPersistenceController<WebAppPMP>
  {
    readonly IConfiguration _configuration;

    public PersistenceController(IConfiguration configuration)
    {
      _configuration = configuration;
    }

    protected override string TypeNamePrefix()
    {
      return "WebApp";
    }

    protected override bool VerifyLogin(string user, string password)
    {
      if (user != _configuration["WebApp:PersistenceUser"] || password != _configuration["WebApp:PersistencePassword"])
        return false;
      var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, user) }, "Persistence");
      HttpContext.SignInAsync(IdentityConstants.ApplicationScheme, new ClaimsPrincipal(identity)).Wait();
      return true;
    }
  }
}
