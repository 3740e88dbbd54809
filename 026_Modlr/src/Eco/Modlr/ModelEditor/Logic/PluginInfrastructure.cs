/*
 * Finds plugins in a per-user folder under local application data and keeps them in static lists
 * and dictionaries for the rest of the editor. LoadPlugIns creates the folder and loads every DLL
 * in it. It instantiates each type that implements IModlrPlugin and also files it under the
 * callback and model-access lists it implements. It then opens each .modlr archive for view
 * models, actions and snippets. The three plugin lists stay null until LoadPlugIns has run, so the
 * event relay methods must not be called before it. An AssemblyResolve handler supplies assemblies
 * whose version differs or that sit in an extra folder.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Runtime.Zip;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Modlr.Plugins;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// One view model found in a plugin archive: the archive name, the view model name, the root
    /// class named in its XML, and whether a root object is required.
    /// </summary>
    public class PluginViewData
    {
        public string PluginName { get; set; }
        public string ViewModelName { get; set; }
        public string RootClassName { get; set; }
        public bool RequiresRoot { get; set; }
        /// <summary>
        /// Built from the view XML and registered with the application under ViewModelName.
        /// </summary>
        public ViewModelRTCreator ViewModelRTCreator { get; internal set; }
    }
    
    public static class PluginInfrastructure
    {
        
        /// <summary>
        /// Replaced with a new list on every LoadPlugInAssemblies call and null before the first
        /// one.
        /// </summary>
        public static List<IModlrPlugin> PlugInList;

        public static List<IModlrPluginImportantEventCallbackHandler> PlugInListOfEventCallbackHandlers;
        public static List<IModlrPluginModelAccessOclType> PlugInListOfPluginRuntimeModelAccess;

        public static List<PluginViewData> PluginViewModels2 = new List<PluginViewData>();
        public static Dictionary<string, Dictionary<string, string>> PluginReports = new Dictionary<string, Dictionary<string, string>>(); //<ReportGroup<Name, XML>>
        /// <summary>
        /// Keyed by archive file name without extension, holding the text of that archive's actions
        /// XML; the first value stored under a key is kept.
        /// </summary>
        public static Dictionary<string, string> PlugInActions = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the snippet Name, or Author.Name when an Author attribute exists. Each value is
        /// the text of the whole snippets document the snippet came from.
        /// </summary>
        public static Dictionary<string, string> PlugInSnippets = new Dictionary<string, string>();

        /// <summary>
        /// Weak references let the OCL type services seen by ModelRTAccess be collected, while
        /// still remembering which live ones were already handed to plugins.
        /// </summary>
        static List<WeakReference> _IOclTypeServiceList = new List<WeakReference>();
        private const string RegKeyName = @"Software\RalleVex\Modlr";

        /// <summary>
        /// Asks each callback handler whether the event may go ahead. The same newstop and message
        /// variables are passed by reference to every handler in turn, so each one sees what
        /// earlier handlers left. The final stop is newstop's value after the last handler. The
        /// final message is the non-empty messages collected after each handler, each followed by a
        /// line break.
        /// </summary>
        public static void CheckForEventCallbackEvents_Before(IEcoServiceProvider esp, CallbackEventKind eventkind, out bool stop, out string message)
        {
            bool newstop = false;
            stop = false;
            string event_message = "";
            message = "";
            foreach (IModlrPluginImportantEventCallbackHandler p in PlugInListOfEventCallbackHandlers)
            {
                p.ImportantEventAboutToHappen(esp, eventkind, ref newstop, ref message);
                if (newstop)
                    stop = true;
                if (!String.IsNullOrEmpty(message))
                    event_message = event_message + message + "\r\n";
            }
            stop = newstop;
            message = event_message;
        }

        /// <summary>
        /// Notifies every callback handler, in load order, after the event.
        /// </summary>
        public static void CheckForEventCallbackEvents_After(IEcoServiceProvider esp, CallbackEventKind eventkind)
        {
            foreach (IModlrPluginImportantEventCallbackHandler p in PlugInListOfEventCallbackHandlers)
            {
                p.ImportantEventHasHappend(esp, eventkind);
            }
        }

        

        /// <summary>
        /// //C:\Users\yourusername>echo %LOCALAPPDATA%\NorviRen\Plugins
        /// C:\Users\yourusername\AppData\Local\NorviRen\Plugins
        /// </summary>
        /// <returns></returns>
        public static string GetPlugInsDirectory()
        {
            // Per-user local application data folder plus NorviRen\Plugins.
            string path = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            path = path + "\\NorviRen\\Plugins";
            return path;
        }


        /// <summary>
        /// Add PlugIns found in the plugin directory
        /// </summary>
        public static void LoadPlugIns(Type ecospacetype)
        {
            string plugpath = GetPlugInsDirectory();

            // Creating the folder first makes the Exists checks in both loaders pass on a first
            // run, where they then find no files.
            Directory.CreateDirectory(plugpath);
            // Assemblies are loaded first, which also registers the assembly resolve handler
            // before any view model is created from an archive.
            LoadPlugInAssemblies(plugpath);
            LoadPluginExtensionViewModels(plugpath, ecospacetype);
        }

        /// <summary>
        /// Reads every .modlr file in the folder as a zip archive and handles entries ending in
        /// .spans, .actions or .snippets, in any letter case.
        /// </summary>
        private static void LoadPluginExtensionViewModels(string path, Type ecospacetype)
        {
            //collect from plugins
            if (Directory.Exists(path))
            {
                var paths = Directory.GetFiles(path, "*.modlr", SearchOption.TopDirectoryOnly);
                // Only the view list is emptied on reload; actions and snippets keep the first
                // value stored under each key across loads.
                if (PluginViewModels2 != null)
                    PluginViewModels2.Clear();
                foreach (string f in paths)
                {
                    // An exception anywhere in one archive is traced and ends work on that
                    // archive. Entries already handled keep their effect, and the next archive is
                    // still read.
                    try
                    {
                        using (ZipFile z = ZipFile.Read(f))
                        {
                            foreach (ZipEntry e in z)
                            {
                                // A CRC mismatch does not stop extraction of the entry.
                                e.DoNotThrowOnCRCError = true;

                                bool isView = Path.GetExtension(e.FileName).ToLower() == ".spans";
                                bool isAction = Path.GetExtension(e.FileName).ToLower() == ".actions";
                                bool isSnippets = Path.GetExtension(e.FileName).ToLower() == ".snippets";

                                if (isView | isAction | isSnippets)
                                {
                                    MemoryStream ms = new MemoryStream();
                                    e.Extract(ms);
                                    ms.Position = 0;
                                    StreamReader sr = new StreamReader(ms, Encoding.UTF8);
                                    XDocument doc = XDocument.Load(sr);
                                    // Views and actions are recognised by a Name attribute on the
                                    // root element. A .snippets entry whose root has a Name
                                    // attribute takes this branch and stores nothing.
                                    if (doc.Root != null && doc.Root.Attribute("Name") != null && doc.Root.Attribute("Name").Value != null)
                                    {
                                        string key = Path.GetFileNameWithoutExtension(f) + "." + doc.Root.Attribute("Name").Value;
                                        string roottype = "";
                                        if (isView)
                                        {
                                            PluginViewData pvd = new PluginViewData();
                                            pvd.PluginName = Path.GetFileNameWithoutExtension(f);
                                            pvd.ViewModelName = doc.Root.Attribute("Name").Value;
                                            // The root class is the Name of a Class element nested
                                            // in a Class element. If either is missing this
                                            // throws, and the catch below abandons the archive.
                                            pvd.RootClassName = doc.Root.Element("Class").Element("Class").Attribute("Name").Value;
                                            roottype = pvd.RootClassName;
                                            var req = doc.Root.Attribute("RequiresRootObject");
                                            // RequiresRootObject counts only when it equals true
                                            // in any letter case.
                                            if (req != null && req.Value.ToLower() == "true")
                                            {
                                                pvd.RequiresRoot = true;
                                            }
                                            PluginViewModels2.Add(pvd);
                                            pvd.ViewModelRTCreator = new ViewModelRTCreator(doc);
                                            ViewModelDefinitionsInApplication.InjectViewModelWithName(pvd.ViewModelName, pvd.ViewModelRTCreator, ecospacetype);
                                        }
                                        if (isAction)
                                        {
                                            // Actions are keyed by the archive name, so only the
                                            // first .actions entry of an archive is kept.
                                            roottype = Path.GetFileNameWithoutExtension(f);
                                            if (!PlugInActions.ContainsKey(roottype))
                                            {
                                                PlugInActions.Add(roottype, doc.ToString());
                                            }
                                        }
                                    }
                                    else if (doc.Root != null && doc.Root.Name == "snippets" && isSnippets)
                                    {
                                        //load snippet
                                        foreach (XElement snippet in doc.Root.Elements())
                                        {
                                            // Snippets without both an id and a Name attribute are
                                            // skipped.
                                            if (snippet.Attribute("id") != null && snippet.Attribute("Name") != null)
                                            {
                                                string key = snippet.Attribute("Name").Value;
                                                string Author = "";
                                                if (snippet.Attribute("Author") != null)
                                                {
                                                    Author = snippet.Attribute("Author").Value;
                                                    key = Author + "." + key;
                                                }
                                                if (!PlugInSnippets.ContainsKey(key))
                                                    PlugInSnippets.Add(key, doc.ToString());
                                            }
                                        }

                                    }
                                    sr.Close();

                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(string.Format("Error loading plugin {0} {1}", f, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Adds or overwrites name under sortingname, creating the inner dictionary the first time
        /// a group is used. Example: adding (Reports, A, x) and then (Reports, A, y) leaves Reports
        /// holding A = y.
        /// </summary>
        private static void AddToDictionaryOfDictionaries(string sortingname, string name, string xmlvalue, Dictionary<string, Dictionary<string, string>> dict)
        {
            if (!dict.ContainsKey(sortingname))
                dict.Add(sortingname, new Dictionary<string, string>());
            if (!dict[sortingname].ContainsKey(name))
                dict[sortingname].Add(name, xmlvalue);
            else
                dict[sortingname][name] = xmlvalue;
        }

        /// <summary>
        /// Recreates the three plugin lists, so a reload drops earlier plugin instances from them.
        /// </summary>
        private static void LoadPlugInAssemblies(string path)
        {
            PlugInList = new List<IModlrPlugin>();
            PlugInListOfEventCallbackHandlers = new List<IModlrPluginImportantEventCallbackHandler>();
            PlugInListOfPluginRuntimeModelAccess = new List<IModlrPluginModelAccessOclType>();

            if (Directory.Exists(path))
            {
                var paths = Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly);
                // Registers the resolve handler before any plugin assembly is loaded. Calling it
                // without an argument also resets ExtraAssemblyLoadingPath to null.
                EnsureCurrentDomain_AssemblyResolve();
                foreach (string f in paths)
                {
                    try
                    {
                        Assembly asm = Assembly.LoadFrom(f);

                        foreach (Type t in asm.GetTypes())
                        {
                            // Types are matched by interface name only. A type that implements a
                            // same-named interface from another assembly passes this test but
                            // fails the cast, and the exception ends the scan of this DLL.
                            if (t.GetInterface("IModlrPlugin") != null)
                            {
                                // Activator needs a public parameterless constructor; a type
                                // without one also throws into the catch for this DLL.
                                var p = Activator.CreateInstance(t) as IModlrPlugin;
                                if (p == null)
                                    throw new Exception("Multiple versions of the IModlrPlugin interface detected. Make you use the one from Gaffr/Eco and remove other Modlr.Plugins.dlls from this path "+f);
                                PlugInList.Add(p);
                                Trace.WriteLine(string.Format("Plugin loaded {0} {1}", f, p.GetName()));
                                // A plugin can be in PlugInList, the callback list and the
                                // model-access list at the same time.
                                if (p is IModlrPluginImportantEventCallbackHandler)
                                {
                                    PlugInListOfEventCallbackHandlers.Add(p as IModlrPluginImportantEventCallbackHandler);
                                    Trace.WriteLine(string.Format("Plugin implements IModlrPluginImportantEventCallbackHandler {0} {1}", f, p.GetName()));
                                }

                                if (p is IModlrPluginModelAccessOclType)
                                {
                                    PlugInListOfPluginRuntimeModelAccess.Add(p as IModlrPluginModelAccessOclType);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // For a type load failure each inner loader exception is traced
                        // separately.
                        if (ex is ReflectionTypeLoadException)
                        {
                            foreach (var see in (ex as ReflectionTypeLoadException).LoaderExceptions)
                                Trace.WriteLine(string.Format("Error loading plugin {0} {1}", f, see.Message));
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Error loading plugin {0} {1}", f, ex.Message));
                        }
                    }
                }
            }
         }

        public static string ExtraAssemblyLoadingPath;
        
        /// <summary>
        /// Gives every model-access plugin each distinct OCL type service once. The static
        /// context's service is preferred, the provider is asked only when no context is given, and
        /// nothing happens when neither yields a service.
        /// </summary>
        public static void ModelRTAccess(IStaticContext staticcontext, IEcoServiceProvider sp)
        {
            IOclTypeService ostOCL = null;
            if (staticcontext != null)
                ostOCL = staticcontext.OclTypeService;
            else if (sp != null)
                ostOCL = sp.GetEcoService<IOclTypeService>();

            if (ostOCL != null)
            {
                // Dead references are removed while iterating a copy, because removing from the
                // list being enumerated would throw.
                foreach (WeakReference wr in _IOclTypeServiceList.ToArray())
                {
                    if (wr != null && !wr.IsAlive)
                        _IOclTypeServiceList.Remove(wr);
                }
                foreach (WeakReference wr in _IOclTypeServiceList)
                {
                    // A service already recorded and still alive has been given to the plugins, so
                    // return without calling them again.
                    if (wr != null && wr.IsAlive && wr.Target == ostOCL)
                        return;
                }
                WeakReference w = new WeakReference(ostOCL);
                _IOclTypeServiceList.Add(w);

                // The null check covers calls made before LoadPlugIns. The service is still
                // recorded in that case, so plugins loaded later never receive it.
                if (PlugInListOfPluginRuntimeModelAccess != null)
                {
                    foreach (IModlrPluginModelAccessOclType p in PlugInListOfPluginRuntimeModelAccess)
                    {
                        p.RuntimeModelAccess(ostOCL);
                    }
                }
            }
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription however often this runs, since
        /// removing a handler that was never added has no effect. Each call also replaces
        /// ExtraAssemblyLoadingPath, with null when no argument is given.
        /// </summary>
        public static void EnsureCurrentDomain_AssemblyResolve(string extraAssemblyLoadingPath = null)
        {
            ExtraAssemblyLoadingPath = extraAssemblyLoadingPath;
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve; //avoid doublets
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }
        /// <summary>
        /// When a caller sets it, it gets a line for each load from the extra path and for each
        /// request that path cannot satisfy.
        /// </summary>
        public static StringBuilder AssemblyResolvingLog = null;
        /// <summary>
        /// Called by the runtime when normal binding fails; returning null leaves the failure to
        /// the runtime.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs resolveArgs)
        {
            //make sure referred assembly versions match
            if (resolveArgs.Name.Contains("PublicKeyToken=46a833be9e90de8c"))//only match NorviRen NorviRen dlls, better thant .StartsWith since this works for netstandard too
            {
                // Requests carrying the fixed public key token are redirected only when their
                // version differs from that of the assembly defining EcoSpace; a matching version
                // returns null.
                AssemblyName assemblyName_wantedt = new AssemblyName(resolveArgs.Name);
                if (assemblyName_wantedt.Version != typeof(EcoSpace).Assembly.GetName().Version)
                {
                    // Any loaded assembly with the same simple name is returned, whatever its
                    // version.
                    var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (Assembly a in loadedAssemblies)
                    {
                        if (a.GetName().Name == assemblyName_wantedt.Name)
                        {
                            return a;
                        }
                    }

                    // Otherwise the file is looked for beside that assembly by putting the wanted
                    // name in place of Eco.Handles in its path: for a wanted name Foo, a path
                    // ending in Eco.Handles.dll becomes one ending in Foo.dll.
                    string n = typeof(EcoSpace).Assembly.Location;
                    string NewAssembly = n.Replace("Eco.Handles", assemblyName_wantedt.Name);
                    if (System.IO.File.Exists(NewAssembly))
                        return Assembly.LoadFrom(NewAssembly);
                }
            }
            else if (!String.IsNullOrEmpty(ExtraAssemblyLoadingPath))
            {

                // For other assemblies, and only when an extra path is set, the file <name>.dll is
                // tried in that folder; the requested version is not compared.
                AssemblyName assemblyName_wanted = new AssemblyName(resolveArgs.Name);
                string NewAssembly = System.IO.Path.Combine(ExtraAssemblyLoadingPath, assemblyName_wanted.Name + ".dll");
                if (!String.IsNullOrEmpty(NewAssembly))
                {
                    if (System.IO.File.Exists(NewAssembly))
                    {
                        if (AssemblyResolvingLog != null)
                            AssemblyResolvingLog.AppendLine("Loaded assembly from extra path " + ExtraAssemblyLoadingPath);
                        return Assembly.LoadFrom(NewAssembly);
                    }
                }
                if (AssemblyResolvingLog != null)
                    AssemblyResolvingLog.AppendLine("AssemblyResolve on " + resolveArgs.Name);
            }
            return null;
        }

    }
}
