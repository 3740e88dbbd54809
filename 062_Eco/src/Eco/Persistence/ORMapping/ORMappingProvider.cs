/*
 * Declares option enums for aliasing, discriminator handling and compatibility mode, and the
 * interface an object-relational mapping provider implements. The interface covers initialization
 * from a type system, database and config, the resulting Mapping, system table names, and hooks
 * called with a new mapping after database creation, after evolution and for saving mapping info.
 */
using System.Collections.Generic;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.ORMapping
{

    public enum AliasMode { UseAlias, SkipAlias }

    public enum DiscriminatorMode
    {
        Default,
        Custom,
        None
    }

    public enum EcoCompatibilityMode
    {
        Bold,
        EcoI,
        EcoII,
        EcoIII,
    }

    public interface IORMappingProvider
    {
        void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config, bool addMissingTypes);
        ORMappingDefinition Mapping { get; }
        IList<string> SystemTableNames(SqlDatabaseConfig config);
        void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);
        void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);
        /// <summary>
        /// Same arguments as PostEvolveDb, plus a list of strings passed as the evolution script.
        /// </summary>
        void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, IList<string> script);
        void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping);
    }
}
