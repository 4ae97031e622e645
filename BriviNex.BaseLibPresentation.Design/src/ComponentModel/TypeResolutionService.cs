/*
 * Resolves assemblies and types for designer services, preferring whatever the current application
 * domain has already loaded. The shorter overloads delegate to the full ones with throwOnError and
 * ignoreCase set to false. As a result, GetPathOfAssembly and ReferenceAssembly may load an
 * assembly as a side effect, and failures give null instead of an exception.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Resolves types and assemblies among the assemblies of the designer's application domain, loading them when needed.
    /// </summary>
    internal class TypeResolutionService : ITypeResolutionService
    {
        /// <inheritdoc />
        public Assembly GetAssembly(AssemblyName name) => GetAssembly(name, false);

        /// <inheritdoc />
        public Assembly GetAssembly([NotNull] AssemblyName name, bool throwOnError)
        {
            // Loaded assemblies whose definition matches the reference are checked first, so one
            // already in the domain is returned before Assembly.Load is tried.
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(assembly => AssemblyName.ReferenceMatchesDefinition(name, assembly.GetName()));
            if (loaded != null)
                return loaded;
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
        }

        /// <inheritdoc />
        public string GetPathOfAssembly(AssemblyName name) => GetAssembly(name, false)?.Location;

        /// <inheritdoc />
        public Type GetType(string name) => GetType(name, false, false);

        /// <inheritdoc />
        public Type GetType(string name, bool throwOnError) => GetType(name, throwOnError, false);

        /// <inheritdoc />
        public Type GetType([NotNull] string name, bool throwOnError, bool ignoreCase)
        {
            // For a name without an assembly part, Type.GetType searches only the calling assembly
            // and mscorlib. Each loaded assembly is therefore asked next, and the first match
            // wins.
            Type type = Type.GetType(name, false, ignoreCase) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(name, false, ignoreCase)).FirstOrDefault(found => found != null);
            if (type == null && throwOnError)
                throw new TypeLoadException(name);
            return type;
        }

        /// <inheritdoc />
        public void ReferenceAssembly(AssemblyName name) => GetAssembly(name, false);
    }
}
