using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Eco.ObjectRepresentation;
using Eco.Services;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;

namespace NorviRen.ASPNETIdentity.core
{
	/// <summary>
	/// User store backed by the object store reached through the service provider given to
	/// AssignSp. Calls that use it need AssignSp to have run first.
	/// </summary>
	public class SysUserAdaptorStore : IUserStore<SysUserAdaptor>, IUserEmailStore<SysUserAdaptor>, IUserPasswordStore<SysUserAdaptor>, IUserLoginStore<SysUserAdaptor>
	{
		public SysUserAdaptorStore()
		{
		}
		/// <summary>
		/// The configuration is accepted but not kept.
		/// </summary>
		public SysUserAdaptorStore(IConfiguration configuration)
		{
		}

		private IEcoServiceProvider _sp;
		/// <summary>
		/// Every lookup, create and update goes through this provider, so it must be assigned
		/// before the store is used.
		/// </summary>
		public void AssignSp(IEcoServiceProvider sp)
		{
			_sp = sp;
		}

		public Task<IdentityResult> CreateAsync(SysUserAdaptor user, System.Threading.CancellationToken cancellationToken)
		{
			// The new model object is made first so the name and id can be copied onto it before
			// it is saved.
			IUserNorviRen userNorviRen = NorviRen.ASPNETIdentity.SysUserManager.Common_CreateNew(_sp);

			userNorviRen.UserName = user.UserName;

			// The email becomes the model object's id, so a user created without an email gets a
			// null id.
			userNorviRen.SetId(user.Email);
			// Links the adaptor to its model object before saving, so the caller holds the same
			// object that was stored.
			user.LookedUpUserNorviRen = userNorviRen;
			// Saved straight away; Success is returned with no check on the outcome of the save.
			userNorviRen.Save();

			return Task.FromResult<IdentityResult>(IdentityResult.Success);
		}

		public Task<IdentityResult> DeleteAsync(SysUserAdaptor user, System.Threading.CancellationToken cancellationToken)
		{
			throw new NotImplementedException();
		}

		public void Dispose()
		{
			// Drops the provider; any later call on this store then has no provider to work with.
			_sp = null;
		}

		public Task<SysUserAdaptor> FindByEmailAsync(string normalizedEmail, CancellationToken cancellationToken)
		{
			// Email lookups go through the name lookup, so an email only matches when it was
			// stored as the name.
			var result = SysUserManager.CommonAccount_FindByName(_sp, normalizedEmail);

			return Task.FromResult(SysUserManager.Common_GetSysUserAdaptorFromIUserNorviRen(result));
		}

		public Task<SysUserAdaptor> FindByIdAsync(string userId, CancellationToken cancellationToken)
		{
			// Without a provider the lookup gives null, i.e. "no such user", instead of reaching
			// the object store.
			if (_sp == null)
				return Task.FromResult((SysUserAdaptor)null);
			var result = SysUserManager.CommonAccount_FindById(_sp, userId);

			// The model object found is turned into an adaptor; what happens when nothing is found
			// is decided by that conversion.
			return Task.FromResult(SysUserManager.Common_GetSysUserAdaptorFromIUserNorviRen(result));
		}

		//
		// Summary:
		//     Finds and returns a user, if any, who has the specified normalized user name.
		//
		// Parameters:
		//   normalizedUserName:
		//     The normalized user name to search for.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the user matching the specified normalizedUserName if it exists.
		public Task<SysUserAdaptor> FindByNameAsync(string normalizedUserName, CancellationToken cancellationToken)
		{
			// The normalized name is passed through as given, so a match depends on how names were
			// stored.
			var result = SysUserManager.CommonAccount_FindByName(_sp, normalizedUserName);

			return Task.FromResult(SysUserManager.Common_GetSysUserAdaptorFromIUserNorviRen(result));
		}

		// Summary:
		//     Sets the given email for the specified user.
		//
		// Parameters:
		//   user:
		//     The user whose email should be set.
		//
		//   email:
		//     The email to set.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetEmailAsync(SysUserAdaptor user, string email, CancellationToken cancellationToken)
		{
			// Only the adaptor's property changes; it reaches storage when UpdateAsync writes the
			// dirty objects.
			user.Email = email; //mark as dirty.
			return Task.FromResult(0);
		}

		//
		// Summary:
		//     Returns the email for the specified user.
		//
		// Parameters:
		//   user:
		//     The user whose email should be returned.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the email for the specified user.
		public Task<string> GetEmailAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.Email);
		}

		//
		// Summary:
		//     Gets a flag indicating whether the email address for the specified user has been
		//     verified, true if the email address is verified otherwise false.
		//
		// Parameters:
		//   user:
		//     The user whose email confirmation status should be retrieved.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     a flag indicating whether the email address for the specified user has been confirmed
		//     or not.
		public Task<bool> GetEmailConfirmedAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.EmailConfirmed);
		}

		//
		// Summary:
		//     Sets a flag indicating whether the specified user's email address has been confirmed,
		//     true if the email address is confirmed otherwise false.
		//
		// Parameters:
		//   user:
		//     The user whose email confirmation status should be set.
		//
		//   confirmed:
		//     A flag indicating if the email address has been confirmed, true if the address
		//     is confirmed otherwise false.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetEmailConfirmedAsync(SysUserAdaptor user, bool confirmed, CancellationToken cancellationToken)
		{
			throw new NotImplementedException();
		}

		//
		// Summary:
		//     Returns the normalized email address for a user.
		//
		// Parameters:
		//   user:
		//     The user whose email should be returned.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the email for the specified user.
		public Task<string> GetNormalizedEmailAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			// Returns whatever was last set through SetNormalizedEmailAsync, which may be null.
			return Task.FromResult(user.NormalizedEmail);
		}

		//
		// Summary:
		//     Returns a normalized representation of the specified normalizedName.
		//
		// Parameters:
		//   user:
		//     The user whose name should be normalized and returned.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     a normalized value representing the specified user.
		public Task<string> GetNormalizedUserNameAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.NormalizedUserName);
		}

		//
		// Summary:
		//     Gets the password hash for a user.
		//
		// Parameters:
		//   user:
		//     The user whose password hash to retrieve.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the password hash for the specified user.
		public Task<string> GetPasswordHashAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.PasswordHash);
		}

		//
		// Summary:
		//     Gets the user identifier for a user.
		//
		// Parameters:
		//   user:
		//     The user whose identifier should be retrieved.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the identifier for the specified user.
		public Task<string> GetUserIdAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			// For users made by CreateAsync this matches the email that was also used as the model
			// id.
			return Task.FromResult(user.Id);
		}

		//
		// Summary:
		//     Gets the user name for the specified user.
		//
		// Parameters:
		//   user:
		//     The user whose name should be retrieved.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     the name for the specified user.
		public Task<string> GetUserNameAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.UserName);
		}

		//
		// Summary:
		//     Returns a flag indicating if the specified user has a password.
		//
		// Parameters:
		//   user:
		//     The user to retrieve the password hash for.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation, containing
		//     a flag indicating whether a password has been set or not.
		public Task<bool> HasPasswordAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			// A null or empty hash both count as no password.
			return Task.FromResult(!string.IsNullOrEmpty(user.PasswordHash));
		}

		//
		// Summary:
		//     Sets the normalized email for a user.
		//
		// Parameters:
		//   user:
		//     The user whose email address to set.
		//
		//   normalizedEmail:
		//     The normalized email to set for the specified user.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetNormalizedEmailAsync(SysUserAdaptor user, string normalizedEmail, CancellationToken cancellationToken)
		{
			// Kept on the adaptor only; nothing is saved until UpdateAsync.
			user.NormalizedEmail = normalizedEmail; //mark as dirty
			return Task.FromResult(0);
		}

		//
		// Summary:
		//     Sets the normalized user name for the specified user.
		//
		// Parameters:
		//   user:
		//     The user whose name to set.
		//
		//   normalizedName:
		//     The normalized name to set.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetNormalizedUserNameAsync(SysUserAdaptor user, string normalizedName, CancellationToken cancellationToken)
		{
			user.NormalizedUserName = normalizedName; //mark as dirty
			return Task.FromResult(0);
		}

		//
		// Summary:
		//     Sets the password hash for a user.
		//
		// Parameters:
		//   user:
		//     The user to set the password hash for.
		//
		//   passwordHash:
		//     The password hash to set.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetPasswordHashAsync(SysUserAdaptor user, string passwordHash, CancellationToken cancellationToken)
		{
			// Stored on the adaptor as given; hashing is the caller's job.
			user.PasswordHash = passwordHash;
			// and on the user object, which UpdateAsync then saves (a reset or changed password)
			IUserNorviRen inModel = SysUserManager.CommonAccount_FindByName(_sp, user.UserName);
			if (inModel != null)
				inModel.PasswordHash = passwordHash;

			return Task.FromResult(0);
		}

		//
		// Summary:
		//     Sets the provided user name for the specified user.
		//
		// Parameters:
		//   user:
		//     The user whose name should be set.
		//
		//   userName:
		//     The user name to set.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task SetUserNameAsync(SysUserAdaptor user, string userName, CancellationToken cancellationToken)
		{
			// Only the adaptor changes here; UpdateAsync writes the dirty objects.
			user.UserName = userName; //mark as dirty.
			return Task.FromResult(0);
		}

		//
		// Summary:
		//     Updates the specified user in the user store.
		//
		// Parameters:
		//   user:
		//     The user to update.
		//
		//   cancellationToken:
		//     The System.Threading.CancellationToken used to propagate notifications that the
		//     operation should be canceled.
		//
		// Returns:
		//     The System.Threading.Tasks.Task that represents the asynchronous operation.
		public Task<IdentityResult> UpdateAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			// Writes every dirty object the provider knows of, not only this user's, so other
			// pending edits are saved too.
			_sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(_sp.GetEcoService<IDirtyListService>().AllDirtyObjects());
			// Success is returned without looking at the outcome of the write.
			return Task.FromResult(IdentityResult.Success);
		}

		public Task AddLoginAsync(SysUserAdaptor user, UserLoginInfo login, CancellationToken cancellationToken)
		{
			// The helper's result is wrapped in a finished task.
			return Task.FromResult(SysUserManager.Common_AddExternalLogin(_sp, user, login));
		}

		public Task<SysUserAdaptor> FindByLoginAsync(string loginProvider, string providerKey, CancellationToken cancellationToken)
		{
			// An external login is matched on both the provider and the provider key.
			var result = SysUserManager.CommonAccount_FindByExternalLogin(_sp, loginProvider, providerKey);
			return Task.FromResult(SysUserManager.Common_GetSysUserAdaptorFromIUserNorviRen(result));
		}

		public Task<IList<UserLoginInfo>> GetLoginsAsync(SysUserAdaptor user, CancellationToken cancellationToken)
		{
			// Logins are read through the helper using the provider and the adaptor.
			return Task.FromResult(SysUserManager.CommonAccount_GetExternalLoginsForUser(_sp, user));
		}

		public Task RemoveLoginAsync(SysUserAdaptor user, string loginProvider, string providerKey, CancellationToken cancellationToken)
		{
			// A login is chosen for removal by its provider and key.
			return Task.FromResult(SysUserManager.Common_RemoveExternalLogin(_sp, user, loginProvider, providerKey));
		}
	}
}
