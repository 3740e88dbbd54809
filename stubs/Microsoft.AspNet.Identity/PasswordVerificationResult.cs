// Stand-in for Microsoft.AspNet.Identity.PasswordVerificationResult (classic Identity 2, not served
// here); the values are those of Identity 2 and of Microsoft.Extensions.Identity.Core alike.
namespace Microsoft.AspNet.Identity
{
  public enum PasswordVerificationResult
  {
    Failed = 0,
    Success = 1,
    SuccessRehashNeeded = 2
  }
}
