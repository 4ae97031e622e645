/*
 * Multi-value converter that turns a property value into display text and, when a content control
 * is supplied, renders the UITypeEditor paint image of type T into it. Before converting, it runs
 * every properties-window command found among the values against the element that follows it. The
 * base value converter comes in as the converter parameter; values[0] is the value and values[2]
 * the optional image host.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Interaction;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter, resulting in string representation of property value,
    /// with support for <c>PaintValue</c> method rendering.
    /// </summary>
    /// <typeparam name="T">Type to be converted.</typeparam>
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class PropertyValueToStringValueWithPaintValueSupportConverter<T> : IMultiValueConverter
    {
        [CanBeNull]
        public object Convert([CanBeNull] object[] values, [CanBeNull] Type targetType,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            try
            {
                if (values == null)
                {
                    return null;
                }

                if (values.Length < 1)
                {
                    return null;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] is WpfPropertiesWindowCommands command)
                    {
                        // The element right after a command is its target; for example, values [v,
                        // cmd, host] run cmd on host, and a command in the last slot gets null.
                        FrameworkElement nextItem = i + 1 <
                                                    values.Length
                            ? values[i + 1] as FrameworkElement
                            : null;

                        WpfPropertiesWindowUtilities.DoCommands(command, nextItem);
                    }
                }

                IValueConverter baseConverter =
                    parameter as IValueConverter;
                var paintValueControl = values.Length > 2
                    ? values[2] as ContentControl : null;
                if (paintValueControl != null)
                {
                    if (baseConverter != null)
                    {
                        // The value is first converted to T so the editor can paint it, then that
                        // converted value, not values[0], is converted again for the text.
                        object value = baseConverter.Convert(
                            values[0],
                            typeof(T), null, culture);
                        var editor = TypeDescriptor.GetEditor(typeof(T),
                            typeof(UITypeEditor)) as UITypeEditor;
                        if (editor != null)
                        {
                            paintValueControl.Content = UITypeEditorButton.CreateImage(editor, null, value);
                            return baseConverter.Convert(value, targetType, null, culture);
                        }
                    }

                    // Cleared when no base converter or no UITypeEditor exists for T, so an image
                    // from an earlier value does not linger.
                    paintValueControl.Content = null;
                }

                if (baseConverter != null)
                {
                    return baseConverter.Convert(
                        values[0],
                        targetType, null, culture);
                }

                // Without a base converter the raw value is passed through; an exception anywhere
                // yields null.
                return values[0];
            }
            catch
            {
            }

            return null;
        }

        [CanBeNull]
        public object[] ConvertBack([CanBeNull] object value, [CanBeNull] Type[] targetTypes,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            return DoNothingMultiValueConverter.DoNothing(targetTypes);
        }
    }
}
