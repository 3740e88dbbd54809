/*
 * Resolves assemblies the runtime could not find on its own, through a handler on the current
 * AppDomain's AssemblyResolve event. Names carrying one particular public key token are matched by
 * simple name against assemblies already loaded, then against a file next to the Eco.Handles
 * assembly. Any other name is looked up first in the component path list and then in the
 * dictionary of assemblies loaded by code dressing. EnsureAssemblyResolveSet has to run before a
 * failing load for the handler to take part.
 */
using Eco.Handles;
using Eco.Modlr.ModelEditor.Logic;
using System;
using System.IO;
using System.Reflection;

namespace EcoSpaceGenericx
{
    public class AssemblyHandling
    {
        public static void EnsureAssemblyResolveSet()
        {
            // Removing before adding keeps exactly one subscription however often this is called,
            // because removing a handler that is not attached does nothing.
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Contains("PublicKeyToken=46a833be9e90de8c"))
            {
                //we have an unsigned assembly for which the origina dev used a strongly named version 
                //first time this happen we fix it
                AssemblyName unsignedAssemblyName = new AssemblyName(args.Name);
                // Acts only when the requested version differs from the loaded Eco.Handles
                // version; when the versions match, control falls through and null is returned.
                if (unsignedAssemblyName.Version != typeof(EcoSpace).Assembly.GetName().Version)
                {
                    Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (Assembly x in loadedAssemblies)
                    {
                        if (x.GetName().Name == unsignedAssemblyName.Name)
                            return x;
                    }
                    string asmlocation = typeof(EcoSpace).Assembly.Location;
                    // Example: with Eco.Handles at dir\Eco.Handles.dll and Eco.Foo requested, the
                    // path becomes dir\Eco.Foo.dll; Replace changes every occurrence in the full
                    // path, not just the file name.
                    string path = asmlocation.Replace("Eco.Handles", unsignedAssemblyName.Name); // put attention to the naming here
                    if (File.Exists(path))
                        return Assembly.LoadFrom(path);
                }
            }
            else
            {
                //if an assemby is ecocomponent, we have another dir from which to load
                AssemblyName asname = new AssemblyName(args.Name);
                string patht = "";
                if (ModlrRunStuff.Ext_ComponentsRazor != null)
                {
                    foreach (var x in ModlrRunStuff.Ext_ComponentsRazor)
                        if (x.ToLower().Contains((asname.Name + ".dll").ToLower()))
                        {
                            patht = x;
                            break;
                        }
                    if (!string.IsNullOrEmpty(patht))
                    {
                        return Assembly.LoadFrom(patht);
                    }
                }


                // Reached when there is no component list or no path matched; this is the last
                // lookup before giving up.
                if (ModlrRunStuff.CodeDressLoadedAssemblies.ContainsKey(asname.Name))
                {
                    return ModlrRunStuff.CodeDressLoadedAssemblies[asname.Name];
                }
            }
            // Returning null tells the runtime this handler could not supply the assembly.
            return null;
        }
    }
}
