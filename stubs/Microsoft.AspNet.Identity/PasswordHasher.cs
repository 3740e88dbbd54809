// Stand-in for Microsoft.AspNet.Identity.PasswordHasher (classic Identity 2, not served here): hands on
// to Microsoft.Extensions.Identity.Core's PasswordHasher in its IdentityV2 mode, which writes and reads
// the Identity 2 hash format (PBKDF2 with HMAC-SHA1, 1000 iterations, 128-bit salt).
using Microsoft.Extensions.Options;
using CorePasswordHasher = Microsoft.AspNetCore.Identity.PasswordHasher<object>;
using CorePasswordHasherOptions = Microsoft.AspNetCore.Identity.PasswordHasherOptions;
using CoreCompatibilityMode = Microsoft.AspNetCore.Identity.PasswordHasherCompatibilityMode;

namespace Microsoft.AspNet.Identity
{
  public class PasswordHasher
  {
    private static readonly CorePasswordHasher hasher = new CorePasswordHasher(
      Options.Create(new CorePasswordHasherOptions { CompatibilityMode = CoreCompatibilityMode.IdentityV2 }));

    public virtual string HashPassword(string password)
    {
      return hasher.HashPassword(null, password);
    }

    /// <summary>A missing hash fails, as in Identity 2.</summary>
    public virtual PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword)
    {
      if (hashedPassword == null)
        return PasswordVerificationResult.Failed;
      return (PasswordVerificationResult)hasher.VerifyHashedPassword(null, hashedPassword, providedPassword);
    }
  }
}
