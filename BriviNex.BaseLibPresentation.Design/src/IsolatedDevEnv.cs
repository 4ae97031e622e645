using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Creates an isolated instance of the <see cref="DevEnvIsolatedFacade"/> and exposes its DTE functionality.
    /// </summary>
    internal class IsolatedDevEnv : IsolatedDomain
    {
        /// <summary>
        /// Adds references to a project.
        /// </summary>
        /// <param name="projectName">Project name.</param>
        /// <param name="assembliesToAdd">Assemblies which to add to the project as references.</param>
        /// <param name="searchDirectory">Directory to search in for the referenced assemblies.</param>
        /// <param name="prioritizeReferenceToProjectInSolution">
        /// True if a reference to the assembly represented by a project in current solution should be preferred, if present;
        /// otherwise, false.
        /// </param>
        public void AddReferences([NotNull] string projectName, [NotNull] IEnumerable<AssemblyName> assembliesToAdd, [CanBeNull] string searchDirectory,
            bool prioritizeReferenceToProjectInSolution)
        {
            // A new domain is created for every call and is always unloaded, even when adding the
            // references throws.
            try
            {
                Begin<DevEnvIsolatedFacade>().AddReferences(projectName, assembliesToAdd, searchDirectory, prioritizeReferenceToProjectInSolution);
            }
            finally
            {
                End();
            }
        }
    }
}
