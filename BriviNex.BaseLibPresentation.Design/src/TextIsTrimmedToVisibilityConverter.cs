/*
 * Value converter that shows an indicator when an element's content needs more width than it has,
 * measuring the element with unlimited space and comparing the result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter, resulting in a visible <see cref="Visibility" /> when the content of an element does not fit its width.
    /// </summary>
    internal class TextIsTrimmedToVisibilityConverter : IValueConverter
    {
        public object Convert(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            try
            {
                if (value is FrameworkElement element)
                {
                    if (element is TextBlock)
                    {
                        // Width from the last layout, compared with the unconstrained width; for
                        // example, 80 before and 120 after means the text was cut, so Visible.
                        double width = element.DesiredSize.Width;
                        element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                        if (width < element.DesiredSize.Width)
                        {
                            return Visibility.Visible;
                        }
                    }
                    element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    // A ComboBox loses room to its drop-down button, approximated by the scroll
                    // bar width.
                    double scrollWidth = element is ComboBox
                        ? SystemParameters.VerticalScrollBarWidth : 0;
                    // For example, a combo box 100 wide with a 17-wide scroll bar leaves 83, less
                    // than a desired 90, so Visible; non-elements and exceptions give Collapsed.
                    if (element.ActualWidth - scrollWidth < element.DesiredSize.Width)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            catch
            {
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
