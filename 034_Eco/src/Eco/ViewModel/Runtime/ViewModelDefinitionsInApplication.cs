using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using Eco.Actions.Runtime;
using Eco.Exceptions;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using NorviRen.SharedInterfaces;
using Eco.UmlRt;
using System.Xml.Linq;
using System.Reflection;

namespace Eco.ViewModel.Runtime
{
  public class ViewDefinitionsInApplication:ViewModelDefinitionsInApplication
  {

  }

  public class ViewModelMemory
  {
    /// <summary>
    /// ViewModelRTCreator holder
    /// </summary>
    public ViewModelRTCreator ViewModelRTCreator { get; set; }
    /// <summary>
    /// View Model Name from .spans.xml
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Unique View Model Name for executed app domain (executed app-domain shold only have a single value for each Name)
    /// </summary>
    public string RuntimeName { get; set; }
    /// <summary>
    /// View Model Timestamp (compare with filetimestamp to know if update required)
    /// </summary>
    public DateTime Timestamp { get; set; }
    /// <summary>
    /// Read from file Timestamp
    /// </summary>
    public DateTime ReadFromFileTimestamp { get; set; }
  }

  internal class ViewModelDefinitionPerEcoType
  {
    internal Dictionary<string, ViewModelMemory> ListOfViewModelRTCreators = new Dictionary<string, ViewModelMemory>();
    internal Dictionary<string, ViewModelMemory> ListOfViewModelRTCreatorsByRuntimeName = new Dictionary<string, ViewModelMemory>();
    internal ActionsRuntime ActionsRuntime;
    internal bool IsInitiated = false;
    internal Dictionary<string,string> ReportsByNameDictionary = new Dictionary<string, string>();

    internal bool ContainsAsNameOrRuntimeName(string name)
    {
      return ListOfViewModelRTCreators.ContainsKey(name)||ListOfViewModelRTCreatorsByRuntimeName.ContainsKey(name);
    }
    internal ViewModelMemory GetFromNameOrRuntimeName(string name)
    {
      if (ListOfViewModelRTCreators.ContainsKey(name)) return ListOfViewModelRTCreators[name];
      if (ListOfViewModelRTCreatorsByRuntimeName.ContainsKey(name))
        return ListOfViewModelRTCreatorsByRuntimeName[name];
      return null;
    }
    internal void AddOrUpdate(string name, string runtimename, ViewModelRTCreator ViewModelRTCreator, DateTime timestamp, DateTime readfromfile)
    {
      ViewModelMemory vmm = new ViewModelMemory();
      vmm.Name = name;
      vmm.RuntimeName = runtimename;
      vmm.Timestamp = timestamp;
      vmm.ReadFromFileTimestamp = readfromfile;
      vmm.ViewModelRTCreator = ViewModelRTCreator;
      if (ListOfViewModelRTCreators.ContainsKey(name))
      {
        ListOfViewModelRTCreators[name] = vmm;
      }
      else
      {
        ListOfViewModelRTCreators.Add(name, vmm);
      }
      if (ListOfViewModelRTCreatorsByRuntimeName.ContainsKey(runtimename))
      {
        ListOfViewModelRTCreatorsByRuntimeName[runtimename] = vmm; //runtimename should almost always be unique?!
      }
      else
      {
        ListOfViewModelRTCreatorsByRuntimeName.Add(runtimename, vmm); //runtimename should almost always be unique?!
      }

    }
    internal void AddOrReplaceReportDefinition(string name, string reportasxml)
    {
      if (ReportsByNameDictionary.ContainsKey(name))
        ReportsByNameDictionary[name] = reportasxml;
      else
        ReportsByNameDictionary.Add(name, reportasxml);
    }

    internal bool HasViewModelName(string name)
    {
      return ListOfViewModelRTCreators.ContainsKey(name) || ListOfViewModelRTCreatorsByRuntimeName.ContainsKey(name);
    }
      
  }

  /// <summary>
  /// Support methods for fetching ViewModels in your application domain
  /// </summary>
  public class ViewModelDefinitionsInApplication
  {
    /// <summary>
    /// A null EcoSpace type maps to this single shared entry, so every caller passing null shares
    /// one default set of definitions.
    /// </summary>
    private static ViewModelDefinitionPerEcoType _viewModelDefinitionPerESPNull = 
      new ViewModelDefinitionPerEcoType();

    private static Dictionary<Type, ViewModelDefinitionPerEcoType> 
          _listOfViewModelDefinitionPerESP = new Dictionary<Type, ViewModelDefinitionPerEcoType>();

    private static Func<IDispatcherTimerImplementor> _createIDispatcherTimerImplementor = null;

    /// <summary>
    /// Entries are created lazily and never removed. The dictionary lock only guards lookup and
    /// insertion; callers lock the returned entry themselves before touching its contents.
    /// </summary>
    private static ViewModelDefinitionPerEcoType GetViewModelDefinitionPerEcoType(Type esp)
    {
      lock (_listOfViewModelDefinitionPerESP)
      {
        if (esp == null)
          return _viewModelDefinitionPerESPNull;
        if (_listOfViewModelDefinitionPerESP.ContainsKey(esp))
          return _listOfViewModelDefinitionPerESP[esp];
        ViewModelDefinitionPerEcoType vd =
          new ViewModelDefinitionPerEcoType();
        _listOfViewModelDefinitionPerESP.Add(esp, vd);
        return vd;
      }
    }
    /// <summary>
    /// Get ActionRuntime for EcoSpace type
    /// </summary>
    /// <param name="ecospaceType"></param>
    /// <returns></returns>
    public static ActionsRuntime GetActionsRuntime(System.Type ecospaceType)
    {
      return GetViewModelDefinitionPerEcoType(ecospaceType).ActionsRuntime;
    }

    /// <summary>
    /// Get ActionsRuntime, must call init or EnsureInitiated first
    /// </summary>
    public static ActionsRuntime GetActionsRuntime()
    {
      return GetActionsRuntime(null);
    }

    /// <summary>
    /// Make sure that the library is initiated
    /// </summary>
    protected static void EnsureInitiated(Type EcoSpaceType)
    {
      // With a null type nothing can be initialised automatically, so Init(esp) must have run
      // first or this throws. With a real type, Init is attempted using the static services found
      // on that type.
      var vmd = GetViewModelDefinitionPerEcoType(EcoSpaceType);
      lock (vmd)
      {
        if (!vmd.IsInitiated)
        {
          if (EcoSpaceType != null)
          {
            IEcoServiceProvider esp = GetStaticEcoServicesFromEcoType(EcoSpaceType);
            Init(EcoSpaceType, esp);
          }
          if (!vmd.IsInitiated)
            throw new Exception
              ("You must execute ViewModelDefinitionsInApplication.Init(ecoserviceprovider) before calling this");
        }
      }
    }

    /// <summary>
    /// Return the static EcoServices DIC for the specific Type Name and Type asked for
    /// </summary>
    /// <param name="EcoSpaceType"> space type</param>
    /// <returns> the static EcoServices DIC</returns>
    public static IEcoServiceProvider GetStaticEcoServicesFromEcoType(System.Type EcoSpaceType)
    {
      // The EcoSpace type must expose a public static GetTypeSystemService method returning an
      // ITypeSystemService, otherwise an EcoException is thrown.
      MethodInfo mi = EcoSpaceType.GetMethod("GetTypeSystemService", BindingFlags.Public | BindingFlags.Static);
      if (mi == null)
        throw new EcoException(HandlesStringRes.sGetTypeSystemServiceMissing(EcoSpaceType.ToString()));
      ITypeSystemService tss = mi.Invoke(null, null) as ITypeSystemService;
      if (tss == null)
        throw new EcoException(HandlesStringRes.sNotATypeSystemProvider(EcoSpaceType.ToString()));
      return tss.StaticEcoServices;
    }
 
    /// <summary>
    /// Gets EcoSpace type that as a Viewmodel having a specific name (either name or runtimename)
    /// </summary>
    /// <param name="name">name of viewmodel</param>
    /// <returns></returns>
    public static Type EcoSpaceTypeThatHasViewModelWithName(string name)
    {
        // Types are searched in dictionary order and the first match wins. If the name is not
        // registered under any type, this throws instead of returning null.
        lock (_listOfViewModelDefinitionPerESP)
        {
            foreach (var keyValuePair in _listOfViewModelDefinitionPerESP)
            {
                if(keyValuePair.Value.HasViewModelName(name))
                    return keyValuePair.Key;
            }
        }
      throw new Exception("No such viewmodel name(1) "+name);
    }
    /// <summary>
    /// Gets ViewModelRTCreator from ViewModelName or RuntimeName
    /// </summary>
    public static ViewModelRTCreator ViewModelFromName(string name)
    {
      return ViewModelFromName(name, (EcoSpace)null);
    }
    /// <summary>
    /// Gets ViewModelRTCreator from ViewModelName or RuntimeName that is within the given EcoSpace
    /// Default EcoSpace is null
    /// </summary>
    public static ViewModelRTCreator ViewModelFromName(string name, EcoSpace es)
    {
      Type EcoSpaceType =null;
      if (es!=null) EcoSpaceType=es.GetType();
      return ViewModelFromName(name, EcoSpaceType);
    }
    /// <summary>
    /// Gets ViewModelRTCreator from ViewModelName or RuntimeName that is within the given EcoSpaceType
    /// Default EcoSpace is null - asks for DefaultEcoSpaceEA
    /// </summary>
    public static ViewModelRTCreator ViewModelFromName(string name, Type EcoSpaceType)
    {
      ViewModelRTCreator vmrt = null;
      // The dynamic file check runs inside the entry lock, so a reload and the lookup that follows
      // see the same state.
      EnsureInitiated(EcoSpaceType);
      var vmd = GetViewModelDefinitionPerEcoType(EcoSpaceType);
      lock (vmd)
      {
        CheckAndUpdateDynamicViewModel(name,EcoSpaceType);
        if(vmd.ContainsAsNameOrRuntimeName(name))
        {
          vmrt = vmd.GetFromNameOrRuntimeName(name).ViewModelRTCreator;
        }
        else
          vmrt = null;
      }
      // A creator released by CleanForFree, for example one dropped by ExternalInit, can still be
      // referenced elsewhere. It is reported as absent instead of being handed out.
      if (vmrt != null && vmrt.IsCleanedForFree)
        return null;
      return vmrt;
    }
    /// <summary>
    /// Gets ViewModelRTCreator from ViewModelIdentity
    /// </summary>
    public static ViewModelRTCreator ViewModelFromIdentity(string id,Type EcoSpaceType)
    {

      EnsureInitiated(EcoSpaceType);
      // This is a linear scan over names only, done without the entry lock. An identity that
      // matches no creator returns null.
      foreach (var memorycontent in GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators.Values)
      {
        if (memorycontent.ViewModelRTCreator.GetViewModelIdentity() == id)
          return memorycontent.ViewModelRTCreator;
      }
      return null;
    }
    /// <summary>
    /// Returns a list of all View Model names
    /// </summary>
    public static List<string> ViewModels(Type EcoSpaceType)
    {
      List<string> lst = new List<string>();
      EnsureInitiated(EcoSpaceType);
      foreach (var keyvalue in GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators)
        lst.Add(keyvalue.Key);
      return lst;
    }
    /// <summary>
    /// Injects a ViewModelRTCreator into the library
    /// <para>Can be used to inject created object-structs to be used for creation of viewmodels</para>
    /// </summary>
    public static void InjectViewModelWithName(string name, ViewModelRTCreator vmc,Type EcoSpaceType)
    {
      EnsureInitiated(EcoSpaceType);
      // The timestamp is Now, so a dynamic file is reloaded over this injected creator only if the
      // file was written after the injection.
      GetViewModelDefinitionPerEcoType(EcoSpaceType).AddOrUpdate(name, ViewModelRTCreator.GetAsRuntimeName(name), vmc, DateTime.Now, DateTime.MinValue);
    }
    /// <summary>
    /// Injects xml definition for report into application dictionary
    /// </summary>
    public static void InjectReportXmlWithName(string name, XDocument xd, Type EcoSpaceType, ITypeSystemService itss)
    {
      EnsureInitiated(EcoSpaceType);
      // The report is stored serialised as a string, and a later injection under the same name
      // replaces the earlier one.
      if (GetViewModelDefinitionPerEcoType(EcoSpaceType).ReportsByNameDictionary.ContainsKey(name))
      {
        GetViewModelDefinitionPerEcoType(EcoSpaceType).ReportsByNameDictionary.Remove(name);
      }
      GetViewModelDefinitionPerEcoType(EcoSpaceType).ReportsByNameDictionary.Add(name, xd.ToString());
    }

    /// <summary>
    /// True if we are using dynamic ViewModel update from file system
    /// </summary>
    public static bool DynamicViewModels { get; protected set; }
    /// <summary>
    /// Path used for dynamic ViewModel update from file system
    /// </summary>
    public static string DynamicViewModelPath { get; protected set; }
    /// <summary>
    /// Activate dynamic ViewModels and set path
    /// </summary>
    public static void InitDynamicViewModels(string dynamicViewModelPath)
    {
      DynamicViewModelPath = dynamicViewModelPath;
      DynamicViewModels = true;
    }
    /// <summary>
    /// If the viewmodel is found and has a timestamp (a Dynamic viewmodel was read) returns a string
    /// that can be used to convert back to datetime. If a viewmodel is not found an empty string is returned
    /// </summary>
    public static string GetRefreshTimePointAsIntegerStringIfAvailable(string viewName, Type EcoSpaceType)
    {
      var vmm = GetViewModelDefinitionPerEcoType(EcoSpaceType).GetFromNameOrRuntimeName(viewName);
      if (vmm != null)
      {
        // The value is the timestamp in ticks, which converts back with new DateTime(long). An
        // entry loaded from an assembly gives the ticks of DateTime.MinValue, which is "0".
        return vmm.Timestamp.Ticks.ToString();
      }
      return "";
    }
    /// <summary>
    /// The name may be either a Name or a RuntimeName. If no file matches it directly, the stored
    /// entry's Name is used to find the file.
    /// </summary>
    private static void CheckAndUpdateDynamicViewModel(string name, Type EcoSpaceType)
    {
      if (DynamicViewModels)
      {
        var path = DynamicViewModelPath;
        // A relative path is resolved against the current directory at each call, so changing the
        // working directory changes which files are checked.
        if (!Path.IsPathRooted(path))
          path = Path.Combine(Directory.GetCurrentDirectory(), path);
        if (Path.IsPathRooted(path))
        {
          var filename = Path.Combine(path, name + ".spans");
          var exists = File.Exists(filename);
          if (!exists)
          {
            ViewModelMemory vmm = GetViewModelDefinitionPerEcoType(EcoSpaceType).GetFromNameOrRuntimeName(name);
            if (vmm != null)
            {
              filename = Path.Combine(path, vmm.Name + ".spans");
              exists = File.Exists(filename);
            }
          }
          if (exists)
          {
            bool doreload;
            var fileversion = File.GetLastWriteTime(filename);
            var vmmopt=GetViewModelDefinitionPerEcoType(EcoSpaceType).GetFromNameOrRuntimeName(name);
            if (vmmopt != null)
            {
              // Reload happens only when the file is strictly newer than the stored Timestamp.
              // Assembly-loaded entries carry MinValue, so any existing file replaces them on
              // first request.
              if (fileversion <= vmmopt.Timestamp)
                doreload = false;
              else
                doreload = true;
            }
            else
              doreload = true;// new or not old enough means nothing - read
            if (doreload)
            {
              XDocument xd = XDocument.Load(filename);
              var viewModelRTCreator = new ViewModelRTCreator(xd);
              // replace name if felt nessesary
              string newname = viewModelRTCreator.GetViewModelName();
              // make ViewModelName an identity as well
              string newruntimename = ViewModelRTCreator.GetAsRuntimeName(newname);
              
              // The entry is keyed by the name read from the file. If that name differs from the
              // requested one, the old entry stays under its old keys.
              GetViewModelDefinitionPerEcoType(EcoSpaceType).AddOrUpdate(newname, newruntimename, viewModelRTCreator, fileversion, DateTime.Now);
            }
          }
        }
      }
      else return;
    }
    /// <summary>
    /// List the ViewModel that are applicable for use (in menus for instance...) based on the UML Class
    /// (only return exact same class or superclasses?) 
    /// </summary>
    public static List<string> ViewModelsFromClass(IClass umlClass, EcoSpace EcoSpace)
    {
      Type t = null;
      if (EcoSpace!=null) t = EcoSpace.GetType();
      return ViewModelsFromClass(umlClass,t);
    }
    /// <summary>
    /// List the ViewModel that are applicable for use (in menus for instance...) based on the UML Class
    /// (only return exact same class or superclasses?) Use DefaultEcoSpace
    /// </summary>
    public static List<string> ViewModelsFromClass(IClass umlClass)
    {
      return ViewModelsFromClass(umlClass,(Type)null);
    }
    /// <summary>
    /// List the ViewModel that are applicable for use (in menus for instance...) based on the UML Class
    /// (only return exact same class or superclasses?) Use DefaultEcoSpace
    /// </summary>
    public static List<string> ViewModelsFromClass(IClass umlClass, Type EcoSpaceType)
    {
      EnsureInitiated(EcoSpaceType);
      
      List<string> lis = new List<string>();
      List<string> US = new List<string>();
      // This collects the class and all its superclasses, for example Customer, Party and Object.
      while (umlClass != null)
      {
        US.Add(umlClass.Name);
        umlClass = umlClass.SuperClass;
      }

      foreach (var keyvalue in GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators)
      {
        // A view model matches when its type name equals any name in that chain. Subclasses of the
        // given class are never included.
        if (US.IndexOf(keyvalue.Value.ViewModelRTCreator.GetViewModelTypeName()) > -1)
          lis.Add(keyvalue.Key);
      }
      lis.Sort();
      return lis;
    }
    /// <summary>
    /// Returns a list of ViewModels that are not requiring a root object to operate properly
    /// </summary>
    public static List<string> ViewModelsNotRequiresRoot(Type EcoSpaceType)
    {
      EnsureInitiated(EcoSpaceType);

      List<string> lis = new List<string>();
      foreach (var keyvalue in GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators)
      {
        if (!keyvalue.Value.ViewModelRTCreator.GetViewModelRequiresRootObject())
          lis.Add(keyvalue.Key);
      }
      lis.Sort();
      return lis;
    }
    /// <summary>
    /// Return true if a ViewModel with the Name or RuntimeName is in the list
    /// </summary>
    /// <param name="name">ViewModelName or RuntimeName</param>
    /// <returns></returns>
    public static bool HasViewModel(string name)
    {
      return HasViewModel(name,null);
    }
    /// <summary>
    /// Return true if a ViewModel with the Name or RuntimeName is in the list
    /// </summary>
    /// <param name="name">ViewModelName or RuntimeName</param>
    /// <param name="EcoSpaceType"></param>
    /// <returns></returns>
    public static bool HasViewModel(string name, Type EcoSpaceType)
    {
      EnsureInitiated(EcoSpaceType);
      var vmd = GetViewModelDefinitionPerEcoType(EcoSpaceType);
      lock (vmd)
      {
        // The Name keys are checked first, then the RuntimeName keys.
        var result = vmd.ListOfViewModelRTCreators.ContainsKey(name);
        if (!result)
          result = vmd.ListOfViewModelRTCreatorsByRuntimeName.ContainsKey(name);
        return result;
      }
    }
    /// <summary>
    /// The setup required before using Actionsruntime in default EcoSpace 
    /// </summary>
    /// <param name="EcoSpaceType"></param>
    /// <param name="esp"></param>
    /// <param name="ViewModelRTCreators"></param>
    public static void ExternalInit(Type EcoSpaceType,IEcoServiceProvider esp , Dictionary<string, ViewModelRTCreator> ViewModelRTCreators)
    {
      ExternalInit(EcoSpaceType, esp, ViewModelRTCreators, null);
    }

    /// <summary>
    /// The setup required before using Actionsruntime (set or merge?)
    /// </summary>
    /// <param name="EcoSpaceType"></param>
    /// <param name="esp"></param>
    /// <param name="ViewModelRTCreators"></param>
    /// <param name="actionsRTCreator"></param>
    public static void ExternalInit(Type EcoSpaceType, IEcoServiceProvider esp,
                                    Dictionary<string, ViewModelRTCreator> ViewModelRTCreators,
                                    ActionsRTCreator actionsRTCreator)
    {
      {
      var vmd=   GetViewModelDefinitionPerEcoType(EcoSpaceType); 
      lock (vmd)
      {
        // The entry is marked initiated before any loading, so a later Init call will not read
        // definitions from assemblies for this type.
        vmd.IsInitiated = true;
        DateTime ts = DateTime.Now;
        if (DynamicViewModels)
          ts = DateTime.MinValue;//with dynamic viewmodels we will always want to read once at least
        // Creators that appear in the new set are the same instances and stay alive. Only those
        // dropped from the set are freed below.
        HashSet<ViewModelRTCreator> listoldvms = new HashSet<ViewModelRTCreator>();
        foreach (var vmm in vmd.ListOfViewModelRTCreators.Values)
          listoldvms.Add(vmm.ViewModelRTCreator);
        vmd.ListOfViewModelRTCreators.Clear();
        vmd.ListOfViewModelRTCreatorsByRuntimeName.Clear();
        foreach (var keyvalue in ViewModelRTCreators)
        {
          vmd.AddOrUpdate(keyvalue.Key, ViewModelRTCreator.GetAsRuntimeName(keyvalue.Key),
                                        keyvalue.Value, ts, DateTime.MinValue);
          if (listoldvms.Contains(keyvalue.Value))
            listoldvms.Remove(keyvalue.Value);
        }
        //clean out what is unused and supposedly not wanted anymore 
        foreach (var viewModelRTCreator in listoldvms)
        {
          viewModelRTCreator.CleanForFree();
        }
        vmd.ActionsRuntime =null;
        if (actionsRTCreator != null)
        {
          if (vmd.ActionsRuntime != null)
          {
            vmd.ActionsRuntime.CleanForFree();
          }
          // The actions come from the given creator if there is one. Otherwise the entry gets an
          // empty ActionsRuntime.
          vmd.ActionsRuntime = actionsRTCreator.Iterate();
        }
        else
          vmd.ActionsRuntime = new ActionsRuntime();
      }
      }
    }

    /// <summary>
    /// Force reinit of viewmodel collection in case they are not initiated properly
    /// </summary>
    public static void ForceReInit(Type EcoSpaceType, IEcoServiceProvider esp)
    {
      GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated = false;
      Init(EcoSpaceType, esp);
    }
    /// <summary>
    /// Init the viewmodel definitions in-memory-pool
    /// </summary>
    public static void Init(EcoSpace es)
    {
      Type t = null;
      if (es!=null) t = es.GetType();
      Init(t,es);
    }

    /// <summary>
    /// Default init without EcoSpace or with null ecospace
    /// </summary>
    public static void Init(IEcoServiceProvider esp)
    {
      Init(null,esp);
    }
    /// <summary>
    /// Gets if viewdefinitions is initiated for EcoSpaceType
    /// </summary>
    public static bool IsInitiated(Type ecoSpaceType)
    {
      var vmd = GetViewModelDefinitionPerEcoType(ecoSpaceType);
      lock (vmd)
      {
        return vmd.IsInitiated;
      }
    }
    /// <summary>
    /// True if ViewModelReferenceTypeSupport is installed
    /// </summary>
    public static bool IsInitiatedForESP(IEcoServiceProvider esp)
    {
      return ViewModelReferenceTypeSupport.IsInstalled(esp);
    }
    /// <summary>
    /// Init the viewmodel definitions in-memory-pool
    /// </summary>
    public static void Init(System.Type EcoSpaceType,IEcoServiceProvider esp)
    {
      // The value of i records the last step reached and is added to the wrapped exception message
      // to show which install failed.
      int i = 0;
      try
      {
        // With a null provider nothing is installed or loaded, and the type stays uninitiated.
        if (esp != null)
        {
          i = 10;
          ViewModelAidedObjectDeepClone.InstallAsEALMethod(esp);
          i = 20;
          ViewModelReferenceTypeSupport.InstallAsEALMethod(esp);
          NorviRen.Translation.NorviRenUITranslationImpl.Install(esp);
          i = 30;
          ViewModelOpenDocumentReports.InstallAsEALMethod(esp);
          i = 40;
          Eco.Actions.Runtime.GlobalActionAndAccessGroupRuntimeService.InstallAsEcoService(esp);
          // The helper services are installed on every call, but definitions are read from
          // assemblies only once per type.
          if (!IsInitiated(EcoSpaceType))
          {
            i = 50;
            var modelAssemblies = GetModelContainingAssemblies(esp);
            i = 60;
            InitViewModelsForEcoSpaceTypeByReadingViewModelsFromAssemblies(EcoSpaceType, modelAssemblies);
          }
        }
      }
      catch (Exception e)
      {
        throw new Exception("Extra debug errorInfo Init(Type EcoSpaceType, IEcoServiceProvider esp) " + i, e);
      }
    }

    /// <summary>
    /// Fills viewDefinitions list with definitions gathered from assemblies
    /// </summary>
    public static void InitViewModelsForEcoSpaceTypeByReadingViewModelsFromAssemblies(System.Type EcoSpaceType,
                                                                                      IEnumerable<Assembly> list)
    {
      var vmd=GetViewModelDefinitionPerEcoType(EcoSpaceType);
      lock (vmd)
      {
        // Once initiated, the entry is never reloaded from assemblies. ForceReInit or ExternalInit
        // is needed to change it.
        if (vmd.IsInitiated)
          return;
        vmd.ListOfViewModelRTCreators.Clear();
      vmd.ListOfViewModelRTCreatorsByRuntimeName.Clear();
      
      foreach (Assembly ass in list)
      {
        string[] names = ass.GetManifestResourceNames();
        foreach (string mrname in names)
        {
          // Resource suffixes are matched case-insensitively via ToLower, so ".SPANS" counts too.
          bool viewmodel = mrname.ToLower().EndsWith(".spans");
          bool actionsmatch = mrname.ToLower().EndsWith(".actions");
          bool reportmatch = mrname.ToLower().EndsWith(".report");
          if (viewmodel || actionsmatch || reportmatch)
          {
            var strm = new StreamReader(ass.GetManifestResourceStream(mrname));
            XDocument xd = XDocument.Load(strm);
            if (viewmodel)
            {
              var viewModelRTCreator = new ViewModelRTCreator(xd);
              string name = viewModelRTCreator.GetViewModelName();
              // A view model without a name is skipped.
              if (name != "")
              {
                // The first definition wins across all assemblies and resources. A later duplicate
                // under the same Name or RuntimeName is only traced.
                if (!vmd.ContainsAsNameOrRuntimeName(name))
                {
                    // make ViewModelName an identity as well
                    string runtimename = ViewModelRTCreator.GetAsRuntimeName(name);
                    vmd.AddOrUpdate(name, runtimename, viewModelRTCreator, DateTime.MinValue, DateTime.MinValue);
                }
                else
                {
                  Trace.WriteLine("Duplicate ViewModelName (only first used)" + name);
                }
              }
            }
            else if (actionsmatch)
            {
              ActionsRTCreator actionsRTCreator = new ActionsRTCreator(xd);
              // Every actions resource merges into one ActionsRuntime per type, in assembly and
              // resource order.
              if (vmd.ActionsRuntime == null)
                  vmd.ActionsRuntime = actionsRTCreator.Iterate();
              else
                  vmd.ActionsRuntime.Merge(actionsRTCreator.Iterate());
            }
            else if(reportmatch)
            {
              //store and wait for request - these are transient and does not require above info...
              if (xd.Root != null && xd.Root.Name == "Report" && xd.Root.Attribute("Name") != null)
              {
                vmd.AddOrReplaceReportDefinition(xd.Root.Attribute("Name").Value, xd.ToString());
              }
            }
          }
        }
      }
      vmd.IsInitiated = true;
      }
    }

    /// <summary>
    /// Gets a list with all assemblies that makes up the model
    /// </summary>
    public static List<Assembly> GetModelContainingAssemblies(IEcoServiceProvider esp)
    {
      List<Assembly> assList = new List<Assembly>();
      int i = 0;
      foreach (Eco.UmlRt.IPackage package in esp.GetEcoService<ITypeSystemService>().TypeSystem.AllPackages)
      {
        i++;
        // The assembly is taken from the first class's object type, so a package with no classes
        // adds nothing.
        if (package.Classes.Count > 0 && package.Classes[0].ObjectType != null)
        {
          Assembly ass = Assembly.GetAssembly(package.Classes[0].ObjectType);
          // Each assembly appears once even if it holds several packages.
          if (assList.IndexOf(ass) == -1)
            assList.Add(ass);
        }
      }

      // The value of i counts packages, not assemblies. This only throws when the type system has
      // no packages at all.
      if (i == 0)
        throw new Exception("No packages found in EcoSpace\r\n" +
                            "Select Packages in EcoSpace Designer or/and\r\n" +
                            "add a member field to hhe EcoSpace class defined as this:\r\n" +
                            "protected PackageType IncludeEcoPackage_NAMESPACE_PackageType");
      return assList;
    }
    /// <summary>
    /// Loads actions from xml into current default actions overwriting without regard
    /// to existing ones - used to simplify for transfer from multimodel-windows client to iPhone environment
    /// </summary>
    public static void ExternalLoadOfActions(string actioncontentxml)
    {
      ExternalLoadOfActions(null, actioncontentxml);
    }
    /// <summary>
    /// Loads actions from xml into current actions for given EcoSpaceType overwriting without regard
    /// to existing ones - used to simplify for transfer from multimodel-windows client to iPhone environment
    /// </summary>
    public static void ExternalLoadOfActions(Type EcoSpaceType,string actioncontentxml)
    {
      ActionsRTCreator actionsRT=ActionsRTCreator.LoadFromXmlString(actioncontentxml);
      // This replaces the entry's actions outright without merging, and does not mark the entry
      // initiated.
      GetViewModelDefinitionPerEcoType(EcoSpaceType).ActionsRuntime = actionsRT.Iterate();
      actionsRT.CleanForFree();
      ViewModelReferenceTypeSupport.ResetStyleInModelToAllowForInjectedRefresh();
    }

    /// <summary>
    /// Used by ViewEditors in VS. Tries to transform the viewmodel into a RT-Creator (only needs a client ESP and enough for ViewRTCreator implementation to work == parse metadata?)
    /// </summary>
    public static ViewModelRTCreator ViewModelInDesignTime(string ViewModelName, string EcoSpaceTypeName, ISite site)
    {
      var eco = TypeSupport.ResolveType(EcoSpaceTypeName, site, typeof(EcoSpaceBase));
      if (eco == null)
        return null;
      return ViewModelInDesignTime(ViewModelName, eco);
    }

    /// <summary>
    /// Used by ViewEditors in VS. Tries to transform the viewmodel into a RT-Creator for the given EcoSpaceType (only needs a client ESP and enough for ViewRTCreator implementation to work == parse metadata?)
    /// </summary>
    public static ViewModelRTCreator ViewModelInDesignTime(string ViewModelName, Type EcoSpaceType)
    {
      try
      {
        if (EcoSpaceType == null)
          return null;
        MethodInfo mi = EcoSpaceType.GetMethod("GetTypeSystemService", BindingFlags.Public | BindingFlags.Static);
        if (mi == null)
          throw new EcoException(HandlesStringRes.sGetTypeSystemServiceMissing(EcoSpaceType.ToString()));
        ITypeSystemService tss = mi.Invoke(null, null) as ITypeSystemService;
        if (tss == null)
          throw new EcoException(HandlesStringRes.sNotATypeSystemProvider(EcoSpaceType.ToString()));

        // Init loads the definitions only if this type is not initiated yet. The finally block
        // below always resets the flag, so each design-time call rereads the assemblies.
        Init(EcoSpaceType, tss.StaticEcoServices);
        return ViewModelFromName(ViewModelName,EcoSpaceType); //will only gather via matching EcoSpace spec if any
      }
        finally
        {
          //make sure models are empty to make FREE models always work directly
          GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated = false;
        }
      }

    /// <summary>
    /// Installs the Func used to create an IDispatcherTimerImplementor
    /// </summary>
    public static void InstallCreateIDispatcherTimerImplementor(Func<IDispatcherTimerImplementor> createIDispatcherTimerImplementor)
    {
      _createIDispatcherTimerImplementor = createIDispatcherTimerImplementor;
    }

    /// <summary>
    /// Returns an implementor for having a Dispatchertimer
    /// </summary>
    public static IDispatcherTimerImplementor CreateIDispatcherTimerImplementor()
    {
      // There is no default implementor. Calling this before the install step throws.
      if(_createIDispatcherTimerImplementor==null)
        throw new Exception("must use InstallCreateIDispatcherTimerImplementor");
      return _createIDispatcherTimerImplementor();
    }
  }
}
