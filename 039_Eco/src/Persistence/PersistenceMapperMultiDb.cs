using System;
using System.ComponentModel;
using System.Drawing;
#if NETFRAMEWORK
using System.EnterpriseServices;
#endif
using Eco.DataRepresentation;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Services;
using Eco.Support;

namespace Eco.Persistence
{
    /// <summary>
    /// Persistence mapper that combines several database persistence mappers.
    /// </summary>
    [ToolboxBitmap(typeof(PersistenceMapperMultiDb))]
    [ToolboxItem(true)]
    public class PersistenceMapperMultiDb : AbstractPersistenceMapperDb
    {
        #region Persistent properties
        private ITransactionManager m_DistributedTransactionManager;
        [DefaultValue(TransactionMode.Distributed)]
        private TransactionMode m_TransactionMode;
        private PersistenceMapperDbCollection m_PersistenceMappers = new PersistenceMapperDbCollection();
        
        #endregion

        #region Other properties and fields
        private ITransactionManager effectiveTransactionManager;
        #endregion

        /// <summary>
        /// Distributed is set explicitly; the DefaultValue attribute does not assign the field.
        /// </summary>
        public PersistenceMapperMultiDb()
            : base()
		{
            TransactionMode = TransactionMode.Distributed;
        }

        #region Persistence Mapper Methods

        public override void CloseConnections(Boolean force)
        {
            foreach (PMapperDef pmDef in PersistenceMappers)
                if (pmDef.Mapper != null)
                    pmDef.Mapper.ConnectionPool.CloseConnections(force);
        }

        #endregion

        /// <summary>
        /// Picks the transaction manager on every call. An assigned DistributedTransactionManager
        /// always wins; otherwise TransactionMode decides, and any other mode leaves the manager
        /// null.
        /// </summary>
        public IDatabaseCollection RetrieveDatabaseConnections()
        {
            effectiveTransactionManager = DistributedTransactionManager;
            if (effectiveTransactionManager == null)
            {
                if (TransactionMode == TransactionMode.Distributed)
#if NETFRAMEWORK
                    effectiveTransactionManager = new DistributedTransactionManager();
#else
                    // COM+ transactions (System.EnterpriseServices) exist on .NET Framework only
                    throw new PlatformNotSupportedException("TransactionMode.Distributed needs System.EnterpriseServices (.NET Framework); use TransactionMode.Local");
#endif
                else if (TransactionMode == TransactionMode.Local)
                    effectiveTransactionManager = new LocalTransactionManager();
            }
            Connection.DatabaseCollection databases = new Connection.DatabaseCollection(effectiveTransactionManager);
            foreach (PMapperDef pmDef in PersistenceMappers)
            {
                // Takes one connection from each mapper's pool. Callers must give them back
                // through ReturnDatabaseConnections, so the calls are paired with finally blocks.
                IDatabase database = pmDef.Mapper.ConnectionPool.RetrieveDatabaseConnection(true);
                databases.Add(database, pmDef.Name);
            }
            return databases;
        }

        /// <summary>
        /// Each connection goes back to the pool of the mapper with the same name it was registered
        /// under.
        /// </summary>
        public void ReturnDatabaseConnections(IDatabaseCollection databases)
        {
            if (databases == null)
                throw new ArgumentNullException("databases");
            foreach (String name in databases.GetNames())
            {
                PMapperDef pmDef = PersistenceMappers.FindByName(name);
                pmDef.Mapper.ConnectionPool.ReturnDatabaseConnection(databases.GetDatabase(name));
            }
        }

        #region CreateDatabase

        public void CreateDatabaseSchema(ITypeSystemService typeSystemService, String dbName)
        {
            CreateDatabaseSchema(typeSystemService, new DefaultCleanPsConfig(false), dbName);
        }

        /// <summary>
        /// Create database schema
        /// </summary>
        public void CreateDatabaseSchema(ITypeSystemService typeSystemService, IConfigureCleanPS configureCleanPS,
                                         String dbName)
        {
            if (configureCleanPS == null)
                throw new ArgumentNullException("configureCleanPS");
            if (typeSystemService == null)
                throw new ArgumentNullException("typeSystemService");
            // The name is checked before connections are taken, so an unknown name never holds
            // connections.
            PMapperDef pMapperDef = PersistenceMappers.FindByName(dbName);
            if (pMapperDef == null)
                throw new ArgumentException(PersistenceStringRes.sNoDatabaseWithName(dbName));
            IDatabaseCollection databases = RetrieveDatabaseConnections();
            try
            {
                // The compound mapping covers all databases, but only the named database's schema
                // is created from it.
                ORMappingDefinition mapping = GetCompoundMapping(typeSystemService, databases, CreateMappingMode.CreateDb);
                SimpleORMappingProvider pr = new SimpleORMappingProvider(mapping, pMapperDef.Mapper.EffectiveNewMappingProvider);
                CreateDatabaseSchema(typeSystemService, databases, pMapperDef.Name, pr, pMapperDef.Mapper.EffectiveOldMappingProvider, configureCleanPS);
            }
            finally
            {
                ReturnDatabaseConnections(databases);
            }
        }
        #endregion

        /// <summary>
        /// Merges the run-time mapping with the mapping of every imported database. Types are then
        /// fixed and the result is validated as one definition.
        /// </summary>
        private ORMappingDefinition GetCompoundMapping(ITypeSystemService typeSystemService, IDatabaseCollection databases, CreateMappingMode mode)
        {
            ORMappingDefinition mapping = new ORMappingDefinition();
            if (RunTimeMappingProvider != null)
                MergeMapping(typeSystemService, mapping, RunTimeMappingProvider, null, null, "", mode);
            foreach (PMapperDef pMapperDef in PersistenceMappers)
            {
                // Mappers without ImportConfig take no part in the compound mapping.
                if (pMapperDef.Mapper != null && pMapperDef.ImportConfig)
                {
                    IORMappingProvider prov = pMapperDef.Mapper.RunTimeMappingProvider;
                    if (prov == null)
                    {
                        // A mapper without a provider gets a default builder tied to its database
                        // name. The builder is stored, so later calls reuse it.
                        DefaultORMappingBuilder builder = new DefaultORMappingBuilder();
                        builder.Database = pMapperDef.Name;
                        prov = builder;
                        pMapperDef.Mapper.RunTimeMappingProvider = prov;
                    }
                    IDatabase db = databases.GetDatabase(pMapperDef.Name);
                    // A live database is passed only when mode is Run. For schema creation, only
                    // the config is used, since the tables may not exist yet.
                    MergeMapping(typeSystemService, mapping, prov, mode == CreateMappingMode.Run ? db : null, db.Config, pMapperDef.Name, mode);
                }
            }
            // ColumnTypeFixer dereferences its config (attribute mappers, unquoted column names): the
            // versioned database's config stands for the compound mapping
            ColumnTypeFixer.FixTypes(mapping, PersistenceMappers.FindVersionedDatabase().Mapper.SqlDatabaseConfig, typeSystemService.TypeSystem);
            mapping.Validate(null, typeSystemService.TypeSystem);
            return mapping;
        }

        private static void MergeMapping(ITypeSystemService typeSystemService, ORMappingDefinition targetMapping, 
            IORMappingProvider sourceMappingProvider, IDatabase db, SqlDatabaseConfig config, String dbName, CreateMappingMode mode)
        {
            sourceMappingProvider.Initialize(typeSystemService.TypeSystem, db, config, 
                mode == CreateMappingMode.CreateDb);
            if (config != null)
                ColumnTypeFixer.FixTypes(sourceMappingProvider.Mapping, config, typeSystemService.TypeSystem);
            targetMapping.Merge(sourceMappingProvider.Mapping, dbName);
        }

        /// <summary>
        /// Gets a persistence mapper that is specialized to the {@link IDatabase} and {@link ITypeSystemService} given.
        /// </summary>
        public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
        {
            // Locks this instance so that concurrent callers don't build several mappers, and so
            // that ActiveCount stays consistent with ReturnPersistenceMapper.
            lock(this) // (The following code has to be a critical section so that we don't create multiple mappers)
            {
                // The mapper is rebuilt only when none exists or another type system instance is
                // passed; the comparison is by reference.
                if (PmapperWithDb == null || !ReferenceEquals(TypeSystemService, typeSystemService))
                {
                    //if TypeSystemService real changed, there should not be any mappers checked out
                    //if avtivecount>0 then someone is trying to change PM while some checked out mapper is still active
                    if (ActiveCount > 0)
                        throw new InvalidOperationException(PersistenceStringRes.sPersistenceMapperInUseWithOtherTypeSystem);
                    //reset
                    SetPersistenceMapperWithIDatabase(null);
                    // Both values are cleared before the rebuild. If building fails, no mapper
                    // from the old type system is left in place.
                    SetTypeSystemService(null);

                    //retrieve connections, get mappings and get new mapper
                    IDatabaseCollection databases = RetrieveDatabaseConnections();
                    // This runs outside the try, so if building the mapping throws, these
                    // connections are not returned.
                    ORMappingDefinition mapping = GetCompoundMapping(typeSystemService, databases, CreateMappingMode.Run);
                    try
                    {
                        SetTypeSystemService(typeSystemService);
                        SetPersistenceMapperWithIDatabase(GetPersistenceMapper(TypeSystemService, databases, mapping,
                                                                               VersionGranularity, OnGetCurrentTime));
                    }
                    finally
                    {
                        ReturnDatabaseConnections(databases);
                    }
                }
                // Each returned adapter must be balanced by one ReturnPersistenceMapper call. The
                // count blocks type system changes while adapters are checked out.
                ActiveCount++;
                //create a persistence mapper adapter before returning, so we can keep track of the acive mappers
                return new PersistenceMapperMultiDbAdapter(PmapperWithDb, this);
            }
        }

        public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
        {
            lock(this)
            {
                // Pooled connections are closed when the last adapter is returned.
                ActiveCount--;
                if (ActiveCount == 0)
                    CloseConnections(false);
            }
        }

        #region Public properties

        /// <summary>
        /// The individually assigned mappers
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PersistenceMapperDbCollection PersistenceMappers
        {
            get { return m_PersistenceMappers; }
        }

        /// <summary>
        /// The ITransactionManager used by this class
        /// </summary>
        /// <remarks>
        /// Can be null to indicate that the default one should be used. Assign a custom transaction manager if you
        /// want full control over how transactions are enforced across multiple databases.
        /// Note that when you assign a custom transaction manager, TransactionMode will only be used by individual
        /// IPersistenceMappers and not this one.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITransactionManager DistributedTransactionManager
        {
            get { return m_DistributedTransactionManager; }
            set { m_DistributedTransactionManager = value; }
        }

        /// <summary>
        /// Determines if we will use EnterpriseServices default TransactionManager or PersistenceMappers own LocalTransactionManager
        /// May be ignored if DistributedTransactionManager has been set.
        /// </summary>
        public TransactionMode TransactionMode
        {
            get { return m_TransactionMode; }
            set { m_TransactionMode = value; }
        }
        #endregion

        #region Nested type: PersistenceMapperMultiDbAdapter
        /// <summary>
        /// PersistenceMapperMultiDbAdapter provides a IPersistenceMapper that retrieves and returns the
        /// database connections around each call.
        /// </summary>
        private sealed class PersistenceMapperMultiDbAdapter : MarshalByRefObject, IPersistenceMapper
        {
            private IPersistenceMapperWithIDatabase m_Adaptee;
            private readonly PersistenceMapperMultiDb m_PersistenceMapperMultiDb;

            #region Open and close connection to be used during updates and fetches

            private IDatabase RetrieveVersionedDatabaseConnection()
            {
                // Version and time lookups use only the database marked as versioned, not the
                // whole collection.
                PMapperDef pMapperDef = m_PersistenceMapperMultiDb.PersistenceMappers.FindVersionedDatabase();
                return pMapperDef.Mapper.ConnectionPool.RetrieveDatabaseConnection(false);
            }

            private IDatabaseCollection RetrieveDatabaseConnections()
            {
                return m_PersistenceMapperMultiDb.RetrieveDatabaseConnections();
            }

            private void ReturnDatabaseConnections(IDatabaseCollection databases)
            {
                m_PersistenceMapperMultiDb.ReturnDatabaseConnections(databases);
            }

            private void ReturnVersionedDatabaseConnection(IDatabase database)
            {
                PMapperDef pMapperDef = m_PersistenceMapperMultiDb.PersistenceMappers.FindVersionedDatabase();
                
                pMapperDef.Mapper.ConnectionPool.ReturnDatabaseConnection(database);
            }

            /// <summary>
            /// Throws after DeActivate, so a deactivated adapter can't reach the shared mapper.
            /// </summary>
            private IPersistenceMapperWithIDatabase Adaptee
            {
                get
                {
                    if (m_Adaptee == null)
                        throw new InvalidOperationException("Attempt to use deactivated PersistenceMapperAdapter");
                    return m_Adaptee;
                }
            }

            public PersistenceMapperMultiDbAdapter(IPersistenceMapperWithIDatabase persistenceMapperWithIDatabase, PersistenceMapperMultiDb persistenceMapperMultiDb)
            {
                m_PersistenceMapperMultiDb = persistenceMapperMultiDb;
                m_Adaptee = persistenceMapperWithIDatabase;
            }

            public void DeActivate()
            {
                m_Adaptee = null;
            }

            #endregion

            #region IPersistenceMapper Members

            /// <summary>
            /// Each call takes its own connection set and returns it in finally, so the adapter
            /// never holds connections between calls.
            /// </summary>
            void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, Eco.Framework.FetchStrategy fetchStrategy)
            {
                IDatabaseCollection databases = RetrieveDatabaseConnections();
                try
                {
                    Adaptee.Fetch(databases, idList, out datablock, memberIdList, fetchStrategy);
                    // The datablock is stripped before it leaves the adapter.
                    datablock.Strip();
                }
                finally
                {
                    ReturnDatabaseConnections(databases);
                }
            }

            void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
            {
                IDatabaseCollection databases = RetrieveDatabaseConnections();
                try
                {
                    Adaptee.FetchIDListWithCondition(databases, condition, out result, maxResults, offset);
                }
                finally
                {
                    ReturnDatabaseConnections(databases);
                }
            }

            void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
            {
                IDatabaseCollection databases = RetrieveDatabaseConnections();
                try
                {
                    Adaptee.FetchDatablockWithCondition(databases, condition, out result, maxResults, offset);
                }
                finally
                {
                    ReturnDatabaseConnections(databases);
                }
            }

            void IPersistenceMapper.VersionForTime(DateTime clockTime, out Int32 version)
            {
                IDatabase database = RetrieveVersionedDatabaseConnection();
                try
                {
                    Adaptee.VersionForTime(database, clockTime, out version);
                }
                finally
                {
                    ReturnVersionedDatabaseConnection(database);
                }
            }

            void IPersistenceMapper.TimeForVersion(Int32 version, out DateTime clockTime)
            {
                IDatabase database = RetrieveVersionedDatabaseConnection();
                try
                {
                    Adaptee.TimeForVersion(database, version, out clockTime);
                }
                finally
                {
                    ReturnVersionedDatabaseConnection(database);
                }
            }

			/// <summary>
			/// Sync support depends only on whether the owning mapper has a SyncHandler.
			/// </summary>
			bool IPersistenceMapper.SupportsSync {get {return m_PersistenceMapperMultiDb.SyncHandler != null;}}

			void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, 
				out IdTranslationList translationList, out Int32 version, out SyncVersion syncVersion, out UpdateResult result)
			{
                IDatabaseCollection databases = RetrieveDatabaseConnections();
                try
                {
					Adaptee.Update(databases, datablock, precondition, out translationList, out version, out result, out syncVersion, m_PersistenceMapperMultiDb.SyncHandler);
                }
                finally
                {
                    ReturnDatabaseConnections(databases);
                }
            }

			void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList,
			    out DBChangeCollection changes, out SyncVersion lastSyncVersion) {
				if (m_PersistenceMapperMultiDb.SyncHandler == null)
					throw new InvalidOperationException(PersistenceStringRes.sSyncNotActive);
				// Changes come from the SyncHandler alone, without taking database connections
				// here.
				changes = m_PersistenceMapperMultiDb.SyncHandler.GetChangesSince(syncVersion, excludeList, out lastSyncVersion, m_PersistenceMapperMultiDb.TypeSystemService.TypeSystem);
			}

			SyncVersion IPersistenceMapper.CurrentSyncVersion
				{
				get
					{
					if (m_PersistenceMapperMultiDb.SyncHandler == null)
						throw new InvalidOperationException(PersistenceStringRes.sSyncNotActive);
					return m_PersistenceMapperMultiDb.SyncHandler.CurrentSyncVersion(m_PersistenceMapperMultiDb.TypeSystemService.TypeSystem);
					}
				}
			#endregion
		}
        #endregion
    }
}
