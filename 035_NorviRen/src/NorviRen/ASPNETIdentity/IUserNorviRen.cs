/*
 * Describes a user that adds roles, claims, external logins, a password hash and a security stamp
 * to the string-keyed user, and can save itself and expose its Eco object.
 */
using System.Collections.Generic;
using System.Security.Claims;
using Eco.ObjectRepresentation;
using Microsoft.AspNetCore.Identity;

namespace NorviRen.ASPNETIdentity
{
	public interface IUserNorviRen : IUser, IUser<string>
	{
		void AddRole(string role);
		IList<string> GetSysRoles();

		void AddClaim(Claim claim);
		void UpdateClaim(Claim claim);

		IList<Claim> GetClaims();
		void RemoveClaim(Claim claim);

		void RemoveFromRole(string role);

		void AddLogin(UserLoginInfo login);

		IList<UserLoginInfo> GetLogins();
		void RemoveLogin(UserLoginInfo login);

		string PasswordHash { get; set; }

		string SecurityStamp { get; set; }

		/// <summary>
		/// SysUserAdaptorStore.CreateAsync passes the adaptor's Email here, so a new user's id is
		/// its email.
		/// </summary>
		void SetId(string p);

		void Save();

		void DeleteOnlineValue();

		IObject AsIObject();
	}
}
