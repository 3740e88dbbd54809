/*
 * Supplies a persistence mapper selected by an integer type-system hash.
 */
using Eco.Collections;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
    public interface IRemotePersistenceMapperProvider
  {
    IPersistenceMapper GetPersistenceMapper(int typeSystemHash);
  }
}
