/*
 * Supplies the item types a property editor may create, read from NewItemTypesAttribute on the
 * property that a value belongs to. Attributes are first taken from the design-time helper for the
 * parent property. Only when the helper gives no collection is the declaring type's property
 * inspected through reflection. Having no attribute, missing data or any exception gives null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converts PropertyValue's ParentProperty to NewItemTypes Attribute.
    /// </summary>
    [Tester(
        "BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    internal class PropertyValueToNewItemTypesConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            try
            {
                if (!(value is PropertyValue propertyValue))
                    return default;

                PropertyEntry parentProperty = propertyValue.ParentProperty;

                // Something went wrong, return default.
                if (parentProperty == default)
                    return default;

                // Get the property name from the parent property
                var propertyName = parentProperty.Identifier.Name;
                // Both routes need the name, the helper's for its own lookup and reflection to
                // find the property.
                if (string.IsNullOrEmpty(propertyName))
                    return default;

                // Get AttributeCollection for PropertyValue
                var attributes = WpfVSxxxxDesignUtilities.GetAttributesPropertyValue(parentProperty);
                // Once the helper returns a collection, it alone decides. If that collection holds
                // no NewItemTypesAttribute, the result is null and there is no fallback to
                // reflection.
                if (attributes != default)
                {
                    var extendedPropertyTypes = GetNewItemTypes(attributes.OfType<NewItemTypesAttribute>());
                    if (extendedPropertyTypes == default)
                        return default;

                    return new List<object>(extendedPropertyTypes);
                }

                // Normal properties routine
                if (parentProperty.Identifier.DeclaringType == default)
                    return default;

                // The property is looked up by name on the declaring type. An ambiguous name
                // throws and ends in the silent catch, and an unknown name leaves the result null.
                var propertyInfo = parentProperty.Identifier.DeclaringType.GetProperty(propertyName);
                Type[] newItemTypes = default;
                if (propertyInfo != default)
                {
                    // Inherited attributes count too. If the returned array is not seen as a
                    // NewItemTypesAttribute sequence, the cast gives null and so does the helper.
                    newItemTypes = GetNewItemTypes(propertyInfo.GetCustomAttributes(
                        typeof(NewItemTypesAttribute), true) as IEnumerable<NewItemTypesAttribute>);
                }
                if (newItemTypes == default)
                    return default;

                return new List<object>(newItemTypes);
            }
            catch
            {
                // This path here is intentionally silent, because many valid situations can happen here.
            }

            return default;
        }

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return default;
        }

        /// <summary>
        /// Merges the Types of all attributes in order and keeps duplicates: [A, B] and [C] give
        /// [A, B, C]. Null means there was no attribute at all. Attributes whose Types are all null
        /// give an empty array, which the caller turns into an empty list.
        /// </summary>
        [CanBeNull]
        private static Type[] GetNewItemTypes([CanBeNull] IEnumerable<NewItemTypesAttribute> attributes)
        {
            var hasAttribute = false;
            var newItemTypes = new List<Type>();
            if (attributes != default)
            {
                foreach (var attribute in attributes)
                {
                    hasAttribute = true;
                    if (attribute.Types != default)
                    {
                        newItemTypes.AddRange(attribute.Types);
                    }
                }
            }
            if (!hasAttribute)
                return default;

            return newItemTypes.ToArray();
        }
    }
}
