using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;

namespace Eco.Modlr.VisualStudioSupport
{
    /// <summary>
    /// Finds the project items of a solution by file: the project holding a model file, the item of
    /// a file in a project, and the code files of a class. Paths are compared without regard to case.
    /// </summary>
    public static class ProjectFileFinder
    {
        private const string SilverlightProjectTypeGuid = "{A1591282-1198-4647-A2B1-27E5FF5F6F3B}";

        /// <summary>
        /// The first project (of those the filter lets through) that holds the file; foundInSilverlight
        /// tells whether it is a Silverlight project.
        /// </summary>
        public static Project LocateFile(string fileName, Solution solution, out bool foundInSilverlight, FilterProjects filter)
        {
            foundInSilverlight = false;
            foreach (Project project in AllProjects(solution))
            {
                bool silverlight = IsSilverlight(project);
                if ((filter == FilterProjects.OnlySilverlight && !silverlight) || (filter == FilterProjects.OnlyNonSilverlight && silverlight))
                    continue;
                if (LocateFile(fileName, project) != null)
                {
                    foundInSilverlight = silverlight;
                    return project;
                }
            }
            return null;
        }

        public static ProjectItem LocateFile(string fileName, Project project)
        {
            ProjectItem item;
            IndexProjectItems(project).TryGetValue(fileName.ToLower(), out item);
            return item;
        }

        /// <summary>The project's items (nested ones too) by their full path in lower case.</summary>
        public static Dictionary<string, ProjectItem> IndexProjectItems(Project project)
        {
            Dictionary<string, ProjectItem> result = new Dictionary<string, ProjectItem>();
            if (project != null && project.ProjectItems != null)
                IndexItems(project.ProjectItems, result);
            return result;
        }

        /// <summary>The items of the solution whose file is named after the class (Name.cs, Name.eco.cs ...).</summary>
        public static List<ProjectItem> LocateFiles(string className, Solution solution)
        {
            List<ProjectItem> result = new List<ProjectItem>();
            foreach (Project project in AllProjects(solution))
                foreach (KeyValuePair<string, ProjectItem> entry in IndexProjectItems(project))
                    if (Path.GetFileName(entry.Key).StartsWith(className.ToLower() + "."))
                        result.Add(entry.Value);
            return result;
        }

        private static void IndexItems(ProjectItems items, Dictionary<string, ProjectItem> result)
        {
            foreach (ProjectItem item in items)
            {
                if (item.FileCount > 0)
                    result[item.FileNames[0].ToLower()] = item;
                if (item.ProjectItems != null)
                    IndexItems(item.ProjectItems, result);
                if (item.SubProject != null && item.SubProject.ProjectItems != null)
                    IndexItems(item.SubProject.ProjectItems, result);
            }
        }

        private static IEnumerable<Project> AllProjects(Solution solution)
        {
            List<Project> result = new List<Project>();
            foreach (Project project in solution.Projects)
                AddProject(project, result);
            return result;
        }

        /// <summary>Solution folders hold their projects as sub-projects of their items.</summary>
        private static void AddProject(Project project, List<Project> result)
        {
            if (project == null)
                return;
            result.Add(project);
            if (project.ProjectItems != null)
                foreach (ProjectItem item in project.ProjectItems)
                    if (item.SubProject != null)
                        AddProject(item.SubProject, result);
        }

        private static bool IsSilverlight(Project project)
        {
            try
            {
                return File.Exists(project.FullName) && File.ReadAllText(project.FullName).IndexOf(SilverlightProjectTypeGuid, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
