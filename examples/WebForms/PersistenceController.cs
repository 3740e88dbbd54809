using System.Configuration;
using System.Web.Security;
using NorviRen.Persistence.WebApi;

namespace WebFormsDemo
{
  /// <summary>
  /// 009's HTTP persistence protocol (PersistenceMapperWEBAPIClient's server) at api/Persistence/*: Login
  /// checks the user of appSettings (PersistenceUser, PersistencePassword) and signs the client in with a
  /// forms cookie; every other call needs it.
  /// </summary>
  public class PersistenceController : NorviRenPersistenceController<LibraryPMP>
  {
    protected override string TypeNamePrefix()
    {
      return "WebFormsDemo";
    }

    protected override bool VerifyLogin(string user, string password)
    {
      if (user != ConfigurationManager.AppSettings["PersistenceUser"] || password != ConfigurationManager.AppSettings["PersistencePassword"])
        return false;
      FormsAuthentication.SetAuthCookie(user, false);
      return true;
    }
  }
}
