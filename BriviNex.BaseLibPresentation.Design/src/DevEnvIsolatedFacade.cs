using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Facade which provides access to DTE operations.
    /// </summary>
    internal class DevEnvIsolatedFacade : IsolatedFacadeWithResolver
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
        public void AddReferences([NotNull] string projectName, [NotNull] IEnumerable<AssemblyName> assembliesToAdd,
            [CanBeNull] string searchDirectory, bool prioritizeReferenceToProjectInSolution)
        {
            // This runs inside the isolated domain, so any assemblies loaded for the project work
            // stay there.
            DevEnvUtilities.AddReferences(projectName, assembliesToAdd, searchDirectory, prioritizeReferenceToProjectInSolution);
        }
    }
}
