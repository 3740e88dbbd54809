/*
 * Provides the shared base of the console and IIS persistence server handlers, adding only the PMP
 * class name. Those handlers use it to name the PMP class file, the full PMP type name and, for
 * IIS, the service file and URL.
 */
namespace Eco.VsWizards
{
    abstract class PersistenceServerProjectHandler : ProjectHandler
    {
        private readonly string pmpClassName;

        public string PmpClassName
        {
            get { return pmpClassName; }
        }
        /// <summary>
        /// The PMP class name is taken out of the parameter list, and every other argument is
        /// passed on to ProjectHandler in its own order.
        /// </summary>
        public PersistenceServerProjectHandler(SolutionHandler solutionHandler,
                        string rootNameSpace,
                        string languageExtension,

                        string pmpClassName,

                        string projectName,
                        string targetDir,
                        string projectExtension)
            : base(solutionHandler, rootNameSpace, projectName, targetDir, languageExtension, projectExtension)
        {
            this.pmpClassName = pmpClassName;
        }
    }
}
