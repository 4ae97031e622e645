/*
 * Flips a Boolean in both directions, since negation is its own inverse. Convert and ConvertBack
 * share one helper that checks the requested target type first and only then the value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
namespace BriviNex.BaseLib.Presentation.Design
{
    internal class NegationConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Negation(value, targetType);
        } // Convert

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Negation(value, targetType);
        } // ConvertBack

        [CanBeNull]
        [SuppressMessage("ReSharper", "ExceptionNotDocumentedOptional")]
        [SuppressMessage("ReSharper", "RedundantCast")]
        private static object Negation([CanBeNull] object value, [CanBeNull] Type targetType)
        {
            // A boxed bool? holding a value is a plain boxed bool, so both cases test for bool.
            // For example, target bool? with true gives false, while a null value or any other
            // target type, such as Visibility, gives Binding.DoNothing.
            switch (targetType)
            {
                case Type _ when targetType == typeof(bool?):
                    switch (value)
                    {
                        case bool valueAsNullableBool:
                            return !valueAsNullableBool;
                    }
                    break;
                case Type _ when targetType == typeof(bool):
                    switch (value)
                    {
                        case bool valueAsBool:
                            return !valueAsBool;
                    }
                    break;
            }

            return Binding.DoNothing;
        } // Negation
    }
}
