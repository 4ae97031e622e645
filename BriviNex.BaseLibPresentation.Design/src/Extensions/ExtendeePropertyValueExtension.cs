using System.ComponentModel;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.Extensions
{
    /// <summary>
    /// Finds, for a property shown in the properties window, the selection and the object it extends.
    /// </summary>
    internal static class ExtendeePropertyValueExtension
    {
        /// <summary>
        /// The primary selection of the property's editing context, or null.
        /// </summary>
        [CanBeNull]
        public static ModelItem GetPrimarySelection([NotNull] this PropertyValue propertyValue)
        {
            return propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>()?.PrimarySelection;
        }

        /// <summary>
        /// The object that the property's owner extends, or the owner itself.
        /// </summary>
        /// <remarks>
        /// Inside an extension entry (<see cref="SetExtendedProperty"/>) that is the element holding the entry, or, for
        /// an entry of the root component bag, the component it names. Elsewhere it is the nearest element or component
        /// owning the property. <paramref name="isElement"/> tells an element (true) from a component (false), and is
        /// null when nothing is found.
        /// </remarks>
        [CanBeNull]
        public static object GetExtendee([NotNull] this PropertyValue propertyValue, out bool? isElement,
            [CanBeNull] out SetExtendedProperty extension, [CanBeNull] out ModelItem extendeeModelItem)
        {
            isElement = null;
            extendeeModelItem = null;
            ModelItem owner = propertyValue.GetModelProperty()?.Parent;
            ModelItem entryItem = owner;
            while (entryItem != null && !(entryItem.GetCurrentValue() is SetExtendedProperty))
                entryItem = entryItem.Parent;
            extension = entryItem?.GetCurrentValue() as SetExtendedProperty;
            if (extension?.Extendee != null)
            {
                string extendeeName = extension.Extendee.GetObjectName();
                extendeeModelItem = ComponentModelDesignUtilities.GetRootComponentBagComponentsModelProperty(entryItem.Root)
                    ?.Collection?.FirstOrDefault(item => item != null && item.Name == extendeeName);
                object extendee = extendeeModelItem?.GetCurrentValue() ?? (extension.Extendee as IObjectProxy)?.ProxiedObject;
                if (extendee != null)
                    isElement = false;
                return extendee;
            }
            for (ModelItem item = entryItem ?? owner; item != null; item = item.Parent)
            {
                object value = item.GetCurrentValue();
                if (value is FrameworkElement || (entryItem == null && value is IComponent))
                {
                    isElement = value is FrameworkElement;
                    extendeeModelItem = item;
                    return value;
                }
            }
            return null;
        }
    }
}
