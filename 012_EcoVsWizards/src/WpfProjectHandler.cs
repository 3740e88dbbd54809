/*
 * Builds a desktop WPF project from templates through the ProjectHandler base and a shared
 * variables dictionary. CreateProject sets WpfFormClassName only while the "Wpf" templates expand.
 * AddItems adds Window1.xaml and queues it to open, adds App.xaml for non-VB languages, then
 * assembly info and the readme.
 */
namespace Eco.VsWizards
{
	class WpfProjectHandler:ProjectHandler
	{
		const string WpfFormClassName="Window1";
		private EnvDTE.ProjectItem mainformItem=null;
		
		public WpfProjectHandler(SolutionHandler solutionHandler,string rootNameSpace,string languageExtension,
			string projectName, string targetDir, string projectExtension):
			base(solutionHandler,rootNameSpace,projectName,targetDir,languageExtension,projectExtension)
		{}

		public override void AddItems(System.Collections.Generic.Dictionary < string, string> variables)
		{
			variables["rootnamespace"]=NameSpace;
			variables["WpfFormClassName"]=WpfFormClassName;
            variables["safeprojectname"] = Project.Name;

            mainformItem=CreateCodeModuleFromTemplate(Project.ProjectItems,"Window1.xaml","Window1.xaml",false,variables);
			RegisterModuleForOpening(mainformItem,"{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");
            if (LanguageExtension != "vb")
            {
                EnvDTE.ProjectItem item = CreateCodeModuleFromTemplate(Project.ProjectItems, "App.xaml", "App.xaml", false, variables);
                // Setting ItemType to ApplicationDefinition turns App.xaml into the application
                // entry point instead of a plain page.
                item.Properties.Item("ItemType").Value = "ApplicationDefinition";
            }
            AddAssemblyInfo(variables);
            // Both keys are removed before the readme expands, which leaves the caller's
            // dictionary without them while safeprojectname remains.
            variables.Remove("rootnamespace");
			variables.Remove("WpfFormClassName");
			AddReadMe("Wpf",variables);
		}

		public override void CreateProject(System.Collections.Generic.Dictionary < string, string> variables)
		{
            variables["WpfFormClassName"]=WpfFormClassName;
			AddProperties("Wpf",variables);
			CreateProject("Wpf",variables);
            variables.Remove("WpfFormClassName");
        }
		
	}
}
