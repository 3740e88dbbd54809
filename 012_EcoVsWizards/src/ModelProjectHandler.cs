/*
 * Abstract project handler that adds only a read-only package name to ProjectHandler. The
 * constructor forwards its arguments in the base's order, which differs from its own parameter
 * order.
 */
namespace Eco.VsWizards
{
	abstract internal class ModelProjectHandler : ProjectHandler
	{
		public string PackageName {
			get { return this.packageName; }
		}

		public ModelProjectHandler(SolutionHandler solutionHandler, string rootNameSpace, string languageExtension,
		                           string packageName, string projectName, string targetDir, string projectExtension)
			:
				base(solutionHandler, rootNameSpace, projectName, targetDir, languageExtension, projectExtension) {
					this.packageName = packageName;
		}

		private readonly string packageName;
	}
}
