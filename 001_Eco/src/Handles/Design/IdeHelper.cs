using System;
using System.Collections;
using System.ComponentModel.Design;
using System.IO;
using Eco.Ide;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Design-time access to the model of the project being designed: the first class of the project
	/// marked as an EcoSpace gives the type system.
	/// </summary>
	public static class IdeHelper
	{
		private class EcoSpaceFilter : ITypeFilter
		{
			public bool Accept(Type type)
			{
				return Attribute.GetCustomAttribute(type, typeof(EcoSpaceAttribute)) != null;
			}
		}

		/// <summary>
		/// The type system service of the first EcoSpace class of the designed project; null when there
		/// is none (reported unless silent). With autoCompile an out-of-date project is compiled first,
		/// as the IDE option says.
		/// </summary>
		public static ITypeSystemService GetTypeSystemServiceForFirstClass(bool autoCompile, IServiceProvider site, ITypeResolutionService typeResolutionService, bool silent)
		{
			IIdeService ide = EcoIdeIntegration.GetService(typeof(IIdeService)) as IIdeService;
			if (ide == null)
				return null;
			if (autoCompile && site != null)
				EcoIdeOptions.AutoCompileProject(site);
			foreach (Type type in ide.GetFilteredTypes(site, new EcoSpaceFilter()))
			{
				Type resolved = typeResolutionService != null ? typeResolutionService.GetType(type.FullName) ?? type : type;
				return DefaultEcoSpace.MakeTypeService(resolved);
			}
			if (!silent)
				MessageHelper.AddErrorMessage(DesignStringRes.sHelpEcoSpaceType);
			return null;
		}

		/// <summary>
		/// True when a source file of the project is newer than the compiled assembly of its EcoSpace
		/// class (the model the designers see is out of date).
		/// </summary>
		public static bool ProjectNeedsRebuild(IIdeProject project)
		{
			if (project == null || string.IsNullOrEmpty(project.FileName))
				return false;
			IList types = (IList)project.GetFilteredTypes(new EcoSpaceFilter());
			if (types.Count == 0)
				return false;
			string assembly = ((Type)types[0]).Assembly.Location;
			if (string.IsNullOrEmpty(assembly) || !File.Exists(assembly))
				return true;
			DateTime built = File.GetLastWriteTimeUtc(assembly);
			string dir = Path.GetDirectoryName(Path.GetFullPath(project.FileName));
			foreach (string file in Directory.GetFiles(dir, "*.cs", SearchOption.AllDirectories))
				if (File.GetLastWriteTimeUtc(file) > built)
					return true;
			return false;
		}
	}
}
