using System.ComponentModel;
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
                case FrameworkElement element:
                    return element.Name;
                case FrameworkContentElement contentElement:
                    return contentElement.Name;
            }
            return null;
        }
    }
}
