/*
 * Extends ICache with Activate/Deactivate, stream serialization driven by a config object, a
 * persistence flag and a replaceable locator factory.
 */
using System.IO;

using Eco.UmlRt;
using Eco.Persistence;
using Eco.Cache;
using Eco.Framework;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultCacheImpl: ICache
  {
    void Activate();
    void Deactivate();

    void Serialize(Stream target, EcoSpaceSerializationConfig config);
    void Deserialize(Stream source);

    bool Persistent { get; set; }
    AbstractDefaultCacheLocatorFactory LocatorFactory { get; set; }
  }
}
