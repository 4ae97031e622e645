using System;
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Isolated facade that installs an assembly resolver in its application domain.
    /// </summary>
    internal class IsolatedFacadeWithResolver : MarshalByRefObject
    {
        [CanBeNull]
        private AppDomainAssemblyResolver _appdomainAssemblyResolver;

        /// <summary>
        /// Initializes the facade.
        /// </summary>
        /// <param name="masterAssemblies">Master assemblies to reference.</param>
        /// <param name="searchDirectories">Search directories.</param>
        public void Begin([NotNull] IEnumerable<AssemblyName> masterAssemblies, [CanBeNull] IEnumerable<string> searchDirectories)
        {
            // This runs in the isolated domain, so the resolver hooks that domain's resolve
            // events.
            _appdomainAssemblyResolver = new AppDomainAssemblyResolver(masterAssemblies)
            {
                SearchDirectories = searchDirectories,
            };
        }

        /// <summary>
        /// Cleans up the facade.
        /// </summary>
        public void End()
        {
            // Calling this before Begin, or calling it twice, does nothing.
            _appdomainAssemblyResolver?.Dispose();
        }
    }
}
