using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// The designer-host service that adds references to the project being designed, in the running development
    /// environment.
    /// </summary>
    internal class ProjectService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectService"/> class.
        /// </summary>
        /// <param name="projectName">Name of the project being designed.</param>
        public ProjectService([NotNull] string projectName)
        {
            ProjectName = projectName;
        }

        /// <summary>Gets the name of the project being designed.</summary>
        [NotNull]
        public string ProjectName { get; }

        /// <summary>
        /// Adds references to the assemblies to the project, preferring references to projects of the solution
        /// that build them.
        /// </summary>
        /// <param name="assemblies">Assemblies to reference.</param>
        /// <param name="searchDirectory">Directory to search in for the assembly files; may be null.</param>
        /// <param name="isolatedDomain">True to work from a separate application domain, so that no assembly
        /// is loaded into this one.</param>
        public void AddReferences([NotNull] IEnumerable<AssemblyName> assemblies, [CanBeNull] string searchDirectory, bool isolatedDomain)
        {
            // A list, because the names cross to the other domain by serialization.
            var assemblyList = assemblies.ToList();
            if (isolatedDomain)
                new IsolatedDevEnv().AddReferences(ProjectName, assemblyList, searchDirectory, true);
            else
                DevEnvUtilities.AddReferences(ProjectName, assemblyList, searchDirectory, true);
        }
    }
}
