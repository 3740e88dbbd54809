using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Concurrent;

using System.ComponentModel.Design;

namespace Eco.Support
{
	public sealed class TypeSupport
	{
		public static bool IsRunningInIDE = false;
		static Dictionary<Assembly, Assembly> likelyAssemblies = new Dictionary<Assembly, Assembly>();
		public static TimeSpan elapsedTime = new TimeSpan();

		static Type GetTypeFromAssembly(Assembly assembly, string typeName, Dictionary<string, Assembly> queuedAssemblies, Queue<AssemblyName> asmNameQueue, Dictionary<AssemblyName, AssemblyName> queuedAssemblyNames, string prefferedVersion)
		{
			if (assembly.FullName.StartsWith("System."))
				return null;
			if (assembly.FullName.StartsWith("mscorlib"))
				return null;

			if (!String.IsNullOrEmpty(prefferedVersion) && GetAssemblyNameValue(assembly, "PublicKeyToken") == "46a833be9e90de8c" && !(assembly.FullName.Contains(prefferedVersion)))
				return null;

			Type t = assembly.GetType(typeName);

			if (t != null)
			{
				if (!IsRunningInIDE || GetAssemblyNameValue(assembly, "PublicKeyToken") == "46a833be9e90de8c")
				{
					lock (likelyAssemblies)
					{
						likelyAssemblies[assembly] = assembly;
					}
				}

				return t;
			}
			else
			{
				if (asmNameQueue != null && queuedAssemblies != null)
				{
					// add referenced assemblies
					AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
					foreach (AssemblyName name in referencedAssemblies)
						if (!queuedAssemblies.ContainsKey(name.FullName) && !queuedAssemblyNames.ContainsKey(name))
						{
							if (!String.IsNullOrEmpty(prefferedVersion))
							{
								if (!(name.FullName.Contains(prefferedVersion)))
								{
									continue;
								}
							}

							asmNameQueue.Enqueue(name);
							queuedAssemblyNames[name] = name;
						}
				}
				return null;
			}
		}

		public static string GetAssemblyNameValue(string fullName, string name)
		{
			string[] n = fullName.Split(',');
			foreach (string nvp in n)
			{
				string[] nv = nvp.Trim().Split('=');
				if (nv.Length == 2)
					if (nv[0].Trim() == name)
						return nv[1].Trim();
			}
			return "";
		}
		public static string GetAssemblyNameValue(Assembly assembly, string name)
		{
			return GetAssemblyNameValue(assembly.FullName, name);
		}

		/// <summary>
		/// Use this event to resolve types that you dont want to be directly dependent to norviren.oclbase
		/// </summary>
		public static event EventHandler<EventArgsEcoSpaceRuntimeTypeResolution> EcoSpaceRuntimeTypeResolution;

		/// <summary>
		/// First resolves using Type.GetType() and the type resolution service, then the installed resolvers, finally does a reflection search through loaded assemblies
		/// </summary>
		/// <param name="typeName">Type name to resolve</param>
		/// <param name="site">The designer's site as it is known by the using code (can be null or have no System.ComponentModel.Design.ITypeResolutionService instance)</param>
		/// <returns></returns>
		public static Type ResolveType(string typeName, ISite site, Type requiredSuperclass)
		{
			return ResolveType(typeName, site, requiredSuperclass, "");
		}

		/// <summary>
		/// First resolves using Type.GetType() and the type resolution service, then the installed resolvers, finally does a reflection search through loaded assemblies
		/// </summary>
		/// <param name="typeName">Type name to resolve</param>
		/// <param name="trs">The designer's System.ComponentModel.Design.ITypeResolutionService (can be null)</param>
		/// <returns></returns>
		public static Type ResolveType(string typeName, ITypeResolutionService trs, Type requiredSuperclass)
		{
			return ResolveType(typeName, trs, requiredSuperclass, "");
		}

		/// <summary>
		/// First resolves using Type.GetType() and the type resolution service, then the installed resolvers, finally does a reflection search through loaded assemblies
		/// </summary>
		/// <param name="typeName">Type name to resolve</param>
		/// <param name="site">The designer's site as it is known by the using code</param>
		/// <returns></returns>
		/// <param name="prefferedVersion">Preffered NorviRen (for example "0.8.7475.19905") version that remaining dependent assemblies should have</param>
		public static Type ResolveType(string typeName, ISite site, Type requiredSuperclass, string prefferedVersion)
		{
			ITypeResolutionService trs = null;
			if (site != null)
				trs = site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
			return ResolveType(typeName, trs, requiredSuperclass, prefferedVersion);
		}

        /// <summary>
        /// By NorviRen the type can be resolved to a real dll or it can be a generated DOML* type encoded with .net 5 semantics. Both might exist at the same time. To support the design time of both versions at the same time we need this funciton to be installed at design time.
        /// </summary>
        public static Func<string,Type,List<Type>> InstalledNet6CompatibleDesignTimeTypeResolve { get; set; }

        /// <summary>
        /// First resolves using Type.GetType() and the type resolution service, then the installed resolvers, finally does a reflection search through loaded assemblies
        /// </summary>
        /// <param name="typeName">Type name to resolve</param>
        /// <param name="trs">The designer's System.ComponentModel.Design.ITypeResolutionService (can be null)</param>
        /// <returns></returns>
        /// <param name="prefferedVersion">Preffered NorviRen (for example "0.8.7475.19905") version that remaining dependent assemblies should have</param>
        public static Type ResolveType(string typeName, ITypeResolutionService trs, Type requiredSuperclass, string prefferedVersion)
		{
			DateTime now = DateTime.Now;
			if (String.IsNullOrEmpty(typeName))
				return null;
			Type t = null;
			if (typeName.Contains(","))
				t = Type.GetType(typeName);

			if (t == null && trs != null)
				t = trs.GetType(typeName);

            if (t == null && InstalledNet6CompatibleDesignTimeTypeResolve != null)
            {
                List<Type> x = InstalledNet6CompatibleDesignTimeTypeResolve.Invoke(typeName, requiredSuperclass);
                if (x != null && x.Count > 0)
                    return x[0];
            }

			if (t == null && EcoSpaceRuntimeTypeResolution != null && requiredSuperclass != null &&
				requiredSuperclass.Name.Contains("EcoSpace")/* temporary solution for performance problem*/)
			{
#if (!MONOANDROID1)
				EventArgsEcoSpaceRuntimeTypeResolution ea = new EventArgsEcoSpaceRuntimeTypeResolution() { EcoSpaceTypeName = typeName };
				EcoSpaceRuntimeTypeResolution(null, ea);
				t = ea.ResolvedType;
#endif
			}

			if (t == null)
			{
				List<Assembly> lAssemblies;
				lock (likelyAssemblies)
				{
                    lAssemblies = new List<Assembly>(likelyAssemblies.Values);
				}
				foreach (Assembly lAssembly in lAssemblies)
				{
					t = GetTypeFromAssembly(lAssembly, typeName, null, null, null, prefferedVersion);
					if (t != null)
					{
						break;
					}
				}

				if (t == null)
				{
					Dictionary<string, Assembly> queuedAssemblies = new Dictionary<string, Assembly>();
					Dictionary<AssemblyName, AssemblyName> queuedAssemblyNames = new Dictionary<AssemblyName, AssemblyName>();

					Queue<Assembly> queue = new Queue<Assembly>();
					Queue<Assembly> ecoqueue = new Queue<Assembly>();
					Queue<AssemblyName> queueAssByName = new Queue<AssemblyName>();

					Assembly lAssembly;
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					{
						if (!a.IsDynamic)
							EnqueueAssembly(a, queue, ecoqueue, queuedAssemblies);
					}

					while (t == null && (queue.Count > 0 || queueAssByName.Count > 0))
					{
						while (ecoqueue.Count == 0 && queue.Count == 0 && queueAssByName.Count > 0)
						{
							AssemblyName name = queueAssByName.Dequeue();
							try
							{
								lAssembly = null;
								lAssembly = Assembly.Load(name);
								EnqueueAssembly(lAssembly, queue, ecoqueue, queuedAssemblies);
							}
							catch { }
						}

						if (ecoqueue.Count > 0)
							lAssembly = ecoqueue.Dequeue();
						else if (queue.Count > 0)
							lAssembly = queue.Dequeue();
						else
							return null;
						t = GetTypeFromAssembly(lAssembly, typeName, queuedAssemblies, queueAssByName, queuedAssemblyNames, prefferedVersion);
					}
				}
			}
			var c = DateTime.Now;
			elapsedTime = elapsedTime.Add(c - now);
			if (t != null && requiredSuperclass != null)
				if (!t.IsSubclassOf(requiredSuperclass))
					t = null;

			return t;
		}

		public static object GetObjectFromType(Assembly checkFirst, string assemblyName,
			string typeName, ISite site)
		{
			Type t = null;
			t = checkFirst.GetType(typeName);
			if (t == null)
				t = ResolveType(typeName, site, null);
			if (t != null)
				return Activator.CreateInstance(t);
			throw new NotSupportedException("Activator.CreateInstance(a not available in Can't resolve types in Silverlight");
		}

		private static void EnqueueAssembly(Assembly assembly, Queue<Assembly> queue,
			Queue<Assembly> ecoQueue, Dictionary<string, Assembly> queuedAssemblies)
		{
			if (assembly.FullName.StartsWith("Microsoft.") || assembly.FullName.StartsWith("System.") || assembly.FullName.StartsWith("Xamarin.") || assembly.FullName.StartsWith("NuGet."))
				return;
			if (queuedAssemblies.ContainsKey(assembly.FullName))
				return;
			if (GetAssemblyNameValue(assembly, "PublicKeyToken") == "46a833be9e90de8c")
                ecoQueue.Enqueue(assembly);
			else
				queue.Enqueue(assembly);
			queuedAssemblies.Add(assembly.FullName, assembly);
		}

		public static bool IsNullable(Type type)
		{
			return type != null && type.IsGenericType && type.Name == "Nullable`1";
		}

		public static Type GetNullableParameterType(Type type)
		{
			return type.GetGenericArguments()[0];
		}

		public static Type StripNullable(Type type)
		{
			if (IsNullable(type))
				return GetNullableParameterType(type);
			return type;
		}

		static readonly HashSet<Type> _NumberTypes = new HashSet<Type>();

		static TypeSupport()
		{
			_NumberTypes.Add(typeof(byte));
			_NumberTypes.Add(typeof(decimal));
			_NumberTypes.Add(typeof(double));
			_NumberTypes.Add(typeof(float));
			_NumberTypes.Add(typeof(int));
			_NumberTypes.Add(typeof(long));
			_NumberTypes.Add(typeof(sbyte));
			_NumberTypes.Add(typeof(short));
			_NumberTypes.Add(typeof(uint));
			_NumberTypes.Add(typeof(ulong));
			_NumberTypes.Add(typeof(ushort));
		}

		public static bool IsNumber(Type type)
		{
			return _NumberTypes.Contains(type);
		}
	}
}
