using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Interaction;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Menu action setup element converter.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    public class MenuActionSetupElementConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        [CanBeNull]
        [SuppressMessage("ReSharper", "ExceptionNotDocumentedOptional")]
        [SuppressMessage("ReSharper", "RedundantCast")]
        public object Convert([CanBeNull] object[] values, [CanBeNull] Type targetType, [CanBeNull] object parameter,
            [CanBeNull] CultureInfo culture)
        {
            // We really want null tolerance here.
            if (values == null)
                return Binding.DoNothing;

            // Both the action and the target element are needed, so a shorter array leaves the
            // target untouched.
            if (values.Length < 2)
                return Binding.DoNothing;
            // Protect the caller.
            try
            {
                if (values[0] is MenuAction menuAction)
                {
                    if (values[1] is UIElement element)
                    {
                        // A hidden action hides the element but keeps its layout slot, because
                        // Hidden is used rather than Collapsed.
                        if (!menuAction.Visible)
                        {
                            element.Visibility = Visibility.Hidden;
                            return Binding.DoNothing;
                        }
                        // The converter sets up the element directly as a side effect. It always
                        // yields DoNothing, so the bound property itself is never changed.
                        switch (element)
                        {
                            case CheckBox checkBox:
                                checkBox.Content = menuAction.DisplayName ?? menuAction.Name;
                                // Only enabled actions get the click handler. A disabled action is
                                // only greyed, and its check box can still be toggled without
                                // running anything.
                                if (menuAction.Enabled)
                                    checkBox.Click += CheckBox_Click;
                                else
                                    checkBox.Foreground = SystemColors.GrayTextBrush;
                                // The click handler reads the action back from Tag, so Tag must
                                // hold the action before any click arrives.
                                checkBox.Tag = menuAction;
                                // Is there a <see cref="NamedObjectMenuAction"/>?
                                if (menuAction is NamedObjectMenuAction namedObjectMenuAction)
                                {
                                    // This is a local function so the same delegate instance can
                                    // be removed again in the Unloaded handler.
                                    void NamedObjectMenuActionOnCheckedChanged(object sender, EventArgs e)
                                    {
                                        checkBox.IsChecked = menuAction.Checked;
                                    }

                                    // Sign up to be informed about property changes.
                                    namedObjectMenuAction.CheckedChanged += NamedObjectMenuActionOnCheckedChanged;
                                    // Sign off from informing when the element gets removed from the tree.
                                    checkBox.Unloaded += (unloadedSender, unloadedArgs) =>
                                    {
                                        // The subscription is dropped on unload so the action no
                                        // longer holds the check box. If Convert runs again for
                                        // the same check box, another handler is added each time.
                                        namedObjectMenuAction.CheckedChanged -= NamedObjectMenuActionOnCheckedChanged;
                                    };
                                }
                                break;
                            case TextBlock textBlock:
                                textBlock.Text = menuAction.DisplayName ?? menuAction.Name;
                                // ReSharper disable once AssignExpressionIsNotNullable
                                textBlock.Foreground = menuAction.Enabled
                                    ? SystemColors.HighlightBrush
                                    : SystemColors.GrayTextBrush;
                                // TextDecorations can be null, in which case the underline is
                                // skipped.
                                if (TextDecorations.Underline != null)
                                    // ReSharper disable once ExpressionIsAlwaysNull
                                    textBlock.TextDecorations?.Add(TextDecorations.Underline);
                                if (menuAction.Enabled)
                                {
                                    // Only enabled actions become clickable links with a hand
                                    // cursor. Disabled ones just show grey text.
                                    textBlock.MouseDown += TextBlock_MouseDown;
                                    textBlock.Cursor = Cursors.Hand;
                                }
                                textBlock.Tag = menuAction;
                                break;
                        }
                    }
                }
            }
            catch (Exception
                exception) // MUST not let an exception through, or the designer will fail!!
            {
                // Debug.Fail only reports in debug builds. In release builds the exception is
                // swallowed and DoNothing is returned.
                Debug.Fail(exception.ToString());
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        [CanBeNull]
        public object[] ConvertBack([CanBeNull] object value, [CanBeNull] Type[] targetTypes,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            // We really want null tolerance here.
            if (targetTypes == null)
                return default;

            var length = targetTypes.Length;

            // There is one DoNothing per target type, so no source binding is ever written back.
            var result = new object[length];

            for (var index = 0; index < length; index++)
            {
                result[index] = Binding.DoNothing;
            }

            return result;
        }

        private static void TextBlock_MouseDown([NotNull] object sender, [NotNull] MouseButtonEventArgs e)
        {
            ((sender as TextBlock)?.Tag as MenuAction)?.Command?.Execute(default);
        } // TextBlock_MouseDown

        private static void CheckBox_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                if (checkBox.Tag is MenuAction menuAction)
                {
                    // IsChecked has already toggled when Click fires, so the action takes the
                    // new state. A null state maps to false.
                    menuAction.Checked = checkBox.IsChecked ?? false;
                    // Checked is set before the command runs, so the command sees the updated
                    // value.
                    menuAction.Command?.Execute(default);
                }
            }
        } // CheckBox_Click
    }
}
