// Stand-in for Microsoft.AspNet.Identity.IUserPasswordStore (classic Identity 2, not served here).
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IUserPasswordStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
  {
    Task SetPasswordHashAsync(TUser user, string passwordHash);
    Task<string> GetPasswordHashAsync(TUser user);
    Task<bool> HasPasswordAsync(TUser user);
  }

  public interface IUserPasswordStore<TUser> : IUserPasswordStore<TUser, string>, IUserStore<TUser> where TUser : class, IUser<string>
  {
  }
}
