using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The type descriptor context of a property edited in the WPF designer. Besides the instance and the property it
    /// carries the presentation context (the document root), so converters resolve and list the named objects of the
    /// document; they are its container when the instance is not sited.
    /// </summary>
    internal class PresentationTypeDescriptorContext : ITypeDescriptorContext
    {
        [CanBeNull]
        private IContainer _namedObjects;

        public PresentationTypeDescriptorContext([CanBeNull] object instance, [CanBeNull] PropertyDescriptor propertyDescriptor,
            bool isReadOnlyByQuery, bool isReadOnlyByAttributes)
        {
            Instance = instance;
            PropertyDescriptor = propertyDescriptor;
            _isReadOnlyByQuery = isReadOnlyByQuery;
            _isReadOnlyByAttributes = isReadOnlyByAttributes;
        }

        private readonly bool _isReadOnlyByQuery;
        private readonly bool _isReadOnlyByAttributes;

        /// <summary>
        /// The document the property belongs to; valid from the start, its root is set by the creator.
        /// </summary>
        [NotNull]
        public PresentationContext PresentationContext { get; } = new PresentationContext { IsValid = true };

        public object Instance { get; }

        public PropertyDescriptor PropertyDescriptor { get; }

        /// <summary>
        /// The instance's container, else the document's named objects (elements and bag components).
        /// </summary>
        public IContainer Container => (Instance as IComponent)?.Site?.Container ?? (_namedObjects ?? (_namedObjects = CreateNamedObjects()));

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(PresentationContext) || serviceType == typeof(IPresentationContext))
                return PresentationContext;
            if (serviceType == typeof(ITypeDescriptorContext))
                return this;
            object service = (Instance as IComponent)?.Site?.GetService(serviceType);
            if (service == null && serviceType == typeof(IReferenceService))
            {
                // Reference converters list the named objects themselves, not the references the container holds.
                var provider = new ContainerNamedReferenceProvider();
                provider.AddContainer(Container);
                service = new WpfReferenceService(provider);
            }
            return service;
        }

        /// <summary>
        /// False when the property is read-only, as its descriptor says (by query) or as the instance's
        /// ReadOnlyAttribute says (by attributes); else the change is announced.
        /// </summary>
        public bool OnComponentChanging()
        {
            if (_isReadOnlyByQuery && PropertyDescriptor?.IsReadOnly == true)
                return false;
            if (_isReadOnlyByAttributes && Instance != null && TypeDescriptor.GetAttributes(Instance)[typeof(ReadOnlyAttribute)] is ReadOnlyAttribute { IsReadOnly: true })
                return false;
            (GetService(typeof(IComponentChangeService)) as IComponentChangeService)?.OnComponentChanging(Instance, PropertyDescriptor);
            return true;
        }

        public void OnComponentChanged()
        {
            (GetService(typeof(IComponentChangeService)) as IComponentChangeService)?.OnComponentChanged(Instance, PropertyDescriptor, null, null);
        }

        [NotNull]
        private IContainer CreateNamedObjects()
        {
            var container = new Container();
            foreach (var namedReference in new PresentationContextProvider { PresentationContext = PresentationContext }.GetNamedReferences())
                container.Add(namedReference, namedReference.Name);
            return container;
        }
    }
}
