using System.Collections.Generic;

namespace Eco.VsWizards
{
    class IisPSProjectHandler : PersistenceServerProjectHandler
    {
        private readonly string serverName;

        public IisPSProjectHandler(SolutionHandler solutionHandler, 
                        string rootNameSpace,
                        string languageExtension, 
                        string pmpClassName,
                        string serverName,

                        string projectName, 
                        string targetDir,
                        string projectExtension)
            :base(solutionHandler, rootNameSpace, languageExtension, 
                    pmpClassName, projectName, targetDir, projectExtension)
        {
            this.serverName = serverName;
        }
        public override void AddItems(Dictionary<string, string> variables)
        {
            //Intentionally try to keep variable values according to macros are checked
            variables["rootnamespace"] = NameSpace;
            variables["safeprojectname"] = Project.Name;
            variables["FullPMPTypeName"] = NameSpace + "." + PmpClassName;
            // True here, while the web application handlers set it to false.
            variables["RegisterPServer"] = "true";
            variables["IncludeWCFRegistration"] = "false";
            variables["AssemblyName"] = Project.Name;
            variables["PersistenceServerName"] = serverName;
            variables["AssemblyVersion"] = AssemblyVersion;
            variables["PublicKeyToken"] = PublicKeyTokenString;
            variables["ForcePMPEcoSpaceReference"] = "true";

            // This handler passes true, while the console persistence server handler passes false.
            AddPersistenceAssemblies(variables, true);

            // The service file name, PmpClassName plus "WCF.svc", is the same one that ServerUrl
            // points to.
            var pwcferc = CreateCodeModuleFromTemplate(Project.ProjectItems, "PMPWCF.svc", PmpClassName + "WCF.svc", false,variables);

            SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Web.config", "Web.config", variables);

            AddReadMe("IisPServer", variables);
            AddAssemblyInfo(variables);

            var pmpRoot = CreateCodeModuleFromTemplate(Project.ProjectItems, "PersistenceMapperProvider", 
                                                            PmpClassName,
                                                            true, variables);

            RegisterModuleForOpening(pmpRoot);


            // Unlike the ASP handler, this one also removes AssemblyVersion and PublicKeyToken.
            variables.Remove("rootnamespace");
            variables.Remove("safeprojectname");
            variables.Remove("FullPMPTypeName");
            variables.Remove("IncludeWCFRegistration");
            variables.Remove("RegisterPServer");
            variables.Remove("AssemblyName");
            variables.Remove("PersistenceServerName");
            variables.Remove("AssemblyVersion");
            variables.Remove("PublicKeyToken");
            variables.Remove("ForcePMPEcoSpaceReference");
        }
        public override void CreateProject(Dictionary<string, string> variables)
        {
            if(LanguageExtension=="vb")
                AddProperties("IisPServer", variables);

            //server is a Web Application
            CreateProject("IisPServer", variables);
            // Set after creation because it reads Project.Name.
            variables["ServerUrl"] = string.Format("http://localhost:80/{0}/{1}WCF.svc", Project.Name, PmpClassName);
        }
    }
}
