/*
 * Keeps SysUser objects of an Eco model in step with ASP.NET Identity logins, and issues and
 * checks tokens against keys stored in the model. Users are found by id, name or external login
 * through OCL queries run inside PerformTaskAsyncWaitUntilFinished, and
 * InstallUserInSysSingletonFromName places the chosen user, with an optional SysSession, into
 * SysSingleton.oclSingleton.CurrentUser. RSA key material lives as base64 strings on SysCert
 * objects; InitSysCertFromParams writes it, and GetRsaParametersFromSysCertIObject or GetRSA read
 * it back for signing, JWT and SAML2 checks and RSA encryption. Many steps first look up model
 * classes, attributes or methods by name, and log or return null, false or an empty string when
 * the model lacks them. SysCert operations record their outcome in LastSeenError, and the
 * Office365 helpers trade a code or refresh token for tokens kept on the current user.
 */
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;
using Microsoft.AspNet.Identity;
using Microsoft.IdentityModel.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Tokens.Saml;
using Microsoft.IdentityModel.Tokens.Saml2;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace NorviRen.ASPNETIdentity
{
    /// <summary>
    /// Instance members satisfy IUserNorviRenManager by delegating to the static Common* methods,
    /// so code that holds only an IEcoServiceProvider can use the same lookups without an instance.
    /// </summary>
    public class SysUserManager : IUserNorviRenManager
    {
        /// <summary>
        /// With a null provider there is nowhere to create objects, so a wrapper around a null
        /// element comes back and no id is set. Otherwise a new, unsaved SysUser is created in the
        /// EcoSpace and given a fresh GUID string as its id; InstallUserInSysSingletonFromName
        /// later replaces that id with the user name.
        /// </summary>
        public static IUserNorviRen Common_CreateNew(IEcoServiceProvider sp)
        {
        if (sp==null)
            return new SysUserInModelImplementation(null);

            var result = new SysUserInModelImplementation(sp.GetObjectFactoryService().CreateNewObject("SysUser"));
            result.SetId(Guid.NewGuid().ToString());
            return result;
        }


        /// <summary>
        /// Instance forms used through IUserNorviRenManager; each forwards straight to the matching
        /// static method, so both kinds of caller share one behaviour.
        /// </summary>
        public IUserNorviRen CreateNew(IEcoServiceProvider sp)
        {
            return Common_CreateNew(sp);
        }

        public IUserNorviRen FindById(IEcoServiceProvider sp, string id)
        {
            return CommonAccount_FindById(sp,id);
        }
        /// <summary>
        /// Only the first element is wrapped, so when a query matches several SysUser objects the
        /// rest are ignored; an empty list gives null. Callers pass the result of an OCL PS query.
        /// </summary>
        static IUserNorviRen First(IObjectList objectList)
        {
            if (objectList.Count > 0)
            {
                return new SysUserInModelImplementation(objectList[0]);
            }
            return null;
        }

        public IUserNorviRen FindByName(IEcoServiceProvider sp, string name)
        {
            return CommonAccount_FindByName(sp,name);
        }

        /// <summary>
        /// Always returns a wrapper, even when CurrentUser is unset, so callers must test the
        /// wrapped element (as AzureGetTokensFromCode does with IsNull) rather than test the result
        /// for null. It assumes the SysSingleton pattern exists; HasExistingUser checks that first.
        /// </summary>
        static public IUserNorviRen GetExistingUser(IEcoServiceProvider sp)
        {
            var theUser = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.CurrentUser");
            return new SysUserInModelImplementation(theUser);
        }
        static public bool HasExistingUser(IEcoServiceProvider sp)
        {
            // Checking the type system first avoids evaluating an OCL expression that names a
            // class or attribute the model does not have.
            if (DoWeEvenHaveUserModelPattern(sp) == false)
                return false;

            var theUser = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.CurrentUser").AsObject;

            return theUser != null;
        }

        /// <summary>
        /// True only when the model has a classifier named SysSingleton and that classifier has a
        /// feature named CurrentUser; the feature's kind and type are not checked.
        /// </summary>
        public static bool DoWeEvenHaveUserModelPattern(IEcoServiceProvider sp)
        {
            var theSysSingletonClass = sp.GetTypeSystemService().TypeSystem.GetClassifierByName("SysSingleton");
            if (theSysSingletonClass == null)
                return false;

            //SysSingleton has the attribute CurrentUser?
            var theSysSingletonFeatureCurrentUser = theSysSingletonClass.Features.GetItemByName("CurrentUser");
            if (theSysSingletonFeatureCurrentUser == null)
                return false;

            return true;
        }

        public IUserNorviRen FindLogin(IEcoServiceProvider sp, UserLoginInfo login)
        {
            return CommonAccount_FindLogin(sp,login);
        }

        /// <summary>
        /// Both provider and key are trimmed before comparison, so stored values only match when
        /// saved without surrounding blanks. The query runs in the database through the OCL PS
        /// service, navigates from matching SysExternalLogin rows to their SysUser, and First picks
        /// one user.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindLogin(IEcoServiceProvider sp, UserLoginInfo login)
        {
            string ss = login.ProviderKey.Trim();
            var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
            vars.AddConstant("vLP", login.LoginProvider.Trim());
            vars.AddConstant("vPK", login.ProviderKey.Trim());
            IObjectList listofusers = null;
            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                // The list is filled inside the lambda and read after
                // PerformTaskAsyncWaitUntilFinished returns, which waits for the task to finish.
                listofusers = sp.GetOclPsService().Execute(null, "SysExternalLogin.allinstances->select((loginprovider=vLP) and (providerkey=vPK)).SysUser", vars);
            });
            return First(listofusers);
        }

        /// <summary>
        /// An exact, case-sensitive UserName match is tried first. Only when that fails and the
        /// name contains characters that change under lower-casing is a case-insensitive SQL LIKE
        /// query run; a candidate is then accepted only if it equals the name ignoring case, so
        /// LIKE wildcards in the name cannot widen the match. Example: "Admin" with stored "admin"
        /// is found by the second pass, but "admin" with stored "Admin" is not, because an
        /// all-lowercase name skips that pass.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindByName(IEcoServiceProvider sp, string name)
        {
            var asyncSupportService = sp.GetAsyncSupportService();
            IUserNorviRen foundUser = null;
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vName", name);
                foundUser = SysUserManager.First(sp.GetOclPsService().Execute(null, "SysUser.allinstances->select(UserName=vName)", vars));
                //So if we did not find user matching case - then we try a case-insensitive like-match
                if (foundUser == null && name.ToLowerInvariant() != name)
                {
                    var candidates = sp.GetOclPsService().Execute(null, "SysUser.allinstances->select(UserName.sqlLikeCaseInsensitive(vName))", vars);
                    // The loop stops at the first candidate equal to the name under
                    // OrdinalIgnoreCase; a null candidate list leaves foundUser null.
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
        /// Returns the first SysUser whose id equals the given string exactly, or null when none
        /// does.
        /// </summary>
        public static IUserNorviRen CommonAccount_FindById(IEcoServiceProvider sp, string id)
        {
            IUserNorviRen result = null;
            var asyncSupportService = sp.GetAsyncSupportService();
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                var vars = sp.GetEcoService<IVariableFactoryService>().CreateVariableList("vId", id);
                result = SysUserManager.First(sp.GetOclPsService().Execute(null, "SysUser.allinstances->select(id=vId)", vars));
            });
            return result;
        }

        /// <summary>
        /// The user must be the SysUserInModelImplementation wrapper, otherwise the cast throws.
        /// The element is deleted only when it is an IObject, and the deletion is not saved here.
        /// </summary>
        public void Delete(IEcoServiceProvider sp, IUserNorviRen user)
        {
            IElement x = ((SysUserInModelImplementation)user).GetElement();
            if (x is IObject)
                ((IObject)x).Delete();
        }

        /// <summary>
        /// Makes the named user the EcoSpace's current user. When that user is already installed it
        /// returns at once, so no session is touched and OnCurrentUserChanged is not called.
        /// Otherwise it finds the user by name and creates and saves a SysUser when a non-empty
        /// name has none. It then assigns CurrentUser, attaches a SysSession for sessionid when the
        /// model has sessions, and finally calls OnCurrentUserChanged if the model defines it. A
        /// null name clears CurrentUser instead.
        /// </summary>
        public static void InstallUserInSysSingletonFromName(IEcoServiceProvider sp, string user, string sessionid)
        {

            var asyncSupportService = sp.GetAsyncSupportService();
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                var currentuser = GetExistingUser(sp) as SysUserInModelImplementation;
                if (currentuser != null)
                {
                    if (currentuser.UserName == user)
                    {
                        if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                            Debug.Print("EcoSpace already has requested user " + user);
                        return;
                    }

                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
                        Debug.Print("EcoSpace already has user " + (string.IsNullOrEmpty(currentuser.UserName) ? "<no user>" : currentuser.UserName));
                }

                SysUserInModelImplementation userBeingInstallled = null;

                if (user != null)
                {
                    userBeingInstallled = CommonAccount_FindByName(sp, user) as SysUserInModelImplementation;
                    // This runs before a possible new SysUser is created and saved below; the
                    // domain argument is always empty here.
                    EcoEnvironment.OverrideCurrentUserAndDomainSetting(user, ""); // Make sure we have this here so we do not break validation
                    if (userBeingInstallled == null)
                    {
                        // An empty name is looked up but never created, so userBeingInstallled
                        // stays null and CurrentUser is cleared further down.
                        if (!string.IsNullOrEmpty(user))
                        { // It could seem that there is a user in AspNetIdentity UI that should be here, but isn´t. (for example if we were installed before we started using otherside application?)
                            var newuser = Common_CreateNew(sp);
                            newuser.UserName = user;
                            // The id is set to the user name, replacing the GUID that
                            // Common_CreateNew assigned, and the object is saved at once so later
                            // lookups by name find it.
                            newuser.SetId(user);
                            sp.GetPersistenceService().UpdateDatabase(((SysUserInModelImplementation)newuser).GetElement() as IObject);
                            userBeingInstallled = newuser as SysUserInModelImplementation;
                        }
                    }
                }


                var singleton = sp.GetOclService().Evaluate("SysSingleton.oclSingleton") as IObject;
                // CurrentUser is fetched as an element on the singleton so it can be assigned. If
                // this evaluation gives null, nothing below runs, including the
                // OnCurrentUserChanged call.
                var theEcoUserIo =sp.GetOclService().Evaluate(singleton, "self.CurrentUser");
                if (theEcoUserIo != null)
                {
                    if (userBeingInstallled != null) //install userObject in EcoSpace
                    {
                        theEcoUserIo.Assign(userBeingInstallled.GetElement());

                        #region Hold Sessions

                        // SysSessions are optional; when the model has no SysSessions feature this
                        // gives null and the session block is skipped.
                        IObject theEcoSessionIO = FindExistingOrCreateAndAssignSysSession(userBeingInstallled.GetElement() as IObject, sessionid);

                        // Only a dirty session, such as one just created by
                        // FindExistingOrCreateAndAssignSysSession, gets the fixed cookie values
                        // and is saved; a clean, already stored session keeps its LoginMethod and
                        // RemoteIp.
                        if (theEcoSessionIO != null && sp.GetStateService().IsDirty(theEcoSessionIO))
                        {
                            theEcoSessionIO.Properties["LoginMethod"].SetValue("COOKIE");
                            theEcoSessionIO.Properties["RemoteIp"].SetValue("not avail");
                            sp.GetPersistenceService().UpdateDatabase(theEcoSessionIO);
                        }
                        #endregion
                    }
                    else //erase the EcoSpace
                    {
                        // Reached when the name is null or empty, or when no user could be found
                        // or created.
                        theEcoUserIo.Assign(null);
                        Debug.Print("EcoSpace cleared of user object.");

                    }



                    //Try to call custom method that may have been introduced in the model
                    var customMethod = singleton.UmlClass.Features.GetItemByName("OnCurrentUserChanged");
                    // The hook is found by name on the singleton's class and must be a method. It
                    // runs through PerformTaskNowIfInAsyncThread after CurrentUser has changed,
                    // both when a user is installed and when it is cleared.
                    if (customMethod != null && customMethod.FeatureType == FeatureType.Method)
                    {
                        sp.GetEcoService<IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                        { // A savepoint is really required here, subtransaction in one installation scenario, the user can be removed from EcoSpace nd deleted if there is a validation error in this call
                            singleton.AsIObject().Invoke("OnCurrentUserChanged");
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Returns null when SysUser has no SysSessions feature or when any step fails; the failure
        /// is only logged. An already assigned CurrentSysSession is returned without comparing its
        /// SessionId to sessionid. Otherwise a session matching both sessionid and the current
        /// server session id is reused, or a new SysSession is created and linked. Neither case is
        /// saved here, so callers save the result.
        /// </summary>
        static IObject FindExistingOrCreateAndAssignSysSession(IObject sysuserio, string sessionid)
        {
            if (sysuserio.UmlClass.Features.GetItemByName("SysSessions") != null)
            {
                try
                {
                    if (sysuserio.Properties["CurrentSysSession"].AsObject != null)
                        return sysuserio.ServiceProvider().GetOclService().Evaluate(sysuserio, "self.CurrentSysSession") as IObject;

                    var sp = sysuserio.ServiceProvider();
                    var os = sp.GetOclPsService();



                    var vf = sp.GetEcoService<IVariableFactoryService>().CreateVariableList(
                        "vSessionid", sessionid);
                    // Matching on the server session id as well keeps apart sessions that share a
                    // sessionid but come from different server sessions.
                    vf.AddConstant("vServerSessionId", Eco.MVC.ServerSession.Id);

                    var resultFromOcl = os.Execute(sysuserio, "self.SysSessions->select(ss|(ss.SessionId=vSessionid) and (ss.ServerSessionId=vServerSessionId))", vf).GetAsList();


                    if (resultFromOcl.Count > 0)
                    {
                        // The first matching session becomes the user's current one.
                        sysuserio.Properties["CurrentSysSession"].Assign(resultFromOcl[0]);
                        return resultFromOcl[0];
                    }


                    // The new session is linked both ways, through its SysUser end and through the
                    // user's CurrentSysSession.
                    var sysSession = sp.GetObjectFactoryService().CreateNewObject("SysSession");
                    sysSession.Properties["SessionId"].SetValue(sessionid);
                    sysSession.Properties["ServerSessionId"].SetValue(Eco.MVC.ServerSession.Id);
                    sysSession.Properties["SysUser"].AsObject = sysuserio.AsObject;

                    sysuserio.Properties["CurrentSysSession"].Assign(sysSession);

                    return sysSession;

                }
                catch(Exception ex)
                {
                    // A missing attribute of the SysSession pattern, such as CurrentSysSession or
                    // ServerSessionId, throws and ends here, and the method then returns null.
                    SysUserInModelImplementation.LoggingOpportunity(ex.Message+",When SysUser.SysSessions exists we expect complete SysSession pattern, check wiki");
                }
            }

            return null;
        }



        /// <summary>
        /// Dispatches on the scheme prefix, compared case-insensitively. A bearer value goes to
        /// TryLoginWithJWT with the seven-character prefix removed. A basic value is base64-decoded
        /// as UTF-8 and split at the first colon only, so the password may contain colons:
        /// "user1:pa:ss" gives user "user1" and password "pa:ss". The password is checked against
        /// the stored hash with PasswordHasher. username is set from the header even when the
        /// password check fails.
        /// </summary>
        public static bool CommonAccount_TryLoginBasicHeader(IEcoServiceProvider sp, string headerval, out string username)
        {
            username = "";
            // BEARER TOKEN
            if (headerval.ToLower().StartsWith("bearer "))
            {
                return TryLoginWithJWT(sp, headerval.Substring(7), out username);
            }

            // BASIC
            if (!headerval.ToLower().StartsWith("basic "))
                return false;
            headerval = headerval.Substring(6).Trim();
            string data;
            try
            {
                // Invalid base64 makes FromBase64String throw, which is treated as a failed login
                // rather than as an error.
                data = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(headerval));
            }
            catch
            {
                return false;
            }

            var cred = data.Split(new[] { ':' }, 2);
            // A decoded value without a colon yields a single part and fails here.
            if (cred.Length == 2)
            {
                username = cred[0];
                if (!string.IsNullOrEmpty(username))
                {
                    var foundUser = CommonAccount_FindByName(sp, username);
                    if (foundUser != null)
                    {
                        var pwHash = new PasswordHasher();
                        if (pwHash.VerifyHashedPassword(foundUser.PasswordHash, cred[1]) == PasswordVerificationResult.Success)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Selects which token handler GenerateToken uses.
        /// </summary>
        public enum TokenTypeEnum
        {
            jwt,
            saml,
            saml2
        }
        /// <summary>
        /// These wrappers only fix the token format; GenerateToken describes what theidorsecret and
        /// useSysCert mean.
        /// </summary>
        public static string GenerateTokenJWT(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience, DateTime theExpDateTime, string theidorsecret, bool useSysCert)
        {
            return GenerateToken(sp, userIdInClaim, theIssuer, theAudience, theExpDateTime, TokenTypeEnum.jwt, theidorsecret, useSysCert);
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
        /// With useSysCert, theidorsecret is the key id of a SysCert whose RSA key signs with
        /// RSA-SHA256, and a missing SysCert throws. Otherwise theidorsecret itself is the
        /// HMAC-SHA256 secret taken as ASCII bytes, so any non-ASCII character becomes '?' before
        /// signing. The user id goes into both the name-identifier and e-mail claims of the subject
        /// and again into the Claims dictionary. IssuedAt is the current UTC time, and Expires is
        /// used as passed in.
        /// </summary>
        static string GenerateToken(IEcoServiceProvider sp, string userIdInClaim, string theIssuer, string theAudience,
                DateTime theExpDateTime, TokenTypeEnum keytype, string theidorsecret, bool useSysCert)
        {
            #region Get Key & hashing algorithm
            //get certificate 
            SigningCredentials key;
            if (useSysCert)
            {
                var foundkey = GetRsaSecurityKeyFromSysCert(sp, theidorsecret);
                if (foundkey != null)
                    key = new SigningCredentials(foundkey, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
                else
                    throw new Exception("Did not get SysCert " + theidorsecret);
            }
            else
            {
                var securityKey = new SymmetricSecurityKey(System.Text.Encoding.ASCII.GetBytes(theidorsecret));
                key = new SigningCredentials(securityKey, "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256");
            }


            #endregion

            SecurityTokenHandler tokenHandler = null;

            #region Prepare Token

            SecurityToken token = null;
            var identity = new ClaimsIdentity(new[] { new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", userIdInClaim), new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress", userIdInClaim) });

            var tokenDescriptor = new Dictionary<string, object>();
            tokenDescriptor.Add("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", userIdInClaim);
            switch (keytype)
            {
                case TokenTypeEnum.saml2:
                    tokenHandler = new Saml2SecurityTokenHandler();
                    break;

                case TokenTypeEnum.jwt:
                    tokenHandler = new JwtSecurityTokenHandler();
                    break;

                case TokenTypeEnum.saml:
                    tokenHandler = new SamlSecurityTokenHandler();
                    break;
            }
            // Only a TokenTypeEnum value outside the three named members reaches this throw.
            if (tokenHandler == null)
                throw new Exception("Unknown keytype " + keytype.ToString());

            SecurityTokenDescriptor thedesc = new SecurityTokenDescriptor
            {
                Subject = identity,
                Expires = theExpDateTime,
                Issuer = theIssuer,
                IssuedAt = DateTime.UtcNow,
                Audience = theAudience,
                Claims = tokenDescriptor,
                SigningCredentials = key
            };

            token = tokenHandler.CreateToken(thedesc);

            #endregion

            // WriteToken serialises the token in the handler's format: a compact JWT string, or
            // SAML or SAML2 assertion XML.
            return tokenHandler.WriteToken(token);
        }




        /// <summary>
        /// Parses base64 certificate bytes and keeps only the public RSA parameters
        /// (ExportParameters(false)), so D, P, Q and the CRT values are stored as empty strings;
        /// issuer, subject, serial, thumbprint and validity are then copied onto the SysCert.
        /// Success sets LastSeenError to "noerror". Any failure, including a non-RSA certificate
        /// for which GetRSAPublicKey gives null, stores its message there instead of throwing.
        /// </summary>
        public static void InitSysCertFromCertString(IEcoServiceProvider sp, IObject theSysCert, string certbase64data)
        {

            try
            {
                var cert2 = new X509Certificate2(Convert.FromBase64String(certbase64data));

                var rsa = cert2.GetRSAPublicKey();
                var parameters = rsa.ExportParameters(false);

                InitSysCertFromParams(sp, theSysCert, parameters);
                ExtractCertInfo(sp, theSysCert, cert2);
                HandleSysCertException(sp, theSysCert, null);
            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, theSysCert, ex);
            }
        }

        /// <summary>
        /// All six values are assigned in one action-language expression evaluated on the SysCert;
        /// the caller records success or failure.
        /// </summary>
        static void ExtractCertInfo(IEcoServiceProvider sp, IObject theSysCert, X509Certificate2 cert2)
        {
            var als = sp.GetEcoService<IActionLanguageService>();


            var vf = sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
            vf.AddConstant("vIssuerName", cert2.IssuerName.Name);
            vf.AddConstant("vSubjectName", cert2.SubjectName.Name);
            vf.AddConstant("vSerialNumber", cert2.SerialNumber);
            vf.AddConstant("vThumbprint", cert2.Thumbprint);
            vf.AddConstant("vNotBefore", cert2.NotBefore);
            vf.AddConstant("vNotAfter", cert2.NotAfter);
            als.Evaluate(theSysCert,
                "let c=self in (c.IssuerName:=vIssuerName;c.SubjectName:=vSubjectName;c.SerialNumber:=vSerialNumber;c.Thumbprint:=vThumbprint;c.NotBefore:=vNotBefore;c.NotAfter:=vNotAfter;c)",
                vf);
        }

        /// <summary>
        /// Rebuilds an RSA key from the SysCert, creates a new self-signed SHA-256 certificate with
        /// the stored subject and validity dates, and returns it DER-encoded as base64 with line
        /// breaks. Self-signing needs the private key, so a SysCert holding only public values ends
        /// in the catch, gets the message in LastSeenError and returns an empty string.
        /// </summary>
        public static string GetSysCertAsCertString(IEcoServiceProvider sp, IObject syscert)
        {
            try
            {
                var parameters = GetRsaParametersFromSysCertIObject(sp, syscert);

                var rsa = System.Security.Cryptography.RSA.Create(parameters);


                var oclservice = sp.GetEcoService<IOclService>();

                var SubjectName = oclservice.Evaluate(syscert, "self.SubjectName").GetValue<string>();
                var NotBefore = oclservice.Evaluate(syscert, "self.NotBefore").GetValue<DateTime>();
                var NotAfter = oclservice.Evaluate(syscert, "self.NotAfter").GetValue<DateTime>();




                System.Security.Cryptography.X509Certificates.CertificateRequest req = new System.Security.Cryptography.X509Certificates.CertificateRequest(
                    SubjectName, // Subject Name
                    rsa,
                    System.Security.Cryptography.HashAlgorithmName.SHA256,
                    System.Security.Cryptography.RSASignaturePadding.Pkcs1);

                var cert2 = req.CreateSelfSigned(NotBefore,NotAfter);

                // Copying info back from the new certificate overwrites IssuerName with the
                // subject name, and replaces SerialNumber and Thumbprint with the new
                // certificate's values, since each call makes a fresh certificate.
                ExtractCertInfo(sp, syscert, cert2);
                HandleSysCertException(sp, syscert, null);

                return Convert.ToBase64String(
              cert2.Export(X509ContentType.Cert),
              Base64FormattingOptions.InsertLineBreaks);


            }
            catch (Exception ex)
            {
                HandleSysCertException(sp, syscert, ex);
            }


            return "";
        }


        /// <summary>
        /// Each RSA component is stored as base64. Components absent from the parameters, such as
        /// all private parts of a public-only key, become empty strings, which
        /// GetRsaParametersFromSysCertIObject reads back as a public key only. Nothing is written
        /// or recorded when the model has no SysCert class.
        /// </summary>
        static void InitSysCertFromParams(IEcoServiceProvider sp, IObject theSysCert, RSAParameters parameters)
        {
            try
            {
                var bf = sp.GetEcoService<IVariableFactoryService>();
                var als = sp.GetEcoService<IActionLanguageService>();

                var Class_Syscert = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (Class_Syscert != null)
                {
                    try
                    {
                        var vf = bf.CreateVariableList();
                        vf.AddConstant("vModulus", Convert.ToBase64String(parameters.Modulus));
                        vf.AddConstant("vExponent", Convert.ToBase64String(parameters.Exponent));
                        vf.AddConstant("vD", parameters.D != null ? Convert.ToBase64String(parameters.D) : "");
                        vf.AddConstant("vP", parameters.P != null ? Convert.ToBase64String(parameters.P) : "");
                        vf.AddConstant("vInverseQ", parameters.InverseQ != null ? Convert.ToBase64String(parameters.InverseQ) : "");
                        vf.AddConstant("vDP", parameters.DP != null ? Convert.ToBase64String(parameters.DP) : "");
                        vf.AddConstant("vDQ", parameters.DQ != null ? Convert.ToBase64String(parameters.DQ) : "");
                        vf.AddConstant("vQ", parameters.Q != null ? Convert.ToBase64String(parameters.Q) : "");

                        als.Evaluate(theSysCert,
                            "let c=self in (c.Modulus:=vModulus;c.Exponent:=vExponent;c.D:=vD;c.P:=vP;c.InverseQ:=vInverseQ;c.DP:=vDP;c.DQ:=vDQ;c.Q:=vQ;c)",
                            vf);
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
        /// LastSeenError always ends up holding either "noerror" or the exception message, so each
        /// successful SysCert operation clears any text left by an earlier failure.
        /// </summary>
        static void HandleSysCertException(IEcoServiceProvider sp, IObject theSysCert, Exception ex)
        {
            var bf = sp.GetEcoService<IVariableFactoryService>();
            var als = sp.GetEcoService<IActionLanguageService>();

            var s = "noerror";

            if (ex != null)
                s = ex.Message;

            var vf = bf.CreateVariableList("vError", s);
            als.Evaluate(theSysCert,
                "self.LastSeenError:=vError",
                vf);
        }

        /// <summary>
        /// Returns the existing SysCert for kId instead of making a second one. A new one is
        /// created by action language with Kid set, then filled by InitSysCertFromParams. Null is
        /// returned when the model has no SysCert class or when creation throws.
        /// </summary>
        static IElement CreateSysCertFromParams(IEcoServiceProvider sp, string kId, RSAParameters parameters)
        {
            var als = sp.GetEcoService<IActionLanguageService>();
            var bf = sp.GetEcoService<IVariableFactoryService>();


            var Class_Syscert = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
            if (Class_Syscert != null)
            {
                try
                {
                    var foundobject = GetSysCertFromKeyId(sp, kId);
                    if (foundobject != null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("SysCerts already exists Kid=" + kId);
                        return foundobject;
                    }


                    var vf = bf.CreateVariableList("vKid", kId);


                    var resultbull = als.Evaluate(
                        "let c=SysCert.Create in (c.Kid:=vKid)",
                        vf) as IObject;

                    InitSysCertFromParams(sp, resultbull, parameters);


                    return resultbull;
                }
                catch (Exception ex)
                {
                    SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern static SysCert, " + ex.Message);
                }
            }

            return null;
        }
        /// <summary>
        /// Generates a new 2048-bit RSA key pair and stores all of its parts, private ones included
        /// (ExportParameters(true)), on the given object, replacing any key it held before. Nothing
        /// is saved here.
        /// </summary>
        public static void GenerateRSAParams(IEcoServiceProvider sp,IObject theObject)
        {
                var asyncSupportService = sp.GetEcoService<IAsyncSupportService>();

                try
                {
                    RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(2048);

                    var parameters = rsa.ExportParameters(true);


                    InitSysCertFromParams(sp, theObject, parameters);


                    
                }
                finally
                {
                }

        }


        /// <summary>
        /// Queries the database for SysCert objects whose KId equals kId and returns the first, or
        /// null when there is none.
        /// </summary>
        static IObject GetSysCertFromKeyId(IEcoServiceProvider sp, string kId)
        {
            var bf = sp.GetEcoService<IVariableFactoryService>();
            var os = sp.GetEcoService<IOclPsService>();




            var vf = bf.CreateVariableList("vKid", kId);

            var resultFromOcl = os.Execute(null, "SysCert.Allinstances->select(d|d.KId=vKid)", vf).GetAsList();

            if (resultFromOcl.Count > 0)
            {
                return resultFromOcl[0];
            }

            return null;
        }
        /// <summary>
        /// Returns an RsaSecurityKey tagged with kId, holding the private parts when the SysCert
        /// has them. Null is returned when the model lacks SysCert, when no SysCert has that KId,
        /// or when reading it throws; each failure is only logged. The key id is copied onto the
        /// key so that signed token headers carry it.
        /// </summary>
        public static RsaSecurityKey GetRsaSecurityKeyFromSysCert(IEcoServiceProvider sp, string kId)
        {


            var asyncSupportService = sp.GetEcoService<IAsyncSupportService>();


            RsaSecurityKey returnvalue = null;
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {

                try
                {
                    var oclservice = sp.GetEcoService<IOclService>();
                    var bf = sp.GetEcoService<IVariableFactoryService>();
                    var os = sp.GetEcoService<IOclPsService>();
                    var als = sp.GetEcoService<IActionLanguageService>();

                    var Class_Syscert = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                    if (Class_Syscert != null)
                    {
                        try
                        {
                            var foundobject = GetSysCertFromKeyId(sp, kId);

                            if (foundobject != null)
                            {
                                var parameters2 = GetRsaParametersFromSysCertIObject(sp, foundobject);

                                var rsa = new RsaSecurityKey(parameters2);

                                rsa.KeyId = kId;
                                returnvalue = rsa;
                                // Returning here skips the final log line. Every other path falls
                                // through to it, so an unknown KId logs two lines.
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

                    SysUserInModelImplementation.LoggingOpportunity("SysCert - check model pattern SysCert");
                }
                finally
                {
                }

            });

            return returnvalue;
        }



        /// <summary>
        /// Every attribute is read as a base64 string, and an empty string decodes to a zero-length
        /// array. When D is empty, only Modulus and Exponent are set, giving a public key;
        /// otherwise all private parts are copied too.
        /// </summary>
        private static RSAParameters GetRsaParametersFromSysCertIObject(IEcoServiceProvider sp, IObject SysCert)
        {
            var oclservice = sp.GetEcoService<IOclService>();

            var Modulus = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.Modulus").GetValue<string>());
            var Exponent = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.Exponent").GetValue<string>());
            var D = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.D").GetValue<string>());
            var P = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.P").GetValue<string>());
            var InverseQ = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.InverseQ").GetValue<string>());
            var DP = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.DP").GetValue<string>());
            var DQ = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.DQ").GetValue<string>());
            var Q = Convert.FromBase64String(oclservice.Evaluate(SysCert, "self.Q").GetValue<string>());

            var KId = oclservice.Evaluate(SysCert, "self.KId").GetValue<string>();

            var parameters2 = new RSAParameters();
            parameters2.Modulus = Modulus;
            parameters2.Exponent = Exponent;
            if (D.Length != 0)
            {
                parameters2.D = D;
                parameters2.P = P;
                parameters2.InverseQ = InverseQ;
                parameters2.DP = DP;
                parameters2.DQ = DQ;
                parameters2.Q = Q;
            }

            return parameters2;
        }


        /// <summary>
        /// Validates a bearer JWT issued by an external provider. The unverified token supplies the
        /// key id and audiences, and a SysExternalJWTDefinition with that Kid supplies the public
        /// key as base64url modulus and exponent. The model must define an instance method
        /// AcceptAndTransformUserName(string, string): string on that class, which accepts or
        /// refuses the user and maps the name. Success needs an existing SysUser with the returned
        /// name, since none is created. username receives the mapped name even when that lookup
        /// fails.
        /// </summary>
        public static bool TryLoginWithJWT(IEcoServiceProvider sp, string token, out string username)
        {
            username = "";
            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();
            bool result = false;
            string tempusername = "";
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {



                    var jwth = new JwtSecurityTokenHandler();
                    // ReadJwtToken only decodes; the header and audiences used next are unverified
                    // until ValidateToken below.
                    var jwt = jwth.ReadJwtToken(token);
                    if (jwt == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result = false;
                        return;
                    }
                    var oclservice = sp.GetEcoService<IOclService>();
                    var bf = sp.GetEcoService<IVariableFactoryService>();
                    var os = sp.GetEcoService<IOclPsService>();
                    var als = sp.GetEcoService<IActionLanguageService>();

                    var Class_SysExternalJWTDefinition = sp.GetTypeSystemService().TypeSystem.AllClasses.GetItemByName("SysExternalJWTDefinition");
                    if (Class_SysExternalJWTDefinition != null)
                    {
                        try
                        {
                            var methodAcceptAndTransformUserName = Class_SysExternalJWTDefinition.AllMethods.GetItemByName("AcceptAndTransformUserName");
                            // The method's shape is checked through the type system before it is
                            // called, so a model with a different signature ends in "Access
                            // denied" instead of an evaluation error.
                            if (methodAcceptAndTransformUserName != null && methodAcceptAndTransformUserName.OwnerScope == ScopeKind.Instance && methodAcceptAndTransformUserName.ReturnType != null && methodAcceptAndTransformUserName.ReturnType.ObjectType == typeof(string) && methodAcceptAndTransformUserName.Parameters.Count == 2)
                            {
                                if (methodAcceptAndTransformUserName.Parameters[0].Type.ObjectType == typeof(string) && methodAcceptAndTransformUserName.Parameters[1].Type.ObjectType == typeof(string))
                                {
                                    //ok signature found, now we known that we are ok to execute
                                    var varfind = bf.CreateVariableList("vKid", jwt.Header.Kid);
                                    var audstring = "";
                                    bool first = true;
                                    // Audiences are joined with commas and no spaces: ["api1",
                                    // "api2"] becomes "api1,api2", which is passed to the model
                                    // method as vAud.
                                    foreach (var aud in jwt.Audiences)
                                    {
                                        if (!first)
                                            audstring += ",";
                                        audstring += aud;
                                        first = false;
                                    }

                                    var foundobjects = sp.GetOclPsService().Execute(null, "SysExternalJWTDefinition.Allinstances->select(d|d.Kid=vKid)", varfind).GetAsList();

                                    if (foundobjects.Count == 0)
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("No SysExternalJWTDefinition matching Kid=" + jwt.Header.Kid);
                                        result = false;
                                        return;
                                    }

                                    string Modulus64 = sp.GetEcoService<IOclService>().Evaluate(foundobjects[0], "self.Modulus").GetValue<string>();
                                    string Exponent64 = sp.GetEcoService<IOclService>().Evaluate(foundobjects[0], "self.Exponent").GetValue<string>();
                                    var rsa = new RSACryptoServiceProvider();
                                    // The definition stores the key in base64url form, hence
                                    // FromBase64Url rather than Convert.FromBase64String.
                                    rsa.ImportParameters(new RSAParameters() { Modulus = FromBase64Url(Modulus64), Exponent = FromBase64Url(Exponent64) });

                                    var key = new RsaSecurityKey(rsa);



                                    key.KeyId = jwt.Header.Kid;


                                    // The handler checks only the signature and that an expiry is
                                    // present; audience, issuer and lifetime are left to the model
                                    // method and to the manual expiry test below.
                                    var validationParameters = new TokenValidationParameters()
                                    {

                                        RequireExpirationTime = true,
                                        RequireSignedTokens = true,
                                        ValidateAudience = false, // audience is checked in EG 
                                        ValidateIssuer = false, // issuer is checked in EG 
                                        ValidateLifetime = false,
                                        ValidateIssuerSigningKey = false,
                                        IssuerSigningKey = key
                                    };





                                    SecurityToken validatedToken = null;
                                    // A bad signature or a missing expiry makes ValidateToken
                                    // throw; the inner catch logs it and the call ends denied.
                                    var p = jwth.ValidateToken(token, validationParameters, out validatedToken);
                                    var valtoken = validatedToken as JwtSecurityToken;
                                    // A token passes only when it stays valid for at least five
                                    // more minutes, so one whose ValidTo is four minutes ahead is
                                    // rejected here. ValidTo is in UTC and is compared with
                                    // UtcNow.
                                    if (valtoken.ValidTo < DateTime.UtcNow.AddMinutes(5))
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("Token expired");
                                        result= false;
                                        return;
                                    }

                                    string name = "";
                                    string email = "";
                                    string preferred_username = "";


                                    // Claim types are compared in lower case, and if a type
                                    // repeats, its last value wins.
                                    foreach (var claim in valtoken.Claims)
                                    {
                                        if (claim.Type.ToLower() == "name")
                                            name = claim.Value;
                                        else if (claim.Type.ToLower() == "email")
                                            email = claim.Value;
                                        else if (claim.Type.ToLower() == "preferred_username")
                                            preferred_username = claim.Value;
                                    }
                                    // preferred_username alone is not enough: a name or an e-mail
                                    // claim must be present, even though preferred_username is
                                    // preferred as the identity below.
                                    if (String.IsNullOrEmpty(email) && String.IsNullOrEmpty(name))
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("Token does not contain name or email - cannot use");
                                        result= false;
                                        return;
                                    }

                                    // The order of preference is preferred_username, then email,
                                    // then name; for example, email "e1" with name "n1" and no
                                    // preferred_username passes "e1".
                                    var idtouse = preferred_username;
                                    if (String.IsNullOrEmpty(idtouse))
                                        idtouse = email;
                                    if (String.IsNullOrEmpty(idtouse))
                                        idtouse = name;

                                    var varidtouse = bf.CreateVariableList("vIdToUse", idtouse);
                                    varidtouse.AddConstant("vAud", audstring);


                                    tempusername = als.Evaluate(foundobjects[0], "self.AcceptAndTransformUserName(vIdToUse,vAud)", varidtouse).GetValue<string>();

                                    // An empty or null result from the model method counts as a
                                    // refusal.
                                    if (String.IsNullOrEmpty(tempusername))
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("AcceptAndTransformUserName return empty string so not allowed");
                                        result= false;
                                        return;
                                    }
                                    var theuser = CommonAccount_FindByName(sp, tempusername);

                                    if (theuser != null)
                                    {
                                        SysUserInModelImplementation.LoggingOpportunity("Logged in " + theuser.UserName + " with jwt");
                                        result= true;
                                        return;
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failed signature check or a model evaluation error lands here; the
                            // message is logged and result stays false.
                            SysUserInModelImplementation.LoggingOpportunity("SysExternalJWTDefinition - check model pattern static SysExternalJWTDefinition.AcceptAndTransformUserName(user:string,audience:string):string, " + ex.Message);
                        }

                    }

                    SysUserInModelImplementation.LoggingOpportunity("Access denied");

                    result= false;
                }
                finally
                {
                }
            });
            username = tempusername;
            return result;
        }




        /// <summary>
        /// Lets the model map an accepted token name to a SysUser. SysSingleton must define
        /// TransformTokenUserToSysUser with two string parameters returning SysUser, and it is
        /// called on the singleton with the token name first and the key id second. A returned
        /// SysUser that is new or changed is saved at once, and its UserName is returned through
        /// theSysUserUserName. Any other result, null included, counts as a refusal.
        /// </summary>
        public static bool TransformTokenUserToSysUser(IEcoServiceProvider sp, string tokenname, string theKId, out IObject theSysUser, out string theSysUserUserName)
        {
            theSysUser = null;
            theSysUserUserName = "";
            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();
            bool result = false;
            string theSysUserUserNametemp = "";
            IObject theSysUsertemp = null;
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {

                    var oclservice = sp.GetEcoService<IOclService>();
                    var bf = sp.GetEcoService<IVariableFactoryService>();
                    var os = sp.GetEcoService<IOclPsService>();
                    var als = sp.GetEcoService<IActionLanguageService>();

                    var Class_SysExternalJWTDefinition = sp.GetTypeSystemService().TypeSystem.AllClasses.GetItemByName("SysSingleton");
                    if (Class_SysExternalJWTDefinition != null)
                    {
                        try
                        {

                            var methodAcceptAndTransformUserName = Class_SysExternalJWTDefinition.AllMethods.GetItemByName("TransformTokenUserToSysUser");
                            if (methodAcceptAndTransformUserName != null && methodAcceptAndTransformUserName.ReturnType != null && methodAcceptAndTransformUserName.ReturnType.ModeledName == "SysUser" && methodAcceptAndTransformUserName.Parameters.Count == 2)
                            {
                                if (methodAcceptAndTransformUserName.Parameters[0].Type.ObjectType == typeof(string) && methodAcceptAndTransformUserName.Parameters[1].Type.ObjectType == typeof(string))
                                {
                                    //ok signature found, now we known that we are ok to execute

                                    var varidtouse = bf.CreateVariableList("vKid", theKId);
                                    varidtouse.AddConstant("vTokenName", tokenname);


                                    var theobject = als.Evaluate("SysSingleton.oclSingleton.TransformTokenUserToSysUser(vTokenName,vKid)", varidtouse) as IObject;

                                    // The type is checked by its model name, so a non-null result
                                    // of another class is still refused.
                                    if (theobject != null && theobject.UmlType != null && theobject.UmlType.Name == "SysUser")
                                    {
                                        if (sp.GetStateService().IsNew(theobject) || sp.GetStateService().IsDirty(theobject))
                                        {
                                            sp.GetPersistenceService().UpdateDatabase(theobject);
                                        }

                                        theSysUsertemp = theobject;
                                        theSysUserUserNametemp = oclservice.Evaluate(theobject, "self.UserName").GetValue<string>();

                                        SysUserInModelImplementation.LoggingOpportunity("Accepted token user " + tokenname + " as " + theSysUserUserNametemp);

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
                            }

                            // Reached when the method is missing or its return type or parameters
                            // differ from what is expected; "Access denied" is logged after it.
                            SysUserInModelImplementation.LoggingOpportunity("TransformTokenUserToSysUser - somethings is off with this method - no match " + tokenname);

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
        /// Reads the login request held in three transient SysSingleton attributes, then blanks
        /// both password attributes inside an undo transaction, so after the call they hold empty
        /// strings while the user name attribute is left as it is. A model lacking any of the three
        /// attributes, or with any of them persistent, makes the call throw.
        /// </summary>
        public static void GetCurrentLoginRequestFromTransientsAndClearPWD(IEcoServiceProvider sp, out string theSysUserName, out string thePwd, out string thePwdConfirmed)
        {
            theSysUserName = "";
            thePwd = "";
            thePwdConfirmed = "";
            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();

            string theSysUserNametemp = "";
            string thePwdtemp = "";
            string thePwdConfirmedtemp = "";
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {
                    var classsyssingleton = sp.GetEcoService<ITypeSystemService>().TypeSystem.GetClassifierByName("SysSingleton");
                    if (classsyssingleton != null)
                    {
                        var f1 = classsyssingleton.Features.GetItemByName("TransientLoginRequestUserName") as IAttribute;
                        var f2 = classsyssingleton.Features.GetItemByName("TransientLoginRequestPassword") as IAttribute;
                        var f3 = classsyssingleton.Features.GetItemByName("TransientLoginRequestPasswordConfirmed") as IAttribute;

                        // All three attributes must exist and be non-persistent; otherwise control
                        // falls through to the throw below.
                        if (f1 != null && f2 != null&&f3!=null && f1.Persistent == false && f2.Persistent == false && f3.Persistent == false)
                        {
                            theSysUserNametemp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestUserName").GetValue<string>();
                            var p1 = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestPassword");
                            var p2 = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.TransientLoginRequestPasswordConfirmed");
                            thePwdtemp= p1.GetValue<string>();
                            thePwdConfirmedtemp = p2.GetValue<string>();
                            //Now we clear the PWD string
                            sp.GetUndoService().StartTransaction();
                            try
                            {
                                p1.SetValue("");
                                p2.SetValue("");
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

                    throw new Exception("We expect SysSingleton.oclSingleton.TransientLoginRequestUserName, TransientLoginRequestPassword and TransientLoginRequestPasswordConfirmed to exist and be transient");


                }
                finally
                {
                }
            });

            theSysUserName = theSysUserNametemp;
            thePwd = thePwdtemp;
            thePwdConfirmed = thePwdConfirmedtemp;

        }


        /// <summary>
        /// Checks a JWT signed with one of our own SysCert keys, located through the token header's
        /// kid, which fits tokens from GenerateTokenJWT with useSysCert. theKId is set from the
        /// header even when validation then returns false. No SysUser lookup happens here; the
        /// caller gets only the claimed name.
        /// </summary>
        public static bool VerifyJWT(IEcoServiceProvider sp, string token, out string username, out string theKId)
        {

            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();
            string usernametemp = "";
            string theKIdtemp = "";
            bool result = false;
            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {

                    var jwth = new JwtSecurityTokenHandler();

                    var jwt = jwth.ReadJwtToken(token);
                    if (jwt == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result= false;
                        return;
                    }
                    var oclservice = sp.GetEcoService<IOclService>();
                    var bf = sp.GetEcoService<IVariableFactoryService>();
                    var os = sp.GetEcoService<IOclPsService>();
                    var als = sp.GetEcoService<IActionLanguageService>();


                    // Taken from the unverified header, before any signature check.
                    theKIdtemp = jwt.Header.Kid;

                    var rsasecuritykey = GetRsaSecurityKeyFromSysCert(sp, jwt.Header.Kid);
                    // A missing key throws a bare exception, and no catch in this method handles
                    // it.
                    if (rsasecuritykey == null)
                        throw new Exception();


                    var validationParameters = new TokenValidationParameters()
                    {

                        RequireExpirationTime = true,
                        RequireSignedTokens = true,
                        ValidateAudience = false, // audience is checked in EG
                        ValidateIssuer = false,  // issuer is checked in EG
                        ValidateLifetime = false,
                        ValidateIssuerSigningKey = false,
                        IssuerSigningKey = rsasecuritykey
                    };


                    SecurityToken validatedToken = null;
                    var principal = jwth.ValidateToken(token, validationParameters, out validatedToken);
                    var valtoken = validatedToken as JwtSecurityToken;
                    // Same rule as in TryLoginWithJWT: the token must stay valid for at least five
                    // more minutes.
                    if (valtoken.ValidTo < DateTime.UtcNow.AddMinutes(5))
                    {

                        SysUserInModelImplementation.LoggingOpportunity("Token expired");
                        result = false;
                        return;
                    }

                    usernametemp = "";

                    // A "nameid" claim wins and ends the loop; otherwise the last "name" or
                    // "email" claim seen is kept. Example: email "e1" followed by name "n1" gives
                    // "n1", while a nameid claim always gives its own value.
                    foreach (var claim in valtoken.Claims)
                    {
                        if (claim.Type.ToLower() == "nameid")
                        {
                            usernametemp = claim.Value;
                            break;
                        }
                        else if (claim.Type.ToLower() == "name")
                            usernametemp = claim.Value;
                        else if (claim.Type.ToLower() == "email")
                            usernametemp = claim.Value;
                    }
                    if (String.IsNullOrEmpty(usernametemp))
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
        /// Validates a SAML2 response or assertion signed by the identity provider's SysCert, and
        /// returns the user name and the validated principal. The token may be raw XML or
        /// base64url-encoded XML. An EncryptedAssertion is decrypted first with the private key of
        /// the SysCert handed to the provider. The provider's key comes from
        /// SysSingleton.oclSingleton.SysCertOfSAMLIdp or, when that is unset, from the SysCert
        /// whose KId equals KId.
        /// </summary>
        public static bool VerifySAML2(IEcoServiceProvider sp, string token, ref string KId, out string username, out ClaimsPrincipal claimsprincipal)
        {

            string usernametemp = "";
            ClaimsPrincipal claimsprincipaltemp = null;
            username = "";
            claimsprincipal = null;
            var KIdtemp = KId;

            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();
            bool result = false;

            // Anything not starting with '<' is taken as base64url and decoded to UTF-8 XML;
            // invalid encoding throws here, before any logging.
            if (token != null && !token.StartsWith("<"))
            {
                var tokenbytes = FromBase64Url(token);
                token = System.Text.Encoding.UTF8.GetString(tokenbytes);
            }



            IObject theIOSysCertOfSAMLIdp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.SysCertOfSAMLIdp") as IObject;
            IObject theIOSysCertWeGaveToSAMLIdp = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.SysCertWeGaveToSAMLIdp") as IObject;
            //if idp cert is not known (from model) - we try to find it from KeyID (we only need one - other is used to decrypt)
            if (theIOSysCertOfSAMLIdp == null)
            {
                theIOSysCertOfSAMLIdp = GetSysCertFromKeyId(sp, KId);
                if (theIOSysCertOfSAMLIdp == null)
                {
                    SysUserInModelImplementation.LoggingOpportunity("SysSingleton.oclSingleton.SysCertWeGaveToSAMLIdp returned null  AND KId lookup returned null");
                    return false;
                }
            }


            // An empty KId is filled from the provider's SysCert. KIdtemp still holds the value
            // passed in; it becomes the key's KeyId below and is written back to KId before
            // return.
            if (String.IsNullOrEmpty(KId) && theIOSysCertOfSAMLIdp != null)
                KId = sp.GetOclService().Evaluate(theIOSysCertOfSAMLIdp, "KId").GetValue<string>();

            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                try
                {

                    // ShowPII is a process-wide static switch; after this line, IdentityModel log
                    // and exception messages include personal data for all callers.
                    Microsoft.IdentityModel.Logging.IdentityModelEventSource.ShowPII = true;
                    var jwth = new Saml2SecurityTokenHandler();

                    var tokenXml = XDocument.Parse(token);
                    var NsSaml2 = "urn:oasis:names:tc:SAML:2.0:assertion";
                    var NSEncrypt = "http://www.w3.org/2001/04/xmlenc#";
                    // Only an EncryptedAssertion directly under the root element is decrypted; an
                    // unencrypted token goes straight to ReadSaml2Token.
                    if (tokenXml.Root != null && tokenXml.Root.Element(XName.Get("EncryptedAssertion", NsSaml2)) != null)
                    {

                        var encAssertion=tokenXml.Root.Element(XName.Get("EncryptedAssertion", NsSaml2));


                        // The session key is read from
                        // EncryptedData/KeyInfo/EncryptedKey/CipherData/CipherValue and the
                        // payload from EncryptedData/CipherData/CipherValue, both base64. A
                        // missing element before CipherValue yields null, but a missing
                        // CipherValue element itself throws at .Value.
                        if(encAssertion!=null)
                        {
                        // Base64-encoded EncryptedKey value
                        string encKey = encAssertion.Element(XName.Get("EncryptedData", NSEncrypt))?
                                .Element(XName.Get("KeyInfo", "http://www.w3.org/2000/09/xmldsig#"))?
                                .Element(XName.Get("EncryptedKey", NSEncrypt))?
                                .Element(XName.Get("CipherData", NSEncrypt))?
                                .Element(XName.Get("CipherValue", NSEncrypt)).Value;

                        // Base64-encoded EncryptedData value
                        string encData = encAssertion.Element(XName.Get("EncryptedData", NSEncrypt))?
                            .Element(XName.Get("CipherData", NSEncrypt))?
                            .Element(XName.Get("CipherValue", NSEncrypt)).Value;




                        if (encKey != null && encData != null)
                        {
                            // The AES key is unwrapped with RSA-OAEP using the full private key of
                            // SysCertWeGaveToSAMLIdp. This step sits outside the try that logs
                            // validation failures.
                            var rsa = GetRSA(sp, theIOSysCertWeGaveToSAMLIdp);
                            byte[] aeskey = rsa.Decrypt(Convert.FromBase64String(encKey), true);

                            using (Aes aes = Aes.Create())
                            {
                                    //Now we check the IV has ben added as prefix - if so we need to split it to into:
                                    //prefixed IV = first 16 bytes
                                    //realdata    = remaining bytes
                                    byte[] bytesencDataPlusIV = Convert.FromBase64String(encData);
                                    // Example: 80 decoded bytes give a 16-byte IV and 64 bytes of
                                    // ciphertext, which is four AES blocks.
                                    byte[] bytesIV=new byte[16];
                                    //first 16 bytes is prefixed IV
                                    for (int i = 0; i < 16; i++)
                                        bytesIV[i] = bytesencDataPlusIV[i];
                                    // remaining bytes are real encrypted data
                                    byte[] bytesreal = new byte[bytesencDataPlusIV.Length-16];
                                    for (int i = 16; i< bytesencDataPlusIV.Length; i++)
                                        bytesreal[i-16] = bytesencDataPlusIV[i];



                                aes.Padding = PaddingMode.PKCS7;
                                aes.Key = aeskey;

                                    //Now that we know what is prefixed  to the encrypted data - we can set it and decrept 
                                    aes.IV = bytesIV;
                                    // DecryptStringFromBytes_Aes does the actual decryption with
                                    // the same key and IV. Its plain text replaces token, so the
                                    // steps that follow parse the decrypted assertion.
                                    token= DecryptStringFromBytes_Aes(bytesreal, aeskey, bytesIV);
                                 
                            }
                        }

                        }

                    }




                    // ReadSaml2Token only parses; the signature is checked only by ValidateToken
                    // below.
                    var t2=jwth.ReadSaml2Token(token);


                    var jwt = t2;

                    if (jwt == null)
                    {
                        SysUserInModelImplementation.LoggingOpportunity("Could not read token");
                        result = false;
                        return;
                    }
                    var oclservice = sp.GetEcoService<IOclService>();
                    var bf = sp.GetEcoService<IVariableFactoryService>();
                    var os = sp.GetEcoService<IOclPsService>();
                    var als = sp.GetEcoService<IActionLanguageService>();


                    // The provider's key is rebuilt from its SysCert and holds private parts only
                    // if that SysCert does.
                    var rsakey= new RsaSecurityKey(GetRsaParametersFromSysCertIObject(sp, theIOSysCertOfSAMLIdp));


                    if (rsakey == null)
                        throw new Exception();

                    rsakey.KeyId = KIdtemp;


                    try
                    {

                       // Here the signing key is validated, and the resolver always offers the
                       // provider key whatever key id the token names. Audience, issuer, lifetime
                       // and replay are not checked by the handler.
                       var validationParameters = new TokenValidationParameters()
                        {

                            RequireExpirationTime = true,
                            RequireSignedTokens = true,
                            ValidateAudience = false, // audience is checked in EG
                            ValidateIssuer = false,  // issuer is checked in EG
                            ValidateLifetime = false,
                            ValidateIssuerSigningKey = true,
                            IssuerSigningKeyResolver = (thetoken, securityToken, kid, thevalidationParameters) => { return new RsaSecurityKey[] { rsakey }; },
                            ValidateTokenReplay=false
                            
                        };


                        SecurityToken validatedToken = null;
                        claimsprincipaltemp = jwth.ValidateToken(token, validationParameters, out validatedToken);

                        if (validatedToken == null)
                        {
                            SysUserInModelImplementation.LoggingOpportunity("SAML2 Token did not validate ");
                            result = false;
                            return;
                        }

                        
                        var valtoken = validatedToken as Saml2SecurityToken;
                        // Unlike the JWT checks, this allows a grace period: a token that expired
                        // up to five minutes ago still passes, while one that expired six minutes
                        // ago does not.
                        if (valtoken.ValidTo < DateTime.UtcNow.AddMinutes(-5)) // -5 minutes,allow test from fake place
                        {
                            SysUserInModelImplementation.LoggingOpportunity("Token expired");
                            result = false;
                            return;
                        }

                        // The subject NameID is the default name; a claim with the OID looked up
                        // next replaces it when present.
                        usernametemp = valtoken.Assertion.Subject.NameId.Value;

                        var claimoidemail = claimsprincipaltemp.FindFirst("urn:oid:0.9.2342.19200300.100.1.3");
                        if (claimoidemail != null)
                        {
                            // fix to prefer email-adress over "entity id" so we logon in a more consistent way
                            // regardless of the idp in use
                            usernametemp = claimoidemail.Value;
                        }

                        if (String.IsNullOrEmpty(usernametemp) )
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
                        // Failures from validation onward are logged with the exception message
                        // and end in "Access denied".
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
        /// Restores the padding and the standard alphabet: "_" becomes "/" and "-" becomes "+".
        /// Example: a 6-character input has 6 % 4 = 2, so "==" is appended to make 8 characters.
        /// </summary>
        static byte[] FromBase64Url(string base64Url)
        {
            string padded = base64Url.Length % 4 == 0
                ? base64Url : base64Url + "====".Substring(base64Url.Length % 4);
            string base64 = padded.Replace("_", "/")
                                  .Replace("-", "+");
            return Convert.FromBase64String(base64);
        }



        /// <summary>
        /// Decrypts with RSA-OAEP using the SysCert's full key. On failure it returns null and
        /// stores the message in LastSeenError; when the model has no SysCert class it returns null
        /// without touching LastSeenError.
        /// </summary>
        public static byte[] RSADecrypt(IEcoServiceProvider sp, IObject theSysCert, byte[] theData)
        {
            try
            {
                var Class_Syscert = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (Class_Syscert != null)
                {
                    try
                    {
                        var rsa = GetRSA(sp, theSysCert);

                        byte[] decryptedData = rsa.Decrypt(theData, true);
                        HandleSysCertException(sp, theSysCert, null);

                        return decryptedData;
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
        /// Decrypts AES in the default CBC mode of Aes.Create with padding turned off, and reads
        /// the result as text. Padding is then removed by hand: the code of the last character read
        /// is taken as the pad length, so a final character with code 4 strips the last four
        /// characters. StreamReader decodes the bytes first, so that count is in characters. Text
        /// read before a read error is returned as is, untrimmed.
        /// </summary>
        public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");


            // Declare the string used to hold
            // the decrypted text.
            string s = null;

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
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {

                            var t = "";
                            var t2 = 0;
                            int last = 0;
                            try
                            {
                                while (!srDecrypt.EndOfStream)
                                {
                                    int code = srDecrypt.Read();
                                    last = code;
                                    t += ((char)code).ToString();
                                    t2++;
                                }
                            }
                            catch (Exception)
                            {
                                return t;
                            }
                            if (last > 0)
                            {
                                t = t.Substring(0, t.Length - last);//remove remaining padding bytes
                            }
                            return t;
                        }
                    }
                }
            }

        }



        /// <summary>
        /// Builds an RSA provider from all eight stored components, so the SysCert must hold the
        /// private parts. The returned object is not disposed here.
        /// </summary>
        static RSACryptoServiceProvider GetRSA(IEcoServiceProvider sp, IObject theSysCert)
        {
            var bf = sp.GetEcoService<IVariableFactoryService>();
            var oclservice = sp.GetEcoService<IOclService>();

            var rsa = new System.Security.Cryptography.RSACryptoServiceProvider();

            var paramtemp = new System.Security.Cryptography.RSAParameters();
            paramtemp.Modulus = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.Modulus").GetValue<string>());
            paramtemp.Exponent = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.Exponent").GetValue<string>());
            paramtemp.D = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.D").GetValue<string>());
            paramtemp.P = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.P").GetValue<string>());
            paramtemp.InverseQ = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.InverseQ").GetValue<string>());
            paramtemp.DP = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.DP").GetValue<string>());
            paramtemp.DQ = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.DQ").GetValue<string>());
            paramtemp.Q = Convert.FromBase64String(oclservice.Evaluate(theSysCert, "self.Q").GetValue<string>());

            rsa.ImportParameters(paramtemp);

            return rsa;
        }
        /// <summary>
        /// Returns the RSA-OAEP ciphertext of theData, or null with the error stored in
        /// LastSeenError; when the model has no SysCert class it returns null without touching
        /// LastSeenError.
        /// </summary>
        public static byte[] RSAEncrypt(IEcoServiceProvider sp, IObject theSysCert, byte[] theData)
        {
            try
            {
                var Class_Syscert = sp.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses.GetItemByName("SysCert");
                if (Class_Syscert != null)
                {
                    try
                    {
                        var rsa = GetRSA(sp, theSysCert);

                        byte[] decryptedData = rsa.Encrypt(theData, true);
                        HandleSysCertException(sp, theSysCert, null);

                        return decryptedData;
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
        /// Makes the user's stored SysUserClaims match the principal's claims, one per claim type:
        /// existing claims of a type are updated, missing types are created, and stored types the
        /// principal no longer has are deleted. It then records the login on the user's SysSession
        /// and saves every dirty object in the EcoSpace, not only the ones touched here.
        /// </summary>
        internal static void ReCreateClaims(IEcoServiceProvider sp, IObject theSysUserIO, ClaimsPrincipal claimsprincipal, string sessionid, string useragent, string loginmethod, string remoteIPDetails)
        {


            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();

            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {


                //New claims setup
                var oclservice = sp.GetEcoService<IOclService>();
                IObjectList theExistingClaimsList = oclservice.Evaluate(theSysUserIO, "self.SysUserClaims") as IObjectList;

                Dictionary<string, IObject> processedClaimTypes = new Dictionary<string, IObject>();
                Dictionary<string, IObject> currentClaimTypesInSys = new Dictionary<string, IObject>();
                // Only the first stored claim of each type is indexed, so a second stored claim of
                // the same type is neither updated nor deleted below.
                foreach (IObjectInstance item in theExistingClaimsList)
                {
                    var itemtype = sp.GetEcoService<IOclService>().Evaluate(item, "self.ClaimType").GetValue<string>();
                    if (!currentClaimTypesInSys.ContainsKey(itemtype))
                        currentClaimTypesInSys.Add(itemtype, item);
                }



                if (claimsprincipal.Claims != null)
                {
                    foreach (Claim userClaim in claimsprincipal.Claims)
                    {
                        // Only the first claim of each type in the principal is used; later claims
                        // of that type are skipped.
                        if (processedClaimTypes.ContainsKey(userClaim.Type))
                        {
                            //claim dopplett;  en claim av viss typ kan förekomma 0,1 eller ännu fler gånger

                            continue;
                        }



                        IObject claimTypeFound = null;
                        if (currentClaimTypesInSys.TryGetValue(userClaim.Type, out claimTypeFound))
                        {

                            // An updated claim keeps its stored Issuer, ValueType and
                            // OriginalIssuer; only ClaimValue changes.
                            claimTypeFound.Properties["ClaimValue"].AsObject = userClaim.Value;
                            processedClaimTypes.Add(userClaim.Type, claimTypeFound);
                            continue;
                        }

                        var newClaim = sp.GetObjectFactoryService().CreateNewObject("SysUserClaim");
                        newClaim.Properties["Issuer"].SetValue(userClaim.Issuer);
                        newClaim.Properties["ClaimType"].SetValue(userClaim.Type);
                        newClaim.Properties["ClaimValue"].SetValue(userClaim.Value);
                        newClaim.Properties["ValueType"].SetValue(userClaim.ValueType);
                        newClaim.Properties["OriginalIssuer"].SetValue(userClaim.OriginalIssuer);
                        newClaim.Properties["SysUser"].SetValue(theSysUserIO.AsObject);

                        processedClaimTypes.Add(userClaim.Type, newClaim);


                    }


                    foreach (IObject claim in processedClaimTypes.Values)
                    {
                        int claimValueMaxLenght;
                        // The limit comes from the Eco.Length tagged value on ClaimValue and
                        // defaults to 255. With that limit, a 300-character value is replaced by
                        // "CLAIM VALUE WAS TOO LONG 300".
                        var claimValueMaxLenghtString = claim.Properties["ClaimValue"].StructuralFeature.TaggedValues.ValueForTag("Eco.Length", "255");
                        if (int.TryParse(claimValueMaxLenghtString, out claimValueMaxLenght))
                        {
                            string val = (string)claim.Properties["ClaimValue"].AsObject;
                            if (!string.IsNullOrEmpty(val) && claimValueMaxLenght > -1 && claimValueMaxLenght < val.Length)
                            {
                                claim.Properties["ClaimValue"].SetValue("CLAIM VALUE WAS TOO LONG " + val.Length);
                            }
                        }
                    }
                }

                //Now that we recreated claims (dont know delta) - we should delete current remainders if any
                foreach (var KVP in currentClaimTypesInSys)
                {
                    // Types still present in the principal are kept. The rest are deleted when Eco
                    // allows it and left in place otherwise.
                    if (processedClaimTypes.ContainsKey(KVP.Key)) 
                        continue;

                    if (KVP.Value.IsDeletable)
                        KVP.Value.Delete();
                }

                #region SysSessions
                // Self.SysSessions might be there - so this could be a good place to add the Application-Facing-Session

                IObject theEcoSessionIO = FindExistingOrCreateAndAssignSysSession(theSysUserIO, sessionid);

                // The caller's login method and remote address overwrite any values on a reused
                // session. The user agent is cut to 255 characters and left unchanged when empty.
                if (theEcoSessionIO != null)
                {
                    theEcoSessionIO.Properties["LoginMethod"].SetValue(loginmethod);
                    theEcoSessionIO.Properties["RemoteIp"].SetValue(remoteIPDetails);
                    if (!string.IsNullOrEmpty(useragent))
                        theEcoSessionIO.Properties["UserAgentString"].SetValue(useragent.Substring(0, Math.Min(useragent.Length, 255)));
                }

                #endregion

                //Last it is always safe to call save - so application logic can affect stuff such as rolematches
                sp.GetPersistenceService().UpdateDatabaseWithList(sp.GetDirtyListService().AllDirtyObjects());

            });
        }


        /// <summary>
        /// Exchanges an OAuth2 authorization code for tokens at the tenant's v2.0 token endpoint,
        /// using the client id, scope, redirect URI and secret read from SysSingleton, and stores
        /// the access and refresh tokens on the current SysUser. The returned string reports the
        /// step reached: "PatternProblem-SysUser", "NoSysUserLoggedIn",
        /// "NoOffice365TennantIdFound", the body of a failed response, or "ok".
        /// </summary>
        public static string AzureGetTokensFromCode(IEcoServiceProvider sp, string code, string state, string session_state)
        {
            string returnstring = "PatternProblem-SysUser";

            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();

            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                if (DoWeEvenHaveUserModelPattern(sp) == false)
                    return;

                returnstring = "NoSysUserLoggedIn";
                var currentuser = GetExistingUser(sp);
                if (currentuser != null && currentuser.AsIObject() != null && currentuser.AsIObject().IsNull()==false)
                {
                    returnstring = "NoOffice365TennantIdFound";


                    var tennantid = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365TennantId").GetValue<string>();

                    if (!string.IsNullOrEmpty(tennantid))
                    {


                        var server = "https://login.microsoftonline.com/" + tennantid + "/oauth2/v2.0/token";
                        var client_id = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientId").GetValue<string>();
                        var scope = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Scope").GetValue<string>();
                        var redirect = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Redirect").GetValue<string>();
                        var client_secret = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientSecret").GetValue<string>();


                        var client = new HttpClient();
                        var values = new Dictionary<string, string>
                        {
                         { "client_id", client_id },
                        { "scope",  scope},
                        { "code", code},
                        { "redirect_uri", redirect},
                        { "grant_type", "authorization_code"},
                        { "client_secret", client_secret}
                        };



                        var content = new FormUrlEncodedContent(values);



                        // The request is sent synchronously, by blocking on Result inside the
                        // async-support task.
                        var response = client.PostAsync(server, content).Result;


                        if (response.IsSuccessStatusCode)
                        {
                            var responseString = response.Content.ReadAsStringAsync().Result;

                            var v = Newtonsoft.Json.Linq.JObject.Parse(responseString);

                            var Office365AccessTokenv = (string)v["access_token"];

                            string Office365RefreshTokenv = "";
                            var refreshtokentemp = v["refresh_token"];
                            // A response without refresh_token stores an empty string, replacing
                            // any earlier refresh token.
                            if (refreshtokentemp != null && refreshtokentemp.Value<string>() != null)
                                Office365RefreshTokenv = refreshtokentemp.Value<string>();



                            returnstring = "noSysUser.Office365AccessToken";

                            var theIOofcurrentuser = currentuser.AsIObject();

                            if (theIOofcurrentuser.Properties["Office365AccessToken"] != null)
                            {
                                theIOofcurrentuser.Properties["Office365AccessToken"].SetValue(Office365AccessTokenv);
                                theIOofcurrentuser.Properties["Office365RefreshToken"].SetValue(Office365RefreshTokenv);
                                // Both tokens are saved on the user at once.
                                sp.GetPersistenceService().UpdateDatabase(theIOofcurrentuser);
                            }

                            returnstring = "ok";


                        }
                        else
                        {
                            var responseString = response.Content.ReadAsStringAsync().Result;
                            returnstring = responseString;
                        }




                    }
                }
            });

            return returnstring;
        }

        /// <summary>
        /// Uses the stored Office365RefreshToken and the caller's HttpClient, with the same
        /// SysSingleton settings as AzureGetTokensFromCode, to get a new access token. The new
        /// access token is set on the user object but not saved here, and the stored refresh token
        /// is kept even if the response carries a new one. The status strings are the same, except
        /// that "ok" needs the Office365AccessToken property to exist.
        /// </summary>
        public static string Office365RefreshAccessToken(HttpClient client, IObject currentuser)
        {
            string returnstring = "PatternProblem-SysUser";



            IEcoServiceProvider sp = currentuser.ServiceProvider;

            IAsyncSupportService asyncSupportService = sp.GetAsyncSupportService();

            asyncSupportService.PerformTaskAsyncWaitUntilFinished(() =>
            {
                if (DoWeEvenHaveUserModelPattern(sp) == false)
                    return;



                returnstring = "NoSysUserLoggedIn";
                
                if (currentuser != null && currentuser.AsIObject() != null && currentuser.AsIObject().IsNull() == false)
                {
                    returnstring = "NoOffice365TennantIdFound";


                    var tennantid = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365TennantId").GetValue<string>();
                    if (!string.IsNullOrEmpty(tennantid))
                    {

                        var server = "https://login.microsoftonline.com/" + tennantid + "/oauth2/v2.0/token";
                        var client_id = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientId").GetValue<string>();
                        var scope = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Scope").GetValue<string>();
                        var redirect = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365Redirect").GetValue<string>();
                        var client_secret = sp.GetOclService().Evaluate("SysSingleton.oclSingleton.Office365ClientSecret").GetValue<string>();

                        var refreshtoken = currentuser.Properties["Office365RefreshToken"].GetValue<string>();
                        var values = new Dictionary<string, string>
                        {
                         { "client_id", client_id },
                        { "scope",  scope},
                        { "refresh_token",  refreshtoken},
                        { "redirect_uri", redirect},
                        { "grant_type", "refresh_token"},
                        { "client_secret", client_secret}
                        };



                        var content = new FormUrlEncodedContent(values);



                        var response = client.PostAsync(server, content).Result;


                        if (response.IsSuccessStatusCode)
                        {
                            var responseString = response.Content.ReadAsStringAsync().Result;


                            var v = Newtonsoft.Json.Linq.JObject.Parse(responseString);

                            var Office365AccessTokenv = (string)v["access_token"];
                            returnstring = "noSysUser.Office365AccessToken";
                            if (currentuser.Properties["Office365AccessToken"] != null)
                            {
                                currentuser.Properties["Office365AccessToken"].SetValue(Office365AccessTokenv);

                                returnstring = "ok";
                            }

                        }
                        else
                        {
                            var responseString = response.Content.ReadAsStringAsync().Result;
                            returnstring = responseString;
                        }




                    }
                }
            });



            return returnstring;
        }




    }
}
