/*
 * Fetch handler with Activate/Deactivate and a settable change handler and cache.
 */
using Eco.UmlRt;
using Eco.Cache;
using Eco.Framework;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultFetchHandlerImpl : IFetchHandler
  {
    void Activate();
    void Deactivate();

    IChangeHandler ChangeHandler { get; set; }
    ICache Cache { get; set; }
  }
}
