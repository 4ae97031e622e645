/*
 * Hands an editor or converter its property, instance and services, trying an explicitly given
 * container or provider first and falling back to the instance's site. OnComponentChanging and
 * OnComponentChanged forward to whatever change service that lookup finds, so an instance sited in
 * a DesignerHost reports through the host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The type descriptor context handed to WinForms editors and converters run from the WPF designer.
    /// Services come from the given provider, else from the instance's site.
    /// </summary>
    internal class EditorTypeDescriptorContext : ITypeDescriptorContext
    {
        /// <summary>
        /// Takes precedence over any container found through services or the site.
        /// </summary>
        [CanBeNull]
        private readonly IContainer _container;

        [CanBeNull]
        private readonly IServiceProvider _serviceProvider;

        public EditorTypeDescriptorContext([CanBeNull] PropertyDescriptor propertyDescriptor, [CanBeNull] object instance,
            [CanBeNull] IContainer container = null, [CanBeNull] IServiceProvider serviceProvider = null)
        {
            PropertyDescriptor = propertyDescriptor;
            Instance = instance;
            _container = container;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Order: explicit container, then an IContainer service, then the site's container; for an
        /// instance sited in a DesignerHost the service lookup already yields the host.
        /// </summary>
        public IContainer Container => _container ?? GetService(typeof(IContainer)) as IContainer ?? (Instance as IComponent)?.Site?.Container;

        public object Instance { get; }

        public PropertyDescriptor PropertyDescriptor { get; }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ITypeDescriptorContext))
                return this;
            // A null answer from the provider falls through to the instance's site.
            return _serviceProvider?.GetService(serviceType) ?? (Instance as IComponent)?.Site?.GetService(serviceType);
        }

        /// <summary>
        /// Old and new values are passed as null; without a change service nothing happens.
        /// </summary>
        public void OnComponentChanged()
        {
            (GetService(typeof(IComponentChangeService)) as IComponentChangeService)
                ?.OnComponentChanged(Instance, PropertyDescriptor, null, null);
        }

        public bool OnComponentChanging()
        {
            (GetService(typeof(IComponentChangeService)) as IComponentChangeService)
                ?.OnComponentChanging(Instance, PropertyDescriptor);
            // Always true, so the editor goes on even when no change service was found.
            return true;
        }
    }
}
