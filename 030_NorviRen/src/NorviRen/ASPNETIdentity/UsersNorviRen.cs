/*
 * Adapts model user objects to ASP.NET Identity's store interfaces. UserStoreNorviRen passes
 * creation, lookup and deletion to an IUserNorviRenManager along with the service provider it
 * holds. It handles roles, claims, password hash and security stamp through the IUserNorviRen
 * methods. Most store methods first reload the user by Id through FindByIdAsync and act on that
 * object, then call Save. A user that is not found gives a no-op or an empty default. All methods
 * run synchronously and return completed tasks.
 */
using Microsoft.AspNet.Identity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Eco.ObjectRepresentation;

namespace NorviRen.ASPNETIdentity
{
	/// <summary>
	/// Every call receives the service provider to work in, and lookups return null when nothing
	/// matches.
	/// </summary>
	public interface IUserNorviRenManager
	{
		IUserNorviRen CreateNew(IEcoServiceProvider sp);
		IUserNorviRen FindById(IEcoServiceProvider sp, string id);
		IUserNorviRen FindByName(IEcoServiceProvider sp, string name);
		IUserNorviRen FindLogin(IEcoServiceProvider sp, UserLoginInfo login);
		void Delete(IEcoServiceProvider sp, IUserNorviRen user);
	}

	/// <summary>
	/// Extends IUser with the storage operations the store relies on, including SetId so a new
	/// object's generated Id can be copied back and Save to persist.
	/// </summary>
	public interface IUserNorviRen : IUser
	{
		string PasswordHash { get; set; }
		string SecurityStamp { get; set; }
		void AddRole(string role);
		IList<string> GetSysRoles();
		void RemoveFromRole(string role);
		void AddClaim(Claim claim);
		void UpdateClaim(Claim claim);
		IList<Claim> GetClaims();
		void RemoveClaim(Claim claim);
		void AddLogin(UserLoginInfo login);
		IList<UserLoginInfo> GetLogins();
		void RemoveLogin(UserLoginInfo login);
		void SetId(string p);
		void Save();
		void DeleteOnlineValue();
		IObject AsIObject();
	}

	/// <summary>
	/// The class and IUserNorviRen constraint lets manager results be cast with "as", so a found
	/// object that is not a SysUserInModel comes back as null.
	/// </summary>
	public class UserStoreNorviRen<SysUserInModel> : IUserStore<SysUserInModel>, IDisposable
		  , IUserPasswordStore<SysUserInModel>
		  , IUserRoleStore<SysUserInModel>
		  , IUserClaimStore<SysUserInModel>
  , IUserLoginStore<SysUserInModel>
  , IUserSecurityStampStore<SysUserInModel>
		where SysUserInModel : class
	  , IUserNorviRen
	{
		/// <summary>
		/// Both references are kept for the store's lifetime; Dispose clears _sp, so later calls
		/// pass null to the manager.
		/// </summary>
		public UserStoreNorviRen(IEcoServiceProvider sp, IUserNorviRenManager manager)
		{
			this._sp = sp;
			this._userManager = manager;
		}

		IEcoServiceProvider _sp;
		IUserNorviRenManager _userManager;

		#region IUserStore<SysUserInModel, string>


		/// <summary>
		/// Copying the generated Id back first means later FindByIdAsync(user.Id) calls reach this
		/// new object; name, hash and stamp are then copied onto it and saved.
		/// </summary>
		Task IUserStore<SysUserInModel, string>.CreateAsync(SysUserInModel user)
		{
			var eu = _userManager.CreateNew(_sp);
			user.SetId(eu.Id);
			eu.UserName = user.UserName;
			eu.PasswordHash = user.PasswordHash;
			eu.SecurityStamp = user.SecurityStamp;
			eu.Save();
			return Task.FromResult<Object>(null);
		}

		Task IUserStore<SysUserInModel, string>.DeleteAsync(SysUserInModel user)
		{
			// Save on the same user persists the deletion the manager made.
			_userManager.Delete(_sp, user);
			user.Save();
			return Task.FromResult<Object>(null);
		}

		Task<SysUserInModel> IUserStore<SysUserInModel, string>.FindByIdAsync(string userId)
		{
			var u = _userManager.FindById(_sp, userId);
			return Task.FromResult(u as SysUserInModel);
		}

		Task<SysUserInModel> IUserStore<SysUserInModel, string>.FindByNameAsync(string userName)
		{
			var u = _userManager.FindByName(_sp, userName);
			return Task.FromResult(u as SysUserInModel);
		}

		Task IUserStore<SysUserInModel, string>.UpdateAsync(SysUserInModel user)
		{
			// Result does not block because FindByIdAsync returns an already completed task; only
			// UserName is copied onto the reloaded object.
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				eu.UserName = user.UserName;
				eu.Save();
			}
			return Task.FromResult<Object>(null);
		}
		#endregion

		#region IDisposable
		void IDisposable.Dispose()
		{
			this._sp = null;
		}
		#endregion

		#region IUserPasswordStore<SysUserInModel,string>
		Task<string> IUserPasswordStore<SysUserInModel, string>.GetPasswordHashAsync(SysUserInModel user)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				return Task.FromResult<string>(eu.PasswordHash);
			}
			// A missing user gives an empty string, not null.
			return Task.FromResult<string>("");
		}

		Task<bool> IUserPasswordStore<SysUserInModel, string>.HasPasswordAsync(SysUserInModel user)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				// A user has a password only when the stored hash is neither null nor empty.
				return Task.FromResult<bool>(!string.IsNullOrEmpty(eu.PasswordHash));
			}
			return Task.FromResult<bool>(false);
		}

		Task IUserPasswordStore<SysUserInModel, string>.SetPasswordHashAsync(SysUserInModel user, string passwordHash)
		{
			//Note, this function does not set the user obj -> need to call UpdateAsync afterwards
			user.PasswordHash = passwordHash;
			return Task.FromResult<Object>(null);
		}
		#endregion


		#region IUserRoleStore
		Task IUserRoleStore<SysUserInModel, string>.AddToRoleAsync(SysUserInModel user, string role)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				eu.AddRole(role);
				eu.Save();
			}
			return Task.FromResult<Object>(null);
		}

		Task<IList<string>> IUserRoleStore<SysUserInModel, string>.GetRolesAsync(SysUserInModel user)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
				return Task.FromResult(eu.GetSysRoles());
			else
				return Task.FromResult((IList<string>)new List<string>());
		}

		Task<bool> IUserRoleStore<SysUserInModel, string>.IsInRoleAsync(SysUserInModel user, string role)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
				return Task.FromResult(eu.GetSysRoles().Where(x => x == role).Select(x => x).ToList().Count > 0);
			return Task.FromResult<bool>(false);
		}

		Task IUserRoleStore<SysUserInModel, string>.RemoveFromRoleAsync(SysUserInModel user, string role)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				eu.RemoveFromRole(role);
				eu.Save();
			}
			return Task.FromResult<Object>(null);
		}
		#endregion

		#region IUserClaimStore<SysUser, string>
		Task IUserClaimStore<SysUserInModel, string>.AddClaimAsync(SysUserInModel user, Claim claim)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				eu.AddClaim(claim);
				eu.Save();
			}

			return Task.FromResult<Object>(null);
		}

		Task<IList<Claim>> IUserClaimStore<SysUserInModel, string>.GetClaimsAsync(SysUserInModel user)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				return Task.FromResult(eu.GetClaims());
			}
			return Task.FromResult((IList<Claim>)new List<Claim>());
		}

		Task IUserClaimStore<SysUserInModel, string>.RemoveClaimAsync(SysUserInModel user, Claim claim)
		{
			var eu = ((IUserStore<SysUserInModel, string>)this).FindByIdAsync(user.Id).Result;
			if (eu != null)
			{
				eu.RemoveClaim(claim);
				eu.Save();
			}
			return Task.FromResult<Object>(null);
		}
		#endregion

		#region IUserLoginStore<SysUser, string>

		Task IUserLoginStore<SysUserInModel, string>.AddLoginAsync(SysUserInModel user, UserLoginInfo login)
		{
			// Login methods work on the passed user directly and do not reload it by Id.
			user.AddLogin(login);
			user.Save();
			return Task.FromResult<Object>(null);
		}

		Task<SysUserInModel> IUserLoginStore<SysUserInModel, string>.FindAsync(UserLoginInfo login)
		{
			// Returns null when the manager finds no user for the login or the found object is not
			// a SysUserInModel.
			var u = _userManager.FindLogin(_sp, login);
			return Task.FromResult(u as SysUserInModel);
		}

		Task<IList<UserLoginInfo>> IUserLoginStore<SysUserInModel, string>.GetLoginsAsync(SysUserInModel user)
		{
			return Task.FromResult(user.GetLogins());
		}

		Task IUserLoginStore<SysUserInModel, string>.RemoveLoginAsync(SysUserInModel user, UserLoginInfo login)
		{
			user.RemoveLogin(login);
			return Task.FromResult<Object>(null);
		}
		#endregion

		#region

		Task<string> IUserSecurityStampStore<SysUserInModel, string>.GetSecurityStampAsync(SysUserInModel user)
		{
			// Both a null user and a null stamp give "".
			return Task.FromResult(user == null ? "" : (user.SecurityStamp == null ? "" : user.SecurityStamp));
		}

		Task IUserSecurityStampStore<SysUserInModel, string>.SetSecurityStampAsync(SysUserInModel user, string stamp)
		{
			// Sets the stamp on the passed object only, without calling Save.
			user.SecurityStamp = stamp;
			return Task.FromResult<Object>(null);
		}
		#endregion
	}
}
