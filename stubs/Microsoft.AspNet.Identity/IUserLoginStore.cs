// Stand-in for Microsoft.AspNet.Identity.IUserLoginStore (classic Identity 2, not served here).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IUserLoginStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
  {
    Task AddLoginAsync(TUser user, UserLoginInfo login);
    Task RemoveLoginAsync(TUser user, UserLoginInfo login);
    Task<IList<UserLoginInfo>> GetLoginsAsync(TUser user);
    Task<TUser> FindAsync(UserLoginInfo login);
  }

  public interface IUserLoginStore<TUser> : IUserLoginStore<TUser, string>, IUserStore<TUser> where TUser : class, IUser<string>
  {
  }
}
