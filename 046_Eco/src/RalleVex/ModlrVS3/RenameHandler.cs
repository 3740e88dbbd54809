/*
 * Brings generated source files in a Visual Studio project back in line with a model after model
 * elements are renamed or moved to another namespace. The constructor indexes the model's
 * packages, classes, features and associations by id. HandleProjectAsync then walks the project
 * tree through each main file's companion file, its namespaces, classes and properties, reads the
 * id from each UmlElement attribute, and compares the code name with the model's runtime name.
 * Each walk stops at the first change and is started again, so the code model is reread after
 * every edit, while completed-item markers keep finished parts from being revisited. File renames
 * for classes are queued during the walk and carried out after it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using EnvDTE;
using EnvDTE80;
using Eco.ModelLayer;
using System.Windows.Forms;
using Eco.ModelLayer.CodeGen;
using System.Windows.Threading;
using Eco.UmlCodeAttributes;
using System.IO;
using Microsoft.VisualStudio.Shell;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Package = Eco.ModelLayer.Package;

namespace RalleVex.ModlrVS3

{

    public class RenameHandler : AbstractRenameHandler
    {

        /// <summary>
        /// One queued file operation: the project item, the old and new class names whose text is
        /// replaced in item names, and the item's full path when queued. IsReallyDelete separates
        /// deletes from renames when the queue is processed.
        /// </summary>
        internal class FileOnRenameOrRemove
        {
            internal EnvDTE.ProjectItem ProjectItem { get; set; }
            internal string OldName { get; set; }
            internal string NewName { get; set; }
            internal bool IsReallyDelete { get; set; }
            internal string FileNameFullCurrent { get; set; }
        }

        /// <summary>
        /// Extension without the leading dot, e.g. "cs"; callers prepend the dot or build
        /// "Name.eco.cs" from it.
        /// </summary>
        private readonly string m_FileExtension;

        /// <summary>
        /// Only the key matters; the stored value is never read. Keys are project item collections,
        /// classes, features and associations that need no further work.
        /// </summary>
        public void MarkItemCompleted(object me)
        {
            m_HandledItems[me] = true;
        }

        public bool IsItemCompleted(object me)
        {
            return m_HandledItems.ContainsKey(me);
        }

        /// <summary>
        /// Lookups by model id, filled once by the constructor; ids found in UmlElement attributes
        /// in code are matched against them.
        /// </summary>
        private readonly Dictionary<String, Package> m_Packages = new Dictionary<String, Package>();
        private readonly Dictionary<String, Class> m_Classes = new Dictionary<String, Class>();
        /// <summary>
        /// Keyed by the file a class's code was generated into; when two classes name the same
        /// file, the later one wins.
        /// </summary>
        private readonly Dictionary<String, Class> m_ClassesByFileName = new Dictionary<String, Class>();
        private readonly Dictionary<String, Feature> m_Features = new Dictionary<String, Feature>();
        private readonly Dictionary<String, Association> m_Associations = new Dictionary<String, Association>();
        /// <summary>
        /// Names of code classes whose id matched no package, class or association.
        /// </summary>
        private readonly List<String> m_ObsoleteFiles = new List<String>();
        private readonly Dictionary<Object, Boolean> m_HandledItems = new Dictionary<Object, Boolean>();
        /// <summary>
        /// Elements whose file namespace has already been rewritten; later passes treat their
        /// namespace as settled even if the code model still reports the old name.
        /// </summary>
        private readonly Dictionary<ModelElement, bool> m_FixedNameSpace = new Dictionary<ModelElement, Boolean>();
        private EcoModelLayerSpace ecoSpace;

        /// <summary>
        /// Packages are indexed in list order. A duplicate package id makes Dictionary.Add throw,
        /// and duplicate class, feature or association ids throw from BuildDictionaries.
        /// </summary>
        public RenameHandler(IList<Package> packages, String fileExtension, TargetLanguage targetLanguage, EcoModelLayerSpace ecoSpace)
            : base(targetLanguage)
        {
            foreach (Package package in packages)
            {
                m_Packages.Add(package.id, package);
                BuildDictionaries(package);
            }
            m_FileExtension = fileExtension;
            this.ecoSpace = ecoSpace;
        }



        /// <summary>
        /// Filled by the walk through RenameProjectItemAsync and created afresh by each
        /// HandleProjectAsync call; this field and cgph are only set there, so the walk relies on
        /// that method having run first.
        /// </summary>
        List<FileOnRenameOrRemove> _listFilesThatAreRenamedOrRemoved;
        CodeGenProgressHandler cgph;



        /// <summary>
        /// Returns true if at least one rename or namespace change was made.
        /// </summary>
        public async Task<bool> HandleProjectAsync(EnvDTE.Project project, CodeGenProgressHandler cgph,CodeGenGoverningInfo forceRegen, Solution solution)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            this.cgph = cgph;

            bool changed = false;
           
            _listFilesThatAreRenamedOrRemoved = new List<FileOnRenameOrRemove>();

            // Each pass returns true after one change and is run again from the top, because the
            // edited code model and item names invalidate the enumerations in progress. Passes end
            // when one finds nothing to change; parts marked completed are skipped, so later
            // passes do less work.
            while (await HandleProjectItemsAsync(project.ProjectItems, forceRegen))
            {
                changed = true;
            }

            // File renames run only after the walk, so renaming files does not disturb items still
            // being enumerated.
            foreach (FileOnRenameOrRemove renameop in _listFilesThatAreRenamedOrRemoved)
            {
                if (!renameop.IsReallyDelete)
                {
                    await DoTheRenameOfFilePairAsync(renameop);
                }
            }

            foreach (FileOnRenameOrRemove renameop in _listFilesThatAreRenamedOrRemoved)
            {
                if (renameop.IsReallyDelete)
                {
                }
            }
            
            return changed;
        }

      

        /// <summary>
        /// Returns true as soon as one descendant reports a change; the collection is marked
        /// completed only when every item was checked with no change.
        /// </summary>
        private async Task<Boolean> HandleProjectItemsAsync(ProjectItems projectItems, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            if (IsItemCompleted(projectItems)) return false;
            foreach (EnvDTE.ProjectItem p in projectItems)
            {
                // Items of this kind with the configured extension are treated as main source
                // files; items of the kind checked below are descended into recursively.
                if (String.Equals(p.Kind, "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}", StringComparison.InvariantCultureIgnoreCase) && (Path.GetExtension(p.Name) == ("."+ m_FileExtension)))
                {
                    if (await HandleFileProjectItemAsync(p, forceRegen))
                    {
                        return true;
                    }
                }
                else if (String.Equals(p.Kind, "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}", StringComparison.InvariantCultureIgnoreCase))
                {   
                    if (await HandleProjectItemsAsync(p.ProjectItems, forceRegen))
                    {
                        return true;
                    }
                }
            }
            MarkItemCompleted(projectItems);
            return false;
        }

        /// <summary>
        /// For a main file "Person.cs" with extension "cs", looks among its child items for
        /// "Person.eco.cs" and processes that one; returns false when no such child exists.
        /// </summary>
        public async Task<bool> HandleFileProjectItemAsync(EnvDTE.ProjectItem projectItem, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

            String ecoFileName = Path.GetFileNameWithoutExtension(projectItem.Name) + ".eco." + m_FileExtension;
            foreach (EnvDTE.ProjectItem p in projectItem.ProjectItems)
            {
                if (Path.GetFileName(p.Name) == ecoFileName)
                {
                    return await HandleFileEcoProjectItemAsync(p, projectItem, forceRegen);
                }
            }
            return false;
        }

        private async Task<Boolean> HandleFileEcoProjectItemAsync(EnvDTE.ProjectItem ecoprojectItem, EnvDTE.ProjectItem mainProjectItem, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            Class ecoClass;
            m_ClassesByFileName.TryGetValue(mainProjectItem.FileNames[0], out ecoClass);

            // Reading FileCodeModel can throw or give null; either case is treated as nothing to
            // change.
            FileCodeModel2 fileCodeModel;
            try
            {
                fileCodeModel = ecoprojectItem.FileCodeModel as FileCodeModel2;
            }
            catch
            {
                //Project is probably unloaded
                return false;
            }
            if (fileCodeModel == null)
            {
                return false;
            }
            // Only top-level namespaces are searched; classes outside a namespace are not
            // examined.
            foreach (CodeElement codeElement in fileCodeModel.CodeElements)
            {
                if (codeElement.Kind == vsCMElement.vsCMElementNamespace)
                {
                    if (await HandleCodeNameSpaceAsync(codeElement as CodeNamespace, mainProjectItem, forceRegen))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

      
        /// <summary>
        /// Only classes directly inside the namespace are handled; nested namespaces and nested
        /// classes are not visited.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> HandleCodeNameSpaceAsync(CodeNamespace codeNameSpace, EnvDTE.ProjectItem mainProjectItem, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            foreach (CodeElement codeElement in codeNameSpace.Children)
            {
                if (codeElement.Kind == vsCMElement.vsCMElementClass)
                {
                    if (await HandleCodeClassAsync(codeElement as CodeClass2, mainProjectItem, forceRegen))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private async Task<bool> HandleCodeClassAsync(CodeClass2 codeClass, EnvDTE.ProjectItem mainProjectItem, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            // Lets the UI thread process pending work between classes during a long walk.
            await Dispatcher.Yield();

            // The id is matched against classes first, then associations, then packages. A class
            // without a UmlElement id is ignored, and one with an unknown id is recorded as
            // obsolete.
            String id = GetId(codeClass.Attributes);
            if (id == null) return false;
            Class ecoClass;
            if (m_Classes.TryGetValue(id, out ecoClass))
            {
                // The checksum attribute text must parse as an integer, or int.Parse throws; a
                // class without the attribute passes -1.
                forceRegen.FurtherInitBasedOnCodeAttributes(ecoClass.id,int.Parse(FindCodeClassChecksum(codeClass)));
                return await HandleEcoClassAsync(ecoClass, codeClass, mainProjectItem, forceRegen);
            }
            Association assoc;
            if (m_Associations.TryGetValue(id, out assoc))
            {
                return await HandleEcoAssociationAsync(assoc, codeClass);
            }
            Package package;
            if (m_Packages.TryGetValue(id, out package))
            {
                return await HandleEcoPackageAsync(package, codeClass, mainProjectItem, forceRegen);
            }
            m_ObsoleteFiles.Add(codeClass.Name);
            return false;
        }

        /// <summary>
        /// Returns the raw argument text of the first attribute whose name equals the full name of
        /// ChecksumAttribute, or "-1" if there is none.
        /// </summary>
        public static string FindCodeClassChecksum(CodeClass2 codeClass)
        {
            foreach (CodeAttribute2 attr in codeClass.Attributes)
            {
                if (attr.Name == typeof(Eco.UmlCodeAttributes.ChecksumAttribute).FullName)
                {
                    String valueInCode = attr.Value;
                    return valueInCode;
                }
            }

            return "-1";
        }

       
        /// <summary>
        /// Returns true when the class name or the file's namespace was changed, which starts the
        /// walk again.
        /// </summary>
        private async Task<bool> HandleEcoPackageAsync(Package package, CodeClass2 codeClass, EnvDTE.ProjectItem mainProjectItem, CodeGenGoverningInfo forceRegen)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            String oldName = codeClass.Name;
            String newName = package.RuntimeName;
            // Once the namespace has been rewritten for this package it is no longer compared, so
            // a stale code model cannot cause repeated rewrites.
            bool nameSpaceChanged = !this.m_FixedNameSpace.ContainsKey(package) && codeClass.Namespace.Name != package.EffectiveNameSpace;
            if (((oldName != newName && !IgnoreNameDiff(package)) || nameSpaceChanged))
            {
                if (oldName != newName)
                {

                    CodeElement2 codeElement = codeClass as CodeElement2;
                    DoRename(codeElement, package, "package", newName);

                    // The file stem is replaced by package.Name, not RuntimeName. For example,
                    // with main file "Sales.cs" and package Trade, the child "Sales.eco.cs"
                    // becomes "Trade.eco.cs" and the main item becomes "Trade.cs"; children are
                    // renamed before the main item.
                    string oldFileName = Path.GetFileNameWithoutExtension(mainProjectItem.Name);
                    string newFileName = package.Name;
                    foreach (EnvDTE.ProjectItem pi in mainProjectItem.ProjectItems) pi.Name = pi.Name.Replace(oldFileName, newFileName);
                    
                    mainProjectItem.Name = mainProjectItem.Name.Replace(oldFileName, newFileName);

                    EnvDTE.ProjectItem owningProjectItem = mainProjectItem.Collection.Parent as EnvDTE.ProjectItem;

                    // An owning item of the descended-into kind whose name equals the old stem is
                    // renamed too, so a folder named after the package follows it.
                    if (owningProjectItem != null && String.Equals(owningProjectItem.Kind, "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}", StringComparison.InvariantCultureIgnoreCase) &&
                        owningProjectItem.Name == oldFileName)
                    {
                        owningProjectItem.Name = package.Name;
                    }
                }

                // Runs whenever the name or the namespace differs, and sets every top-level
                // namespace in the main file to the package's effective namespace.
                foreach (EnvDTE.CodeElement element in mainProjectItem.FileCodeModel.CodeElements)
                {
                    if (element is CodeNamespace)
                    {
                        element.Name = package.EffectiveNameSpace;
                        m_FixedNameSpace[package] = true;
                    }
                }
                return true;
            }
            else
            {
                //Nothing to do
                return false;
            }
        }

        
        /// <summary>
        /// Returns true after one rename in the class or in one of its properties. The class is
        /// marked completed and progress ticked only when nothing changed.
        /// </summary>
        private async Task<bool> HandleEcoClassAsync(Class ecoClass, CodeClass2 codeClass, EnvDTE.ProjectItem mainProjectItem, CodeGenGoverningInfo forceRegen)
        {
            Boolean flagAFileRename = false;
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            cgph.Label = "Comparing c# file checksum for " + ecoClass.Name;
            // Classes the governing info excludes from code generation are left untouched.
            if (!forceRegen.ShouldCodeGenThis(ecoClass.id)) return false;

            if (this.IsItemCompleted(ecoClass)) return false;

            // Same settled-namespace rule as for packages.
            bool nameSpaceChanged = !this.m_FixedNameSpace.ContainsKey(ecoClass) && codeClass.Namespace.Name != ecoClass.Package_.EffectiveNameSpace;

            String oldName = codeClass.Name;
            String newName = ecoClass.RuntimeName;
            
            if (((oldName != newName && !IgnoreNameDiff(ecoClass)) || nameSpaceChanged))
            {
                if (oldName != newName && !IgnoreNameDiff(ecoClass))
                {
                    CodeElement2 codeElement = codeClass as CodeElement2;
                    DoRename(codeElement, ecoClass, "class", newName);
                    flagAFileRename = true;
                }
                if(nameSpaceChanged)
                {
                    foreach (EnvDTE.CodeElement element in mainProjectItem.FileCodeModel.CodeElements)
                    {
                        if (element is CodeNamespace)
                        {
                            element.Name = ecoClass.Package_.EffectiveNameSpace;
                            m_FixedNameSpace[ecoClass] = true;
                        }
                    }
                }
                // Unlike package files, class files are not renamed here; the rename is queued and
                // carried out by HandleProjectAsync after the walk.
                if (flagAFileRename)
                {
                    //Switch filename                
                    RenameProjectItemAsync(mainProjectItem, oldName, newName);
                }
                return true;
            }
            else
            {
                //Nothing to do
                if (codeClass.Children!=null)
                {
                    // Properties are checked one at a time. The first one renamed returns true and
                    // leaves the class unmarked, so the next pass revisits it.
                    foreach (CodeElement codeElement in codeClass.Children)
                    {
                        if (codeElement.Kind == vsCMElement.vsCMElementProperty)
                        {
                            if (HandleCodeProperty(codeElement as CodeProperty)) {
                                return true;
                            }
                        }
                    }
                }
            }
            MarkItemCompleted(ecoClass);
            cgph.Tick();
            return false;
        }
		
		/// <summary>
		/// Captures the item's current full path through get_FileNames(0) alongside the names to be
		/// replaced.
		/// </summary>
		async System.Threading.Tasks.Task RenameProjectItemAsync(EnvDTE.ProjectItem item, String oldName, String newName)
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
            
            FileOnRenameOrRemove renameop = new FileOnRenameOrRemove { OldName = oldName, NewName = newName, ProjectItem = item, FileNameFullCurrent=item.get_FileNames((short)0) };
            _listFilesThatAreRenamedOrRemoved.Add(renameop);
           
        }

        /// <summary>
        /// Renames the main item and its first child by replacing every occurrence of OldName with
        /// NewName. With Person to Customer, "Person.cs" becomes "Customer.cs" and "Person.eco.cs"
        /// becomes "Customer.eco.cs".
        /// </summary>
        private async System.Threading.Tasks.Task DoTheRenameOfFilePairAsync(FileOnRenameOrRemove renameop)
        {
            EnvDTE.ProjectItem item = renameop.ProjectItem;
            string oldItemName = item.Name;
            string newItemName = item.Name.Replace(renameop.OldName, renameop.NewName);

            try
            {
                EnvDTE.ProjectItem theparentdir = item.Collection.Parent as EnvDTE.ProjectItem;
                EnvDTE.Project project = item.ContainingProject;

                bool isThisACoreProject = true;

                ProjectItem subitem = null;

                // Only the first child is taken, since the loop breaks on both paths. If clearing
                // DependentUpon throws, the child is still renamed.
                foreach (ProjectItem subitemiter in item.ProjectItems)
                {
                    subitem = subitemiter;
                    try
                    {
                        //Have to do this to break the  dependency links so they dont get renamed 
                        subitem.Properties.Item("DependentUpon").Value = null;
                        break;
                    }
                    catch
                    {
                        // The project type does not know the property DependentUpon
                        isThisACoreProject = false;

                        break;
                    }
                } 

                await Dispatcher.Yield();
                //Using this because VS UI might not update otherwise due to built in delays 
                EcoCodeGenerator.WPFForceRedraw();

                string newnameTopItem = item.Name.Replace(renameop.OldName, renameop.NewName);

                item.Name = newnameTopItem;

                if (subitem != null)
                {

                    //Using this because VS UI might not update otherwise due to built in delays 
                    EcoCodeGenerator.WPFForceRedraw();

                    string newnameSubItem = subitem.Name.Replace(renameop.OldName, renameop.NewName);
                    subitem.Name = newnameSubItem;

                    

                    //Using this because VS UI might not update otherwise due to built in delays 
                    EcoCodeGenerator.WPFForceRedraw();
                }

                if (subitem != null)
                {
                    // Links the child again to the top item's new name; projects without the
                    // property fail silently here, as they did above.
                    try
                    {
                        //Have to do this to fix the dependency relations after the rename
                        subitem.Properties.Item("DependentUpon").Value = newnameTopItem; //use the new top item name here
                    }
                    catch
                    {
                        //same story as above.
                    }
                }


            }
            catch (Exception ex)
            {
                // Any failure is reported with the names computed before renaming, and the
                // remaining queued renames still run.
                System.Windows.Forms.MessageBox.Show(String.Format("Failed to rename file {0} to {1}", oldItemName, newItemName) + " ex:" + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only if the property's id belongs to a known feature and that feature was
        /// renamed.
        /// </summary>
        private bool HandleCodeProperty(CodeProperty codeProperty)
        {
            ThreadHelper.ThrowIfNotOnUIThread("HandleCodeProperty");
            String id = GetId(codeProperty.Attributes);
            if (id == null) return false;
            Feature feature;
            if (m_Features.TryGetValue(id, out feature))
            {
                return HandleEcoFeature(feature, codeProperty);
            }
            return false;
        }

        private bool HandleEcoFeature(Feature feature, CodeProperty codeProperty)
        {
            ThreadHelper.ThrowIfNotOnUIThread("HandleEcoFeature");
            if (IsItemCompleted(feature)) return false;

            String oldName = codeProperty.Name;
            // A leading "@" escapes a keyword used as an identifier, so "@class" is compared as
            // "class" against the runtime name.
            if (oldName.StartsWith("@")) oldName = oldName.Substring(1);
            String newName = feature.RuntimeName;
            if (oldName != newName && !IgnoreNameDiff(feature))
            {
                CodeElement2 codeElement = codeProperty as CodeElement2;

                DoRename(codeElement, feature, "attribute", newName);
                // The feature is marked completed on both paths, so each feature is compared at
                // most once per handler.
                MarkItemCompleted(feature);
                return true;
            }
            else
            {
                //Nothing to do
                MarkItemCompleted(feature);
                return false;
            }
        }

        private async Task<bool> HandleEcoAssociationAsync(Association association, CodeClass2 codeClass)
        {
            // Uses the same name comparison as for features, but the association is marked
            // completed only after a rename, so an unchanged one is compared again on each pass.
            if (IsItemCompleted(association)) return false;
            String oldName = codeClass.Name;
            if (oldName.StartsWith("@")) oldName = oldName.Substring(1);
            String newName = association.RuntimeName;
            if (oldName != newName && !IgnoreNameDiff(association))
            {
                CodeElement2 codeElement = codeClass as CodeElement2;
                DoRename(codeElement, association, "association", newName);
                MarkItemCompleted(association);
                return true;

            }
            else
            {
                //Nothing to do
                return false;
            }
        }

        
        /// <summary>
        /// Returns the id from the first attribute named exactly "UmlElement" whose argument text
        /// matches. In C#, an argument like Id = "A1" yields A1, with spaces around "=" allowed;
        /// Visual Basic needs the Id:="A1" form with no spaces. Returns null when nothing matches.
        /// </summary>
        private String GetId(CodeElements attributes)
        {
            ThreadHelper.ThrowIfNotOnUIThread("GetId");
            String pattern;
            if (TargetLanguage == Eco.ModelLayer.CodeGen.TargetLanguage.VisualBasic)
            {
                pattern = @"Id:=""(?<1>[^""]*)""";
            }
            else
            {
                pattern = @"Id\s*=\s*""(?<1>[^""]*)""";
            }

            Regex input = new Regex(pattern);
            foreach (CodeAttribute attr in attributes)
            {
                if (attr.Name == "UmlElement")
                {
                    String value = attr.Value;

                    Match m = input.Match(value);
                    if (m.Success)
                    {
                        return m.Groups[1].Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Indexes only the direct owned elements of the given package, and each class's features
        /// along with it. Ids must be unique across all packages, since every package fills the
        /// same dictionaries; a duplicate throws InvalidOperationException naming both elements.
        /// </summary>
        private void BuildDictionaries(Package package)
        {


            foreach (ModelElement child in package.OwnedElement)
            {
                if (child is Class)
                {
                    Class ecoClass = child as Class;
                    if (m_Classes.ContainsKey(ecoClass.id)) throw new InvalidOperationException(String.Format("Class {0} and {1} have idential IDs, please make them unique", ecoClass.Name, m_Classes[ecoClass.id].Name));
                    m_Classes.Add(ecoClass.id, ecoClass);
                    if (!string.IsNullOrEmpty(ecoClass.CodeGeneratedInFile)) m_ClassesByFileName[ecoClass.CodeGeneratedInFile] = ecoClass;
                    foreach (Feature feature in ecoClass.Feature)
                    {
                        if (m_Features.ContainsKey(feature.id)) throw new InvalidOperationException(String.Format("Feature {0}.{1} and {2}.{3} have idential IDs, please make them unique", ecoClass.Name, feature.Name, m_Features[feature.id].Owner.Name, m_Features[feature.id].Name));
                        m_Features.Add(feature.id, feature);
                    }
                }
                else if (child is Association)
                {
                    Association association = child as Association;
                    if (m_Associations.ContainsKey(association.id)) throw new InvalidOperationException(String.Format("Association {0} and {1} have idential IDs, please make them unique", association.Name, m_Associations[association.id].Name));
                    m_Associations.Add(association.id, association);
                }
            }
        }
    }

}
#pragma warning restore VSTHRD010
