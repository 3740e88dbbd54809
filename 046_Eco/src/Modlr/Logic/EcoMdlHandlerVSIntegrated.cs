/*
 * Keeps a Visual Studio project in step with the files written when an .ecomdl model is saved. The
 * base handler calls PreSave, then OnEmittedFile, then AfterSave. PreSave renames existing project
 * items and increments a save counter. AfterSave, on the main thread, nests each sub-file under
 * the main file, sets embedding, deletes stale children and decrements the counter. While PreSave
 * renames items it raises the package's InternalRenameInProgress flag, so the package's rename
 * guard lets those renames through.
 */
using System.Collections.Generic;
using System.IO;
using Eco.Modlr.VisualStudioSupport;
using Eco.Modlr.ModelEditor;
using Eco.ModelLayer;
using EnvDTE;
using System.Xml.Linq;
using System.Linq;
using System;
using System.Windows.Forms;
using Eco.Modlr.IdeIntegration;
using RalleVex.ModlrVS3;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;

namespace Modlr.Logic
{
    /// <summary>
    /// Visual Studio-bound variant of the base handler: the model layer is written by the base, and
    /// this class mirrors the result into the project tree.
    /// </summary>
    public class EcoMdlHandlerVSIntegrated : Logic.NoUI.EcoMdlHandlerBase
    {
        /// <summary>
        /// The DTE, project and package are kept for the whole handler lifetime and used by every
        /// save hook.
        /// </summary>
        public EcoMdlHandlerVSIntegrated(EcoModelLayerSpace ecoSpace, EnvDTE._DTE dte, EnvDTE.Project project, ModlrVS3Package vspackage)
            : base(ecoSpace)
        {
            m_Dte = dte;
            m_Project = project;
            m_vspackage = vspackage;
        }

        /// <summary>
        /// Uses the default string EndsWith, which is case- and culture-sensitive, so "A.ECOPKG"
        /// does not match. The package also calls this to open these files read-only.
        /// </summary>
        public static bool FileIsEcoMdlSubFile(string filename)
        {
            return filename.EndsWith(".ecopkg") || filename.EndsWith(".ecodiag") || filename.EndsWith(".span") || filename.EndsWith(".spans") || filename.EndsWith(".actions") || filename.EndsWith(".snippets") || filename.EndsWith(".ecotag") || filename.EndsWith(".report") || filename.EndsWith(".modlrdoc");
        }

        private void UpdateProjectFiles(string mainFile, IEnumerable<string> subFiles)
        {
            // Every EnvDTE call below must run on the UI thread.
            ThreadHelper.ThrowIfNotOnUIThread();

            UpdateProjectFiles_SpecificProject(mainFile, subFiles, m_Project);
            bool windowIsEcoProject;
            // Looks for the same main file in another project of the solution, using the
            // FilterProjects.OnlySilverlight filter, so a linked copy gets the same nesting.
            Project otherProject = ProjectFileFinder.LocateFile(mainFile, m_Dte.Solution, out windowIsEcoProject, FilterProjects.OnlySilverlight);
            // The second pass runs only when a different project holds the file and
            // windowIsEcoProject came back false.
            if (!windowIsEcoProject && otherProject != null)
            {
                UpdateProjectFiles_SpecificProject(mainFile, subFiles, otherProject);
            }
        }

        private void UpdateProjectFiles_SpecificProject(string mainFile, IEnumerable<string> subFiles, Project proj)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            // Starts as every existing child of the main item; each child matched by a sub-file is
            // taken out, and whatever is left at the end is deleted.
            HashSet<ProjectItem> usedUpItems = new HashSet<ProjectItem>();

            try
            {
                ProjectItem itemToCheck = ProjectFileFinder.LocateFile(mainFile, proj);
                if (itemToCheck == null)
                {
                    // A main file not yet in the project is added first, so sub-files have a
                    // parent to nest under; a fresh item has no children to delete.
                    itemToCheck = proj.ProjectItems.AddFromFile(mainFile);
                }
                else
                {
                    foreach (ProjectItem sub in itemToCheck.ProjectItems)
                        usedUpItems.Add(sub);
                }

                string mainFileName = (string)itemToCheck.Properties.Item("FileName").Value;

                // Sub-files are looked up by their lowercased path, so the index keys must be
                // lowercased the same way.
                Dictionary<string, ProjectItem> items = ProjectFileFinder.IndexProjectItems(proj);
                foreach (string subFile in subFiles)
                {
                    ProjectItem foundItem = null;
                    items.TryGetValue(subFile.ToLower(), out foundItem);

                    if (foundItem == null)
                    {
                        // When the main item cannot hold children, a sub-file that is not in the
                        // project yet is skipped without an error.
                        if (itemToCheck.ProjectItems != null)
                        {
                            ProjectItem p = itemToCheck.ProjectItems.AddFromFile(subFile);

                            try
                            {
                                // Links the new child to the main file's name so it shows nested.
                                // Project types without DependentUpon throw, and that case is
                                // ignored.
                                p.Properties.Item("DependentUpon").Value = System.IO.Path.GetFileName(itemToCheck.FileNames[0]);
                            }
                            catch
                            {
                                //no big deal if there's no DependentUpon
                            }

                            DoEmbedResourceOnSelectedItems(subFile, p);
                        }
                    }
                    else
                    {

                        // An item found elsewhere in the project is relinked to the main file only
                        // if it is not already a direct child.
                        if (foundItem.Collection.Parent != itemToCheck)
                        {
                            try
                            {
                                foundItem.Properties.Item("DependentUpon").Value = System.IO.Path.GetFileName(itemToCheck.FileNames[0]);
                            }
                            catch
                            {
                                //no big deal if there's no DependentUpon
                            }
                        }
                        DoEmbedResourceOnSelectedItems(subFile, foundItem);
                        // Example: children {A.ecodiag, B.ecodiag} and sub-files {A.ecodiag,
                        // C.ecodiag}. A is kept, C is added, and B stays in the set and is deleted
                        // below.
                        usedUpItems.Remove(foundItem);
                    }
                }

                foreach (ProjectItem p in usedUpItems)
                {
                    try
                    {
                        //removes it from the project and the disk
                        p.Delete();
                    }
                    catch
                    {
                        //if there are problems, remove the file from the project at least
                        p.Remove();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this project is reported in a dialog and not rethrown, so the
                // second project in UpdateProjectFiles is still tried.
                MessageBox.Show(ex.Message, "Error updating project files", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// .spans, .report and .actions files are marked as embedded resources. Every other
        /// extension is left as it is.
        /// </summary>
        static void DoEmbedResourceOnSelectedItems(string fileName, ProjectItem newItem)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            if (fileName.EndsWith(".spans"))
            {
                EcoCodeGenerator.SetEmbedResource(newItem);
            }
            else if (fileName.EndsWith(".report"))
            {
                EcoCodeGenerator.SetEmbedResource(newItem);
            }
            else if (fileName.EndsWith(".actions"))
            {
                EcoCodeGenerator.SetEmbedResource(newItem);
            }
        }

        protected override void PreSave(string mainFile, Dictionary<string, string> renames)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            // Counted before the early return, so the count only balances if AfterSave runs once
            // for each PreSave.
            this._isInSave++;
            EnvDTE.ProjectItem item = ProjectFileFinder.LocateFile(mainFile, m_Project);

            // A main file that is not in m_Project has no items to rename.
            if (item == null) return;

            string pathTo = System.IO.Path.GetDirectoryName(mainFile);



            // renames maps old file name to new file name. Entries whose name is unchanged are
            // skipped.
            foreach (string oldName in renames.Keys)
            {
                if (renames[oldName] != oldName)
                {
                    // Old names are resolved in the main file's directory; a name with no project
                    // item is ignored.
                    string fullRenameFilePath = System.IO.Path.Combine(pathTo, oldName);
                    EnvDTE.ProjectItem toRename = ProjectFileFinder.LocateFile(fullRenameFilePath, m_Project);
                    if (toRename != null)
                    {
                        try
                        {
                            // Lets OnQueryRenameFiles in the package accept this rename of
                            // .ecopkg, .ecodiag, .ecotag or .modlrdoc items.
                            this.m_vspackage.InternalRenameInProgress = true;
                            try
                            {
                                // The nesting link is cleared before the rename and put back
                                // afterwards with the same value.
                                object oldDependentUpon = toRename.Properties.Item("DependentUpon").Value;
                                if (oldDependentUpon != null)
                                    toRename.Properties.Item("DependentUpon").Value = null;

                                toRename.Name = renames[oldName];

                                if (oldDependentUpon != null)
                                    toRename.Properties.Item("DependentUpon").Value = oldDependentUpon;
                            }
                            catch
                            {
                                //if there's no DependentUpon property, we simply save...
                                toRename.Name = renames[oldName];
                            }
                        }
                        finally
                        {
                            // Reset in finally, so a failed rename cannot leave user renames of
                            // these files unblocked.
                            this.m_vspackage.InternalRenameInProgress = false;
                        }
                    }
                }
            }
        }

        protected override void OnEmittedFile(string fileName)
        {
            // Runs on the main thread. It only constructs a DocumentHandler on the DTE.
            ModlrLogic.ExecuteOnMainThread(new System.Action(() =>
            {
                DocumentHandler documentHandler = new DocumentHandler(m_Dte);
            }));
        }

        protected override void AfterSave(string fileName, List<string> subFiles)
        {
            // Project updates are marshalled to the main thread because EnvDTE requires it.
            ModlrLogic.ExecuteOnMainThread(new Action(() =>
            {
                ThreadHelper.ThrowIfNotOnUIThread();

                try
                {
                    UpdateProjectFiles(fileName, subFiles);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error updating project files", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Decremented after the update whether or not it threw, closing the count opened
                // in PreSave.
                _isInSave--;
            }));
        }

        /// <summary>
        /// True from PreSave until the matching AfterSave action has run on the main thread.
        /// </summary>
        public bool IsSaveInProgress()
        {
            return _isInSave > 0;
        }

        readonly EnvDTE._DTE m_Dte;
        readonly EnvDTE.Project m_Project;
        readonly ModlrVS3Package m_vspackage;

        /// <summary>
        /// Count of saves between PreSave and the end of AfterSave. It can exceed one when saves
        /// overlap.
        /// </summary>
        int _isInSave = 0;
    }
}
