using System;
using System.Windows.Data;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter that converts values between Boolean and any type.
    /// </summary>
    /// <typeparam name="T">Type of value.</typeparam>
    internal class BooleanConverter<T> : IValueConverter
    {
        /// <summary>
        /// Gets or sets the value to be used for Boolean True.
        /// </summary>
        /// <value>Value to be used for Boolean True.</value>
        [CanBeNull]
        public T True
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the value to be used for Boolean False.
        /// </summary>
        /// <value>Value to be used for Boolean False.</value>
        [CanBeNull]
        public T False
        {
            get; set;
        }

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
            // Any value that is not a bool leaves the target unchanged instead of being mapped to
            // False.
            if (value is bool booleanValue)
                return booleanValue ? True : False;

            return Binding.DoNothing;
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
            // A value counts only if it is of type T and equals True or False; True is compared
            // first, so when both are equal the result is true.
            if (value is T)
            {
                if (Equals(value, True))
                    return true;
                if (Equals(value, False))
                    return false;
            }

            // Values that match neither, null among them, leave the source unchanged.
            return Binding.DoNothing;
        }

        #endregion
    }
}
