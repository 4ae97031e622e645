using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Assembly lookups for resolving and loading assemblies.
    /// </summary>
    internal static class AssemblyUtilitiesR
    {
        /// <summary>
        /// Determines whether an assembly of the full name <paramref name="candidateFullName"/> satisfies a request for
        /// <paramref name="requestedName"/>: the simple names are equal (ignoring case), culture and public key token
        /// match where the request gives them, and the version is the requested one or newer.
        /// </summary>
        public static bool IsSuitableAssembly([CanBeNull] string candidateFullName, [CanBeNull] string requestedName)
        {
            if (string.IsNullOrEmpty(candidateFullName) || string.IsNullOrEmpty(requestedName))
                return false;
            try
            {
                var candidate = new AssemblyName(candidateFullName);
                var requested = new AssemblyName(requestedName);
                if (!string.Equals(candidate.Name, requested.Name, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (requested.CultureInfo != null && requestedName.IndexOf("Culture=", StringComparison.OrdinalIgnoreCase) >= 0 &&
                    !Equals(candidate.CultureInfo, requested.CultureInfo))
                    return false;
                var requestedToken = requested.GetPublicKeyToken();
                if (requestedToken != null && requestedToken.Length > 0 &&
                    !requestedToken.SequenceEqual(candidate.GetPublicKeyToken() ?? new byte[0]))
                    return false;
                return requested.Version == null || (candidate.Version != null && candidate.Version >= requested.Version);
            }
            catch (Exception exception) when (exception is ArgumentException || exception is FormatException || exception is System.IO.FileLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an executable (not reflection-only) assembly: the one of the full name already loaded in this domain,
        /// else the one loaded from the location; null when it cannot be loaded.
        /// </summary>
        [CanBeNull]
        public static Assembly GetAssemblyLoadedFrom([NotNull] string assemblyLocation, [CanBeNull] string fullName)
        {
            var loaded = fullName == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(assembly => string.Equals(assembly.FullName, fullName, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
                return loaded;
            try
            {
                return Assembly.LoadFrom(assemblyLocation);
            }
            catch (Exception exception) when (exception is System.IO.IOException || exception is BadImageFormatException || exception is System.Security.SecurityException)
            {
                return null;
            }
        }
    }
}
