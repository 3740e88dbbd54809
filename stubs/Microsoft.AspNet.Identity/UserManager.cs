// Stand-in for Microsoft.AspNet.Identity.UserManager (classic Identity 2, not served here): creates, finds and
// signs in users through an IUserStore and its optional password, role and claim stores.
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public class UserManager<TUser> : IDisposable where TUser : class, IUser<string>
  {
    public UserManager(IUserStore<TUser> store)
    {
      Store = store ?? throw new ArgumentNullException("store");
      PasswordHasher = new PasswordHasher();
    }

    protected internal IUserStore<TUser> Store { get; set; }
    public PasswordHasher PasswordHasher { get; set; }
    /// <summary>
    /// Null unless set, so no user is validated; Identity 2's UserManager makes a UserValidator of
    /// its own.
    /// </summary>
    public IIdentityValidator<TUser> UserValidator { get; set; }

    private T StoreAs<T>() where T : class
    {
      var s = Store as T;
      if (s == null) throw new NotSupportedException("The store does not implement " + typeof(T).Name);
      return s;
    }

    /// <summary>
    /// Runs no password validator, unlike Identity 2, which checks the password before storing its
    /// hash.
    /// </summary>
    public virtual async Task<IdentityResult> CreateAsync(TUser user, string password)
    {
      await StoreAs<IUserPasswordStore<TUser>>().SetPasswordHashAsync(user, PasswordHasher.HashPassword(password));
      var stamps = Store as IUserSecurityStampStore<TUser>;
      if (stamps != null)
        await stamps.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
      if (UserValidator != null)
      {
        var valid = await UserValidator.ValidateAsync(user);
        if (!valid.Succeeded) return valid;
      }
      await Store.CreateAsync(user);
      return IdentityResult.Success;
    }

    public virtual Task<TUser> FindByIdAsync(string userId)
    {
      return Store.FindByIdAsync(userId);
    }

    public virtual Task<TUser> FindByNameAsync(string userName)
    {
      return Store.FindByNameAsync(userName);
    }

    public virtual async Task<bool> CheckPasswordAsync(TUser user, string password)
    {
      if (user == null) return false;
      var hash = await StoreAs<IUserPasswordStore<TUser>>().GetPasswordHashAsync(user);
      return !string.IsNullOrEmpty(hash) && PasswordHasher.VerifyHashedPassword(hash, password) != PasswordVerificationResult.Failed;
    }

    /// <summary>
    /// An unknown id passes a null user to the store and a role already held is added again, where
    /// Identity 2 throws or returns a failure.
    /// </summary>
    public virtual async Task<IdentityResult> AddToRoleAsync(string userId, string role)
    {
      var user = await FindByIdAsync(userId);
      await StoreAs<IUserRoleStore<TUser>>().AddToRoleAsync(user, role);
      return IdentityResult.Success;
    }

    public virtual async Task<bool> IsInRoleAsync(string userId, string role)
    {
      return await StoreAs<IUserRoleStore<TUser>>().IsInRoleAsync(await FindByIdAsync(userId), role);
    }

    public virtual async Task<IList<string>> GetRolesAsync(string userId)
    {
      return await StoreAs<IUserRoleStore<TUser>>().GetRolesAsync(await FindByIdAsync(userId));
    }

    public virtual async Task<IdentityResult> AddClaimAsync(string userId, Claim claim)
    {
      await StoreAs<IUserClaimStore<TUser>>().AddClaimAsync(await FindByIdAsync(userId), claim);
      return IdentityResult.Success;
    }

    public virtual async Task<IList<Claim>> GetClaimsAsync(string userId)
    {
      return await StoreAs<IUserClaimStore<TUser>>().GetClaimsAsync(await FindByIdAsync(userId));
    }

    public void Dispose()
    {
      Store.Dispose();
    }
  }
}
