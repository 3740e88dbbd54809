/*
 * Rejects a user whose name already belongs to a different stored account, looking the name up
 * through the given user manager and returning failure or success.
 */
using Microsoft.AspNet.Identity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorviRen.ASPNETIdentity
{
  public class UserValidateOverride<TUser>
      : IIdentityValidator<TUser>
      where TUser : class, IUser
  {
    private UserManager<TUser> _um;

    public UserValidateOverride(UserManager<TUser> um)
    {
      _um = um;
    }

    public async Task<IdentityResult> ValidateAsync(TUser item)
    {
      var errors = new List<string>();
      var owner = await _um.FindByNameAsync(item.UserName);
      // A match with the same Id is the user itself being updated, so it is not reported.
      if (owner != null && owner.Id != item.Id)
        errors.Add("Select a different email address. An account has already been created with this email address.");
      return errors.Any()
          ? IdentityResult.Failed(errors.ToArray())
          : IdentityResult.Success;
    }
  }
}
