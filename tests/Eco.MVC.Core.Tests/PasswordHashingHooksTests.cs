/*
 * Checks that ImplementationOfPasswordHashing.Init wires TurnKeyEcoSpaceWrapper's static hash and
 * verify calls: two hashes of one password differ, and verifying gives 1 for the right password
 * and 0 for a wrong one.
 */
using StreamingAppGenericAPIAndControllers;
using TurnKeyEcoSpaceWithModelFromServer;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>050's Init installs the hashing hooks (Identity 2 format through the stand-in).</summary>
  public class PasswordHashingHooksTests
  {
    [Fact]
    public void InitInstallsHooksThatHashAndVerify()
    {
      // Init runs first, because the wrapper calls below go through the hooks it installs.
      ImplementationOfPasswordHashing.Init();
      string hash = TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_HashPassword(null, "Secret#123");
      Assert.NotEqual(hash, TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_HashPassword(null, "Secret#123")); // salted
      Assert.Equal(1, TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_VerifyHashedPassword(null, hash, "Secret#123"));
      Assert.Equal(0, TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_VerifyHashedPassword(null, hash, "wrong"));
    }
  }
}
