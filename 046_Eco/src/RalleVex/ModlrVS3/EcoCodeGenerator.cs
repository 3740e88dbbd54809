using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using EnvDTE;
using Eco.Ide;
using Eco.ModelLayer;
using Eco.ModelLayer.CodeGen;
using Eco.UmlCodeAttributes;
using Modlr.Logic;
using Modlr.Logic.NoUI;
using ModlrExtendedModelLayer;
using Package = Eco.ModelLayer.Package;

namespace RalleVex.ModlrVS3
{
    /// <summary>
    /// Generates the code of a model file into the project that holds it. The model is read from
    /// disk (.ecomdl folder or .modlr zip); every package gets Name.cs (the user's partial half,
    /// written once) and Name.eco.cs (the generated half: model attributes, associations and their
    /// extenders, enumerations), every class likewise. The language follows the project file
    /// (.csproj C#, .vbproj Visual Basic). Which generated halves are written again is up to the
    /// ForceCodegenEnum: all of them, those whose model checksum differs from the [Checksum] in
    /// their file, or those older than the model file. The model's view model, action and report
    /// sub-files are added to the project as embedded resources, where the run time finds them.
    /// </summary>
    public static class EcoCodeGenerator
    {
        public const string GeneratedSuffix = ".eco";

        private static readonly string[] EmbeddedResourceExtensions = { ".spans", ".actions", ".report" };

        /// <summary>
        /// The editor's entry: the model file's project comes from the IDE service of the running
        /// environment; errors are shown, not thrown.
        /// </summary>
        public static void GenerateCode(Func<Type, object> getService, string fileName, ForceCodegenEnum force)
        {
            try
            {
                _DTE dte = getService(typeof(_DTE)) as _DTE;
                ProjectItem modelItem = dte.Solution.FindProjectItem(fileName);
                IIdeService ideService = EcoIdeIntegration.GetService(typeof(IIdeService)) as IIdeService;
                IIdeProject project = ideService.GetOwningProject(new ProjectItemSite(modelItem));
                List<string> resources = new List<string>();
                GenerateCode(fileName, project, force, resources);
                foreach (string resource in resources)
                {
                    ProjectItem item = dte.Solution.FindProjectItem(resource);
                    if (item != null)
                        SetEmbedResource(item);
                }
                WPFForceRedraw();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(ModelLayerStringRes.sUnableToGenerateCode(e.Message), "Code generation");
            }
        }

        /// <summary>
        /// Loads the model file and writes its code into project, beside the model file. Returns
        /// the source files written; embeddedResources (if given) receives the model's resource
        /// sub-files, which are added to the project too.
        /// </summary>
        public static List<string> GenerateCode(string modelFileName, IIdeProject project, ForceCodegenEnum force, List<string> embeddedResources)
        {
            EcoModelLayerSpace_WithDiagrams es = new EcoModelLayerSpace_WithDiagrams(AppCompleteGenericCommon.Common.LoadTypeDictionary());
            es.Active = true;
            List<string> modelFiles = new List<string>();
            modelFiles.Add(modelFileName);
            ModelConsistencyResult res;
            if (modelFileName.EndsWith(".ecomdl", StringComparison.OrdinalIgnoreCase))
            {
                EcoMdlHandlerBase handler = new EcoMdlHandlerBase(es);
                res = handler.Load(modelFileName, false);
                modelFiles.AddRange(handler.Files);
            }
            else
                res = ModlrFileHandler.LoadModlrFile(es, modelFileName, false, false, null);
            if (res.HasErrors)
                throw new InvalidOperationException(res.Errors);

            DateTime modelTime = DateTime.MinValue;
            foreach (string f in modelFiles)
                if (File.Exists(f) && File.GetLastWriteTimeUtc(f) > modelTime)
                    modelTime = File.GetLastWriteTimeUtc(f);

            List<string> written = GenerateCode(es, Path.GetDirectoryName(Path.GetFullPath(modelFileName)), project, force, modelTime);
            foreach (string f in modelFiles)
                if (Array.IndexOf(EmbeddedResourceExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                {
                    if (!project.ContainsFile(f))
                        project.AddNewTextFile(f, File.ReadAllText(f));
                    if (embeddedResources != null)
                        embeddedResources.Add(f);
                }
            return written;
        }

        /// <summary>
        /// Writes the code of the model in es into dir. modelTime is when the model last changed
        /// (ForceCodegenEnum.DoAllBasedOnTouchTime regenerates what is older).
        /// </summary>
        public static List<string> GenerateCode(EcoModelLayerSpace es, string dir, IIdeProject project, ForceCodegenEnum force, DateTime modelTime)
        {
            TargetLanguage language = GetTargetLanguage(project.FileName);
            CodeDomProvider provider = GetCodeDomProvider(language);
            string ext = "." + provider.FileExtension.TrimStart('.');

            Dictionary<string, Class> allClasses = new Dictionary<string, Class>();
            List<Package> packages = new List<Package>();
            foreach (Package p in es.AllPackages)
                if (!es.IsReferencedPackage(p))
                    packages.Add(p);
            foreach (Class c in es.AllInstances<Class>())
                allClasses[c.Name] = c;
            CheckNames(provider, packages, allClasses.Values);

            CodeGenGoverningInfo info = new CodeGenGoverningInfo(force == ForceCodegenEnum.DoAllNoMatterWhat);
            List<string> written = new List<string>();
            foreach (Package p in packages)
            {
                PackageGenerator pg = new PackageGenerator(p, language, es);
                string ecoFile = Path.Combine(dir, p.RuntimeName + GeneratedSuffix + ext);
                if (ShouldGenerate(info, p.id, info.GetChecksum(p), ecoFile, force, modelTime))
                    Write(project, provider, pg.GeneratePackageEco(info), ecoFile, written);
                string userFile = Path.Combine(dir, p.RuntimeName + ext);
                if (!File.Exists(userFile))
                    Write(project, provider, pg.GeneratePackage(), userFile, written);

                foreach (ModelElement me in p.OwnedElement)
                {
                    Class c = me as Class;
                    if (c == null)
                        continue;
                    ClassGenerator cg = new ClassGenerator(c, language, es, allClasses);
                    ecoFile = Path.Combine(dir, c.RuntimeName + GeneratedSuffix + ext);
                    if (ShouldGenerate(info, c.id, info.GetChecksum(c), ecoFile, force, modelTime))
                        Write(project, provider, cg.GenerateClassEco(info), ecoFile, written);
                    userFile = Path.Combine(dir, c.RuntimeName + ext);
                    if (!File.Exists(userFile))
                        Write(project, provider, cg.GenerateClass(), userFile, written);
                }
            }
            return written;
        }

        /// <summary>.vbproj gives Visual Basic, .oxygene Oxygene, any other project C#.</summary>
        public static TargetLanguage GetTargetLanguage(string projectFileName)
        {
            string ext = Path.GetExtension(projectFileName ?? "").ToLowerInvariant();
            if (ext == ".vbproj")
                return TargetLanguage.VisualBasic;
            if (ext == ".oxygene")
                return TargetLanguage.Oxygene;
            return TargetLanguage.CSharp;
        }

        private static CodeDomProvider GetCodeDomProvider(TargetLanguage language)
        {
            switch (language)
            {
                case TargetLanguage.CSharp: return new Microsoft.CSharp.CSharpCodeProvider();
                case TargetLanguage.VisualBasic: return new Microsoft.VisualBasic.VBCodeProvider();
                default: throw new InvalidOperationException(ModelLayerStringRes.sUnableToGenerateCode("no code provider for " + language));
            }
        }

        /// <summary>Package, class and attribute names must be identifiers of the target language.</summary>
        private static void CheckNames(CodeDomProvider provider, List<Package> packages, IEnumerable<Class> classes)
        {
            List<string> refused = new List<string>();
            foreach (Package p in packages)
                if (!provider.IsValidIdentifier(p.RuntimeName))
                    refused.Add(p.Name);
            foreach (Class c in classes)
            {
                if (!provider.IsValidIdentifier(c.RuntimeName))
                    refused.Add(c.Name);
                foreach (Feature f in c.Feature)
                    if (f is Eco.ModelLayer.Attribute && !provider.IsValidIdentifier(f.RuntimeName))
                        refused.Add(c.Name + "." + f.Name);
            }
            if (refused.Count > 0)
                throw new InvalidOperationException(ModelLayerStringRes.sUnableToGenerateCode("these names are not valid identifiers: " + string.Join(", ", refused)));
        }

        private static bool ShouldGenerate(CodeGenGoverningInfo info, string id, int modelChecksum, string ecoFile, ForceCodegenEnum force, DateTime modelTime)
        {
            if (!File.Exists(ecoFile))
                return true;
            if (force == ForceCodegenEnum.DoAllBasedOnTouchTime)
                return File.GetLastWriteTimeUtc(ecoFile) < modelTime;
            info.FurtherInitBasedOnCodeAttributes(id, ReadChecksum(ecoFile));
            return info.ShouldCodeGenThis(id);
        }

        private static readonly Regex ChecksumInCode = new Regex(@"Checksum(?:Attribute)?\((-?\d+)\)");

        /// <summary>The value of the first [Checksum] in a generated file; -1 when there is none.</summary>
        private static int ReadChecksum(string ecoFile)
        {
            Match m = ChecksumInCode.Match(File.ReadAllText(ecoFile));
            return m.Success ? int.Parse(m.Groups[1].Value) : -1;
        }

        private static void Write(IIdeProject project, CodeDomProvider provider, CodeCompileUnit unit, string fileName, List<string> written)
        {
            StringWriter sw = new StringWriter();
            CodeGeneratorOptions options = new CodeGeneratorOptions();
            options.BracingStyle = "C";
            provider.GenerateCodeFromCompileUnit(unit, sw, options);
            // the extender classes are named STATIC_%%_... in the CodeDOM: static classes, which CodeDOM cannot declare
            string code = sw.ToString().Replace("public class STATIC_%%_", "public static class ").Replace("Public Class STATIC_%%_", "Public Module ");
            if (project.ContainsFile(fileName))
                File.WriteAllText(fileName, code);
            else
                project.AddNewTextFile(fileName, code);
            written.Add(fileName);
        }

        /// <summary>Makes the item an embedded resource of its project's assembly.</summary>
        public static void SetEmbedResource(ProjectItem item)
        {
            item.Properties.Item("BuildAction").Value = VSLangProj.prjBuildAction.prjBuildActionEmbeddedResource;
        }

        /// <summary>
        /// Lets the WPF dispatcher of the calling thread process everything down to rendering, so
        /// the IDE's windows show a change made just before.
        /// </summary>
        public static void WPFForceRedraw()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }

        /// <summary>A site that answers ProjectItem with the model file's item (what IIdeService.GetOwningProject asks).</summary>
        private sealed class ProjectItemSite : IServiceProvider
        {
            private readonly ProjectItem item;

            public ProjectItemSite(ProjectItem item)
            {
                this.item = item;
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(ProjectItem) ? item : null;
            }
        }
    }
}
