using System.Collections.Generic;

namespace Eco.VsWizards
{
    class EcoSpaceProjectHandler : ProjectHandler
    {
        private readonly string ecoSpaceClassName;
        private readonly string persistenceMapperProviderClassName;
        private readonly bool isTransient;
        private readonly bool hasPMP;

        public EcoSpaceProjectHandler(SolutionHandler solutionHandler,
                                                        string rootNameSpace, string baseName,
                                                        string languageExtension,
                                                        string projectName, string targetDir, 
                                                        bool isTransient, bool hasPMP,
                                                        string projectExtension)
            : base(solutionHandler, rootNameSpace, projectName, targetDir, languageExtension, projectExtension)
        {
            // The base name is reused with fixed suffixes, so the two class names cannot clash
            // unless the suffixes did.
            ecoSpaceClassName = baseName + "EcoSpace";
            this.hasPMP = hasPMP;
            this.isTransient = isTransient;
            persistenceMapperProviderClassName = baseName + "PMP";
        }
        public override void SetVariables(Dictionary<string, string> variables)
        {
            // With namespace "App" and base "Demo", this gives "App.DemoEcoSpace". Neither key is
            // removed by AddItems, so later handlers can read them.
            variables["FullEcoSpaceTypeName"] = NameSpace + "." + ecoSpaceClassName;
            variables["EcoSpaceTypeName"] = ecoSpaceClassName;
        }

        public override void AddItems(Dictionary<string, string> variables)
        {
            // FullPMPTypeName is set even when hasPMP is false, so the EcoSpace template can
            // always expand it.
            variables["FullPMPTypeName"] = string.Format("{0}.{1}",NameSpace, persistenceMapperProviderClassName);
            variables["IncludeWCFRegistration"] = "false";
            variables["rootnamespace"] = NameSpace;
            variables["EcoSpaceFileName"] = CodeFileName(ecoSpaceClassName);
            variables["PMPFileName"] = CodeFileName(persistenceMapperProviderClassName);
            variables["InstallInIIS"] = "false";  //these variables are for VB.
            variables["ForcePMPEcoSpaceReference"] = "false"; 
            //when setting persistence to PMSharer or PMClient we have to know if the Solution has a PersistenceServer
            if (isTransient)
                variables["EcoSpacePersistence"] = "<none>";
            else
                variables["EcoSpacePersistence"] = hasPMP ? "PMSharer" : "PMClient";

            var ecoRoot = CreateCodeModuleFromTemplate(Project.ProjectItems, "EcoSpace", ecoSpaceClassName, true, variables);
            RegisterModuleForOpening(ecoRoot, "{7651A702-06E5-11D1-8EBD-00A0C90F26EA}"); // Default code editor window.

            AddReadMe("EcoSpace", variables);
            // VB projects skip assembly info here.
            if(LanguageExtension!="vb")
                AddAssemblyInfo(variables);
            if (hasPMP)
            {
                // Persistence assemblies are only added together with the PMP class.
                AddPersistenceAssemblies(variables, false);
                var pmpRoot = CreateCodeModuleFromTemplate(Project.ProjectItems, "PersistenceMapperProvider", persistenceMapperProviderClassName, true, variables);
                RegisterModuleForOpening(pmpRoot, "{7651A702-06E5-11D1-8EBD-00A0C90F26EA}"); // Default code editor window.
            }
            // EcoSpaceFileName and PMPFileName are not in this removal list, so they stay in the
            // dictionary.
            variables.Remove("rootnamespace");
            variables.Remove("IncludeWCFRegistration");
            variables.Remove("FullPMPTypeName");
            variables.Remove("EcoSpacePersistence");
            variables.Remove("ForcePMPEcoSpaceReference");
            variables.Remove("InstallInIIS");
        }

        public override void CreateProject(Dictionary<string, string> variables)
        {
            if (LanguageExtension == "vb")
                AddProperties("EcoSpace", variables);
            
            CreateProject("EcoSpace", variables);
        }
    }
}
