// Stand-in for Microsoft.AspNet.Identity.IdentityResult (classic Identity 2, not served here).
using System.Collections.Generic;

namespace Microsoft.AspNet.Identity
{
  public class IdentityResult
  {
    private static readonly IdentityResult success = new IdentityResult(true);

    public IdentityResult(params string[] errors)
    {
      Errors = errors == null || errors.Length == 0 ? new[] { "An unknown failure has occurred." } : errors;
      Succeeded = false;
    }

    protected IdentityResult(bool success)
    {
      Succeeded = success;
      Errors = new string[0];
    }

    public bool Succeeded { get; private set; }
    public IEnumerable<string> Errors { get; private set; }
    public static IdentityResult Success { get { return success; } }

    public static IdentityResult Failed(params string[] errors)
    {
      return new IdentityResult(errors);
    }
  }
}
