/*
 * Exercises ASP_User's static create, validate and lookup methods against PostgreSQL, with one
 * space creating users and another signing them in. It also checks lockout: too many wrong
 * passwords lock the account until FailedPasswordAttemptWindowStart lies more than
 * PasswordAttemptWindow minutes back. Pg.Reset in the constructor gives each test an empty
 * database.
 */
using System;
using Eco.Handles;
using Eco.Services;
using Eco.Web.AspProviders;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>
  /// Users of the provider model (020's ASP_User) kept in PostgreSQL: the static methods an ASP.NET Core
  /// login shares with the membership provider.
  /// </summary>
  public class MembershipTests
  {
    public MembershipTests()
    {
      Pg.Reset();
    }

    [Fact]
    public void AUserCreatedInOneSpaceSignsInFromAnother()
    {
      using (var space = WebTestEcoSpace.Open())
      {
        Assert.True(ASP_User.CreateUserSharedWithCore(space, "ann@example.org", "secret1"));
        // Creating the same name again returns false rather than throwing.
        Assert.False(ASP_User.CreateUserSharedWithCore(space, "ann@example.org", "other"));
      }
      using (var space = WebTestEcoSpace.Open())
      {
        Assert.True(ASP_User.ValidateUserSharedWithCore(space, "ann@example.org", "secret1"));
        Assert.False(ASP_User.ValidateUserSharedWithCore(space, "ann@example.org", "wrong"));
        Assert.False(ASP_User.ValidateUserSharedWithCore(space, "bob@example.org", "secret1"));
        // The lookup name differs in case from the stored one and still finds ann, and the stored
        // Password is not the plain text.
        var ann = ASP_User.GetUserSharedWithCore(space, "ANN@example.org", "/");
        Assert.NotEqual("secret1", ann.Password);
        Assert.Equal("Old pwd did not match", ann.ChangePwd("wrong", "newsecret"));
        Assert.Equal("pwd updated for user ann@example.org", ann.ChangePwd("secret1", "newsecret"));
      }
    }

    [Fact]
    public void WrongPasswordsLockTheUserOutUntilTheWindowHasPassed()
    {
      using (var space = WebTestEcoSpace.Open())
      {
        ASP_User.CreateUserSharedWithCore(space, "cid@example.org", "secret1");
        // The loop runs MaxInvalidPasswordAttempts + 1 times, one more than the limit; with a
        // limit of 3 that is 4 wrong attempts.
        for (int i = 0; i <= ASP_User.MaxInvalidPasswordAttempts; i++)
          ASP_User.ValidateUserSharedWithCore(space, "cid@example.org", "wrong");
        var cid = ASP_User.GetUserSharedWithCore(space, "cid@example.org", "/");
        Assert.True(cid.IsLockedOut);
        // the right password does not open a locked account while the window lasts
        Assert.False(ASP_User.ValidateUserSharedWithCore(space, "cid@example.org", "secret1"));
        // Moving the window start PasswordAttemptWindow + 1 minutes back puts it outside the
        // window. The next correct password then succeeds and clears IsLockedOut on the same cid
        // object.
        cid.FailedPasswordAttemptWindowStart = DateTime.UtcNow.AddMinutes(-ASP_User.PasswordAttemptWindow - 1);
        Assert.True(ASP_User.ValidateUserSharedWithCore(space, "cid@example.org", "secret1"));
        Assert.False(cid.IsLockedOut);
      }
    }
  }
}
