namespace Eco.VsWizards
{
	/// <summary>
	/// Project handler for a desktop WinForms app whose start item is a form named Form1.
	/// </summary>
	class WinformProjectHandler:ProjectHandler
	{
		const string WinFormClassName="Form1";
		private EnvDTE.ProjectItem mainformItem=null;
		
		public WinformProjectHandler(SolutionHandler solutionHandler,string rootNameSpace,string languageExtension,
			string projectName, string targetDir, string projectExtension):
			base(solutionHandler,rootNameSpace,projectName,targetDir,languageExtension,projectExtension)
		{}

		public override void AddItems(System.Collections.Generic.Dictionary < string, string> variables)
		{
			variables["rootnamespace"]=NameSpace;
			// Set before the form and program templates are expanded so they can refer to the class
			// name.
			variables["WinFormClassName"]=WinFormClassName;
            variables["safeprojectname"] = Project.Name;

            // The form gets its designer file, and is opened in the forms designer.
            mainformItem=CreateCodeModuleFromTemplate(Project.ProjectItems,"Form1","Form1",true,variables);
			RegisterModuleForOpening(mainformItem,EnvDTE.Constants.vsViewKindDesigner);
            if (LanguageExtension != "vb")
                CreateCodeModuleFromTemplate(Project.ProjectItems, "Program", "Program", false, variables);
            AddAssemblyInfo(variables);
            variables.Remove("rootnamespace");
			// Removed before the readme so its template sees neither value.
			variables.Remove("WinFormClassName");
			AddReadMe("Winform",variables);
		}

		public override void CreateProject(System.Collections.Generic.Dictionary < string, string> variables)
		{
            // Only needed while the project template is expanded, then removed.
            variables["WinFormClassName"]=WinFormClassName;
			AddProperties("Winform",variables);
			CreateProject("Winform",variables);
            variables.Remove("WinFormClassName");
        }
		
	}
}
