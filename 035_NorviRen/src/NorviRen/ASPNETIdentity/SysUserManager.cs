/*
 * Connects ASP.NET Core Identity's UserManager to users stored as SysUser objects in an Eco model,
 * which it reaches through an IEcoServiceProvider that AssignSp supplies after construction.
 * Lookups run persistence-side OCL queries inside PerformTaskAsyncWaitUntilFinished and wrap the
 * first match in SysUserInModelImplementation; the Identity overrides then copy that into
 * SysUserAdaptor objects. Static helpers put the signed-in user and a SysSession into
 * SysSingleton, check Basic and Bearer header values, issue JWT and SAML tokens, and verify
 * incoming JWT and SAML2 tokens. RSA key material is kept as base64 string attributes on SysCert
 * objects, which the token, certificate and encrypt/decrypt helpers read and write, with the last
 * outcome written to the SysCert's LastSeenError. The Office 365 helpers exchange an authorization
 * code or a refresh token at the tenant's token endpoint and store the results on the user object.
 */
using Eco.Services;
using Microsoft.AspNetCore.Identity;
using System.Diagnostics;
using System;
using System.Linq;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using System.Text;
using System.Collections.Generic;
using Microsoft.IdentityModel.Tokens.Saml2;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Microsoft.Extensions.Options;
using Eco.Interfaces;
using Eco.ObjectRepresentation;
using System.Threading.Tasks;
using NorviRen.ASPNETIdentity.core;
using System.Net.Http;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using System.IdentityModel.Tokens;
using Microsoft.IdentityModel.Tokens.Saml;
using Microsoft.IdentityModel.Logging;

namespace NorviRen.ASPNETIdentity
{

    /// <summary>
    /// Most of the logic is static and takes the provider as an argument, so code outside the
    /// Identity pipeline can call it. The instance overrides (CreateAsync and the Find methods)
    /// pass the stored _sp to those static helpers, so AssignSp has to run before any of them is
    /// used.
    /// </summary>
    public class SysUserManager : UserManager<core.SysUserAdaptor>, IUserNorviRenManager
    {
        private IOptions<IdentityOptions> optionsAccessor;
        private IEnumerable<IUserValidator<SysUserAdaptor>> userValidators;
        private IEnumerable<IPasswordValidator<SysUserAdaptor>> passwordValidators;
        private IdentityErrorDescriber errors;
        /// <summary>
        /// Eco service provider used by the instance methods. The constructor leaves it null and
        /// only AssignSp sets it.
        /// </summary>
        IEcoServiceProvider _sp;
        /// <summary>
        /// Passes every argument unchanged to the base UserManager. The Eco provider is not a
        /// constructor parameter and is supplied later through AssignSp.
        /// </summary>
        public SysUserManager(
            IUserStore<SysUserAdaptor> store, 
            IOptions<IdentityOptions> optionsAccessor, 
            IPasswordHasher<SysUserAdaptor> passwordHasher, 
            IEnumerable<IUserValidator<SysUserAdaptor>> userValidators, 
            IEnumerable<IPasswordValidator<SysUserAdaptor>> passwordValidators, 
            ILookupNormalizer keyNormalizer, 
            IdentityErrorDescriber errors, 
            IServiceProvider services, 
            Microsoft.Extensions.Logging.ILogger<UserManager<SysUserAdaptor>> logger) : base(store, optionsAccessor, passwordHasher, userValidators, passwordValidators, keyNormalizer, errors, services, logger)
        {
        }

        /// <summary>
        /// Stores the provider that CreateAsync and the Find overrides hand to the static helpers.
        /// Call it before those methods.
        /// </summary>
        public void AssignSp(IEcoServiceProvider sp)
        {
            _sp= sp;
        }

        /// <summary>
        /// Runs every user validator and then every password validator and collects all errors
        /// instead of stopping at the first one, so a caller can get a name error and a
        /// too-short-password error together. A new SysUser is created only when no errors were
        /// collected. It gets a fresh Guid id, the adaptor's UserName and a hash from the manager's
        /// PasswordHasher, and is then saved. Only UserName is taken from the passed adaptor. Its
        /// Id does not reach the stored object.
        /// </summary>
        public override async Task<IdentityResult> CreateAsync(SysUserAdaptor user, string password)
        {
            var validationErrors = new List<IdentityError>();
            foreach (var validator in UserValidators)
            {
                var res = await validator.ValidateAsync(this, user);
                if (!res.Succeeded)
                    validationErrors.AddRange(res.Errors);
            }
            foreach (var validator in PasswordValidators)
            {
                var res = await validator.ValidateAsync(this, user, password);
                if (!res.Succeeded)
                    validationErrors.AddRange(res.Errors);
            }
            // Any failed validator means nothing is created and nothing is saved.
            if (validationErrors.Count > 0)
                return IdentityResult.Failed(validationErrors.ToArray());
            // Common_CreateNew assigns the new Guid Id. The object exists only in memory until
            // Save.
            IUserNorviRen uman = CreateNew(_sp);
            uman.UserName = user.UserName;
            uman.PasswordHash = PasswordHasher.HashPassword(user, password);
            uman.Save();
            return IdentityResult.Success;
        }

        /// <summary>
        /// Identity takes this value as the user's id, so ids seen elsewhere in the pipeline are
        /// user names and not the Guid kept in SysUser's Id.
        /// </summary>
        public override Task<string> GetUserIdAsync(SysUserAdaptor user)
        {
            return Task.FromResult<string>(user.UserName);
        }

        public override Task<SysUserAdaptor> FindByEmailAsync(string email)
        {
            return base.FindByEmailAsync(email);
        }

        /// <summary>
        /// A null userId skips the name fallback. CommonAccount_FindByName calls ToLowerInvariant
        /// on the name whenever its exact query misses, so it cannot take null there.
        /// </summary>
        public override Task<SysUserAdaptor> FindByIdAsync(string userId)
        {
            // GetUserIdAsync above gives the UserName as a user's id (the signed-in NameIdentifier claim that
            // GetUserAsync reads back): an id that is no SysUser's Id is looked up as a name
            return Task.FromResult<SysUserAdaptor>(Common_GetSysUserAdaptorFromIUserNorviRen(FindById(_sp, userId) ?? (userId == null ? null : FindByName(_sp, userId))));
        }

        /// <summary>
        /// Returns null for null, which is how the Find overrides report that nothing matched.
        /// Otherwise it builds a new adaptor holding copies of the model user's Id, UserName and
        /// PasswordHash.
        /// </summary>
        public static SysUserAdaptor Common_GetSysUserAdaptorFromIUserNorviRen(IUserNorviRen userNorviRen)
        {
            if (userNorviRen == null)
                return null;
            SysUserAdaptor user = new SysUserAdaptor();
            user.Id = userNorviRen.Id;
            user.UserName = userNorviRen.UserName;
            user.PasswordHash = userNorviRen.PasswordHash;
            return user;
        }

        /// <summary>
        /// The provider name is also used as the display name. The lookup reads only LoginProvider
        /// and ProviderKey, and CommonAccount_FindLogin trims both.
        /// </summary>
        public override Task<SysUserAdaptor> FindByLoginAsync(string loginProvider, string providerKey)
        {
            return Task.FromResult<SysUserAdaptor>(Common_GetSysUserAdaptorFromIUserNorviRen(FindLogin(_sp, new UserLoginInfo(loginProvider, providerKey, loginProvider))));
        }

        /// <summary>
        /// The name is passed as given, without Identity normalization. Case handling is left to
        /// CommonAccount_FindByName, so an upper-cased "ANNA" still finds a stored "anna" through
        /// its case-insensitive second pass.
        /// </summary>
        public override Task<SysUserAdaptor> FindByNameAsync(string userName)
        {
            return Task.FromResult<SysUserAdaptor>(Common_GetSysUserAdaptorFromIUserNorviRen(FindByName(_sp, userName)));
        }

        /// <summary>
        /// With a null provider this returns a wrapper around no model object. Otherwise it creates
        /// a SysUser through the object factory and gives it a new Guid string as Id. The object is
        /// not persisted here: CreateAsync calls Save, and InstallUserInSysSingletonFromName calls
        /// UpdateDatabase.
        /// </summary>
        public static IUserNorviRen Common_CreateNew(IEcoServiceProvider sp)
        {
            if (sp == null)
                return new SysUserInModelImplementation(null);
            var userobj = new SysUserInModelImplementation(sp.GetObjectFactoryService().CreateNewObject("SysUser"));
            userobj.SetId(Guid.NewGuid().ToString());
            return userobj;
        }

        public IUserNorviRen CreateNew(IEcoServiceProvider sp)
        {
            return Common_CreateNew(sp);
        }

        public IUserNorviRen FindById(IEcoServiceProvider sp, string id)
        {
            return CommonAccount_FindById(sp, id);
        }

        /// <summary>
        /// Wraps element 0 of a query result, or returns null for an empty list. If several rows
        /// match, the rest are ignored. The list must not be null, because Count is read directly.
        /// </summary>
        private static IUserNorviRen First(IObjectList objectList)
        {
            if (objectList.Count > 0)
                return new SysUserInModelImplementation(objectList[0]);
            else return null;
        }

        public IUserNorviRen FindByName(IEcoServiceProvider sp, string name)
        {
            return CommonAccount_FindByName(sp, name);
        }

        /// <summary>
        /// Always returns a new wrapper, even when CurrentUser is empty. Callers that need to know
        /// whether a user is present test the wrapped object, as AzureGetTokensFromCode does with
        /// AsIObject and IsNull.
        /// </summary>
        public static IUserNorviRen GetExistingUser(IEcoServiceProvider sp)
        {
            var ires = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.CurrentUser");
            return new SysUserInModelImplementation(ires);
        }

        /// <summary>
        /// Checks the model metadata first, so the OCL expression is only evaluated when
        /// SysSingleton with a CurrentUser feature exists. A model without that pattern gets false
        /// here instead of an OCL error.
        /// </summary>
        public static bool HasExistingUser(IEcoServiceProvider sp)
        {
            if (DoWeEvenHaveUserModelPattern(sp))
                return sp.GetOclService().Evaluate("SysSingleton.oclSingleton.CurrentUser").AsObject!=null;
            return false;
        }
        /// <summary>
        /// Detects the optional user pattern from type metadata only: a class named SysSingleton
        /// must exist and have a feature named CurrentUser. The feature's kind and type are not
        /// checked.
        /// </summary>
        public static bool DoWeEvenHaveUserModelPattern(IEcoServiceProvider sp)
        {
            var c1 = sp.GetTypeSystemService().TypeSystem.GetClassifierByName("SysSingleton");
            if (c1 == null) return false;//SysSingleton pattern
            if (c1.Features.GetItemByName("CurrentUser") == null) return false; //SysSingleton.CurrentUser attribute missing

            return true;
        }

        public IUserNorviRen FindLogin(IEcoServiceProvider sp, UserLoginInfo login)
        {
            return CommonAccount_FindLogin(sp, login);
        }

        /// <summary>
        /// Finds the SysUser that owns a SysExternalLogin whose provider and key equal the trimmed
        /// arguments. The persistence-side query runs on the async support thread, and this method
        /// waits for it. The trailing .SysUser navigation collects the owners, and First keeps one
        /// of them if several logins match.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindLogin(IEcoServiceProvider sp, UserLoginInfo login)
        {
            string providerkey = login.ProviderKey.Trim();
            var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
            vars.AddConstant("vLP", login.LoginProvider.Trim());
            vars.AddConstant("vPK", login.ProviderKey.Trim());

            // Assigned inside the lambda, so it holds the result only after
            // PerformTaskAsyncWaitUntilFinished returns.
            IObjectList listofUsersWithMatchProviderkey=null;
            var sync = sp.GetAsyncSupportService();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
                listofUsersWithMatchProviderkey = sp.GetOclPsService().Execute("SysExternalLogin.allinstances->select((loginprovider=vLP) and (providerkey=vPK)).SysUser",vars)
            );
            return First(listofUsersWithMatchProviderkey);
        }

        /// <summary>
        /// Looks for an exact UserName match first. If that misses and the name contains characters
        /// that change when lower-cased, it fetches candidates with the case-insensitive SQL LIKE
        /// operation. From those it keeps the first whose UserName equals the name ignoring case
        /// under ordinal rules, which drops LIKE hits that matched only through pattern characters
        /// such as _ or %. Worked case: "Anna" against a stored "anna" misses the exact query and
        /// is then found in the second pass. A name that is already all lower case gets only the
        /// exact query, so "anna" does not find a stored "Anna".
        /// </summary>
        public static IUserNorviRen CommonAccount_FindByName(IEcoServiceProvider sp, string name)
        {
            var sync = sp.GetAsyncSupportService();
            IUserNorviRen foundUser = null;
            var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vName", name);
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                foundUser = First(sp.GetOclPsService().Execute("SysUser.allinstances->select(UserName=vName)", vars));
                // ToLowerInvariant is called here whenever the exact query finds nothing, so name
                // must not be null at that point.
                if (foundUser == null && name.ToLowerInvariant() != name)
                {
                    var candidates = sp.GetOclPsService().Execute("SysUser.allinstances->select(UserName.sqlLikeCaseInsensitive(vName))", vars);
                    for (int i = 0; candidates != null && i < candidates.Count && foundUser == null; i++)
                    {
                        var candidate = new SysUserInModelImplementation(candidates[i]);
                        if (string.Equals(candidate.UserName, name, StringComparison.OrdinalIgnoreCase))
                            foundUser = candidate;
                    }
                }
            });
            return foundUser;
        }

        /// <summary>
        /// Exact match on the model's id attribute. A null id is passed on as the query variable's
        /// value, and the first matching row wins.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindById(IEcoServiceProvider sp, string id)
        {
            IUserNorviRen result = null;
            var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vId", id);
            var sync = sp.GetAsyncSupportService();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
                result = First(sp.GetOclPsService().Execute("SysUser.allinstances->select(id=vId)", vars))
            );
            return result;
        }

        /// <summary>
        /// Only deletes when the wrapper holds an IObject. No UpdateDatabase call follows, so
        /// persisting the deletion is left to the caller.
        /// </summary>
        public void Delete(IEcoServiceProvider sp, IUserNorviRen user)
        {
            IElement iniu = (user as SysUserInModelImplementation).GetElement();
            if (iniu is IObject)
                (iniu as IObject).Delete();
            return;
        }

        /// <summary>
        /// Makes the named user the EcoSpace's SysSingleton.CurrentUser and links a SysSession for
        /// the given session id. It returns early when the current user already has exactly that
        /// name. Otherwise it looks the name up, and if nothing is found for a non-empty name it
        /// creates and persists a SysUser whose Id is the name. It then assigns the user to
        /// CurrentUser, or clears CurrentUser when user is null. If the model defines a method
        /// named OnCurrentUserChanged on the singleton's class, that method is invoked afterwards.
        /// The whole sequence runs inside one PerformTaskAsyncWaitUntilFinished.
        /// </summary>
        public static void InstallUserInSysSingletonFromName(IEcoServiceProvider sp, string user, string sessionid)
        {
            var sync = sp.GetAsyncSupportService();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                var existinguser = GetExistingUser(sp) as SysUserInModelImplementation;
                //already assigned,no need to set it
                if (existinguser != null)
                {
                    // Case-sensitive comparison. With "anna" installed, a request for "Anna" does
                    // not return here and runs the install steps again.
                    if (existinguser.UserName == user)
                    {
                        if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                            Debug.Print("EcoSpace already has requested user " + user);
                        return;
                    }
                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                        Debug.Print("EcoSpace already has user " + (string.IsNullOrEmpty(existinguser.UserName) ? "<no user>" : existinguser.UserName));
                }
                SysUserInModelImplementation foundUser = null;
                if (user != null)
                {
                    foundUser = CommonAccount_FindByName(sp, user) as SysUserInModelImplementation;
                    // Runs for every non-null name, including one that was not found, and before
                    // the fallback creation below.
                    Eco.Ocl.Support.EcoEnvironment.OverrideCurrentUserAndDomainSetting(user, "");
                    // An empty name is looked up but never created. Unless a user with an empty
                    // name exists, foundUser stays null and CurrentUser is cleared below.
                    if (foundUser == null && !string.IsNullOrEmpty(user))
                    {
                        //if we have not found the user - is it perhaps the singleuser db creation user
                        IUserNorviRen userz = Common_CreateNew(sp);
                        userz.UserName = user;
                        // Replaces the Guid that Common_CreateNew assigned, so this user's Id
                        // equals its name.
                        userz.SetId(user);
                        //and because we create sysuser object that solves it
                        sp.GetPersistenceService().UpdateDatabase((userz as SysUserInModelImplementation).GetElement() as IObject);
                        foundUser = userz as SysUserInModelImplementation;
                    }
                }
                IObject singleton = (sp.GetOclService().Evaluate("SysSingleton.oclSingleton") as IObject);
                IElement currentuseri = sp.GetOclService().Evaluate(singleton, "self.CurrentUser");
                // If the singleton has no CurrentUser element, nothing is assigned and
                // OnCurrentUserChanged is not invoked.
                if (currentuseri != null)
                {
                    if (foundUser != null)
                    {
                        currentuseri.Assign(foundUser.GetElement());
                        IObject sysSession = FindExistingOrCreateAndAssignSysSession(foundUser.GetElement() as IObject, sessionid);
                        // Login method and IP are written only when the state service reports the
                        // session dirty, so a session that is already stored and unchanged keeps
                        // its earlier values. "COOKIE" records how this path signed the user in.
                        if (sysSession != null && sp.GetStateService().IsDirty(sysSession))
                        {
                            sysSession.Properties["LoginMethod"].SetValue("COOKIE");
                            sysSession.Properties["RemoteIp"].SetValue("not avail");
                            // Only the session object is passed to UpdateDatabase here.
                            sp.GetPersistenceService().UpdateDatabase(sysSession);
                        }
                    }
                    else
                    {
                        currentuseri.Assign(null);
                        Debug.Print("EcoSpace cleared of user object.");
                    }
                    // Looked up by name on the singleton's UML class and invoked only when that
                    // feature is a method. PerformTaskNowIfInAsyncThread is used because this code
                    // already runs inside the async task started above.
                    var onlocurrentuserchangedmethod = singleton.UmlClass.Features.GetItemByName("OnCurrentUserChanged");
                    if (onlocurrentuserchangedmethod != null && onlocurrentuserchangedmethod.FeatureType == Eco.UmlRt.FeatureType.Method)
                    {
                        sp.GetEcoService<IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                        {
                            singleton.AsIObject().Invoke("OnCurrentUserChanged");

                        });
                    }
                }
            });
        }

        /// <summary>
        /// Returns the SysSession for this user. It uses the one in CurrentSysSession if set.
        /// Otherwise it looks for one in SysSessions whose SessionId equals sessionid and whose
        /// ServerSessionId equals the current Eco.MVC.ServerSession.Id. Failing both, it creates a
        /// new one. A found or new session becomes the user's CurrentSysSession. Nothing is
        /// persisted here, so callers save it. The result is null when the user's class has no
        /// SysSessions feature, or when any step throws, in which case the message is logged.
        /// </summary>
        static IObject FindExistingOrCreateAndAssignSysSession(IObject sysuserio, string sessionid)
        {
            var prop = sysuserio.UmlClass.Features.GetItemByName("SysSessions");
            if (prop != null)
            {
                try
                {
                    // A session already in CurrentSysSession is returned even if its SessionId
                    // differs from the sessionid passed in.
                    if (sysuserio.Properties["CurrentSysSession"].AsObject!=null)
                        return sysuserio.ServiceProvider().GetOclService().Evaluate(sysuserio, "self.CurrentSysSession") as IObject;
                    var sp = sysuserio.ServiceProvider();
                    var ocl = sp.GetOclPsService();
                    var newvars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vSessionid", sessionid);
                    newvars.AddConstant("vServerSessionId", Eco.MVC.ServerSession.Id);
                    var listofUsersWithMatchingSessionId = ocl.Execute(sysuserio, $"self.SysSessions->select(ss|(ss.SessionId=vSessionid) and (ss.ServerSessionId=vServerSessionId))", newvars);
                    // When several stored sessions match both ids, the first one is used.
                    if (listofUsersWithMatchingSessionId!=null && listofUsersWithMatchingSessionId.Count > 0)
                    {
                        sysuserio.Properties["CurrentSysSession"].Assign(listofUsersWithMatchingSessionId[0]);
                        return listofUsersWithMatchingSessionId[0];
                    }
                    // A new session records both the browser-level and the server-level id, plus
                    // its link to the user, so a later call with the same ids finds it through the
                    // select above.
                    var newses = sp.GetEcoService<IObjectFactoryService>().CreateNewObject("SysSession");
                    newses.Properties["SessionId"].SetValue(sessionid);
                    newses.Properties["ServerSessionId"].SetValue(Eco.MVC.ServerSession.Id);
                    newses.Properties["SysUser"].AsObject = sysuserio.AsObject;
                    sysuserio.Properties["CurrentSysSession"].Assign(newses);
                    return newses;
                }
                catch (Exception ex)
                {
                    SysUserInModelImplementation.LoggingOpportunity(ex.Message + ",When SysUser.SysSessions exists we expect complete SysSession pattern, check wiki");
                }
            }
            return null;
        }

        /// <summary>
        /// Checks an Authorization header value. headerval must not be null. A "bearer " prefix,
        /// matched case-insensitively, hands the rest to TryLoginWithJWT. A "basic " prefix has the
        /// rest decoded from base64 as UTF-8 text in the form "user:password". Any other prefix
        /// returns false.
        /// </summary>
        public static bool CommonAccount_TryLoginBasicHeader(IEcoServiceProvider sp, string headerval, out string username)
        {
            username = "";
            if (headerval.ToLower().StartsWith("bearer "))
                return TryLoginWithJWT(sp, headerval.Substring(7), out username);
            if (!headerval.ToLower().StartsWith("basic "))
                return false;
            headerval = headerval.Substring(6).Trim();
            string usernamepwd;
            try
            {
                // Invalid base64 results in false instead of an exception.
                usernamepwd = Encoding.UTF8.GetString(Convert.FromBase64String(headerval));
            }
            catch
            {
                return false;
            }
            // Splits at the first colon only, so the password may contain colons: "anna:a:b" gives
            // user "anna" and password "a:b". Text with no colon yields one part and returns
            // false, with username still empty.
            var up = usernamepwd.Split(new[] { ':' }, 2);
            if (up.Length == 2)
            {
                // username keeps this value even if the user is missing or the password is wrong,
                // so callers get the attempted name along with false.
                username = up[0];
                if (!string.IsNullOrEmpty(username))
                {
                    var user = CommonAccount_FindByName(sp, username);
                    if (user != null)
                    {
                        SysUserAdaptor sys = new SysUserAdaptor()
                        {
                            UserName = user.UserName,
                            PasswordHash = user.PasswordHash,
                        };
                        // A default-option PasswordHasher is used here, because this static method
                        // has no access to the manager's configured hasher.
                        PasswordHasher<SysUserAdaptor> pwd = new PasswordHasher<SysUserAdaptor>();
                        // Only Success counts. SuccessRehashNeeded is treated as a failed login.
                        if (pwd.VerifyHashedPassword(sys, user.PasswordHash, up[1]) == PasswordVerificationResult.Success)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the token handler that GenerateToken uses.
        /// </summary>
        public enum TokenTypeEnum
        {
            jwt,
            saml,
            saml2
        }

        /// <summary>
        /// These three wrappers differ only in the token type passed to GenerateToken.
        /// theidorsecret is a SysCert KId when useSysCert is true and the HMAC secret text
        /// otherwise.
        /// </summary>
        public static string GenerateTokenJWT(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience, DateTime theExpDateTime, string theidorsecret, bool useSysCert)
        {
            return GenerateToken(sp,userIdInClaim, theIssuer, theAudience, theExpDateTime, TokenTypeEnum.jwt, theidorsecret, useSysCert);
        }
        public static string GenerateTokenSAML2(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience, DateTime theExpDateTime, string theidorsecret, bool useSysCert)
        {
            return GenerateToken(sp, userIdInClaim, theIssuer, theAudience, theExpDateTime, TokenTypeEnum.saml2, theidorsecret, useSysCert);
        }
        public static string GenerateTokenSAML(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience, DateTime theExpDateTime, string theidorsecret, bool useSysCert)
        {
            return GenerateToken(sp, userIdInClaim, theIssuer, theAudience, theExpDateTime, TokenTypeEnum.saml, theidorsecret, useSysCert);
        }

        /// <summary>
        /// Builds signing credentials and a token descriptor, then lets the handler for keytype
        /// create and serialize the token. With useSysCert, the SysCert whose KId is theidorsecret
        /// supplies an RSA key used with RSA-SHA256, and a missing SysCert throws. Otherwise the
        /// ASCII bytes of theidorsecret become an HMAC-SHA256 key, so a 32-character secret gives a
        /// 256-bit key. Signing with RSA needs the SysCert to hold private parameters, meaning a
        /// non-empty D.
        /// </summary>
        private static string GenerateToken(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience, DateTime theExpDateTime, TokenTypeEnum keytype, string theidorsecret, bool useSysCert)
        {
            SigningCredentials credentials;
            if (useSysCert)
            {
                RsaSecurityKey sysCert = GetRsaSecurityKeyFromSysCert(sp, theidorsecret);
                if (sysCert!=null)
                    credentials = new SigningCredentials(sysCert, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
                else
                {
                    throw new Exception($"Did not get SysCert {theidorsecret}");
                }
            }
            else
            {
                var signingKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(theidorsecret));
                credentials = new SigningCredentials(signingKey, "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256");
            }
            var handler = (SecurityTokenHandler)null;
            SecurityToken token = null;
            // The user id goes into both the NameIdentifier and Email claims. With the JWT
            // handler's default outbound claim mapping, a NameIdentifier claim is written as
            // "nameid", which is the claim VerifyJWT reads first.
            var claimsIdentity = new ClaimsIdentity(new Claim[]
                    {
                            new Claim( ClaimTypes.NameIdentifier, userIdInClaim),
                            new Claim(ClaimTypes.Email, userIdInClaim),
                    });
            var claims = new Dictionary<string, object>() { { ClaimTypes.NameIdentifier, userIdInClaim } };
            switch (keytype)
            {
                case TokenTypeEnum.saml2:
                    handler = new Saml2SecurityTokenHandler();
                    break;
                case TokenTypeEnum.jwt:
                    handler = new JwtSecurityTokenHandler();
                    break;
                case TokenTypeEnum.saml:
                    handler = new SamlSecurityTokenHandler();
                    break;
            }
            // Reached only for a value outside the three enum members, such as an integer cast to
            // TokenTypeEnum.
            if (handler == null)
                throw new Exception("Unknown keytype " + keytype.ToString());
            var token1 = new SecurityTokenDescriptor
            {
                Subject = claimsIdentity,
                Expires = theExpDateTime,
                Issuer = theIssuer,
                IssuedAt = DateTime.UtcNow,
                Audience = theAudience,
                Claims = claims,
                SigningCredentials = credentials
            };
            token = handler.CreateToken(token1);
            return handler.WriteToken(token);
        }

        /// <summary>
        /// Decodes the base64 certificate and stores only its RSA public modulus and exponent on
        /// the SysCert. The private fields are stored as empty strings. It then copies the issuer,
        /// subject, serial number, thumbprint and validity dates. On success LastSeenError is set
        /// to "noerror". Any exception, such as bad base64 or a certificate without an RSA key
        /// (GetRSAPublicKey returns null), writes its message to LastSeenError instead of
        /// propagating.
        /// </summary>
        public static void InitSysCertFromCertString(IEcoServiceProvider sp, IObject theSysCert, string certbase64data)
        {
            try
            {
                X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(certbase64data));
                var publickey = cert.GetRSAPublicKey();
                var publicparams = publickey.ExportParameters(false);
                InitSysCertFromParams(sp, theSysCert, publicparams);
                ExtractCertInfo(sp, theSysCert, cert);

                HandleSysCertException(sp, theSysCert, null);
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, theSysCert, ex);
            }
        }

        /// <summary>
        /// Writes six certificate descriptors onto the SysCert in one action-language expression.
        /// The SubjectName and validity dates stored here are what GetSysCertAsCertString later
        /// uses to rebuild a certificate.
        /// </summary>
        private static void ExtractCertInfo(IEcoServiceProvider sp, IObject theSysCert, X509Certificate2 cert2)
        {
            var acl = sp.GetEcoService<IActionLanguageService>();
            var fact = sp.GetEcoService<IVariableFactoryService>();
            var vars = fact.CreateVariableList();
            vars.AddConstant("vIssuerName", cert2.IssuerName.Name);
            vars.AddConstant("vSubjectName", cert2.SubjectName.Name);
            vars.AddConstant("vSerialNumber", cert2.SerialNumber);
            vars.AddConstant("vThumbprint", cert2.Thumbprint);
            vars.AddConstant("vNotBefore", cert2.NotBefore);
            vars.AddConstant("vNotAfter", cert2.NotAfter);
            acl.Evaluate(theSysCert, "let c=self in (c.IssuerName:=vIssuerName;c.SubjectName:=vSubjectName;c.SerialNumber:=vSerialNumber;c.Thumbprint:=vThumbprint;c.NotBefore:=vNotBefore;c.NotAfter:=vNotAfter;c)", vars);

        }

        /// <summary>
        /// Rebuilds a certificate from the stored key. It creates an RSA key from the SysCert's
        /// parameters, builds a request for the stored SubjectName with SHA-256 and PKCS#1 padding,
        /// and self-signs it for the stored NotBefore to NotAfter range. Self-signing needs the
        /// private key, so a SysCert filled only with public parameters, such as one set up by
        /// InitSysCertFromCertString, fails. In that case the message goes to LastSeenError and an
        /// empty string is returned.
        /// </summary>
        public static string GetSysCertAsCertString(IEcoServiceProvider sp, IObject syscert)
        {
            try
            {
                RSAParameters parameters = GetRsaParametersFromSysCertIObject(sp, syscert);
                RSA publickey = RSA.Create(parameters);
                var subj = sp.GetEcoService<IOclService>().Evaluate(syscert, "self.SubjectName").GetValue<string>();
                DateTime notbefore = sp.GetEcoService<IOclService>().Evaluate(syscert, "self.NotBefore").GetValue<DateTime>();
                DateTime notafter = sp.GetEcoService<IOclService>().Evaluate(syscert, "self.NotAfter").GetValue<DateTime>();
                var cr = new CertificateRequest(subj, publickey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var cert = cr.CreateSelfSigned(notbefore, notafter);
                // The new self-signed certificate has its own serial number and thumbprint, and
                // these overwrite the values previously stored on the SysCert.
                ExtractCertInfo(sp, syscert, cert);
                HandleSysCertException(sp, syscert, null);
                // The DER form of the certificate is returned as base64 with a line break every 76
                // characters.
                string  keystring = Convert.ToBase64String(cert.Export(X509ContentType.Cert), Base64FormattingOptions.InsertLineBreaks);
                return keystring;
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, syscert, ex);
            }
            return "";
        }

        /// <summary>
        /// Stores each RSAParameters field as base64 on the SysCert. Private parts that are absent
        /// are stored as empty strings. GetRsaParametersFromSysCertIObject later reads an empty D
        /// as a public-only key. Nothing happens when the model has no SysCert class. Exceptions,
        /// including a null Modulus or Exponent rejected by ToBase64String, are written to
        /// LastSeenError.
        /// </summary>
        private static void InitSysCertFromParams(IEcoServiceProvider sp, IObject theSysCert, RSAParameters parameters)
        {
            try
            {
                var fact = sp.GetEcoService<IVariableFactoryService>();
                var acl = sp.GetEcoService<IActionLanguageService>();
                var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (claz != null)
                {
                    try
                    {
                        var vars = fact.CreateVariableList();
                        vars.AddConstant("vModulus", Convert.ToBase64String(parameters.Modulus));
                        vars.AddConstant("vExponent", Convert.ToBase64String(parameters.Exponent));
                        vars.AddConstant("vD", (parameters.D != null) ? Convert.ToBase64String(parameters.D) : "");
                        vars.AddConstant("vP", (parameters.P != null) ? Convert.ToBase64String(parameters.P) : "");
                        vars.AddConstant("vInverseQ", (parameters.InverseQ != null) ? Convert.ToBase64String(parameters.InverseQ) : "");
                        vars.AddConstant("vDP", (parameters.DP != null) ? Convert.ToBase64String(parameters.DP) : "");
                        vars.AddConstant("vDQ", (parameters.DQ != null) ? Convert.ToBase64String(parameters.DQ) : "");

                        vars.AddConstant("vQ", (parameters.Q != null) ? Convert.ToBase64String(parameters.Q) : "");

                        // All eight fields are assigned through a single action-language
                        // evaluation on theSysCert.
                        acl.Evaluate(theSysCert, "let c=self in (c.Modulus:=vModulus;c.Exponent:=vExponent;c.D:=vD;c.P:=vP;c.InverseQ:=vInverseQ;c.DP:=vDP;c.DQ:=vDQ;c.Q:=vQ;c)", vars);
                        HandleSysCertException(sp, theSysCert, null);
                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, theSysCert, ex);
            }
        }

        /// <summary>
        /// Writes "noerror" or the exception message into SysCert.LastSeenError. The success paths
        /// call it with null so that an earlier error message is replaced. It has no try of its
        /// own, so a failure here, for example with a null SysCert, propagates even when it was
        /// called from a catch block.
        /// </summary>
        private static void HandleSysCertException(IEcoServiceProvider sp, IObject theSysCert, Exception ex)
        {
            var fact = sp.GetEcoService<IVariableFactoryService>();
            var acl = sp.GetEcoService<IActionLanguageService>();
            var exmsg = "noerror";
            if (ex != null)
                exmsg = ex.Message;
            var vars = fact.CreateVariableList("vError", exmsg);
            acl.Evaluate(theSysCert, "self.LastSeenError:=vError", vars);
        }

        /// <summary>
        /// Returns the SysCert with this key id unchanged if one already exists, leaving its keys
        /// as they are. Otherwise it creates one, sets its Kid and fills it from parameters.
        /// Returns null when the model has no SysCert class or when creation throws, after logging
        /// the message.
        /// </summary>
        private static IElement CreateSysCertFromParams(IEcoServiceProvider sp, string kId, RSAParameters parameters)
        {
            var ocl = sp.GetEcoService<IOclService>();
            var fact = sp.GetEcoService<IVariableFactoryService>();
            var ops = sp.GetEcoService<IOclPsService>();
            var acl = sp.GetEcoService<IActionLanguageService>();

            var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
            if (claz != null)
            {
                try
                {
                    IObject existingSyscert = GetSysCertFromKeyId(sp, kId);
                    if (existingSyscert != null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("SysCerts already exists Kid=" + kId);
                        return existingSyscert;
                    }

                    var vars = fact.CreateVariableList("vKid", kId);
                    var res = acl.Evaluate("let c=SysCert.Create in (c.Kid:=vKid)", vars) as IObject;
                    InitSysCertFromParams(sp, res, parameters);
                    return res;
                }
                catch (Exception ex)
                {
                    SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern static SysCert, " + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Generates a new 2048-bit RSA key pair, exports the private parameters as well, and
        /// stores the whole pair on theObject, replacing any key already there. Errors end up in
        /// LastSeenError through InitSysCertFromParams.
        /// </summary>
        public static void GenerateRSAParams(IEcoServiceProvider sp, IObject theObject)
        {
            var sync = sp.GetAsyncSupportService();
            try
            {
                RSACryptoServiceProvider csp = new RSACryptoServiceProvider(2048);
                var pars = csp.ExportParameters(true);
                InitSysCertFromParams(sp, theObject, pars);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Persistence-side lookup that returns the first SysCert whose KId equals kId, or null. If
        /// several share an id, the first row returned wins.
        /// </summary>
        private static IObject GetSysCertFromKeyId(IEcoServiceProvider sp, string kId)
        {
            var fact = sp.GetEcoService<IVariableFactoryService>();
            var ocl = sp.GetEcoService<IOclService>();
            var ops = sp.GetEcoService<IOclPsService>();
            var acl = sp.GetEcoService<IActionLanguageService>();


            IModifiableVariableList vars;
            vars = fact.CreateVariableList("vKid", kId);
            IObjectList list = ops.Execute("SysCert.Allinstances->select(d|d.KId=vKid)", vars);

            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Builds an RsaSecurityKey from the SysCert with this KId and sets its KeyId to kId.
        /// Returns null when the SysCert class or record is missing or reading it throws. The key
        /// includes private parameters only when the SysCert has a non-empty D, and GenerateToken
        /// needs those to sign. VerifyJWT only needs the public part.
        /// </summary>
        public static RsaSecurityKey GetRsaSecurityKeyFromSysCert(IEcoServiceProvider sp, string kId)
        {
            var sync = sp.GetAsyncSupportService();
            RsaSecurityKey returnvalue = null;
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    var ocl = sp.GetEcoService<IOclService>();
                    var fact = sp.GetEcoService<IVariableFactoryService>();
                    var ops = sp.GetEcoService<IOclPsService>();
                    var acl = sp.GetEcoService<IActionLanguageService>();
                    var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                    if (claz != null)
                    {
                        try
                        {
                            IObject existingSyscert = GetSysCertFromKeyId(sp, kId);
                            if (existingSyscert != null)
                            {
                                var parameters = GetRsaParametersFromSysCertIObject(sp, existingSyscert);
                                RsaSecurityKey key = new RsaSecurityKey(parameters);
                                key.KeyId = kId;
                                returnvalue = key;
                                return;
                            }
                            else
                            {
                                SysUserInModelImplementation.LoggingOpportunity("KId not found:" + kId);
                            }
                        }
                        catch (Exception ex)
                        {
                            SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern SysCert, " + ex.Message);
                        }
                    }
                    // Reached on every path that did not return a key, so a missing record or an
                    // exception produces two log lines: the specific cause and this general one.
                    SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern SysCert");
                }
                finally
                {
                }
            });
            return returnvalue;
        }

        /// <summary>
        /// Reads the eight base64 attributes back into RSAParameters. Modulus and exponent are
        /// always set. The private parts are set only when D decodes to a non-empty array, so a
        /// public-only SysCert gives a key that can verify but not sign. Empty attributes decode to
        /// empty arrays. A null attribute value makes FromBase64String throw.
        /// </summary>
        private static RSAParameters GetRsaParametersFromSysCertIObject(IEcoServiceProvider sp, IObject SysCert)
        {
            var modulus = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.Modulus").GetValue<string>());
            var exponent = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.Exponent").GetValue<string>());
            var D = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.D").GetValue<string>());
            var P = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.P").GetValue<string>());
            var InverseQ = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.InverseQ").GetValue<string>());
            var DP = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.DP").GetValue<string>());
            var DQ = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.DQ").GetValue<string>());
            var Q = Convert.FromBase64String(sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.Q").GetValue<string>());
            var kId = sp.GetEcoService<IOclService>().Evaluate(SysCert, "self.KId").GetValue<string>();

            var pars = new RSAParameters();
            pars.Modulus = modulus;
            pars.Exponent = exponent;
            if (D.Length != 0)
            {
                pars.D = D;
                pars.P = P;
                pars.InverseQ = InverseQ;
                pars.DP = DP;
                pars.DQ = DQ;
                pars.Q = Q;
            }
            return pars;
        }



        /// <summary>
        /// Accepts a JWT issued outside this system and described by a SysExternalJWTDefinition.
        /// The kid in the token header selects the definition, and its stored Modulus and Exponent
        /// form the RSA key that must verify the signature. The handler's issuer, audience and
        /// lifetime checks are switched off, and expiry is checked by hand below. The identity is
        /// taken from preferred_username, else email, else name. The model's
        /// AcceptAndTransformUserName(id, audiences) maps it to a user name, or refuses by
        /// returning an empty string. The result is true only when that name belongs to an existing
        /// SysUser. username receives the transformed name even when no such user exists.
        /// </summary>
        public static bool TryLoginWithJWT(IEcoServiceProvider sp, string token, out string username)
        {
            username = "";
            var sync = sp.GetAsyncSupportService();
            bool result = false;
            string tempusername = "";
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    var req_t_handler = new JwtSecurityTokenHandler();
                    // Malformed input makes ReadJwtToken throw. The surrounding try has only a
                    // finally, so that exception is not caught in this method.
                    var jwttoken = req_t_handler.ReadJwtToken(token);
                    if (jwttoken == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result = false;
                        return;
                    }
                    var ocl = sp.GetEcoService<IOclService>();
                    var fact = sp.GetEcoService<IVariableFactoryService>();
                    var ops = sp.GetEcoService<IOclPsService>();
                    var acl = sp.GetEcoService<IActionLanguageService>();
                    var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysExternalJWTDefinition");
                    if (claz != null)
                    {
                        try
                        {
                            var mtacceptandtr = claz.AllMethods.GetItemByName("AcceptAndTransformUserName");
                            // The transform method must be class-scoped, return string and take
                            // two string parameters. Any other signature skips the block and ends
                            // at "Access denied".
                            if (mtacceptandtr != null &&
                                mtacceptandtr.OwnerScope == Eco.UmlRt.ScopeKind.skClass &&
                                mtacceptandtr.ReturnType != null &&
                                mtacceptandtr.ReturnType.ObjectType == typeof(string) &&
                                mtacceptandtr.Parameters.Count == 2 &&
                                mtacceptandtr.Parameters[0].Type.ObjectType == typeof(string) &&
                                mtacceptandtr.Parameters[1].Type.ObjectType == typeof(string))
                            {
                                var vars = fact.CreateVariableList("vKid", jwttoken.Header.Kid);
                                var aud = "";
                                bool first = true;
                                // The audiences are joined with commas, so ["api","web"] becomes
                                // "api,web". A token without audiences gives "".
                                foreach (var theaudpart in jwttoken.Audiences)
                                {
                                    if (!first)
                                        aud += ",";
                                    aud += theaudpart;
                                    first = false;
                                }
                                // Looks the definition up by the header kid. When several share a
                                // kid, the first one is used.
                                IObjectList list = sp.GetOclPsService().Execute("SysExternalJWTDefinition.Allinstances->select(d|d.Kid=vKid)", vars);
                                if (list.Count == 0)
                                {
                                    SysUserInModelImplementation.LoggingOpportunity("No SysExternalJWTDefinition matching Kid=" + jwttoken.Header.Kid);
                                    result = false;
                                    return;
                                }
                                string modulus = sp.GetEcoService<IOclService>().Evaluate(list[0], "self.Modulus").GetValue<string>();
                                string exponent = sp.GetEcoService<IOclService>().Evaluate(list[0], "self.Exponent").GetValue<string>();

                                RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
                                // FromBase64Url accepts both standard and URL-safe base64, because
                                // it only maps - and _ and restores missing padding.
                                rsaProvider.ImportParameters(new RSAParameters { Modulus = FromBase64Url(modulus), Exponent = FromBase64Url(exponent) });
                                var securityKey = new RsaSecurityKey(rsaProvider);
                                securityKey.KeyId = jwttoken.Header.Kid;
                                var validationParameters =
                                new TokenValidationParameters()
                                {
                                    RequireExpirationTime = true,
                                    RequireSignedTokens = true,
                                    ValidateAudience = false,
                                    ValidateIssuer = false,
                                    ValidateLifetime = false,
                                    ValidateIssuerSigningKey = false,
                                    IssuerSigningKey = securityKey,
                                };

                                SecurityToken validatedToken = null;
                                // ValidateToken throws when the signature does not match this key.
                                // The catch below logs that, and the method returns false.
                                var claimsPrincipal = req_t_handler.ValidateToken(token, validationParameters, out validatedToken);
                                var securityToken = validatedToken as JwtSecurityToken;
                                // Refuses any token whose ValidTo is less than five minutes after
                                // now. A token valid for another three minutes is refused the same
                                // way as an expired one.
                                if (securityToken.ValidTo < DateTime.UtcNow.AddMinutes(5))
                                {
                                    SysUserInModelImplementation.LoggingOpportunity("Token expired");
                                    result = false;
                                    return;
                                }
                                string name = "";
                                string email = "";
                                string preferred_username = "";
                                foreach (var cl in securityToken.Claims)
                                {
                                    // Claim types are compared in lower case. If a type appears
                                    // more than once, the later claim overwrites the earlier one.
                                    if (cl.Type.ToLower() == "name")
                                        name = cl.Value;
                                    else if (cl.Type.ToLower() == "email")
                                        email = cl.Value;
                                    else if (cl.Type.ToLower() == "preferred_username")
                                        preferred_username = cl.Value;
                                }
                                // A token carrying only preferred_username is refused here. When
                                // name or email is also present, preferred_username still takes
                                // priority below.
                                if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(name))
                                {
                                    SysUserInModelImplementation.LoggingOpportunity("Token does not contain name or email - cannot use");
                                    result = false;
                                    return;
                                }

                                var idToUse = preferred_username;
                                if (string.IsNullOrEmpty(idToUse)) idToUse = email;
                                if (string.IsNullOrEmpty(idToUse)) idToUse = name;

                                var vars2 = fact.CreateVariableList("vIdToUse", idToUse);
                                vars2.AddConstant("vAud", aud);
                                tempusername = acl.Evaluate(list[0], "self.AcceptAndTransformUserName(vIdToUse,vAud)", vars2).GetValue<string>();

                                if (string.IsNullOrEmpty(tempusername))
                                {
                                    SysUserInModelImplementation.LoggingOpportunity("AcceptAndTransformUserName return empty string so not allowed");
                                    result = false;
                                    return;
                                }
                                else
                                {
                                    // Only checks that the user exists. No password is involved,
                                    // because the verified signature and the model's transform
                                    // method decide access.
                                    var userenoughtoachieveollinfo = CommonAccount_FindByName(sp, tempusername);
                                    if (userenoughtoachieveollinfo != null)
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("Logged in " + userenoughtoachieveollinfo.UserName + " with jwt");
                                        result = true;
                                        return;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SysUserInModelImplementation.LoggingOpportunity("SysExternalJWTDefinition - check model pattern static SysExternalJWTDefinition.AcceptAndTransformUserName(user:string,audience:string):string, " + ex.Message);
                        }
                    }
                    SysUserInModelImplementation.LoggingOpportunity("Access denied");
                    result = false;
                }
                finally
                {
                }
            });
            username = tempusername;
            return result;
        }

        /// <summary>
        /// Lets the model map a token user to a SysUser through SysSingleton's
        /// TransformTokenUserToSysUser(tokenName, kid) method. That method must return SysUser and
        /// take two string parameters, and its result must be a SysUser object. A result that is
        /// new or dirty is saved at once so it exists in the database. On success the out
        /// parameters hold the object and its UserName. On any failure they stay null and "" and
        /// the result is false.
        /// </summary>
        public static bool TransformTokenUserToSysUser(IEcoServiceProvider sp, string tokenname,string theKId, out IObject theSysUser, out string theSysUserUserName)
        {
            theSysUser = null;
            theSysUserUserName = "";
            var sync = sp.GetAsyncSupportService();
            bool result = false;
            string theSysUserUserNametemp = "";
            IObject theSysUsertemp = null;
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    var ocl = sp.GetEcoService<IOclService>();
                    var fact = sp.GetEcoService<IVariableFactoryService>();
                    var ops = sp.GetEcoService<IOclPsService>();
                    var acl = sp.GetEcoService<IActionLanguageService>();
                    var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysSingleton");
                    if (claz != null)
                    {
                        try
                        {
                            var mttokenusertosysuser = claz.AllMethods.GetItemByName("TransformTokenUserToSysUser");
                            if (mttokenusertosysuser != null &&
                               mttokenusertosysuser.ReturnType != null &&
                               mttokenusertosysuser.ReturnType.ModeledName=="SysUser" &&
                               mttokenusertosysuser.Parameters.Count == 2 &&
                               mttokenusertosysuser.Parameters[0].Type.ObjectType == typeof(string) &&
                               mttokenusertosysuser.Parameters[1].Type.ObjectType == typeof(string))
                            {
                                var vars = fact.CreateVariableList("vKid", theKId);
                                vars.AddConstant("vTokenName", tokenname);
                                // Called on the singleton instance, with the token name as the
                                // first argument and the key id as the second.
                                var ressysuser = acl.Evaluate("SysSingleton.oclSingleton.TransformTokenUserToSysUser(vTokenName,vKid)", vars) as IObject;
                                if (ressysuser != null && ressysuser.UmlType != null && ressysuser.UmlType.Name == "SysUser")
                                {
                                    if (sp.GetStateService().IsNew(ressysuser) || sp.GetStateService().IsDirty(ressysuser))
                                    {
                                        sp.GetPersistenceService().UpdateDatabase(ressysuser);
                                    }
                                    theSysUsertemp = ressysuser;
                                    theSysUserUserNametemp = ocl.Evaluate(ressysuser, "self.UserName").GetValue<string>();
                                    SysUserInModelImplementation.LoggingOpportunity("Accepted token user " + tokenname+" as "+ theSysUserUserNametemp);
                                    result= true;
                                    return;
                                }
                                else
                                {
                                    SysUserInModelImplementation.LoggingOpportunity("NOT Accepted token user " + tokenname);
                                    result= false;
                                    return;
                                }
                            }
                            else
                            {
                                SysUserInModelImplementation.LoggingOpportunity("TransformTokenUserToSysUser - somethings is off with this method - no match "+ tokenname);
                            }
                        }
                        catch (Exception ex)
                        {
                            SysUserInModelImplementation.LoggingOpportunity("TransformTokenUserToSysUser - check model pattern static SysSingleton.TransformTokenUserToSysUser , " + ex.Message);
                        }
                    }
                    SysUserInModelImplementation.LoggingOpportunity("Access denied");
                    result = false;
                }
                finally
                {
                }
            });
            theSysUserUserName = theSysUserUserNametemp;
            theSysUser = theSysUsertemp;
            return result;
        }

        /// <summary>
        /// Reads the user name and both password fields that a login request placed in
        /// SysSingleton's transient attributes. It then blanks the two password attributes inside
        /// an undo transaction, rolling back and rethrowing if that fails. The user name attribute
        /// is left unchanged. All three attributes must exist and be non-persistent, otherwise an
        /// exception is thrown, so password text is never read from attributes that would be
        /// stored.
        /// </summary>
        public static void GetCurrentLoginRequestFromTransientsAndClearPWD(IEcoServiceProvider sp, out string theSysUserName, out string thePwd, out string thePwdConfirmed)
        {
            theSysUserName = "";
            thePwd = "";
            thePwdConfirmed = "";

            var sync = sp.GetAsyncSupportService();
            string theSysUserNametemp="";
            string thePwdtemp = "";
            string thePwdConfirmedtemp = "";
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    Eco.UmlRt.IClassifier c = sp.GetTypeSystemService().TypeSystem.GetClassifierByName("SysSingleton");
                    if (c != null)
                    {
                        var prop1 = (c.Features.GetItemByName("TransientLoginRequestUserName") as Eco.UmlRt.IAttribute);
                        var prop2 = (c.Features.GetItemByName("TransientLoginRequestPassword") as Eco.UmlRt.IAttribute);
                        var prop3 = (c.Features.GetItemByName("TransientLoginRequestPasswordConfirmed") as Eco.UmlRt.IAttribute);
                        if (prop1 != null && prop2!=null && prop3!=null)
                        {
                            if (!prop1.Persistent && !prop2.Persistent && !prop3.Persistent)
                            {
                                theSysUserNametemp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestUserName").GetValue<string>();
                                var pwdhashi = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestPassword");
                                var pwdhashconfirmedi = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestPasswordConfirmed");
                                thePwdtemp = pwdhashi.GetValue<string>();
                                thePwdConfirmedtemp = pwdhashconfirmedi.GetValue<string>();
                                sp.GetUndoService().StartTransaction();
                                try
                                {
                                    pwdhashi.SetValue("");
                                    pwdhashconfirmedi.SetValue("");
                                    sp.GetUndoService().CommitTransaction();
                                }
                                catch
                                {
                                    sp.GetUndoService().RollbackTransaction();
                                    throw;
                                }
                                return;
                            }
                        }
                    }
                    throw new Exception("We expect SysSingleton.oclSingleton.TransientLoginRequestUserName, TransientLoginRequestPassword and TransientLoginRequestPasswordConfirmed to exist and be transient");
                }
                finally
                {
                }
                return;
            });
            theSysUserName = theSysUserNametemp;
            thePwd = thePwdtemp;
            thePwdConfirmed = thePwdConfirmedtemp;
        }

        /// <summary>
        /// Verifies a JWT signed with one of this system's SysCerts. The header kid selects the
        /// SysCert, and its key must verify the signature. theKId is set from the header before
        /// verification, so callers receive it even when the result is false. Apart from the
        /// five-minute expiry rule below, the handler's lifetime, issuer and audience checks are
        /// off.
        /// </summary>
        public static bool VerifyJWT(IEcoServiceProvider sp, string token, out string username, out string theKId)
        {
            var sync = sp.GetAsyncSupportService();
            string usernametemp="";
            string theKIdtemp = "";
            bool result = false;
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    var req_t_handler = new JwtSecurityTokenHandler();
                    var jwttoken = req_t_handler.ReadJwtToken(token);
                    if (jwttoken == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result = false;
                        return;
                    }
                    var ocl = sp.GetEcoService<IOclService>();
                    var fact = sp.GetEcoService<IVariableFactoryService>();
                    var ops = sp.GetEcoService<IOclPsService>();
                    var acl = sp.GetEcoService<IActionLanguageService>();
                    theKIdtemp = jwttoken.Header.Kid;
                    RsaSecurityKey key = GetRsaSecurityKeyFromSysCert(sp, jwttoken.Header.Kid);
                    // A missing key throws an exception without a message. The try here has only a
                    // finally, so the exception leaves this method.
                    if (key == null)
                        throw new Exception();
                    var validationParams = new TokenValidationParameters()
                    {
                        RequireExpirationTime = true,
                        RequireSignedTokens = true,
                        ValidateAudience = false,
                        ValidateIssuer = false,
                        ValidateLifetime = false,
                        ValidateIssuerSigningKey = false,
                        IssuerSigningKey = key,
                    };

                    SecurityToken validatedToken = null;
                    var claimsPrincipal = req_t_handler.ValidateToken(token, validationParams, out validatedToken);
                    var securityToken = validatedToken as JwtSecurityToken;
                    // The same five-minute rule as in TryLoginWithJWT applies: a token expiring
                    // within five minutes is refused.
                    if (securityToken.ValidTo < DateTime.UtcNow.AddMinutes(5))
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Token expired");
                        result = false;
                        return;
                    }
                    usernametemp = "";
                    // A nameid claim wins and stops the loop. Without one, the last name or email
                    // claim in token order wins: claims [name=A, email=b] give "b", and claims
                    // [email=b, name=A] give "A".
                    foreach (var cl in securityToken.Claims)
                    {
                        if (cl.Type.ToLower() == "nameid")
                        {
                            usernametemp = cl.Value;
                            break;
                        }
                        if (cl.Type.ToLower() == "name")
                        {
                            usernametemp = cl.Value;
                            continue;
                        }
                        if (cl.Type.ToLower() == "email")
                            usernametemp = cl.Value;
                    }
                    if (string.IsNullOrEmpty(usernametemp))
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Token does not contain name or email - cannot use");
                        result = false;
                        return;
                    }
                    result = true;
                }
                finally
                {
                }
            });
            username = usernametemp;
            theKId = theKIdtemp;
            return result;
        }

        /// <summary>
        /// Validates a SAML2 token. The IdP's verification key comes from
        /// SysSingleton.SysCertOfSAMLIdp, or from the SysCert with the given KId when that
        /// attribute is empty. If the document root holds an EncryptedAssertion, the AES key is
        /// decrypted with SysCertWeGaveToSAMLIdp's private key, and the decrypted assertion
        /// replaces the token text before parsing. The user name is the assertion's NameId,
        /// replaced by the value of the claim with the OID-style type when the principal has that
        /// claim.
        /// </summary>
        public static bool VerifySAML2(IEcoServiceProvider sp, string token, ref string KId, out string username,out ClaimsPrincipal claimsprincipal)
        {
            string usernametemp = "";
            ClaimsPrincipal claimsprincipaltemp = null;
            username = "";
            claimsprincipal = null;


            string KIdtemp = KId;
            bool result = false;
            var sync = sp.GetAsyncSupportService();

            // Input not starting with "<" is treated as base64 in either alphabet and decoded as
            // UTF-8 XML.
            if (token != null && !token.StartsWith("<"))
            {
                //strange fix that needs to be there for some incoming SAMLReqest-require fix
                byte[] data = FromBase64Url(token);
                token = Encoding.UTF8.GetString(data);
            }


            IObject theIOSysCertOfSAMLIdp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.SysCertOfSAMLIdp") as IObject;

            IObject theIOSysCertWeGaveToSAMLIdp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.SysCertWeGaveToSAMLIdp") as IObject;

            // This fallback and its early return run before the async task, so an unknown IdP
            // certificate ends the call without parsing the token.
            if (theIOSysCertOfSAMLIdp == null)
            {
                //in case of missing oclattributes in model try Kid-lookup
                theIOSysCertOfSAMLIdp = GetSysCertFromKeyId(sp, KId);
                if (theIOSysCertOfSAMLIdp == null)
                {
                    SysUserInModelImplementation.LoggingOpportunity("SysSingleton.oclSingleton.SysCertWeGaveToSAMLIdp returned null  AND KId lookup returned null");
                    return false;
                }
            }
            if (string.IsNullOrEmpty(KId))
                KId = sp.GetEcoService<IOclService>().Evaluate(theIOSysCertOfSAMLIdp, "KId").GetValue<string>();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    // ShowPII is a static, process-wide switch. Once set here, library exception
                    // messages include token details, and those messages reach LoggingOpportunity
                    // below.
                    IdentityModelEventSource.ShowPII = true;
                    var handler = new Saml2SecurityTokenHandler();
                    // The parsed document is used only to detect encryption. The handler is given
                    // the token string itself.
                    XDocument document = XDocument.Parse(token);
                    string assertionns = "urn:oasis:names:tc:SAML:2.0:assertion";
                    var xenc = "http://www.w3.org/2001/04/xmlenc#";

                    if (document.Root != null && document.Root.Element(XName.Get("EncryptedAssertion", assertionns)) != null)
                    {

                        XElement encryptedAssertion = document.Root.Element(XName.Get("EncryptedAssertion", assertionns));
                        if (encryptedAssertion != null)
                        {
                            // If EncryptedData, KeyInfo, EncryptedKey or CipherData is missing,
                            // the result is null and decryption is skipped, so the token is read
                            // as it is.
                            string encryptedKey = encryptedAssertion.Element(XName.Get("EncryptedData", xenc))?.Element(XName.Get("KeyInfo", "http://www.w3.org/2000/09/xmldsig#"))?.Element(XName.Get("EncryptedKey", xenc))?.Element(XName.Get("CipherData", xenc))?.Element(XName.Get("CipherValue", xenc)).Value;
                            string encryptedValue = encryptedAssertion.Element(XName.Get("EncryptedData", xenc))?.Element(XName.Get("CipherData", xenc))?.Element(XName.Get("CipherValue", xenc)).Value;

                            if (encryptedKey != null && encryptedValue != null)
                            {
                                RSACryptoServiceProvider rsaCrypto = GetRSA(sp, theIOSysCertWeGaveToSAMLIdp);

                                // The stored symmetric key is unwrapped with OAEP padding (the
                                // true argument). GetRSA needs all eight fields of
                                // SysCertWeGaveToSAMLIdp to be filled.
                                byte[] decryptedAesKey = rsaCrypto.Decrypt(Convert.FromBase64String(encryptedKey), true);
                                // IV is one block of size of block-size which is 128 in AES

                                using (Aes aes = Aes.Create())
                                {
                                    // CipherValue holds the IV followed by the ciphertext. 80
                                    // decoded bytes give a 16-byte IV and 64 bytes of ciphertext.
                                    byte[] combinedIvCt = Convert.FromBase64String(encryptedValue);
                                    byte[] iv = new byte[16];
                                    for (int i = 0; i < 16; i++)
                                        iv[i] = combinedIvCt[i];
                                    byte[] cipherText = new byte[combinedIvCt.Length - 16];
                                    for (int i = 16; i < combinedIvCt.Length; i++)
                                        cipherText[i - 16] = combinedIvCt[i];

                                    aes.Padding = PaddingMode.PKCS7;
                                    aes.Key = decryptedAesKey;
                                    aes.IV = iv;
                                    // The decrypted assertion text replaces token, so
                                    // ReadSaml2Token below parses the plain assertion and not the
                                    // encrypted envelope.
                                    token = DecryptStringFromBytes_Aes(cipherText, decryptedAesKey, iv);
                                }
                            }
                        }
                    }

                    var req_t_handler = handler;
                    // ReadSaml2Token throws on XML it cannot read. The surrounding try has only a
                    // finally, so that exception is not caught in this method.
                    var jwttoken = req_t_handler.ReadSaml2Token(token);
                    if (jwttoken == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result = false;
                        return;
                    }
                    var ocl = sp.GetEcoService<IOclService>();
                    var fact = sp.GetEcoService<IVariableFactoryService>();
                    var ops = sp.GetEcoService<IOclPsService>();
                    var acl = sp.GetEcoService<IActionLanguageService>();

                    // Only the public parameters of the IdP certificate are needed, because the
                    // key is used to check signatures.
                    RsaSecurityKey rsakey = new RsaSecurityKey(GetRsaParametersFromSysCertIObject(sp, theIOSysCertOfSAMLIdp));
                    if (rsakey == null)
                        throw new Exception();
                    rsakey.KeyId = KIdtemp;

                    try
                    {
                        var validationParams = new TokenValidationParameters()
                        {
                            RequireExpirationTime = true,
                            RequireSignedTokens = true,
                            ValidateAudience = false,
                            ValidateIssuer = false,
                            ValidateLifetime = false,
                            ValidateIssuerSigningKey = true,
                            IssuerSigningKeyResolver = (String thetoken, SecurityToken securityToken, string kid, TokenValidationParameters thevalidationParameters) =>
                            {
                                return new RsaSecurityKey[] { rsakey };
                            },
                            ValidateTokenReplay=false
                        };

                        SecurityToken validatedToken = null;
                        claimsprincipaltemp = req_t_handler.ValidateToken(token, validationParams, out validatedToken);

                        if (validatedToken == null)
                        {
                            SysUserInModelImplementation.LoggingOpportunity("SAML2 Token did not validate ");
                            result = false;
                            return;
                        }
                        var securityToken = validatedToken as Saml2SecurityToken;
                        // Unlike the JWT checks, this allows five minutes of grace after expiry. A
                        // token that expired three minutes ago passes, and one that expired six
                        // minutes ago is refused.
                        if (securityToken.ValidTo < DateTime.UtcNow.AddMinutes(-5))
                        {
                            SysUserInModelImplementation.LoggingOpportunity("Token expired");
                            result = false;
                            return;
                        }
                        // A subject without a NameId throws here. The catch below logs it and the
                        // result is false.
                        usernametemp = securityToken.Assertion.Subject.NameId.Value;

                        var cl1 = claimsprincipaltemp.FindFirst("urn:oid:0.9.2342.19200300.100.1.3");
                        if (cl1 != null)
                        {
                            usernametemp = cl1.Value;
                        }

                        if (string.IsNullOrEmpty(usernametemp))
                        {
                            SysUserInModelImplementation.LoggingOpportunity("Token does not contain Id name, nor a email-claim - cannot use");
                            result = false;
                            return;
                        }

                        SysUserInModelImplementation.LoggingOpportunity("Name in SAML2 token in " + usernametemp);
                        result = true;
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any validation failure, such as a bad signature, lands here, and the
                        // method returns false after the "Access denied" log.
                        SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern SysCert, " + ex.Message);
                    }
                    SysUserInModelImplementation.LoggingOpportunity("Access denied");
                    result = false;
                }
                finally
                {
                }
            });
            username = usernametemp;
            claimsprincipal = claimsprincipaltemp;
            KId = KIdtemp;
            return result;
        }

        /// <summary>
        /// Restores padding to a multiple of four and maps the URL-safe characters back. Length 10
        /// leaves remainder 2, so "====" from index 2 adds "==" to make 12 characters. Remainder 1
        /// adds "===", which Convert rejects, as no valid base64 has that length. Standard base64
        /// input passes through unchanged.
        /// </summary>
        private static byte[] FromBase64Url(string base64Url)
        {
            string padded = base64Url.Length % 4 == 0
                ? base64Url : base64Url + "====".Substring(base64Url.Length % 4);
            string base64 = padded.Replace("_", "/")
                                   .Replace("-", "+");
            return Convert.FromBase64String(base64);
        }

        /// <summary>
        /// Same query as CommonAccount_FindLogin, but the provider and key are compared without
        /// trimming.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindByExternalLogin(IEcoServiceProvider sp, string loginProvider, string providerKey)
        {
            IUserNorviRen result = null;
            var vars = sp.GetEcoService<Eco.Services.IVariableFactoryService>().CreateVariableList();
            vars.AddConstant("vLP", loginProvider);
            vars.AddConstant("vPK", providerKey);
            var sync = sp.GetAsyncSupportService();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                result = First(sp.GetOclPsService().Execute("SysExternalLogin.allinstances->select((loginprovider=vLP) and (providerkey=vPK)).SysUser",vars));
            });
            return result;
        }

        /// <summary>
        /// Adds the login to the model user behind the adaptor and saves it. An adaptor whose
        /// LookedUpUserNorviRen is null is ignored. The method returns 0 in both cases.
        /// </summary>
        internal static int Common_AddExternalLogin(IEcoServiceProvider sp, core.SysUserAdaptor user, UserLoginInfo login)
        {
            if (user.LookedUpUserNorviRen != null)
            {
                user.LookedUpUserNorviRen.AddLogin(login);
                user.LookedUpUserNorviRen.Save();
            }
            return 0;
        }

        internal static IList<UserLoginInfo> CommonAccount_GetExternalLoginsForUser(IEcoServiceProvider sp, core.SysUserAdaptor user)
        {
            return new List<UserLoginInfo>();
        }

        internal static int Common_RemoveExternalLogin(IEcoServiceProvider sp, core.SysUserAdaptor user, string loginProvider, string providerKey)
        {
            return 0;
        }

        /// <summary>
        /// Decrypts with OAEP padding using the SysCert's key pair read by GetRSA, writing the
        /// outcome to LastSeenError. Returns null when the model has no SysCert class or decryption
        /// throws.
        /// </summary>
        public static byte[] RSADecrypt(IEcoServiceProvider sp, IObject theSysCert, byte[] theData)
        {
            try
            {
                var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (claz != null)
                {
                    try
                    {
                        RSACryptoServiceProvider rsa = GetRSA(sp, theSysCert); 
                        byte[] res = rsa.Decrypt(theData, true);
                        HandleSysCertException(sp, theSysCert, null);
                        return res;
                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, theSysCert, ex);
            }
            return null;
        }
        /// <summary>
        /// Decrypts AES in its default CBC mode with padding removal switched off. It reads the
        /// plaintext character by character through a UTF-8 StreamReader, then removes as many
        /// trailing characters as the value of the last character read, which undoes block padding.
        /// If the final block ends in four bytes of value 4, four characters are removed.
        /// VerifySAML2 uses it for encrypted assertions.
        /// </summary>
        public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlg = Aes.Create())
            {

                aesAlg.Key = Key;
                aesAlg.IV = IV;
                aesAlg.Padding = PaddingMode.None;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(cipherText))
                {
                    using (System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (System.IO.StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt))
                        {

                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            var resultstr = "";
                            var pos = 0;
                            var lastbyte = 0;
                            try
                            {
                                // If reading throws partway, the text read so far is returned as
                                // it is, with no padding removed.
                                while (!srDecrypt.EndOfStream)
                                {
                                    var bytr = srDecrypt.Read();
                                    lastbyte = bytr;
                                    resultstr += ((char)bytr).ToString();
                                    pos++;
                                }
                            }
                            catch (Exception)
                            {

                                return resultstr;
                            }
                            // A last value of 0, which happens when nothing was read or the text
                            // ends in a NUL, leaves the text untouched. The count is in
                            // characters, which equals bytes because padding values are
                            // single-byte characters.
                            if (lastbyte > 0)
                            {
                                resultstr = resultstr.Substring(0, resultstr.Length - lastbyte);
                            }
                            return resultstr;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Builds an RSA provider from all eight stored fields. Unlike
        /// GetRsaParametersFromSysCertIObject, it always fills the private parts too, so the
        /// encrypt and decrypt helpers work from SysCerts that hold a full key pair.
        /// </summary>
        private static RSACryptoServiceProvider GetRSA(IEcoServiceProvider sp, IObject theSysCert)
        {
            var fact = sp.GetEcoService<IVariableFactoryService>();
            var ocl = sp.GetEcoService<IOclService>();
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            RSAParameters pars;

            pars = new RSAParameters();
            pars.Modulus = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.Modulus").GetValue<string>());
            pars.Exponent = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.Exponent").GetValue<string>());
            pars.D = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.D").GetValue<string>());
            pars.P = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.P").GetValue<string>());
            pars.InverseQ = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.InverseQ").GetValue<string>());
            pars.DP = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.DP").GetValue<string>());
            pars.DQ = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.DQ").GetValue<string>());
            pars.Q = Convert.FromBase64String(ocl.Evaluate(theSysCert, "self.Q").GetValue<string>());
            rsa.ImportParameters(pars);
            return rsa;
        }

        /// <summary>
        /// Encrypts with OAEP padding using the key read by GetRSA, writing the outcome to
        /// LastSeenError. Returns null when the model has no SysCert class or encryption throws.
        /// </summary>
        public static byte[] RSAEncrypt(IEcoServiceProvider sp, IObject theSysCert, byte[] theData)
        {
            try
            {


                var claz = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (claz != null)
                {
                    try
                    {
                        RSACryptoServiceProvider rsa = GetRSA(sp, theSysCert);
                        byte[] res = rsa.Encrypt(theData, true);
                        HandleSysCertException(sp, theSysCert, null);
                        return res;
                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, theSysCert, ex);
            }
            return null;
        }

        /// <summary>
        /// Copies a ClaimsPrincipal onto the user's SysUserClaim objects, keyed by claim type. The
        /// first claim of each type is used. An existing SysUserClaim of that type gets the new
        /// value, and missing types get new objects. Existing claims whose type no longer appears
        /// are deleted if deletable. The session is then found or created and stamped with the
        /// login details, and finally every dirty object in the EcoSpace is saved.
        /// </summary>
        internal static void ReCreateClaims(IEcoServiceProvider sp, IObject theSysUserIO, ClaimsPrincipal claimsprincipal, string sessionid, string useragent, string loginmethod, string remoteIPDetails)
        {
            var sync = sp.GetAsyncSupportService();
            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                IObjectList existingclaims = sp.GetOclService().Evaluate(theSysUserIO, "self.SysUserClaims") as IObjectList;

                var allclaimdict = new Dictionary<string, IObject>();
                var existingclaimdict = new Dictionary<string, IObject>();
                foreach (IObjectInstance o in existingclaims)
                {
                    var claimt = sp.GetOclService().Evaluate(o, "self.ClaimType").GetValue<string>();
                    // If the user already has several claims of one type, only the first is
                    // tracked. The others are neither updated nor deleted.
                    if (!existingclaimdict.ContainsKey(claimt))
                        existingclaimdict.Add(claimt, o);
                }


                // When Claims is null, allclaimdict stays empty and the loop further down deletes
                // every deletable existing claim.
                if (claimsprincipal.Claims != null)
                {
                    foreach (var claim in claimsprincipal.Claims)
                    {
                        // A later claim of a type already handled is skipped, so the first value
                        // wins.
                        if (allclaimdict.ContainsKey(claim.Type))
                            continue;
                        IObject tobeclaim;
                        if (existingclaimdict.TryGetValue(claim.Type, out tobeclaim))
                        {
                            tobeclaim.Properties["ClaimValue"].AsObject = claim.Value;
                            allclaimdict.Add(claim.Type, tobeclaim);
                            continue;
                        }

                        var newoclass = sp.GetObjectFactoryService().CreateNewObject("SysUserClaim");
                        newoclass.Properties["Issuer"].SetValue(claim.Issuer);
                        newoclass.Properties["ClaimType"].SetValue(claim.Type);
                        newoclass.Properties["ClaimValue"].SetValue(claim.Value);
                        newoclass.Properties["ValueType"].SetValue(claim.ValueType);
                        newoclass.Properties["OriginalIssuer"].SetValue(claim.OriginalIssuer);
                        newoclass.Properties["SysUser"].SetValue(theSysUserIO.AsObject);

                        allclaimdict.Add(claim.Type, newoclass);
                    }

                    foreach (var theclaimobj in allclaimdict.Values)
                    {
                        int maxlen;
                        // The limit comes from the ClaimValue attribute's Eco.Length tag, or 255
                        // without a tag. A value of -1 disables the check. A 300-character value
                        // under the default limit becomes "CLAIM VALUE WAS TOO LONG 300".
                        string lenstring = theclaimobj.Properties["ClaimValue"].StructuralFeature.TaggedValues.ValueForTag("Eco.Length", "255");
                        if (int.TryParse(lenstring, out maxlen))
                        {
                            string currentvalue = (string)theclaimobj.Properties["ClaimValue"].AsObject;
                            if (!string.IsNullOrEmpty(currentvalue) && maxlen > -1 && maxlen < currentvalue.Length)
                            {
                                theclaimobj.Properties["ClaimValue"].SetValue("CLAIM VALUE WAS TOO LONG "+currentvalue.Length);
                            }
                        }
                    }
                }
                //remove not used claims
                foreach (var kp in existingclaimdict)
                {
                    if (!allclaimdict.ContainsKey(kp.Key))
                        if (kp.Value.IsDeletable)
                            kp.Value.Delete();
                }
                var sysse = FindExistingOrCreateAndAssignSysSession(theSysUserIO, sessionid);
                if (sysse!=null)
                {
                    sysse.Properties["LoginMethod"].SetValue(loginmethod);
                    sysse.Properties["RemoteIp"].SetValue(remoteIPDetails);
                    if (!string.IsNullOrEmpty(useragent))
                        sysse.Properties["UserAgentString"].SetValue(useragent.Substring(0, Math.Min(useragent.Length, 255)));
                }
                // Saves every dirty object in the EcoSpace, not only the claims and session
                // changed above.
                sp.GetPersistenceService().UpdateDatabaseWithList<IObjectInstance>(sp.GetEcoService<Eco.Services.IDirtyListService>().AllDirtyObjects());
            });
        }


        /// <summary>
        /// Exchanges an OAuth2 authorization code at the tenant's v2.0 token endpoint for the
        /// current user and stores the access and refresh tokens on that user. Tenant, client id,
        /// scope, redirect URI and client secret are read from SysSingleton's Office365 attributes.
        /// The result is a status string: "PatternProblem-SysUser" without the user pattern,
        /// "NoSysUserLoggedIn", "NoOffice365TennantIdFound", the response body when the endpoint
        /// reports an error, or "ok".
        /// </summary>
        public static string AzureGetTokensFromCode(IEcoServiceProvider sp, string code, string state, string session_state)
        {
            string returnstring = "PatternProblem-SysUser";
            var sync = sp.GetAsyncSupportService();

            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                if (DoWeEvenHaveUserModelPattern(sp))
                {
                    returnstring = $"NoSysUserLoggedIn";
                    var user = GetExistingUser(sp);
                    if (user != null && user.AsIObject()!=null && !user.AsIObject().IsNull())
                    {
                        returnstring = "NoOffice365TennantIdFound";
                        var tennantid = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365TennantId").GetValue<string>();
                        if (!string.IsNullOrEmpty(tennantid))
                        {

                            string tokenEndpoint = $"https://login.microsoftonline.com/{tennantid}/oauth2/v2.0/token";


                            var clientId = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientId").GetValue<string>();
                            var scope = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Scope").GetValue<string>();
                            var redirect = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Redirect").GetValue<string>();
                            var clientSecret = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientSecret").GetValue<string>();

                            HttpClient client = new HttpClient();
                            Dictionary<string, string> tokenRequestBody = new Dictionary<string, string>
                        {
                            {"client_id",clientId},
                            {"scope", scope },
                            {"code", code },
                            {"redirect_uri", redirect },
                            {"grant_type", "authorization_code" },
                            {"client_secret",clientSecret}
                        };

                            var requestContent = new FormUrlEncodedContent(tokenRequestBody);
                            // Blocks on Result inside the waited task, so the caller stays blocked
                            // for the whole HTTP round trip.
                            HttpResponseMessage tokenResponse = client.PostAsync(tokenEndpoint, requestContent).Result;
                            if (tokenResponse.IsSuccessStatusCode)

                            {
                                var jsonContent = tokenResponse.Content.ReadAsStringAsync().Result;

                                JObject tokens = JObject.Parse(jsonContent);

                                string access_token = tokens["access_token"].Value<string>();
                                string refresh_token = "";
                                var reftok = tokens["refresh_token"];
                                // The refresh token is stored as "" when the response has none.
                                if (reftok != null && reftok.Value<string>() != null)
                                    refresh_token = reftok.Value<string>();

                                returnstring = "noSysUser.Office365AccessToken";
                                var io = user.AsIObject();
                                if (io.Properties["Office365AccessToken"] != null)
                                {
                                    io.Properties["Office365AccessToken"].SetValue(access_token);
                                    io.Properties["Office365RefreshToken"].SetValue(refresh_token);
                                    // The user object is written to the database only when it has
                                    // the Office365AccessToken property.
                                    sp.GetPersistenceService().UpdateDatabase(io);
                                }
                                returnstring = "ok";
                            }
                            else
                            {
                                var jsonContent = tokenResponse.Content.ReadAsStringAsync().Result;

                                returnstring = jsonContent;
                            }
                        }
                    }
                }
            });
            return returnstring;
        }
        //Office365 need to renew now and then...
        public static string Office365RefreshAccessToken(HttpClient client, IObject currentuser)
        {
            string returnstring = "PatternProblem-SysUser";
            // The provider comes from the user object itself, so currentuser must not be null even
            // though it is tested again inside the task.
            var sp = currentuser.ServiceProvider;
            var sync = sp.GetAsyncSupportService();

            sync.PerformTaskAsyncWaitUntilFinished(() =>
            {
                if (DoWeEvenHaveUserModelPattern(sp))
                {
                    returnstring = $"NoSysUserLoggedIn";
                    if (currentuser != null && currentuser.AsIObject() != null && !currentuser.AsIObject().IsNull())
                    {
                        returnstring = "NoOffice365TennantIdFound";
                        var tennantid = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365TennantId").GetValue<string>();
                        if (!string.IsNullOrEmpty(tennantid))
                        {

                            string tokenEndpoint = $"https://login.microsoftonline.com/{tennantid}/oauth2/v2.0/token";


                            var clientId = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientId").GetValue<string>();
                            var scope = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Scope").GetValue<string>();
                            var redirect = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Redirect").GetValue<string>();
                            var clientSecret = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientSecret").GetValue<string>();
                            var refreshToken = currentuser.Properties["Office365RefreshToken"].GetValue<string>();

                            Dictionary<string, string> tokenRequestBody = new Dictionary<string, string>
                        {
                            {"client_id",clientId},
                            {"scope", scope },
                            {"refresh_token", refreshToken },
                            {"redirect_uri", redirect },
                            {"grant_type", "refresh_token" },
                            {"client_secret",clientSecret}
                        };

                            var requestContent = new FormUrlEncodedContent(tokenRequestBody);
                            HttpResponseMessage tokenResponse = client.PostAsync(tokenEndpoint, requestContent).Result;
                            if (tokenResponse.IsSuccessStatusCode)

                            {
                                var jsonContent = tokenResponse.Content.ReadAsStringAsync().Result;

                                JObject tokens = JObject.Parse(jsonContent);

                                // Only the new access token is kept. Any refresh token in the
                                // response is not read.
                                string access_token = tokens["access_token"].Value<string>();
                                returnstring = "noSysUser.Office365AccessToken";
                                if (currentuser.Properties["Office365AccessToken"] != null)
                                {
                                    currentuser.Properties["Office365AccessToken"].SetValue(access_token);
                                    returnstring = "ok";
                                }
                            }
                            else
                            {
                                var jsonContent = tokenResponse.Content.ReadAsStringAsync().Result;

                                returnstring = jsonContent;
                            }
                        }
                    }
                }
            });
            return returnstring;
        }
    }
}
