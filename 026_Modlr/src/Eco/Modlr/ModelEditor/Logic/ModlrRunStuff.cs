using Eco.ViewModel.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.ModelLayer;
using System.IO;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using System.Reflection;
using Eco.Subscription;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Logic
{
    public static class ModlrRunStuff
    {
        private static List<string> _lockerToEnsureWeOnlyInitOnce = new List<string>();

        /// <summary>
        /// The model checks of a prototype run: 001's ModelValidator and OclValidator join the
        /// validator plugins once (nothing else registers them).
        /// </summary>
        static ModlrRunStuff()
        {
            var plugins = Eco.ModelValidation.ValidatorPluginsValidator.ValidatorPlugins;
            if (!plugins.Exists(v => v is Eco.ModelValidation.ModelValidator))
                plugins.Add(new Eco.ModelValidation.ModelValidator());
            if (!plugins.Exists(v => v is Eco.ModelValidation.OclValidator))
                plugins.Add(new Eco.ModelValidation.OclValidator());
        }

        private static EcoModelLayerSpace _emsWeHaveSpanDictsFor;
        private static Dictionary<string, ViewModelRTCreator> _emsCachedSpanDict;
        private static Eco.Actions.Runtime.ActionsRTCreator _emsCachedActionRTCreator;
        private static DateTime _emsWeHaveSpanDictsFor_TouchedTime;
        public static StringBuilder PrototypeRunLastLog { get; private set; }

        /// <summary>
        /// This we can run a model file through the mapper and get the eco type system back. Works aslong
        ///  as this project is not using the SuperPersistentProvider. Had to copy in a lot of hard to reuse
        /// methods from that project due to this.
        /// </summary>
        public static RunningModel.RunningModelEcoSpace PrototypeRunGetNewRunningModelEcoSpace(EcoModelLayerSpace ems, string pathForTempAssembly, bool autoForms,
            bool codeDressIfAvailable = true)
        {
            bool hasErrors = false;
            var rs = new StringBuilder();
            // The log collected during the run is kept in PrototypeRunLastLog, even when the run
            // has no errors.
            var returnvalue = PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(ems, pathForTempAssembly, rs, ref hasErrors, autoForms,
                codeDressIfAvailable);
            PrototypeRunLastLog = rs;
            if (hasErrors)
            {
                global::Modlr.Logic.NoUI.UISeparator.MessageBoxShowError(
                    rs.ToString(),
                    "Model validation errors");
            }
            return returnvalue;
        }


        public static void PrototypeRunGetViewModelAssets(EcoModelLayerSpace ems, Services.ITypeSystemService tss, out Dictionary<string, ViewModelRTCreator> spandict, out Eco.Actions.Runtime.ActionsRTCreator actionsrtcreator)
        {
            // The lock serialises rebuilds, so concurrent callers never build the assets twice or
            // swap the cache halfway through.
            lock (_lockerToEnsureWeOnlyInitOnce)
            {
                // The cache hits only for the same space instance with an unchanged TouchedTime.
                // Any edit to the model rebuilds both the span dictionary and the actions creator.
                if (_emsWeHaveSpanDictsFor == ems && _emsWeHaveSpanDictsFor_TouchedTime==ems.TouchedTime)
                {
                    spandict = _emsCachedSpanDict;
                    actionsrtcreator = _emsCachedActionRTCreator;
                }
                else
                {
                    spandict = new Dictionary<string, ViewModelRTCreator>();

                    IList<Span> spans = ems.Ocl.Evaluate("Span.allinstances").GetAsIList<Span>();
                    foreach (Span span in spans)
                    {
                        // When span names are duplicated, the first span found wins.
                        if (!spandict.ContainsKey(span.Name))
                        {
                            string temp = "";
                            spandict.Add(span.Name, SpanToViewModelRTCreator(span, ref temp));
                        }
                    }
                    IList<AbstractAction> actions = ems.Ocl.Evaluate("AbstractAction.allinstances").GetAsIList<AbstractAction>();
                    IList<MenuGroup> menugroup = ems.Ocl.Evaluate("MenuGroup.allinstances").GetAsIList<MenuGroup>();
                    IList<Symbol> symbols = ems.Ocl.Evaluate("Symbol.allinstances").GetAsIList<Symbol>();
                    IList<AccessGroup> accessgroups = ems.Ocl.Evaluate("AccessGroup.allinstances").GetAsIList<AccessGroup>();
                    IList<StylesInModel> stylesinmodel = ems.Ocl.Evaluate("StylesInModel.allinstances").GetAsIList<StylesInModel>();
                    actionsrtcreator = GetActionsRTCreator(actions, menugroup, symbols, accessgroups, stylesinmodel, tss);

                    // The old cached assets are cleared only after the new ones have been built.
                    // Callers that still hold a reference to the old dictionary will see it
                    // emptied.
                    if (_emsCachedSpanDict != null)
                        _emsCachedSpanDict.Clear();
                    if (_emsCachedActionRTCreator != null)
                        _emsCachedActionRTCreator.CleanForFree();

                    _emsCachedSpanDict= spandict;
                    _emsCachedActionRTCreator = actionsrtcreator;
                    _emsWeHaveSpanDictsFor = ems;
                    _emsWeHaveSpanDictsFor_TouchedTime = ems.TouchedTime;
                }
            }
        }

        /// <summary>
        /// In case a CodeDress component like the NorviRenEmptyFormComponent is found, the shortname (lowercase) of the assembly is mapped to the implementing class here.
        /// Code trying to resolve those components at runtime should use the IModelRTAccess to finds this dictionary.
        /// </summary>
        private static Dictionary<string, Type> _UIComponentFactories = new Dictionary<string, Type>();
        public static Dictionary<string, Type> UIComponentFactories { get { return _UIComponentFactories; } }
        public static Dictionary<string, Assembly> CodeDressLoadedAssemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// This is a setting that enables the editor to over ride the UI to look as if one of the apps was running.
        /// it can cause trouble for code wanting to know if it is running as a prototype or inside the editor.... So be careful with this one!
        /// </summary>
        public static string CodeDressOverridePath { get; set; }
        public static string AssetsTK_UsedFromFolder { get; set; }
        public static string AssetsTK_UsedToFolder { get; set; }
        public static string[] Ext_ComponentsRazor { get; private set; }

        private static List<Tuple<System.Reflection.AssemblyName, string>>
            _SecondChanceListWithFilesWeFilteredAway = new List<Tuple<System.Reflection.AssemblyName, string>>();


        /// <summary>
        /// This we can run a model file through the mapper and get the eco type system back. Works aslong
        ///  as this project is not using the SuperPersistentProvider. Had to copy in a lot of hard to reuse
        /// methods from that project due to this.
        /// </summary>
        public static IEcoTypeSystem PrototypeRunGetNewEcoTypeSystem(EcoModelLayerSpace ems, string pathForTempAssembly, 
            StringBuilder logging, ref bool hasErrors, out Services.ITypeSystemService tss,
            out CodeDressingEnum codeDressing, out DateTime latestCodeChangeTime,
            bool codeDressIfAvailable = true,
    string[] codeDressAssemblies = null
            )
        {
            // The out values are given their defaults first, so every early return leaves them
            // defined.
            latestCodeChangeTime = DateTime.MinValue;
            codeDressing = CodeDressingEnum.NoCodeDressing;
            tss = null;
            var etsx = ModelToTypeSystem(ems, pathForTempAssembly, out tss);
            // Model runtime access is published before validation, so validator plugins can reach
            // the static services.
            PluginInfrastructure.ModelRTAccess(null, tss.StaticEcoServices);

            if (!etsx.IsRunnable)
            {
                hasErrors = true;
                logging.AppendLine(etsx.NonRunnableReason);
                return etsx;
            }
            Eco.ModelValidation.ValidatorPluginsValidator validator = new Eco.ModelValidation.ValidatorPluginsValidator(tss.StaticEcoServices, null);
            validator.Validate();
            foreach (Handles.Design.ValidationIncident incident in validator.Report.Incidents)
            {
                // Only Error incidents fail the run. Every incident, including warnings, is still
                // logged.
                if(incident.Severity== Handles.Design.Severity.Error)
                    hasErrors = true;
                logging.AppendLine(incident.Message);
            }

            if (hasErrors)
            {
                return etsx;
            }

            //Hmmm, should be codedressed BEFORE the installRobo,
            // which is BEFORE collections of ecoObjects are created from the stuff in the database,
            // which is done by the modelloader... in the core..
            // Ok so lets do it like this:
            // make an extension hook to the file reading, perhaps lock it so that refresh does not require dll locking.
          if(codeDressIfAvailable)  ConsiderDressingETSWithCodeGenClasses(etsx, pathForTempAssembly, logging, out codeDressing, out latestCodeChangeTime,codeDressAssemblies);
            return etsx;


        }

        /// <summary>
        /// This returns null for files that are not .NET assemblies. Other exceptions are passed on
        /// to the caller.
        /// </summary>
        private static string SafeGetAssemblyName(string assemblyPath)
        {
            try
            {
                return AssemblyName.GetAssemblyName(assemblyPath).Name;
            }
            catch (BadImageFormatException)
            {

            }
            return null;
        }
        private static void ConsiderDressingETSWithCodeGenClasses(IEcoTypeSystem ets, string pathForTempAssembly, StringBuilder logging, out CodeDressingEnum codeDressing, out DateTime latestCodeChangeTime,
            string[] codeDressAssemblies = null)
        {
            latestCodeChangeTime = DateTime.MinValue;
            codeDressing = CodeDressingEnum.NoCodeDressing;
            if (Directory.Exists(pathForTempAssembly))
            {
                string pathModelCodeAssemblies = "";
                // The candidate folders are tried in order and the first one that exists wins: the
                // path itself if it ends in ModelCodeAssemblies; then bin/debug under the path;
                // then bin/debug beside it; then the path if it contains ModelCodeAssemblies; then
                // a ModelCodeAssemblies subfolder; then the path if it equals
                // CodeDressOverridePath; then the AssetsTK folder; and finally the editor's
                // current AssetsTK path.
                if (Directory.Exists(pathForTempAssembly) && pathForTempAssembly.ToLower().EndsWith("ModelCodeAssemblies".ToLower()))
                {
                    pathModelCodeAssemblies = pathForTempAssembly;
                }
                else
                    if (Directory.Exists(pathForTempAssembly + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "debug"))
                {
                    pathModelCodeAssemblies = pathForTempAssembly + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "debug";
                }
                else
                    if (Directory.Exists(pathForTempAssembly + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "debug"))
                {
                    pathModelCodeAssemblies = pathForTempAssembly + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "debug";
                }
                else if (Directory.Exists(pathForTempAssembly) && pathForTempAssembly.ToLower().Contains("ModelCodeAssemblies".ToLower()))
                {
                    pathModelCodeAssemblies = pathForTempAssembly;
                }
                else
                    if (Directory.Exists(pathForTempAssembly + Path.DirectorySeparatorChar + "ModelCodeAssemblies"))
                {
                    pathModelCodeAssemblies = pathForTempAssembly + Path.DirectorySeparatorChar + "ModelCodeAssemblies";
                }
                else
                    //LetMe make me loadable also when running on azure
                    if (Directory.Exists(pathForTempAssembly) && pathForTempAssembly==CodeDressOverridePath )
                {
                    pathModelCodeAssemblies = pathForTempAssembly;
                }
                else
                if (Directory.Exists(AssetsTK_UsedFromFolder + Path.DirectorySeparatorChar + "ModelCodeAssemblies"))
                {
                    pathModelCodeAssemblies = AssetsTK_UsedFromFolder + Path.DirectorySeparatorChar + "ModelCodeAssemblies";
                }
                else
                // And when running inside the editor:v
                {
                    pathModelCodeAssemblies = global::Modlr.Logic.ModlrFileHandler.GetCurrentAssetsTKPath(true)
                        + Path.DirectorySeparatorChar + "ModelCodeAssemblies";
                }

                logging.AppendLine("CodeDress from " + pathModelCodeAssemblies);

                if (Directory.Exists(pathModelCodeAssemblies))
                {
                    // Razor plugins are looked for in an EXT_ComponentsRazor folder that sits
                    // beside the ModelCodeAssemblies folder. If that folder is missing, the list
                    // is left empty rather than null, so the Concat below is always safe to run.
                    string pathPluginsFolder = pathModelCodeAssemblies + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + "EXT_ComponentsRazor";
                    if (Directory.Exists(pathPluginsFolder))
                        Ext_ComponentsRazor = Directory.GetFiles(pathPluginsFolder, "*.dll", SearchOption.AllDirectories);
                    else Ext_ComponentsRazor = new string[] { };

                    PluginInfrastructure.EnsureCurrentDomain_AssemblyResolve(pathModelCodeAssemblies);
                    PluginInfrastructure.AssemblyResolvingLog = logging;
                    try
                    {
                        string[] dllFileNames = Directory.GetFiles(pathModelCodeAssemblies, "*.dll", SearchOption.AllDirectories);
                        Dictionary<string, Type> nameTypeDict = new Dictionary<string, Type>();
                        var ecoObjectAssemblyPath = typeof(Eco.ObjectRepresentation.IEcoObject).Assembly.EscapedCodeBase;

                        // Razor component dlls are added to the candidate files, so they can be
                        // loaded and can register UI component factories too.
                        var resolveFileNames = dllFileNames.Concat(Ext_ComponentsRazor).ToArray();
                        CodeDressLoadedAssemblies.Clear();
                        // When a CodeDressAssemblies list is given, only files whose assembly
                        // simple name is in that list are considered. Files that are not valid
                        // assemblies yield a null name and so drop out.
                        if(codeDressAssemblies?.Length >0)
                        {
                            logging.AppendLine("CodeDressAssemblies = " + string.Join(",", codeDressAssemblies));
                            // SafeGetAssemblyName returns null for files that are not .NET
                            // assemblies. Such a name never matches an entry in the list.
                            resolveFileNames = resolveFileNames.Where(x => codeDressAssemblies.Contains(SafeGetAssemblyName(x))).ToArray();
                        }else if (resolveFileNames.Length > 5)
                                 {
                            logging.AppendLine("You can use the setting CodeDressAssemblies = <comma-separatad list of assembly names to load> to avoid excessive assembly loading. Dependant assemblies will to loaded based of dependancy.");
                        }
                        _SecondChanceListWithFilesWeFilteredAway.Clear();
                        List<Tuple< System.Reflection.AssemblyName, string>> _SecondChanceList=new List<Tuple< AssemblyName, string>>();

                        // Removing the handler before adding it keeps exactly one subscription,
                        // however many times code dressing runs in this process.
                        AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve_ExtraChanceToLoad;
                        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve_ExtraChanceToLoad;
                        foreach (var assemblyFileName in resolveFileNames)//better fist evaluate the file name list and filter/sort 
                        {
                            try
                            {
                                AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyFileName);
                                // Framework-named assemblies go into a second-chance list rather
                                // than being loaded now.
                                // CurrentDomain_AssemblyResolve_ExtraChanceToLoad loads them only
                                // when a dressed assembly actually requests that exact full name.
                                if(assemblyName.Name.StartsWith("Microsoft.")|| assemblyName.Name.StartsWith("System."))
                                {
                                    _SecondChanceList.Add(new Tuple<AssemblyName, string>(assemblyName, assemblyFileName));//add name to this list and remove it from dictionary as we load it
                                }
                                // Assemblies carrying this public key token, reference-only
                                // assemblies under a "ref" folder, and Microsoft.* or System.*
                                // assemblies are not loaded up front. The Microsoft and System
                                // ones were already parked in the second-chance list above, so
                                // they load only if something asks for them.
                                if (!assemblyName.FullName.Contains("PublicKeyToken=46a833be9e90de8c")
                                    && !assemblyFileName.Contains(Path.DirectorySeparatorChar + "ref" + Path.DirectorySeparatorChar)
                                    && !assemblyName.Name.StartsWith("Microsoft.")
                                    && !assemblyName.Name.StartsWith("System.")
                                    )
                                {
                                    ActualLoadOfCodeDressAssmblyName(logging, ref latestCodeChangeTime, assemblyFileName, assemblyName);
                                }
                            }
                            catch (Exception ex2)
                            {
                                logging.AppendLine("CodeDress issue with load of " + assemblyFileName + " " + ex2.Message);

                                if (ex2 is ReflectionTypeLoadException)
                                {
                                    var typeLoadException = ex2 as ReflectionTypeLoadException;
                                    var loaderExceptions = typeLoadException.LoaderExceptions;
                                    foreach (var exceptionSub in loaderExceptions)
                                        logging.AppendLine("CodeDress issue with " + assemblyFileName + " loaderExceptions:" + exceptionSub.Message);
                                }
                            }
                        }
                        
                        foreach (var assembly in CodeDressLoadedAssemblies.Values)
                        {
                            //iterate all types in all loaded assemblies from our folder, check if they are compatible with ecoobject and add to dict if they are.
                            try
                            {
                                foreach (var aType in assembly.GetTypes())
                                {
                                    // Interfaces are matched by simple name, not by Type identity.
                                    // This means types built against a separately loaded copy of
                                    // the framework assembly are still recognised.
                                    if (aType.GetInterface("IEcoObject") != null)
                                    {
                                        var newBaseTypeAssemblyString = aType.GetInterface("IEcoObject").Assembly.EscapedCodeBase;
                                        if (ecoObjectAssemblyPath != newBaseTypeAssemblyString)
                                        {
                                            //serious issue on many sites
                                        }
                                        // When two types share a simple name, the first one found
                                        // wins. Matching to UML classes is by simple name only, so
                                        // namespaces are ignored.
                                        if (!nameTypeDict.ContainsKey(aType.Name))
                                            nameTypeDict.Add(aType.Name, aType);
                                    }
                                    else if (aType.GetInterface("IUIComponentFactory") != null)
                                    {
                                        // One factory is kept per assembly, keyed by the lowercase
                                        // short assembly name. Later factory types in the same
                                        // assembly are ignored. The dictionary is never cleared
                                        // here, so entries from earlier runs remain.
                                        if (!_UIComponentFactories.ContainsKey(assembly.GetName().Name.ToLower()))
                                            _UIComponentFactories.Add(assembly.GetName().Name.ToLower(), aType);
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                                logging.AppendLine("CodeDress issue with Checking types in " + assembly.GetName().Name + " " + ex2.Message);

                                if (ex2 is ReflectionTypeLoadException)
                                {
                                    var typeLoadException = ex2 as ReflectionTypeLoadException;
                                    var loaderExceptions = typeLoadException.LoaderExceptions;
                                    foreach (var exceptionSub in loaderExceptions)
                                        logging.AppendLine("CodeDress issue with Checking types in " + assembly.GetName().Name + " loaderExceptions:" + exceptionSub.Message);
                                }
                            }
                        }

                        //for each type we found, relate it to similar uml class name
                        Dictionary<UmlClass, Type> cddict = new Dictionary<UmlClass, Type>();//usa reference compare
                        foreach (var kv in nameTypeDict)
                        {
                            // Types whose name has no UML class in the model are skipped silently.
                            UmlClass umlClass = ets.GetClassifierByName(kv.Key) as UmlClass;
                            if (umlClass != null)
                            {
                                //should find only one
                                cddict.Add(umlClass, kv.Value);
                            }
                        }

                        //now ovverride uml class definitions with our generated types and also locate the indexes of the relevant calls once
                        logging.Append("CodeDress injecting Codegen classes onto Uml classes: ");
                        foreach (UmlClass umlClass in ets.AllClasses)
                        {
                            Type theType;

                            // Only classes that exist in this type system are dressed. The
                            // dictionary is keyed by UmlClass reference, not by name.
                            if (cddict.TryGetValue(umlClass, out theType) )
                            {
                                logging.Append(umlClass.Name);
                                logging.Append(" ");
                                InjectCodegenClassOntoUmlClass(ets, umlClass, theType,ref codeDressing);
                            }
                        }
                        logging.AppendLine();

                        //here also add the overridden generatedclasses to ettypeindex, easy:

                        (ets as Eco.UmlRt.Impl.EcoTypeSystem).AddCodeGenClassTypesToTypeIndex();
                        // The second-chance list is published only after the load loop finishes.
                        // During the loop the resolve handler still sees the list from this run's
                        // Clear() above, which is empty.
                        _SecondChanceListWithFilesWeFilteredAway = _SecondChanceList;
                    }
                    finally
                    {
                        // The resolve log is detached in finally, so that later resolves do not
                        // write into this run's StringBuilder.
                        PluginInfrastructure.AssemblyResolvingLog = null;
                    }
                }
            }
            logging.AppendLine("CodeDress finished.");

        }

        private static Assembly ActualLoadOfCodeDressAssmblyName(StringBuilder logging, ref DateTime latestCodeChangeTime, string assemblyFileName, System.Reflection.AssemblyName assName)
        {
            // latestCodeChangeTime ends up as the newest write time of any loaded assembly. For
            // example, files written at 10:00 and 10:05 give 10:05. The value travels on to
            // RunningModelEcoSpace.CodeDressingLatestCodeChangeTime.
            var fileLastChangeTime = File.GetLastWriteTime(assemblyFileName);
            if (fileLastChangeTime > latestCodeChangeTime) latestCodeChangeTime = fileLastChangeTime;
            Assembly thisOne;
            logging.AppendLine("CodeDress loading " + assemblyFileName);
            byte[] rawAssembly = File.ReadAllBytes(assemblyFileName);
            // The assembly is loaded from a byte array rather than from its path, so the file on
            // disk is not held open. This lets the folder be rebuilt between runs.
            thisOne = Assembly.Load(rawAssembly);
            // If a name is seen twice, the first loaded assembly stays in the dictionary. The
            // second one is still loaded into the domain, but it is not used for type matching.
            if (CodeDressLoadedAssemblies.ContainsKey(assName.Name))
                logging.AppendLine("Seen " + assName.Name + " twice!!!");
            else
                CodeDressLoadedAssemblies.Add(assName.Name, thisOne);

            return thisOne;
        }

        /// <summary>
        /// This handler is called for any assembly the domain fails to resolve. It returns null
        /// when the name is not in the parked list, so other resolvers still get their turn. Its
        /// log and change time are local and are thrown away.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve_ExtraChanceToLoad(object sender, ResolveEventArgs args)
        {
            StringBuilder logging = new StringBuilder();
            DateTime latestCodeChangeTime = DateTime.MinValue;
            foreach (var kv in _SecondChanceListWithFilesWeFilteredAway)
            {
      
                // The match is on the full name, including version, culture and key, so a request
                // for another version of a parked assembly is not satisfied here.
                if (kv.Item1.FullName == args.Name)
                {
                    //try to load
                    var loadedOne=ActualLoadOfCodeDressAssmblyName(logging, ref latestCodeChangeTime, kv.Item2, kv.Item1);
                    return loadedOne;

                }
            }
            return null;
        }

        private static void InjectCodegenClassOntoUmlClass(IEcoTypeSystem ets, UmlClass iumlclass, Type theType, ref CodeDressingEnum codeDressing)
        {
            // ObjectType is set before the list type info is recreated, because the list info is
            // derived from the object type.
            iumlclass.ObjectType = theType;
            iumlclass.ReCreateListTypeInfo(ets);

            //Avoid hierarchy get props,... it is all included via classAstypeARG
            PropertyInfo[] propertyInfos = theType.GetProperties(
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo[] methodInfos = theType.GetMethods(
                BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

            //get attribute UmlElement from these sets, use the Index and the Id election to change iumlClass
            foreach (PropertyInfo pi in propertyInfos)
            {
                //The name and type of the classprop must be the same as in the Uml Model, or some other break in would cause invalid semantics
                string id;
                int index;
                //We need to match up attq since atts are OBSOLETE since Eco4
                bool isUmlElement = GetUmlElementAttributeIndexAndIdMatchOnNameNotTypeDueToPotentialVersionDiff(pi, out index, out id);
                if (isUmlElement)
                {
                    IFeature iok = FindFeaturefromid(iumlclass, id);
                    if (iok is Eco.UmlRt.Impl.StructuralFeature)
                    {
                        (iok as Eco.UmlRt.Impl.StructuralFeature).PropertyInfo = pi;
                        (iok as Eco.UmlRt.Impl.StructuralFeature).LoopbackIndex = index;
                        // Once a mismatch has been recorded it is never downgraded back to
                        // CodeDressedVariable during this run.
                        if (codeDressing != CodeDressingEnum.CodeFoundButOutOfSync)
                            codeDressing = CodeDressingEnum.CodeFoundAndDressed;
                    }
                    else
                    {
                        //mistmatch between types, compiled in assembly says this feature is strucural while the model does not have it
                        codeDressing = CodeDressingEnum.CodeFoundButOutOfSync;
                    }
                }
                //else, well do nothing...
            }
            foreach (MethodInfo pi in methodInfos)
            {
                string id;
                int index;
                //We need to match up attq since atts are OBSOLETE since Eco4
                bool isUmlElement = GetUmlElementAttributeIndexAndIdMatchOnNameNotTypeDueToPotentialVersionDiff(pi, out index, out id);
                if (isUmlElement)
                {
                    IFeature iok = FindFeaturefromid(iumlclass, id);
                    if (iok is Eco.UmlRt.Impl.Method)
                    {
                        (iok as Eco.UmlRt.Impl.Method).MethodInfo = pi;
                        if (codeDressing != CodeDressingEnum.CodeFoundButOutOfSync)
                            codeDressing = CodeDressingEnum.CodeFoundAndDressed;
                    }
                }
                //else, well do nothing...
            }

            //First the above override onto an already existing uml class, then InitializeLoopBackIndexLookup for this class, this is the default cleanup
            //we are now about to cause because of potential index changes
            try
            {
                // The loopback index lookup must be rebuilt after the PropertyInfo and
                // LoopbackIndex overrides above, because those overrides may change the indexes.
                // If the rebuild throws, the class is marked as mismatched instead of the error
                // being propagated.
                iumlclass.InitializeLoopBackIndexLookup();//now presence or absense of an attribute - or rather an fix oe error to get the right error - will not panic us
            }
            catch
            {
                codeDressing = CodeDressingEnum.CodeFoundButOutOfSync;
                //someone except that it is ok for renamed query etc causes this problem.
            }
        }

        /// <summary>
        /// This returns true if a UmlElementAttribute has any named argument. If the attribute is
        /// missing, association ends are recognised instead from a two-argument
        /// UmlMetaAttributeAttribute whose first argument is "AssociationEndOuter" or
        /// "AssociationEndInner". In that case the id is the member name and the index is the
        /// second argument.
        /// </summary>
        private static bool GetUmlElementAttributeIndexAndIdMatchOnNameNotTypeDueToPotentialVersionDiff(MemberInfo prop, out int index, out string id)
        {
            bool found = false;
            index = -1;
            id = "";
            var attrs = prop.GetCustomAttributesData();
            foreach (var a in attrs)
            {
                if (a.AttributeType.Name == "UmlElementAttribute")
                {

                    foreach (var p in a.NamedArguments)
                    {
                        if (p.MemberName == "Index")
                            index = (int)p.TypedValue.Value;
                        else if (p.MemberName == "Id")
                            id = (string)p.TypedValue.Value;
                        // found is set by any named argument, so an attribute with only Index set
                        // still counts as found, with id left as "".
                        found = true;
                    }
               }
            }
            if (!found)
            {
                foreach (var a in attrs)
                {
                    if (a.AttributeType.Name == "UmlMetaAttributeAttribute")
                    {
                  
                        if (a.ConstructorArguments.Count == 2)
                        {
                            var ar = a.ConstructorArguments[0].Value;
                            if (ar is string && ((string)ar == "AssociationEndOuter" || (string)ar == "AssociationEndInner"))
                            {
                                var ar2 = a.ConstructorArguments[1].Value;
                                if (ar2 is int)
                                {
                                    found = true;
                                    index = (int)ar2;
                                    id = prop.Name;
                                }
                            }
                        }

                    }
                }
            }
            return found;
        }

        /// <summary>
        /// The lookup tries the feature Id first and then falls back to the structural feature
        /// name. The name fallback matches the member-name ids produced for association ends.
        /// </summary>
        private static IFeature FindFeaturefromid(UmlClass iumlclass, string id)
        {
            foreach (IFeature f in iumlclass.Features)
                if (f.Id == id)
                    return f;

            foreach (IFeature f in iumlclass.AllStructuralFeatures)
                if (f.Name == id)
                    return f;
            return null;
        }

        public static RunningModel.RunningModelEcoSpace PrototypeRunGetNewRunningModelEcoSpace_NoMessageboxes(EcoModelLayerSpace ems, string pathForTempAssembly,
            StringBuilder sb,
            ref bool hasErrors,
            bool autoForms,
            bool codeDressIfAvailable = true)
        {
            var etsx = PrototypeRunGetNewEcoTypeSystem(ems, pathForTempAssembly,
                sb, ref hasErrors, out Services.ITypeSystemService tss, out var codeDressing, out var latestChangeOfCodeDressingLibCodeTime
                , codeDressIfAvailable);
            // The result is null when there are errors. The errors are in sb.
            if (hasErrors)
                return null;

            PrototypeRunGetViewModelAssets(ems, tss, out Dictionary<string, ViewModelRTCreator> spandict, out var actionsrtcreator);

            var rt = new RunningModel.RunningModelEcoSpace(etsx, spandict, actionsrtcreator, true);
            rt.CodeDressing = codeDressing;
            rt.CodeDressingLatestCodeChangeTime = latestChangeOfCodeDressingLibCodeTime;
            PluginInfrastructure.ModelRTAccess(null, rt);

            return rt;
        }

        public static void PrototypeRun(EcoModelLayerSpace ems, string pathForTempAssembly,
            bool autostartUI,
            bool autoForm)
        {
            RunningModel.RunningModelEcoSpace rt = PrototypeRunGetNewRunningModelEcoSpace(ems, pathForTempAssembly,
                autoForm);
            // A null model means validation failed and the error has already been shown.
            if (rt == null)
                return;
            rt.ShowStartPoint(autostartUI);
        }


        /// <summary>
        /// this writes and reads the xml for not much use, but it trigers the secons check 
        /// due to venv when loading. 
        /// </summary>
        public static ViewModelRTCreator SpanToViewModelRTCreator(Span span, ref string returnXml)
        {

            // Writing the span to XML and loading it back runs the load-time checks on the span.
            // returnXml receives the written XML.
            global::Modlr.Logic.SpanXmlWriter terix = new global::Modlr.Logic.SpanXmlWriter();
            terix.IncludeModelIndependantTypeInfoForDesign = true;
            StringWriter spanWriter = new StringWriter();
            terix.WriteSpan(span, spanWriter);
            returnXml = spanWriter.ToString();

            ViewModelRTCreator terixA = ViewModelRTCreator.LoadFromXmlString(returnXml);
            return terixA;
        }

        /// <summary>
        /// this writes and reads the xml for not much use, but it trigers the secons check 
        /// due to venv when loading. 
        /// </summary>
        public static Eco.Actions.Runtime.ActionsRTCreator GetActionsRTCreator(
            IList<AbstractAction> actions, IList<MenuGroup> menugroup, IList<Symbol> symbols, IList<AccessGroup> accessgroups, IList<StylesInModel> stylesinmodel
            , Services.ITypeSystemService tss)
        {

            // The actions go through the same XML write and load round trip, so that the load-time
            // checks run on them.
            global::Modlr.Logic.ActionsXmlWriter terix = new global::Modlr.Logic.ActionsXmlWriter();
            StringWriter actionsWriter = new StringWriter();
            terix.WriteActions(actions, menugroup, symbols, accessgroups, stylesinmodel, actionsWriter);

            Eco.Actions.Runtime.ActionsRTCreator terixA = Eco.Actions.Runtime.ActionsRTCreator.LoadFromXmlString(actionsWriter.ToString());
            return terixA;
        }

        private static IEcoTypeSystem _cachedIEcoTypeSystem = null;
        private static Eco.Services.ITypeSystemService _cachedITypeSystemService = null;

        /// <summary>
        /// Turns the Modlr Model into an IEcoTypeSystem to be used with a running EmptySolution
        /// or or as logical stepping stone for campiling an ccode base with ro se CodeDressed
        /// RunningModel.
        /// Ths def logic has beenreused from interpretation or rule of two
        /// code generator code gets better after each rewrite.
        /// just relaying on the def elements of Modlr/Language handling,
        /// </summary>
        public static IEcoTypeSystem ModelToTypeSystem(EcoModelLayerSpace ems, string pathForTempAssembly, out Eco.Services.ITypeSystemService tss)
        {
            DateTime? emsLastTouchedForEvaluationOfCacheHit=ems?.TouchedTimeSomethingBelongingToRuntimeTypes;// Side eff: if ems is null - we just produce an noSuchElement exception somewhere.
            // The cache key is the runtime-type touch time of the model. Edits that do not touch
            // runtime types reuse the cached type system.
            if (_cachedIEcoTypeSystem != null && emsLastTouchedForEvaluationOfCacheHit == _cacheKeyTouched && _cacheKeyEMS !=null)
            {
                //You should be really carefull with EMS inactivating... We will accept a new one, 

                if (_cacheKeyEMS == null || !_cacheKeyEMS.Active)
                    _cacheKeyEMS = ems;
                //Edge case here. You would have to force this TouchedTimeSomethingBelongingToRuntimeTypes
                //  (used to be a simple previous model if between checks.
                //all would be lost in this scenario since we dont check the norviren/rhino one. Ok?
                tss = _cachedITypeSystemService;
                return _cachedIEcoTypeSystem;
            }

            // The previous type system is freed before conversion, because a new one is about to
            // replace it in the cache.
            ConsiderCleanUp(_cachedIEcoTypeSystem, _cachedITypeSystemService);

            //Whoaa: this way we would keep relaying on code in rule of two still....hmmm
            // since we add another layer of mapping/conversion to have a cached element.
            // alternative is to split the conversion into a parsing step and a covering step.
            //Code is not really shared between move names, some codes use GUID like super provider,,,, we onloy use names...
            // so we really need a cached item of the ets.
            //label IEcoTypeSystems crated for whether or not we have a real RMnd in use.

            ModelLayerToUmlRt mapper = new ModelLayerToUmlRt();
            // Subscriptions are suspended for the duration of the conversion. The using block ends
            // the suspension even if ConvertModel throws.
            using (var conversionSubscriptionIrrelevant = ems.AutoSubscriptionService.StartSubscribe(null, "We dont want to subscribe during covert since its slows things down"))
            {
                var createdETS = mapper.ConvertModel(ems, ems.GetEcoService<TypeDictionary>(), pathForTempAssembly);
                _cacheKeyEMS = ems;
                _cacheKeyTouched = ems.TouchedTimeSomethingBelongingToRuntimeTypes;
                _cachedIEcoTypeSystem = createdETS;
                // The per-class view model name cache belongs to the old type system, so it is
                // dropped here.
                if(_cacheKeyEMSSpanPerClassDict!=null)
                  _cacheKeyEMSSpanPerClassDict.Clear();
                _cacheKeyEMSSpanPerClassDict = null;
                _cachedITypeSystemService = new Eco.Framework.DefaultImpl.TypeSystemServiceImpl(createdETS);
                tss = _cachedITypeSystemService;
                // The handlers are removed and then re-added, so that each conversion leaves
                // exactly one subscription.
                Eco.FrameworkImpl.Ocl.Ocl_ViewModels.OnDesignTimeViewModelAccess -= Ocl_ViewModelNames_OnDesignTimeViewModelAccess;
                Eco.FrameworkImpl.Ocl.Ocl_ViewModels.OnDesignTimeViewModelAccess += Ocl_ViewModelNames_OnDesignTimeViewModelAccess;

                Eco.FrameworkImpl.Ocl.Ocl_OnViewModelReference_Styles.OnDesignTimeStylesInModelAccess -= Ocl_OnViewModelReference_Styles_OnDesignTimeStylesInModelAccess;
                Eco.FrameworkImpl.Ocl.Ocl_OnViewModelReference_Styles.OnDesignTimeStylesInModelAccess += Ocl_OnViewModelReference_Styles_OnDesignTimeStylesInModelAccess;

                return createdETS;
            }
        }
        static EcoModelLayerSpace _cacheKeyEMS = null;
        static DateTime _cacheKeyTouched = DateTime.Now;


        private static void Ocl_OnViewModelReference_Styles_OnDesignTimeStylesInModelAccess(object sender, Eco.FrameworkImpl.Ocl.OnStylesInModelAccessArgs e)
        {
            if (_cacheKeyEMS == null)
            {
                e.ReturnStylesInModel = new List<string>();
                return;
            }
            int count = _cacheKeyEMS.Ocl.Evaluate("StylesInModel.allinstances->size").GetValue<int>();
            // Styles are returned only when exactly one StylesInModel exists. With zero or
            // several, an empty list is returned rather than guessing.
            if (count != 1)
            {
                //Better keep our mouth shut as norviren eval might work with the old model..
                //There might be multiple StylesInModel beings since if it is constructed then stopped and deleted it could throe exceptions in the OCL..
                e.ReturnStylesInModel = new List<string>();
                return;
            }

            StylesInModel sim = _cacheKeyEMS.Ocl.Evaluate("StylesInModel.oclSingleton").GetValue<StylesInModel>();
            // Style names come back sorted by name and without duplicates.
            e.ReturnStylesInModel = Eco.Services.IOclServiceExtensions.Evaluate(_cacheKeyEMS.Ocl, sim, "self.StyleDefinitions->orderby(c|c.Name)->collect(c|c.Name)->asset").AsObject as IList<string>;
        }

        static Dictionary<string, List<string>> _cacheKeyEMSSpanPerClassDict = null;

        static DateTime _cacheLastSpanCreateTime;//Used this since on the editor side it may or may not be known using this technique
        private static void Ocl_ViewModelNames_OnDesignTimeViewModelAccess(object sender, Eco.FrameworkImpl.Ocl.OnDesignTimeViewModelAccessArgs e)
        {
            // The class-to-view-model cache is rebuilt whenever spans have been touched since it
            // was last built.
            if (_cacheKeyEMS != null && _cacheKeyEMS.LastSpanTouchedTime != _cacheLastSpanCreateTime)
            {
                _cacheKeyEMSSpanPerClassDict = null;
            }
            List<string> alist;
            var oldDict = _cacheKeyEMSSpanPerClassDict;
            if (_cacheKeyEMSSpanPerClassDict == null)
            {
                _cacheKeyEMSSpanPerClassDict = new Dictionary<string, List<string>>();
                oldDict = _cacheKeyEMSSpanPerClassDict;
                _cacheLastSpanCreateTime = _cacheKeyEMS.LastSpanTouchedTime;
                foreach (var aClass in _cacheKeyEMS.Extents.AllInstances<Class>())
                {
                    // When class names are duplicated, the first class found keeps its list.
                    if (oldDict.ContainsKey(aClass.Name))
                    {
                        //we have this lists already...
                    }
                    else
                    {
                        alist = new List<string>();
                        foreach (var v in aClass.Span())
                            alist.Add(v.Name);
                        oldDict.Add(aClass.Name,alist);
                    }
                }
            }
            // Unknown class names get an empty list, never null.
            if (oldDict.TryGetValue(e.Class, out alist))
                e.ReturnViewModelsForClassHere = alist;
            else
            {
                e.ReturnViewModelsForClassHere = new List<string>();
            }
        }

        /// <summary>
        /// Now that we could be relaying on DLL-locking we need to clean up after ourselves;
        /// also EMS in Eco cleans up after itself during its "Save Cache" this should except that we ourselves
        /// uses EMSs in another way.
        /// </summary>
        static void ConsiderCleanUp(IEcoTypeSystem ets, Eco.Services.ITypeSystemService tss)
        {
            if (ets != null)
            {
                if (ets is Eco.UmlRt.Impl.EcoTypeSystem)
                {
                    (ets as Eco.UmlRt.Impl.EcoTypeSystem).CleanForFree();
                }
            }
        }
        public static IEcoServiceProvider WrapTypeSystemServiceInSP(Eco.Services.ITypeSystemService tss)
        {
            return new WrapTypeSystemServiceInSPClass(tss);
        }

        internal class WrapTypeSystemServiceInSPClass : IEcoServiceProvider
        {
            Eco.Services.ITypeSystemService _tss;
            public WrapTypeSystemServiceInSPClass(Eco.Services.ITypeSystemService tss)
            {
                _tss = tss;
            }
            /// <summary>
            /// Keyed lookup and registration are not supported. The wrapper only serves the type
            /// system service itself and the static services.
            /// </summary>
            public T GetEcoService<T>(object key) where T : class
            {
                throw new NotSupportedException();
            }

            public T GetEcoService<T>() where T : class
            {
                return (T)GetEcoService(typeof(T));
            }

            public object GetEcoService(Type serviceType)
            {
                // The wrapped service answers for itself, and every other request is passed to its
                // static services.
                if (serviceType == typeof(Eco.Services.ITypeSystemService))
                    return _tss;
                else
                return _tss.StaticEcoServices.GetEcoService(serviceType);
            }

            public void RegisterEcoService<T>(object key, T service) where T : class
            {
                throw new NotSupportedException();
            }

            public void RegisterEcoService<T>(T service) where T : class
            {
                throw new NotSupportedException();
            }
        }
    }
}
