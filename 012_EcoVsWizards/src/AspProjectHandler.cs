/*
 * Generates the items of an ASP.NET web application project from templates, with three flags fixed
 * at construction choosing which optional items appear. CreateProject builds the project from the
 * "Asp" template, and AddItems then fills it through Project.ProjectItems, so the project must
 * exist before AddItems runs. AddItems seeds the shared variables dictionary with namespace and
 * assembly identity values. It then always adds Web.config, a readme and assembly info, and adds
 * Global.asax, a data-source web form with an auto form and pager images, and a web service only
 * when their flags are set.
 */
using System.Collections.Generic;

namespace Eco.VsWizards
{
    class AspProjectHandler : ProjectHandler
    {
        /// <summary>
        /// Option flags set once in the constructor; each one turns a group of items in AddItems on
        /// or off.
        /// </summary>
        private readonly bool addGlobalAsax;
        private readonly bool addEDSWebForm;
        private readonly bool addWebService;

        public AspProjectHandler(SolutionHandler solutionHandler,
                                      string rootNameSpace,
                                      string languageExtension,
                                      bool addGlobalAsax,
                                      bool addEDSWebForm,
                                      bool addWebService,
                                      string projectName, string targetDir,
                                      string projectExtension)
            : base(solutionHandler, rootNameSpace, projectName, targetDir, languageExtension, projectExtension)
        {
            this.addEDSWebForm = addEDSWebForm;
            this.addGlobalAsax = addGlobalAsax;
            this.addWebService = addWebService;
        }

        /// <summary>
        /// Creates a page and its code file from templates sharing a base name, plus a designer
        /// file when addDesigner is true. For example, base "WebAutoForm", class "AutoForm" and
        /// suffix ".aspx" create AutoForm.aspx, then the files named by
        /// CodeFileName("AutoForm.aspx") and CodeFileName("AutoForm.aspx.designer"). Only the item
        /// of the page file is returned.
        /// </summary>
        private EnvDTE.ProjectItem CreateAspModuleFromTemplate(EnvDTE.ProjectItems pi, string baseTemplateName, string className, bool addDesigner, string suffix, Dictionary<string, string> variables)
        {
            variables["safeitemname"] = className;
            var aspxitem = SolutionHandler.CreateModuleFromTemplate(pi, baseTemplateName + suffix, className + suffix, variables);
            SolutionHandler.CreateModuleFromTemplate(pi, CodeFileName(baseTemplateName + suffix), CodeFileName(className + suffix), variables);
            if (addDesigner)
                SolutionHandler.CreateModuleFromTemplate(pi, CodeFileName(baseTemplateName + suffix + ".designer"), CodeFileName(className + suffix + ".designer"), variables);
            // Removed so later templates do not see this class name; any safeitemname the caller
            // had set before the call is lost too.
            variables.Remove("safeitemname");
            return aspxitem;
        }

        public override void CreateProject(Dictionary<string, string> variables)
        {
            // Only VB projects get the extra properties step, and it uses the same "Asp" key as
            // the project creation that follows.
            if (LanguageExtension == "vb")
                AddProperties("Asp", variables);

            CreateProject("Asp", variables);
        }

        public override void AddItems(Dictionary<string, string> variables)
        {
            //Intentionally try to keep variable values according to macros are checked
            variables["rootnamespace"] = NameSpace;
            // AssemblyVersion and PublicKeyToken are not removed at the end, so they stay in the
            // caller's dictionary after AddItems returns.
            variables["AssemblyVersion"] = AssemblyVersion;
            variables["PublicKeyToken"] = PublicKeyTokenString;
            // This handler sets RegisterPServer to false, while the IIS persistence server handler
            // sets it to true.
            variables["RegisterPServer"] = "false";

            if(addGlobalAsax)
                SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Global.asax", "Global.asax", variables);
            SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "Web.config", "Web.config", variables);
            AddReadMe("WebApp", variables);
            AddAssemblyInfo(variables);

            if (addEDSWebForm)
            {
                // Only the data-source web form is registered for opening; the auto form is
                // created but not opened.
                var webform= CreateAspModuleFromTemplate(Project.ProjectItems, "EcoDataSourceWebForm", "WebForm1", true, ".aspx", variables);
                RegisterModuleForOpening(webform);
                CreateAspModuleFromTemplate(Project.ProjectItems, "WebAutoForm", "AutoForm", true, ".aspx", variables);

                // The eight pager images, First, Last, Next and Previous in enabled and disabled
                // states, go into a new Images folder.
                var imgFolder=Project.ProjectItems.AddFolder("Images", "");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "FirstDisabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "FirstEnabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "LastDisabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "LastEnabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "NextDisabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "NextEnabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "PreviousDisabled.gif");
                SolutionHandler.CopyFile(imgFolder.ProjectItems, "PreviousEnabled.gif");
            }

            if (addWebService)
            {
                // The web service has no designer file, so addDesigner is false.
                CreateAspModuleFromTemplate(Project.ProjectItems, "WebService", "WebService1", false, ".asmx", variables);
            }

            // Only the two keys that are meant to be temporary are removed; safeitemname was
            // already removed by each page creation.
            variables.Remove("rootnamespace");
            variables.Remove("RegisterPServer");
        }
    }
}
