using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.BaseLib.Presentation.Design.Testing
{
    /// <summary>
    /// The assemblies registered with the design-time testing support, each once.
    /// </summary>
    public static class TestingManager
    {
        private static readonly HashSet<Assembly> Assemblies = new HashSet<Assembly>();

        /// <summary>
        /// Registers the assembly; registering it again changes nothing.
        /// </summary>
        public static void RegisterAssembly([NotNull] Assembly assembly)
        {
            Always.RequiresNotNull(assembly, nameof(assembly));
            lock (Assemblies)
                Assemblies.Add(assembly);
        }

        /// <summary>
        /// The registered assemblies.
        /// </summary>
        [NotNull]
        public static Assembly[] RegisteredAssemblies
        {
            get
            {
                lock (Assemblies)
                    return Assemblies.ToArray();
            }
        }
    }
}
