/*
 * Handles user account flows for an ASP.NET Core Identity site: password login and registration,
 * external provider logins, JWT and SAML2 token logins, email confirmation, password reset and
 * linking extra logins to a signed-in user. After a sign-in succeeds, the code finds the matching
 * model user through SysUserManager and, when one is found, rebuilds its claims with the session
 * id, user agent, a login-method tag and the remote IP details. Views are chosen through
 * GetEffectiveViewName, which prefers copies placed in a per-override folder. The
 * AccountOverride2* properties can send Login, Register and Manage to other pages instead.
 * Navigation after a login goes through RedirectToLocal. External logins carry state between
 * requests in the session "Provider" key and in an ExternalLoginInfo held in the memory cache
 * under the session id.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Eco.MVC;
using Eco.Handles;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using Eco.Moose;
using Eco.Persistence;
using NorviRen.LinqExtender;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography;
using Microsoft.Extensions.Caching.Memory;
using System.Linq;
using Eco.ObjectRepresentation;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;
using NorviRen.Net.Http;
using Eco.Services;
using System.IO;
using Microsoft.AspNetCore.Http.Features;

namespace NorviRen.ASPNETIdentity.core
{
    [Authorize]
    [Route("[controller]/[action]")]
    public partial class AccountControllerBase<ESType, SysUserInModel> : EcoController<ESType> where ESType : DefaultEcoSpace, new() where SysUserInModel : class, IUserNorviRen
    {
        /// <summary>
        /// Injected Identity services: _userManager creates and looks up users, and _signInManager
        /// issues and clears the authentication cookie.
        /// </summary>
        readonly UserManager<SysUserAdaptor> _userManager;
        readonly SignInManager<SysUserAdaptor> _signInManager;
        readonly IUserStore<SysUserAdaptor> _userstore;
        readonly ILogger _logger;

        /// <summary>
        /// Controller whose Index action is the fallback target after log off, after an unreadable
        /// SAML post and when RedirectToLocal accepts no return URL. It can be changed through
        /// ControllerForRedirect.
        /// </summary>
        private string _controllerForRedirect = "Turnkey";

        public AccountControllerBase(
            IMemoryCache memoryCache,
            UserManager<SysUserAdaptor> userManager,
            SignInManager<SysUserAdaptor> signInManager,
            IUserStore<SysUserAdaptor> userstore,
        ILogger<AccountControllerBase<ESType, SysUserInModel>> logger ) : base(memoryCache)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _logger = logger;
            _userstore = userstore;
        }

        /// <summary>
        /// Held in TempData so the message survives the redirect to Login after an external
        /// provider reports an error.
        /// </summary>
        [TempData]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Folder name under Views/Account/EXT_AccountOverride where GetEffectiveViewName looks for
        /// replacement views.
        /// </summary>
        public string AccountOverride { get; set; }
        /// <summary>
        /// When set, Login and failed logins redirect to this app-relative path instead of showing
        /// the local view. Parameters are appended with '&amp;', so the value must already contain
        /// a '?'.
        /// </summary>
        public string AccountOverride2Login { get; set; }
        /// <summary>
        /// Same idea for Register. The GET redirect forwards no returnUrl, while failures append
        /// only the error text.
        /// </summary>
        public string AccountOverride2Register { get; set; }
        /// <summary>
        /// When set, Manage redirects here, unless ManageUserUrl is also set, because that one is
        /// checked first.
        /// </summary>
        public string AccountOverride2Manage { get; set; }
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> Login(string returnUrl = null)
        {
            // Clears any leftover external-scheme cookie, so a half-finished external login does
            // not carry over into this attempt.
            await HttpContext.SignOutAsync(IdentityConstants.ExternalScheme);

            if (!string.IsNullOrEmpty(AccountOverride2Login))
            {
                // returnUrl is URL-encoded because it is embedded as a query value. For example,
                // "/a?b=1" becomes "%2fa%3fb%3d1".
                return Redirect($"~/{AccountOverride2Login}&returnUrl={HttpUtility.UrlEncode(returnUrl)}");
            }

            ViewData["ReturnUrl"] = returnUrl;
            var viewname = GetEffectiveViewName("Login");
            return View(viewname);
        }

        /// <summary>
        /// Returns "EXT_AccountOverride/{AccountOverride}/{name}" when that .cshtml exists on disk,
        /// and otherwise the plain name. This lets views be replaced one at a time. For example,
        /// AccountOverride "Blue" with Blue/Login.cshtml present gives
        /// "EXT_AccountOverride/Blue/Login". The file check runs on every call.
        /// </summary>
        private string GetEffectiveViewName(string viewnameorg)
        {
            var viewname = viewnameorg;
            if (System.IO.File.Exists(MapPathService.MapPath($"~/Views/Account/EXT_AccountOverride/{AccountOverride}/{viewnameorg}.cshtml")))
                viewname = $"EXT_AccountOverride/{AccountOverride}/{viewnameorg}";
            return viewname;
        }

        [AllowAnonymous]
        public IActionResult TryExternalLogin(string provider, string returnUrl = null)
        {
            return ExternalLoginInternal(provider, returnUrl);
        }

        [AllowAnonymous]
        public async Task<IActionResult> TryLoginWithPWD(string returnUrl = null)
        {
            // Takes the pending credentials from the EcoSpace through SysUserManager rather than
            // from the request form. The third out value is not used here.
            SysUserManager.GetCurrentLoginRequestFromTransientsAndClearPWD(EcoSpace, out var email, out var pass, out var rememberme);

            var logme = new LoginViewModel { Email = email, Password = pass };
            // TryValidateModel fills ModelState from this hand-built model, so the
            // ModelState.IsValid check in LoginInternal judges these values.
            TryValidateModel(logme);

            return await LoginInternal(logme, returnUrl);
        }

        [AllowAnonymous]
        public async Task<IActionResult> TryRegisterWithPWD(string returnUrl = null)
        {
            // Same source as TryLoginWithPWD, but here the third out value is used as
            // ConfirmPassword.
            SysUserManager.GetCurrentLoginRequestFromTransientsAndClearPWD(EcoSpace, out var email, out var pass, out var confirmpass);

            var logme = new RegisterViewModel { Email = email, Password = pass, ConfirmPassword = confirmpass };
            TryValidateModel(logme);

            return await RegisterInternal(logme, returnUrl);
        }

        [AllowAnonymous]
        public async Task<IActionResult> TryLoginWithJWT(string token, string returnUrl = null)
        {
            // Each step must pass: the token verifies, it names a user, and SysUserManager maps
            // that user to a model object. Any failure falls through to the Login view below.
            var result = SysUserManager.VerifyJWT(EcoSpace, token, out var username, out var email);
            if (result && !string.IsNullOrEmpty(username))
                if (SysUserManager.TransformTokenUserToSysUser(EcoSpace, username, email, out var obj, out var newEmail))
                    if (obj != null)
                    {
                        // Saves the model user produced by the transform, so the Identity store
                        // can find it by newEmail during sign-in.
                        EcoSpace.Persistence.UpdateDatabase(obj);

                        // Signs in with a minimal adaptor holding only the name and email. No
                        // password is checked, because the verified token stands in for it.
                        var user = new SysUserAdaptor
                        {
                            UserName = newEmail,
                            Email = newEmail,
                        };
                        await _signInManager.SignInAsync(user, isPersistent: false);
                        _logger.LogInformation("User looged in via JWT:" + newEmail);
                        var myName = SysUserManager.CommonAccount_FindByName(EcoSpace, newEmail);
                        if (myName != null)
                            SysUserManager.ReCreateClaims(EcoSpace, myName.AsIObject(), User,
                                ControllerContext.HttpContext.Session.Id,
                                ControllerContext.HttpContext.Request.Headers["User-Agent"].FirstOrDefault(), "JWT",
                                RemoteIPDetails);

                        return RedirectToLocal(returnUrl);
                    }
            var viewname = GetEffectiveViewName("Login");

            return View(viewname);
        }


        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> SamlLogin(string SamlResponse)
        {
            // SamlResponse arrives Base64-encoded. An invalid Base64 value makes
            // Convert.FromBase64String throw, and non-XML input makes XDocument.Parse throw. No
            // returnUrl is passed on, so a successful login ends in RedirectToLocal(null), which
            // goes to ControllerForRedirect's Index.
            var response = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(SamlResponse));
            if (!string.IsNullOrEmpty(response))
            {
                var doc = XDocument.Parse(response);
                if (doc.Root != null)
                {
                    return await TryLoginWithSAML2(response);
                }
            }
            return RedirectToAction(nameof(Index), ControllerForRedirect);
        }

        /// <summary>
        /// Has no [AllowAnonymous], so the class-level [Authorize] applies. The OAuth state value
        /// doubles as the return URL after SysUserManager exchanges the code.
        /// </summary>
        public IActionResult AzureAdAuthorize(string code, string state, string session_state)
        {
            var message = SysUserManager.AzureGetTokensFromCode(EcoSpace, code, state, session_state);
            _logger.LogInformation("AzureAdAuthorize:" + message);
            return RedirectToLocal(state);
        }

        [AllowAnonymous]
        public async Task<IActionResult> TryLoginWithSAML2(string token, string returnUrl = null)
        {
            string email = "";
            // email is passed by ref, so the verifier can read it and replace it. The
            // claimsPrincipal built from the assertion, not the request's User, is what
            // ReCreateClaims receives below.
            var result = SysUserManager.VerifySAML2(EcoSpace, token, ref email, out var username, out var claimsPrincipal);
            if (result && !string.IsNullOrEmpty(username))
                if (SysUserManager.TransformTokenUserToSysUser(EcoSpace, username, email, out var obj, out var newEmail))
                    if (obj != null)
                    {
                        EcoSpace.Persistence.UpdateDatabase(obj);

                        var user = new SysUserAdaptor
                        {
                            UserName = newEmail,
                            Email = newEmail,
                            Id = newEmail,
                        };

                        await _signInManager.SignInAsync(user, isPersistent: false);

                        SysUserManager.ReCreateClaims(EcoSpace, obj, claimsPrincipal, ControllerContext.HttpContext.Session.Id,
                            ControllerContext.HttpContext.Request.Headers["User-Agent"].FirstOrDefault(), "SAML2",
                            RemoteIPDetails);

                        _logger.LogInformation("User looged in via SAML2:" + newEmail);

                        return RedirectToLocal(returnUrl);
                    }

            var viewname = GetEffectiveViewName("Login");

            return View(viewname);
        }


        //
        // POST: /Account/Login
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Login(LoginViewModel model, string returnUrl = null)
        {
            return await LoginInternal(model, returnUrl);
        }


        /// <summary>
        /// Shared by the form POST and TryLoginWithPWD. On success it rebuilds claims and calls
        /// RedirectToLocal. On lockout it goes to the Lockout action. Any other failure goes to the
        /// override page if AccountOverride2Login is set, and otherwise to the Login view with a
        /// model error. With lockoutOnFailure false, wrong passwords never add toward a lockout
        /// here.
        /// </summary>
        private async Task<IActionResult> LoginInternal(LoginViewModel model, string returnUrl = null)
        {
            ViewData["ReturnUrl"] = returnUrl;
            var viewname = GetEffectiveViewName("Login");

            if (ModelState.IsValid)
            {
                try
                {
                    var result = await _signInManager.PasswordSignInAsync(model.Email, model.Password, model.RememberMe, lockoutOnFailure: false);
                    if (result.Succeeded)
                    {
                        _logger.LogInformation("User logged in.");
                        // The typed email is used as the user name, matching Register, which sets
                        // UserName to Email.
                        var myName = SysUserManager.CommonAccount_FindByName(EcoSpace, model.Email);
                        if (myName != null)
                            SysUserManager.ReCreateClaims(EcoSpace, myName.AsIObject(), User,
                                ControllerContext.HttpContext.Session.Id,
                                ControllerContext.HttpContext.Request.Headers["User-Agent"].FirstOrDefault(), "PASSWORD",
                                RemoteIPDetails);

                        return RedirectToLocal(returnUrl);
                    }
                    if (result.IsLockedOut)
                    {
                        _logger.LogWarning("User account locked out.");
                        return RedirectToAction(nameof(Lockout));
                    }
                    if (!string.IsNullOrEmpty(AccountOverride2Login))
                    {
                        return Redirect($"~/{AccountOverride2Login}&returnUrl={returnUrl}&error=Invalid login attempt.");
                    }
                    ModelState.AddModelError(string.Empty, "Invalid login attempt.");
                    return View(viewname, model);
                }
                catch (Exception x)
                {
                    // A failure whose message mentions SysUser becomes a form error about model
                    // setup instead of an error page. Other exceptions are rethrown with their
                    // stack trace intact.
                    if (x.Message.Contains("SysUser"))
                    {
                        ModelState.AddModelError(string.Empty, "For Login add model section from here https://wiki.example/index.php/Model_Examples#SysUserAuthentication_-_important_architectural_pattern");
                        return View(viewname, model);
                    }
                    else
                        throw;
                }

            }

            // An invalid model state gets the same generic error redirect when an override login
            // page is configured.
            if (!string.IsNullOrEmpty(AccountOverride2Login))
            {
                return Redirect($"~/{AccountOverride2Login}&returnUrl={returnUrl}&error=Invalid login attempt.");
            }

            // If we got this far, something failed, redisplay form
            return View(viewname, model);
        }

        //
        // GET: /Account/LoginWithRecoveryCode
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> LoginWithRecoveryCode(string returnUrl = null)
        {
            // Ensure the user has gone through the username & password screen first
            var user = await _signInManager.GetTwoFactorAuthenticationUserAsync();
            // This page needs a pending two-factor sign-in left by the password step. Without one,
            // it throws instead of redirecting.
            if (user == null)
            {
                throw new ApplicationException($"Unable to load two-factor authentication user.");
            }

            ViewData["ReturnUrl"] = returnUrl;

            var viewname = GetEffectiveViewName("LoginWithRecoveryCode");
            return View(viewname);
        }

        //
        // GET: /Account/Lockout
        [HttpGet]
        [AllowAnonymous]
        public IActionResult Lockout()
        {
            var viewname = GetEffectiveViewName("Lockout");
            return View(viewname);
        }
        //
        // GET: /Account/Register
        [HttpGet]
        [AllowAnonymous]
        public IActionResult Register(string returnUrl = null)
        {
            if (!string.IsNullOrEmpty(AccountOverride2Register))
            {
                return Redirect($"~/{AccountOverride2Register}");
            }

            var viewname = GetEffectiveViewName("Register");
            ViewData["ReturnUrl"] = returnUrl;
            return View(viewname);
        }

        //
        // POST: /Account/Register
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Register(RegisterViewModel model, string returnUrl = null)
        {
            return await RegisterInternal(model, returnUrl);
        }

        /// <summary>
        /// Builds one error string for the override redirect. If FindByNameAsync finds the email,
        /// the error is "User name is taken". If CreateAsync fails, it is the first Identity error.
        /// If the model state is invalid, it is all ModelState messages joined with " | ", for
        /// example "Email required | Password too short". The error is appended to the redirect
        /// unencoded.
        /// </summary>
        private async Task<IActionResult> RegisterInternal(RegisterViewModel model, string returnUrl = null)
        {
            var viewname = GetEffectiveViewName("Register");
            ViewData["ReturnUrl"] = returnUrl;
            string error = "";
            if (ModelState.IsValid)
            {
                var user = new SysUserAdaptor
                {
                    UserName = model.Email,
                    Email = model.Email,
                };
                // Checks for an existing user before CreateAsync, so a duplicate gets the fixed
                // "User name is taken" message rather than Identity's own wording.
                var already = await _userManager.FindByNameAsync(model.Email);
                if (already == null)
                {

                    var result = await _userManager.CreateAsync(user, model.Password);
                    if (result.Succeeded)
                    {
                        _logger.LogInformation("User created a new account with password.");

                        await _signInManager.SignInAsync(user, isPersistent: false);
                        _logger.LogInformation("User created a new account with password.");
                        var myName = SysUserManager.CommonAccount_FindByName(EcoSpace, model.Email);
                        if (myName != null)
                            SysUserManager.ReCreateClaims(EcoSpace, myName.AsIObject(), User,
                                ControllerContext.HttpContext.Session.Id,
                                ControllerContext.HttpContext.Request.Headers["User-Agent"].FirstOrDefault(), "REGISTER",
                                RemoteIPDetails);

                        return RedirectToLocal(returnUrl);
                    }
                    // AddErrors fills ModelState for the local view, while error keeps only the
                    // first description for the query string.
                    AddErrors(result);
                    if (result.Errors.Count() > 0)
                        error = result.Errors.First().Description;
                }
                else
                {
                    error = "User name is taken";
                }
            }
            else
            {
                error = string.Join(" | ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
            }

            if (!string.IsNullOrEmpty(AccountOverride2Register))
            {
                return Redirect($"~/{AccountOverride2Register}&error={error}");
            }
            // If we got this far, something failed, redisplay form
            return View(viewname, model);
        }

        //
        // POST: /Account/LogOff
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> LogOff()
        {
            await _signInManager.SignOutAsync();
            _logger.LogInformation("User logged out.");
            // OptionalAfterLogOutUrl is static, so once it is set it applies to every controller
            // instance and request.
            if (!string.IsNullOrEmpty(OptionalAfterLogOutUrl))
            {
                return Redirect(OptionalAfterLogOutUrl);
            }

            return RedirectToAction(nameof(Index), ControllerForRedirect);
        }

        //
        // POST: /Account/ExternalLogin
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public IActionResult ExternalLogin(string provider, string returnUrl = null)
        {
            return ExternalLoginInternal(provider, returnUrl);
        }


        /// <summary>
        /// Points the provider back at ExternalLoginCallback with returnUrl attached. The provider
        /// name is stored in the session because the callback authenticates against that scheme by
        /// name, so the session must survive the round trip.
        /// </summary>
        private IActionResult ExternalLoginInternal(string provider, string returnUrl = null)
        {
            // Request a redirect to the external login provider.
            var redirectUrl = Url.Action(nameof(ExternalLoginCallback), "Account",
                new { ReturnUrl = returnUrl });
            var properties = _signInManager.ConfigureExternalAuthenticationProperties(provider, redirectUrl);
            HttpContext.Session.SetString("Provider", provider);

            return Challenge(properties, provider);
        }

        //
        // GET: /Account/ExternalLoginCallback
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> ExternalLoginCallback(string returnUrl = null, string remoteError = null)
        {
            if (remoteError != null)
            {
                ErrorMessage = $@"Error from external provider: {remoteError}";

                return RedirectToAction(nameof(Login));
            }
            var SocialNetwork = HttpContext.Session.GetString("Provider");

            // Authenticates against the provider's own scheme rather than Identity's external
            // cookie, then builds ExternalLoginInfo by hand. The provider name serves as both the
            // login provider and the display name, and NameIdentifier serves as the provider key.
            var authenticateResult = HttpContext.AuthenticateAsync(SocialNetwork).Result;

            if (authenticateResult == null || !authenticateResult.Succeeded)
                return RedirectToAction(nameof(Login));

            var nameIdentifier = authenticateResult.Principal.FindFirstValue(ClaimTypes.NameIdentifier);
            ExternalLoginInfo info = null;
            if (nameIdentifier != null && SocialNetwork != null)
            {
                info = new ExternalLoginInfo(authenticateResult.Principal, SocialNetwork, nameIdentifier, SocialNetwork)
                {
                    AuthenticationTokens = authenticateResult.Properties.GetTokens()
                };
            }

            if (info == null)
                return RedirectToAction(nameof(Login));

            var email = info.Principal.FindFirstValue(ClaimTypes.Email);
            if (email == null)
                email = info.Principal.FindFirstValue("preferred_username");

            var externalnameIdentifier = info.Principal.FindFirstValue(ClaimTypes.NameIdentifier);

            if (string.IsNullOrEmpty(email))
                email = externalnameIdentifier;

            // Sign in the user with this external login provider if the user already has a login.
            var result = await _signInManager.ExternalLoginSignInAsync(info.LoginProvider, info.ProviderKey, isPersistent: false, bypassTwoFactor: true);
            if (result.Succeeded)
            {
                _logger.LogInformation("User logged in with {Name} provider.", info.LoginProvider);
                var myName = SysUserManager.CommonAccount_FindByName(EcoSpace, email);
                if (myName != null)
                {
                    UpdateUserClaimsAndTokens(myName, info);
                    return RedirectToLocal(returnUrl);
                }
            }
            if (result.IsLockedOut)
            {
                return RedirectToAction(nameof(Lockout));
            }
            // If the user does not have an account, then ask the user to create an account.
            ViewData["ReturnUrl"] = returnUrl;
            ViewData["LoginProvider"] = info.LoginProvider;
            // Cached under the session id so that ExternalLoginConfirmation, a later request in
            // the same session, can get it back. No expiry is set here.
            _memoryCache.Set("ExternalLoginInfo" + HttpContext.Session.Id, info);

            // With this setting on and an email known, the account is created at once and the
            // confirmation view is skipped.
            if (OpenIdExtraSettings.SkipExternalAccountConfirmationScreen)
            {

                if (!string.IsNullOrEmpty(email))
                {
                    return await CreateTheUser(new LoginViewModel { Email = email }, info, returnUrl);
                }

            }

            var viewname = GetEffectiveViewName("ExternalLoginConfirmation");

            return View(viewname, new ExternalLoginConfirmationViewModel { Email = email, AllowUserToChooseSocialLoginEmail=OpenIdExtraSettings.AllowUserToChooseSocialLoginEmail});

        }

        //
        // POST: /Account/ExternalLoginConfirmation
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ExternalLoginConfirmation(LoginViewModel model, string returnUrl = null)
        {
            // Only the Email field's validation state is checked, so errors on other
            // LoginViewModel fields, such as a missing password, do not block this step.
            if (ModelState.GetFieldValidationState("Email") == Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Valid)
            {
                var info = _memoryCache.Get("ExternalLoginInfo" + HttpContext.Session.Id) as ExternalLoginInfo;

                // Null when the session id changed or the cache entry was removed since the
                // callback.
                if (info == null)
                {
                    throw new ApplicationException("Error loading external login information during confirmation.");
                }

                return await CreateTheUser(model, info, returnUrl);
            }

            ViewData["ReturnUrl"] = returnUrl;
            var viewname = GetEffectiveViewName("ExternalLogin");

            return View(viewname, model);
        }

        /// <summary>
        /// Creates a user without a password, attaches the external login and signs in. It then
        /// re-reads the tokens from the provider scheme before rebuilding claims. If either
        /// CreateAsync or AddLoginAsync fails, the ExternalLogin view is shown with errors. A user
        /// created before a failed AddLoginAsync is not removed.
        /// </summary>
        private async Task<IActionResult> CreateTheUser(LoginViewModel model, ExternalLoginInfo info, string returnUrl = null)
        {
            var user = new SysUserAdaptor { UserName = model.Email, Email = model.Email };
            var result = await _userManager.CreateAsync(user);
            if (result.Succeeded)
            {
                result = await _userManager.AddLoginAsync(user, info);
                if (result.Succeeded)
                {
                    await _signInManager.SignInAsync(user, isPersistent: false);
                    var authenticateResult = HttpContext.AuthenticateAsync(info.LoginProvider).Result;
                    if (authenticateResult != null && authenticateResult.Succeeded)
                        info.AuthenticationTokens = authenticateResult.Properties.GetTokens();
                    // The adaptor's LookedUpUserNorviRen is used as the model user for claims and
                    // tokens.
                    UpdateUserClaimsAndTokens(user.LookedUpUserNorviRen, info);

                    _logger.LogInformation("User created an account using {Name} provider.", info.LoginProvider);
                    return RedirectToLocal(returnUrl);
                }
            }
            AddErrors(result);
            ViewData["ReturnUrl"] = returnUrl;
            var viewname = GetEffectiveViewName("ExternalLogin");

            return View(viewname, model);
        }

        /// <summary>
        /// Rebuilds claims from the provider's principal rather than the request's User. The token
        /// values stay empty strings when absent, and for a repeated name the last one wins. Saves
        /// every dirty object in the EcoSpace, not only this user.
        /// </summary>
        private void UpdateUserClaimsAndTokens(IUserNorviRen userNorviRen, ExternalLoginInfo info)
        {
            SysUserManager.ReCreateClaims(EcoSpace, userNorviRen.AsIObject(), info.Principal,
                ControllerContext.HttpContext.Session.Id,
                ControllerContext.HttpContext.Request.Headers["User-Agent"].FirstOrDefault(),
                info.LoginProvider,
                RemoteIPDetails);

            string accessToken = "", refreshToken = "";
            foreach (var t in info.AuthenticationTokens)
            {
                if (t.Name == "access_token") accessToken = t.Value;
                if (t.Name == "refresh_token") refreshToken = t.Value;
            }
            // Stores the provider's access and refresh tokens against the model user under the
            // provider name.
            GraphAPISupport.UpdateSysToken(userNorviRen.AsIObject(), info.LoginProvider, accessToken, refreshToken);
            EcoSpace.Persistence.UpdateDatabaseWithList(EcoSpace.DirtyList.AllDirtyObjects());
        }

        //
        // GET: /Account/ConfirmEmail
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> ConfirmEmail(string userId, string code)
        {
            // Missing parameters quietly go to the home page, while an unknown userId throws.
            if (userId == null || code == null)
            {
                return RedirectToAction(nameof(Index), ControllerForRedirect);
            }
            var user = await _userManager.FindByIdAsync(userId);

            if (user == null)
            {
                throw new ApplicationException($"Unable to load user with ID '{userId}'.");
            }
            var result = await _userManager.ConfirmEmailAsync(user, code);
            var confirmEmailviewname = GetEffectiveViewName("ConfirmEmail");

            var errorviewname = GetEffectiveViewName("Error");

            return View(result.Succeeded ? confirmEmailviewname : errorviewname);
        }

        //
        // GET: /Account/ForgotPassword
        [HttpGet]
        [AllowAnonymous]
        public IActionResult ForgotPassword()
        {
            var viewname = GetEffectiveViewName("ForgotPassword");

            return View(viewname);
        }

        //
        // POST: /Account/ForgotPassword
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ForgotPassword(ForgotPasswordViewModel model)
        {
            if (ModelState.IsValid)
            {
                var user = await _userManager.FindByEmailAsync(model.Email);
                if (user == null || !(await _userManager.IsEmailConfirmedAsync(user)))
                {
                    // Don't reveal that the user does not exist or is not confirmed
                    return RedirectToAction(nameof(ForgotPasswordConfirmation));
                }

                var code = await _userManager.GeneratePasswordResetTokenAsync(user);

                return RedirectToAction(nameof(ForgotPasswordConfirmation));
            }

            // If we got this far, something failed, redisplay form
            var viewname = GetEffectiveViewName("ForgotPassword");
            return View(viewname, model);
        }

        //
        // GET: /Account/ForgotPasswordConfirmation
        [HttpGet]
        [AllowAnonymous]
        public IActionResult ForgotPasswordConfirmation()
        {
            var viewname = GetEffectiveViewName("ForgotPasswordConfirmation");

            return View(viewname);
        }

        //
        // GET: /Account/ResetPassword
        [HttpGet]
        [AllowAnonymous]
        public IActionResult ResetPassword(string code = null)
        {
            // A reset code is required. Without one, the request fails with an exception instead
            // of a view.
            if (code == null)
            {
                throw new ApplicationException("A code must be supplied for password reset.");
            }
            var model = new ResetPasswordViewModel { Code = code };

            var viewname = GetEffectiveViewName("ResetPassword");

            return View(viewname, model);
        }

        //
        // POST: /Account/ResetPassword
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ResetPassword(ResetPasswordViewModel model)
        {
            var viewname = GetEffectiveViewName("ResetPassword");
            if (!ModelState.IsValid)
            {
                return View(viewname, model);
            }
            var user = await _userManager.FindByEmailAsync(model.Email);
            if (user == null)
            {
                // Don't reveal that the user does not exist
                return RedirectToAction(nameof(ResetPasswordConfirmation));
            }
            // model.Code must be a token that GeneratePasswordResetTokenAsync created for this
            // same user. Otherwise the result fails and its errors are added to the form.
            var result = await _userManager.ResetPasswordAsync(user, model.Code, model.Password);
            if (result.Succeeded)
            {
                return RedirectToAction(nameof(ResetPasswordConfirmation));
            }
            AddErrors(result);
            return View(viewname);
        }

        //
        // GET: /Account/ResetPasswordConfirmation
        [HttpGet]
        [AllowAnonymous]
        public IActionResult ResetPasswordConfirmation()
        {
            var viewname = GetEffectiveViewName("ResetPasswordConfirmation");

            return View(viewname);
        }

        //
        // GET: /Account/Manage
        [HttpGet]
        public IActionResult Manage()
        {
            // ViewBag.User is filled before either redirect check. The static ManageUserUrl wins
            // over AccountOverride2Manage.
            ViewBag.User = _userManager.GetUserAsync(User).Result;
            if (!string.IsNullOrEmpty(ManageUserUrl))
                return Redirect(ManageUserUrl);

            ViewBag.HasLocalPassword = true;
            if (!string.IsNullOrEmpty(AccountOverride2Manage))
                return Redirect($"~/{AccountOverride2Manage}");

            ViewBag.ReturnUrl = Url.Action(nameof(Manage));
            var viewname = GetEffectiveViewName("Manage");

            return View(viewname);
        }

        /// <summary>
        /// An absolute route that bypasses the class's [controller]/[action] template and just runs
        /// Manage.
        /// </summary>
        [HttpGet("/Account/Manage2")]
        [ValidateAntiForgeryToken]
        public IActionResult Manage2()
        {
            return Manage();
        }


        //
        // POST: /Account/LinkLogin
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult LinkLogin(string provider)
        {
            // Request a redirect to the external login provider to link a login for the current user
            var redirectUrl = Url.Action(nameof(LinkLoginCallback), "Account");
            // Passing the current user id ties the external cookie to this user. LinkLoginCallback
            // then reads the info back with the same id.
            var properties = _signInManager.ConfigureExternalAuthenticationProperties(provider, redirectUrl, _userManager.GetUserId(User));
            return new ChallengeResult(provider, properties);
        }

        //
        // GET: /Account/LinkLoginCallback
        [HttpGet]
        public async Task<IActionResult> LinkLoginCallback()
        {
            // The NameIdentifier claim is used both as the expected id for
            // GetExternalLoginInfoAsync and as the key for FindByIdAsync. Failures reach Manage as
            // "NoLuck1" when no info is found, and as "NoLuck2" when AddLoginAsync fails.
            var nameIdentifierFull = User.FindFirstValue(ClaimTypes.NameIdentifier);
            var info = await _signInManager.GetExternalLoginInfoAsync(nameIdentifierFull);
            if (info == null)
            {
                return RedirectToAction(nameof(Manage), new { Error = "NoLuck1" });
            }
            var user = await _userManager.FindByIdAsync(User.FindFirstValue(ClaimTypes.NameIdentifier));
            var result = await _userManager.AddLoginAsync(user, info);
            if (result.Succeeded)
            {
                return RedirectToAction(nameof(Manage));
            }
            return RedirectToAction(nameof(Manage), new { Error = "NoLuck2" });
        }

        public static string OptionalAfterLogOutUrl { get; set; }

        public static string ManageUserUrl { get; set; }
        #region Helpers
        /// <summary>
        /// Absolute prefix that RedirectToLocal accepts as local. It is also the base it puts in
        /// front of known relative application routes.
        /// </summary>
        public static string UrlToTreatAsLocal { get; set; }

        /// <summary>
        /// Checks in order: a URL that Url.IsLocalUrl accepts is used as is. Next, a URL starting
        /// with UrlToTreatAsLocal, compared case-insensitively, is used as is. Next, one starting
        /// with app#, appl/, appli/, dwv? or display? gets UrlToTreatAsLocal put in front; for
        /// example, base "B/" and "app#x" give "B/app#x". Otherwise it goes to Index on
        /// ControllerForRedirect, and as a last resort to the calling action's default view.
        /// </summary>
        private IActionResult RedirectToLocal(string returnUrl)
        {
            // Each decision is traced through CommonLogHook.
            CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING #1 " + returnUrl);

            if (Url.IsLocalUrl(returnUrl))
            {
                CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING deemed local " + returnUrl);
                return Redirect(returnUrl);
            }
            CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING UrlToTreatAsLocal " + UrlToTreatAsLocal);

            if (!string.IsNullOrEmpty(returnUrl) && !string.IsNullOrEmpty(UrlToTreatAsLocal))
            {
                var lc = returnUrl.ToLower();
                if (lc.StartsWith(UrlToTreatAsLocal.ToLower()))
                {
                    CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING REDIRECTING " + returnUrl);
                    return Redirect(returnUrl);
                }

                // These relative forms have no leading "/", so IsLocalUrl rejects them above and
                // they need the prefix.
                if (lc.StartsWith("app#") ||
                    lc.StartsWith("appl/") ||
                    lc.StartsWith("appli/") ||
                    (lc.StartsWith("dwv?") ||
                     lc.StartsWith("display?")))
                {
                    CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING REDIRECTING THE WAY WE SHOULD: " + UrlToTreatAsLocal +
                                                 returnUrl);
                    return Redirect(UrlToTreatAsLocal + returnUrl);
                }
            }

            // Null only if it was set so, since the field starts as "Turnkey".
            if (ControllerForRedirect != null)
            {
                CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING REDIRECTING to index controller : " + ControllerForRedirect);
                return RedirectToAction(nameof(Index), ControllerForRedirect);
            }

            CommonLogHook.LogOppurtunity("RETURNURLDEBUGGING REDIRECTING failed, serving view");

            return View();
        }

        public string ControllerForRedirect
        {
            get { return _controllerForRedirect; }
            set { _controllerForRedirect = value; }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Copies every Identity error description into ModelState under the empty key, so they
        /// appear in the validation summary.
        /// </summary>
        private void AddErrors(IdentityResult result)
        {
            foreach (var error in result.Errors)
            {
                ModelState.AddModelError(string.Empty, error.Description);
            }
        }


        #endregion
    }
}
