/*
 * Pairs a settable locator owner object with a read-only abstract cache locator factory.
 */
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultLocatorFactory
  {
    object LocatorOwner { get; set; }
    AbstractDefaultCacheLocatorFactory Factory { get; }
  }
}
