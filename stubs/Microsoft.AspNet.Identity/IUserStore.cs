// Stand-in for Microsoft.AspNet.Identity.IUserStore (classic Identity 2, not served here): the store a UserManager keeps its users in.
using System;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IUserStore<TUser, in TKey> : IDisposable where TUser : class, IUser<TKey>
  {
    Task CreateAsync(TUser user);
    Task UpdateAsync(TUser user);
    Task DeleteAsync(TUser user);
    Task<TUser> FindByIdAsync(TKey userId);
    Task<TUser> FindByNameAsync(string userName);
  }

  public interface IUserStore<TUser> : IUserStore<TUser, string> where TUser : class, IUser<string>
  {
  }
}
