/*
 * Binds to the runtime type of whatever object arrives, so a template or trigger can act on it;
 * null gives null, and nothing is pushed back to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
namespace BriviNex.BaseLib.Presentation.Design
{
    internal class InstanceToTypeConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return value?.GetType();
        } // Convert

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        } // ConvertBack
    }
}
