using System.Collections;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;

namespace BriviNex.BaseLib.Presentation.Design.Extensions
{
    /// <summary>
    /// Reaches the designer model behind a Properties window row.
    /// </summary>
    internal static class PropertyValueExtension
    {
        /// <summary>
        /// The model property the row edits, or null for a row without one. The designer's property entries keep
        /// it in a member typed ModelProperty (or in a list of them, one per selected item; the first is taken).
        /// </summary>
        [CanBeNull]
        public static ModelProperty GetModelProperty([CanBeNull] this PropertyValue propertyValue)
        {
            var entry = propertyValue?.ParentProperty;
            if (entry == null)
                return null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var property in entry.GetType().GetProperties(flags).Where(property => property.GetIndexParameters().Length == 0))
            {
                if (typeof(ModelProperty).IsAssignableFrom(property.PropertyType))
                    return property.GetValue(entry) as ModelProperty;
                if (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType.IsGenericType &&
                    typeof(ModelProperty).IsAssignableFrom(property.PropertyType.GetGenericArguments()[0]))
                    return (property.GetValue(entry) as IEnumerable)?.OfType<ModelProperty>().FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// The nearest object of type <typeparamref name="T"/> holding the edited property: the property's owner,
        /// or (unless <paramref name="isImmediateParent"/>) an item above it.
        /// </summary>
        [CanBeNull]
        public static T GetParentObject<T>([CanBeNull] this PropertyValue propertyValue, bool isImmediateParent) where T : class
        {
            return propertyValue.GetParentObject<T>(isImmediateParent, out _, out _, out _);
        }

        /// <summary>
        /// As <see cref="GetParentObject{T}(PropertyValue,bool)"/>, also giving the found object's model item, the
        /// model property the search started from, and the row (this one or an enclosing one) that has it.
        /// </summary>
        [CanBeNull]
        public static T GetParentObject<T>([CanBeNull] this PropertyValue propertyValue, bool isImmediateParent,
            [CanBeNull] out ModelItem modelItem, [CanBeNull] out ModelProperty modelProperty, [CanBeNull] out PropertyValue modelPropertyValue)
            where T : class
        {
            modelItem = null;
            modelProperty = null;
            modelPropertyValue = propertyValue;
            // A sub-property row may have no model property of its own; the enclosing rows are tried.
            while (modelPropertyValue != null && (modelProperty = modelPropertyValue.GetModelProperty()) == null)
                modelPropertyValue = modelPropertyValue.ParentProperty?.ParentValue;
            for (var item = modelProperty?.Parent; item != null; item = item.Parent)
            {
                if (item.GetCurrentValue() is T found)
                {
                    modelItem = item;
                    return found;
                }
                if (isImmediateParent)
                    break;
            }
            return null;
        }
    }
}
