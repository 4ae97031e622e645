using System;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Reads the attributes and converters the designer applies to a property (type descriptor metadata, which
    /// includes what the designer's attribute tables add).
    /// </summary>
    internal static class WpfVSxxxxDesignUtilities
    {
        /// <summary>
        /// The type converter of the property, else of its type; null when neither is known.
        /// </summary>
        [CanBeNull]
        public static TypeConverter GetConverterPropertyValue([CanBeNull] PropertyEntry entry)
        {
            return FindPropertyDescriptor(entry)?.Converter ??
                (entry?.PropertyType == null ? null : TypeDescriptor.GetConverter(entry.PropertyType));
        }

        /// <summary>
        /// The attributes of the property, or null when the property cannot be found.
        /// </summary>
        [CanBeNull]
        public static AttributeCollection GetAttributesPropertyValue([CanBeNull] PropertyEntry entry)
        {
            return FindPropertyDescriptor(entry)?.Attributes;
        }

        /// <summary>
        /// The attributes of the property (empty when it cannot be found).
        /// </summary>
        [NotNull]
        public static Attribute[] GetAttributesPropertyValueAsArray([CanBeNull] this PropertyEntry entry)
        {
            return ToArray(GetAttributesPropertyValue(entry));
        }

        /// <summary>
        /// The attributes of the named property on the object that holds the model property (empty when unknown).
        /// </summary>
        [NotNull]
        public static Attribute[] GetAttributesPropertyValueAsArray([CanBeNull] ModelProperty modelProperty, [CanBeNull] string propertyName)
        {
            object owner = modelProperty?.Parent?.GetCurrentValue();
            return ToArray(owner == null ? null : TypeDescriptor.GetProperties(owner)[propertyName ?? modelProperty.Name]?.Attributes);
        }

        /// <summary>
        /// The attributes of the named property of the property's type (empty when unknown).
        /// </summary>
        [NotNull]
        public static Attribute[] GetAttributesPropertyValueOfProperty([CanBeNull] this PropertyEntry entry, [CanBeNull] string propertyName)
        {
            return ToArray(entry?.PropertyType == null || propertyName == null ? null : TypeDescriptor.GetProperties(entry.PropertyType)[propertyName]?.Attributes);
        }

        /// <summary>
        /// The descriptor of the entry's property: an extended property's own, else the one of its declaring type.
        /// </summary>
        [CanBeNull]
        private static PropertyDescriptor FindPropertyDescriptor([CanBeNull] PropertyEntry entry)
        {
            if (entry is ExtendedPropertyEntry extendedPropertyEntry)
                return extendedPropertyEntry.ModelProperty.PropertyDescriptor;
            var identifier = entry?.Identifier;
            return identifier?.DeclaringType == null || identifier.Value.Name == null
                ? null
                : TypeDescriptor.GetProperties(identifier.Value.DeclaringType)[identifier.Value.Name];
        }

        [NotNull]
        private static Attribute[] ToArray([CanBeNull] AttributeCollection attributes)
        {
            return attributes?.Cast<Attribute>().ToArray() ?? new Attribute[0];
        }
    }
}
