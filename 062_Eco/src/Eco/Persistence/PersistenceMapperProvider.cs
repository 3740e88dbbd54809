using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

using Eco.Collections;
using Eco.Support;

using System.Collections.Generic;

namespace Eco.Persistence
{
  /// <summary>
  /// This is a provider that provides a persistence mapper for PersistentEcoSpaces.
  /// Sharing instances of this component between multiple PersistentEcoSpaces of similar types when possible is recommended (singleton pattern).
  /// </summary>
  [
  ToolboxItem(false),
  Designer("Eco.Persistence.Design.PersistenceMapperProviderDesigner, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "System.Windows.Forms.Design.ComponentDocumentDesigner"),
  Eco.DesignTimeAttributes.ComponentHelp("Eco.Persistence.Design.PersistenceMapperProviderInspector", "Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c"),
  ]
  public class PersistenceMapperProvider : Component
    , IRemotePersistenceMapperProvider, IPersistencemapperProvider
  {
    //CTOR
    /// <summary>
    /// Initializes a new instance of PersistenceMapperProvider
    /// </summary>
    public PersistenceMapperProvider ()
      : base ()
    {
      // The first instance built for a concrete type becomes the shared one. Later instances of
      // the same type are created but not registered, so GetInstance keeps returning the first
      // until it is flagged for re-creation.
      Type type = GetType();
      lock (C_Instances.SyncRoot)
      {
        if (!C_Instances.ContainsKey (type))
          C_Instances[type] = this;
      }
    }

    /// <summary>
    /// Gets an instance of persistence mapper provider.
    /// </summary>
    /// <remarks>
    /// Regardless of how many times this has been invoked, the same instance will be returned.
    /// </remarks>
    /// <param name="mapperType">provider type of the instance</param>
    public static PersistenceMapperProvider GetInstance(Type mapperType)
    {
      if (mapperType == null)
        throw new ArgumentNullException("mapperType");
      // IsSubclassOf is false for PersistenceMapperProvider itself, so only derived types are
      // accepted and the base type throws ArgumentException.
      if (!(mapperType.IsSubclassOf(typeof(PersistenceMapperProvider))))
        throw new ArgumentException(PersistenceStringRes.sMapperTypeNotInHierarchy, "mapperType");

      PersistenceMapperProvider result = null;
      lock (C_Instances.SyncRoot)
      {
        result = (PersistenceMapperProvider)C_Instances[mapperType];
        // A provider flagged with ReCreateDueToErrors is dropped and replaced under the same lock,
        // so a flagged instance is never returned from here.
        if (result != null && result.ReCreateDueToErrors) result = null;
        if (result == null)
        {
          // The constructor locks SyncRoot again. Monitor locks are re-entrant on the same thread,
          // so this does not deadlock, and the assignment below makes the new instance the
          // registered one either way.
          result = (PersistenceMapperProvider)Activator.CreateInstance(mapperType);
          C_Instances[mapperType] = result;
        }
      }
      return result;
    }

    /// <summary>
    /// Gets an instance of provider.
    /// </summary>
    /// <remarks>
    /// Regardless of how many times this has been invoked, the same instance will be returned.
    /// </remarks>
    public static T GetInstance<T>() where T : class
    {
      // T must derive from PersistenceMapperProvider, otherwise GetInstance throws; the returned
      // object is of type T, so the cast does not yield null.
      return GetInstance(typeof(T)) as T;
    }

    /// <summary>
    /// Releases the singleton provider.
    /// <seealso cref="GetInstance(Type)"/>
    /// </summary>
    public static void ReleaseInstance<T>() where T : class
    {
      // Removing a type that was never registered does nothing; the next GetInstance for that type
      // builds a new provider.
      C_Instances.Remove(typeof(T));
    }

    //This is private and should be phased out.
    private string m_EcoSpaceTypeName = String.Empty;

    //Instance repository (making this class a singleton)
    private static Hashtable C_Instances = new Hashtable();

    /// <summary>
    /// Should be changed to false to indicate that it has no error status and can be reused even if error has occurred
    /// </summary>
    public bool ReCreateDueToErrors { get; set; }

    // ------------------------- Eco-properties -------------------------

    /// <summary>
    /// "Specifies the mapper provider used by the persistence layer."
    /// </summary>
    [
    Eco.Globalization.LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryEco"),
    Eco.Globalization.LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyPersistenceMapper"),
    DefaultValue(null)
    ]
    public PersistenceMapper PersistenceMapper
    {
      get
      {
        return m_PersistenceMapper;
      }
      set
      {
        // Once the remote mapper has been handed out, the mapper cannot be replaced; this throws
        // InvalidOperationException.
        CheckUnused();
        m_PersistenceMapper = value;
      }
    }

    private void CheckUnused()
    {
      if (m_MarchalByRefMapper != null)
        throw new InvalidOperationException(PersistenceStringRes.sPMapperInUse);
    }

    /// <summary>
    /// "Specifies the EcoSpace used for the persistence."
    /// </summary>
    [
    Eco.Globalization.LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryEco"),
    Eco.Globalization.LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyEcoSpaceTypeName"),
    TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c"),
    DefaultValue("")
    ]
    public string EcoSpaceTypeName
    {
      get
      {
        return m_EcoSpaceTypeName;
      }
      set
      {
        // Assigning the current name is a no-op, so it does not throw even after the mapper is in
        // use.
        if (m_EcoSpaceTypeName != value)
        {
          CheckUnused();
          m_EcoSpaceTypeName = value;
          // Clearing the cached type forces EcoSpaceType to resolve it again from the new name.
          m_EcoSpaceType = null;
        }
      }
    }

    /// <summary>
    /// Gets/Sets EcoSpaceType, is set by EcoSpaceTypeName
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type EcoSpaceType
    {
      get
      {
        // The cache is used only while the type's ToString still equals the stored name; any
        // mismatch triggers a fresh resolve.
        if (m_EcoSpaceType != null && m_EcoSpaceType.ToString() == EcoSpaceTypeName)
          return m_EcoSpaceType;
        else
        {
          m_EcoSpaceType = null;

          Type tmpType = TypeSupport.ResolveType(EcoSpaceTypeName, this.Site, typeof(Eco.Handles.EcoSpaceBase));

          // At design time the resolved type is not cached, so every read resolves it again.
          if (!DesignMode)
            m_EcoSpaceType = tmpType;

          return tmpType;
        }
      }
      set
      {
        CheckUnused();

        // Only the name is stored; the type is resolved lazily from it on the next read of
        // EcoSpaceType.
        if (value != null)
          this.EcoSpaceTypeName = value.ToString();
        else
          this.EcoSpaceTypeName = String.Empty;
      }
    }
    private Type m_EcoSpaceType = null;
    private PersistenceMapper m_PersistenceMapper = null;
    private IPersistenceMapper m_MarchalByRefMapper = null;

    /// <summary>
    /// Gets the <see cref="Eco.Services.ITypeSystemService"/> indicated by <see cref="EcoSpaceType"/>.
    /// </summary>
    /// <param name="required">
    /// <para>Whether or not the service is required.</para>
    /// <para>If it is, an <see cref="InvalidOperationException"/> will be thrown if <see cref="EcoSpaceType"/> does not specify a provider of <see cref="Eco.Services.ITypeSystemService"/></para>
    /// </param>
    public Eco.Services.ITypeSystemService GetTypeSystemService(bool required)
    {
      if (EcoSpaceType == null)
      {
        if (required)
        {
          string errorString = string.Empty;

          if (string.IsNullOrEmpty(EcoSpaceTypeName))
            errorString = PersistenceStringRes.sEcoSpaceTypeNameNotSetInPMP;
          else
          {
            errorString = PersistenceStringRes.EcoSpaceTypeNameCouldNotBeResolved(EcoSpaceTypeName);
            if (DesignMode)
            {
              errorString += Environment.NewLine;
              errorString += PersistenceStringRes.CompilingTheProjectMightHelp;
            }
          }

          throw new InvalidOperationException(errorString);
        }

        return null;
      }

      // The EcoSpace type must expose a public static parameterless GetTypeSystemService. The
      // lookup is by name, so an overloaded method makes GetMethod throw AmbiguousMatchException.
      MethodInfo method = EcoSpaceType.GetMethod("GetTypeSystemService", BindingFlags.Static | BindingFlags.Public);

      if (method == null)
        throw new InvalidOperationException(PersistenceStringRes.sGetTypeSystemServiceMissing(this.ToString()));

      Eco.Services.ITypeSystemService service = method.Invoke(null, null) as Eco.Services.ITypeSystemService;
      if (service == null)
        throw new InvalidOperationException(PersistenceStringRes.sNotATypeSystemProvider(this.ToString()));

      return service;
    }

    #region IRemotePersistenceMapperProvider Members

    /// <summary>
    /// Use this function to get the persistence mapper.
    /// Especially useful when remoting the component.
    /// </summary>
    IPersistenceMapper IRemotePersistenceMapperProvider.GetPersistenceMapper(int typeSystemHash)
    {
      if (this.PersistenceMapper == null)
        throw new InvalidOperationException(PersistenceStringRes.sPersistenceMapperNotSetInPMP);

      Eco.Services.ITypeSystemService typeSystemService = GetTypeSystemService(true);
      // A hash of -1 skips the check. Any other value must equal the server model checksum, e.g.
      // client 1234 against server 5678 throws ArgumentException naming both values.
      if (typeSystemHash != -1 && typeSystemHash != typeSystemService.TypeSystem.CheckSum)
      {
        string message = PersistenceStringRes.MismatchingModelChecksums
          (typeSystemService.TypeSystem.CheckSum, typeSystemHash);

        Assembly ecoSpaceAssembly = typeSystemService.TypeSystem.GetType().Assembly;

        // Location can be empty for assemblies not loaded from a file, so the build time is
        // appended only when the file exists.
        if (System.IO.File.Exists(ecoSpaceAssembly.Location))
        {
          message += Environment.NewLine;
          message += PersistenceStringRes.ServerEcoSpaceBuildTime(System.IO.File.GetLastWriteTime(ecoSpaceAssembly.Location));
        }

        throw new ArgumentException(message);
      }

      // Created once and shared by all remote callers; from then on CheckUnused makes the
      // PersistenceMapper and EcoSpaceTypeName setters throw.
      if (m_MarchalByRefMapper == null)
      {
        m_MarchalByRefMapper = PersistenceMapper.GetPersistenceMapper(typeSystemService);        //No lock is needed. This doesn't return any handles.
      }

      return m_MarchalByRefMapper;
    }
    #endregion

    #region IPersistencemapperProvider Members

    public IPersistenceMapper GetPersistenceMapper(Eco.Services.ITypeSystemService typeSystemService)
    {
      if (PersistenceMapper == null)
        throw new InvalidOperationException(PersistenceStringRes.sPersistenceMapperNotSetInPMP);

      // Reference comparison: the service must be the very instance returned by the EcoSpace
      // type's GetTypeSystemService.
      if (typeSystemService != GetTypeSystemService(true))
        throw new ArgumentException(PersistenceStringRes.sProviderUsedWithOtherTypeSystem);

      return PersistenceMapper.GetPersistenceMapper(typeSystemService);
    }

    public void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      if (PersistenceMapper == null)
        throw new InvalidOperationException(PersistenceStringRes.sPersistenceMapperNotSetInPMP);

      PersistenceMapper.ReturnPersistenceMapper(persistenceMapper);
    }
    #endregion

    /// <summary>
    /// Both dictionaries use the same provider-name keys, compared case-sensitively. They are
    /// filled together, so CreatePersistenceMapper can index the engine dictionary after checking
    /// only the mapper dictionary.
    /// </summary>
    private readonly Dictionary<string, Type> persistenceMapperRepository = new Dictionary<string, Type>();
    private readonly Dictionary<string, Eco.Persistence.Configuration.DataBaseEngine> databaseEngineRepository = new Dictionary<string, Configuration.DataBaseEngine>();

    /// <summary>
    /// This will register a IPersisterstenceMapperAdo2 with an name.
    /// </summary>
    /// <typeparam name="T">the mapper</typeparam>
    /// <param name="providerName">the inparameter in the connection string</param>
    protected void RegisterPersistenceMapper<T>(String providerName, Eco.Persistence.Configuration.DataBaseEngine dbEngine) where T : PersistenceMapperAdo2
    {
      // Registering an existing name replaces both the mapper type and the engine.
      persistenceMapperRepository[providerName] = typeof(T);
      databaseEngineRepository[providerName] = dbEngine;
    }

    //creates a persistence mapper object and returns it
    protected PersistenceMapperAdo2 CreatePersistenceMapper(String providerName, String connectionString)
    {
      if (!persistenceMapperRepository.ContainsKey(providerName))
        throw new ArgumentException("There is no mapper registered for the provider: " + providerName);
      // The registered type needs a public parameterless constructor for Activator.CreateInstance.
      object mapperInstance = Activator.CreateInstance(persistenceMapperRepository[providerName]);
      PersistenceMapperAdo2 res = mapperInstance as PersistenceMapperAdo2;
      // Engine defaults are applied to the mapper's SqlDatabaseConfig before the connection string
      // is assigned.
      Eco.Persistence.Configuration.DatabaseEngineInitializer.InitializeDbEngineSettings(databaseEngineRepository[providerName], res.SqlDatabaseConfig);
      res.ConnectionString = connectionString;
      return res;
    }

    /// <summary>
    /// Gets the ip of the caller for diagnostics; the default gives a placeholder text
    /// </summary>
    protected virtual string TryAndGetIpFromContext()
    {
      // Derived classes override this to supply the caller's address recorded in
      // ReportPSServerEncounteredException.
      return "<ip not avail>";
    }

    /// <summary>
    /// A PSServerencounteredException is an exception raised on the PS
    /// </summary>
    public class PSServerEncounteredException
    {
      /// <summary>Timestamp</summary>
      public DateTime When;

      /// <summary>Exception.GetType().Nam() and Exception.Message </summary>
      public string ExceptionTypeAndMessage;

      /// <summary>Exception.StackTrace</summary>
      public string ExceptionCallStack;

      /// <summary>Inner Exception.GetType().Nam() and Inner Exception.Message </summary>
      public string InnerExceptionTypeAndMessage;

      /// <summary>Inner Exception.StackTrace</summary>
      public string InnerExceptionCallStack;

      /// <summary>Request was in Write, if not it is an exception reported from Read (select)</summary>
      public bool WasInWrite;

      /// <summary>Ip that caused the problem for diagnostics</summary>
      public string IpThatCausedProblem;

      /// <summary>Type of exception (for overview list)</summary>
      public Type ExceptionType;

      /// <summary>Which PS Operation generated the error (for overview list)</summary>
      public string Operation;
    }

    /// <summary>
    /// Guarded by locking the list itself; the add, read and clear paths all take that lock.
    /// </summary>
    List<PSServerEncounteredException> _PSServerEncounteredExceptions = new List<PSServerEncounteredException>();

    /// <summary>
    /// Records an exception encountered by the persistence server
    /// </summary>
    public void ReportPSServerEncounteredException(Exception exception, bool wasInWrite, string operation)
    {
      lock (_PSServerEncounteredExceptions)
      {
        // These exceptions are not recorded here at all.
        if (exception is Eco.FrameworkImpl.Ocl.ExceptionWithSQLPassthroughSuspect)
          return; //This error is already reported in the log (SQL)
        // This runs inside the list lock, so an override of TryAndGetIpFromContext must not call
        // back into the exception accessors from another thread and wait on them.
        string ipThatCausedProblem = TryAndGetIpFromContext();
        PSServerEncounteredException exceptionInfo =
          new PSServerEncounteredException()
          {
            IpThatCausedProblem = ipThatCausedProblem,
            WasInWrite = wasInWrite,
            When = DateTime.Now,
            ExceptionTypeAndMessage = exception.GetType().Name + " " + exception.Message,
            ExceptionCallStack = exception.StackTrace,
            ExceptionType = exception.GetType(),
            Operation = operation
          };

        //for sql errors inner exception is more interesting
        if (exception.InnerException != null)
        {
          // Only one level of inner exception is captured; deeper inner exceptions are not
          // recorded.
          exceptionInfo.InnerExceptionTypeAndMessage = exception.InnerException.GetType().Name + " " + exception.InnerException.Message;
          exceptionInfo.InnerExceptionCallStack = exception.InnerException.StackTrace;
        }

        // Entries accumulate until ClearPSServerEncounteredExceptions is called.
        _PSServerEncounteredExceptions.Add(exceptionInfo);
      }
    }

    /// <summary>
    /// Gets a copy of the exceptions encountered by the persistence server
    /// </summary>
    [Browsable(false)] // so that reflection based exposure of getters and setters does not included this accessor
    public PSServerEncounteredException[] GetPSServerEncounteredExceptions
    {
      get
      {
        lock (_PSServerEncounteredExceptions)
        {
          // A snapshot array is returned, so callers can iterate it while other threads keep
          // reporting.
          return _PSServerEncounteredExceptions.ToArray();
        }
      }
    }

    /// <summary>
    /// Clean up range of items in the list collection of PS Server Encountered execptions
    /// </summary>
    public void ClearPSServerEncounteredExceptions()
    {
      lock (_PSServerEncounteredExceptions)
      {
        _PSServerEncounteredExceptions.Clear();
      }
    }
  }
}
