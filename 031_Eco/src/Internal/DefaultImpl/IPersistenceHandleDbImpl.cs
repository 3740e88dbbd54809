/*
 * Declares the database work that a persistence handle hands off: creating or scripting a schema,
 * getting an evolutor, getting a persistence mapper, and checking schema and data against a
 * mapping. Most members take the type system, a database collection and a database name. Creating,
 * scripting and evolving a schema take both a new and an old mapping provider. The two validation
 * methods take a single provider, return a bool and add their findings to a remedies collection
 * that the caller supplies.
 */
using System;
using System.Collections.Specialized;
using System.Data.Common;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.Services;
using Eco.Persistence.ORMapping;
		
namespace Eco.Internal.DefaultImpl {
	/// <summary>
	/// Given a DatabaseCollection, performs the database persistence tasks:
	/// schema creation and evolution, schema validation and access to a persistence mapper.
	/// </summary>
	public interface IPersistenceHandleDbImpl {
		void CreateDataBaseSchema(ITypeSystemService typeSystemService, IDatabaseCollection databases, string dbName, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider, IConfigureCleanPS configureCleanPS);
		StringCollection CreateSchemaScript(ITypeSystemService typeSystemService, IDatabaseCollection databases, string dbName, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider);
		IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService, IDatabaseCollection databases, string dbName, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider);
		/// <summary>
		/// Unlike the other members, this takes a whole ORMappingDefinition instead of providers
		/// and no database name, along with a version granularity and a clock delegate.
		/// </summary>
		IPersistenceMapperWithIDatabase GetPersistenceMapper(ITypeSystemService typeSystemService, IDatabaseCollection databases, ORMappingDefinition mapping, TimeSpan versionGranularity, GetDateTimeDelegate getTime);
		bool ValidateSchemaStructure(StringCollection remedies, ITypeSystemService typeSystemService, IDatabaseCollection databases, string dbName, IORMappingProvider mappingProvider);
		bool ValidateDataStructure(StringCollection remedies, ITypeSystemService typeSystemService, IDatabaseCollection databases, string dbName, IORMappingProvider mappingProvider);
	}
}
