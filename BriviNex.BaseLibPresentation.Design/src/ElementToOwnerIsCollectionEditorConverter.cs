using System;
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter which provides a sizing policy for a control to be used in case the control is hosted
    /// inside collection editor.
    /// </summary>
    internal class ElementToOwnerIsCollectionEditorConverter : IValueConverter
    {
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
        public object Convert(object value, [CanBeNull] Type targetType,
            object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                // Any value that is not a FrameworkElement, or any exception from the lookup,
                // gives false, so the sizing falls back to the normal one outside a collection
                // editor.
                if (value is FrameworkElement element)
                    return WpfPropertiesWindowUtilities.OwnerIsCollectionEditor(element);
            }
            catch
            {
                // Intentionally empty.
            }
            return false;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, [CanBeNull] Type targetType,
            object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
