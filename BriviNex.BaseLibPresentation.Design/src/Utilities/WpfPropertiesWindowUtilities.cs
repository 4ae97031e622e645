using System.Windows;
using System.Windows.Media;
using JetBrains.Annotations;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Interaction;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Works with the WPF designer's Properties window around an editor.
    /// </summary>
    internal static class WpfPropertiesWindowUtilities
    {
        /// <summary>
        /// Whether the element sits in the designer's collection editor dialog rather than in the Properties window:
        /// an element above it is of a collection editor class.
        /// </summary>
        public static bool OwnerIsCollectionEditor([CanBeNull] DependencyObject element)
        {
            for (var current = element; current != null; current = GetParent(current))
            {
                if (current.GetType().Name.Contains("CollectionEditor"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the commands to the row around the element: the outermost element above it that still shows the
        /// same property value. Nothing happens for a null element.
        /// </summary>
        public static void DoCommands(WpfPropertiesWindowCommands commands, [CanBeNull] FrameworkElement element)
        {
            if (element == null)
                return;
            FrameworkElement row = element;
            for (var current = GetParent(element); current is FrameworkElement parent && ReferenceEquals(parent.DataContext, element.DataContext); current = GetParent(current))
                row = parent;
            if ((commands & WpfPropertiesWindowCommands.HideProperty) != 0)
                row.Visibility = Visibility.Collapsed;
            if ((commands & WpfPropertiesWindowCommands.ResetValue) != 0)
                row.ClearValue(UIElement.VisibilityProperty);
        }

        /// <summary>
        /// Makes the Properties window read the values again after the model changed outside it: the selection is
        /// handed over anew. A full refresh also rebuilds the design instances (and so the extended properties).
        /// </summary>
        public static void Refresh([CanBeNull] EditingContext editingContext, bool full)
        {
            if (full)
                ComponentModelDesignInstances.Current.ResetWithoutException();
            var selection = editingContext?.Items.GetValue<Selection>();
            if (selection != null)
                editingContext.Items.SetValue(new Selection(selection.SelectedObjects));
        }

        [CanBeNull]
        private static DependencyObject GetParent([NotNull] DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
