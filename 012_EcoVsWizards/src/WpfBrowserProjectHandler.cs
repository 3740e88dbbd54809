/*
 * Builds a WPF browser project from templates, working through the ProjectHandler base and a
 * shared variables dictionary. CreateProject sets WpfFormClassName only while the "Wpf" properties
 * and project templates expand. AddItems then adds Page1.xaml and queues it to open, adds an
 * application definition unless the language is VB, and finishes with assembly info and the
 * readme.
 */
namespace Eco.VsWizards
{
	class WpfBrowserProjectHandler:ProjectHandler
	{
		const string WpfFormClassName = "Page1";
		private EnvDTE.ProjectItem mainformItem=null;
		
		public WpfBrowserProjectHandler(SolutionHandler solutionHandler,string rootNameSpace,string languageExtension,
			string projectName, string targetDir, string projectExtension):
			base(solutionHandler,rootNameSpace,projectName,targetDir,languageExtension,projectExtension)
		{}

		public override void AddItems(System.Collections.Generic.Dictionary < string, string> variables)
		{
			variables["rootnamespace"]=NameSpace;
			variables["WpfFormClassName"]=WpfFormClassName;
            variables["safeprojectname"] = Project.Name;

            mainformItem=CreateCodeModuleFromTemplate(Project.ProjectItems,"Page1.xaml","Page1.xaml",false,variables);
			RegisterModuleForOpening(mainformItem,"{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");
            if (LanguageExtension != "vb")
            {
                EnvDTE.ProjectItem item = CreateCodeModuleFromTemplate(Project.ProjectItems, "AppBrowser.xaml", "BrowserApp.xaml", false, variables);
                // ApplicationDefinition makes the WPF build treat this XAML as the application
                // entry rather than as an ordinary page.
                item.Properties.Item("ItemType").Value = "ApplicationDefinition";
            }
            AddAssemblyInfo(variables);
			// These two keys come out before the readme expands, so neither it nor any later user
			// of the shared dictionary sees them, while safeprojectname stays set.
			variables.Remove("rootnamespace");
			variables.Remove("WpfFormClassName");
			AddReadMe("WpfBrowser",variables);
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
