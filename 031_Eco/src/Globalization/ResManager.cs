using System;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace Eco.Globalization
{
    /// <summary>
    /// ResManager is used to simplify the way to get a resource string.
    /// </summary>
    public sealed class ResManager
    {
        #region Methods

        /// <summary>
        /// Builds at most one ResourceManager per assembly and caches it. The lock covers both the
        /// lookup and the insert, so concurrent callers share one instance.
        /// </summary>
        private static ResourceManager EnsuredResMgr(Assembly asm)
        {
            ResourceManager resMgr;

            lock (assemblyDictionary)
            {
                if (!assemblyDictionary.TryGetValue(asm, out resMgr))
                {
                    string resourceName = null;
                    object[] attrs = asm.GetCustomAttributes(typeof(ResourceNameAttribute), false);
                    if (attrs.Length > 0)
                        resourceName = ((ResourceNameAttribute)attrs[0]).ResourceName;
                    
                    // If the assembly has no ResourceNameAttribute, the assembly's simple name is
                    // used as the base name.
                    if (resourceName == null)
                    {
                        resourceName = asm.GetName().Name;
                    }

                    resMgr = new ResourceManager(resourceName, asm);
                    assemblyDictionary.Add(asm, resMgr);
                }
            }
            return resMgr;
        }

        /// <summary>
        /// Get a resource string.
        /// </summary>
        /// <param name="requestingObject">The object that request it. Used to get the namespace, or a string that will be returned if the key is not found.</param>
        /// <param name="key">Key for the string in resource.</param>
        /// <returns>The string found the in resource.</returns>
        public static string GetString(object requestingObject, string key)
        {
            if (requestingObject == null)
                throw new ArgumentNullException("requestingObject");

            Assembly requestingAssembly;
            // A Type passed in selects its own assembly, and any other object selects the assembly
            // of its runtime type.
            Type requestingType = requestingObject as Type;
            if (requestingType != null)
                requestingAssembly = requestingType.Assembly;
            else
                requestingAssembly = requestingObject.GetType().Assembly;

            ResourceManager resMgr = EnsuredResMgr(requestingAssembly);
            if (resMgr == null)
                return "Resource missing. Cannot translate [" + key + "]";

            string retStr = null;
            try
            {
                retStr = resMgr.GetString(key);
                // A key that is missing from a resource set that exists gives "[key -
                // AssemblyName]". For example, key "Save" in Foo.dll gives "[Save - Foo]".
                if (retStr == null)
                {
                    retStr = "[" + key + " - " + requestingAssembly.GetName().Name + "]";
                }
            }
            catch (MissingManifestResourceException)
            {
                // When there is no resource file at all, these fallbacks are tried in turn: a
                // static string property named key on the Type, then a hint text for OCL methods
                // and fields.
                try
                {
                    if (requestingObject is Type)
                    {
                        PropertyInfo pi = (requestingObject as Type).GetProperty(key);
                        if (pi != null)
                        {
                            MethodInfo mi = pi.GetGetMethod();
                            if (mi != null)
                            {
                                if (mi.IsStatic)
                                {
                                    string s = mi.Invoke(null, new object[0]) as string;
                                    if (s != null)
                                        return s;
                                }
                            }
                        }
                    }
                    else if (requestingObject is Eco.Ocl.Support.OclInstanceMethod)
                    {
                        Type t = (requestingObject as Eco.Ocl.Support.OclInstanceMethod).MethodInfo.DeclaringType;
                        if (IsTypeOurs(t))
                        {
                            return "Please report missing documentation on " + t.Name + "." + (requestingObject as Eco.Ocl.Support.OclInstanceMethod).Name;
                        }
                        return "Standard external C# method";
                    }
                    else if (requestingObject is Eco.Ocl.Support.OclInstanceField)
                    {
                        Type t = (requestingObject as Eco.Ocl.Support.OclInstanceField).FieldInfo.DeclaringType;
                        if (IsTypeOurs(t))
                        {
                            return "Please report missing documentation on " + t.Name + "." + (requestingObject as Eco.Ocl.Support.OclInstanceField).Name;
                        }
                        return "Standard external C# property";
                    }
                }
                catch
                {
                }
                // If no fallback produced a value, or one threw, the result is an empty string.
                retStr = "";
            }

            return retStr;
        }

        public static bool IsTypeOurs(Type t)
        {
            // Tells types apart by the public key token in their assembly-qualified name.
            string an = t.AssemblyQualifiedName;
            return an.Contains("PublicKeyToken=46a833be9e90de8c");
        }

        /// <summary>
        /// Get the resource string and perform a FormatMessage / String.Format with args on it.
        /// </summary>
        /// <param name="requestingObject">The object that request it. Used to get the namespace, or a string that will be returned if the key is not found.</param>
        /// <param name="key">Key for the string in resource.</param>
        /// <param name="args">Arguments used to create the replacement.</param>
        /// <returns>The string found the in resource.</returns>
        public static string GetString(object requestingObject, string key, params object[] args)
        {
            string s = GetString(requestingObject, key);
            // Formatting uses the current culture and happens only when args are given, so a text
            // containing braces is safe to use with no args.
            if (args != null && args.Length > 0)
                return String.Format(CultureInfo.CurrentCulture, s, args);
            return s;
        }

        #endregion

        #region Private Fields

        private static readonly Dictionary<Assembly, ResourceManager> assemblyDictionary = new Dictionary<Assembly, ResourceManager>();

        static int _uniqueRes;

        #endregion

        private ResManager()
        {
        }
    }
}
