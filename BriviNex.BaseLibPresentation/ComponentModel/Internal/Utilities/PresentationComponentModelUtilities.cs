using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities
{
    /// <summary>
    /// Helpers over components and elements of the presentation component model.
    /// </summary>
    public static class PresentationComponentModelUtilities
    {
        /// <summary>
        /// The name of a component (its site name), a named reference, or an element; null otherwise or for null.
        /// </summary>
        [CanBeNull]
        public static string GetObjectName([CanBeNull] this object value)
        {
            switch (value)
            {
                case IComponent component:
                    return component.Site?.Name;
                case INamedReference namedReference:
                    return namedReference.GetReferenceName();
                case DependencyObject element:
                    return GetElementName(element);
            }
            return null;
        }

        /// <summary>
        /// The first of the items that has the given name (see <see cref="GetObjectName"/>); null if none, or for an
        /// empty name.
        /// </summary>
        [CanBeNull]
        public static object FindByObjectName([NotNull] this IEnumerable items, [CanBeNull] string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (object item in items)
            {
                if (string.Equals(item.GetObjectName(), name, StringComparison.Ordinal))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// The name of a framework element; kept apart so that the framework's element types load only for elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        private static string GetElementName([NotNull] DependencyObject element)
        {
            return (element as FrameworkElement)?.Name ?? (element as FrameworkContentElement)?.Name;
        }
    }
}
