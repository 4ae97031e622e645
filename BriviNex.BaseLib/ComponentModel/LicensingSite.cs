using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib.Licensing;

namespace BriviNex.BaseLib.ComponentModel
{
    /// <summary>
    /// A site outside of any container that hands the component its <see cref="LicensingContext"/> as a service.
    /// </summary>
    public class LicensingSite : ISite
    {
        [NotNull]
        private readonly LicensingContext _licensingContext;

        /// <summary>
        /// Creates a site of the component with the given licensing context.
        /// </summary>
        public LicensingSite([NotNull] IComponent component, [NotNull] LicensingContext licensingContext)
        {
            Component = component;
            _licensingContext = licensingContext;
        }

        /// <inheritdoc />
        public IComponent Component { get; }

        /// <inheritdoc />
        public IContainer Container => null;

        /// <inheritdoc />
        public bool DesignMode => false;

        /// <inheritdoc />
        public string Name { get; set; }

        /// <summary>
        /// Gives the licensing context for <see cref="LicensingContext"/>, and null for any other service.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return serviceType == typeof(LicensingContext) ? _licensingContext : null;
        }
    }
}
