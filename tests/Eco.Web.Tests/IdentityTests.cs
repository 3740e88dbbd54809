/*
 * Runs ASP.NET Identity 2's UserManager over a user store that keeps users, roles and claims as
 * model objects in PostgreSQL. It then calls the model's HashPassword and VerifyHashedPassword
 * through the pattern handler, and signs and verifies JWTs with a SysCert's RSA keys. Each
 * WebTestEcoSpace.Open gives a new space that sees only what earlier spaces saved, which is how
 * the tests show the store saves. Manager builds a fresh UserManager for each space with the
 * replaced user validator.
 */
using System;
using System.Linq;
using System.Security.Claims;
using ASPNETIdentity;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Microsoft.AspNet.Identity;
using NorviRen.ASPNETIdentity;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>
  /// 030: the Identity 2 user store over the generated ASPNETIdentity model's objects, the model's hashing methods,
  /// JWT with a SysCert.
  /// </summary>
  public class IdentityTests
  {
    public IdentityTests()
    {
      // xUnit creates a new instance for each test, so the reset runs before every test and no
      // user from another test can be found.
      Pg.Reset();
    }

    static UserManager<SysUserInModelImplementation> Manager(WebTestEcoSpace space)
    {
      var manager = new UserManager<SysUserInModelImplementation>(new UserStoreNorviRen<SysUserInModelImplementation>(space, new SysUserManager()));
      // With this validator a second CreateAsync with the same UserName fails, as the test
      // asserts.
      manager.UserValidator = new UserValidateOverride<SysUserInModelImplementation>(manager);
      return manager;
    }

    [Fact]
    public void TheStoreKeepsUsersRolesAndClaimsInModelObjects()
    {
      string id;
      using (var space = WebTestEcoSpace.Open())
      {
        var manager = Manager(space);
        // Common_CreateNew with null gives a user object whose Id is non-empty once CreateAsync
        // has stored it with the hashed password.
        var ann = (SysUserInModelImplementation)SysUserManager.Common_CreateNew(null);
        ann.UserName = "ann@example.org";
        Assert.True(manager.CreateAsync(ann, "Secret-1").Result.Succeeded);
        id = ann.Id;
        Assert.False(string.IsNullOrEmpty(id));
        // UserValidateOverride refuses a second account with the same name
        var copy = (SysUserInModelImplementation)SysUserManager.Common_CreateNew(null);
        copy.UserName = "ann@example.org";
        Assert.False(manager.CreateAsync(copy, "Secret-2").Result.Succeeded);

        Assert.True(manager.AddToRoleAsync(id, "admin").Result.Succeeded);
        Assert.True(manager.AddClaimAsync(id, new Claim("dept", "sales")).Result.Succeeded);
      }
      // This second space finds ann by name only because CreateAsync, AddToRoleAsync and
      // AddClaimAsync were saved by the first space.
      using (var space = WebTestEcoSpace.Open())
      {
        var manager = Manager(space);
        var found = manager.FindByNameAsync("ann@example.org").Result;
        Assert.Equal(id, found.Id);
        var users = space.GetEcoService<IExtentService>().AllInstances<SysUser>();
        // There is exactly one SysUser, because the refused duplicate was never stored.
        Assert.Single(users);
        // Identity 2's format: a version byte 0 and PBKDF2 salt and subkey, base64
        Assert.Equal(0, Convert.FromBase64String(users.Single().PasswordHash)[0]);
        Assert.True(manager.CheckPasswordAsync(found, "Secret-1").Result);
        // The passwords differ only in the case of the first letter, so the check is case
        // sensitive.
        Assert.False(manager.CheckPasswordAsync(found, "secret-1").Result);
        Assert.True(manager.IsInRoleAsync(id, "admin").Result);
        Assert.False(manager.IsInRoleAsync(id, "guest").Result);
        Assert.Equal(new[] { "admin" }, manager.GetRolesAsync(id).Result.ToArray());
        // removing a role deletes its SysUserRole link object, which takes the role from the user's SysRoles
        IUserRoleStore<SysUserInModelImplementation> roles = new UserStoreNorviRen<SysUserInModelImplementation>(space, new SysUserManager());
        roles.RemoveFromRoleAsync(found, "admin").Wait();
        Assert.Empty(manager.GetRolesAsync(id).Result);
        Assert.Equal("sales", manager.GetClaimsAsync(id).Result.Single(c => c.Type == "dept").Value);
        Assert.Null(manager.FindByNameAsync("bob@example.org").Result);
      }
      // and saved (the store saves)
      using (var space = WebTestEcoSpace.Open())
        Assert.Empty(Manager(space).GetRolesAsync(id).Result);
    }

    [Fact]
    public void TheModelsHashingMethodsAreAnsweredByThePattern()
    {
      using (var space = WebTestEcoSpace.Open())
      {
        var user = new SysUser(space);
        // cls is the instance's own UML class, passed together with the method looked up from
        // SysUserMethods.
        IClass cls = user.AsIObject().UmlClass;
        // the methods as an application's model declares them on SysUser
        var methods = (IClass)space.GetEcoService<ITypeSystemService>().TypeSystem.GetClassifierByName("SysUserMethods");
        IElement result;
        // The argument travels in the variable list under the name pwd; VerifyHashedPassword also
        // needs hash, added with AddConstant.
        var vars = space.GetEcoService<IVariableFactoryService>().CreateVariableList("pwd", "Secret-1");
        // The call returns true when the pattern handles the method, and puts the method's value
        // in result.
        Assert.True(PatternBasedMethodsPrio2.CheckAndHandleSupportedImports(space, null, cls, user.AsIObject(), (IMethod)methods.Features.GetItemByName("HashPassword"), vars, out result));
        string hash = result.GetValue<string>();

        IMethod verify = (IMethod)methods.Features.GetItemByName("VerifyHashedPassword");
        vars = space.GetEcoService<IVariableFactoryService>().CreateVariableList("pwd", "Secret-1");
        vars.AddConstant("hash", hash);
        PatternBasedMethodsPrio2.CheckAndHandleSupportedImports(space, null, cls, user.AsIObject(), verify, vars, out result);
        // The result is compared as an int because the method gives the numeric value of
        // PasswordVerificationResult.
        Assert.Equal((int)PasswordVerificationResult.Success, result.GetValue<int>());
        vars = space.GetEcoService<IVariableFactoryService>().CreateVariableList("pwd", "wrong");
        vars.AddConstant("hash", hash);
        PatternBasedMethodsPrio2.CheckAndHandleSupportedImports(space, null, cls, user.AsIObject(), verify, vars, out result);
        Assert.Equal((int)PasswordVerificationResult.Failed, result.GetValue<int>());
      }
    }

    [Fact]
    public void AJwtSignedWithASysCertVerifiesAndAForgedOneIsRefused()
    {
      using (var space = WebTestEcoSpace.Open())
      {
        var cert = new SysCert(space) { KId = "key1" };
        // On success GenerateRSAParams leaves LastSeenError as "noerror". The cert is then saved,
        // and signing and verifying name it by its KId, key1.
        SysUserManager.GenerateRSAParams(space, cert.AsIObject());
        Assert.Equal("noerror", cert.LastSeenError);
        space.UpdateDatabase();

        string token = SysUserManager.GenerateTokenJWT(space, "ann@example.org", "eco", "tests", DateTime.UtcNow.AddHours(1), "key1", true);
        string user, kid;
        Assert.True(SysUserManager.VerifyJWT(space, token, out user, out kid));
        Assert.Equal("ann@example.org", user);
        Assert.Equal("key1", kid);

        // bob's claims under ann's signature
        string bobs = SysUserManager.GenerateTokenJWT(space, "bob@example.org", "eco", "tests", DateTime.UtcNow.AddHours(1), "key1", true);
        // A JWT is header.payload.signature. Cutting at the last dot keeps bob's header and
        // payload and appends the signature of ann's token, which does not match them, so
        // VerifyJWT throws instead of returning false.
        string tampered = bobs.Substring(0, bobs.LastIndexOf('.')) + token.Substring(token.LastIndexOf('.'));
        Assert.ThrowsAny<Microsoft.IdentityModel.Tokens.SecurityTokenInvalidSignatureException>(() => SysUserManager.VerifyJWT(space, tampered, out user, out kid));
        // a token that runs out within five minutes counts as run out
        string shortLived = SysUserManager.GenerateTokenJWT(space, "ann@example.org", "eco", "tests", DateTime.UtcNow.AddMinutes(2), "key1", true);
        // Two minutes left falls inside the five-minute margin, so verification returns false
        // rather than throwing.
        Assert.False(SysUserManager.VerifyJWT(space, shortLived, out user, out kid));
      }
    }
  }
}
