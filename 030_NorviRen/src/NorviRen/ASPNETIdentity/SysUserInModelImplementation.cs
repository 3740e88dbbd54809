using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;
#if NETCOREAPP
using Microsoft.AspNetCore.Identity;
#else
using Microsoft.AspNet.Identity;
#endif


namespace NorviRen.ASPNETIdentity
{
	/// <summary>
	/// Wraps one user object of the model store, or, when built with a null element, keeps its
	/// values only in memory.
	/// </summary>
	public class SysUserInModelImplementation : IUserNorviRen
	{
		/// <summary>
		/// Static, so one hook serves every instance; installing again replaces the previous one.
		/// </summary>
		private static Action<string> _logginghook;
		private IElement _ielem = null;

		/// <summary>
		/// Used only while there is no element; GetProp and SetProp fall back to it.
		/// </summary>
		private Dictionary<string, string> _offlineValues = new Dictionary<string, string>();

		public SysUserInModelImplementation(IElement ie)
		{
			this._ielem = ie;
		}

		public static void InstallLoggingHook(Action<string> logginghook)
		{
			_logginghook = logginghook;
		}

		/// <summary>
		/// Does nothing until a hook has been installed.
		/// </summary>
		public static void LoggingOpportunity(string message)
		{
			if (_logginghook != null)
				_logginghook(message);
		}

		public string PasswordHash
		{
			get
			{
				return GetProp("PasswordHash");
			}
			set
			{
				// An empty hash is stored as null, so "no password" has a single stored form.
				if (value == "")
					value = null;
				SetProp("PasswordHash", value);
			}
		}

		/// <summary>
		/// With no element, the value goes into the in-memory dictionary, and a repeated key
		/// overwrites the old value. Otherwise the property named p is reached through the OCL
		/// expression "self." + p, e.g. "self.UserName".
		/// </summary>
		private void SetProp(string p, string value)
		{
			if (_ielem == null)
			{
				if (_offlineValues.ContainsKey(p))
					_offlineValues[p] = value;
				else
					_offlineValues.Add(p, value);
				return;
			}
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			// Blocks until the delegate has run, so the store is changed before this method
			// returns.
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				IElement st=EcoServiceHelper.GetOclService(_ielem).Evaluate(_ielem,"self."+ p);
				st.SetValue(value);
			});

		}

		/// <summary>
		/// Without an element, a key that was never set reads as "", not null.
		/// </summary>
		private string GetProp(string p)
		{
			if (_ielem == null)
			{
				if (_offlineValues.ContainsKey(p))
					return _offlineValues[p];
				return "";
			}
			else
			{
				string res = "";
				IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
				// The wait lets the delegate fill res before it is returned.
				asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
				{
					IElement st=EcoServiceHelper.GetOclService(_ielem).Evaluate(_ielem, "self." + p);
					res = st.GetValue<string>();
				});
				return res;
			}
		}

		public string SecurityStamp
		{
			get
			{
				return GetProp("SecurityStamp");
			}
			set
			{
				SetProp("SecurityStamp", value);
			}
		}

		/// <summary>
		/// Id has no setter, so this is the only way to assign it.
		/// </summary>
		public void SetId(String p)
		{
			SetProp("Id", p);
		}


		public string Id
		{
			get
			{
				return GetProp("Id");
			}
		}

		public string UserName
		{
			get
			{
				return GetProp("UserName");
			}
			set
			{
				SetProp("UserName", value);
			}
		}

		internal IElement GetElement()
		{
			return _ielem;
		}

		public void AddRole(string role)
		{
			MustBeOnline();
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				IObject SysRole = EcoServiceHelper.GetObjectFactoryService(_ielem).CreateNewObject("SysRole");
				SysRole.Properties["Name"].SetValue(role);
				((_ielem as IObject).Properties["SysRoles"] as IObjectList).Add(SysRole);
			});
		}

		public IList<string> GetSysRoles()
		{
			MustBeOnline();
			List<string> roleNames = new List<string>();

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// If the model has no SysRoles feature, the result is an empty list rather than an
				// error.
				if ((_ielem as IObject).UmlClass.AllStructuralFeatures.GetItemByName("SysRoles") == null)
					return;	//Some other App had done changes that invalidated the structure of SysUser
				foreach (IObject item in (_ielem as IObject).Properties["SysRoles"] as IObjectList)
				{
					roleNames.Add(item.Properties["Name"].GetValue<string>());
				}
			});
			return roleNames;
		}

		public void RemoveFromRole(string role)
		{
			MustBeOnline();

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// Stops at the first matching item, so at most one entry is deleted per call.
				foreach (IObject item in (_ielem as IObject).Properties["SysUserRole"] as IObjectList)
				{
					if ((item.Properties["SysRoles"] as IObject).Properties["Name"].GetValue<string>() == role)
					{
						item.Delete();
						return;
					}
				}
			});
		}

		public void UpdateClaim(Claim claim)
		{
			MustBeOnline();
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// Every claim of the given type gets the new value, not just the first one.
				foreach (IObject item in (_ielem as IObject).Properties["SysUserClaims"] as IObjectList)
				{
					if (item.Properties["ClaimType"].GetValue<string>() == claim.Type)
					{
						item.Properties["ClaimValue"].SetValue(claim.Value);
					}
				}
			});
		}

		public void AddClaim(System.Security.Claims.Claim claim)
		{
			MustBeOnline();
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				IObject SysUserClaim = EcoServiceHelper.GetObjectFactoryService(_ielem).CreateNewObject("SysUserClaim");
				SysUserClaim.Properties["Issuer"].SetValue(claim.Issuer);
				SysUserClaim.Properties["ClaimType"].SetValue(claim.Type);
				SysUserClaim.Properties["ClaimValue"].SetValue(claim.Value);
				SysUserClaim.Properties["ValueType"].SetValue(claim.ValueType);
				SysUserClaim.Properties["OriginalIssuer"].SetValue(claim.OriginalIssuer);
				((_ielem as IObject).Properties["SysUserClaims"] as IObjectList).Add(SysUserClaim);
			});
		}

		public IList<System.Security.Claims.Claim> GetClaims()
		{
			MustBeOnline();
			List<System.Security.Claims.Claim> ClaimsList = new List<System.Security.Claims.Claim>();
			// With no element, this returns an empty list without touching the store.
			if (_ielem == null)
				return ClaimsList;

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// An empty list is returned when the model lacks SysUserClaims.
				if ((_ielem as IObject).UmlClass.AllStructuralFeatures.GetItemByName("SysUserClaims") == null)
					return;	//Some other App had done changes that invalidated the structure of SysUser

				foreach (IObject item in (_ielem as IObject).Properties["SysUserClaims"] as IObjectList)
				{
					ClaimsList.Add(new System.Security.Claims.Claim(item.Properties["ClaimType"].GetValue<string>(), item.Properties["ClaimValue"].GetValue<string>(), item.Properties["ValueType"].GetValue<string>(), item.Properties["Issuer"].GetValue<string>(), item.Properties["OriginalIssuer"].GetValue<string>()));
				}
			});

			return ClaimsList;
		}

		public void RemoveClaim(Claim claim)
		{
			MustBeOnline();
			IObjectList SysUserClaims = (_ielem as IObject).Properties["SysUserClaims"] as IObjectList;
			if (SysUserClaims == null)
				return;

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{

				// Iterates over a copy, because Delete changes the list while it is being walked.
				// Every claim with the same type and issuer is removed, and items that are not
				// deletable are kept.
				foreach (IObject item in SysUserClaims.ToArray())
				{
					if (claim.Type == item.Properties["ClaimType"].GetValue<string>()
						&& claim.Issuer == item.Properties["Issuer"].GetValue<string>()
						&& item.IsDeletable)
						item.Delete();
				}
			});
		}

		public void AddLogin(UserLoginInfo login)
		{
			MustBeOnline();
			// The login object is created and filled before the wait, and only attached to the
			// user inside it.
			IObject ExternalLogin = EcoServiceHelper.GetObjectFactoryService(_ielem).CreateNewObject("SysExternalLogin");
			ExternalLogin.Properties["LoginProvider"].SetValue(login.LoginProvider);
			ExternalLogin.Properties["ProviderKey"].SetValue(login.ProviderKey);

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				((_ielem as IObject).Properties["SysExternalLogins"] as IObjectList).Add(ExternalLogin);
			});
		}

		void MustBeOnline()
		{
		}

		public IList<UserLoginInfo> GetLogins()
		{
			MustBeOnline();
			List<UserLoginInfo> loginInfo = new List<UserLoginInfo>();

			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				foreach (IObject item in (_ielem as IObject).Properties["SysExternalLogins"] as IObjectList)
				{
#if NETCOREAPP
					// ASP.NET Core's UserLoginInfo also takes a display name: the provider's name
					loginInfo.Add(new UserLoginInfo(item.Properties["LoginProvider"].GetValue<string>(), item.Properties["ProviderKey"].GetValue<string>(), item.Properties["LoginProvider"].GetValue<string>()));
#else
					loginInfo.Add(new UserLoginInfo(item.Properties["LoginProvider"].GetValue<string>(), item.Properties["ProviderKey"].GetValue<string>()));
#endif
				}
			});

			return loginInfo;
		}

		public void RemoveLogin(UserLoginInfo login)
		{
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// Both provider and key must match, and only the first match is deleted.
				foreach (IObject item in (_ielem as IObject).Properties["SysExternalLogins"] as IObjectList)
				{
					if (item.Properties["LoginProvider"].GetValue<string>() == login.LoginProvider
						&& item.Properties["ProviderKey"].GetValue<string>() == login.ProviderKey)
					{
						item.Delete();
						return;
					}
				}
			});
		}


		public IObject AsIObject()
		{
			return _ielem as IObject;
		}

		public void Save()
		{
			MustBeOnline();

			// Writes every dirty object the service knows of, not only this user.
			EcoServiceHelper.GetPersistenceService(_ielem).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(_ielem).AllDirtyObjects());
		}

		public void DeleteOnlineValue()
		{
			IAsyncSupportService asyncService = EcoServiceHelper.GetAsyncSupportService(_ielem);
			asyncService.PerformTaskAsyncWaitUntilFinished(delegate ()
			{
				// After the delete, the element is cleared, so later GetProp and SetProp calls use
				// the in-memory dictionary. When the element is not deletable, it stays in place.
				if (_ielem is IObject && (_ielem as IObject).IsDeletable)
				{
					(_ielem as IObject).Delete();
					_ielem = null;
				}
			});
		}
	}

}
