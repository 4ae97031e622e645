/*
 * One-way value converter that shows the name of a component, as returned by the presentation
 * component-model name lookup.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter, resulting in name of a component.
    /// </summary>
    internal class ValueToNameConverter : IValueConverter
    {
        public object Convert(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return PresentationComponentModelUtilities.GetObjectName(value);
        }

        public object ConvertBack(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            // Binding.DoNothing keeps a name edit from writing anything back to the source.
            return Binding.DoNothing;
        }
    }
}
