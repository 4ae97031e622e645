using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Utilities;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// One value of a property that an extender provider gives to an extendee: provider, extendee, property and value.
    /// </summary>
    /// <remarks>
    /// Provider and extendee may be given as the objects or as named references to them. Attached to its owner, the
    /// entry sets the value through the provider's <c>Set&lt;PropertyName&gt;(extendee, value)</c> method.
    /// </remarks>
    [PresentationAdjustment("Provider", PropertyBehaviors.ReferenceToName | PropertyBehaviors.NameToReference | PropertyBehaviors.OriginalToClone | PropertyBehaviors.ResetReference)]
    [PresentationAdjustment("Extendee", PropertyBehaviors.ReferenceToName | PropertyBehaviors.NameToReference | PropertyBehaviors.OriginalToClone | PropertyBehaviors.ResetReference)]
    public class SetExtendedProperty : ComponentExtension, IElementExtension, Internal.IValueSource
    {
        /// <summary>
        /// The extender provider (or a named reference to it).
        /// </summary>
        [CanBeNull]
        public object Provider { get; set; }

        /// <summary>
        /// The extendee (or a named reference to it); not set for an element, which holds the entry itself.
        /// </summary>
        [CanBeNull]
        public object Extendee { get; set; }

        /// <summary>
        /// The name of the extended property.
        /// </summary>
        [CanBeNull]
        public string PropertyName { get; set; }

        /// <summary>
        /// The value of the extended property.
        /// </summary>
        [CanBeNull]
        public object Value { get; set; }

        /// <summary>
        /// The descriptor of the extended property on the owner (or extendee), or null while it is not known.
        /// </summary>
        [CanBeNull]
        [Browsable(false)]
        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                object extendee = _owner ?? Resolve(Extendee, null);
                object provider = Resolve(Provider, _components);
                if (extendee == null || provider == null)
                    return null;
                return TypeDescriptor.GetProperties(extendee).Cast<PropertyDescriptor>().FirstOrDefault(descriptor =>
                    descriptor.Name == PropertyName &&
                    ReferenceEquals((descriptor.Attributes[typeof(ExtenderProvidedPropertyAttribute)] as ExtenderProvidedPropertyAttribute)?.Provider, provider));
            }
        }

        /// <summary>
        /// Whether the entry is to be saved: it has a value, and a collection value is not empty.
        /// </summary>
        public bool ShouldSerialize()
        {
            return Value != null && !(Value is ICollection collection && collection.Count == 0);
        }

        /// <inheritdoc />
        public void SetOwner(IComponent owner, ComponentCollection components)
        {
            _owner = owner;
            _components = components;
            if (owner == null)
                return;
            object provider = Resolve(Provider, components);
            if (provider == null || string.IsNullOrEmpty(PropertyName))
                return;
            object value = GetValueForProvider(provider, owner);
            MethodInfo setter = provider.GetType().GetMethods().FirstOrDefault(method =>
                method.Name == "Set" + PropertyName && method.GetParameters().Length == 2 &&
                method.GetParameters()[0].ParameterType.IsInstanceOfType(owner) &&
                (value == null || method.GetParameters()[1].ParameterType.IsInstanceOfType(value)));
            setter?.Invoke(provider, new[] { owner, value });
        }

        /// <summary>
        /// Copies the entry, and its value when that can be copied; the copy is not attached.
        /// </summary>
        public override object Clone()
        {
            var clone = (SetExtendedProperty)base.Clone();
            clone._owner = null;
            clone._components = null;
            clone.Value = ObjectUtilities.WeakClone(Value);
            return clone;
        }

        /// <summary>
        /// The value as the provider's setter takes it.
        /// </summary>
        [CanBeNull]
        protected virtual object GetValueForProvider([NotNull] object provider, [NotNull] IComponent owner)
        {
            return Value;
        }

        [CanBeNull]
        private static object Resolve([CanBeNull] object value, [CanBeNull] ComponentCollection components)
        {
            if (!(value is IObjectProxy proxy))
                return value;
            return proxy.ProxiedObject ?? components?.FindComponentByName(Internal.Utilities.PresentationComponentModelUtilities.GetObjectName(value));
        }

        [CanBeNull]
        private IComponent _owner;

        [CanBeNull]
        private ComponentCollection _components;
    }
}
