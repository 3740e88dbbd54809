using System;
using System.Configuration;
using System.Web.Configuration;
using System.Web.Security;
using Eco.Web.AspProviders;
using WebMatrix.WebData;
using Xunit;

namespace Eco.Web.Tests
{
  /// <summary>
  /// 013's EcoMembershipProvider made from its membership entry (App.config, as in a web.config), over 020's
  /// ASP_User objects in PostgreSQL.
  /// </summary>
  public class ProviderTests : IDisposable
  {
    const string Key = "0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF";
    // read from the test's own config file: once System.Web's configuration system has taken over (after the
    // first provider, or the site's tests), ConfigurationManager's section reads no longer see it
    internal static readonly ProviderSettings Entry = ((MembershipSection)ConfigurationManager.OpenExeConfiguration(typeof(ProviderTests).Assembly.Location).GetSection("system.web/membership")).Providers["EcoMembershipProvider"];
    readonly EcoMembershipProvider provider;
    readonly WebTestEcoSpace space;

    public ProviderTests()
    {
      Pg.Reset();
      EcoMembershipProvider.PasswordHashKeyAsHexString = Key;
      provider = (EcoMembershipProvider)ProvidersHelper.InstantiateProvider(Entry, typeof(MembershipProvider));
      // the space the entry's ecoSpaceTypeName names, handed in so that the test can close it (an active
      // space's open connection keeps Mono's test runner from exiting)
      space = WebTestEcoSpace.Open();
      provider.InjectEcoSpaceFromOutSide(space);
    }

    public void Dispose()
    {
      space.Dispose();
    }

    MembershipUser Create(string name, string password, string email)
    {
      MembershipCreateStatus status;
      var user = provider.CreateUser(name, password, email, null, null, true, null, out status);
      Assert.Equal(MembershipCreateStatus.Success, status);
      return user;
    }

    [Fact]
    public void TheEntrysSettingsAreTheProvidersAndTheRestHaveDefaults()
    {
      Assert.Equal("EcoMembershipProvider", provider.Name);
      Assert.Equal(3, provider.MaxInvalidPasswordAttempts);
      Assert.Equal(10, provider.PasswordAttemptWindow);
      Assert.Equal(6, provider.MinRequiredPasswordLength);
      Assert.Equal(MembershipPasswordFormat.Hashed, provider.PasswordFormat);
      Assert.True(provider.RequiresUniqueEmail);
      Assert.False(provider.RequiresQuestionAndAnswer);
      Assert.True(provider.EnablePasswordRetrieval);
      Assert.Equal("/", provider.ApplicationName);
    }

    [Fact]
    public void UsersAreCreatedSignedInLockedOutAndFound()
    {
      Assert.Equal("ann", Create("ann", "secret1", "ann@example.org").UserName);
      MembershipCreateStatus status;
      Assert.Null(provider.CreateUser("ann", "secret2", "other@example.org", null, null, true, null, out status));
      Assert.Equal(MembershipCreateStatus.DuplicateUserName, status);
      Assert.Null(provider.CreateUser("ann2", "secret2", "ann@example.org", null, null, true, null, out status));
      Assert.Equal(MembershipCreateStatus.DuplicateEmail, status);
      Create("anna", "secret3", "anna@example.org");

      Assert.True(provider.ValidateUser("ann", "secret1"));
      Assert.False(provider.ValidateUser("ann", "wrong"));
      Assert.False(provider.ValidateUser("bob", "secret1"));
      Assert.Equal("ann@example.org", provider.GetUser("ann", false).Email);
      int total;
      Assert.Equal(2, provider.FindUsersByName("ann%", 0, 10, out total).Count);
      Assert.Equal("anna", provider.GetUserNameByEmail("anna@example.org"));

      // the hash is 020's as well: an ASP.NET Core login with the same key signs the same user in
      ASP_User.MachineKeyUsedAsHashSalt = Key;
      using (var space = WebTestEcoSpace.Open())
        Assert.True(ASP_User.ValidateUserSharedWithCore(space, "ann", "secret1"));

      // more wrong passwords within the window than maxInvalidPasswordAttempts (3) lock the user out
      for (int i = 0; i < provider.MaxInvalidPasswordAttempts; i++)
        provider.ValidateUser("anna", "wrong");
      Assert.False(provider.GetUser("anna", false).IsLockedOut);
      provider.ValidateUser("anna", "wrong");
      Assert.True(provider.GetUser("anna", false).IsLockedOut);
      Assert.False(provider.ValidateUser("anna", "secret3"));
      Assert.True(provider.UnlockUser("anna"));
      Assert.True(provider.ValidateUser("anna", "secret3"));
    }

    [Fact]
    public void PasswordsAreChangedResetAndResetWithAToken()
    {
      Create("cid", "secret1", "cid@example.org");
      Assert.False(provider.ChangePassword("cid", "wrong", "secret2"));
      Assert.True(provider.ChangePassword("cid", "secret1", "secret2"));
      Assert.True(provider.ValidateUser("cid", "secret2"));

      string reset = provider.ResetPassword("cid", null);
      Assert.False(provider.ValidateUser("cid", "secret2"));
      Assert.True(provider.ValidateUser("cid", reset));

      // through the SimpleMembership surface (WebMatrix's ExtendedMembershipProvider)
      ExtendedMembershipProvider simple = provider;
      string token = simple.GeneratePasswordResetToken("cid");
      Assert.False(simple.ResetPasswordWithToken("not-the-token", "secret4"));
      Assert.True(simple.ResetPasswordWithToken(token, "secret4"));
      Assert.True(provider.ValidateUser("cid", "secret4"));
      Assert.False(simple.ResetPasswordWithToken(token, "secret5"));

      string confirmation = simple.CreateAccount("cid", "secret6", true);
      Assert.True(provider.ValidateUser("cid", "secret6"));
      Assert.True(simple.ConfirmAccount("cid", confirmation));
      Assert.True(simple.IsConfirmed("cid"));
    }

    [Fact]
    public void AnAccountIsConfirmedWithItsTokenAlone()
    {
      Create("dora", "secret1", "dora@example.org");
      ExtendedMembershipProvider simple = provider;
      string confirmation = simple.CreateAccount("dora", "secret2", true);
      Assert.False(simple.IsConfirmed("dora"));
      Assert.False(simple.ConfirmAccount("not-the-token"));
      Assert.True(simple.ConfirmAccount(confirmation));
      Assert.True(simple.IsConfirmed("dora"));
    }
  }
}
