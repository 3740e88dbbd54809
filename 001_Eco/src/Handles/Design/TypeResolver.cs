/*
 * Resolves a type from a type name and assembly name. It tries, in order, the active project's
 * type resolution service, this assembly, loaded assemblies, and finally instantiation, and
 * returns null when all of them fail.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Remoting;
using System.ComponentModel.Design;
using Eco.Ide;


namespace Eco.Handles.Design
{
	internal sealed class TypeResolver
	{
		/// <summary>
		/// Keys are assemblyName + "." + typeName of failed activations, so each failure is logged
		/// only the first time.
		/// </summary>
		static StringDictionary failedTypes = new StringDictionary();

		private TypeResolver() { }

		public static Type GetFromTypeResolutionService(string typeName)
		{
			IIdeService ideService = EcoIdeIntegration.GetService(typeof(IIdeService)) as IIdeService;
			if (ideService == null)
				return null;

			IIdeProject ideProj = ideService.GetActiveProject();
			if (ideProj == null)
				return null;

			ITypeResolutionService trs = ideProj.GetTypeResolutionService();
			if (trs == null)
				return null;

			return trs.GetType(typeName);
		}

		/// <summary>
		/// We'll just create an instance of the type and return it type.
		/// A bit heavy but we don't keep an instance
		/// Assumes constructor without parameters
		/// </summary>	
		/// <param name="typeName">The type name</param>
		/// <param name="assemblyName">The assembly name</param>
		private static Type GetFromActivator(string typeName, string assemblyName)
		{
			Object instanceObject = null;
			try
			{
				ObjectHandle objHandle = Activator.CreateInstance(assemblyName, typeName);
				instanceObject = objHandle.Unwrap();
				return instanceObject.GetType();
			}
			catch (Exception e)
			{
				string tryname = assemblyName + "." + typeName;
				if (!failedTypes.ContainsKey(tryname))
				{
					failedTypes.Add(tryname,"failed");
					ContextAgentLogger.LogAction(String.Format("Unable to activate type {0} from {1}:", typeName, assemblyName));
					ContextAgentLogger.LogAction(e.Message);
				}
				return null;
			}
		}

		public static Type GetType(string typeName, string assemblyName)
		{
			Type t = GetFromTypeResolutionService(typeName);
			if(t == null)
				t = typeof(TypeResolver).Assembly.GetType(typeName);
			// Only the first non-dynamic loaded assembly whose full name starts with assemblyName
			// is searched; the loop stops there even if that assembly lacks the type.
			if(t == null)
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if(!a.IsDynamic && a.FullName.StartsWith(assemblyName))
				{
					t = a.GetType(typeName);
					break;
				}
			}
			if(t == null)
				t = GetFromActivator(typeName, assemblyName);
			return t;
		} 
	}
}
