// Stand-in for Microsoft.AspNet.Identity.UserLoginInfo (classic Identity 2, not served here): an external login.
namespace Microsoft.AspNet.Identity
{
  public sealed class UserLoginInfo
  {
    public UserLoginInfo(string loginProvider, string providerKey)
    {
      LoginProvider = loginProvider;
      ProviderKey = providerKey;
    }

    public string LoginProvider { get; set; }
    public string ProviderKey { get; set; }
  }
}
