/*
 * Picks the command a property container offers for its value: a null value maps to the command
 * that hides the property, and any other value maps to the one that resets it. Nothing goes back
 * to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;
namespace BriviNex.BaseLib.Presentation.Design
{
    // ReSharper disable once UnusedType.Global
    internal class NullValueToHidePropertyContainerCommandConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return value == null
                ? WpfPropertiesWindowCommands.HideProperty
                : WpfPropertiesWindowCommands.ResetValue;
        } // Convert

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        } // ConvertBack
    }
}
