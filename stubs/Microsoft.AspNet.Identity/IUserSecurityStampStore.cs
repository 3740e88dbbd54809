// Stand-in for Microsoft.AspNet.Identity.IUserSecurityStampStore (classic Identity 2, not served here).
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IUserSecurityStampStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
  {
    Task SetSecurityStampAsync(TUser user, string stamp);
    Task<string> GetSecurityStampAsync(TUser user);
  }

  public interface IUserSecurityStampStore<TUser> : IUserSecurityStampStore<TUser, string>, IUserStore<TUser> where TUser : class, IUser<string>
  {
  }
}
