/*
 * Provides the shared settings and schema tooling for persistence mappers backed by a database.
 * The mapping provider, current-time callback and version granularity go through EnsureNotActive,
 * so they can change only while ActiveCount is zero; subclasses maintain that counter and inject
 * the type system service and the database-aware mapper. Each schema helper looks up an IDatabase
 * by name, wraps the chosen mapping in a SystemPersistenceMapper, and then produces a script, runs
 * a validator, creates storage or builds an evolutor. Disposing force-closes connections before
 * the base cleanup runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using WeltaRia.Units;
using Eco.Interfaces;
using Eco.Services;
using Eco.Persistence.Validator;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Connection;
using Eco.Persistence.Impl;
using Eco.Persistence.Evolutor;
using Eco.Globalization;
using Eco.Cache;
using Eco.Support;
using Eco.UmlRt;
using Eco.Internal.DefaultImpl;

namespace Eco.Persistence
{
  /// <summary>
  /// Subclasses must implement CloseConnections and raise or lower ActiveCount so that the guarded
  /// setters refuse changes while the mapper is in use.
  /// </summary>
  public abstract class AbstractPersistenceMapperDb : PersistenceMapper
  {
    /// <summary>
    /// Any value above zero makes EnsureNotActive throw; only subclasses change it, through
    /// ActiveCount.
    /// </summary>
    private int m_ActiveCount;
    private IPersistenceMapperWithIDatabase m_PmapperWithDb;
    private ITypeSystemService m_TypeSystemService;
    private EcoCompatibilityMode m_CompatibilityMode;
    /// <summary>
    /// Created with the instance so EffectiveRunTimeMappingProvider always has a fallback; its
    /// compatibility mode follows the CompatibilityMode property.
    /// </summary>
    private readonly DefaultORMappingBuilder m_DefaultRunTimeMappingProvider = new DefaultORMappingBuilder();
    private IORMappingProvider m_RunTimeMappingProvider = null; // null means use DefaultRunTimeMappingProvider
        
    private TimeSpan m_VersionGranularity = new TimeSpan(0);
    private GetDateTimeDelegate m_GetDateTime;

    private AbstractSyncHandler m_SyncHandler = null;

    protected AbstractPersistenceMapperDb()
      : base()
    {
      // Goes through the property setter, so the default mapping builder is also switched to
      // EcoIII. Because SetCompatibilityMode is virtual, an override runs here before the derived
      // constructor body has run.
      CompatibilityMode = EcoCompatibilityMode.EcoIII;
    }

    /// <summary>
    /// Dispose passes true for force.
    /// </summary>
    public abstract void CloseConnections(bool force);

    /// <summary>
    /// The base only updates the default mapping builder; an override that skips the base call
    /// leaves that builder in its previous mode.
    /// </summary>
    protected virtual void SetCompatibilityMode(EcoCompatibilityMode mode)
    {
      m_DefaultRunTimeMappingProvider.SetEcoCompatibilityMode(mode);
    }

    protected ITypeSystemService TypeSystemService
    {
      get
      {
        return m_TypeSystemService;
      }
    }

    protected void SetTypeSystemService(ITypeSystemService value)
    {
      m_TypeSystemService = value;
    }

    protected int ActiveCount
    {
      get
      {
        return m_ActiveCount;
      }
      set
      {
        m_ActiveCount = value;
      }
    }

    /// <summary>
    /// Each guarded setter calls this before assigning, so a rejected assignment keeps the old
    /// value.
    /// </summary>
    protected void EnsureNotActive()
    {
      if (m_ActiveCount > 0)
        throw new InvalidOperationException(PersistenceStringRes.sNoValueChangeOnActivePersistenceMapper);
    }

    protected IPersistenceMapperWithIDatabase PmapperWithDb
    {
      get
      {
        return m_PmapperWithDb;
      }
    }

    protected void SetPersistenceMapperWithIDatabase(IPersistenceMapperWithIDatabase value)
    {
      m_PmapperWithDb = value;
    }
        
    public EcoCompatibilityMode CompatibilityMode
    {
      get
      {
        return m_CompatibilityMode;
      }
      set
      {
        m_CompatibilityMode = value;
        // The field is stored before the hook runs, so an override of SetCompatibilityMode that
        // reads CompatibilityMode sees the new mode.
        SetCompatibilityMode(value);
      }
    }

    /// <summary>
    /// Marked as an error, so any assignment fails to compile; the empty setter exists only to keep
    /// the member visible.
    /// </summary>
    [Obsolete("Sync can no longer be activated by setting SyncActive. Set the SyncHandler property instead.", true)]
    public bool SyncActive
    {
      set { }
    }

    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategorySynchronization")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertySyncHandler")]
    [DefaultValue(null)]
    public AbstractSyncHandler SyncHandler
    {
      get 
      { 
        return m_SyncHandler; 
      }
      set 
      { 
        m_SyncHandler = value; 
      }
    }


    /// <summary>
    /// Assignments still compile, with a warning, and the value is discarded.
    /// </summary>
    [Obsolete("HistoryLength has moved to the SyncHandler component", false)]
    public int HistoryLength
    {
      set { }
    }


    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryMapping")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyRunTimeMappingProvider")]
    [DefaultValue(null)]
    public IORMappingProvider RunTimeMappingProvider
    {
      get { return m_RunTimeMappingProvider; }
      set
      {
        // Throws InvalidOperationException while the mapper is active.
        EnsureNotActive();
        m_RunTimeMappingProvider = value;
      }
    }

    /// <summary>
    /// Self m_RunTimeMappingProvider if defined, otherwise return the m_DefaultRunTimeMappingProvider
    /// </summary>
    [Browsable(false)]
    public IORMappingProvider EffectiveRunTimeMappingProvider
    {
      get
      {
        // A null RunTimeMappingProvider falls back to the built-in builder, so this getter never
        // returns null.
        return m_RunTimeMappingProvider != null ? m_RunTimeMappingProvider : m_DefaultRunTimeMappingProvider;
      }
    }

    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryVersioning")]
    [DefaultValue(null)]
    public GetDateTimeDelegate OnGetCurrentTime
    {
      get { return m_GetDateTime; }
      set
      {
        EnsureNotActive();
        m_GetDateTime = value;
      }
    }

    [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryVersioning")]
    [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyClockLogGranularity")]
    public TimeSpan VersionGranularity
    {
      get { return m_VersionGranularity; }
      set
      {
        EnsureNotActive();
        m_VersionGranularity = value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Connections are force-closed only on explicit disposal; when disposing is false, control
      // goes straight to the base.
      if (disposing)
        CloseConnections(true);
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the statements that would create storage for the new mapping on the named database
    /// and returns them in a new list rather than executing them.
    /// </summary>
    protected IList<string> CreateSchemaScript(
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      string dbName,
      IORMappingProvider newMappingProvider,
      IORMappingProvider oldMappingProvider)
    {
      IDatabase db = databases.GetDatabase(dbName);
      SystemPersistenceMapper pm = new SystemPersistenceMapper(typeSystemService, newMappingProvider.Mapping, databases);
      List<string> remedies = new List<string>();
      pm.GenerateDatabaseScript(remedies, db);
      return remedies;
    }

    /// <summary>
    /// First validates the mapping against the database config and the type system, which can
    /// throw, then runs the column/field structure validator against the live database. Returns the
    /// validator's result; when remedies is not null the validator's remedy lines are appended to
    /// it, and when it is null they are dropped.
    /// </summary>
    protected bool ValidateSchemaStructure(
      IList<string> remedies,
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      string databaseName,
      IORMappingProvider mappingProvider)

    {
      IDatabase db = databases.GetDatabase(databaseName);
      mappingProvider.Mapping.Validate(db.Config, typeSystemService.TypeSystem);

      SystemPersistenceMapper pm =
        new SystemPersistenceMapper(typeSystemService, mappingProvider.Mapping, databases);
      NorviRenColumnFieldDbStructureValidator validator = new NorviRenColumnFieldDbStructureValidator(db, pm);

      bool ret = validator.Execute();
      if (remedies != null)
      {
        foreach (string s in validator.Remedy)
        {
          remedies.Add(s);
        }
      }
      return ret;
    }

    /// <summary>
    /// Runs the same mapping validation and column/field structure validator as
    /// ValidateSchemaStructure, with the same result and remedies handling.
    /// </summary>
    protected bool ColumnFieldConsistencyCheck(
      IList<string> remedies,
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      string databaseName,
      IORMappingProvider mappingProvider,
      bool errorsasexceptions)

    {
      IDatabase db = databases.GetDatabase(databaseName);
      mappingProvider.Mapping.Validate(db.Config, typeSystemService.TypeSystem);

      SystemPersistenceMapper pm =
        new SystemPersistenceMapper(typeSystemService, mappingProvider.Mapping, databases);
      NorviRenColumnFieldDbStructureValidator validator = new NorviRenColumnFieldDbStructureValidator(db, pm);

      bool ret = validator.Execute();
      if (remedies != null)
      {
        foreach (string s in validator.Remedy)
        {
          remedies.Add(s);
        }
      }
      return ret;
    }

    /// <summary>
    /// Same sequence as ValidateSchemaStructure, but runs the data validator, which receives
    /// errorsasexceptions and so decides whether problems throw or are only reported.
    /// </summary>
    protected bool ValidateDataStructure(
      IList<string> remedies,
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      string databaseName,
      IORMappingProvider mappingProvider,
      bool errorsasexceptions)

    {
      IDatabase db = databases.GetDatabase(databaseName);
      mappingProvider.Mapping.Validate(db.Config, typeSystemService.TypeSystem);

      SystemPersistenceMapper pm =
        new SystemPersistenceMapper(typeSystemService, mappingProvider.Mapping, databases);
      NorviRenDbDataValidator validator = new NorviRenDbDataValidator(db, pm, errorsasexceptions);

      bool ret = validator.Execute();
      if (remedies != null)
      {
        foreach (string s in validator.Remedy)
        {
          remedies.Add(s);
        }
      }
      return ret;
    }

    /// <summary>
    /// Requires an open connection (ArgumentException otherwise) and a non-null new mapping
    /// (InvalidOperationException otherwise). It then registers the system tables of both mappings,
    /// creates storage, runs the new provider's PostCreateDb and saves the new mapping through the
    /// old provider. Any failure is logged and rethrown.
    /// </summary>
    public void CreateDatabaseSchema(
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      string databaseName,
      IORMappingProvider newMappingProvider,
      IORMappingProvider oldMappingProvider,
      IConfigureCleanPS configureCleanPS)
    {
      IDatabase db = databases.GetDatabase(databaseName);
      if (!db.Connected)
        throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
      if (newMappingProvider.Mapping == null)
        throw new InvalidOperationException("Can't perform schema generation because the NewMappingProvider does not provide a mapping"); 

      SystemPersistenceMapper pm = new SystemPersistenceMapper(typeSystemService, newMappingProvider.Mapping, databases);

      try
      {
        WeltaRia.Units.WeltaRia.SqlMetaLog("Generate Database Schema");

        // Runs before CreatePersistentStorage so that configureCleanPS already holds the system
        // table names of both the new and the old mapping when it is handed over.
        configureCleanPS.InstallExternalSystemTables(newMappingProvider.SystemTableNames(db.Config));
        configureCleanPS.InstallExternalSystemTables(oldMappingProvider.SystemTableNames(db.Config));

        pm.CreatePersistentStorage(
          db,
          configureCleanPS, databaseName);

        newMappingProvider.PostCreateDb(db, db.Config, newMappingProvider.Mapping);
        // Saves the new mapping through the old provider, and only after PostCreateDb has
        // succeeded.
        oldMappingProvider.SaveMappingInfo(db, db.Config, newMappingProvider.Mapping);
      }
      catch (Exception E)
      {
        WeltaRia.Units.WeltaRia.SqlMetaLog(string.Format(CultureInfo.CurrentCulture, "Generation of Database Schema Aborted ({0})", E.ToString()));
        // A plain throw keeps the original exception and its stack trace after logging.
        throw;
      }
    }

    /// <summary>
    /// Returns an IDBEvolutor that can be used in place of CreateDatabaseSchema,
    /// to make changes to the database that is safe to apply while the database is running.
    ///</summary>
    protected IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService, IDatabaseCollection databases, 
      string databaseName, IORMappingProvider newMappingProvider, IORMappingProvider oldMappingProvider)
    {
      IDatabase db = databases.GetDatabase(databaseName);
      
      // Both mappings are needed because the evolutor compares old with new; either one missing
      // throws before any work is done.
      if (oldMappingProvider.Mapping == null)
        throw new InvalidOperationException("Can't perform EvolveDB because the OldMappingProvider does not provide a mapping"); 
      if (newMappingProvider.Mapping == null)
        throw new InvalidOperationException("Can't perform EvolveDB because the NewMappingProvider does not provide a mapping"); 

      SystemPersistenceMapper pm = new SystemPersistenceMapper(typeSystemService, newMappingProvider.Mapping, databases);
      
      FormerNamesHandler formerNames;
      formerNames = new FormerNamesHandler();

      // Collects the FormerNames tagged values. For each class and each of its
      // AllStructuralFeatures, every comma-separated old name is registered under the current
      // class or member name. For example, class Foo tagged "OldA,OldB" gives
      // AddFormerClassName("Foo","OldA") and AddFormerClassName("Foo","OldB"). A missing tag reads
      // as the empty default.
      foreach (IClass clarifier in typeSystemService.TypeSystem.AllClasses)
      {
        IList<string> tempFormerNames = CommaTextSupport.CommaTextToStringCollection(
          EcoTaggedValues.FormerNames.GetValue(clarifier.TaggedValues, ""));
        for (int i=0; i<tempFormerNames.Count; i++)
        {
          formerNames.AddFormerClassName(clarifier.Name, tempFormerNames[i]);
        }
        foreach (IStructuralFeature mem in clarifier.AllStructuralFeatures)
        {
          tempFormerNames = CommaTextSupport.CommaTextToStringCollection(
            EcoTaggedValues.FormerNames.GetValue(mem.TaggedValues, ""));
          for (int i=0; i<tempFormerNames.Count; i++)
          {
            formerNames.AddFormerMemberName(clarifier.Name, mem.Name,tempFormerNames[i]);
          }
        }
      }

      // The evolutor receives both providers, the former-name table, the type system and a mapper
      // built on the new mapping.
      return new TBoldDataBaseEvolutor(
        db,
        db.Config,
        pm,
        oldMappingProvider,
        newMappingProvider, 
        formerNames,
        typeSystemService.TypeSystem);
    }



    /// <summary>
    /// Builds a new default controller for the mapping and copies the clock callback and
    /// granularity onto its inner persistence mapper.
    /// </summary>
    protected virtual IPersistenceMapperWithIDatabase CreateNewPersistenceMapper(
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases, 
      ORMappingDefinition mapping,
      TimeSpan versionGranularity,
      GetDateTimeDelegate getDateTime)
    {
      TBoldPersistenceControllerDefault result = new TBoldPersistenceControllerDefault(typeSystemService, mapping, databases);
      result.PersistenceMapper.OnGetCurrentTime = getDateTime;
      result.PersistenceMapper.ClockLogGranularity = versionGranularity;
      return result;
    }

    /// <summary>
    /// By default this creates a new mapper on every call; a subclass can override it to reuse one.
    /// </summary>
    protected virtual IPersistenceMapperWithIDatabase GetPersistenceMapper(
      ITypeSystemService typeSystemService,
      IDatabaseCollection databases,
      ORMappingDefinition mapping,
      TimeSpan versionGranularity,
      GetDateTimeDelegate getDateTime)
    {
      return CreateNewPersistenceMapper(typeSystemService, databases, mapping, versionGranularity, getDateTime);
    }
  }
}
