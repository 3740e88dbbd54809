// Stand-in for Microsoft.AspNet.Identity.IIdentityValidator (classic Identity 2, not served here).
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
  public interface IIdentityValidator<in T>
  {
    Task<IdentityResult> ValidateAsync(T item);
  }
}
