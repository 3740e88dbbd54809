/*
 * Finds the public types carrying the EcoSpace attribute that the designer type discovery service
 * can see for the first active solution project. It returns their full names, which the EcoSpace
 * picker dialog lists.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;
using System.ComponentModel.Design;
using OLE = Microsoft.VisualStudio.OLE;

namespace Eco.VsWizards {

	public class VsIdeUtils {
		/// <summary>
		/// Returns null when the solution service is unavailable or project is null. Otherwise it
		/// returns the hierarchy found by the project's unique name.
		/// </summary>
		private static IVsHierarchy GetVsHierarchy(System.IServiceProvider provider, EnvDTE.Project project) {
			var vsSolution = (IVsSolution) provider.GetService(typeof(SVsSolution));
			if ((vsSolution != null) && (project != null)) {
				vsSolution.GetProjectOfUniqueName(project.UniqueName, out IVsHierarchy ptrHier);
				return ptrHier;
			}
			return null;
		}

		private static bool IsEcospaceClass(Type type) {
			return (Attribute.GetCustomAttribute(type, typeof(Eco.UmlCodeAttributes.EcoSpaceAttribute))) != null;
		}
		public static IEnumerable<string> GetEcospaceTypeNames(EnvDTE80.DTE2 dte2) {
			IServiceProvider sp = new ServiceProvider(dte2 as OLE.Interop.IServiceProvider);
			var dynTypeService = (DynamicTypeService) sp.GetService(typeof(DynamicTypeService));
			object[] activeProjects = (object[]) dte2.ActiveSolutionProjects;
			// The first active project is the one searched. An empty active-project array makes
			// this index throw.
			var startupProject = (Project) activeProjects[0];
			var vsHierarchy = GetVsHierarchy(sp, startupProject);
			var typeDiscoveryService = dynTypeService.GetTypeDiscoveryService(vsHierarchy);
			// Keyed by FullName, so a type reported twice is listed once. Without a discovery
			// service the result is empty.
			var namelist = new Dictionary<string, Type>();
			if (typeDiscoveryService!=null) {
				var visibleClasses = typeDiscoveryService.GetTypes(typeof(object), false);
				foreach (Type type in visibleClasses) {
					if (type.IsPublic && IsEcospaceClass(type) && !namelist.ContainsKey(type.FullName)) {
						namelist.Add(type.FullName, type);
					}
				}
			}
			return namelist.Keys;
		}
	}
}
