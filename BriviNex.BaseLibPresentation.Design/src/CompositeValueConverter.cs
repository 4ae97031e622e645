using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter that composes one or more <see cref="IValueConverter"/> instances.
    /// </summary>
    [ContentProperty("Converters")]
    [ContentWrapper(typeof(ValueConverterCollection))]
    internal class CompositeValueConverter : IValueConverter
    {
        [NotNull]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ValueConverterCollection _converters = new ValueConverterCollection();



        /// <summary>Gets the collection of <see cref="IValueConverter"/> instances.</summary>
        /// <value>Converters.</value>
        [NotNull]
        public ValueConverterCollection Converters
        {
            get
            {
                return _converters;
            }
        }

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
            // Each converter receives the previous converter's output, in collection order; a null
            // entry makes the running value null, and the next converters then get null as input.
            return Converters.Aggregate(value, (current, converter) =>
                {
                    // A null entry does not stop the chain; the converters after it still run,
                    // with null as their input.
                    if (converter == null)
                        return null;
                    return converter.Convert(current, targetType, parameter, culture);
                }
            );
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
            // The chain is walked backwards so that ConvertBack undoes the steps of Convert in the
            // opposite order.
            return Converters.Reverse().Aggregate(value, (current, converter) =>
                {
                    if (converter == null)
                        return null;
                    return converter.ConvertBack(current, targetType, parameter, culture);
                }
            );
        }


        [UsedImplicitly]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Class Invariants")]
        private void ObjectInvariant()
        {
        }

    }
}
