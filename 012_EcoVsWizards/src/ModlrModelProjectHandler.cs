/*
 * Builds a model project that starts out with a small sample model. SetVariables derives the
 * package names from PackageName. AddItems generates fresh GUIDs for the model elements and
 * creates the .ecomdl model file with its package, diagram and spans files nested under it. It
 * marks the spans file as an embedded resource. It then creates two sample classes and a package
 * class, each with its .eco file, inside the item named after the package. The GUID and package
 * keys are left in the dictionary; only rootnamespace and ProjectFile are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Eco.VsWizards
{
    class ModlrModelProjectHandler : ModelProjectHandler
    {
        private string m_ModelName;

        public ModlrModelProjectHandler(SolutionHandler solutionHandler,
                                   string rootNameSpace,
                                   string languageExtension,
                                   string packageName,
                                   string projectName,
                                   string targetDir,
                                   string projectExtension,
                                   string modelName)
            : base(solutionHandler, rootNameSpace, languageExtension, packageName, projectName, targetDir, projectExtension)
        {
            m_ModelName = modelName;
        }
        public string ModelName
        {
            get { return m_ModelName; }
        }

        public override void SetVariables(Dictionary<string, string> variables)
        {
            // For PackageName "My.Pkg", pname is "My_PkgPackage", the field type is
            // "My.Pkg.My_PkgPackage" and the field name is
            // "IncludeEcoPackage_My.Pkg_My_PkgPackage".
            string pname = PackageName.Replace(".", "_") + "Package";
            variables["PackageFieldType"] = string.Format("{0}.{1}", PackageName, pname);
            variables["PackageFieldName"] = string.Format("{0}{1}_{2}","IncludeEcoPackage_", PackageName , pname);
            variables["PackageName"] = PackageName;
            variables["PackageCodeName"] = pname;
        }

        public override void CreateProject(Dictionary<string, string> variables)
        {
            if (LanguageExtension == "vb")
                AddProperties("ModlrModel", variables);

            CreateProject("ModlrModel", variables);
            // This runs after CreateProject because it writes to the created Project.
            if (LanguageExtension == "vb")
            {
                Project.Properties.Item("RootNamespace").Value = ""; //do not use Project.Name
            }
        }

        public override void AddItems(Dictionary<string, string> variables)
        {
            // Each NewGuid call returns a new value, so each new project gets its own ids for the
            // package, classes, diagram and links.
            string packageId = System.Guid.NewGuid().ToString();
            string diagramId = System.Guid.NewGuid().ToString();
            string diagramName = "Diagram1";

            variables["PackageId"] = packageId;
            variables["Class1Id"] = System.Guid.NewGuid().ToString();
            variables["Class2Id"] = System.Guid.NewGuid().ToString();
            variables["Attribute1Id"] = System.Guid.NewGuid().ToString();
            variables["NameId"] = System.Guid.NewGuid().ToString();
            variables["AssocId"] = System.Guid.NewGuid().ToString();
            variables["AssocEndClass1Id"] = System.Guid.NewGuid().ToString();
            variables["AssocEndClass2Id"] = System.Guid.NewGuid().ToString();
            variables["NameId"] = System.Guid.NewGuid().ToString();
            variables["DiagramId"] = diagramId;
            variables["DiagramName"] = diagramName;
            variables["PlacedClass1Id"] = System.Guid.NewGuid().ToString();
            variables["PlacedClass2Id"] = System.Guid.NewGuid().ToString();

            variables["AssocEndConnectionClass1Id"] = System.Guid.NewGuid().ToString();
            variables["AssocEndConnectionClass2Id"] = System.Guid.NewGuid().ToString();
            variables["SpanId"] = System.Guid.NewGuid().ToString();

            // A project file named "Model.csproj" gives ".\Model.csproj", a path relative to the
            // project folder.
            variables["ProjectFile"] = ".\\" + Path.GetFileName(Project.FullName);
            variables["PackageNameSpace"] = PackageName;
            variables["rootnamespace"] = NameSpace;

            // The item is named after the package and sits under the project's directory; all
            // three class code files are created inside it.
            var csfolder = ProjectHandler.EnsuredItemByName(Project.ProjectItems, Path.GetDirectoryName(Project.FileName), PackageName);
            // The model file is the one opened for the user, and the package, diagram and spans
            // files are nested beneath it.
            var modelRootItem = SolutionHandler.CreateModuleFromTemplate(Project.ProjectItems, "EcoMdl.ecomdl", ModelName + ".ecomdl", variables);
            RegisterModuleForOpening(modelRootItem);
            
            SolutionHandler.CreateModuleFromTemplate(modelRootItem.ProjectItems, "PackageName.ecopkg", PackageName+".ecopkg", variables);
            SolutionHandler.CreateModuleFromTemplate(modelRootItem.ProjectItems, "DiagramId.ecodiag", diagramName+".ecodiag", variables);
            var spansFile = SolutionHandler.CreateModuleFromTemplate(modelRootItem.ProjectItems, "SampleViewModel.spans", "SampleViewModel.spans", variables);
            // Only the BuildAction property is changed, and the loop stops at the first match; if
            // there is no such property, the build action is left as it is.
            foreach (EnvDTE.Property el in spansFile.Properties)
            {
                if (el.Name == "BuildAction")
                {
                    el.Value = VSLangProj.prjBuildAction.prjBuildActionEmbeddedResource;
                    break;
                }
            } //foreach (EnvDTE.Property el in spansFile.Properties)
            // Each code module gets its matching .eco file nested under its own item, not under
            // the folder.
            EnvDTE.ProjectItem b1 = CreateCodeModuleFromTemplate(csfolder.ProjectItems, "ModlrBasicClass1", "Class1", false, variables);
            CreateCodeModuleFromTemplate(b1.ProjectItems, "ModlrBasicClass1.eco", "Class1.eco", false, variables);

            EnvDTE.ProjectItem b2 = CreateCodeModuleFromTemplate(csfolder.ProjectItems, "ModlrBasicClass2", "Class2", false, variables);
            CreateCodeModuleFromTemplate(b2.ProjectItems, "ModlrBasicClass2.eco", "Class2.eco", false, variables);

            EnvDTE.ProjectItem bp = CreateCodeModuleFromTemplate(csfolder.ProjectItems, "ModlrBasicPackage", PackageName, false, variables);
            CreateCodeModuleFromTemplate(bp.ProjectItems, "ModlrBasicPackage.eco", PackageName + ".eco", false, variables);

            AddReadMe("ModlrModel", variables);
            AddAssemblyInfo(variables);

            variables.Remove("rootnamespace");
            variables.Remove("ProjectFile");
        }
    }
}
