/*
 * Builds an MVC web application project from "Mvc" templates. AddItems seeds namespace and
 * assembly identity values. It creates Global.asax with its code file nested under it, a root
 * Web.config and one for Views, and assembly info. It then creates the Default page, the About and
 * Index views, the Site master page, a Content folder with Site.css and a Controllers folder with
 * HomeController.cs. Only rootnamespace and RegisterPServer are removed at the end.
 */
using System;
using System.Collections.Generic;

namespace Eco.VsWizards
{
    class MvcProjectHandler : ProjectHandler
    {
        public MvcProjectHandler(SolutionHandler solutionHandler,
                                        string rootNameSpace,
                                        string languageExtension,
                                        string projectName, string targetDir,
                                        string projectExtension)
            : base(solutionHandler, rootNameSpace, projectName, targetDir, languageExtension, projectExtension)
        {

        }

        /// <summary>
        /// Creates files in the same way as the ASP handler's page helper, but with a target path
        /// such as "Views\\Home" passed to each template call. It returns nothing, and safeitemname
        /// is removed afterwards, dropping any earlier value.
        /// </summary>
        private void CreateAspModuleFromTemplate(EnvDTE.ProjectItems pi, string baseTemplateName, string className, bool addDesigner,string suffix, Dictionary<string, string> variables,string path)
        {
            variables["safeitemname"] = className;
            SolutionHandler.CreateModuleFromTemplate(pi, baseTemplateName + suffix, className + suffix, variables,path);
            SolutionHandler.CreateModuleFromTemplate(pi, CodeFileName(baseTemplateName + suffix), CodeFileName(className + suffix), variables,path);
            if (addDesigner)
                SolutionHandler.CreateModuleFromTemplate(pi, CodeFileName(baseTemplateName + suffix + ".designer"), CodeFileName(className + suffix + ".designer"), variables, path);
            variables.Remove("safeitemname");
        }
        public override void CreateProject(Dictionary<string, string> variables)
        {
            if (LanguageExtension == "vb")
                AddProperties("Mvc", variables);

            CreateProject("Mvc", variables);
        }
        public override void AddItems(Dictionary<string, string> variables)
        {
            //Intentionally try to keep variable values according to macros are checked
            variables["rootnamespace"] = NameSpace;
            variables["AssemblyVersion"] = AssemblyVersion;
            variables["PublicKeyToken"] = PublicKeyTokenString;
            variables["RegisterPServer"] = "false";

            var globalAsax = SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Mvc.Global.asax", "Global.asax", variables);
            // The code file is added to Global.asax's own items, so it is nested under that file.
            var globalAsaxCs= SolutionHandler.CreateModuleFromTemplate(globalAsax.ProjectItems, "Mvc.Global.asax.cs", "Global.asax.cs", variables);
            
            SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Mvc.Web.config", "Web.config", variables);
            // Both templates yield an item named Web.config; the "Views" path puts the second one
            // in a different folder.
            SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Mvc.Views.Web.config", "Web.config", variables,"Views");

            
            AddAssemblyInfo(variables);

            // An empty path is used for the Default page, and it has no designer file.
            CreateAspModuleFromTemplate(Project.ProjectItems, "Default", "Default", false, ".aspx", variables,"");
            //folder Views
            CreateAspModuleFromTemplate(Project.ProjectItems, "About", "About", true, ".aspx", variables,"Views\\Home");
            CreateAspModuleFromTemplate(Project.ProjectItems, "Index", "Index", true, ".aspx", variables,"Views\\Home");
            CreateAspModuleFromTemplate(Project.ProjectItems, "Site", "Site", true, ".Master", variables,"Views\\Shared");

            // These folders are added through AddFolder, while the views above were placed by
            // path.
            var contentFolder =Project.ProjectItems.AddFolder("Content", "");
            SolutionHandler.CopyFile(contentFolder.ProjectItems, "Site.css");

            var controllerfolder =Project.ProjectItems.AddFolder("Controllers", "");
            SolutionHandler.CreateModuleFromTemplate(controllerfolder.ProjectItems, "HomeController.cs", "HomeController.cs", variables);

            variables.Remove("rootnamespace");
            variables.Remove("RegisterPServer");
        }
    }
}
