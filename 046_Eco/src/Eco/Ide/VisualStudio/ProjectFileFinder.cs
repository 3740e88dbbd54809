using EnvDTE;
using System.Diagnostics;

namespace Eco.Ide.VisualStudio
{
    internal static class ProjectFileFinder
    {
        // Returns true if the Project contains a project item (ProjectItem)
        // matching (i.e. its Name is equal to) the supplied searchFileName string.
        //
        // return true is file was found
        internal static bool ContainsFile(string fileName, EnvDTE.Project project)
        {
            return null != LocateFile(fileName, project);
        }

        /// <summary>
        /// Searches project items depth-first and returns the first item with a file name exactly
        /// equal to fileName (ordinal, case-sensitive), or null.
        /// </summary>
        internal static ProjectItem LocateFile(string fileName, EnvDTE.Project project)
        {
            return LocateInProjectItems(project.ProjectItems, fileName);
        }

        private static ProjectItem LocateInProjectItems(ProjectItems projectItems, string fileName)
        {
            if (projectItems == null)
                return null;

            // DTE collections are 1-based, so i and j run from 1 to Count inclusive.
            for (int i = 1; i <= projectItems.Count; ++i)
            {
                ProjectItem projectItem = projectItems.Item(i);
                for (short j = 1; j <= projectItem.FileCount; j++)
                {
                    // A file name that cannot be read is skipped and the search continues; only
                    // with a debugger attached does it break here.
                    try
                    {
                        if (string.Equals(fileName, projectItem.get_FileNames(j)))
                        {
                            return projectItem;
                        }
                    }
                    catch(System.Exception e)
                    { //if EnvD is does not work.. we can throw exeptions abote files going missing... solution failes
                        if (System.Diagnostics.Debugger.IsAttached)
                            System.Diagnostics.Debugger.Break();
                    }
                }

                // Children are searched only after all of this item's own file names.
                ProjectItem pi = LocateInProjectItems(projectItem.ProjectItems, fileName);
                if (pi != null)
                    return pi;
            }

            return null;
        }
    }
}
