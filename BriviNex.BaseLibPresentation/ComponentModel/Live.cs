using System.Windows;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// The attached properties of live presentation: the extensions of an element, and the component bag of a root.
    /// </summary>
    public static class Live
    {
        /// <summary>
        /// The attached property holding an element's <see cref="ElementExtensions"/>.
        /// </summary>
        public static readonly DependencyProperty ExtensionsProperty = DependencyProperty.RegisterAttached(
            "Extensions", typeof(ElementExtensions), typeof(Live), new PropertyMetadata(null));

        /// <summary>
        /// The attached property holding a root's <see cref="ComponentBag"/>.
        /// </summary>
        public static readonly DependencyProperty ComponentBagProperty = DependencyProperty.RegisterAttached(
            "ComponentBag", typeof(ComponentBag), typeof(Live), new PropertyMetadata(null));

        /// <summary>Gets the extensions of an element.</summary>
        [CanBeNull]
        public static ElementExtensions GetExtensions([NotNull] DependencyObject element) => (ElementExtensions)element.GetValue(ExtensionsProperty);

        /// <summary>Sets the extensions of an element.</summary>
        public static void SetExtensions([NotNull] DependencyObject element, [CanBeNull] ElementExtensions value) => element.SetValue(ExtensionsProperty, value);

        /// <summary>Gets the component bag of a root, or null (also for a null root).</summary>
        [CanBeNull]
        public static ComponentBag GetComponentBag([CanBeNull] DependencyObject element) => (ComponentBag)element?.GetValue(ComponentBagProperty);

        /// <summary>Sets the component bag of a root.</summary>
        public static void SetComponentBag([NotNull] DependencyObject element, [CanBeNull] ComponentBag value) => element.SetValue(ComponentBagProperty, value);
    }
}
