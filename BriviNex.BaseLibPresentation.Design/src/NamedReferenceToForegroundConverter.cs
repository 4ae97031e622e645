/*
 * Leaves bindings untouched in both directions: Convert and ConvertBack each return
 * Binding.DoNothing whatever value, type or culture they get, so neither the target nor the source
 * is ever changed through this converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.LiveBinding;
namespace BriviNex.BaseLib.Presentation.Design
{
    internal class NamedReferenceToForegroundConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        } // Convert

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        } // ConvertBack
    }
}
