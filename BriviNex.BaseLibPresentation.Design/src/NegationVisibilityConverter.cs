using System;
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter that negates <see cref="Visibility"/> enumeration values.
    /// </summary>
    internal class NegationVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, [CanBeNull] Type targetType, object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            // Hidden is not handled, so it and any other value leave the target unchanged.
            return value switch
            {
                Visibility.Visible => Visibility.Collapsed,
                Visibility.Collapsed => Visibility.Visible,
                _ => Binding.DoNothing,
            };
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            // Negation is its own inverse, so ConvertBack uses the same mapping as Convert.
            return value switch
            {
                Visibility.Visible => Visibility.Collapsed,
                Visibility.Collapsed => Visibility.Visible,
                _ => Binding.DoNothing,
            };
        }

        #endregion
    }
}
