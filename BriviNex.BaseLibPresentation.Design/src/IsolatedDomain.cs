using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Provides isolation of a separate <see cref="AppDomain"/>.
    /// </summary>
    internal class IsolatedDomain
    {
        [CanBeNull]
        private IsolatedFacadeWithResolver _facade;

        [CanBeNull]
        private AppDomain _isolatedDomain;

        /// <summary>
        /// Begins the isolated domain.
        /// </summary>
        /// <typeparam name="T">Type of the isolated facade.</typeparam>
        /// <returns>An instance of the isolated facade.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [NotNull]
        protected T Begin<T>()
            where T : IsolatedFacadeWithResolver
        {
            return Begin<T>(null);
        }


        /// <summary>
        /// Begins the isolated domain.
        /// </summary>
        /// <typeparam name="T">Type of the isolated facade.</typeparam>
        /// <param name="searchDirectories">Directories to search in for assemblies in resolve events.</param>
        /// <returns>An instance of the isolated facade.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [NotNull]
        protected T Begin<T>([CanBeNull] IEnumerable<string> searchDirectories)
            where T : IsolatedFacadeWithResolver
        {
            // The new domain is given a copy of the current evidence and the current setup, so it
            // probes the same base directory and configuration.
            Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
            AppDomainSetup appDomainSetup = AppDomain.CurrentDomain.SetupInformation;
            _isolatedDomain = AppDomain.CreateDomain(GetType().Name + Guid.NewGuid(),
                evidence, appDomainSetup);
            if (_isolatedDomain == null)
                throw new InvalidOperationException(Resource1.IsolatedDomain_CannotCreateNewApplicationDomainText);

            Type type = typeof(T);

            string typeFullName = type.FullName;
            if (typeFullName == null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    Resource1.IsolatedDomain_CannotRetrieveIsolatedFacadeFullNameTextFormat, type.Name));
            if (type.Assembly.Location == null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    Resource1.IsolatedDomain_CannotCreateIsolatedFacadeInstanceTextFormat, typeFullName));
            // The facade is created from the file of its own assembly in the new domain, and
            // because it derives from MarshalByRefObject the caller holds a proxy to it.
            T result = (T)_isolatedDomain.CreateInstanceFrom(type.Assembly.Location, typeFullName).Unwrap();
            // The facade is stored before the null check so that End can still clean up if that
            // check throws.
            _facade = result;
            if (result == null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    Resource1.IsolatedDomain_CannotCreateIsolatedFacadeInstanceTextFormat, typeFullName));

            // Why creating the list of assemblies - because this call cannot marshal properly:
            // _isolatedDomain.DoCallBack(result.Begin);
            var allAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly != null)
                .Select(assembly => assembly.GetName()).ToList();

            // The facade receives the names of all assemblies loaded here, so its resolver can
            // find them by their CodeBase in the isolated domain.
            result.Begin(allAssemblies, searchDirectories);

            return result;
        }

        /// <summary>
        /// Ends the isolated domain.
        /// </summary>
        protected void End()
        {
            // The resolver is disposed inside the isolated domain before the domain is unloaded.
            // A plain null test keeps this a virtual-dispatch call, which reaches the facade through its proxy
            // on every runtime (Mono runs a null-conditional call on the proxy object itself).
            if (_facade != null)
                _facade.End();
            _facade = null;

            if (_isolatedDomain != null)
            {
                try
                {
                    // If unloading fails, the field keeps pointing at the old domain.
                    AppDomain.Unload(_isolatedDomain);
                    _isolatedDomain = null;
                }
                catch
                {
                    // Intentionally empty. Don't care under the circumstances.
                }
            }

            _facade = null;
        }
    }
}
