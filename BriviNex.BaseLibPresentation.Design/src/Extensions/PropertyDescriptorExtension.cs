using System;
using System.ComponentModel;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.Extensions
{
    /// <summary>
    /// Helpers on property descriptors of objects designed in the WPF designer.
    /// </summary>
    internal static class PropertyDescriptorExtension
    {
        /// <summary>
        /// Whether the property's value differs from its default, asked the way serialization asks it: the object's
        /// ShouldSerialize{Name} method, else the DefaultValue attribute, else the descriptor. Unlike the descriptor
        /// alone, this also holds for descriptors the designer wraps around the object's own.
        /// </summary>
        public static bool WpfDesignerShouldSerializeValue([NotNull] this PropertyDescriptor propertyDescriptor, [NotNull] object component)
        {
            var method = component.GetType().GetMethod("ShouldSerialize" + propertyDescriptor.Name,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null && method.ReturnType == typeof(bool))
                return (bool)method.Invoke(component, null);
            if (propertyDescriptor.Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute defaultValue)
                return !Equals(defaultValue.Value, propertyDescriptor.GetValue(component));
            return propertyDescriptor.ShouldSerializeValue(component);
        }
    }
}
