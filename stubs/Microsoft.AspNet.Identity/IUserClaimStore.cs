// Stand-in for Microsoft.AspNet.Identity.IUserClaimStore (classic Identity 2, not served here).
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IUserClaimStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
  {
    Task<IList<Claim>> GetClaimsAsync(TUser user);
    Task AddClaimAsync(TUser user, Claim claim);
    Task RemoveClaimAsync(TUser user, Claim claim);
  }

  public interface IUserClaimStore<TUser> : IUserClaimStore<TUser, string>, IUserStore<TUser> where TUser : class, IUser<string>
  {
  }
}
