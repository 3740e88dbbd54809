/*
 * Hands out a schema evolutor for a type system, which goes back through ReturnEvolutor, and
 * creates a database schema.
 */
using Eco.Internal.DefaultImpl;
using Eco.Persistence.Connection;
using Eco.Services;

namespace Eco.Persistence {
    public interface IPersistenceMapperDb {
        IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService);
        void ReturnEvolutor(IDBEvolutor evolutor);
        void CreateDatabaseSchema(ITypeSystemService typeSystemService, IConfigureCleanPS configureCleanPS);
    }
}
