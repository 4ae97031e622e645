// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design): the services the host
// publishes for a document.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design
{
    /// <summary>The services published for a document, by service type.</summary>
    public class ServiceManager : IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>Publishes (or replaces) the service of type <typeparamref name="TServiceType"/>.</summary>
        public void Publish<TServiceType>(TServiceType serviceInstance) where TServiceType : class
        {
            _services[typeof(TServiceType)] = serviceInstance ?? throw new ArgumentNullException(nameof(serviceInstance));
        }

        /// <summary>The published service, or null.</summary>
        public TServiceType GetService<TServiceType>() where TServiceType : class => GetService(typeof(TServiceType)) as TServiceType;

        /// <summary>The published service of the type, or null.</summary>
        public object GetService(Type serviceType) => _services.TryGetValue(serviceType, out var service) ? service : null;
    }
}
