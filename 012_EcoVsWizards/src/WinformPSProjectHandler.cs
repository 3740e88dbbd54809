/*
 * Builds a WinForms-hosted persistence server project from templates, passing values to them
 * through a shared variables dictionary. SetVariables puts the server's URL into that dictionary.
 * AddItems adds the item variables, expands the form, program, readme, assembly-info and
 * persistence-mapper-provider templates, then removes those variables again. CreateProject builds
 * the project from the WinformPServer template.
 */
using System.Collections.Generic;

namespace Eco.VsWizards
{
    /// <summary>
    /// Builds a persistence server that runs in a WinForms program on a fixed port.
    /// </summary>
    class WinformPSProjectHandler : PersistenceServerProjectHandler
    {
        private readonly string serverName;
        /// <summary>
        /// Feeds both ServerUrl and the Port variable, so the URL and the generated server agree.
        /// </summary>
        private const string port = "8000";

        public WinformPSProjectHandler(SolutionHandler solutionHandler,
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

            variables["rootnamespace"] = NameSpace;
            variables["safeprojectname"] = Project.Name;
            // For example, NameSpace "Acme" and PmpClassName "Pmp" give "Acme.Pmp".
            variables["FullPMPTypeName"] = NameSpace + "." + PmpClassName;
            variables["PersistenceServerName"] = serverName;
            variables["ForcePMPEcoSpaceReference"] = "true";
            variables["InstallInIIS"] = "false";
            variables["ServerName"] = serverName;
            variables["Port"] = port;

            AddPersistenceAssemblies(variables, false);

            // The server's window: starts the server when shown, stops it when closed.
            CreateCodeModuleFromTemplate(Project.ProjectItems, "WinformPServerForm", serverName, true, variables);
            CreateCodeModuleFromTemplate(Project.ProjectItems, "WinformPServerProgram", "Program", false, variables);
            AddReadMe("WinformPServer", variables);
            AddAssemblyInfo(variables);

            var pmpRoot = CreateCodeModuleFromTemplate(Project.ProjectItems, "PersistenceMapperProvider", 
                                                            PmpClassName, true, variables);

            // The provider module is the only item this method registers for opening.
            RegisterModuleForOpening(pmpRoot);

            // Removes all nine keys added at the start of AddItems, so they do not reach later
            // templates; ServerUrl from SetVariables stays.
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
            // Only VB projects get the properties item before the project is built.
            if (LanguageExtension == "vb")
                AddProperties("WinformPServer", variables);

            CreateProject("WinformPServer", variables);
        }
    }
}
