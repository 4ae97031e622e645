using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EnvDTE;
using JetBrains.Annotations;
using VSLangProj;
using DevEnv;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Works with the solution open in the running development environment, through its automation model.
    /// </summary>
    internal static class DevEnvUtilities
    {
        private const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";

        /// <summary>
        /// Adds references to the assemblies to a project of the solution, skipping those it already references.
        /// An assembly built by another project of the solution gets a project reference when that is preferred;
        /// otherwise a file reference to the file in the search directory, else to its code base or name.
        /// </summary>
        /// <param name="projectName">Name (or unique name) of the project.</param>
        /// <param name="assembliesToAdd">Assemblies to reference.</param>
        /// <param name="searchDirectory">Directory to search in for the assembly files; may be null.</param>
        /// <param name="prioritizeReferenceToProjectInSolution">True to prefer project references.</param>
        public static void AddReferences([NotNull] string projectName, [NotNull] IEnumerable<AssemblyName> assembliesToAdd,
            [CanBeNull] string searchDirectory, bool prioritizeReferenceToProjectInSolution)
        {
            var dte = RunningDevEnv.GetDte() ?? throw new InvalidOperationException("The running development environment was not found.");
            var projects = GetProjects(dte.Solution.Projects.Cast<Project>()).ToList();
            var project = projects.FirstOrDefault(p => p.Name == projectName || p.UniqueName == projectName)
                          ?? throw new ArgumentException("The project '" + projectName + "' is not in the solution.", nameof(projectName));
            var references = ((VSProject)project.Object).References;
            foreach (var assemblyName in assembliesToAdd.Where(name => name != null))
            {
                if (references.Find(assemblyName.Name) != null)
                    continue;
                var producingProject = prioritizeReferenceToProjectInSolution
                    ? projects.FirstOrDefault(p => p != project && string.Equals(GetAssemblyName(p), assemblyName.Name, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (producingProject != null)
                {
                    references.AddProject(producingProject);
                    continue;
                }
                var fileName = searchDirectory == null ? null : Path.Combine(searchDirectory, assemblyName.Name + ".dll");
                references.Add(fileName != null && File.Exists(fileName) ? fileName
                    : FileUrlUtilities.ConvertFileUrlToFileName(assemblyName.CodeBase) ?? assemblyName.FullName);
            }
        }

        [NotNull]
        private static IEnumerable<Project> GetProjects([NotNull] IEnumerable<Project> projects)
        {
            foreach (var project in projects.Where(p => p != null))
            {
                if (project.Kind == SolutionFolderKind)
                {
                    var subProjects = project.ProjectItems.Cast<ProjectItem>().Select(item => item.SubProject).Where(p => p != null);
                    foreach (var subProject in GetProjects(subProjects))
                        yield return subProject;
                }
                else if (project.Object is VSProject)
                    yield return project;
            }
        }

        [CanBeNull]
        private static string GetAssemblyName([NotNull] Project project)
        {
            try
            {
                return project.Properties.Item("AssemblyName").Value as string;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
