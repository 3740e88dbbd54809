/*
 * Supplies an ORMappingDefinition and hooks that run around database creation and evolution.
 * Initialize takes the type system, the database, the SQL config and an addMissingTypes flag. Each
 * Post method and SaveMappingInfo receives the new mapping, and the script variant also receives a
 * StringCollection.
 */
using System.Collections.Specialized;
using Eco.Handles;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Persistence.ORMapping {
    public interface IORMappingProvider {

        ORMappingDefinition Mapping { get; }

        void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config, bool addMissingTypes);

        StringCollection SystemTableNames(SqlDatabaseConfig config);

        void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);

        void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);

        void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, StringCollection script);

        void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);

    }
}
