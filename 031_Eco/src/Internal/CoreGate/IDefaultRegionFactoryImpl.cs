/*
 * Region factory with Activate/Deactivate and a settable object representation provider and cache.
 */
using Eco.Cache;
using Eco.FrameworkImpl.LockRegions;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultRegionFactoryImpl : IRegionFactory
  {
    void Activate();
    void Deactivate();

    Eco.Framework.IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }
    ICache Cache { get; set; }
  }
}
