/*
 * Drives the site's account pages over HTTP as a browser would, through the shared SiteFixture:
 * PostForm first loads a form page to take its antiforgery token, then posts the given fields with
 * it. Each test registers its own user through Register, then checks login, log-off, password
 * reset, the password rules, Basic headers, JWT and SAML2 tokens or forgot-password by the
 * response's status code, its redirect target and the identity cookie. Where a test must read or
 * write stored users, it activates its own WebAppEcoSpace and deactivates it before going on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Eco.Services;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.ASPNETIdentity;
using NorviRen.ASPNETIdentity.core;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>AccountControllerBase over the site's SysUser objects (035's SysUserManager and stores).</summary>
  [Collection("site")]
  public class IdentityTests
  {
    /// <summary>
    /// Shared by the "site" collection: gives the base address, new browser clients and the app's
    /// service factory.
    /// </summary>
    readonly SiteFixture site;
    public IdentityTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Fields come as name and value in turn, so ("Email", "a", "Password", "b") makes two form
    /// entries; an odd count reads past the end of the array and throws.
    /// </summary>
    static HttpResponseMessage PostForm(HttpClient browser, string action, params string[] fields)
    {
      // A LogOff post takes its token from the Login page; any query such as "?code=x" stays on
      // this GET, so the form loads as a link would open it.
      string form = browser.GetStringAsync("/Account/" + (action == "LogOff" ? "Login" : action)).Result;
      // If the page holds no such hidden input, the match fails and the token posted is an empty
      // string.
      var values = new Dictionary<string, string> { { "__RequestVerificationToken", Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value } };
      for (int i = 0; i < fields.Length; i += 2)
        values[fields[i]] = fields[i + 1];
      // Only the path before '?' is posted to; the query reached just the GET above.
      return browser.PostAsync("/Account/" + action.Split('?')[0], new FormUrlEncodedContent(values)).Result;
    }

    [Fact]
    public void RegisterLoginWrongPasswordAndLogOff()
    {
      var browser = site.Browser();
      // A successful Register answers with a redirect, a refused one with the form again (200).
      var registered = PostForm(browser, "Register", "Email", "carol@example.com", "Password", "Secret#123", "ConfirmPassword", "Secret#123");
      Assert.Equal(HttpStatusCode.Redirect, registered.StatusCode);
      // A new space reads the users the site stored, so the hash can be checked in the model
      // itself.
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      var user = space.GetEcoService<IExtentService>().AllInstances<WebApp.SysUser>().Single(u => u.UserName == "carol@example.com");
      Assert.StartsWith("AQAAAA", user.PasswordHash); // an ASP.NET Core Identity hash, kept in the model
      space.Active = false;

      var cookies = new CookieContainer();
      // A second client with its own cookies and no automatic redirects, so the 302 itself and the
      // cookies it sets can be checked.
      var other = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = site.BaseAddress };
      var wrong = PostForm(other, "Login", "Email", "carol@example.com", "Password", "Wrong#123");
      // A wrong password gives the login form again, not a redirect.
      Assert.Equal(HttpStatusCode.OK, wrong.StatusCode);
      Assert.Contains("Invalid login attempt.", wrong.Content.ReadAsStringAsync().Result);

      var right = PostForm(other, "Login", "Email", "carol@example.com", "Password", "Secret#123");
      Assert.Equal(HttpStatusCode.Redirect, right.StatusCode);
      // The identity cookie is what marks the signed-in session.
      Assert.Contains(cookies.GetCookies(site.BaseAddress), c => c.Name == ".AspNetCore.Identity.Application");

      var loggedOff = PostForm(other, "LogOff");
      Assert.Equal(HttpStatusCode.Redirect, loggedOff.StatusCode);
      // Log-off removes that cookie from the container.
      Assert.DoesNotContain(cookies.GetCookies(site.BaseAddress), c => c.Name == ".AspNetCore.Identity.Application");
    }

    /// <summary>Manage, the one page that needs a login, shows the signed-in user's name; its form posts LogOff, and Manage then sends to the login page.</summary>
    [Fact]
    public void ManageShowsTheUserAndItsLogOffSignsOut()
    {
      // Registered from a throwaway client, so the only cookie this browser holds comes from its
      // own login.
      Assert.Equal(HttpStatusCode.Redirect, PostForm(site.Browser(), "Register", "Email", "hank@example.com", "Password", "Secret#123", "ConfirmPassword", "Secret#123").StatusCode);
      var browser = site.Browser();
      Assert.Equal(HttpStatusCode.Redirect, PostForm(browser, "Login", "Email", "hank@example.com", "Password", "Secret#123").StatusCode);
      var manage = browser.GetAsync("/Account/Manage").Result;
      Assert.Equal(HttpStatusCode.OK, manage.StatusCode);
      string page = manage.Content.ReadAsStringAsync().Result;
      Assert.Contains("hank@example.com", page);
      // The LogOff form sits on the Manage page, so its token is taken from there.
      string token = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
      var loggedOff = browser.PostAsync("/Account/LogOff", new FormUrlEncodedContent(new Dictionary<string, string> { { "__RequestVerificationToken", token } })).Result;
      Assert.Equal(HttpStatusCode.Redirect, loggedOff.StatusCode);
      // Signed out, Manage is no longer allowed and redirects to the login page.
      Assert.Contains("/Account/Login", browser.GetAsync("/Account/Manage").Result.Headers.Location.OriginalString);
    }

    [Fact]
    public void ResetPasswordWithATokenOfTheUserManagerSetsTheNewPassword()
    {
      Assert.Equal(HttpStatusCode.Redirect, PostForm(site.Browser(), "Register", "Email", "erin@example.com", "Password", "Secret#123", "ConfirmPassword", "Secret#123").StatusCode);
      string token;
      // A scope of the site's own services, to get the same UserManager and store the app uses.
      using (var scope = site.Factory.Services.CreateScope())
      {
        var users = (SysUserManager)scope.ServiceProvider.GetRequiredService<UserManager<SysUserAdaptor>>();
        var space = new WebApp.WebAppEcoSpace();
        space.Active = true;
        // The manager and the store are both given the space before FindByEmailAsync and the token
        // call, which reach the stored user through them.
        users.AssignSp(space);
        ((SysUserAdaptorStore)scope.ServiceProvider.GetRequiredService<IUserStore<SysUserAdaptor>>()).AssignSp(space);
        token = users.GeneratePasswordResetTokenAsync(users.FindByEmailAsync("erin@example.com").Result).Result;
        space.Active = false;
      }
      var browser = site.Browser();
      // The real token goes in the Code field; "code=x" only lets the form page load.
      var reset = PostForm(browser, "ResetPassword?code=x", "Email", "erin@example.com", "Password", "Newer#456", "ConfirmPassword", "Newer#456", "Code", token);
      Assert.Equal("/Account/ResetPasswordConfirmation", reset.Headers.Location.OriginalString);
      Assert.Equal(HttpStatusCode.Redirect, PostForm(browser, "Login", "Email", "erin@example.com", "Password", "Newer#456").StatusCode);
      // One extra character on the token is enough for it to be refused.
      var bad = PostForm(site.Browser(), "ResetPassword?code=x", "Email", "erin@example.com", "Password", "Other#789", "ConfirmPassword", "Other#789", "Code", token + "x");
      Assert.Equal(HttpStatusCode.OK, bad.StatusCode); // a broken token is refused: the form again
    }

    [Fact]
    public void RegisterRefusesAPasswordThatDoesNotMatchItsConfirmation()
    {
      var refused = PostForm(site.Browser(), "Register", "Email", "dave@example.com", "Password", "Secret#123", "ConfirmPassword", "Other#123");
      Assert.Equal(HttpStatusCode.OK, refused.StatusCode); // the form again, with the binder's error
      Assert.Contains("validation-summary-errors", refused.Content.ReadAsStringAsync().Result);
    }
  
    /// <summary>The identity's password rules (digit, upper case, other sign) hold for Register: a weaker password makes no user.</summary>
    [Fact]
    public void RegisterRefusesAPasswordThatTheIdentityOptionsDoNotAllow()
    {
      // "secret" has no digit, no upper case letter and no other sign.
      var refused = PostForm(site.Browser(), "Register", "Email", "ivan@example.com", "Password", "secret", "ConfirmPassword", "secret");
      Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      Assert.DoesNotContain(space.GetEcoService<IExtentService>().AllInstances<WebApp.SysUser>(), u => u.UserName == "ivan@example.com");
      space.Active = false;
    }

    /// <summary>A Basic header logs its user in also when the password holds a colon (only the first one ends the name).</summary>
    [Fact]
    public void ABasicHeaderWithAColonInThePasswordLogsItsUserIn()
    {
      Assert.Equal(HttpStatusCode.Redirect, PostForm(site.Browser(), "Register", "Email", "judy@example.com", "Password", "Se:cret#123", "ConfirmPassword", "Se:cret#123").StatusCode);
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      // The credentials are Base64 of "name:password"; the password's own colon must stay part of
      // the password.
      string header = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("judy@example.com:Se:cret#123"));
      Assert.True(SysUserManager.CommonAccount_TryLoginBasicHeader(space, header, out var username));
      Assert.Equal("judy@example.com", username);
      // One changed character in the password makes the login fail.
      Assert.False(SysUserManager.CommonAccount_TryLoginBasicHeader(space, "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("judy@example.com:Se:cret#124")), out username));
      space.Active = false;
    }
  
    /// <summary>
    /// A JWT signed with a SysCert's RSA key (SysUserManager.GenerateTokenJWT) logs its user in, and so does a SAML2
    /// assertion signed with the key of SysSingleton.SysCertOfSAMLIdp, posted to SamlLogin as an identity provider does
    /// (its user, new to the site, is made): 035 takes a token's user only through the site's
    /// SysSingleton.TransformTokenUserToSysUser. A JWT that expires within five minutes (VerifyJWT's rule) and an
    /// assertion whose user was changed are refused (the login page again); a JWT's broken signature throws out of
    /// VerifyJWT (it catches nothing): an error.
    /// </summary>
    [Fact]
    public void TryLoginWithJWTAndSamlLoginSignInATokensUser()
    {
      Assert.Equal(HttpStatusCode.Redirect, PostForm(site.Browser(), "Register", "Email", "frank@example.com", "Password", "Secret#123", "ConfirmPassword", "Secret#123").StatusCode);
      var space = new WebApp.WebAppEcoSpace();
      space.Active = true;
      // Two keys: "site-key" signs the JWTs, "idp-key" becomes the SAML identity provider's
      // certificate and signs the assertion.
      var cert = new WebApp.SysCert(space) { KId = "site-key" };
      SysUserManager.GenerateRSAParams(space, cert.AsIObject());
      var idp = new WebApp.SysCert(space) { KId = "idp-key" };
      SysUserManager.GenerateRSAParams(space, idp.AsIObject());
      space.GetEcoService<IExtentService>().AllInstances<WebApp.SysSingleton>().Single().SysCertOfSAMLIdp = idp;
      // Saved to the database so the site, using its own space, finds the keys and the singleton's
      // certificate link.
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      string token = SysUserManager.GenerateTokenJWT(space, "frank@example.com", "site", "site", DateTime.UtcNow.AddHours(1), "site-key", true);
      // Expires in two minutes, inside VerifyJWT's five-minute rule, so it is refused.
      string nearlyExpired = SysUserManager.GenerateTokenJWT(space, "frank@example.com", "site", "site", DateTime.UtcNow.AddMinutes(2), "site-key", true);
      string saml = SysUserManager.GenerateTokenSAML2(space, "gus@example.com", "idp", "site", DateTime.UtcNow.AddHours(1), "idp-key", true);
      space.Active = false;

      // Each case is (JWT, SAML assertion text, expected status); an empty string marks the one
      // not used. Replacing the JWT's last four characters with "AAAA" breaks its signature;
      // swapping the assertion's user breaks its signature too.
      foreach (var answer in new[] { (token, "", HttpStatusCode.Redirect), (nearlyExpired, "", HttpStatusCode.OK),
        (token.Substring(0, token.Length - 4) + "AAAA", "", HttpStatusCode.InternalServerError), ("", saml, HttpStatusCode.Redirect), ("", saml.Replace("gus@", "eve@"), HttpStatusCode.OK) })
      {
        var cookies = new CookieContainer();
        // A fresh cookie container per case, so a login in one case cannot show up in the next.
        var browser = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = site.BaseAddress };
        // An empty assertion selects the JWT GET; otherwise the assertion is posted Base64-encoded
        // as SamlResponse.
        var response = answer.Item2 == "" ? browser.GetAsync("/Account/TryLoginWithJWT?token=" + answer.Item1).Result
          : browser.PostAsync("/Account/SamlLogin", new FormUrlEncodedContent(new Dictionary<string, string> { { "SamlResponse", Convert.ToBase64String(Encoding.UTF8.GetBytes(answer.Item2)) } })).Result;
        Assert.Equal(answer.Item3, response.StatusCode);
        // The identity cookie must be set exactly in the cases expected to redirect.
        Assert.Equal(answer.Item3 == HttpStatusCode.Redirect, cookies.GetCookies(site.BaseAddress).Any(c => c.Name == ".AspNetCore.Identity.Application"));
      }
    }

    /// <summary>ForgotPassword answers with its confirmation whether or not the address is known (the store reads the e-mail as unconfirmed).</summary>
    [Fact]
    public void ForgotPasswordRevealsNothing()
    {
      Assert.Equal(HttpStatusCode.Redirect, PostForm(site.Browser(), "Register", "Email", "gina@example.com", "Password", "Secret#123", "ConfirmPassword", "Secret#123").StatusCode);
      // A known and an unknown address both redirect to the same confirmation page.
      foreach (string email in new[] { "gina@example.com", "nobody@example.com" })
        Assert.Equal("/Account/ForgotPasswordConfirmation", PostForm(site.Browser(), "ForgotPassword", "Email", email).Headers.Location.OriginalString);
    }
  }
}
