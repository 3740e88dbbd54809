/*
 * Lends out a persistence mapper for a type system and takes it back afterwards.
 */
using Eco.Services;

namespace Eco.Persistence {
    public interface IPersistencemapperProvider {
        IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService);
        void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper);
    }
}
