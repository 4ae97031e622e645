using System.ComponentModel;
using System.Windows;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Finds the live objects behind the WPF designer's Properties window rows.
    /// </summary>
    internal static class WpfDesignUtilities
    {
        /// <summary>
        /// The live object that owns the edited property (the object of the property's model item), or null.
        /// </summary>
        [CanBeNull]
        public static object FindInstance([CanBeNull] this PropertyValue propertyValue)
        {
            return FindInstance(propertyValue, out _);
        }

        /// <summary>
        /// The live object that owns the edited property, and its model item; null when the row has no model property.
        /// </summary>
        [CanBeNull]
        public static object FindInstance([CanBeNull] PropertyValue propertyValue, [CanBeNull] out ModelItem instanceModelItem)
        {
            instanceModelItem = propertyValue.GetModelProperty()?.Parent;
            return instanceModelItem?.GetCurrentValue();
        }

        /// <summary>
        /// The property descriptor of the edited property on the instance (the extender property itself for an
        /// extended property), or null.
        /// </summary>
        [CanBeNull]
        public static PropertyDescriptor RetrievePropertyDescriptor([CanBeNull] PropertyValue propertyValue, [CanBeNull] object instance)
        {
            if (propertyValue?.ParentProperty is ExtendedPropertyEntry extendedPropertyEntry)
                return extendedPropertyEntry.ModelProperty.PropertyDescriptor;
            string propertyName = propertyValue?.ParentProperty?.PropertyName;
            return instance == null || propertyName == null ? null : TypeDescriptor.GetProperties(instance)[propertyName];
        }

        /// <summary>
        /// Makes the owner of the edited property show its new state at once (repaint and re-layout).
        /// </summary>
        public static void RefreshWholeInstance([CanBeNull] PropertyValue propertyValue)
        {
            switch (FindInstance(propertyValue))
            {
                case UIElement element:
                    element.InvalidateMeasure();
                    element.InvalidateVisual();
                    break;
                case System.Windows.Forms.Control control:
                    control.Refresh();
                    break;
            }
        }

        /// <summary>
        /// The first item of the root's content tree whose object is a <typeparamref name="T"/>, or null.
        /// </summary>
        [CanBeNull]
        public static ModelItem FindFirstNoTypeElement<T>([CanBeNull] ModelItem root)
        {
            if (root == null)
                return null;
            foreach (var item in root.GetAllContentedModelItems())
            {
                if (item.GetCurrentValue() is T)
                    return item;
            }
            return null;
        }
    }
}
