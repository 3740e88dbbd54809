/*
 * Sets up a persistence-server project that runs as a Windows service on port 8000. SetVariables
 * publishes the server's URL, which stays in the caller's dictionary. AddItems fills the template
 * variables, generates the service, installer, program, readme, assembly info and persistence
 * mapper provider modules from templates, then removes the keys it added. CreateProject builds the
 * project from the WinServicePServer template.
 */
using System.Collections.Generic;

namespace Eco.VsWizards
{
    /// <summary>
    /// Builds a persistence server that runs as a Windows service on a fixed port, with the
    /// installer that registers the service.
    /// </summary>
    class WinServicePSProjectHandler : PersistenceServerProjectHandler
    {
        private readonly string serverName;
        /// <summary>
        /// One constant feeds both ServerUrl and the Port variable, so the URL and the service's
        /// port always agree.
        /// </summary>
        private const string port = "8000";

        public WinServicePSProjectHandler(SolutionHandler solutionHandler,
                        string rootNameSpace,
                        string languageExtension,
                        string pmpClassName,
                        string serverName,
                        string projectName,
                        string targetDir,
                        string projectExtension)
            :base(solutionHandler, rootNameSpace, languageExtension, 
                                pmpClassName, projectName, targetDir,
                                    projectExtension)
        {
            this.serverName = serverName;
        }
        public override void SetVariables(Dictionary<string, string> variables)
        {
            //Intentionally try to keep variable values according to macros are checked
            variables["ServerUrl"] = string.Format("http://localhost:{0}/{1}",port, serverName);
        }
        public override void AddItems(Dictionary<string, string> variables)
        {
            //Intentionally try to keep variable values according to macros are checked
            variables["IncludeWCFRegistration"] = "false";

            // These keys are only needed while the modules below are expanded; the end of the
            // method removes them again.
            variables["rootnamespace"] = NameSpace;
            variables["safeprojectname"] = Project.Name;
            variables["FullPMPTypeName"] = NameSpace + "." + PmpClassName;
            variables["PersistenceServerName"] = serverName;
            variables["ForcePMPEcoSpaceReference"] = "true";
            variables["InstallInIIS"] = "false";
            variables["ServerName"] = serverName;
            variables["Port"] = port;

            AddPersistenceAssemblies(variables, false);

            // The service class and its installer are components: both get designer files.
            CreateCodeModuleFromTemplate(Project.ProjectItems, "WinServicePServerService", serverName, true, variables);
            // The installer module is always named ProjectInstaller, whatever the server's name.
            CreateCodeModuleFromTemplate(Project.ProjectItems, "WinServicePServerInstaller", "ProjectInstaller", true, variables);
            CreateCodeModuleFromTemplate(Project.ProjectItems, "WinServicePServerProgram", "Program", false, variables);
            AddReadMe("WinServicePServer", variables);
            AddAssemblyInfo(variables);

            var pmpRoot = CreateCodeModuleFromTemplate(Project.ProjectItems, "PersistenceMapperProvider", 
                                                            PmpClassName, true, variables);

            // Only the persistence mapper provider module is registered for opening.
            RegisterModuleForOpening(pmpRoot);

            // Each key is removed outright, so a value the caller had stored under the same key
            // before this call is lost too.
            variables.Remove("rootnamespace");
            variables.Remove("safeprojectname");
            variables.Remove("FullPMPTypeName");
            variables.Remove("PersistenceServerName");
            variables.Remove("Port");
            variables.Remove("ForcePMPEcoSpaceReference");
            variables.Remove("IncludeWCFRegistration");
            variables.Remove("InstallInIIS");
            variables.Remove("ServerName");
        }
        public override void CreateProject(Dictionary<string, string> variables)
        {
            // Only VB projects get the extra properties step, done before the project itself is
            // created.
            if (LanguageExtension == "vb")
                AddProperties("WinServicePServer", variables);

            CreateProject("WinServicePServer", variables);
        }
    }
}
