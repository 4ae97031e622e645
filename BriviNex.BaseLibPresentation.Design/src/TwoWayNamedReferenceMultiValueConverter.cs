/*
 * Two-way multi-value converter for properties that hold named references. It resolves a reference
 * placeholder to the object of that name in the designer's tree, writes the result to the live
 * instance's property, and extends a combo box's items so the current value is listed. Convert
 * expects four values, in order: the value, its PropertyValue, the standard values and a ComboBox.
 * ConvertBack returns the converted value for the first binding only, and ProvideValue returns the
 * converter itself so XAML can create it inline.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xaml;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter, used for editing properties of object, which implement the <see cref="INamedReference" /> interface
    /// (e.g. referred via the <see cref="NamedReferenceConverter" />.
    /// </summary>
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class TwoWayNamedReferenceMultiValueConverter : System.Windows.Markup.MarkupExtension,
        System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Fewer than four values make an index throw, which the catch turns into null, the same
        /// result as a null array.
        /// </summary>
        [CanBeNull]
        public object Convert([CanBeNull] object[] values, [CanBeNull] Type targetType,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            try
            {
                #region Initial Checks

                if (values == null)
                {
                    return null;
                }

                #endregion

                // The original value referenced via NamedReference
                object value = values[0];

                // PropertyValue of property in the Property Window;
                // may be used to access underlying runtime object
                var propertyValue = values[1] as PropertyValue;

                var standardValues = values[2] as IEnumerable;

                // A placeholder is recognized as a component whose site implements
                // INamedReference; its reference name is what gets resolved.
                var namedReference = (value as IComponent)?.Site as INamedReference;

                var comboBox = values[3] as System.Windows.Controls.ComboBox;

                object instance = WpfDesignUtilities.FindInstance(propertyValue);

                PropertyEntry propertyEntry = propertyValue?.ParentProperty;

                if (namedReference != null)
                {
                    bool found = false;
                    Microsoft.Windows.Design.Services.ModelService modelService =
                        propertyEntry?.Context?.Services?.GetService<Microsoft.Windows.Design.Services.ModelService>();
                    if (modelService?.Root != null)
                    {
                        // Searches by name from the live value of the model service's root, so a
                        // referenced object that exists in the designed tree replaces the
                        // placeholder.
                        var foundObject = NameScopeHelper.FindObject(namedReference.GetReferenceName(),
                            new PresentationContextProvider
                            {
                                PresentationContext = new PresentationContext
                                {
                                    IsValid = true,
                                    RootObjectProvider = new RootObjectProvider(modelService.Root.GetCurrentValue()),
                                }
                            }, false);
                        if (foundObject != null)
                        {
                            value = foundObject;
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        // An unresolved name comes back as a fresh NamedReference with the same
                        // name, and the instance property is not touched.
                        return new NamedReference(namedReference.GetReferenceName());
                    }
                }

                if (instance != null && propertyEntry?.PropertyName != null)
                {
                    PropertyInfo propertyInfo = instance.GetType().GetPropertyOnNearestLevel(
                        propertyEntry.PropertyName);
                    // Writes only when the property differs from the value: null clears the
                    // property, an INamedReference is converted to the property type, and any
                    // other value leaves it as is.
                    if (propertyInfo != null && !Equals(propertyInfo.GetValue(instance), value))
                    {
                        switch (value)
                        {
                            case null:
                                propertyInfo.SetValue(instance, null);
                                break;
                            case INamedReference _:
                                propertyInfo.SetValue(instance,
                                    PresentationAdjustmentUtilities.ConvertValueToReferenceType(
                                        propertyInfo.PropertyType, value));
                                break;
                        }
                    }
                }

                if (value == null)
                {
                    return null;
                }

                // The converter parameter names the target type; without a Type parameter the
                // value is converted to object.
                object result = PresentationAdjustmentUtilities.ConvertValueToReferenceType(
                    parameter as Type ?? typeof(object), value);

                if (comboBox != null)
                {
                    comboBox.ItemsSource =
                        ExtendStandardValues(standardValues, result);
                }

                return result;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// One entry per Convert input: the first gets the converted value (null stays null), and
        /// the other three get Binding.DoNothing, leaving the PropertyValue, standard values and
        /// combo box bindings unchanged.
        /// </summary>
        [CanBeNull]
        public object[] ConvertBack([CanBeNull] object value, [CanBeNull] Type[] targetTypes,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            object result = null;
            if (value != null)
            {
                result = PresentationAdjustmentUtilities.ConvertValueToReferenceType(
                    parameter as Type ?? typeof(object), value);
            }

            return new[]
            {
                result,
                System.Windows.Data.Binding.DoNothing,
                System.Windows.Data.Binding.DoNothing,
                System.Windows.Data.Binding.DoNothing
            };
        }

        /// <summary>
        /// Returning this lets the converter be written directly as a markup extension in a
        /// binding.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>Extends the standard values by user's value, if not present.</summary>
        /// <param name="standardValues">Values from <see cref="TypeConverter.GetStandardValues()" />.</param>
        /// <param name="value">Value referred to by the property entry.</param>
        [Contracts.Pure]
        [CanBeNull]
        private static IEnumerable ExtendStandardValues([CanBeNull] IEnumerable standardValues, [CanBeNull] object value)
        {
            // A null value adds nothing, so the standard values come back as given, possibly null.
            if (value == null)
            {
                return standardValues;
            }

            // Copies all standard values and appends the value at the end only if no item equals
            // it.
            var result = new Collection<object>();
            bool found = false;
            if (standardValues != null)
            {
                foreach (var item in standardValues)
                {
                    result.Add(item);
                    if (!found)
                    {
                        found = Equals(item, value);
                    }
                }
            }

            if (!found)
            {
                result.Add(value);
            }

            // A new collection is built and the input is not changed; for example, [A, B] with C
            // gives [A, B, C], with B gives [A, B], and null standard values with C give [C].
            return result;
        }
    }
}
