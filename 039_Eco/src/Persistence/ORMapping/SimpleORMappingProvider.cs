using System.Collections.Generic;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.ORMapping
{
	/// <summary>
	/// Hands out a mapping that is already built (the compound mapping of PersistenceMapperMultiDb);
	/// the system tables and the post-create, post-evolve and save steps are those of the provider given.
	/// </summary>
	public sealed class SimpleORMappingProvider : IORMappingProvider
	{
		private readonly ORMappingDefinition m_Mapping;
		private readonly IORMappingProvider m_Provider;

		public SimpleORMappingProvider(ORMappingDefinition mapping, IORMappingProvider provider)
		{
			m_Mapping = mapping;
			m_Provider = provider;
		}

		public ORMappingDefinition Mapping
		{
			get { return m_Mapping; }
		}

		/// <summary>
		/// The mapping is given at construction, so there is nothing to initialize.
		/// </summary>
		public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config, bool addMissingTypes)
		{
		}

		public IList<string> SystemTableNames(SqlDatabaseConfig config)
		{
			return m_Provider.SystemTableNames(config);
		}

		public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
			m_Provider.PostCreateDb(db, sqlDatabaseConfig, newMapping);
		}

		public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
			m_Provider.PostEvolveDb(db, sqlDatabaseConfig, newMapping);
		}

		public void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, IList<string> script)
		{
			m_Provider.PostEvolveDbScript(db, sqlDatabaseConfig, newMapping, script);
		}

		public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
			m_Provider.SaveMappingInfo(db, sqlDatabaseConfig, newMapping);
		}
	}
}
