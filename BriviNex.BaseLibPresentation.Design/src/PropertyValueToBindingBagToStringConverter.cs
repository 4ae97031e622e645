/*
 * Shows a property's bindings either as a BindingBag or as text, depending on the binding's target
 * type. The input may be a designer PropertyValue, a value source or a raw value, and each is
 * unwrapped one level. A BindingCollection found anywhere wins over a BindingBag. Input holding
 * neither, and any exception, gives null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design.FxCop;
using BriviNex.BaseLib.Presentation.LiveBinding;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Property value to binding bag to string converter.
    /// </summary>
    [Tester(
        "BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    internal class PropertyValueToBindingBagToStringConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            try
            {
                var propertyValue = value as PropertyValue;

                // The property value's own value is unwrapped when it is a value source, so a bag
                // or collection held behind a source is still found.
                var valueFromPropertyValue = propertyValue?.Value;
                if (valueFromPropertyValue is IValueSource valueSourceFromPropertyValue)
                    valueFromPropertyValue = valueSourceFromPropertyValue.Value;

                // The incoming value is unwrapped the same way, which covers bindings that pass a
                // value source or a collection directly instead of a PropertyValue.
                var valueItSelf = value;
                if (value is IValueSource valueSource)
                    valueItSelf = valueSource.Value;

                // The property value's content is checked before the incoming value. Only a
                // BindingBag target type gets a converted bag; every other target type, null
                // included, gets the string form.
                if ((valueFromPropertyValue as BindingCollection ?? valueItSelf as BindingCollection)
                    is {} bindingCollection)
                {
                    if (targetType == typeof(BindingBag))
                    {
                        return bindingCollection.ToBindingBag();
                    }
                    else
                    {
                        return bindingCollection.ToString();
                    }
                }

                // The overridable hook is asked first; its default reads the property value's
                // value without unwrapping a value source. The two unwrapped values follow as
                // fallbacks.
                if ((PropertyValueToBindingBag(propertyValue) ?? valueFromPropertyValue as BindingBag
                    ?? valueItSelf as BindingBag) is not {} bindingBag)
                    return default;

                if (targetType == typeof(BindingBag))
                {
                    return bindingBag;
                }
                else
                {
                    return bindingBag.ToString();
                }
            }
            catch
            {
                // This path here is intentionally silent, because many valid situations can happen here.
            }
            return default;
        }


        public object ConvertBack(
            object value,
            [CanBeNull] Type targetType,
            object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return default; // null
        }

        /// <summary>
        /// Converts a PropertyValue into a BindingBag.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        /// <returns>BindingBag.</returns>
        [CanBeNull]
        [SuppressMessage("ReSharper", "RedundantCast")]
        [SuppressMessage("ReSharper", "ExceptionNotDocumentedOptional")]
        protected virtual BindingBag PropertyValueToBindingBag([CanBeNull] PropertyValue propertyValue)
        {
            // Overrides can supply a bag from other data; this default gives null for a null
            // property value or for a value that is not a BindingBag.
            return propertyValue?.Value as BindingBag;
        }
    }
}
