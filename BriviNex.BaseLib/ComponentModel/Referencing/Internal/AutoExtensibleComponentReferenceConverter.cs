using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.ComponentModel.Referencing.Internal
{
    /// <summary>
    /// Converts between a name and a reference to a component implementing <typeparamref name="T"/>, and offers the
    /// named such components of the container as standard values.
    /// </summary>
    /// <remarks>
    /// A name that no component of the container carries becomes a new instance of the type the converter is
    /// attached to (a named reference class with a constructor taking the name), so that it can be resolved later.
    /// </remarks>
    public class AutoExtensibleComponentReferenceConverter<T> : TypeConverter where T : class
    {
        /// <summary>
        /// Creates a converter that resolves names only among the container's components.
        /// </summary>
        public AutoExtensibleComponentReferenceConverter()
        {
        }

        /// <summary>
        /// Creates a converter for the named reference type it is attached to.
        /// </summary>
        public AutoExtensibleComponentReferenceConverter([CanBeNull] Type referenceType)
        {
            _referenceType = referenceType;
        }

        /// <inheritdoc />
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc />
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string name))
                return base.ConvertFrom(context, culture, value);
            name = name.Trim();
            if (name.Length == 0)
                return null;
            T component = GetComponents(context).FirstOrDefault(candidate => (candidate as IComponent)?.Site?.Name == name);
            if (component != null)
                return component;
            if (_referenceType != null && typeof(T).IsAssignableFrom(_referenceType) && _referenceType.GetConstructor(new[] { typeof(string) }) != null)
                return Activator.CreateInstance(_referenceType, name);
            throw new FormatException(name);
        }

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? "" : ((value as IComponent)?.Site?.Name ?? value.ToString());
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <inheritdoc />
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        /// <inheritdoc />
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetComponents(context).Cast<object>().Prepend(null).ToArray());
        }

        /// <summary>
        /// The named components implementing T in the context's container, except the instance being edited.
        /// </summary>
        [NotNull, ItemNotNull]
        private static T[] GetComponents([CanBeNull] ITypeDescriptorContext context)
        {
            IContainer container = context?.Container ?? (context?.Instance as IComponent)?.Site?.Container;
            if (container == null)
                return new T[0];
            return container.Components.OfType<T>()
                .Where(component => component != context.Instance && !string.IsNullOrEmpty((component as IComponent)?.Site?.Name))
                .ToArray();
        }

        [CanBeNull]
        private readonly Type _referenceType;
    }
}
