/*
 * Value converter that turns a designer PropertyValue into the standard values offered by its
 * property's TypeConverter. It finds the runtime instance and the property descriptor, then wraps
 * them in a read-only type descriptor context rooted at the live root of the primary selection. It
 * then asks the converter for its standard values; any missing input or exception yields null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Interaction;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class PropertyValueToStandardValuesConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                // Get and verify property value
                PropertyValue propertyValue = value as PropertyValue;
                // Anything other than a PropertyValue, including null, gives null.
                if (propertyValue == null)
                {
                    return null;
                }

                // Instance of the object
                object instanceObject = WpfDesignUtilities.FindInstance(propertyValue);

                // Property's converter
                TypeConverter converter = null;
                PropertyEntry propertyEntry = propertyValue.ParentProperty;
                if (propertyEntry != null)
                {
                    converter = WpfVSxxxxDesignUtilities.GetConverterPropertyValue(
                        propertyEntry);
                }

                // A property entry without a converter yields null rather than an empty list.
                if (converter == null)
                {
                    // When not displayed in Property Grid, this is acceptable
                    return null;
                }

                // Property's PropertyDescriptor
                PropertyDescriptor propertyDescriptor =
                    WpfDesignUtilities.RetrievePropertyDescriptor(
                        propertyValue, instanceObject);

                // Custom ITypeDescriptorContext
                var typeDescriptorContext = new PresentationTypeDescriptorContext(instanceObject,
                    propertyDescriptor, isReadOnlyByQuery: true, isReadOnlyByAttributes: true)
                {
                    PresentationContext = {
                        RootObjectProvider =
                            new RootObjectProvider(propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>()?.PrimarySelection?.Root?.GetCurrentValue() as DependencyObject)
                    }
                };

                // The context lets the converter see the instance, the descriptor and the root
                // object; the root is null when the selection root's live value is not a
                // DependencyObject.
                return converter.GetStandardValues(typeDescriptorContext);
            }
            catch
            {
            }

            return null;
        }

        public object ConvertBack([CanBeNull] object value, [CanBeNull] Type targetType,
            object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            // One-way: Binding.DoNothing leaves the bound source unchanged.
            return Binding.DoNothing;
        }
    }
}
