#pragma warning disable 618

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Evolutor;
using Eco.Exceptions;
using Eco.Globalization;
using Eco.Support;
using Eco.DataRepresentation;
using Eco.DesignTimeAttributes;
using Eco.Services;
using Eco.Framework;
using Eco.Interfaces;
using Eco.Internal.DefaultImpl;

namespace Eco.Persistence
{
  [Designer("Eco.Persistence.Design.PersistenceHandleDesigner, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
  [ComponentHelp("Eco.Persistence.Design.PersistenceMapperInspector",
    "Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
  public abstract class PersistenceMapperDb : AbstractPersistenceMapperDb, IPersistenceMapperDb
  {
    /// <summary>
    /// Both the pool and the SQL configuration receive this instance; their readonly fields are set
    /// only here, after the field initializers have already created the default mapping providers.
    /// </summary>
    protected PersistenceMapperDb()
    {
      m_ConnectionPool = new ConnectionPool(this);
      m_SqlDatabaseConfig = new SqlDatabaseConfig(this);
    }

    /// <summary>Used for checking database connection is up</summary>
    [Browsable(false)]
    public abstract bool HasConnection { get; }

    private readonly SqlDatabaseConfig m_SqlDatabaseConfig;

    /// <summary>
    /// Write-only and empty: assignments compile but are discarded, and the hidden serialization
    /// visibility keeps the designer from emitting it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Obsolete(
      "Active property is obsolete. Setting or getting this property has no effect. Please remove code line.")]
    [Browsable(false)]
    public bool Active
    {
      set { }
    }

    [Browsable(false)]
    public ConnectionPool ConnectionPool
    {
      get { return m_ConnectionPool; }
    }

    /// <summary>
    /// The old way to set up a ORMapping, this property is obsolite,
    /// use <see cref="NewMappingProvider"/> instead.
    /// Default value =  <see cref="DbMappingProvider"/> to support
    /// apps that does not implement <see cref="IORMappingProvider"/> themselves.
    /// </summary>
    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryMapping")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyOldMappingProvider")]
    [DefaultValue(null)]
    public IORMappingProvider OldMappingProvider
    {
      // Null means unset; EffectiveOldMappingProvider substitutes the default in that case. The
      // setter passes through EnsureNotActive, like the other configuration setters in this class.
      get { return m_OldMappingProvider; }
      set
      {
        EnsureNotActive();
        m_OldMappingProvider = value;
      }
    }

    [Browsable(false)]
    public IORMappingProvider EffectiveOldMappingProvider
    {
      // Falls back to the DbMappingProvider created per instance at field initialization, so
      // repeated reads without a set value yield the same object.
      get { return m_OldMappingProvider != null ? m_OldMappingProvider : m_DefaultOldMappingProvider; }
    }

    /// <summary>
    /// The IORMappingProvider that is used when creating Schema for this PersistenceHandle.
    /// ORMapping defines the mapping between Objects and RDBMS tables and columns.
    /// Default value =  <see cref="DefaultORMappingBuilder"/> if null.
    /// </summary>
    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryMapping")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyNewMappingProvider")]
    [DefaultValue(null)]
    public IORMappingProvider NewMappingProvider
    {
      get { return m_NewMappingProvider; }
      set
      {
        EnsureNotActive();
        m_NewMappingProvider = value;
      }
    }


    [Browsable(false)]
    public IORMappingProvider EffectiveNewMappingProvider
    {
      get
      {
        // Falls back to the per-instance DefaultORMappingBuilder, whose compatibility mode is kept
        // in step by SetCompatibilityMode.
        return m_NewMappingProvider ?? m_DefaultNewMappingProvider;
      }
    }


    public void CreateDatabaseSchema(ITypeSystemService typeSystemService)
    {
      // Delegates with a default clean configuration constructed with false.
      CreateDatabaseSchema(typeSystemService, new DefaultCleanPsConfig(false));
    }

    /// <summary>
    /// Builds the script without opening a database: the connection comes from
    /// RetrieveClosedDatabaseConnection. The provider is initialized twice, first against the
    /// handle's SqlDatabaseConfig and then against the connection's own config, which is the one
    /// validated and used. A null service throws before any provider state changes.
    /// </summary>
    public IList<string> CreateSchemaScript(ITypeSystemService typeSystemService)
    {
      if (typeSystemService == null)	throw new ArgumentNullException("typeSystemService");

      EffectiveNewMappingProvider.Initialize(typeSystemService.TypeSystem, null, SqlDatabaseConfig, true);

      IDatabase db = m_ConnectionPool.RetrieveClosedDatabaseConnection(true);
      try
      {
        EffectiveNewMappingProvider.Initialize(typeSystemService.TypeSystem, null, db.Config, true);
        ValidateMapping(EffectiveNewMappingProvider.Mapping, db.Config, typeSystemService.TypeSystem);
        var dbName = GetNewDbName();
        return CreateSchemaScript(typeSystemService, GetDatabaseCollection(db, dbName), dbName,
          EffectiveNewMappingProvider, EffectiveOldMappingProvider);
      }
      finally
      {
        if (db != null)
        {
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
    }
    /// <summary>
    /// Runs EnsureSingleDb first, so Databases.Any can only return the single database; zero or
    /// several databases throw instead of picking one.
    /// </summary>
    private string GetRuntimeDbName()
    {
      EnsureSingleDb(EffectiveRunTimeMappingProvider);
      return EffectiveRunTimeMappingProvider.Mapping.Databases.Any.Name;
    }

    /// <summary>
    /// Same as GetRuntimeDbName but reads the new (schema-creation) mapping.
    /// </summary>
    private string GetNewDbName()
    {
      EnsureSingleDb(EffectiveNewMappingProvider);
      return EffectiveNewMappingProvider.Mapping.Databases.Any.Name;
    }

    /// <summary>
    /// The base overload does the checking and fills remedies; this wrapper only supplies a
    /// one-entry database collection and guarantees the connection is closed and returned even when
    /// the check throws.
    /// </summary>
    public bool ValidateSchemaStructure(IList<string> remedies, ITypeSystemService typeSystemService)
    {
      EnsureValidSqlDatabaseConfig();

      IDatabase db = null;
      bool result;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        // The name is resolved after the connection is taken, so a mapping error here still
        // reaches the finally block that returns the connection.
        var dbName = GetRuntimeDbName();
        result = ValidateSchemaStructure(remedies, typeSystemService, GetDatabaseCollection(db, dbName), dbName,
          EffectiveNewMappingProvider);
      }
      finally
      {
        if (db != null)
        {
          // Closed before going back to the pool, as in every other exclusive borrow in this class
          // that returns a connection.
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
      return result;
    }

    public bool ColumnFieldConsistencyCheck(IList<string> remedies, ITypeSystemService typeSystemService,
      bool errorsasexceptions)
    {
      EnsureValidSqlDatabaseConfig();

      IDatabase db = null;
      bool result;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        var dbName = GetRuntimeDbName();
        result = ColumnFieldConsistencyCheck(remedies, typeSystemService, GetDatabaseCollection(db, dbName),
          dbName, EffectiveNewMappingProvider, errorsasexceptions);
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
      return result;
    }

    /// <summary>
    /// Shorthand that reports problems through remedies rather than as exceptions
    /// (errorsasexceptions false).
    /// </summary>
    public bool ValidateDataStructure(IList<string> remedies, ITypeSystemService typeSystemService)
    {
      return ValidateDataStructure(remedies, typeSystemService, false);
    }

    public bool ValidateDataStructure(IList<string> remedies, ITypeSystemService typeSystemService,
      bool errorsasexceptions)
    {
      EnsureValidSqlDatabaseConfig();

      IDatabase db = null;
      bool result;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        var dbName = GetRuntimeDbName();
        result = ValidateDataStructure(remedies, typeSystemService, GetDatabaseCollection(db, dbName), dbName,
          EffectiveNewMappingProvider, errorsasexceptions);
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
      return result;
    }

    /// <summary>
    /// Any exception from Validate is caught and recorded on the mapping as an error, with
    /// IsValidated set, instead of propagating. The callers then call GetNewDbName or
    /// GetRuntimeDbName, whose EnsureSingleDb throws InvalidMappingException when the mapping
    /// reports HasErrors.
    /// </summary>
    private void ValidateMapping(ORMappingDefinition mapping, SqlDatabaseConfig config, Eco.UmlRt.IEcoTypeSystem typeSystem)
    {
      try
      {
        mapping.Validate(config, typeSystem);
      }
      catch (Exception e)
      {
        mapping.IsValidated = true;
        mapping.Error(PersistenceStringRes.sORMappingValidationFailed(e.Message));
      }
    }

    /// <summary>
    /// Order matters: configuration and argument checks come before a connection is taken. The new
    /// provider is then initialized and validated against the connection's config, the old provider
    /// is prepared, and only then is the single database name resolved.
    /// </summary>
    public void CreateDatabaseSchema(ITypeSystemService typeSystemService,
      IConfigureCleanPS configureCleanPS)
    {
      EnsureValidSqlDatabaseConfig();

      if (configureCleanPS == null)
      {
        throw new ArgumentNullException("configureCleanPS");
      }

      if (typeSystemService == null)
      {
        throw new ArgumentNullException("typeSystemService");
      }

      IDatabase db = null;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        EffectiveNewMappingProvider.Initialize(typeSystemService.TypeSystem, null, db.Config, true);
        ValidateMapping(EffectiveNewMappingProvider.Mapping, db.Config, typeSystemService.TypeSystem);
        // Reference comparison; when one provider object serves as both old and new, it is not
        // initialized again with a null type system and the false flag after its new-mapping
        // setup. With both properties unset the defaults are different objects, so the old one is
        // initialized.
        if (!(EffectiveOldMappingProvider == EffectiveNewMappingProvider))
          EffectiveOldMappingProvider.Initialize(null, null, db.Config, false);
        var dbName = GetNewDbName();
        CreateDatabaseSchema(typeSystemService, GetDatabaseCollection(db, dbName), dbName,
          EffectiveNewMappingProvider, EffectiveOldMappingProvider, configureCleanPS);
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
    }

    /// <summary>
    /// ConfigValid false raises InvalidOperationException; nearly every public operation that
    /// touches the schema or mapper calls this first.
    /// </summary>
    private void EnsureValidSqlDatabaseConfig()
    {
      if (!SqlDatabaseConfig.ConfigValid)
      {
        throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sSQLConfigEmpty);
      }
    }

    /// <summary>
    /// Statements run in list order through one exec query. A transaction is opened only when the
    /// configuration allows metadata changes inside one, so without it each statement stands alone
    /// and earlier ones stay applied if a later one fails. An empty list runs nothing and commits
    /// any transaction it opened.
    /// </summary>
    public void ApplyScript(List<string> sqlScript)
    {
      EnsureValidSqlDatabaseConfig();
      if (sqlScript == null)
      {
        throw new ArgumentNullException("sqlScript");
      }

      IDatabase db = null;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        if (SqlDatabaseConfig.AllowMetadataChangesInTransaction)
          db.StartTransaction();
        try
        {
          IExecQuery execQuery = db.GetExecQuery();
          try
          {
            foreach (string sql in sqlScript)
            {
              execQuery.AssignSqlText(sql);
              execQuery.ExecSql();
            }
          }
          finally
          {
            // The exec query is released before any commit or rollback, even when a statement
            // throws.
            db.ReleaseExecQuery(execQuery);
          }
          if (db.InTransaction)
            db.Commit();
        }
        catch
        {
          // Rolls back only a transaction actually started above, then rethrows the original
          // exception unchanged.
          if (db.InTransaction)
            db.RollBack();
          throw;
        }
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
    }

    /// <summary>
    /// Initializes the runtime provider against this connection and the handle's SqlDatabaseConfig
    /// (not the connection's config), then has the old provider store the runtime mapping through
    /// the same connection.
    /// </summary>
    public void SaveMappingInfo(ITypeSystemService typeSystemService)
    {
      EnsureValidSqlDatabaseConfig();

      if (typeSystemService == null)
      {
        throw new ArgumentNullException("typeSystemService");
      }

      IDatabase db = null;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        EffectiveRunTimeMappingProvider.Initialize(typeSystemService.TypeSystem, db, SqlDatabaseConfig, false);
        EffectiveOldMappingProvider.SaveMappingInfo(db, SqlDatabaseConfig,
          EffectiveRunTimeMappingProvider.Mapping);
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
    }

    /// <summary>
    /// Unlike the schema operations, this does not check ConfigValid before taking a connection.
    /// </summary>
    public bool DatabaseHasTable(string tableName)
    {
      IDatabase db = null;
      bool result;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        result = db.TableExists(tableName);
      }
      finally
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
      }
      return result;
    }
    /// <summary>
    /// On success the connection is deliberately not returned: it travels with the evolutor and
    /// comes back through ReturnEvolutor. Only when something here throws is it closed and returned
    /// before the exception is rethrown. The old provider is initialized before the new one, both
    /// on the same connection.
    /// </summary>
    public IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService)
    {
      EnsureValidSqlDatabaseConfig();

      if (typeSystemService == null)
      {
        throw new ArgumentNullException("typeSystemService");
      }

      IDatabase db = null;
      try
      {
        db = m_ConnectionPool.RetrieveDatabaseConnection(true);
        EffectiveOldMappingProvider.Initialize(typeSystemService.TypeSystem, db, db.Config, false);
        EffectiveNewMappingProvider.Initialize(typeSystemService.TypeSystem, db, db.Config, true);
        ValidateMapping(EffectiveNewMappingProvider.Mapping, db.Config, typeSystemService.TypeSystem);
        var dbName = GetNewDbName();
        return GetEvolutor(typeSystemService, GetDatabaseCollection(db, dbName), dbName,
          EffectiveNewMappingProvider,
          EffectiveOldMappingProvider);
      }
      catch
      {
        if (db != null)
        {
          db.Close();
          m_ConnectionPool.ReturnDatabaseConnection(db);
        }
        throw;
      }
    }

    /// <summary>
    /// The caller owns the connection and should hand it back through ReturnDatabaseConnection,
    /// which closes it first.
    /// </summary>
    public IDatabase GetDatabaseConnection(bool exclusive)
    {
      return m_ConnectionPool.RetrieveDatabaseConnection(exclusive);
    }

    public void ReturnDatabaseConnection(IDatabase db)
    {
      if (db == null)
      {
        throw new ArgumentNullException("db");
      }
      db.Close();
      m_ConnectionPool.ReturnDatabaseConnection(db);
    }

    /// <summary>
    /// Evolutors that are not TBoldDataBaseEvolutor, or hold no Database, are silently ignored;
    /// otherwise their connection is closed and pooled.
    /// </summary>
    public void ReturnEvolutor(IDBEvolutor evolutor)
    {
      if (evolutor == null)
      {
        throw new ArgumentNullException("evolutor");
      }
      TBoldDataBaseEvolutor tBoldDataBaseEvolutor = evolutor as TBoldDataBaseEvolutor;
      if (tBoldDataBaseEvolutor == null)
        return;
      IDatabase database = tBoldDataBaseEvolutor.Database;
      if (database != null)
      {
        database.Close();
        m_ConnectionPool.ReturnDatabaseConnection(database);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertySqlDatabaseConfig")]
    public SqlDatabaseConfig SqlDatabaseConfig
    {
      get { return m_SqlDatabaseConfig; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Obsolete]
    public string ClockLogGranularity
    {
      set { }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Obsolete]
    public bool EvolutionSupport
    {
      set {  }
    }

    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPooling")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyMaxOpenConnections")]
    [DefaultValue(50)]
    public int MaxOpenConnections
    {
      // Stored on the pool itself; this property keeps no value of its own.
      get { return m_ConnectionPool.MaxOpenConnections; }
      set
      {
        EnsureNotActive();
        m_ConnectionPool.MaxOpenConnections = value;
      }
    }

    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPooling")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyMaxPooledConnections")]
    [DefaultValue(50)]
    public int MaxPoolConnections
    {
      get { return m_ConnectionPool.MaxPoolConnections; }
      set
      {
        EnsureNotActive();
        m_ConnectionPool.MaxPoolConnections = value;
      }
    }

    /// <summary>
    /// force is passed straight to the pool; the shown callers here pass false.
    /// </summary>
    public override void CloseConnections(bool force)
    {
      ConnectionPool.CloseConnections(force);
    }

    /// <summary>
    /// A new collection with its own LocalTransactionManager is created per call, holding just the
    /// one connection under the mapping's database name, so no transaction state is shared between
    /// operations.
    /// </summary>
    private static IDatabaseCollection GetDatabaseCollection(IDatabase db, string name)
    {
      var databases = new Connection.DatabaseCollection(new LocalTransactionManager());
      databases.Add(db, name);
      return databases;
    }

    /// <summary>
    /// Checks run in order: recorded mapping errors first, joined one per line into the exception
    /// message, then zero databases, then more than one. Only a mapping with exactly one database
    /// passes.
    /// </summary>
    private void EnsureSingleDb(IORMappingProvider mappingProvider)
    {
      if (mappingProvider.Mapping.HasErrors)
        throw new InvalidMappingException(EcoSupport.SeparateStringCollection(mappingProvider.Mapping.Messages,
            Environment.NewLine, "", ""));
      if (mappingProvider.Mapping.Databases.Count == 0)
        throw new InvalidOperationException(PersistenceStringRes.sMappingDoesNotDefineAnyDatabase);
      if (mappingProvider.Mapping.Databases.Count > 1)
        throw new InvalidOperationException(PersistenceStringRes.sMappingDefinesMultipleDatabases);
    }

    /// <summary>
    /// Locked on this so building the shared mapper and counting users are atomic. The mapper is
    /// rebuilt only when none exists or a different service object is passed; with adapters still
    /// out (ActiveCount above zero) a different service throws rather than replacing a mapper in
    /// use. Two calls with the same service build once and leave ActiveCount at 2.
    /// </summary>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      lock (this)
      {
        EnsureValidSqlDatabaseConfig();
        if (PmapperWithDb == null || !ReferenceEquals(TypeSystemService, typeSystemService))
        {
          if (ActiveCount > 0)
          {
            throw new InvalidOperationException(PersistenceStringRes.sPersistenceMapperInUseWithOtherTypeSystem);
          }
          // Cleared before rebuilding, so if any later step throws, the next call finds no mapper
          // and tries again.
          SetPersistenceMapperWithIDatabase(null);
          SetTypeSystemService(null);
          IDatabase db = null;
          try
          {
            db = m_ConnectionPool.RetrieveDatabaseConnection(true);
            SetTypeSystemService(typeSystemService);
            // Checked only after SetTypeSystemService, so a null service leaves TypeSystemService
            // null and the connection is returned by the finally block.
            if (typeSystemService == null)
            {
              throw new ArgumentNullException("typeSystemService");
            }
            EffectiveRunTimeMappingProvider.Initialize(typeSystemService.TypeSystem, db, db.Config, false);
            ValidateMapping(EffectiveRunTimeMappingProvider.Mapping, db.Config, typeSystemService.TypeSystem);
            var dbName = GetRuntimeDbName();
            SetPersistenceMapperWithIDatabase(GetPersistenceMapper(TypeSystemService,
              GetDatabaseCollection(db, dbName),
              EffectiveRunTimeMappingProvider.Mapping, VersionGranularity, OnGetCurrentTime));
          }
          finally
          {
            // Returned to the pool here without a Close call, unlike the schema operations above.
            if (db != null)
              m_ConnectionPool.ReturnDatabaseConnection(db);
          }
        }
        ++ActiveCount;
        // Each caller gets its own adapter object, but all adapters share PmapperWithDb.
        return new PersistenceMapperAdapter(PmapperWithDb, this);
      }
    }

    /// <summary>
    /// Only the count matters; the passed mapper is not inspected or deactivated. Going from 2 to 1
    /// does nothing; going from 1 to 0 closes pooled connections unforced while the built mapper
    /// stays cached for the next GetPersistenceMapper.
    /// </summary>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      lock (this)
      {
        --ActiveCount;
        if (ActiveCount == 0)
          CloseConnections(false);
      }
    }
    /// <summary>
    /// Derives from MarshalByRefObject, so remote callers reach it by reference. Each interface
    /// call borrows a non-exclusive connection, runs the shared mapper on it and returns it,
    /// retrying once through RestoreDatabaseConnections.
    /// </summary>
    public sealed class PersistenceMapperAdapter : MarshalByRefObject, IPersistenceMapper
    {
      private IPersistenceMapperWithIDatabase m_Adaptee;
      private readonly PersistenceMapperDb m_PersistenceMapperDb;

      public IDatabase RetrieveDatabaseConnection()
      {
        // Non-exclusive (false), whereas the handle's own schema and validation operations request
        // exclusive connections.
        return m_PersistenceMapperDb.ConnectionPool.RetrieveDatabaseConnection(false);
      }

      private IDatabaseCollection GetAsDatabaseCollection(IDatabase db)
      {
        // The name is resolved from the runtime mapping on every call, so EnsureSingleDb runs each
        // time and a mapping error throws here.
        string dbName = m_PersistenceMapperDb.GetRuntimeDbName();
        var databases = new Connection.DatabaseCollection(new LocalTransactionManager());
        databases.Add(db, dbName);
        return databases;
      }
      private IDatabaseCollection RetrieveDatabaseConnections()
      {
        return GetAsDatabaseCollection(RetrieveDatabaseConnection());
      }

      /// <summary>
      /// Adapter calls return connections without closing them, leaving them open in the pool.
      /// </summary>
      private void ReturnDatabaseConnections(IDatabaseCollection databases)
      {
        foreach (IDatabase database in databases)
          ReturnDatabaseConnection(database);
      }

      public void ReturnDatabaseConnection(IDatabase database)
      {
        m_PersistenceMapperDb.ConnectionPool.ReturnDatabaseConnection(database);
      }

      /// <summary>
      /// After DeActivate every interface call that goes through this property throws
      /// InvalidOperationException.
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

      public PersistenceMapperAdapter(IPersistenceMapperWithIDatabase persistenceMapperWithIDatabase,
        PersistenceMapperDb persistenceMapperDb)
      {
        m_PersistenceMapperDb = persistenceMapperDb;
        m_Adaptee = persistenceMapperWithIDatabase;
      }

      public PersistenceMapperDb PersistenceMapperDb
      {
        get { return m_PersistenceMapperDb; }
      }

      public void DeActivate()
      {
        m_Adaptee = null;
      }

      /// <summary>
      /// An empty id list returns an empty Datablock without taking a connection.
      /// </summary>
      void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList,
        FetchStrategy fetchStrategy)
      {
        if (idList.Count == 0)
        {
          datablock = new Datablock();
          return;
        }
        datablock = null;
        int trycount = 0;
        bool success = false;
        // At most two passes: trycount is 0 on the first, and RestoreDatabaseConnections reports
        // Failed whenever trycount is above 0, which rethrows the original exception. Each pass
        // takes fresh connections and returns them in the finally block.
        while (!success)
        {
          // Retrieval sits outside the try, so a failure to obtain a connection propagates
          // directly without a retry.
          IDatabaseCollection databases = RetrieveDatabaseConnections();
          try
          {
            Adaptee.Fetch(databases, idList, out datablock, memberIdList, fetchStrategy);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, databases, e, PMapperOp.Fetch) == RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnections(databases);
          }
          ++trycount;
        }
        // Guards against the adaptee reporting success without producing a datablock.
        if (datablock == null)
          throw new InvalidOperationException();
        datablock.Strip();
      }

      /// <summary>
      /// Same retry shape as Fetch, but an empty result is not short-circuited.
      /// </summary>
      void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result,
        int maxResults, int offset)
      {
        result = null;
        int trycount = 0;
        bool success = false;
        while (!success)
        {
          IDatabaseCollection databases = RetrieveDatabaseConnections();
          try
          {
            Adaptee.FetchIDListWithCondition(databases, condition, out result, maxResults, offset);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, databases, e, PMapperOp.FetchWithCondition) ==
                RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnections(databases);
          }
          ++trycount;
        }
      }

      void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result,
        int maxResults, int offset)
      {
        result = null;
        int trycount = 0;
        bool success = false;
        while (!success)
        {
          IDatabaseCollection databases = RetrieveDatabaseConnections();
          try
          {
            Adaptee.FetchDatablockWithCondition(databases, condition, out result, maxResults, offset);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, databases, e, PMapperOp.FetchWithCondition) ==
                RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnections(databases);
          }
          ++trycount;
        }
      }

      /// <summary>
      /// Uses a single connection; it is wrapped in a collection only to pass it to
      /// RestoreDatabaseConnections. version starts at -1 so the out parameter is always assigned.
      /// </summary>
      void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
      {
        int trycount = 0;
        bool success = false;
        version = -1;
        while (!success)
        {
          IDatabase database = RetrieveDatabaseConnection();
          try
          {
            Adaptee.VersionForTime(database, clockTime, out version);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, GetAsDatabaseCollection(database), e, PMapperOp.VersionForTime) ==
                RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnection(database);
          }
          ++trycount;
        }
      }

      /// <summary>
      /// clockTime starts at DateTime.MinValue so the out parameter is always assigned; the retry
      /// rule is the same as Fetch.
      /// </summary>
      void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
      {
        int trycount = 0;
        bool success = false;
        clockTime = DateTime.MinValue;
        while (!success)
        {
          IDatabase database = RetrieveDatabaseConnection();
          try
          {
            Adaptee.TimeForVersion(database, version, out clockTime);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, GetAsDatabaseCollection(database), e, PMapperOp.TimeForVersion) ==
                RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnection(database);
          }
          ++trycount;
        }
      }

      bool IPersistenceMapper.SupportsSync
      {
        get { return m_PersistenceMapperDb.SyncHandler != null; }
      }

      /// <summary>
      /// Returns TryAgain only on the first failure, outside any transaction, and when every
      /// connection reopens cleanly. For example, a dropped connection on trycount 0 with no
      /// ambient transaction is closed, reopened and retried. Any failure while reopening yields
      /// Failed, and the caller rethrows its original exception.
      /// </summary>
      private RestoreDbStatus RestoreDatabaseConnections(int trycount, IDatabaseCollection databases, Exception e, PMapperOp op)
      {
        if (trycount > 0) return RestoreDbStatus.Failed;
        try
        {
          foreach (IDatabase database in databases)
          {
            if ((database.InTransaction) || 
              (!Object.ReferenceEquals(System.Transactions.Transaction.Current, null)))
            {
              // We cannot currently reopen the database connection if we are inside a transaction.
              // Restoring connections in this state is simply not possible, since it can cause other
              // operations in the transaction to succeed, while leaving this operation with the 
              // connection already closed and possibly the object sate in the Persistence Service
              // in an inconsistent state.
              // Let the caller handle the exception.
              return RestoreDbStatus.Failed;
            }
            // Reopens the same connection object in place, so the caller's collection is usable
            // again on the next pass.
            database.Close();
            database.Open();
          }
          // force other open connections to close as well
          // (will be re-opened on-demand when needed)
          m_PersistenceMapperDb.ConnectionPool.CloseConnections(false);
          // Pooled connections closed here are reopened on demand, as the comment above notes.
          return RestoreDbStatus.TryAgain;
        }
        catch
        {
          return RestoreDbStatus.Failed;
        }
      }

      /// <summary>
      /// Every out value gets a default first because the compiler cannot prove the loop assigns
      /// them. A failed update is retried once after reconnecting only when no transaction is
      /// active, and the handle's SyncHandler is passed to the adaptee.
      /// </summary>
      void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition,
        out IdTranslationList translationList,
        out int version,
        out SyncVersion syncVersion,
        out UpdateResult result)
      {
        translationList = null;
        version = -1;
        result = null;
        syncVersion = SyncVersion.None;
        int trycount = 0;
        bool success = false;
        while (!success)
        {
          IDatabaseCollection databases = RetrieveDatabaseConnections();
          try
          {
            Adaptee.Update(databases, datablock, precondition, out translationList, out version, out result, out syncVersion, m_PersistenceMapperDb.SyncHandler);
            success = true;
          }
          catch (Exception e)
          {
            if (RestoreDatabaseConnections(trycount, databases, e, PMapperOp.Update) == RestoreDbStatus.Failed)
              throw;
          }
          finally
          {
            ReturnDatabaseConnections(databases);
          }
          ++trycount;
        }
      }

      /// <summary>
      /// Goes straight to the sync handler with no pooled connection and no retry; without a sync
      /// handler it throws.
      /// </summary>
      void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList,
        out DBChangeCollection changes, out SyncVersion lastSyncVersion)
      {
        if (m_PersistenceMapperDb.SyncHandler == null)
          throw new InvalidOperationException(PersistenceStringRes.sSyncNotActive);
        changes = m_PersistenceMapperDb.SyncHandler.GetChangesSince(syncVersion, excludeList, out lastSyncVersion, m_PersistenceMapperDb.TypeSystemService.TypeSystem);
      }

      /// <summary>
      /// Same guard as GetChangesSince; the version is computed against the handle's current type
      /// system.
      /// </summary>
      SyncVersion IPersistenceMapper.CurrentSyncVersion
      {
        get {
          if (m_PersistenceMapperDb.SyncHandler == null)
            throw new InvalidOperationException(PersistenceStringRes.sSyncNotActive);
          return m_PersistenceMapperDb.SyncHandler.CurrentSyncVersion(m_PersistenceMapperDb.TypeSystemService.TypeSystem); 
        }
      }
    }

    /// <summary>
    /// Null until set through OldMappingProvider or NewMappingProvider; the Effective properties
    /// substitute the two defaults below.
    /// </summary>
    private IORMappingProvider m_OldMappingProvider;
    private IORMappingProvider m_NewMappingProvider;
    private IORMappingProvider m_DefaultOldMappingProvider = new DbMappingProvider();
    private DefaultORMappingBuilder m_DefaultNewMappingProvider = new DefaultORMappingBuilder();
    private readonly ConnectionPool m_ConnectionPool;
    /// <summary>
    /// Concrete handles supply how a database object is created and released. Being protected
    /// internal, these can also be called by code in this assembly.
    /// </summary>
    protected internal abstract IDatabase MakeDatabase();
    protected internal abstract void ReturnDatabase(IDatabase database);

    /// <summary>
    /// Propagates the mode to the default builder only; a NewMappingProvider set by the user is not
    /// changed.
    /// </summary>
    protected override void SetCompatibilityMode(EcoCompatibilityMode mode)
    {
      base.SetCompatibilityMode(mode);
      m_DefaultNewMappingProvider.SetEcoCompatibilityMode(mode);
    }
  }
}
