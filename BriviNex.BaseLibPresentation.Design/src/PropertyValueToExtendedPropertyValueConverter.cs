/*
 * Collects the extended properties attached to the object behind a property value and exposes each
 * one as a designer property value. It finds the owning model item and asks the design-time
 * component model for that item's extended properties. It keeps the resolved, named set-properties
 * in display-name order and wraps each in an entry built on the provider's model item. Having no
 * owning item, or any exception, gives null; an item with no qualifying properties gives an empty
 * collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// List of property values to converter.
    /// </summary>
    [Tester(
        "BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    public class PropertyValueToExtendedPropertyValueConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                var propertyValue = value as PropertyValue;
                if (propertyValue == default)
                    return default;

                ModelItem objectModelItem;
                // Find the instance as a model item
                var instanceAsComponent = WpfDesignUtilities.FindInstance(propertyValue, out var instanceModelItem);
                // A component instance uses the model item found along with it. Anything else
                // falls back to the UIElement parent lookup, which returns its model item through
                // the out parameter.
                if (instanceAsComponent is IComponent)
                {
                    objectModelItem = instanceModelItem;
                }
                else
                {
                    // Find the WPF element
                    // ReSharper disable once UnusedVariable
                    propertyValue.GetParentObject<UIElement>(
                        false, out objectModelItem, out var _, out _);
                }

                // Neither lookup found an owning model item, so there is nothing to ask for
                // extended properties.
                if (objectModelItem == default)
                    return default;

                // Process the extended properties
                var extendedProperties = ComponentModelDesignInstances.Current.GetExtendedProperties(objectModelItem);
                // The result keeps the sorted order. Entries that are not SetExtendedProperty sort
                // first because their key is null, but the loop skips them anyway.
                var extendedPropertyValues = new ObservableCollection<PropertyValue>();
                // ReSharper disable once PossibleMultipleEnumeration
                var sortedExtendedProperties = extendedProperties.OrderBy(
                    extendedProperty => (extendedProperty as SetExtendedProperty)?.PropertyDescriptor?.DisplayName);
                // ReSharper disable once PossibleMultipleEnumeration
                foreach (var extendedProperty in sortedExtendedProperties)
                {
                    // Only set-properties are supported in the design-time environment.
                    // ReSharper disable once UseNullPropagation
                    if (!(extendedProperty is SetExtendedProperty setExtendedProperty))
                        continue;

                    // We don't want to process it when the property descriptor is not resolved yet
                    if (setExtendedProperty.PropertyDescriptor == null)
                        continue;

                    // Only process extended properties that resolve to a name
                    if (string.IsNullOrEmpty(setExtendedProperty.Provider.GetObjectName()))
                        continue;

                    // The first model property is anchored on the owning item and yields the
                    // provider's model item; a null result skips the property.
                    var extendedModelProperty =
                        new ExtendedModelProperty(objectModelItem, setExtendedProperty.PropertyDescriptor);
                    var providerModelItem = extendedModelProperty.SetInitialValue(setExtendedProperty);
                    if (providerModelItem != null)
                    {
                        // The second model property sits on the provider's item with the same
                        // descriptor and starts from the stored value. It is the one wrapped into
                        // the entry and value the grid shows.
                        var valueModelProperty =
                            new ExtendedModelProperty(providerModelItem, setExtendedProperty.PropertyDescriptor);
                        valueModelProperty.SetInitialValue(setExtendedProperty.Value);
                        var extendedPropertyValue = new ExtendedPropertyValue(
                            new ExtendedPropertyEntry(valueModelProperty));
                        extendedPropertyValues.Add(extendedPropertyValue);
                    }
                }
                // This can be an empty collection when every extended property was filtered out.
                return extendedPropertyValues;
            }
            catch
            {
                // This path here is intentionally silent, because many valid situations can happen here.
            }

            return default;
        }

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
