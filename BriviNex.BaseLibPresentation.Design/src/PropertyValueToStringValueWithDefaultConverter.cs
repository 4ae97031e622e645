using System;
using System.Windows.Data;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converts a <see cref="PropertyValue" /> into a string - in similar style to what is done by
    /// <see cref="System.ComponentModel.TypeDescriptor.GetConverter(object)" /> but maintains the same syntax when the property is at its default value.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class PropertyValueToStringValueWithDefaultConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value to produce the string for.</param>
        /// <param name="targetType">Type of the target - ignored.</param>
        /// <param name="parameter">The parameter - ignored.</param>
        /// <param name="culture">The culture - ignored.</param>
        public object Convert(object value, [CanBeNull] Type targetType, object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                if (!(value is PropertyValue propertyValue))
                    return null;

                // A set value is shown through its StringValue, even if that is empty.
                if (propertyValue.Value != null)
                    return propertyValue.StringValue;

                if (!string.IsNullOrEmpty(propertyValue.StringValue))
                    return propertyValue.StringValue;

                // When both the value and its string are empty, the text of a newly created
                // default instance of the property type is shown.
                Type? propertyType = propertyValue.GetModelProperty()?.PropertyType;
                if (propertyType == null)
                    return null;

                // Types without a parameterless constructor throw here, and the catch below turns
                // that into null.
                object? defaultValue = System.ComponentModel.TypeDescriptor.CreateInstance(null, propertyType, new Type[0], new object[0]);
                string? defaultValueString = defaultValue?.ToString();
                (defaultValue as IDisposable)?.Dispose();
                return defaultValueString;
            }
            catch
            {
                // Intentionally empty.
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
