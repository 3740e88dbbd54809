/*
 * Implements an ASP.NET WebMatrix membership provider that keeps users, passwords, confirmation
 * and reset tokens, and social logins as ASP_User and SocialLoginUser objects in an ECO object
 * space. The space comes either from InjectEcoSpaceFromOutSide or from the EcoProviderSupport
 * built in Initialize, so one of those must run before any other member is used. Lookups use LINQ
 * PSQuery or OCL expressions whose values are bound as named variables. Every write ends in either
 * Save, which persists all dirty objects in the space, or UpdateUser, which persists one user.
 * Passwords pass through EncodePassword, CheckPassword and UnEncodePassword according to the
 * configured format, and failed attempts feed a windowed lockout counter.
 */
using Eco.ObjectRepresentation;
using WebMatrix.WebData;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using Eco.Services;
using Eco.Handles;
using Eco.Linq;
using System.Diagnostics.Contracts;
using System.IO;
using System.Xml;
using System.Linq.Expressions;

namespace Eco.Web.AspProviders
	{
	/// <summary>
	/// Sealed provider whose state is the configuration read in Initialize plus an optional
	/// injected EcoSpace.
	/// </summary>
	public sealed class EcoMembershipProvider : ExtendedMembershipProvider
		{
		/// <summary>
		/// Created in Initialize from the provider config. It supplies the EcoSpace,
		/// ApplicationName and the log-or-throw policy, so it stays null until Initialize has run.
		/// </summary>
		private EcoProviderSupport ecoProviderSupport;

		/// <summary>
		/// Seconds that must pass since a user's LastActivityDate before GetUser(string, bool)
		/// writes a new one. This keeps activity writes to at most one per minute for each active
		/// user on that path.
		/// </summary>
		private static int LastUserActivityThreshold = 60;

		/// <summary>
		/// Hex key for the HMACSHA1 password hash, shared by every instance in the process. When it
		/// is empty, EncodePassword falls back to the machineKey section, and Initialize may fill
		/// it from web.config under partial trust.
		/// </summary>
		public static string PasswordHashKeyAsHexString = "";

		/// <summary>
		/// When set, the EcoSpace property uses it instead of the space held by ecoProviderSupport.
		/// </summary>
		private Eco.Handles.EcoSpace _injectedES;

		/// <summary>
		/// Assigned only by Initialize under full trust when no static hash key is set.
		/// EncodePassword then uses its ValidationKey as the hash key.
		/// </summary>
		System.Web.Configuration.MachineKeySection machineKey;

		const string EcoMembershipProviderName = "EcoMembershipProvider";

		const string Desc_MembershipProvider = "ECO Membership provider";
		/// <summary>
		/// Accepted passwordFormat config values. The switch in Initialize matches them exactly, so
		/// any other spelling or casing raises a ProviderException.
		/// </summary>
		const string Value_Hashed = "Hashed";
		const string Value_Encrypted = "Encrypted";
		const string Value_Clear = "Clear";

		/// <summary>
		/// These settings are filled by Initialize from config. The defaults are 5 attempts, a 10
		/// minute window, 1 non-alphanumeric character, length 7, an empty regex, reset and
		/// retrieval enabled, no question and answer, unique email and case-sensitive names.
		/// </summary>
		private bool pEnablePasswordReset; //Required by MembershipProvider
		private bool pEnablePasswordRetrieval; //Required by MembershipProvider
		private bool pRequiresQuestionAndAnswer; //Required by MembershipProvider
		private bool pRequiresUniqueEmail; //Required by MembershipProvider
		private int pMaxInvalidPasswordAttempts; //Required by MembershipProvider
		private int pPasswordAttemptWindow; //Required by MembershipProvider
		private bool pUserNameCaseSensitive;
		private MembershipPasswordFormat pPasswordFormat; //Required by MembershipProvider
		private int pMinRequiredNonAlphanumericCharacters; //Required by MembershipProvider
		private int pMinRequiredPasswordLength; //Required by MembershipProvider
		private string pPasswordStrengthRegularExpression; //Required by MembershipProvider

		/// <summary>
		/// Confirms the first user whose TokenAccountConfirmation equals the token. An already
		/// confirmed user returns true without a write, and an unmatched token returns false. Save
		/// persists every dirty object in the space, not only this user.
		/// </summary>
		public override bool ConfirmAccount(string accountConfirmationToken)
			{
			foreach (var u in EcoSpace.PSQuery<ASP_User>().Where(x => x.TokenAccountConfirmation == accountConfirmationToken).Select(x => x))
				{
				if (u.TokenConfirmed != null && u.TokenConfirmed.Value)
					return true;
				u.TokenConfirmed = true;
				Save();
				return true;
				}
			return false;
			}

		/// <summary>
		/// Works like the token-only overload, but the match also requires the user's Name to equal
		/// userName, so a valid token given with another name returns false.
		/// </summary>
		public override bool ConfirmAccount(string userName, string accountConfirmationToken)
			{
			foreach (var u in EcoSpace.PSQuery<ASP_User>().Where(x => x.TokenAccountConfirmation == accountConfirmationToken && x.Name == userName).Select(x => x))
				{
				if (u.TokenConfirmed != null && u.TokenConfirmed.Value)
					return true;
				u.TokenConfirmed = true;
				Save();
				return true;
				}
			return false;
			}

		/// <summary>
		/// Adds a password and a confirmation token to a user that already exists, and throws when
		/// the name is unknown. Each call produces and returns a new GUID token, replacing any
		/// earlier one. CreateUserAndAccount relies on this after creating the bare user.
		/// </summary>
		public override string CreateAccount(string userName, string password, bool requireConfirmationToken)
			{
			var u = this.GetUser(userName);
			if (u == null)
				throw new MembershipCreateUserException("User name not found, cannot create account");
			u.Password = EncodePassword(password);
			u.TokenAccountConfirmation = System.Guid.NewGuid().ToString();
			Save();
			return u.TokenAccountConfirmation;
			}

		/// <summary>
		/// Reuses the first SocialLoginUser that matches provider and providerUserId, or creates
		/// one. It links the login to the local user only when userName resolves, so an unknown
		/// name leaves any existing link unchanged.
		/// </summary>
		public override void CreateOrUpdateOAuthAccount(string provider, string providerUserId, string userName)
			{
			var u = this.GetUser(userName);
			var mu = AllThatMatchSocialLogin(provider, providerUserId);
			SocialLoginUser s;
			if (mu.Length == 0)
				s = new SocialLoginUser(this.EcoSpace);
			else
				s = mu[0];
			s.Provider = provider;
			s.ProviderUserId = providerUserId;
			if (u != null) s.LocalUser = u;
			Save();
			}

		/// <summary>
		/// Returns every SocialLoginUser with both matching values. Callers read only the first
		/// element and treat an empty array as no match.
		/// </summary>
		SocialLoginUser[] AllThatMatchSocialLogin(string provider, string providerUserId)
			{
			var res = EcoSpace.PSQuery<SocialLoginUser>().Where(x => x.ProviderUserId == providerUserId && x.Provider == provider).Select(x => x).ToArray();
			return res;
			}

		/// <summary>
		/// Writes all dirty objects in the EcoSpace in one call, so any pending change made
		/// elsewhere in the same space is saved as well.
		/// </summary>
		void Save()
			{
			EcoSpace.GetPersistenceService().UpdateDatabaseWithList(EcoSpace.GetDirtyListService().AllDirtyObjects());
			}

		/// <summary>
		/// Fails if the name already exists. Otherwise it creates and saves an approved, unlocked
		/// user with only its name and application set. It then hands over to CreateAccount, which
		/// finds that user by name and sets the password and token.
		/// </summary>
		public override string CreateUserAndAccount(string userName, string password, bool requireConfirmation, IDictionary<string, object> values)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				throw new MembershipCreateUserException("User name not available");
				}
			u = new ASP_User(this.EcoSpace);
			u.ApplicationName = this.ApplicationName;
			u.IsApproved = true;
			u.CreationDate = DateTime.Now;
			u.IsLockedOut = false;
			u.Name = userName;
			Save();
			return CreateAccount(userName, password, requireConfirmation);
			}

		/// <summary>
		/// Deletes the user's object and saves, returning false when the name is unknown. This
		/// method does not delete linked SocialLoginUser objects itself.
		/// </summary>
		public override bool DeleteAccount(string userName)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				u.AsIObject().Delete();
				Save();
				return true;
				}
			return false;
			}

		/// <summary>
		/// Deletes only the first matching social login; when nothing matches, the call does
		/// nothing.
		/// </summary>
		public override void DeleteOAuthAccount(string provider, string providerUserId)
			{
			var mu = this.AllThatMatchSocialLogin(provider, providerUserId);
			if (mu.Length > 0)
				{
				mu[0].AsIObject().Delete();
				Save();
				}
			}

		/// <summary>
		/// Replaces any previous reset token with a fresh GUID and returns it. An unknown user
		/// yields an empty string.
		/// </summary>
		public override string GeneratePasswordResetToken(string userName, int tokenExpirationInMinutesFromNow)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				u.TokenPasswordReset = System.Guid.NewGuid().ToString();
				Save();
				return u.TokenPasswordReset;
				}
			return "";
			}

		/// <summary>
		/// Builds one OAuthAccountData for each linked social login. An unknown user gives an empty
		/// list rather than null.
		/// </summary>
		public override ICollection<OAuthAccountData> GetAccountsForUser(string userName)
			{
			var u = GetUser(userName);
			var res = new List<OAuthAccountData>();
			if (u != null)
				{
				foreach (var su in u.SocialLoginUsers)
					{
					var oa = new OAuthAccountData(su.Provider, su.ProviderUserId);
					res.Add(oa);
					}
				}
			return res;
			}

		/// <summary>
		/// Returns DateTime.MinValue for an unknown user, as the two date getters that follow also
		/// do.
		/// </summary>
		public override System.DateTime GetCreateDate(string userName)
			{
			var u = this.GetUser(userName);
			if(u != null)
				{
				return u.CreationDate;
				}
			return DateTime.MinValue;
			}

		/// <summary>
		/// Reports the user's LastLockedOutDate. UpdateFailureCount sets that date on lockout, and
		/// CreateUser seeds it with the creation time.
		/// </summary>
		public override System.DateTime GetLastPasswordFailureDate(string userName)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				return u.LastLockedOutDate;
				}
			return DateTime.MinValue;
			}

		public override System.DateTime GetPasswordChangedDate(string userName)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				return u.LastPasswordChangedDate;
				}
			return DateTime.MinValue;
			}

		/// <summary>
		/// Returns 0 for an unknown user. UpdateFailureCount resets the count to 1 when a failure
		/// falls outside the attempt window, so the value covers the current window rather than all
		/// failures.
		/// </summary>
		public override int GetPasswordFailuresSinceLastSuccess(string userName)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				return u.FailedPasswordAttemptCount;
				}
			return 0;
			}

		/// <summary>
		/// Returns -1 for a null or empty token and when no user holds the token; otherwise returns
		/// the numeric id from GetIdFromUser.
		/// </summary>
		public override int GetUserIdFromPasswordResetToken(string token)
			{
			if (string.IsNullOrEmpty(token))
				return -1;
			var l = this.EcoSpace.PSQuery<ASP_User>().Where(x => x.TokenPasswordReset == token).Select(x => x).ToArray();
			if (l.Length > 0)
				{
				return GetIdFromUser(l[0]);
				}
			return -1;
			}

		/// <summary>
		/// Derives an int from the ECO external id by taking the text after the first '!'. An id
		/// string of "X!42" gives 42, and a non-numeric part gives -1. An id with no '!' makes
		/// Split return one element, so the [1] index throws.
		/// </summary>
		private int GetIdFromUser(ASP_User user)
			{
			var s = EcoSpace.GetEcoService<IExternalIdService>().IdForObject(user);
			int res;
			if (int.TryParse(s.Split('!')[1], out res))
				return res;
			return -1;
			}

		/// <summary>
		/// Scans every ASP_User instance, with no ApplicationName filter, computing each external
		/// id until one matches. The cost grows with the number of users, and an id with no match
		/// returns an empty string.
		/// </summary>
		public override string GetUserNameFromId(int userId)
			{
			foreach (var a in EcoSpace.GetEcoService<IExtentService>().AllInstances<ASP_User>())
				{
				if (GetIdFromUser(a) == userId)
					return a.Name;
				}
			return "";
			}

		/// <summary>
		/// Returns -1 when no social login matches or when the match has no linked local user.
		/// </summary>
		public override int GetUserIdFromOAuth(string provider, string providerUserId)
			{
			var m = this.AllThatMatchSocialLogin(provider, providerUserId);
			if (m.Length > 0 && m[0].LocalUser != null)
				{
				return GetIdFromUser(m[0].LocalUser);
				}
			return -1;
			}

		/// <summary>
		/// True only when TokenConfirmed is set and true. An unknown user or a null flag counts as
		/// unconfirmed.
		/// </summary>
		public override bool IsConfirmed(string userName)
			{
			var u = this.GetUser(userName);
			if (u != null)
				{
				if (u.TokenConfirmed != null)
					return u.TokenConfirmed.Value;
				}
			return false;
			}

		/// <summary>
		/// Sets the encoded new password on the first user holding the token and then clears the
		/// token, so each reset token works once. A null or empty token returns false.
		/// </summary>
		public override bool ResetPasswordWithToken(string token, string newPassword)
			{
			if (string.IsNullOrEmpty(token))
				return false;
			var l = this.EcoSpace.PSQuery<ASP_User>().Where(x => x.TokenPasswordReset == token).Select(x => x).ToArray();
			if (l.Length > 0)
				{
				l[0].Password = EncodePassword(newPassword);
				l[0].TokenPasswordReset = null;
				Save();
				return true;
				}
			return false;
			}

		/// <summary>
		/// A user counts as local when GetUserNameFromId finds a non-empty name for the id.
		/// </summary>
		public override bool HasLocalAccount(int userId)
			{
			var name = this.GetUserNameFromId(userId);
			return !string.IsNullOrEmpty(name);
			}

		/// <summary>
		/// Use InjectEcoSpaceFromOutSide BEFORE you use ANY other method on this class - else not set in stone...
		/// </summary>
		public void InjectEcoSpaceFromOutSide(EcoSpace es)
			{
			// Forces the Hashed format because Initialize, which normally sets it, may never run
			// for an injected provider. Without Initialize, machineKey stays null, so
			// EncodePassword then needs PasswordHashKeyAsHexString.
			this._injectedES = es;
			this.pPasswordFormat = MembershipPasswordFormat.Hashed;
			}

		/// <summary>
		/// Returns the injected space if there is one. Otherwise it dereferences
		/// ecoProviderSupport, which throws NullReferenceException when neither injection nor
		/// Initialize has happened.
		/// </summary>
		private EcoSpace EcoSpace
			{
			get
				{
				if (_injectedES != null)
					return _injectedES;
				return ecoProviderSupport.EcoSpace;
				}
			}

		/// <summary>
		/// Persists only this user's object, unlike Save, and returns true whenever the call
		/// completes. Failures surface as exceptions from the persistence service.
		/// </summary>
		public bool UpdateUser(ASP_User u)
			{
			u.GetPersistenceService().UpdateDatabaseWithList(new IEcoObject[] { u });
			return true;
			}

		#region MembershipProvider Impl.

		public EcoMembershipProvider()
			{
			}

		/// <summary>
		/// These services are fetched lazily and cached per instance, so they belong to whichever
		/// EcoSpace was current at first use. A service the space does not provide throws
		/// ArgumentNullException.
		/// </summary>
		IOclPsService oclPs = null;
		IOclService ocl = null;
		IVariableFactoryService vfs = null;

		IOclPsService OclPs
			{
			get
				{
				if (oclPs == null)
					oclPs = EcoSpace.GetEcoService<IOclPsService>();
				if (oclPs == null)
					throw new ArgumentNullException("oclPs");
				return oclPs;
				}
			}

		IOclService Ocl
			{
			get
				{
				if (ocl == null)
					ocl = EcoSpace.GetEcoService<IOclService>();
				if (ocl == null)
					throw new ArgumentNullException("ocl");
				return ocl;
				}
			}

		IVariableFactoryService VariableFactory
			{
			get
				{
				if (vfs == null)
					vfs = EcoSpace.GetEcoService<IVariableFactoryService>();
				if (vfs == null)
					throw new ArgumentNullException("vfs");
				return vfs;
				}
			}

		IObjectList RetrieveObjects(string expression, IModifiableVariableList variables)
			{
			return RetrieveObjects(expression, variables, -1); // -1 = all objects
			}

		/// <summary>
		/// Runs an OCL expression with bound variables against the current EcoSpace through the
		/// shared ASP_User helper.
		/// </summary>
		IObjectList RetrieveObjects(string expression, IModifiableVariableList variables, int maxAnswers)
			{
			return ASP_User.RetrieveObjectsSharedWithCore(this.EcoSpace, expression, variables, maxAnswers);
			}


		/// <summary>
		/// Maps the user of the current request, as reported by Membership.GetUser, to its
		/// ASP_User. Returns null when nobody is signed in.
		/// </summary>
		public ASP_User GetUser()
			{
			MembershipUser currentUser = Membership.GetUser();
			if (currentUser == null)
				return null;
			else
				return GetUser(currentUser.UserName);
			}


		/// <summary>
		/// Looks the user up by name within ApplicationName and returns null for unknown names, a
		/// case the callers in this class check.
		/// </summary>
		public ASP_User GetUser(string username)
			{
			return ASP_User.GetUserSharedWithCore(this.EcoSpace, username, this.ApplicationName);
			}

		/// <summary>
		/// Reads config in a fixed order: base initialization, then EcoProviderSupport, then the
		/// numeric and boolean settings, then the password format, then the hash key source.
		/// Convert throws FormatException on values that are not numbers or booleans.
		/// </summary>
		public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
			{
			if (config == null)
				throw new ArgumentNullException("config");

			if (string.IsNullOrEmpty(name))
				name = EcoMembershipProviderName;

			// A blank description is replaced before base.Initialize so that the base class stores
			// the default text.
			if (string.IsNullOrEmpty(config["description"]))
				{
				config.Remove("description");
				config.Add("description", Desc_MembershipProvider);
				}

			// Initialize the abstract base class.
			base.Initialize(name, config);

			// Created after base.Initialize, so ApplicationName returns "/" until this point.
			this.ecoProviderSupport = new EcoProviderSupport(config, name);

			pMaxInvalidPasswordAttempts = Convert.ToInt32(EcoProviderSupport.GetConfigValue(config["maxInvalidPasswordAttempts"], "5"));
			pPasswordAttemptWindow = Convert.ToInt32(EcoProviderSupport.GetConfigValue(config["passwordAttemptWindow"], "10"));
			pMinRequiredNonAlphanumericCharacters = Convert.ToInt32(EcoProviderSupport.GetConfigValue(config["minRequiredNonAlphanumericCharacters"], "1"));
			pMinRequiredPasswordLength = Convert.ToInt32(EcoProviderSupport.GetConfigValue(config["minRequiredPasswordLength"], "7"));
			pPasswordStrengthRegularExpression = Convert.ToString(EcoProviderSupport.GetConfigValue(config["passwordStrengthRegularExpression"], string.Empty));
			pEnablePasswordReset = Convert.ToBoolean(EcoProviderSupport.GetConfigValue(config["enablePasswordReset"], "true"));
			pEnablePasswordRetrieval = Convert.ToBoolean(EcoProviderSupport.GetConfigValue(config["enablePasswordRetrieval"], "true"));
			pRequiresQuestionAndAnswer = Convert.ToBoolean(EcoProviderSupport.GetConfigValue(config["requiresQuestionAndAnswer"], "false"));
			pRequiresUniqueEmail = Convert.ToBoolean(EcoProviderSupport.GetConfigValue(config["requiresUniqueEmail"], "true"));
			pUserNameCaseSensitive = Convert.ToBoolean(EcoProviderSupport.GetConfigValue(config["userNameCaseSensitive"], "true"));

			// An absent or empty passwordFormat means Hashed.
			string temp_format = config["passwordFormat"];
			if (string.IsNullOrEmpty(temp_format))
				temp_format = Value_Hashed;

			switch (temp_format)
				{
				case Value_Hashed:
					pPasswordFormat = MembershipPasswordFormat.Hashed;
					break;
				case Value_Encrypted:
					pPasswordFormat = MembershipPasswordFormat.Encrypted;
					break;
				case Value_Clear:
					pPasswordFormat = MembershipPasswordFormat.Clear;
					break;
				default:
					throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.PasswordFormatNotSupported);
				}

			// The hash key source is chosen only when no static key is set yet. Outside ASP.NET
			// nothing is loaded here, and EncodePassword then depends on the static key.
			if (string.IsNullOrEmpty(PasswordHashKeyAsHexString))
				{
				if (IsHostedInAspnet)
					{
					// Under full trust the machineKey section can be read through the
					// configuration API.
					if (Web.Providers.TrustLevelUtility.TrustLevel == AspNetHostingPermissionLevel.Unrestricted)
						{
						machineKey = (MachineKeySection)WebConfigurationManager.GetSection("system.web/machineKey");
						}
					else
						{
						//Theory: when running on a Shared Hosting or Medium Trust context for asp.net then
						//there might be a problem to read the configuration file with Membership.DefaultProvider - it fails somehow... also additional config, e.g. EcoProviderConnectionString is not available
						//so we read parts of the web.config manually and grabb the PasswordHashKeyAsHexString configuration path - if given
						var x = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
						// The static key is taken only when exactly one machineKey element exists
						// and it has a validationKey attribute. A missing config file throws
						// instead.
						if (!string.IsNullOrEmpty(x) && File.Exists(x))
							{
							var xmlDocument = new XmlDocument();
							xmlDocument.Load(x);
							var nd = xmlDocument.DocumentElement;
							var nn = nd.SelectNodes("/configuration/system.web/machineKey");
							if (nn != null && nn.Count == 1)
								{
								var n = nn.Item(0);
								var n2 = n.Attributes["validationKey"];
								if (n2 != null) PasswordHashKeyAsHexString = n2.Value;
								}
							}
						else
							{
							throw new ArgumentNullException("PasswordHashKeyAsHexString");
							}
						}
					}
				}
			else
				{
				// With a static key already set, the machineKey section is not consulted, so
				// EncodePassword hashes with the static key.
				machineKey = null;
				}
			}

		public override string ApplicationName
			{
			//Application name property inherited from ExtendedMembershipProvider, used for returning list all users etc (some read methods)
			//Web Matrix specified that both applications need to share the same DB to Build a giant Web Site, and I am fairly sure that they foresee that custom applications now want to 
			//share users and accounts - so this Application Name should not refer to a certain Application but rather a whole Web Pages installation.
			//The thought being that you can host several installations in the same virtual directory name (for completeness, virutal directory is also called ApplicationName,
			//i.e. set in TFS build or visual studio) by setting Application Name property of the Provider to the site name, e.g."MySite1"
			get
				{
				// Before Initialize there is no support object, so the root "/" is returned. The
				// setter needs Initialize to have run, or it throws.
				if (ecoProviderSupport != null)
					{
					return ecoProviderSupport.ApplicationName;
					}
				else
					{
					return "/";
					}
				}
			set
				{
				this.ecoProviderSupport.ApplicationName = value;
				}
			}

		public override bool EnablePasswordReset
			{
			get
				{
				return pEnablePasswordReset;
				}
			}

		public override bool EnablePasswordRetrieval
			{
			get
				{
				return pEnablePasswordRetrieval;
				}
			}

		public override bool RequiresQuestionAndAnswer
			{
			get
				{
				return pRequiresQuestionAndAnswer;
				}
			}

		public override bool RequiresUniqueEmail
			{
			get
				{
				return pRequiresUniqueEmail;
				}
			}

		public override int MaxInvalidPasswordAttempts
			{
			get
				{
				return pMaxInvalidPasswordAttempts;
				}
			}

		public override int PasswordAttemptWindow
			{
			get
				{
				return pPasswordAttemptWindow;
				}
			}

		public override MembershipPasswordFormat PasswordFormat
			{
			get
				{
				return pPasswordFormat;
				}
			}

		public override int MinRequiredNonAlphanumericCharacters
			{
			get
				{
				return pMinRequiredNonAlphanumericCharacters;
				}
			}

		public override int MinRequiredPasswordLength
			{
			get
				{
				return pMinRequiredPasswordLength;
				}
			}

		public override string PasswordStrengthRegularExpression
			{
			get
				{
				return pPasswordStrengthRegularExpression;
				}
			}

		/// <summary>
		/// Treats a present ".appDomain" AppDomain data entry as the sign of ASP.NET hosting.
		/// </summary>
		bool IsHostedInAspnet
			{
			get
				{
				return AppDomain.CurrentDomain.GetData(".appDomain") != null;
				}
			}

		/// <summary>
		/// Checks the old password through ValidateUser, which also updates failure counts and the
		/// last login date. It then raises ValidatingPassword so handlers can veto the new
		/// password. Only after both pass is the user persisted with the encoded password and a UTC
		/// change date.
		/// </summary>
		public override bool ChangePassword(string username, string oldPwd, string newPwd)
			{
			if (!ValidateUser(username, oldPwd))
				return false;
			ValidatePasswordEventArgs args = new ValidatePasswordEventArgs(username, newPwd, true);
			this.OnValidatingPassword(args);
			if (args.Cancel)
				{
				// A handler's own exception is rethrown as is; otherwise a generic
				// MembershipPasswordException is thrown.
				if (args.FailureInformation != null)
					throw args.FailureInformation;
				else
					throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.NewPasswordValidationFailure);
				}
			ASP_User u = GetUser(username);
			u.Password = EncodePassword(newPwd);
			u.LastPasswordChangedDate = DateTime.UtcNow;
			return UpdateUser(u);
			}

		/// <summary>
		/// Requires the current password. The new answer is stored unencoded, and
		/// CheckPasswordAnswer later compares it case-insensitively.
		/// </summary>
		public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPwdQuestion, string newPwdAnswer)
			{
			if (!ValidateUser(username, password))
				return false;
			ASP_User u = GetUser(username);
			u.PasswordQuestion = newPwdQuestion;
			u.PasswordAnswer = newPwdAnswer;
			return UpdateUser(u);
			}

		/// <summary>
		/// Checks run in order: password validation, unique email when required, duplicate name,
		/// then the registration hook, each returning null with its own status. Every date field on
		/// the new user is seeded from one UTC creation time and all counters start at zero, so the
		/// attempt window math begins at creation.
		/// </summary>
		public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
			{
			ValidatePasswordEventArgs args = new ValidatePasswordEventArgs(username, password, true);
			this.OnValidatingPassword(args);
			if (args.Cancel)
				{
				status = MembershipCreateStatus.InvalidPassword;
				return null;
				}

			// GetUserNameByEmail returns null when nothing matches, so a non-empty name means the
			// email is already taken.
			if (RequiresUniqueEmail && !string.IsNullOrEmpty(GetUserNameByEmail(email)))
				{
				status = MembershipCreateStatus.DuplicateEmail;
				return null;
				}

			MembershipUser u = GetUser(username, false);
			if (u != null)
				{
				status = MembershipCreateStatus.DuplicateUserName;
				return null;
				}

			if (!CheckIfWeAreAllowedToRegisterNewUsers())
				{
				status = MembershipCreateStatus.UserRejected;
				return null;
				}
			ASP_User user = new ASP_User(this.EcoSpace);

			user.CreationDate = DateTime.UtcNow;
			user.Name = username;
			user.ApplicationName = this.ApplicationName;
			user.Password = EncodePassword(password);
			user.Email = email;
			if (passwordQuestion != null)
				user.PasswordQuestion = passwordQuestion;
			if (passwordAnswer != null)
				user.PasswordAnswer = passwordAnswer;
			user.IsApproved = isApproved;
			user.LastPasswordChangedDate = user.CreationDate;
			user.LastActivityDate = user.CreationDate;
			user.LastLoginDate = user.CreationDate;
			user.IsLockedOut = false;
			user.LastLockedOutDate = user.CreationDate;
			user.FailedPasswordAttemptCount = 0;
			user.FailedPasswordAttemptWindowStart = user.CreationDate;
			user.FailedPasswordAnswerAttemptCount = 0;
			user.FailedPasswordAnswerAttemptWindowStart = user.CreationDate;
			try
				{
				UpdateUser(user);
				status = MembershipCreateStatus.Success;
				}
			catch (Exception e)
				{
				if (ecoProviderSupport.WriteExceptionsToEventLog)
					ecoProviderSupport.WriteToEventLog(e, "CreateUser");
				status = MembershipCreateStatus.ProviderError;
				}

			// Re-reads the user after saving. On ProviderError this returns whatever the lookup
			// finds, which may be null.
			return this.GetUser(username, false);
			}

		/// <summary>
		/// The event is static, so one subscription gates registration for every provider instance.
		/// It is raised with a null sender.
		/// </summary>
		static public event EventHandler<CheckAllowedToRegisterArgs> OnCheckAllowedToRegister;

		/// <summary>
		/// With no subscribers, registration is allowed. All subscribers receive the same args
		/// object, so the result is YesOkToAddNewUser as left by the last handler that set it.
		/// </summary>
		bool CheckIfWeAreAllowedToRegisterNewUsers()
			{
			if (OnCheckAllowedToRegister != null)
				{
				var args = new CheckAllowedToRegisterArgs();
				args.EcoSpace = this.EcoSpace;
				OnCheckAllowedToRegister(null, args);
				return args.YesOkToAddNewUser;
				}
			return true;
			}

		//Delete a User
		public override bool DeleteUser(string username, bool deleteAllRelatedData) //Required by MembershipProvider
			{
			ASP_User u = GetUser(username);
			if (deleteAllRelatedData)
				{ //Steps to delete all data related to user profile can be added here in the future
				}
			try
				{
				// The deletion is persisted through UpdateUser with the deleted object, so only
				// this user's change is written.
				u.AsIObject().Delete();
				return UpdateUser(u);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "DeleteUser");
				}
			return false; //never gets here...
			}


		//"Admin" : Find ALL! users in DB for Application Name
		public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) //Required by MembershipProvider
			{
			totalRecords = 0;
			try
				{
				// The OCL text holds only the variable name, and the actual application name is
				// bound through AddConstant, so the value never becomes part of the expression
				// text.
				string expression = string.Format("ASP_User.allInstances->select(u|u.ApplicationName = {0})->orderBy(u|u.Name)", cApplicationName);
				IModifiableVariableList variables = VariableFactory.CreateVariableList();
				variables.AddConstant(cApplicationName, ApplicationName);

				//Do search db
				IObjectList users = RetrieveObjects(expression, variables);
				// Results already ordered by Name are cut into the requested page by
				// ExtractUserlist.
				return ExtractUserlist(users, pageIndex, pageSize, out totalRecords);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "GetAllUsers");
				}
			return new MembershipUserCollection(); //never gets here ...
			}



		public override int GetNumberOfUsersOnline() //Required by MembershipProvider
			{
			// Counts users active within the last UserIsOnlineTimeWindow minutes. With a window of
			// 15, any LastActivityDate later than now minus 15 minutes counts.
			TimeSpan onlineSpan = new TimeSpan(0, System.Web.Security.Membership.UserIsOnlineTimeWindow, 0);
			DateTime compareTime = DateTime.UtcNow.Subtract(onlineSpan);
			try
				{
				string expression = string.Format("ASP_User.allInstances->select(u|(u.LastActivityDate > {0}) and (u.ApplicationName = {1}))", cLimit, cApplicationName);
				IModifiableVariableList variables = VariableFactory.CreateVariableList();
				variables.AddConstant(cLimit, compareTime);
				variables.AddConstant(cApplicationName, ApplicationName);
				//Do search db
				IObjectList users = RetrieveObjects(expression, variables);
				if (users != null)
					return users.Count;
				// A null result list becomes an exception here and is passed on to LogOrThrow.
				throw new ArgumentNullException("users");
				}
			catch (Exception e)
				{
				LogOrThrow(e, "GetNumberOfUsersOnline");
				}
			return 0;
			}

		/// <summary>
		/// Checks run in order: retrieval enabled, format not Hashed, user exists, user not locked
		/// out, and a correct answer when one is required. A wrong answer is counted toward lockout
		/// before the exception is thrown.
		/// </summary>
		public override string GetPassword(string username, string answer) //Required by MembershipProvider
			{
			if (!EnablePasswordRetrieval)
				{
				throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.PasswordRetrievalNotEnabled);
				}

			if (PasswordFormat == MembershipPasswordFormat.Hashed)
				{
				throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.CannotRetrieveHashedPasswords);
				}

			ASP_User u = GetUser(username);
			if (u == null)
				throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.UserNotFound);

			if (u.IsLockedOut)
				throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.UserLockedOut);

			if (RequiresQuestionAndAnswer && !CheckPasswordAnswer(answer, u))
				{
				UpdateFailureCount(u, FailureType.PasswordAnswer);
				throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.IncorrectPasswordAnswer);
				}

			// In Clear format the stored value is returned directly.
			if (PasswordFormat == MembershipPasswordFormat.Encrypted)
				return UnEncodePassword(u.Password);
			else
				return u.Password;
			}


		public override MembershipUser GetUser(string username, bool userIsOnline) //Required by MembershipProvider
			{
			ASP_User u = GetUser(username);
			if (u != null)
				{
				//update LastActivityDate if userIsOnline is true
				if (userIsOnline && (DateTime.UtcNow - u.LastActivityDate).TotalSeconds > LastUserActivityThreshold)
					{
					u.LastActivityDate = DateTime.UtcNow;
					UpdateUser(u);
					}
				return u.ConvertToMembershipUser();
				}
			return null;
			}


		/// <summary>
		/// The key is converted to text and resolved as an ECO external id; any object that is not
		/// an ASP_User yields null. Unlike the name overload, online status updates activity on
		/// every call. A null key throws inside the try and goes to LogOrThrow.
		/// </summary>
		public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) //Required by MembershipProvider
			{
			try
				{
				var o = (EcoSpace.GetExternalIdService()).ObjectForId(providerUserKey.ToString());
				if (o != null && o.AsObject is ASP_User)
					{
					var au = o.AsObject as ASP_User;
					if (userIsOnline)
						{
						au.LastActivityDate = DateTime.UtcNow;
						UpdateUser(au);
						}
					return au.ConvertToMembershipUser();
					}
				}
			catch (Exception e)
				{
				LogOrThrow(e, "GetUser(Object, Boolean)");
				}
			return null; //Never gets here...
			}



		/// <summary>
		/// Clears the lock and the password failure count and stamps LastLockedOutDate with the
		/// unlock time; the answer failure count is left unchanged. Unknown names return false.
		/// </summary>
		public override bool UnlockUser(string username) //Required by MembershipProvider
			{
			try
				{
				ASP_User u = GetUser(username);
				if (u != null)
					{
					//update LastLockedOutDate
					u.LastLockedOutDate = DateTime.UtcNow;
					//update IsLockedOut (if it is locked out) to back to false
					u.IsLockedOut = false;
					//update FailedPasswordAttemptCount back to 0
					u.FailedPasswordAttemptCount = 0;
					//Persist lockout
					UpdateUser(u);
					return true;
					}
				}
			catch (Exception e)
				{
				LogOrThrow(e, "UnlockUser");
				}
			return false;
			}


		/// <summary>
		/// Returns the first matching user's name, or null when none matches; exceptions go to
		/// LogOrThrow.
		/// </summary>
		public override string GetUserNameByEmail(string email) //Required by MembershipProvider
			{
			try
				{
				string expression = string.Format("ASP_User.allInstances->select(u|(u.Email = {0}) and (u.ApplicationName = {1}))", cEmail, cApplicationName);
				IModifiableVariableList variables = VariableFactory.CreateVariableList();
				variables.AddConstant(cEmail, email);
				variables.AddConstant(cApplicationName, ApplicationName);
				//Do search db
				IObjectList users = RetrieveObjects(expression, variables);
				if (users != null && users.Count > 0)
					return ((users[0].AsObject) as ASP_User).Name;
				else
					return null;
				}
			catch (Exception e)
				{
				LogOrThrow(e, "GetUserNameByEmail");
				}
			return string.Empty;
			}


		/// <summary>
		/// The replacement password has newPasswordLength characters with at least
		/// MinRequiredNonAlphanumericCharacters symbols. ValidatingPassword vets it before the
		/// lockout and answer checks run.
		/// </summary>
		public override string ResetPassword(string username, string answer) //Required by MembershipProvider
			{
			if (!EnablePasswordReset)
				{
				throw new NotSupportedException(Web.Providers.ProvidersStringRes.PasswordResetNotEnabled);
				}

			ASP_User u = GetUser(username);
			if (u == null)
				throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.UserNotFound);

			// A missing answer, when one is required, counts as an answer failure before the
			// exception is thrown.
			if (answer == null && RequiresQuestionAndAnswer)
				{
				UpdateFailureCount(u, FailureType.PasswordAnswer);
				throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.PasswordAnswerRequiredForReset);
				}
			string newPassword = System.Web.Security.Membership.GeneratePassword(newPasswordLength, MinRequiredNonAlphanumericCharacters);
			ValidatePasswordEventArgs args = new ValidatePasswordEventArgs(username, newPassword, true);
			this.OnValidatingPassword(args);
			if (args.Cancel)
				{
				if (args.FailureInformation != null)
					throw args.FailureInformation;
				else
					throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.PasswordValidationFailure);
				}
			try
				{
				if (u.IsLockedOut)
					throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.UserLockedOut);
				if (RequiresQuestionAndAnswer && !CheckPasswordAnswer(answer, u))
					{
					UpdateFailureCount(u, FailureType.PasswordAnswer);
					throw new MembershipPasswordException(Web.Providers.ProvidersStringRes.IncorrectPasswordAnswer);
					}


				u.Password = EncodePassword(newPassword);
				u.LastPasswordChangedDate = DateTime.UtcNow;
				UpdateUser(u);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "ResetPassword");
				}
			return newPassword;
			}


		/// <summary>
		/// Case-insensitive comparison. string.Compare treats two nulls as equal, so a null answer
		/// matches a null stored answer.
		/// </summary>
		bool CheckPasswordAnswer(string answer, ASP_User user)
			{
			return (string.Compare(answer, user.PasswordAnswer, true) == 0);
			}


		/// <summary>
		/// Finds the user by UserName, so the name itself cannot be changed through this method. An
		/// unknown name is ignored.
		/// </summary>
		public override void UpdateUser(MembershipUser user) //Required by MembershipProvider
			{
			try
				{
				ASP_User u = GetUser(user.UserName);
				if (u != null)
					{
					//UpdateUser sets only fields people are allowed to change
					//properties changed with this method
					u.IsApproved = user.IsApproved;
					u.Email = user.Email;
					u.Comment = user.Comment;
					UpdateUser(u);
					}
				}
			catch (Exception e)
				{
				LogOrThrow(e, "UpdateUser");
				}
			}


		/// <summary>
		/// Only approved, unlocked users validate, and a wrong password goes to UpdateFailureCount.
		/// A correct password on a locked user unlocks it once PasswordAttemptWindow minutes have
		/// passed since FailedPasswordAttemptWindowStart. With a window of 10 and a start 11
		/// minutes ago, the lock and the count are cleared.
		/// </summary>
		public override bool ValidateUser(string username, string password) //Required by MembershipProvider
			{
			bool isValidated = false;
			// Records how far the method got, and is prefixed to the message of the wrapped
			// exception passed to LogOrThrow.
			string DEBUG_MODE = "0";
			try
				{
				ASP_User u = GetUser(username);
				DEBUG_MODE = "10";
				if (u == null)
					return false;

				if (CheckPassword(password, u.Password))
					{
					DEBUG_MODE = "20";
					if (u.IsLockedOut && PasswordAttemptWindow > 0)
						{
						DEBUG_MODE = "30";
						if (u.FailedPasswordAttemptWindowStart.AddMinutes(PasswordAttemptWindow) < DateTime.UtcNow)
							{
							u.IsLockedOut = false;
							u.FailedPasswordAttemptCount = 0;
							}
						}

					DEBUG_MODE = "40";
					if (u.IsApproved && !u.IsLockedOut)
						{
						isValidated = true;
						u.LastLoginDate = DateTime.UtcNow;
						}
					DEBUG_MODE = "50";
					var ss = this.EcoSpace.GetEcoService<IStateService>();
					DEBUG_MODE = "60";
					// Persists only when something changed, such as LastLoginDate or an unlock.
					if (ss.IsDirty(u))
						{
						DEBUG_MODE = "70";
						UpdateUser(u);
						}
					}
				else
					{
					DEBUG_MODE = "80";
					UpdateFailureCount(u, FailureType.Password);
					}
				}
			catch (Exception e)
				{
				var e1 = new Exception("ValidateUser:" + DEBUG_MODE + "\r\n" + e.Message, e);
				LogOrThrow(e1, "ValidateUser");
				}
			return isValidated;
			}


		/// <summary>
		/// Selects which counter and window start pair UpdateFailureCount reads and writes.
		/// </summary>
		enum FailureType
			{
			Password,
			PasswordAnswer
			}

		/// <summary>
		/// Starts a new window with count 1 on the first failure or once PasswordAttemptWindow
		/// minutes have passed; otherwise the count goes up by one. When the incremented value
		/// exceeds MaxInvalidPasswordAttempts, the user is locked instead and the stored count
		/// stays put. With a maximum of 5 and 5 stored, the sixth failure in the window locks the
		/// user.
		/// </summary>
		void UpdateFailureCount(ASP_User user, FailureType failureType)
			{
			try
				{
				DateTime windowStart = new DateTime();
				int failureCount = 0;

				switch (failureType)
					{
					case FailureType.Password:
						failureCount = user.FailedPasswordAttemptCount;
						windowStart = user.FailedPasswordAttemptWindowStart;
						break;
					case FailureType.PasswordAnswer:
						failureCount = user.FailedPasswordAnswerAttemptCount;
						windowStart = user.FailedPasswordAnswerAttemptWindowStart;
						break;
					}

				DateTime windowEnd = windowStart.AddMinutes(PasswordAttemptWindow);

				if (failureCount == 0 || DateTime.UtcNow > windowEnd)
					{
					switch (failureType)
						{
						case FailureType.Password:
							user.FailedPasswordAttemptCount = 1;
							user.FailedPasswordAttemptWindowStart = DateTime.UtcNow;
							break;
						case FailureType.PasswordAnswer:
							user.FailedPasswordAnswerAttemptCount = 1;
							user.FailedPasswordAnswerAttemptWindowStart = DateTime.UtcNow;
							break;
						}
					}
				else
					{
					failureCount++;
					if (failureCount > MaxInvalidPasswordAttempts)
						{
						user.IsLockedOut = true;
						user.LastLockedOutDate = DateTime.UtcNow;
						}
					else
						{
						switch (failureType)
							{
							case FailureType.Password:
								user.FailedPasswordAttemptCount++;
								break;
							case FailureType.PasswordAnswer:
								user.FailedPasswordAnswerAttemptCount++;
								break;
							}
						}
					}

				// Saved only when the user is dirty; errors go to LogOrThrow.
				var ss = this.EcoSpace.GetEcoService<IStateService>();
				if (ss.IsDirty(user))
					UpdateUser(user);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "UpdateFailureCount");
				}
			}


		/// <summary>
		/// Brings both sides to the same form. Clear compares the values as stored, Encrypted
		/// decrypts the stored value, and Hashed hashes the input and compares the Base64 text.
		/// Hashing with a different key than the one used at storage makes every check fail.
		/// </summary>
		bool CheckPassword(string password, string dbpassword)
			{
			string pass1 = password;
			string pass2 = dbpassword;

			switch (PasswordFormat)
				{
				case MembershipPasswordFormat.Clear:
					break;
				case MembershipPasswordFormat.Encrypted:
					pass2 = UnEncodePassword(dbpassword);
					break;
				case MembershipPasswordFormat.Hashed:
					pass1 = EncodePassword(password);
					break;
				default:
					break;
				}

			return pass1 == pass2;
			}


		/// <summary>
		/// Encrypted uses the base class EncryptPassword on UTF-16 bytes and then Base64. Hashed
		/// uses HMACSHA1 keyed from the static hex key, or else the machineKey ValidationKey. It
		/// throws when neither key is usable or the ValidationKey is set to autogenerate.
		/// </summary>
		string EncodePassword(string password)
			{
			string encodedPassword = password;
			switch (PasswordFormat)
				{
				case MembershipPasswordFormat.Clear:
					break;
				case MembershipPasswordFormat.Encrypted:
					encodedPassword = Convert.ToBase64String(EncryptPassword(System.Text.Encoding.Unicode.GetBytes(password)));
					break;
				case MembershipPasswordFormat.Hashed:
					// The key of this HMACSHA1 is replaced below before hashing, because every
					// branch that does not set it throws.
					HMACSHA1 hash = new HMACSHA1();
					if (string.IsNullOrEmpty(PasswordHashKeyAsHexString))
						{
						if (machineKey != null)
							{
							if (!machineKey.ValidationKey.ToLower().Contains("autogenerate"))
								hash.Key = HexToByte(machineKey.ValidationKey);
							else
								{
								throw new Exception("you have AutoGenerate in machineKey.ValidationKey, add a 64 bit hexstring key for hashing pwd in the web.config\r\n"
									+ "<machineKey validationKey='YOURKEYHERE' />\r\n"
									+ "OR EVEN EASIER set Eco.Web.AspProviders.EcoMembershipProvider.PasswordHashKeyAsHexString='Your hex key for this app'"
									);
								}
							}
						else
							throw new ArgumentNullException("PasswordHashKeyAsHexString is null and must be provided on EcoMembershipProvider.PasswordHashKeyAsHexString");
						}
					else
						hash.Key = HexToByte(PasswordHashKeyAsHexString);
					encodedPassword = Convert.ToBase64String(hash.ComputeHash(System.Text.Encoding.Unicode.GetBytes(password)));
					break;
				default:
					throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.PasswordFormatNotSupported);
				}

			return encodedPassword;
			}

		/// <summary>
		/// Reverses EncodePassword for the Encrypted format only; hashes cannot be reversed, so
		/// Hashed throws.
		/// </summary>
		string UnEncodePassword(string encodedPassword)
			{
			string password = encodedPassword;
			switch (PasswordFormat)
				{
				case MembershipPasswordFormat.Clear:
					break;
				case MembershipPasswordFormat.Encrypted:
					password = System.Text.Encoding.Unicode.GetString(DecryptPassword(Convert.FromBase64String(password)));
					break;
				case MembershipPasswordFormat.Hashed:
					throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.CannotUnencodeHashedPassword);
				default:
					throw new System.Configuration.Provider.ProviderException(Web.Providers.ProvidersStringRes.PasswordFormatNotSupported);
				}
			return password;
			}

		/// <summary>
		/// Reads two hex digits per byte: "a1ff" gives bytes 0xA1 and 0xFF. An odd-length string
		/// loses its last digit, and a pair that is not hex throws FormatException.
		/// </summary>
		byte[] HexToByte(string hexString)
			{
			byte[] returnBytes = new byte[hexString.Length / 2];
			for (int i = 0; i < returnBytes.Length; i++)
				returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
			return returnBytes;
			}

		/// <summary>
		/// Both ends are clamped to the last index. With 25 users, pageSize 10 and pageIndex 2,
		/// indexes 20 to 24 give 5 users. pageIndex 5 gives a begin and end of 24, so only the last
		/// user is returned. EnsureRange fetches just that slice before conversion, while
		/// totalRecords reports the full match count.
		/// </summary>
		MembershipUserCollection ExtractUserlist(IObjectList list, int pageIndex, int pageSize, out int totalRecords)
			{
			var ret = new MembershipUserCollection();

			if (list.Count == 0)
				{
				totalRecords = 0;
				return ret;
				}

			// Evaluate the page, page index and total records.
			int beginIndex = Math.Min(pageSize * pageIndex, list.Count - 1);
			int endIndex = Math.Min(beginIndex + pageSize - 1, list.Count - 1);
			this.EcoSpace.GetPersistenceService().EnsureRange(list, beginIndex, endIndex);
			totalRecords = list.Count;

			for (int i = beginIndex; i <= endIndex; i++)
				{
				if (i < list.Count)
					ret.Add((list[i].AsObject as ASP_User).ConvertToMembershipUser());
				}

			return ret;
			}


		public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) //Required by MembershipProvider
			{
			totalRecords = 0;
			try
				{
				// usernameToMatch is passed to SqlLike unchanged, so the caller supplies any
				// wildcards.
				string expression = string.Format("ASP_User.allInstances->select(u|u.Name.SqlLike({0}) and (u.ApplicationName = {1}))->orderBy(u|u.Name)", cName, cApplicationName);
				IModifiableVariableList variables = VariableFactory.CreateVariableList();
				variables.AddConstant(cName, usernameToMatch);
				variables.AddConstant(cApplicationName, ApplicationName);
				//Do search db
				IObjectList users = RetrieveObjects(expression, variables);
				return ExtractUserlist(users, pageIndex, pageSize, out totalRecords);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "FindUsersByName");
				}
			return new MembershipUserCollection(); //never gets here ...
			}


		public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) //Required by MembershipProvider
			{
			try
				{
				// emailToMatch is passed to SqlLike unchanged. Matches are still ordered by Name,
				// not by Email.
				string expression = string.Format("ASP_User.allInstances->select(u|u.Email.SqlLike({0}) and (u.ApplicationName = {1}))->orderBy(u|u.Name)", cEmail, cApplicationName);
				IModifiableVariableList variables = VariableFactory.CreateVariableList();
				variables.AddConstant(cEmail, emailToMatch);
				variables.AddConstant(cApplicationName, ApplicationName);
				//Do search db
				IObjectList users = RetrieveObjects(expression, variables);
				return ExtractUserlist(users, pageIndex, pageSize, out totalRecords);
				}
			catch (Exception e)
				{
				LogOrThrow(e, "FindUsersByEmail");
				}
			totalRecords = 0;
			return new MembershipUserCollection(); //never gets here ...
			}

		#endregion //MembershipProvider Impl.


		#region Private Data

		/// <summary>
		/// Length of the passwords that ResetPassword generates.
		/// </summary>
		int newPasswordLength = 8;

		/// <summary>
		/// OCL variable names that string.Format writes into the expression text and AddConstant
		/// binds to values.
		/// </summary>
		const string cApplicationName = "vApplicationName";
		const string cLimit = "vLimit";
		const string cEmail = "vEmail";
		const string cName = "vName";

		#endregion //Private Data


		#region Public Methods to Help Failure Handling

		/// <summary>
		/// Delegates to ecoProviderSupport, so it needs Initialize to have run; that object decides
		/// whether the exception is logged or rethrown.
		/// </summary>
		public void LogOrThrow(Exception e, string operation)
			{
			ecoProviderSupport.LogOrThrow(e, operation);
			}

		#endregion // Public Methods to Help Failure Handling


		}
	}
